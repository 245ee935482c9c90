/*
 * Contract for artifacts held in PlayerEntityController.liArtifacts, each exposing a GUID string,
 * an ability, a stat asset and a name.
 */
using ELLEDEX.StatTrackingSystem;

namespace ELLEDEX.EntityAbilities
{
    public interface IAbilityArtifact
    {
        string strGuid { get; }
        IAbilityGetter IModifyAbility { get; }
        Stat_SO CollectedAmountStatSO { get; }
        string strGetName();
    }
}
