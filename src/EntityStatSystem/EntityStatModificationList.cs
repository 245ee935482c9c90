/*
 * Serializable stat changes: each entry adds fAmount to one maximum, and
 * PlayerEntityController.AddModificationList applies them in list order.
 */
using System;
using System.Collections.Generic;

namespace ELLEDEX.EntityStatSystem
{
    public enum EntityStat
    {
        MaxHealth,
        MaxShield
    }

    [Serializable]
    public class EntityStatModification
    {
        public EntityStat eStat;
        public float fAmount;
    }

    [Serializable]
    public class EntityStatModificationList
    {
        public List<EntityStatModification> liModifications = new List<EntityStatModification>();
    }
}
