/*
 * Spawns entities and keeps the registries other systems read: every live entity in
 * liActiveEntities and, added by the player spawner, the players in liActivePlayerEntities. An
 * entity leaves both lists from its own OnDestroy through RemoveEntity.
 */
using System.Collections.Generic;
using ELLEDEX.Entities.SubComponents;
using UnityEngine;
using UnityEngine.SceneManagement;
using WelroRix.Singletons;
using WelroRix.Unity.EventManager;

namespace ELLEDEX.Entities
{
    public class EntityManager : MonoBehaviourSingleton<EntityManager>
    {
        public List<Entity> liActivePlayerEntities = new List<Entity>();
        public List<Entity> liActiveEntities = new List<Entity>();
        // IDs are never reused, so a stale entry for a destroyed entity cannot hide a new one.
        private int m_iNextID;

        private void Awake()
        {
            CreateInstance();
        }

        public Entity SpawnEntity(EntityDataSheet _dataSheet, Vector3 _v3Position, Quaternion _rotation, Scene _scene)
        {
            GameObject entityObject = new GameObject(_dataSheet.name);
            SceneManager.MoveGameObjectToScene(entityObject, _scene);
            entityObject.transform.position = _v3Position;

            Entity entity = entityObject.AddComponent<Entity>();
            // EntityHealth must exist before SetEntityDataSheetInstance, which reads and fills it.
            entityObject.AddComponent<EntityHealth>();
            entityObject.AddComponent<EntityAbilityHandler>();
            // Post-increment: the first entity gets ID 0 and the next gets 1.
            entity.iID = m_iNextID++;
            entity.SetEntityDataSheetInstance(_dataSheet);
            liActiveEntities.Add(entity);

            // Raised last, so listeners see the ID, the sheet, full health and the list entry.
            UnityEventManager<EntityEvent>.Instance.TriggerEvent(new EntityInitializedEvent { m_entitySender = entity });
            return entity;
        }

        internal void RemoveEntity(Entity _entity)
        {
            // List.Remove does nothing when the entity is absent, so non-players pass both calls.
            liActiveEntities.Remove(_entity);
            liActivePlayerEntities.Remove(_entity);
        }
    }
}
