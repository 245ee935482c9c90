using System.Collections.Generic;
using Rewired;
using UnityEngine;
using WelroRix.Singletons;

namespace ELLEDEX.InputUtils
{
    public enum ControllerMapRuleSet
    {
        Default,
        UI
    }

    public class RewiredControllerManager : MonoBehaviourSingleton<RewiredControllerManager>
    {
        private readonly Dictionary<int, HashSet<object>> m_dictPlayerInputBlockers = new Dictionary<int, HashSet<object>>();
        private readonly List<ControllerMapRuleSet> m_liRuleSets = new List<ControllerMapRuleSet>();

        public ControllerMapRuleSet CurrentRuleSet => m_liRuleSets.Count > 0 ? m_liRuleSets[m_liRuleSets.Count - 1] : ControllerMapRuleSet.Default;

        private void Awake()
        {
            CreateInstance();
        }

        /// <summary>
        /// A player's input stays blocked while any blocker is held; each blocker is released by passing the same object.
        /// </summary>
        public void AddPlayerInputBlocker(int _iPlayerID, object _blocker)
        {
            if (!m_dictPlayerInputBlockers.TryGetValue(_iPlayerID, out HashSet<object> hsBlockers))
                m_dictPlayerInputBlockers[_iPlayerID] = hsBlockers = new HashSet<object>();
            hsBlockers.Add(_blocker);
        }

        public void RemovePlayerInputBlocker(int _iPlayerID, object _blocker)
        {
            if (m_dictPlayerInputBlockers.TryGetValue(_iPlayerID, out HashSet<object> hsBlockers))
                hsBlockers.Remove(_blocker);
        }

        public bool bIsPlayerInputBlocked(int _iPlayerID)
        {
            return m_dictPlayerInputBlockers.TryGetValue(_iPlayerID, out HashSet<object> hsBlockers) && hsBlockers.Count > 0;
        }

        /// <summary>
        /// Clearing the stack first makes this rule set the only one, as when a scene of its own is loaded.
        /// </summary>
        public void PushControllerMapRuleSetAllPlayers(ControllerMapRuleSet _eRuleSet, bool _bClearStack)
        {
            if (_bClearStack)
                m_liRuleSets.Clear();
            m_liRuleSets.Add(_eRuleSet);
        }

        public void PopControllerMapRuleSetAllPlayers(ControllerMapRuleSet _eRuleSet)
        {
            int iIndex = m_liRuleSets.LastIndexOf(_eRuleSet);
            if (iIndex >= 0)
                m_liRuleSets.RemoveAt(iIndex);
        }

        /// <summary>
        /// The mouse through the main camera onto the ground (y = 0); false without a camera.
        /// </summary>
        public bool bGetMousePositionOnGround(out Vector3 _v3Position)
        {
            Camera camera = Camera.main;
            _v3Position = Vector3.zero;
            if (camera == null)
                return false;

            Vector2 v2Mouse = ReInput.controllers.Mouse.screenPosition;
            _v3Position = camera.ScreenToWorldPoint(new Vector3(v2Mouse.x, v2Mouse.y, camera.transform.position.y));
            return true;
        }
    }
}
