using System.Collections.Generic;
using ELLEDEX.DungeonSystem.DungeonGeneration;
using ELLEDEX.GameState;
using ELLEDEX.TaskSystem;
using UnityEngine;
using WelroRix.Singletons;

namespace ELLEDEX.Challenges
{
    public class ChallengeManager : MonoBehaviourSingleton<ChallengeManager>
    {
        /// <summary>
        /// The current combat and exploration challenges of the floor; none outside the dungeon.
        /// </summary>
        public List<TaskBase_SO> liActiveChallenges
        {
            get
            {
                if (GameStateManager.eGameState != GameStateManager.GameState.Dungeon)
                    return new List<TaskBase_SO>();

                return new List<TaskBase_SO>
                {
                    DungeonGenerationManager.Instance.GetCurrentCombatChallengeInstance(),
                    DungeonGenerationManager.Instance.GetCurrentExplorationChallengeInstance()
                };
            }
        }

        private void Awake()
        {
            CreateInstance();
        }

        public void CompleteAllActiveChallenges()
        {
            foreach (TaskBase_SO task in liActiveChallenges)
                task.CompleteTask();
        }

        public void CompleteChallengeOfIndex(int _iIndex)
        {
            List<TaskBase_SO> liChallenges = liActiveChallenges;
            if (_iIndex < 0 || _iIndex >= liChallenges.Count)
            {
                Debug.LogError($"There is no active challenge of index {_iIndex}.");
                return;
            }

            liChallenges[_iIndex].CompleteTask();
        }
    }
}
