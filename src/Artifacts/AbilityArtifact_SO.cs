using ELLEDEX.EntityAbilities;
using ELLEDEX.StatTrackingSystem;
using UnityEngine;

namespace ELLEDEX.Artifacts
{
    public class AbilityArtifact_SO : ScriptableObject, IAbilityArtifact
    {
        [SerializeField]
        private string m_strGuid;
        [SerializeField]
        private EntityAbility_SO m_modifiedAbility;
        [SerializeField]
        private Stat_SO m_collectedAmountStatSO;

        public string strGuid => m_strGuid;
        public IAbilityGetter IModifyAbility => m_modifiedAbility;
        public Stat_SO CollectedAmountStatSO => m_collectedAmountStatSO;

        public string strGetName()
        {
            return name;
        }
    }
}
