using System.Collections.Generic;
using UnityEngine;

namespace ELLEDEX.Artifacts
{
    public class ArtifactContainer : ScriptableObject
    {
        public List<AbilityArtifact_SO> liArtifacts = new List<AbilityArtifact_SO>();
    }
}
