/*
 * Asset wrapping a stat modification list, the input of
 * PlayerEntityController.AddModificationList.
 */
using UnityEngine;

namespace ELLEDEX.EntityStatSystem
{
    public class EntityStatMod_SO : ScriptableObject
    {
        public EntityStatModificationList StatModificationList = new EntityStatModificationList();
    }
}
