/*
 * Keeps one PlayerEntityController per player index and handles player transitions: destroying the
 * players before a scene-load callback, and removing player 1 when co-op ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELLEDEX.GameState;
using WelroRix.Singletons;

namespace ELLEDEX.Entities.PossessionSystem
{
    public class EntityPossessionManager : MonoBehaviourSingleton<EntityPossessionManager>
    {
        private readonly Dictionary<int, PlayerEntityController> m_dictPlayerControllers = new Dictionary<int, PlayerEntityController>();

        private void Awake()
        {
            CreateInstance();
        }

        public PlayerEntityController GetPlayerController(int _iPlayer)
        {
            // A controller lives on its player's entity, so it is gone once that entity is destroyed.
            return m_dictPlayerControllers.TryGetValue(_iPlayer, out PlayerEntityController controller) && controller ? controller : null;
        }

        internal void SetPlayerController(int _iPlayer, PlayerEntityController _controller)
        {
            // Overwrites any earlier controller for that index.
            m_dictPlayerControllers[_iPlayer] = _controller;
        }

        public void OnPlayerEnteredSceneLoadTrigger(Action _onLoad, bool _bDestroyPlayer = false)
        {
            if (_bDestroyPlayer)
            {
                // Iterates a copy, so changes to the player list while entities are destroyed
                // cannot upset the loop; the players are destroyed before _onLoad runs.
                foreach (Entity playerEntity in EntityManager.Instance.liActivePlayerEntities.ToList())
                    playerEntity.DestroyEntity(new EntityDestroyData(EntityDestroyData.DestroyReason.Cheating));
            }

            _onLoad?.Invoke();
        }

        public void LeaveCoopMode()
        {
            // If player 1 has no live controller, nothing is destroyed, but co-op is still
            // switched off.
            GetPlayerController(1)?.CurrentControlledEntity.DestroyEntity(new EntityDestroyData(EntityDestroyData.DestroyReason.Cheating));
            GameStateManager.bCoopActive = false;
        }
    }
}
