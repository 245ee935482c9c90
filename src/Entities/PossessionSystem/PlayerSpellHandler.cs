/*
 * Per-player consumable slot: it keeps the consumable source, its instance, and whether it can be
 * used now.
 */
using ELLEDEX.Consumables;

namespace ELLEDEX.Entities.PossessionSystem
{
    public class PlayerSpellHandler
    {
        // Read where a potion is used: while on, using one leaves it usable.
        public static bool bInfinitePotions { get; private set; }

        public Consumable ConsumableSource { get; private set; }
        public Consumable ConsumableInstance { get; private set; }
        public bool bConsumableUsable { get; private set; }
        /// <summary>
        /// Reads only the instance, so a slot with a source but no instance counts as empty.
        /// </summary>
        public bool bHasConsumable => ConsumableInstance != null;

        public static void SetInfinitePotions(bool _bInfinite)
        {
            bInfinitePotions = _bInfinite;
        }

        public void SetConsumable(Consumable _source, Consumable _instance)
        {
            ConsumableSource = _source;
            ConsumableInstance = _instance;
            // Setting a new consumable always makes it usable.
            bConsumableUsable = true;
        }

        public void SetConsumableUsableState(bool _bUsable, bool _bUpdateUI)
        {
            bConsumableUsable = _bUsable;
        }
    }
}
