/*
 * Faction collectable asset; its guid string keys the collected state in save data.
 */
using UnityEngine;

namespace ELLEDEX.PlayerProgression
{
    [CreateAssetMenu(menuName = "SO/ELLEDEX/Progression/Faction Collectable")]
    public class FactionCollectable_SO : ScriptableObject
    {
        public string strGuid;
    }
}
