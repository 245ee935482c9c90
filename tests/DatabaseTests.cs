/*
 * Drives the game through developer console commands typed with TestGame.Type, then checks both
 * the text that call returns and the state left in the player controller, entity manager, stat
 * tracker, save data and loaded databases. Each test calls TestGame.Start before typing anything.
 * One call may type several commands, and their combined output is searched as one string. The
 * private helpers read state back: Db gives a loaded database by type, or null once databases are
 * unloaded, and Player is controller 0. Index expectations such as Spell_Jostle at 1 match the
 * listing that the first test checks.
 */
using System.IO;
using System.Linq;
using ELLEDEX.Artifacts;
using ELLEDEX.Database;
using ELLEDEX.Entities;
using ELLEDEX.Entities.PossessionSystem;
using ELLEDEX.EntityAbilities;
using ELLEDEX.Example;
using ELLEDEX.SaveLoad;
using ELLEDEX.StatTrackingSystem;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;
using static ELLEDEX.Tests.TestGame;
using DatabaseType = ELLEDEX.Database.ScriptableObjectDatabaseType;

namespace ELLEDEX.Tests
{
    public class DatabaseTests
    {
        /// <summary>
        /// Load comes from TestGame through the static using. The spell asset is looked up by name
        /// and passed to the controller's static unlock check.
        /// </summary>
        private static bool bUnlocked(string _strSpell) => PlayerEntityController.bIsAbilityUnlocked(Load<EntityAbility_SO>(_strSpell));
        private static ScriptableObjectDatabase Db(DatabaseType _eType) => GameDatabaseLoader.GetLoadedDatabase(_eType);
        private static PlayerEntityController Player => EntityPossessionManager.Instance.GetPlayerController(0);

        [Fact]
        public void ShowAvailableListsSortedByNameWithDatabaseIndex()
        {
            TestGame.Start();
            string strSpells = TestGame.Type("player.ShowAvailableSpells");
            string strOthers = TestGame.Type("player.ShowAvailableArtifacts", "player.ShowAvailableConsumables", "player.ShowAvailableModifications", "entities.ShowAvailableEntities");
            // The count is taken before the spawn, so the later check expects exactly one more
            // entity whatever the scene already held.
            int iEntities = EntityManager.Instance.liActiveEntities.Count;
            TestGame.Type("entities.SpawnByID 0 2 2");

            // Each expected entry pairs a name with its database index. Frost is index 0 but comes
            // after Fireball at index 2, so these positions test name order, not index order. A
            // missing entry would give -1.
            var liAt = new[] { "Spell_Fireball (2)", "Spell_Frost (0)", "Spell_Jostle (1)", "Spell_Shadow (3)", "Spell_Vortex (4)" }.Select(x => strSpells.IndexOf(x)).ToList();
            Assert.DoesNotContain(-1, liAt);
            // The positions must already be ascending, so the five spells are printed
            // alphabetically.
            Assert.Equal(liAt.Order(), liAt);
            Assert.All(new[] { "Artifact_Jostle_Shockwave (2)", "Consumable_Healthpotion (1)", "StatMod_MaxShield (1)" }, x => Assert.Contains(x, strOthers));
            Assert.Equal(iEntities + 1, EntityManager.Instance.liActiveEntities.Count);
            // SpawnByID 0 must spawn the first datasheet in the database's guid dictionary. The
            // spawned entity is the last in the active list.
            Assert.Same(Db(DatabaseType.EntityDatasheets).GetGuidDictionary().First().Value, EntityManager.Instance.liActiveEntities.Last().DataSheet);
        }

        [Fact]
        public void UnlockSpellByNameIdAndDefaultContainer()
        {
            TestGame.Start();
            // The mixed-case name still matches, so name lookup ignores case.
            Assert.Contains("Unlocked Spell_Frost.", TestGame.Type("player.UnlockSpell sPELL_fROST"));
            Assert.Contains("was not valid", TestGame.Type("player.UnlockSpell Spell_Nothing"));
            Assert.Contains("Unlocked Spell_Jostle.", TestGame.Type("player.UnlockSpellByID 1"));
            Assert.Contains("Unlocked all default spells", TestGame.Type("player.UnlockDefaultSpells"));
            Assert.True(bUnlocked("Spell_Frost") && bUnlocked("Spell_Jostle"));
        }

        [Fact]
        public void ByIdRejectsIndicesOutsideTheDatabase()
        {
            TestGame.Start();
            // All seven commands are invalid. For spells, -1 and 5 fall outside the five indices 0
            // to 4 listed in the first test. The other five use an out-of-range index or an
            // unknown name.
            string strOutput = TestGame.Type("player.UnlockSpellByID -1", "player.UnlockSpellByID 5", "player.AddArtifactByID 0 9",
                "player.AddConsumableByID 0 2", "player.AddStatMod 0 2", "player.AddArtifact 0 Artifact_Nothing", "player.AddConsumable 0 Nothing");
            // Splitting on the message gives one more part than it has matches, so seven failures
            // produce eight parts.
            Assert.Equal(7, strOutput.Split("was not valid").Length - 1);
            Assert.DoesNotContain("Unlocked", strOutput);
        }

        [Fact]
        public void AddArtifactUnlocksItsSpellFirst()
        {
            TestGame.Start();
            Assert.False(bUnlocked("Spell_Vortex"));
            // A lowercase artifact name must both resolve and unlock the spell it modifies, and
            // that unlock is reported.
            Assert.Contains("Unlocked Spell_Vortex.", TestGame.Type("player.AddArtifact 0 artifact_vortex_pull"));
            TestGame.Type("player.AddArtifactByID 0 2");

            Assert.True(bUnlocked("Spell_Vortex"));
            // The artifact list keeps insertion order: the one added by name first, then index 2,
            // which the first test lists as Artifact_Jostle_Shockwave.
            Assert.Equal(new[] { "Artifact_Vortex_Pull", "Artifact_Jostle_Shockwave" }, Player.liArtifacts.Select(x => x.strGetName()));
        }

        [Fact]
        public void RandomArtifactSetsDrawOnlyNonExcludedArtifactsOfUnlockedSpells()
        {
            TestGame.Start();
            // A set count of 0 must add no artifacts.
            TestGame.Type("player.UnlockDefaultSpells", "player.ShowAvailableSpells", "player.AddRandomArtifactSet 0 0");
            Assert.Empty(Player.liArtifacts);
            // Taken after the default unlock, this is the set every randomly drawn artifact must
            // modify.
            var liUnlocked = Db(DatabaseType.Spell).GetGuidDictionary().Values.Cast<IAbilityGetter>().Where(PlayerEntityController.bIsAbilityUnlocked).ToList();
            TestGame.Type("player.AddRandomArtifactSet 0 2");
            // A count of 2 must yield exactly eight artifacts.
            Assert.Equal(8, Player.liArtifacts.Count);
            Assert.All(Player.liArtifacts, x => Assert.Contains(x.IModifyAbility, liUnlocked));

            ArtifactContainer container = ScriptableObject.CreateInstance<ArtifactContainer>();
            AbilityArtifact_SO frost = Load<AbilityArtifact_SO>("Artifact_Frost_Shards"), locked = ScriptableObject.CreateInstance<AbilityArtifact_SO>();
            // The locked artifact gets a fresh ability that nothing has unlocked, giving the
            // container one artifact of each kind.
            ExampleScene.SetField(locked, "m_modifiedAbility", ScriptableObject.CreateInstance<EntityAbility_SO>());
            container.liArtifacts.AddRange(new[] { frost, locked });
            // Sixteen draws with the last argument true never return the locked artifact, so true
            // limits the draw to unlocked spells. This relies on Frost being unlocked by default.
            for (int i = 0; i < 16; i++)
                Assert.Same(frost, ArtifactSpawner.GetArtifactDataFromArtifactContainer(container, null, true));
            // With frost excluded and the last argument false, the locked artifact becomes
            // eligible.
            Assert.Same(locked, ArtifactSpawner.GetArtifactDataFromArtifactContainer(container, new() { frost }, false));
            // Excluding frost and requiring unlocked spells leaves nothing, so the draw gives
            // null.
            Assert.Null(ArtifactSpawner.GetArtifactDataFromArtifactContainer(container, new() { frost }, true));
        }

        [Fact]
        public void UnlockAllArtifactsRaisesAndSavesCollectedStats()
        {
            TestGame.Start();
            IAbilityArtifact artifact = Load<AbilityArtifact_SO>("Artifact_Shadow_Mend");
            // The stat is read first because it may already be above zero; the command must raise
            // it by exactly one.
            int iCollected = StatTracker.Instance.LifeTimeStats.GetStat(artifact.CollectedAmountStatSO);
            TestGame.Type("player.UnlockAllArtifacts");

            Assert.Equal(iCollected + 1, StatTracker.Instance.LifeTimeStats.GetStat(artifact.CollectedAmountStatSO));
            Assert.Contains(artifact.strGuid, ProgressionSaveData.s_hsCollectedArtifacts);
            // The stat's name must appear in the tracking file under the persistent data path, so
            // the new value was written to disk.
            Assert.Contains(artifact.CollectedAmountStatSO.name, File.ReadAllText(Path.Combine(Application.persistentDataPath, StatTracker.c_strStatTrackingFileName)));
        }

        [Fact]
        public void AddConsumableAndStatMod()
        {
            TestGame.Start();
            Assert.Contains("Added consumable Consumable_Bombpotion.", TestGame.Type("player.AddConsumable 0 Consumable_Bombpotion"));
            Assert.Contains("Added consumable Consumable_Healthpotion.", TestGame.Type("player.AddConsumableByID 0 1"));
            // Adding the two consumables must leave the spell handler holding a consumable.
            Assert.True(Player.SpellHandler.bHasConsumable);
            Entity player = Player.CurrentControlledEntity;
            float fHealth = player.fMaxHealth, fShield = player.fMaxShield;
            // Maxima are read first so the two stat mods are checked as increments: together they
            // add 25 health and 10 shield.
            TestGame.Type("player.AddStatMod 0 0", "player.AddStatMod 0 1");

            Assert.Equal((fHealth + 25f, fShield + 10f), (player.fMaxHealth, player.fMaxShield));
        }

        [Fact]
        public void UnloadDatabasesUntilTheNextCommandLoads()
        {
            TestGame.Start();
            Assert.NotNull(Db(DatabaseType.CharacterCustomization));
            TestGame.Type("progression.UnlockAllCustomizationPieces", "database.UnloadDatabases");
            // The unlock-all command grants the promo-code piece but not the dev-reward piece.
            Assert.Contains("guid_Customization_PromoCode", ProgressionSaveData.s_hsCustomizationPieces);
            Assert.DoesNotContain("guid_Customization_DevReward", ProgressionSaveData.s_hsCustomizationPieces);
            // After unloading, lookups give null rather than stale databases.
            Assert.Null(Db(DatabaseType.Spell));
            // A command that needs an unloaded database fails with this message instead of loading
            // it.
            Assert.Contains("CharacterCustomization Database is not loaded!", TestGame.Type("progression.UnlockAllCustomizationPieces"));

            TestGame.Type("player.ShowAvailableSpells");
            // The next player command reloads the spell database. Its cached references must list
            // the same assets, in the same order, as its guid dictionary.
            Assert.Equal(Db(DatabaseType.Spell).CachedReferences.Select(x => x.ScriptableObject), Db(DatabaseType.Spell).GetGuidDictionary().Values);
        }
    }
}
