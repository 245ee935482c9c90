/*
 * Milestone asset; its guid string is what the unlocked milestone set stores.
 */
using UnityEngine;

namespace ELLEDEX.PlayerProgression
{
    [CreateAssetMenu(menuName = "SO/ELLEDEX/Progression/Milestone")]
    public class ProgressionMilestoneBase_SO : ScriptableObject
    {
        public string strGuid;
    }
}
