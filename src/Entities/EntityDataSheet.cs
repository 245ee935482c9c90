/*
 * Per-entity asset: Entity.SetEntityDataSheetInstance applies its maximums, and bHostile backs
 * Entity.bIsHostile.
 */
using UnityEngine;

namespace ELLEDEX.Entities
{
    public class EntityDataSheet : ScriptableObject
    {
        public float fMaxHealth;
        public float fMaxShield;
        public bool bHostile;
    }
}
