/*
 * A hidden test screen listing every faction collectable asset under the FactionCollectables label
 * as a toggle for its collected state. Awake binds the static delegate and hides the object; each
 * open rebuilds the entries and adds one toggle per asset as Addressables delivers it. Toggling
 * changes the in-memory sets only, and nothing here saves.
 */
using System;
using ELLEDEX.PlayerProgression;
using ELLEDEX.SaveLoad;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace ELLEDEX.UI.Ingame.FactionCollections
{
    public class FactionCollectionsTestUI : MonoBehaviour
    {
        public static Action s_oOpenFactionCollectionTestUI;

        private const string c_strCollectablesLabel = "FactionCollectables";
        private GameObject m_entries;

        private void Awake()
        {
            s_oOpenFactionCollectionTestUI = Show;
            gameObject.SetActive(false);
        }

        private void Show()
        {
            ScreenEntries.Open(gameObject, ref m_entries);
            Addressables.LoadAssetsAsync<FactionCollectable_SO>(new[] { c_strCollectablesLabel },
                (FactionCollectable_SO _collectableSO) => ScreenEntries.AddToggle(m_entries, _collectableSO.name,
                    ProgressionSaveData.bIsCollectableCollected(_collectableSO.strGuid),
                    () => ProgressionSaveData.CollectCollectable(_collectableSO.strGuid),
                    () => ProgressionSaveData.RemoveCollectedCollectable(_collectableSO.strGuid)), Addressables.MergeMode.Union);
        }
    }
}
