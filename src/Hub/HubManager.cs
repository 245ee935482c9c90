/*
 * Hub teleport flow. The static call blocks player 0's input with this manager as the blocker,
 * moves the player, and hands a completion test to Update, which releases the block on the first
 * frame the test passes.
 */
using System;
using ELLEDEX.Entities;
using ELLEDEX.InputUtils;
using UnityEngine;
using WelroRix.Singletons;

namespace ELLEDEX.Hub
{
    public class HubManager : MonoBehaviourSingleton<HubManager>
    {
        private Func<bool> m_canFinishTeleport;

        private void Awake()
        {
            CreateInstance();
        }

        /// <summary>
        /// Moves player 0 to the room and blocks its input until canFinish holds, checked each frame.
        /// </summary>
        public static void DirectRoomTeleportation(HubRoomType _eRoomType, Action _onTeleported, Func<bool> _canFinish)
        {
            RewiredControllerManager.Instance.AddPlayerInputBlocker(0, Instance);
            Instance.m_canFinishTeleport = _canFinish;
            // Needs at least one active player. _onTeleported runs right away, while input is
            // still blocked.
            EntityManager.Instance.liActivePlayerEntities[0].transform.position = HubFloorLayout.Instance.v3GetRoomPosition(_eRoomType);
            Debug.Log($"Teleported player to {_eRoomType}.");
            _onTeleported?.Invoke();
        }

        private void Update()
        {
            if (m_canFinishTeleport != null && m_canFinishTeleport())
            {
                // Cleared before releasing, so the blocker is removed only once.
                m_canFinishTeleport = null;
                RewiredControllerManager.Instance.RemovePlayerInputBlocker(0, this);
            }
        }
    }
}
