/*
 * Game event that adds its spell asset to the unlock set shared by all players, then calls
 * _onFinished right away; repeat activations change nothing.
 */
using System;
using ELLEDEX.Entities.PossessionSystem;
using ELLEDEX.EntityAbilities;
using UnityEngine;

namespace ELLEDEX.GenericGameEvents
{
    [Serializable]
    public class UnlockSpellGameEvent : GenericGameEventBase
    {
        [SerializeField]
        private EntityAbility_SO m_spellSO;

        public override void OnActivation(GameObject _activator, Action _onFinished)
        {
            PlayerEntityController.UnlockAbility(m_spellSO);
            _onFinished?.Invoke();
        }
    }
}
