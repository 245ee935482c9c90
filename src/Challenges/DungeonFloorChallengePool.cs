using System;
using System.Collections.Generic;
using ELLEDEX.TaskSystem;
using UnityEngine;

namespace ELLEDEX.Challenges
{
    public class DungeonFloorChallengePool : ScriptableObject
    {
        [Serializable]
        public class FloorChallenge
        {
            public TaskBase_SO Task;
        }

        public List<FloorChallenge> liFloorChallenges = new List<FloorChallenge>();
    }
}
