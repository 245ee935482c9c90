/*
 * Checks that the AI agent commands and the matching Quick Cheats buttons set the agent cheat
 * flag. Also checks that the artifact set toggle grants a set on floor entry only while on. The
 * console commands and button clicks go through the helpers statically imported from TestGame.
 */
using ELLEDEX.Entities;
using ELLEDEX.Entities.PossessionSystem;
using ELLEDEX.DungeonSystem;
using WelroRix.Unity.EventManager;
using Xunit;
using static ELLEDEX.Tests.TestGame;

namespace ELLEDEX.Tests
{
    public class MendTests
    {
        [Fact]
        public void AgentsCommandsAndButtonsDoWhatTheirNamesSay()
        {
            Start();

            Assert.Contains("Disabled Agents.", Type("agents.Disable"));
            // The flag being set means the agents are disabled, so Disable sets it true and Enable
            // clears it.
            Assert.True(EntityAIAgent.s_bAICheatEnabled);
            Assert.Contains("Enabled Agents.", Type("agents.Enable"));
            Assert.False(EntityAIAgent.s_bAICheatEnabled);
            // The menu is opened before each button click.
            Click("Quick Cheats");
            Click("AI Agents/Disable Agents");
            Assert.True(EntityAIAgent.s_bAICheatEnabled);
            Click("Quick Cheats");
            Click("AI Agents/Enable Agents");
            Assert.False(EntityAIAgent.s_bAICheatEnabled);
        }

        [Fact]
        public void ArtifactSetToggleGivesOneSetPerFloorOnlyWhileOn()
        {
            Start();
            Type("player.UnlockDefaultSpells", "dungeon.DisplaySettings");
            PlayerEntityController player = EntityPossessionManager.Instance.GetPlayerController(0);

            // Clicking the [off] label turns the toggle on, so entering the dungeon grants a set
            // of four artifacts.
            Click("Get Artifact Set [off]");
            Type("dungeon.EnterDungeon");
            int iArtifacts = player.liArtifacts.Count;
            // Turning the toggle off and then raising another floor-entered event must not add a
            // set, so the count stays at four.
            Click("Get Artifact Set [on]");
            UnityEventManager<DungeonEvent>.Instance.TriggerEvent(new DungeonFloorEnteredEvent());

            Assert.Equal(4, iArtifacts);
            Assert.Equal(4, player.liArtifacts.Count);
        }
    }
}
