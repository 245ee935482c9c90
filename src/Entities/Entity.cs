/*
 * Game entity component whose health and shield live in the EntityHealth on the same GameObject.
 * Every change passes a gate that ignores changes once defeated and losses in god mode, and is
 * then checked for defeat. Defeat only zeroes health and sets a flag, while DestroyEntity raises
 * EntityDestroyedEvent and removes the GameObject. The data sheet sets hostility and the maximums,
 * and the first sheet given is kept so the entity can revert to it.
 */
using ELLEDEX.Entities.SubComponents;
using ELLEDEX.Entities.SubComponents.Damage;
using UnityEngine;
using WelroRix.Unity.EventManager;

namespace ELLEDEX.Entities
{
    public class Entity : MonoBehaviour
    {
        private bool m_bGodMode;
        private EntityDataSheet m_originalDataSheet;

        public int iID { get; internal set; }
        public bool bDefeated { get; private set; }
        public EntityDataSheet DataSheet { get; private set; }
        public EntitySleepMode eSleepMode { get; private set; } = EntitySleepMode.UpdateAll;
        public bool bIsHostile => DataSheet.bHostile;
        public float fHealth => Health.fHealth;
        public float fShield => Health.fShield;
        public float fMaxHealth => Health.fMaxHealth;
        public float fMaxShield => Health.fMaxShield;
        /// <summary>
        /// Looked up with GetComponent on each use. SpawnEntity adds EntityHealth before setting a
        /// sheet, which reads it.
        /// </summary>
        private EntityHealth Health => SubComponent<EntityHealth>();

        public T SubComponent<T>()
        {
            return GetComponent<T>();
        }

        public bool bTryGetSubComponent<T>(out T _subComponent)
        {
            return gameObject.TryGetComponent(out _subComponent);
        }

        public void DebugTakeUnmodifiedDamage(float _fAmount, DamageType _eDamageType, EntityHealth.HealthType _eHealthType)
        {
            // Damage is a positive amount, so its negation is checked and god mode blocks it as a
            // loss.
            if (bBlocksChange(-_fAmount))
                return;

            Health.TakeDamage(_fAmount, _eHealthType);
            TryDefeat();
        }

        public void ModifyHealth(float _fAmount)
        {
            if (bBlocksChange(_fAmount))
                return;

            Health.ModifyHealth(_fAmount);
            TryDefeat();
        }

        public void ModifyShield(float _fAmount)
        {
            // Shield changes never defeat, so no defeat check follows.
            if (!bBlocksChange(_fAmount))
                Health.ModifyShield(_fAmount);
        }

        /// <summary>
        /// A defeated entity changes only through ResetEntityHealth; god mode blocks every loss.
        /// </summary>
        private bool bBlocksChange(float _fAmount)
        {
            return bDefeated || (m_bGodMode && _fAmount < 0f);
        }

        private void TryDefeat()
        {
            if (fHealth <= 0f)
                DefeatEntity(new EntityDestroyData(EntityDestroyData.DestroyReason.Killed));
        }

        public void EnableGodMode(bool _bEnable)
        {
            m_bGodMode = _bEnable;
        }

        public void DefeatEntity(EntityDestroyData _destroyData)
        {
            // God mode also keeps callers outside this class from defeating the entity.
            if (m_bGodMode)
                return;

            // Subtracting the current health always lands on 0, whatever the maximum.
            Health.ModifyHealth(-fHealth);
            bDefeated = true;
        }

        public void DestroyEntity(EntityDestroyData _destroyData)
        {
            // The event is raised before Destroy, so listeners still get a live sender.
            UnityEventManager<EntityEvent>.Instance.TriggerEvent(new EntityDestroyedEvent { m_entitySender = this, m_destroyData = _destroyData });
            Destroy(gameObject);
        }

        public void ResetEntityHealth()
        {
            bDefeated = false;
            // Adding the maximum and clamping fills to full: health 3 of 10 becomes 13, which is
            // clamped to 10. These calls go straight to EntityHealth, so god mode and defeat do
            // not block them.
            Health.ModifyHealth(fMaxHealth);
            Health.ModifyShield(fMaxShield);
        }

        public void SetSleepState(EntitySleepMode _eSleepMode)
        {
            eSleepMode = _eSleepMode;
        }

        /// <summary>
        /// The entity becomes a fresh one of that sheet: its maximums, full health and shield.
        /// </summary>
        public void SetEntityDataSheetInstance(EntityDataSheet _dataSheet)
        {
            // Only the first sheet is remembered, so RevertEntityToOriginal returns to the spawn
            // sheet; reverting needs a sheet to have been set before.
            if (m_originalDataSheet == null)
                m_originalDataSheet = _dataSheet;

            DataSheet = _dataSheet;
            Health.SetMaximum(_dataSheet.fMaxHealth, _dataSheet.fMaxShield);
            ResetEntityHealth();
        }

        public void RevertEntityToOriginal()
        {
            SetEntityDataSheetInstance(m_originalDataSheet);
        }

        private void OnDestroy()
        {
            // A scene unload destroys entities without DestroyEntity, so the manager is told here.
            EntityManager.Instance?.RemoveEntity(this);
        }
    }
}
