/*
 * Game event that unlocks its configured milestone in the progression save data, then reports
 * completion at once through _onFinished.
 */
using System;
using ELLEDEX.PlayerProgression;
using ELLEDEX.SaveLoad;
using UnityEngine;

namespace ELLEDEX.GenericGameEvents
{
    [Serializable]
    public class UnlockMilestoneGameEvent : GenericGameEventBase
    {
        [SerializeField]
        private ProgressionMilestoneBase_SO m_milestoneSO;

        public override void OnActivation(GameObject _activator, Action _onFinished)
        {
            ProgressionSaveData.bUnlockProgressionMilestone(m_milestoneSO);
            _onFinished?.Invoke();
        }
    }
}
