/*
 * Damage categories passed to Entity.DebugTakeUnmodifiedDamage; Default is the only one.
 */
namespace ELLEDEX.Entities.SubComponents.Damage
{
    public enum DamageType
    {
        Default
    }
}
