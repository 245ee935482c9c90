/*
 * Keeps one static amount per resource type, shared by all callers; a type never modified reads as
 * zero.
 */
using System.Collections.Generic;

namespace ELLEDEX.PlayerProgression
{
    public static class PlayerResources
    {
        public enum ResourceType
        {
            Currency,
            Experience,
            Credit
        }

        private static readonly Dictionary<ResourceType, int> s_dictAmounts = new Dictionary<ResourceType, int>();

        public static int GetAmount(ResourceType _eResourceType)
        {
            s_dictAmounts.TryGetValue(_eResourceType, out int iAmount);
            return iAmount;
        }

        public static void Modify(ResourceType _eResourceType, int _iAmount)
        {
            // Adds a signed amount with no floor, so 5 then -8 leaves -3.
            s_dictAmounts[_eResourceType] = GetAmount(_eResourceType) + _iAmount;
        }
    }
}
