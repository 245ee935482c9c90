/*
 * A hidden test screen listing each milestone asset under the configured milestone labels as a
 * toggle for its unlocked state. Switching one on unlocks it, which saves on a first unlock unless
 * auto save is off; switching off removes it in memory only. Each open rebuilds the toggles from
 * the current save data.
 */
using System;
using ELLEDEX.PlayerProgression;
using ELLEDEX.SaveLoad;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace ELLEDEX.UI.Ingame.ProgressionMilestones
{
    public class ProgressionMilestoneTestUI : MonoBehaviour
    {
        public static Action OnShow;

        private GameObject m_entries;

        private void Awake()
        {
            OnShow = Show;
            gameObject.SetActive(false);
        }

        private void Show()
        {
            ScreenEntries.Open(gameObject, ref m_entries);
            Addressables.LoadAssetsAsync<ProgressionMilestoneBase_SO>(GameConstants.GameConstants.Instance.AddressableConstants.ArMilestoneLabels,
                (ProgressionMilestoneBase_SO _milestoneSO) => ScreenEntries.AddToggle(m_entries, _milestoneSO.name,
                    ProgressionSaveData.bIsProgressionMilestoneUnlocked(_milestoneSO),
                    () => ProgressionSaveData.bUnlockProgressionMilestone(_milestoneSO),
                    () => ProgressionSaveData.RemoveProgressionMilestone(_milestoneSO)), Addressables.MergeMode.Union);
        }
    }
}
