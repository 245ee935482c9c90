/*
 * Empty asset type whose instances serve as stat keys by reference and by name.
 */
using UnityEngine;

namespace ELLEDEX.StatTrackingSystem
{
    [CreateAssetMenu(menuName = "SO/ELLEDEX/Stat Tracking/Stat")]
    public class Stat_SO : ScriptableObject
    {
    }
}
