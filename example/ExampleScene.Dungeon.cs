using System.Collections.Generic;
using ELLEDEX.Challenges;
using ELLEDEX.Cheats;
using ELLEDEX.DungeonSystem;
using ELLEDEX.DungeonSystem.DungeonGeneration;
using ELLEDEX.Environment;
using ELLEDEX.GameState;
using ELLEDEX.SceneManagement;
using ELLEDEX.TaskSystem;
using ELLEDEX.UI.Ingame.Map;
using UnityEngine;
using UnityEngine.AddressableAssets;
using WelroRix.Unity;

namespace ELLEDEX.Example
{
    public static partial class ExampleScene
    {
        private static readonly (string strField, string strKey)[] s_arCheatScenes =
        {
            ("m_npcCharacterCreationScene", "NpcCharacterCreator"), ("m_dungeonGenerationTestScene", "DungeonGenerationTest"),
            ("m_storyProgressionTestScene", "StoryProgressionTest"), ("m_qaRoomScene", "QARoom"), ("m_benchmarkScene", "BenchmarkRoom"),
            ("m_addressableTestSceneOne", "AddressableTestSceneOne"), ("m_emptyTestScene", "EmptyTestRoom"),
            ("m_hubcoreSceneScene", "HubCore"), ("m_characterMemoryTestScene", "CharacterMemoryTestRoom")
        };
        private static DungeonFloorData_SO s_floorData;

        static partial void RegisterDungeonAssets()
        {
            foreach ((string _, string strKey) in s_arCheatScenes)
                Addressables.RegisterAsset(strKey, null);
            Addressables.RegisterAsset("LevelChoice", null);

            s_floorData = Asset<DungeonFloorData_SO>("Floor_1");
            s_floorData.CombatChallenges.ChallengePool = ChallengePool("CombatChallenges", "Combat_DefeatAll", "Combat_NoDamage", "Combat_TimeLimit");
            s_floorData.ExplorationChallenges.ChallengePool = ChallengePool("ExplorationChallenges", "Exploration_FindChest", "Exploration_Secrets");
            foreach (string strRoom in new[] { "Room_Entrance", "Room_Arena", "Room_Treasure", "Room_Boss" })
                s_floorData.liRooms.Add(Asset<DungeonRoomData_SO>(strRoom));
            foreach (string strScene in new[] { "Encounter_Forest", "Encounter_Ruins" })
            {
                Addressables.RegisterAsset(strScene, null);
                s_floorData.liEncounterScenes.Add(new AssetReferenceSceneAsset(strScene));
            }
        }

        private static DungeonFloorChallengePool ChallengePool(string _strName, params string[] _arTasks)
        {
            DungeonFloorChallengePool pool = Asset<DungeonFloorChallengePool>(_strName);
            foreach (string strTask in _arTasks)
                pool.liFloorChallenges.Add(new DungeonFloorChallengePool.FloorChallenge { Task = Asset<TaskBase_SO>(strTask) });
            return pool;
        }

        static partial void BuildDungeon(GameObject _kept, GameObject _hub, CheatManager _cheatManager)
        {
            foreach ((string strField, string strKey) in s_arCheatScenes)
                SetField(_cheatManager, strField, new AssetReferenceSceneAsset(strKey));
            SetField(_cheatManager, "m_combatChallengeContainer", new AssetReferenceT<DungeonFloorChallengePool>("CombatChallenges"));
            SetField(_cheatManager, "m_explorationChallengeContainer", new AssetReferenceT<DungeonFloorChallengePool>("ExplorationChallenges"));

            Child(_kept, "GameStateManager").AddComponent<GameStateManager>();
            UnitySceneManager sceneManager = Child(_kept, "UnitySceneManager").AddComponent<UnitySceneManager>();
            SetField(sceneManager, "m_hubScene", new AssetReferenceSceneAsset("HubCore"));
            SetField(sceneManager, "m_levelChoiceScene", new AssetReferenceSceneAsset("LevelChoice"));
            SetField(Child(_kept, "DaytimeManager").AddComponent<DaytimeManager>(), "m_liDaytimes", new List<string> { "Morning", "Noon", "Evening", "Night" });
            SetField(Child(_kept, "DungeonGenerationManager").AddComponent<DungeonGenerationManager>(), "m_floorData", s_floorData);
            Child(_kept, "ChallengeManager").AddComponent<ChallengeManager>();
            Child(_kept, "MinimapCamera").AddComponent<MinimapCamera>();

            UnitySceneManager.AddPersistentScene(_hub.scene);
            GameStateManager.SetGameState(GameStateManager.GameState.HUB);
        }
    }
}
