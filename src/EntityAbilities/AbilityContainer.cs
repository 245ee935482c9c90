/*
 * Asset that groups ability assets in one serialized list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX.EntityAbilities
{
    public class AbilityContainer : ScriptableObject
    {
        public List<EntityAbility_SO> liAbilities = new List<EntityAbility_SO>();
    }
}
