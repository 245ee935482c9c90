/*
 * Stores an entity's health and shield with their maximums, and keeps both values between 0 and
 * their maximum on every change.
 */
using System;
using UnityEngine;

namespace ELLEDEX.Entities.SubComponents
{
    public class EntityHealth : MonoBehaviour
    {
        public enum HealthType
        {
            HEALTH,
            SHIELD,
            IGNORE_OPERATION_RULES
        }

        public float fHealth { get; private set; }
        public float fShield { get; private set; }
        public float fMaxHealth { get; private set; }
        public float fMaxShield { get; private set; }

        public void SetMaximum(float _fMaxHealth, float _fMaxShield)
        {
            fMaxHealth = _fMaxHealth;
            fMaxShield = _fMaxShield;
            // Re-clamps the current values: lowering max health from 100 to 50 cuts health 80 to
            // 50, while raising a maximum leaves the current values unchanged.
            ModifyHealth(0f);
            ModifyShield(0f);
        }

        public void ModifyHealth(float _fAmount)
        {
            fHealth = Math.Clamp(fHealth + _fAmount, 0f, fMaxHealth);
        }

        public void ModifyShield(float _fAmount)
        {
            fShield = Math.Clamp(fShield + _fAmount, 0f, fMaxShield);
        }

        public void TakeDamage(float _fAmount, HealthType _eHealthType)
        {
            // The shield absorbs what it holds; only HEALTH skips it and only SHIELD drops the rest.
            float fShieldDamage = _eHealthType == HealthType.HEALTH ? 0f : Math.Min(fShield, _fAmount);
            ModifyShield(-fShieldDamage);
            if (_eHealthType != HealthType.SHIELD)
                ModifyHealth(fShieldDamage - _fAmount);
        }
    }
}
