/*
 * Spawns player entities: player 0 at this spawner's position on Start, and player 1 on request
 * when there is no live player 1. Each spawn registers the entity as a player and attaches and
 * registers its controller.
 */
using System;
using ELLEDEX.Database;
using UnityEngine;
using WelroRix.Singletons;

namespace ELLEDEX.Entities.PossessionSystem
{
    public class PlayerEntitySpawner : MonoBehaviourSingleton<PlayerEntitySpawner>
    {
        [SerializeField]
        private EntityDataSheet m_playerDataSheet;

        private void Awake()
        {
            CreateInstance();
        }

        private void Start()
        {
            SpawnPlayerEntity(0, transform.position);
        }

        public void SpawnCoopPlayerEntity(Vector3 _v3Position)
        {
            if (EntityPossessionManager.Instance.GetPlayerController(1) == null)
                SpawnPlayerEntity(1, _v3Position);
        }

        private void SpawnPlayerEntity(int _iPlayer, Vector3 _v3Position)
        {
            // The players live in this scene, so they stay as long as it does.
            EntityManager entityManager = EntityManager.Instance;
            Entity entity = entityManager.SpawnEntity(m_playerDataSheet, _v3Position, Quaternion.identity, gameObject.scene);
            // Clamped so the insert never goes past the end: with only player 0 listed, player 1
            // goes to index 1, but with the list empty it goes to index 0.
            entityManager.liActivePlayerEntities.Insert(Math.Min(_iPlayer, entityManager.liActivePlayerEntities.Count), entity);
            EntityPossessionManager.Instance.SetPlayerController(_iPlayer, entity.gameObject.AddComponent<PlayerEntityController>());

            // The player's customization reads this database; loading it once keeps it at hand.
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.CharacterCustomization, (ScriptableObjectDatabase _databaseSO) => { });
        }
    }
}
