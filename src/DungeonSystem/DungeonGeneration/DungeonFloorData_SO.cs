/*
 * Floor configuration asset read by DungeonGenerationManager.GenerateFloor: one room object per
 * liRooms entry, the first task of each challenge pool, and the encounter scenes stepped through
 * by index.
 */
using System;
using System.Collections.Generic;
using ELLEDEX.Challenges;
using UnityEngine;
using WelroRix.Unity;

namespace ELLEDEX.DungeonSystem.DungeonGeneration
{
    public class DungeonFloorData_SO : ScriptableObject
    {
        [Serializable]
        public class FloorChallenges
        {
            public DungeonFloorChallengePool ChallengePool;
        }

        public FloorChallenges CombatChallenges = new FloorChallenges();
        public FloorChallenges ExplorationChallenges = new FloorChallenges();
        public List<DungeonRoomData_SO> liRooms = new List<DungeonRoomData_SO>();
        public List<AssetReferenceSceneAsset> liEncounterScenes = new List<AssetReferenceSceneAsset>();
    }
}
