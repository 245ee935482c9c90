/*
 * Marker interface with no members; PlayerEntityController keys unlocked abilities by it.
 */
namespace ELLEDEX.EntityAbilities
{
    public interface IAbilityGetter
    {
    }
}
