/*
 * Exercises the in-game cheat, progression, dungeon, overlay, console, language and dev screens
 * end to end through TestGame. Each test rebuilds the scene with Start, then drives it by typing
 * console lines or clicking entries from the numbered "ui" listing. It then checks game state
 * directly through the singletons and save data. Click looks names up in the current listing, so
 * each click only works if the screen opened by the previous step lists that name. Event handlers
 * and toggles are restored where a test changes them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ECM.Components;
using ELLEDEX.Entities;
using ELLEDEX.Entities.PossessionSystem;
using ELLEDEX.Entities.SubComponents;
using ELLEDEX.EntityAbilities;
using ELLEDEX.GameState;
using ELLEDEX.InputUtils;
using ELLEDEX.PlayerProgression;
using ELLEDEX.SaveLoad;
using ELLEDEX.UI.Ingame.Dungeon;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Localization.Settings;
using UnityEngine.Rendering.Universal;
using Xunit;
using static ELLEDEX.Tests.TestGame;

namespace ELLEDEX.Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// Looked up on every access through the possession manager, so it always returns player
        /// 0's controller in the scene most recently built by Start.
        /// </summary>
        private static PlayerEntityController Player => EntityPossessionManager.Instance.GetPlayerController(0);
        /// <summary>
        /// Loads the milestone asset by its addressable key and asks the progression save data
        /// whether it is unlocked.
        /// </summary>
        private static bool bMilestone(string _strKey) => ProgressionSaveData.bIsProgressionMilestoneUnlocked(Load<ProgressionMilestoneBase_SO>(_strKey));

        /// <summary>
        /// Each click needs the panel opened by the one before: Quick Cheats, then the category
        /// button with its " [icon]" suffix, then the asset entry.
        /// </summary>
        private static void Unlock(string _strButton, string _strAsset)
        {
            Click("Quick Cheats");
            Click("Unlockables/" + _strButton + " [icon]");
            Click(_strAsset);
        }

        [Fact]
        public void QuickCheatPanelListsByCategoryAndRuns()
        {
            // With cheats off and the console closed, the Quick Cheats entry must not be listed.
            TestGame.Start(false, false);
            Assert.DoesNotContain(": Quick Cheats", Ui());
            TestGame.Start();
            Entity player = Player.CurrentControlledEntity;
            // Damage is dealt first so that Restore has something to refill; the later check
            // compares health with max health.
            player.ModifyHealth(-30f);
            int iCredit = PlayerResources.GetAmount(PlayerResources.ResourceType.Credit);
            Click("Quick Cheats");
            string strUi = Ui();
            // Takes the text before the first slash of each numbered line, so "12: Player/Restore"
            // yields "Player". There is one entry per listed cheat, so a category appears once for
            // each of its cheats.
            List<string> liCategories = Regex.Matches(strUi, @"^\d+: ([^/\n]+)/", RegexOptions.Multiline).Select(x => x.Groups[1].Value).ToList();
            foreach (string strCheat in new[] { "Restore", "Enable Infinite Mana", "Unlock All Spells" })
                Click("Player/" + strCheat);
            // Credit is checked against iCredit, which was read before any cheat ran.
            Click("Resources/Credit 1000");
            // The artifact count is taken just before the set is added, and the assertion expects
            // four more.
            int iArtifacts = Player.liArtifacts.Count;
            Click("Player/Add Artifact Set");

            // strUi was captured before the cheats were clicked, so the listing checks use the
            // top-level panel as first shown.
            Assert.Equal(53, liCategories.Count);
            // Order is stable, so equality holds only if the listing already groups cheats in
            // ordinal category order.
            Assert.Equal(liCategories.Order(System.StringComparer.Ordinal), liCategories);
            Assert.Contains(": Unlockables/Spells [icon]\n", strUi);
            Assert.Contains(": Player/Restore\n", strUi);
            Assert.Equal(player.fMaxHealth, player.fHealth);
            Assert.Equal(iCredit + 1000, PlayerResources.GetAmount(PlayerResources.ResourceType.Credit));
            Assert.True(player.SubComponent<EntityAbilityHandler>().m_bHasInfiniteMana);
            Assert.Equal(iArtifacts + 4, Player.liArtifacts.Count);
            // Opening a category replaces the top-level listing: the player cheats disappear and
            // spell assets are listed by name.
            Click("Unlockables/Spells [icon]");
            Assert.DoesNotContain("Player/Restore", strUi = Ui());
            Assert.Contains(": Spell_Shadow\n", strUi);
        }

        [Fact]
        public void GenericUnlockScreenUnlocksOrAddsEachKind()
        {
            TestGame.Start();
            // Max health is read before the StatMod is applied, so the expected +25 can be
            // checked.
            float fMaxHealth = Player.CurrentControlledEntity.fMaxHealth;
            Unlock("Spells", "Spell_Fireball");
            Unlock("Artifacts", "Artifact_Shadow_Mend");
            Unlock("Consumables", "Consumable_Bombpotion");
            Unlock("StatMods", "StatMod_MaxHealth");
            // The milestone list stays open after a click, so other milestones such as ms_teleport
            // are still listed.
            Unlock("Progression Milestones", "ms_ritual_found_1");
            Assert.Contains(": ms_teleport\n", Ui());
            Unlock("Schoolmates", "Schoolmate_Mira");
            // After Close, the schoolmate list is no longer part of the listing.
            Click("Close");

            Assert.DoesNotContain("Schoolmate_Mira", Ui());
            Assert.True(PlayerEntityController.bIsAbilityUnlocked(Load<EntityAbility_SO>("Spell_Fireball")));
            Assert.True(PlayerEntityController.bIsAbilityUnlocked(Load<EntityAbility_SO>("Spell_Shadow")));
            Assert.Contains(Player.liArtifacts, x => x.strGetName().Contains("Shadow_Mend"));
            // A consumable unlock sets the spell handler's consumable source by asset name rather
            // than adding it to a collection.
            Assert.Equal("Consumable_Bombpotion", Player.SpellHandler.ConsumableSource.name);
            Assert.Equal(fMaxHealth + 25f, Player.CurrentControlledEntity.fMaxHealth);
            Assert.True(bMilestone("ms_ritual_found_1"));
            Assert.True(ProgressionSaveData.bIsLostSchoolmateRescued("Schoolmate_Mira"));
        }

        [Theory]
        [InlineData("progression.DisplayMilestones", "ms_modifier_cursed")]
        [InlineData("progression.DisplayCollectables", "Collectable_IceTotem")]
        [InlineData("progression.DisplayLostSchoolmates", "Schoolmate_Toban")]
        public void ToggleScreensShowStateAndSwitch(string _strCommand, string _strEntry)
        {
            // Keys starting with "ms_" are milestones; any other entry counts as on if it is
            // collected or rescued, so one predicate serves all three data rows.
            bool bOn() => _strEntry.StartsWith("ms_") ? bMilestone(_strEntry) : ProgressionSaveData.bIsCollectableCollected(_strEntry) || ProgressionSaveData.bIsLostSchoolmateRescued(_strEntry);
            TestGame.Start();
            // Two passes flip the entry one way and then back, showing that the toggle works in
            // both directions.
            for (int i = 0; i < 2; i++)
            {
                // The command is typed again each pass so that the label is read from a freshly
                // opened screen.
                TestGame.Type(_strCommand);
                bool bWasOn = bOn();
                // The suffix is chosen from the actual state, so Click fails if the listed label
                // disagrees with it.
                Click(_strEntry + (bWasOn ? " [on]" : " [off]"));
                Assert.NotEqual(bWasOn, bOn());
            }
        }

        [Fact]
        public void DungeonSelectionRefusedInDungeonAndToggleRaisesEvent()
        {
            TestGame.Start();
            // In the Dungeon state the settings command prints a message containing "Aborting"
            // instead of opening the screen.
            GameStateManager.SetGameState(GameStateManager.GameState.Dungeon);
            Assert.Contains("Aborting", TestGame.Type("dungeon.DisplaySettings"));
            GameStateManager.SetGameState(GameStateManager.GameState.HUB);
            // Confirms that the refused command left no settings panel behind.
            Assert.DoesNotContain("Get Artifact Set", Ui());

            List<bool> liRaised = new List<bool>();
            // The event is static, so the handler is removed after the clicks to keep later tests
            // from writing into this list.
            DungeonSelectionUI.s_onGetArtifactSetToggleChanged += liRaised.Add;
            TestGame.Type("dungeon.DisplaySettings");
            // Switching off to on raises true, and switching back raises false, giving the
            // expected sequence { true, false }.
            Click("Get Artifact Set [off]");
            Click("Get Artifact Set [on]");
            DungeonSelectionUI.s_onGetArtifactSetToggleChanged -= liRaised.Add;
            Assert.Equal(new[] { true, false }, liRaised);
        }

        [Fact]
        public void OverlayShowsIdsAndMouseWithConsoleAndPenaltiesByDevToggle()
        {
            TestGame.Start();
            TestGame.Type("entities.Spawn Goblin 3 4", "entities.Spawn Villager 1 0", "entities.Spawn Goblin 30 0");
            // The goblin's iID is taken as that of the first hostile active entity.
            int iGoblin = EntityManager.Instance.liActiveEntities.First(x => x.bIsHostile).iID;
            // The console is open from Start, so moving the mouse prints overlay labels prefixed
            // with "[GUI]".
            string strOpen = TestGame.Type("mouse 960 540");
            // The backtick closes the console, after which the same mouse move prints no overlay
            // labels.
            string strClosed = TestGame.Type("`", "mouse 960 540");
            string strPenalty = Click("Show Targeting Penalty [off]");
            Click("Show Targeting Penalty [on]");

            Assert.Contains($"[GUI] {iGoblin} at (1020.00, 460.00)", strOpen);
            Assert.Contains("[GUI] (0.00, 0.00) at (980.00, 580.00)", strOpen);
            Assert.DoesNotContain("[GUI]", strClosed);
            // The pattern keeps each "[GUI]" line up to its last closing parenthesis. Exactly one
            // label is expected, with the penalty value where the ID was shown.
            Assert.Equal(new[] { "[GUI] 5.0 at (1020.00, 460.00)" }, Regex.Matches(strPenalty, @"\[GUI\].*\)").Select(x => x.Value));
        }

        [Fact]
        public void ConsoleBlocksInputAndCancelsAbilityAndAnyBlockerKeepsBlock()
        {
            // Cheats are on but the console is closed, so the first backtick opens it.
            TestGame.Start(true, false);
            RewiredControllerManager manager = RewiredControllerManager.Instance;
            EntityAbilityHandler abilityHandler = Player.CurrentControlledEntity.SubComponent<EntityAbilityHandler>();
            // The ability is started before the console opens so that its cancellation can be
            // observed.
            abilityHandler.StartUsingAbility();
            TestGame.Type("`");
            Assert.True(manager.bIsPlayerInputBlocked(0) && !abilityHandler.bIsUsingAbility);
            manager.AddPlayerInputBlocker(0, this);
            // Closing the console drops its block, but the blocker added under this test object
            // keeps player 0 blocked while player 1 stays free.
            TestGame.Type("`");
            Assert.True(manager.bIsPlayerInputBlocked(0) && !manager.bIsPlayerInputBlocked(1));
            manager.RemovePlayerInputBlocker(0, this);
            // Once the last blocker for player 0 is removed, its input is no longer blocked.
            Assert.False(manager.bIsPlayerInputBlocked(0));
        }

        [Fact]
        public void LanguagesListedAndSelectedByClampedIndexOrCode()
        {
            TestGame.Start();
            // Carriage returns are stripped so the newline-delimited codes en, de, fr match on any
            // line ending.
            Assert.Contains("\nen\nde\nfr\n", TestGame.Type("settings.ShowAvailableLanguageCodes").Replace("\r", ""));
            // Out-of-range indices are clamped: -3 selects index 0 (en) and 99 selects the last
            // index (fr).
            foreach ((string strLine, string strCode) in new[] { ("ByIndex 1", "de"), ("ByIndex -3", "en"), ("ByIndex 99", "fr"), ("ByCode de", "de") })
            {
                TestGame.Type("settings.SetLanguage" + strLine);
                Assert.Equal(strCode, LocalizationSettings.SelectedLocale.Identifier.Code);
            }
            Assert.Contains("Could not find Language with Code xx", TestGame.Type("settings.SetLanguageByCode xx"));
        }

        [Fact]
        public void DevCommandsFlipFlagsAndCheckMagicaValues()
        {
            TestGame.Start();
            // The flag is read before toggling so that both the printed message and the new value
            // can be compared with it.
            bool bCulling = CharacterMovement.bCullGroundDetectionWithYConstraint;
            // All five commands run in one Type call, so their output is concatenated into one
            // string.
            string strOutput = TestGame.Type("dev.ToggleGroundHitCulling", "dev.ToggleCameraPostProcessing", "dev.SetMagicaUpdates 30", "dev.UnloadUnusedAssets", "dev.GcCollect");

            // The message prints the new value via bool's ToString, e.g. "is now False".
            Assert.Contains("is now " + !bCulling, strOutput);
            Assert.NotEqual(bCulling, CharacterMovement.bCullGroundDetectionWithYConstraint);
            Assert.False(Camera.main.GetComponent<UniversalAdditionalCameraData>().renderPostProcessing);
            Assert.DoesNotContain("Error", strOutput);
            // SetMagicaUpdates accepted 30 in the batch above, but 7 is rejected with this
            // message.
            Assert.Contains("Incorrect Magica Update Value!", TestGame.Type("dev.SetMagicaUpdates 7"));
        }
    }
}
