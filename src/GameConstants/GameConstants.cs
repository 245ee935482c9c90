/*
 * Singleton holding the label strings used to load game content. The values shown are defaults,
 * and serialized inspector values replace them.
 */
using System;
using UnityEngine;
using WelroRix.Singletons;

namespace ELLEDEX.GameConstants
{
    public class GameConstants : MonoBehaviourSingleton<GameConstants>
    {
        [Serializable]
        public class AddressableConstantValues
        {
            /// <summary>
            /// Milestones span two labels, unlike the single label of each other content type.
            /// </summary>
            public string[] ArMilestoneLabels = { "Milestones_Story", "Milestones_Faction" };
            public string SpellLabel = "Spells";
            public string ArtifactLabel = "Artifacts";
            public string ConsumablesLabel = "Consumables";
            public string StatmodsLabel = "StatMods";
            public string LostSchoolmatesLabel = "LostSchoolmates";
        }

        [SerializeField]
        private AddressableConstantValues m_addressableConstants = new AddressableConstantValues();

        public AddressableConstantValues AddressableConstants => m_addressableConstants;

        private void Awake()
        {
            CreateInstance();
        }
    }
}
