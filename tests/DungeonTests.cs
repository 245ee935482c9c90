/*
 * Drives the game through typed console commands and checks scene loading, game state, dungeon
 * generation, challenges and room clearing. Each test calls TestGame.Start first. It then checks
 * the result through the scene list from SceneManager and the manager singletons. Several tests
 * enter the dungeon to show which commands are refused there and which still run. Scene lists are
 * compared as exact ordered arrays, so the load order of scenes is part of what each test asserts.
 */
using System;
using System.IO;
using System.Linq;
using ELLEDEX.DungeonSystem;
using ELLEDEX.DungeonSystem.DungeonGeneration;
using ELLEDEX.Entities;
using ELLEDEX.Environment;
using ELLEDEX.GameState;
using ELLEDEX.InputUtils;
using ELLEDEX.UI.Ingame.Map;
using UnityEngine;
using UnityEngine.SceneManagement;
using WelroRix.Unity.EventManager;
using Xunit;

namespace ELLEDEX.Tests
{
    public class DungeonTests
    {
        /// <summary>
        /// The refusal text that dungeon-gated commands print; tests match it as a substring of the
        /// console output.
        /// </summary>
        private const string c_strRefused = "The player is in the dungeon. Aborting";

        /// <summary>
        /// An expression-bodied property, so it reads the singleton anew on every access and sees
        /// the instance that exists after TestGame.Start.
        /// </summary>
        private static DungeonGenerationManager Dungeon => DungeonGenerationManager.Instance;

        /// <summary>
        /// Returns the names of the loaded scenes in SceneManager's index order. Callers compare
        /// with Assert.Equal on arrays, so both order and count must match.
        /// </summary>
        private static string[] LoadedScenes()
        {
            return Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).ToArray();
        }

        [Theory]
        [InlineData("dev.LoadQARoom", "QARoom")]
        [InlineData("dev.LoadBenchmarkRoom", "BenchmarkRoom")]
        [InlineData("dev.LoadStoryProgressionTestScene", "StoryProgressionTest")]
        [InlineData("dev.LoadDungeonGenerationTestScene", "DungeonGenerationTest")]
        [InlineData("dev.LoadAddressableTestScene", "AddressableTestSceneOne")]
        [InlineData("dev.LoadCharacterMemoryTestRoom", "CharacterMemoryTestRoom")]
        [InlineData("dev.LoadLevelChoiceScene", "LevelChoice")]
        public void SceneLoadKeepsOnlyThePersistentHubAndIsRefusedInTheDungeon(string _strCommand, string _strScene)
        {
            TestGame.Start();
            // The load command is typed twice. The exact two-scene list below shows that the
            // second load replaces the scene instead of adding a copy.
            Assert.Contains("Loaded scene " + _strScene, TestGame.Type(_strCommand, _strCommand));
            Assert.Equal(new[] { "HubCore", _strScene }, LoadedScenes());
            Assert.Equal(GameStateManager.GameState.Other, GameStateManager.eGameState);

            // From here the player is in the dungeon. The same command must print the refusal and
            // leave the state at Dungeon.
            TestGame.Type("dungeon.EnterDungeon");
            Assert.Contains(c_strRefused, TestGame.Type(_strCommand));
            Assert.Equal(GameStateManager.GameState.Dungeon, GameStateManager.eGameState);
        }

        [Fact]
        public void LoadHubReturnsToTheHubState()
        {
            TestGame.Start();
            TestGame.Type("dev.LoadQARoom", "dev.LoadHub");
            Assert.Equal(GameStateManager.GameState.HUB, GameStateManager.eGameState);
            Assert.DoesNotContain("QARoom", LoadedScenes());
        }

        [Fact]
        public void NpcCharacterCreatorUnloadsEverySceneButKeptObjectsWork()
        {
            TestGame.Start();
            // This scene replaces every other scene, HubCore included, and switches input to the
            // UI rule set.
            TestGame.Type("dev.LoadNpcCharacterCreator");
            Assert.Equal(new[] { "NpcCharacterCreator" }, LoadedScenes());
            Assert.Equal(ControllerMapRuleSet.UI, RewiredControllerManager.Instance.CurrentRuleSet);
            // The daytime command still answers after HubCore is unloaded, so the object behind it
            // must live outside the unloaded scenes.
            Assert.Contains("Daytime is now", TestGame.Type("dev.NextDaytime"));
        }

        [Fact]
        public void EmptyTestRoomDestroysPlayersEvenInTheDungeonAndDestructiveUnloadsTheHub()
        {
            TestGame.Start();
            TestGame.Type("dungeon.EnterDungeon");
            // Inside the dungeon both commands are refused and print no load message.
            Assert.DoesNotContain("Loaded scene", TestGame.Type("dev.LoadHub", "dev.LoadNpcCharacterCreator"));
            // Unlike the commands above, this one runs inside the dungeon. It destroys every
            // player entity and keeps HubCore loaded.
            TestGame.Type("dev.LoadEmptyTestRoom");
            Assert.Empty(EntityManager.Instance.liActivePlayerEntities);
            Assert.Equal(new[] { "HubCore", "EmptyTestRoom" }, LoadedScenes());

            // The destructive variant unloads HubCore as well, leaving only the empty room.
            TestGame.Type("dev.LoadEmptyTestRoomDestructive");
            Assert.Equal(new[] { "EmptyTestRoom" }, LoadedScenes());
        }

        [Fact]
        public void MemorySnapshotIsWrittenOnlyWhileOn()
        {
            TestGame.Start();
            // Counts snapshot files for QARoom in the persistent data folder. Only the difference
            // from iBefore is compared, so files from earlier runs don't matter.
            Func<int> snapshotCount = () => Directory.GetFiles(Application.persistentDataPath, "MemorySnapshot_QARoom_*").Length;
            int iBefore = snapshotCount();
            // Turning the toggle on and then loading QARoom writes exactly one new file.
            Assert.Contains("Auto Memory Snapshot is now True", TestGame.Type("dev.ToggleAutoMemorySnapShot", "dev.LoadQARoom"));
            Assert.Equal(iBefore + 1, snapshotCount());
            // The second toggle turns it off, so this load must not add a file and the count stays
            // at iBefore + 1.
            TestGame.Type("dev.ToggleAutoMemorySnapShot", "dev.LoadQARoom");
            Assert.Equal(iBefore + 1, snapshotCount());
        }

        [Fact]
        public void NextDaytimeWrapsAfterTheLast()
        {
            TestGame.Start();
            // Assumes the game starts on the daytime that comes just before Noon.
            string strFirst = DaytimeManager.Instance.strCurrentDaytime;
            Assert.Contains("Daytime is now Noon", TestGame.Type("dev.NextDaytime"));
            // One step plus these three makes four steps, which return to strFirst, so the cycle
            // has four daytimes.
            TestGame.Type("dev.NextDaytime", "dev.NextDaytime", "dev.NextDaytime");
            Assert.Equal(strFirst, DaytimeManager.Instance.strCurrentDaytime);
        }

        [Fact]
        public void EnterDungeonGeneratesTheFloorOnceAndRaisesTheEvent()
        {
            TestGame.Start();
            int iEntered = 0;
            // Counts DungeonFloorEnteredEvent raises while the listener is registered. It is
            // removed before the asserts so later tests aren't counted.
            Action<DungeonFloorEnteredEvent> onEntered = _ => iEntered++;
            UnityEventManager<DungeonEvent>.Instance.AddListener(onEntered);
            // The second EnterDungeon must be refused, so the floor is generated and the event
            // raised only once.
            string strOutput = TestGame.Type("dungeon.EnterDungeon", "dungeon.EnterDungeon");
            UnityEventManager<DungeonEvent>.Instance.RemoveListener(onEntered);

            Assert.Equal(1, iEntered);
            Assert.Contains(c_strRefused, strOutput);
            // The generated floor holds four rooms, starts with the DefeatAll combat challenge and
            // loads the forest encounter scene.
            Assert.Equal(4, Dungeon.RuntimeCollection.m_liRuntimeData.Count);
            Assert.Equal("Combat_DefeatAll(Clone)", Dungeon.GetCurrentCombatChallengeInstance().name);
            Assert.Contains("Encounter_Forest", LoadedScenes());
        }

        [Fact]
        public void RoomNameRevealMapAndNextEncounterScene()
        {
            TestGame.Start();
            TestGame.Type("dungeon.EnterDungeon");
            Assert.Contains("Name of current room : Room_Entrance", TestGame.Type("dungeon.DebugCurrentRoomName"));
            // Before the reveal at least one slot is still unvisited, so the reveal below has
            // something to change.
            Assert.Contains(Dungeon.RuntimeCollection.m_liRuntimeData, x => !x.m_slot.bVisited);

            TestGame.Type("dungeon.RevealMap");
            // After the reveal every slot and its room are marked visited, and the minimap bounds
            // span x from 0 to 90.
            Assert.All(Dungeon.RuntimeCollection.m_liRuntimeData, x => Assert.True(x.m_slot.bVisited && x.m_dungeonRoom.bVisited));
            Assert.Equal(0f, MinimapCamera.Instance.v3BoundsMin.x);
            Assert.Equal(90f, MinimapCamera.Instance.v3BoundsMax.x);

            // Only one encounter scene is loaded at a time. Forest goes to Ruins and then back to
            // Forest, so two encounter scenes alternate.
            TestGame.Type("dungeon.LoadNextEncounterScene");
            Assert.Equal(new[] { "Encounter_Ruins" }, LoadedScenes().Where(x => x.StartsWith("Encounter")));
            TestGame.Type("dungeon.LoadNextEncounterScene");
            Assert.Equal(new[] { "Encounter_Forest" }, LoadedScenes().Where(x => x.StartsWith("Encounter")));
        }

        [Fact]
        public void ChallengesWrapToTheFirstAndCompleteOnlyInTheDungeon()
        {
            TestGame.Start();
            // Outside the dungeon both commands print no exception and leave no combat challenge
            // instance.
            Assert.DoesNotContain("Exception", TestGame.Type("dungeon.NextCombatChallenge", "dungeon.challenges.CompleteAllChallenges"));
            Assert.Null(Dungeon.GetCurrentCombatChallengeInstance());

            TestGame.Type("dungeon.EnterDungeon");
            // The floor starts on DefeatAll, so three steps go NoDamage, TimeLimit, then wrap back
            // to DefeatAll.
            foreach (string strTask in new[] { "Combat_NoDamage", "Combat_TimeLimit", "Combat_DefeatAll" })
            {
                TestGame.Type("dungeon.NextCombatChallenge");
                Assert.Equal(strTask + "(Clone)", Dungeon.GetCurrentCombatChallengeInstance().name);
            }
            TestGame.Type("dungeon.NextExplorationChallenge", "dungeon.NextExplorationChallenge");
            Assert.Equal("Exploration_FindChest(Clone)", Dungeon.GetCurrentExplorationChallengeInstance().name);

            // Index 1 completes only the exploration challenge and leaves the combat one open.
            TestGame.Type("dungeon.challenges.CompleteChallengeOfIndex 1");
            Assert.False(Dungeon.GetCurrentCombatChallengeInstance().bCompleted);
            Assert.True(Dungeon.GetCurrentExplorationChallengeInstance().bCompleted);
            TestGame.Type("dungeon.challenges.CompleteAllChallenges");
            Assert.True(Dungeon.GetCurrentCombatChallengeInstance().bCompleted);
            // The current instance is a clone, so completing it leaves the Task of the pool entry
            // uncompleted.
            Assert.False(Dungeon.FloorData.CombatChallenges.ChallengePool.liFloorChallenges[0].Task.bCompleted);
        }

        [Fact]
        public void ClearRoomDestroysHostilesOrEveryNonPlayer()
        {
            TestGame.Start();
            Entity hostile = Spawn(true);
            Entity friendly = Spawn(false);
            // Outside the dungeon this command leaves the hostile entity in place. The check
            // relies on Unity's overloaded == reporting destroyed objects as null.
            TestGame.Type("dungeon.ClearCurrentRoom");
            Assert.True(hostile != null);

            // Inside the dungeon only hostiles are cleared. ClearCurrentRoom then removes the
            // friendly entity too but keeps the players.
            TestGame.Type("dungeon.EnterDungeon", "dungeon.ClearHostileEntitiesInRoom");
            Assert.True(hostile == null && friendly != null);
            TestGame.Type("dungeon.ClearCurrentRoom");
            Assert.True(friendly == null);
            Assert.NotEmpty(EntityManager.Instance.liActivePlayerEntities);
        }

        /// <summary>
        /// Builds an entity sheet at runtime with 10 max health and the given hostility, then
        /// spawns it at the origin in the active scene.
        /// </summary>
        private static Entity Spawn(bool _bHostile)
        {
            EntityDataSheet sheet = ScriptableObject.CreateInstance<EntityDataSheet>();
            sheet.fMaxHealth = 10f;
            sheet.bHostile = _bHostile;
            return EntityManager.Instance.SpawnEntity(sheet, Vector3.zero, Quaternion.identity, SceneManager.GetActiveScene());
        }
    }
}
