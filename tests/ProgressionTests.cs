/*
 * Tests the progression cheats: milestone unlocks, customization pieces, saving, auto-save,
 * pursuit points, platform achievements, skipping Act 1 and hub teleport input blocking. Helpers
 * lock milestones by GUID before a test so each unlock is visible. They also read the saved
 * progression file as JSON, a map from a key to a string array. Tests that check the file delete
 * it first, so its content comes only from the save under test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using ELLEDEX.Achievements;
using ELLEDEX.CharacterCreation.Items;
using ELLEDEX.Database;
using ELLEDEX.Entities;
using ELLEDEX.Entities.PossessionSystem;
using ELLEDEX.EntityAbilities;
using ELLEDEX.Example;
using ELLEDEX.GameState;
using ELLEDEX.Hub;
using ELLEDEX.InputUtils;
using ELLEDEX.PlayerProgression;
using ELLEDEX.SaveLoad;
using ELLEDEX.StatTrackingSystem;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;
using static ELLEDEX.Tests.TestGame;

namespace ELLEDEX.Tests
{
    public class ProgressionTests
    {
        private static readonly string s_strSavePath = Path.Combine(Application.persistentDataPath, SaveLoadManager.c_strProgressionFileName);


        /// <summary>
        /// Loads the milestone asset by GUID and removes it from the progression data, so the test
        /// starts with it locked.
        /// </summary>
        private static ProgressionMilestoneBase_SO Locked(string _strGuid)
        {
            ProgressionMilestoneBase_SO milestoneSO = Load<ProgressionMilestoneBase_SO>(_strGuid);
            ProgressionSaveData.RemoveProgressionMilestone(milestoneSO);
            return milestoneSO;
        }

        /// <summary>
        /// Flattens every group and checks each milestone's unlock state against _bUnlocked.
        /// </summary>
        private static void AssertUnlocked(bool _bUnlocked, params string[][] _arGuids)
        {
            foreach (string strGuid in _arGuids.SelectMany(x => x))
                Assert.Equal(_bUnlocked, ProgressionSaveData.bIsProgressionMilestoneUnlocked(Load<ProgressionMilestoneBase_SO>(strGuid)));
        }

        /// <summary>
        /// Deserializes the whole save file on each call. Throws if the file or the key is missing.
        /// </summary>
        private static string[] Saved(string _strKey) => JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(s_strSavePath))[_strKey];

        [Fact]
        public void MilestoneCommandsUnlockExactlyTheirGuidsAndSkipMissingOnes()
        {
            TestGame.Start();
            // The missing milestone GUID is filtered out, since only real assets can be locked and
            // checked.
            string[][] arGroups = ExampleScene.s_arMilestoneArrays.Select(x => x.arGuids.Where(y => y != ExampleScene.c_strMissingMilestone).ToArray()).ToArray();
            foreach (string strGuid in arGroups.SelectMany(x => x))
                Locked(strGuid);

            // Each command unlocks only its own group. The third command unlocks both groups 2 and
            // 3.
            Assert.DoesNotContain("Error", TestGame.Type("progression.UnlockFactionAreas"));
            AssertUnlocked(true, arGroups[0]);
            AssertUnlocked(false, arGroups[1], arGroups[2], arGroups[3]);
            TestGame.Type("progression.FindAllRitualPieces");
            AssertUnlocked(true, arGroups[1]);
            AssertUnlocked(false, arGroups[2], arGroups[3]);
            TestGame.Type("progression.UnlockDungeonModifier");
            AssertUnlocked(true, arGroups[2], arGroups[3]);
        }

        [Fact]
        public void UnlockAllCustomizationPiecesNeedsLoadedDatabaseAndSavesOnce()
        {
            TestGame.Start();
            GameDatabaseLoader.UnloadAllDatabases();
            // With the databases unloaded the command only reports that the database is missing.
            Assert.Contains("CharacterCustomization Database is not loaded!", TestGame.Type("progression.UnlockAllCustomizationPieces"));

            ScriptableObjectDatabase database = null;
            // The database is used right after this call, so the load callback must run before it
            // returns.
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.CharacterCustomization, x => database = x);
            string strOutput = TestGame.Type("progression.UnlockAllCustomizationPieces");

            // Splitting on the phrase gives two parts when it appears exactly once, so the
            // progression is saved only once.
            Assert.Equal(2, strOutput.Split("Saved progression").Length);
            foreach (ScriptableObjectDatabase.SOCacheEntry entry in database.CachedReferences)
            {
                CustomizationPieceType eType = ((CharacterCustomizationItemVariant_SO)entry.ScriptableObject).eType;
                // A piece is saved exactly when its type is neither Default nor DevReward.
                Assert.Equal(eType != CustomizationPieceType.Default && eType != CustomizationPieceType.DevReward, Saved("CustomizationPieces").Contains(entry.strGuid));
            }
        }

        [Fact]
        public void SaveProgressionWritesMilestonesPiecesAndArtifacts()
        {
            TestGame.Start();
            File.Delete(s_strSavePath);
            ProgressionSaveData.UnlockNonDefaultCustomizationPiece("piece_saved");

            Assert.Contains("Saved progression to " + s_strSavePath, TestGame.Type("dungeon.UnlockTeleport", "player.UnlockAllArtifacts", "progression.SaveProgression"));

            Assert.Contains("ms_teleport", Saved("Milestones"));
            Assert.Contains("piece_saved", Saved("CustomizationPieces"));
            // Every artifact in the Artifact database must be listed under CollectedArtifacts
            // after UnlockAllArtifacts.
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.Artifact, (ScriptableObjectDatabase _databaseSO) =>
                Assert.All(_databaseSO.CachedReferences.Select(x => x.ScriptableObject).OfType<IAbilityArtifact>(), x => Assert.Contains(x.strGuid, Saved("CollectedArtifacts"))));
        }

        [Fact]
        public void UnlockTeleportLogsAndAutoSavesOnlyWhenNewlyUnlockedAndEnabled()
        {
            TestGame.Start();
            // Auto-save starts enabled, so the first toggle disables it.
            SaveLoadManager.s_bDisableAutoSave = false;
            Assert.Contains("Auto Save is now disabled.", TestGame.Type("progression.ToggleAutoSave"));
            File.Delete(s_strSavePath);
            Locked("ms_teleport");
            Assert.Contains("Unlocked the milestone required to teleport in the dungeon.", TestGame.Type("dungeon.UnlockTeleport"));
            AssertUnlocked(true, new[] { "ms_teleport" });
            // The milestone is unlocked while auto-save is off, so no file is written.
            Assert.False(File.Exists(s_strSavePath));

            Assert.Contains("Auto Save is now enabled.", TestGame.Type("progression.ToggleAutoSave"));
            // The milestone is already unlocked, so nothing is logged and nothing saved even with
            // auto-save on.
            Assert.DoesNotContain("Unlocked the milestone", TestGame.Type("dungeon.UnlockTeleport"));
            Assert.False(File.Exists(s_strSavePath));
            Locked("ms_teleport");
            // Only a new unlock with auto-save on writes the file.
            TestGame.Type("dungeon.UnlockTeleport");
            Assert.Contains("ms_teleport", Saved("Milestones"));
        }

        [Fact]
        public void PursuitCheatsAddPointsAndLogUnknownPursuits()
        {
            TestGame.Start();
            int iPoints(string _strPursuit) => StatTracker.Instance.LifeTimeStats.GetStat(Load<Stat_SO>(_strPursuit));

            TestGame.Type("pursuits.AddPoints CombatPursuit 50");
            Assert.Equal(50, iPoints("CombatPursuit"));
            Assert.Contains("Error: There is no Gameplay Pursuit named Nowhere.", TestGame.Type("pursuits.AddPoints Nowhere 50"));
            TestGame.Type("progression.MaxAllPursuits");
            // MaxAllPursuits adds 99999 to each pursuit instead of setting it, so CombatPursuit
            // ends at 50 + 99999.
            Assert.Equal(50 + 99999, iPoints("CombatPursuit"));
            Assert.Equal(99999, iPoints("FactionPursuit"));
        }

        [Fact]
        public void PlatformAchievementCheatsUnlockOnlyKnownIdsAndReset()
        {
            TestGame.Start();
            bool bUnlocked(string _strID) => AchievementUnlocker.Instance.bIsPlatformAchievementUnlocked(_strID);

            TestGame.Type("dev.UnlockPlatformAchievement ACH_STORY_ACT_1");
            Assert.True(bUnlocked("ACH_STORY_ACT_1") && !bUnlocked("ACH_FIRST_DUNGEON"));
            Assert.Contains("Error: Unknown platform achievement ID ACH_NOPE.", TestGame.Type("dev.UnlockPlatformAchievement ACH_NOPE"));
            // The error path must not unlock the unknown ID.
            Assert.False(bUnlocked("ACH_NOPE"));
            TestGame.Type("dev.UnlockAllPlatformAchievement");
            Assert.True(bUnlocked("ACH_FIRST_DUNGEON") && bUnlocked("ACH_ALL_SCHOOLMATES"));
            TestGame.Type("dev.ResetPlatformAchievements");
            Assert.False(bUnlocked("ACH_STORY_ACT_1"));
        }

        [Fact]
        public void SkipStoryAct1TeleportsUnlocksSavesAndRunsOnceInHubOnly()
        {
            TestGame.Start();
            ProgressionMilestoneBase_SO introDoneSO = Locked("ms_game_intro_done");
            File.Delete(s_strSavePath);

            // The skip moves the player to the hub room, unlocks the intro milestone and a spell,
            // saves, and sets input back to the Default rule set.
            Assert.Contains("Finished skipping Story Act 1.", TestGame.Type("progression.SkipStoryAct1"));
            Assert.Equal(HubFloorLayout.Instance.v3GetRoomPosition(HubRoomType.HUB_ROOM), EntityManager.Instance.liActivePlayerEntities[0].transform.position);
            Assert.True(ProgressionSaveData.bIsProgressionMilestoneUnlocked(introDoneSO));
            Assert.True(PlayerEntityController.bIsAbilityUnlocked(Load<EntityAbility_SO>(ExampleScene.c_strSkipStorySpellKey)));
            Assert.Contains("ms_game_intro_done", Saved("Milestones"));
            Assert.Equal(ControllerMapRuleSet.Default, RewiredControllerManager.Instance.CurrentRuleSet);
            // Once the intro milestone is unlocked, a second skip is refused.
            Assert.Contains("already progressed past Game Intro", TestGame.Type("progression.SkipStoryAct1"));

            ProgressionSaveData.RemoveProgressionMilestone(introDoneSO);
            // The milestone is locked again so only the game state can cause the refusal. HUB is
            // restored afterwards for later tests.
            GameStateManager.SetGameState(GameStateManager.GameState.Dungeon);
            Assert.Contains("not in Hub", TestGame.Type("progression.SkipStoryAct1"));
            GameStateManager.SetGameState(GameStateManager.GameState.HUB);
        }

        [Fact]
        public void HubTeleportBlocksInputUntilItMayFinish()
        {
            TestGame.Start(true, false);
            bool bMayFinish = false;
            // The teleport finishes only once the given predicate returns true.
            HubManager.DirectRoomTeleportation(HubRoomType.HUB_ROOM, null, () => bMayFinish);

            // After one frame, player 0's input is still blocked because the predicate is false.
            StandInEngine.RunFrame();
            Assert.True(RewiredControllerManager.Instance.bIsPlayerInputBlocked(0));
            bMayFinish = true;
            // The frame after the predicate turns true unblocks the input.
            StandInEngine.RunFrame();
            Assert.False(RewiredControllerManager.Instance.bIsPlayerInputBlocked(0));
        }
    }
}
