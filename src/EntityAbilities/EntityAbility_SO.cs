/*
 * Ability asset; implementing IAbilityGetter lets it serve as an unlock key in
 * PlayerEntityController.
 */
using UnityEngine;

namespace ELLEDEX.EntityAbilities
{
    public class EntityAbility_SO : ScriptableObject, IAbilityGetter
    {
    }
}
