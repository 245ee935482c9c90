/*
 * Payloads sent through UnityEventManager<EntityEvent>: initialization once SpawnEntity finishes,
 * and destruction from Entity.DestroyEntity with its reason.
 */
namespace ELLEDEX.Entities
{
    public class EntityEvent
    {
        public Entity m_entitySender;
    }

    public class EntityInitializedEvent : EntityEvent
    {
    }

    public class EntityDestroyedEvent : EntityEvent
    {
        public EntityDestroyData m_destroyData;
    }

    public class EntityDestroyData
    {
        public enum DestroyReason
        {
            Cheating,
            /// <summary>
            /// TryDefeat passes Killed to DefeatEntity, which does not destroy the GameObject; the
            /// destroy calls made from room clearing, scene loads and leaving co-op pass Cheating.
            /// </summary>
            Killed
        }

        public DestroyReason eReason;

        public EntityDestroyData(DestroyReason _eReason)
        {
            eReason = _eReason;
        }
    }

    public enum EntitySleepMode
    {
        UpdateNone,
        EffectHandlerUpdates,
        UpdateAll
    }
}
