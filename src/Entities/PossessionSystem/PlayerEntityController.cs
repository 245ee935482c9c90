/*
 * Per-player controller that the spawner attaches to a player entity. Its spell handler and
 * artifact list belong to that player, and stat modification lists change the maximums and current
 * values of the entity it sits on.
 */
using System.Collections.Generic;
using ELLEDEX.Entities.SubComponents;
using ELLEDEX.EntityAbilities;
using ELLEDEX.EntityStatSystem;
using ELLEDEX.PlayerProgression;
using UnityEngine;

namespace ELLEDEX.Entities.PossessionSystem
{
    /// <summary>
    /// Sits on its player's entity. Unlocked abilities and resources are shared by both players.
    /// </summary>
    public class PlayerEntityController : MonoBehaviour
    {
        /// <summary>
        /// Static, so it outlives scenes and controllers; being a HashSet, unlocking the same
        /// ability twice keeps one entry.
        /// </summary>
        private static readonly HashSet<IAbilityGetter> s_setUnlockedAbilities = new HashSet<IAbilityGetter>();

        public List<IAbilityArtifact> liArtifacts = new List<IAbilityArtifact>();

        /// <summary>
        /// The possessed entity and the controlled entity are both the Entity on this GameObject.
        /// </summary>
        public Entity CurrentPossessedEntity => GetComponent<Entity>();
        public Entity CurrentControlledEntity => CurrentPossessedEntity;
        public PlayerSpellHandler SpellHandler { get; } = new PlayerSpellHandler();

        public static void UnlockAbility(IAbilityGetter _ability)
        {
            s_setUnlockedAbilities.Add(_ability);
        }

        public static bool bIsAbilityUnlocked(IAbilityGetter _ability)
        {
            return s_setUnlockedAbilities.Contains(_ability);
        }

        public static void ModifyResource(PlayerResources.ResourceType _eResourceType, int _iAmount)
        {
            PlayerResources.Modify(_eResourceType, _iAmount);
        }

        public void AddArtifact(IAbilityArtifact _artifact)
        {
            liArtifacts.Add(_artifact);
        }

        public void AddModificationList(EntityStatModificationList _modificationList)
        {
            Entity entity = CurrentControlledEntity;
            // Maximums are read afresh on each pass, so two +5 MaxHealth entries raise the maximum
            // by 10.
            foreach (EntityStatModification modification in _modificationList.liModifications)
            {
                // A raised maximum is filled by the same amount.
                float fHealth = modification.eStat == EntityStat.MaxHealth ? modification.fAmount : 0f;
                float fShield = modification.eStat == EntityStat.MaxShield ? modification.fAmount : 0f;
                // Example: MaxHealth +5 on 80 of 100 sets the maximum to 105 and then health to
                // 85; the other stat gets 0 and stays as it is.
                entity.SubComponent<EntityHealth>().SetMaximum(entity.fMaxHealth + fHealth, entity.fMaxShield + fShield);
                entity.ModifyHealth(fHealth);
                entity.ModifyShield(fShield);
            }
        }
    }
}
