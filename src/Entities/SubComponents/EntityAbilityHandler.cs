/*
 * Ability-use state for an entity, added to every entity by SpawnEntity: StartUsingAbility sets
 * the using flag and IInterruptAbility clears it.
 */
using UnityEngine;

namespace ELLEDEX.Entities.SubComponents
{
    public class EntityAbilityHandler : MonoBehaviour
    {
        public enum FinishUsingAbilityMode
        {
            CancelUsage
        }

        public bool m_bHasInfiniteMana;

        public bool bIsUsingAbility { get; private set; }

        public void StartUsingAbility()
        {
            bIsUsingAbility = true;
        }

        public void IInterruptAbility(FinishUsingAbilityMode _eMode)
        {
            bIsUsingAbility = false;
        }
    }
}
