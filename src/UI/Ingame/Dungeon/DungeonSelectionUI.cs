/*
 * A hidden screen opened through the static delegate, which Awake points at Show before hiding the
 * object. Each open rebuilds the entries: a Close button and a Get Artifact Set toggle that starts
 * from the stored choice.
 */
using System;
using UnityEngine;

namespace ELLEDEX.UI.Ingame.Dungeon
{
    public class DungeonSelectionUI : MonoBehaviour
    {
        public static Action<int> s_oOpenDungeonSelectionUI;
        public static event Action<bool> s_onGetArtifactSetToggleChanged;

        private bool m_bGetArtifactSet;
        private GameObject m_entries;

        private void Awake()
        {
            s_oOpenDungeonSelectionUI = Show;
            gameObject.SetActive(false);
        }

        private void Show(int _iPlayerID)
        {
            ScreenEntries.Open(gameObject, ref m_entries);
            ScreenEntries.AddToggle(m_entries, "Get Artifact Set", m_bGetArtifactSet, () => SetGetArtifactSet(true), () => SetGetArtifactSet(false));
            Debug.Log("Dungeon selection opened for player " + _iPlayerID + ".");
        }

        private void SetGetArtifactSet(bool _bGetArtifactSet)
        {
            m_bGetArtifactSet = _bGetArtifactSet;
            // Listeners hear every change, and the field keeps the choice for the next open.
            s_onGetArtifactSetToggleChanged?.Invoke(_bGetArtifactSet);
        }
    }
}
