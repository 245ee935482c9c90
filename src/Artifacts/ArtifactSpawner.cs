using System;
using System.Collections.Generic;
using ELLEDEX.Entities.PossessionSystem;
using ELLEDEX.EntityAbilities;

namespace ELLEDEX.Artifacts
{
    public static class ArtifactSpawner
    {
        private static readonly Random s_random = new Random();

        /// <summary>
        /// A random artifact of the container that is not excluded (and whose spell is unlocked when asked), or null.
        /// </summary>
        public static IAbilityArtifact GetArtifactDataFromArtifactContainer(ArtifactContainer _container, List<IAbilityArtifact> _liExcludedArtifacts,
            bool _bOnlyUnlockedAbilities)
        {
            List<AbilityArtifact_SO> liCandidates = _container.liArtifacts.FindAll(x =>
                (_liExcludedArtifacts == null || !_liExcludedArtifacts.Contains(x))
                && (!_bOnlyUnlockedAbilities || PlayerEntityController.bIsAbilityUnlocked(x.IModifyAbility)));

            return liCandidates.Count == 0 ? null : liCandidates[s_random.Next(liCandidates.Count)];
        }
    }
}
