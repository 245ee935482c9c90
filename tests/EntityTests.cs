/*
 * Exercises the entity, player and resource cheat commands and checks their effect on health,
 * shield, position, transformation, co-op players and consumables. Helpers reach player entities
 * through EntityPossessionManager's controllers and all entities through EntityManager's active
 * list. The active list is assumed to hold the player first and newly spawned entities last.
 * Entity IDs are read from the spawned objects and typed back into commands. Destroyed entities
 * are tested through Unity's bool conversion, which turns false once the object is gone.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ELLEDEX.Entities;
using ELLEDEX.Entities.PossessionSystem;
using ELLEDEX.Entities.SubComponents;
using ELLEDEX.GameState;
using UnityEngine;
using UnityEngine.SceneManagement;
using WelroRix.Unity.EventManager;
using Xunit;
using static ELLEDEX.PlayerProgression.PlayerResources;

namespace ELLEDEX.Tests
{
    public class EntityTests
    {
        /// <summary>
        /// Returns null when no controller exists for that player index, as after the player's
        /// scene is unloaded.
        /// </summary>
        private static PlayerEntityController Controller(int _iPlayer)
        {
            return EntityPossessionManager.Instance.GetPlayerController(_iPlayer);
        }

        private static Entity Player(int _iPlayer = 0)
        {
            // The null-conditional makes this return null when the controller is missing.
            return Controller(_iPlayer)?.CurrentPossessedEntity;
        }

        private static List<Entity> Entities => EntityManager.Instance.liActiveEntities;

        /// <summary>
        /// Starts the game and spawns one Goblin at x 3, z 4. Returns the last active entity, which
        /// is the new Goblin.
        /// </summary>
        private static Entity StartWithGoblin()
        {
            TestGame.Start();
            TestGame.Type("entities.Spawn Goblin 3 4");
            return Entities.Last();
        }

        [Fact]
        public void PlayerGodModeBlocksDamageUntilDisabled()
        {
            TestGame.Start();
            Entity player = Player();
            // Right after Start the only player entity is the one possessed by player 0.
            Assert.Same(player, EntityManager.Instance.liActivePlayerEntities.Single());

            TestGame.Type("entities.EnablePlayerGodMode", $"entities.DamageEntity {player.iID} 50");
            // With god mode on, 50 damage changes nothing and the player keeps 100 health and 20
            // shield.
            Assert.Equal((100f, 20f), (player.fHealth, player.fShield));

            TestGame.Type("entities.DisablePlayerGodMode", $"entities.DamageEntity {player.iID} 50");
            // Without god mode the 20 shield absorbs the first 20 of the 50 damage and health
            // takes the other 30, ending at 70.
            Assert.Equal((70f, 0f), (player.fHealth, player.fShield));
        }

        [Fact]
        public void SpawnedEntitiesTakeDamageByHealthTypeAreDefeatedAndRestored()
        {
            TestGame.Start();
            string strOutput = TestGame.Type("entities.Spawn Goblin 3 4", "entities.Spawn Goblin 3 4");

            Assert.Equal(2, Regex.Matches(strOutput, "Entity Goblin has been spawned.").Count);
            // Three distinct IDs: the player plus two Goblins. Skip(1) below relies on the player
            // being first in the list.
            Assert.Equal(3, Entities.Select(x => x.iID).Distinct().Count());
            Entity[] arGoblins = Entities.Skip(1).ToArray();
            Assert.All(arGoblins, x => Assert.Equal(new Vector3(3f, 0f, 4f), x.transform.position));
            int iFirst = arGoblins[0].iID;
            int iSecond = arGoblins[1].iID;

            TestGame.Type($"entities.DamageEntity {iFirst} 50", $"entities.DamageEntityHealth {iSecond} 20", $"entities.DamageEntityShield {iSecond} 50");
            // The Goblin has 80 health and 40 shield. Of the 50 damage, 40 go to the shield and 10
            // to health, leaving 70 and 0.
            Assert.Equal((70f, 0f), (arGoblins[0].fHealth, arGoblins[0].fShield));
            // The health-only 20 damage drops health from 80 to 60. The 50 shield damage clamps
            // the 40 shield to 0 without spilling into health.
            Assert.Equal((60f, 0f), (arGoblins[1].fHealth, arGoblins[1].fShield));

            TestGame.Type($"entities.DamageEntity {iFirst} 500", $"entities.RestoreEntity {iSecond}");
            // Overkill defeats the Goblin and sets health to 0, but the object still exists.
            // Restoring the undefeated second Goblin leaves its health at 60.
            Assert.True(arGoblins[0] && arGoblins[0].bDefeated && arGoblins[0].fHealth == 0f);
            Assert.Equal(60f, arGoblins[1].fHealth);

            TestGame.Type($"entities.RestoreEntity {iFirst}", $"entities.Defeat {iSecond}");
            // Restore brings a defeated Goblin back to full values, 80 health and 40 shield.
            Assert.Equal((false, 80f, 40f), (arGoblins[0].bDefeated, arGoblins[0].fHealth, arGoblins[0].fShield));
            Assert.True(arGoblins[1] && arGoblins[1].bDefeated && arGoblins[1].fHealth == 0f);
        }

        [Fact]
        public void DestroyDeleteAndSceneUnloadUnregister()
        {
            Entity goblin = StartWithGoblin();
            TestGame.Type("entities.Spawn Villager 1 1");
            Entity villager = Entities.Last();
            List<EntityDestroyedEvent> liEvents = new List<EntityDestroyedEvent>();
            UnityEventManager<EntityEvent>.Instance.AddListener<EntityDestroyedEvent>(liEvents.Add);

            // The damage command targets the Goblin after its destruction, so it must report that
            // its ID matches no entity.
            string strOutput = TestGame.Type($"entities.Destroy {goblin.iID}", $"entities.DamageEntity {goblin.iID} 1", $"entities.Delete {villager.iID}");
            UnityEventManager<EntityEvent>.Instance.RemoveListener<EntityDestroyedEvent>(liEvents.Add);

            Assert.Contains($"({goblin.iID}) could not be associated with any entity", strOutput);
            Assert.False(goblin || villager);
            // Only two events are raised, in command order: Cheating from Destroy, then Killed
            // from Delete. The failed damage raises none.
            Assert.Equal(new[] { EntityDestroyData.DestroyReason.Cheating, EntityDestroyData.DestroyReason.Killed }, liEvents.Select(x => x.m_destroyData.eReason));
            Assert.Same(Player(), Entities.Single());

            // The assertions follow the unload call without waiting a frame. Unloading the
            // player's scene empties both entity lists and removes controller 0.
            SceneManager.UnloadSceneAsync(Player().gameObject.scene);
            Assert.Empty(Entities);
            Assert.Empty(EntityManager.Instance.liActivePlayerEntities);
            Assert.Null(Controller(0));
        }

        [Fact]
        public void HealShieldPositionSleepAndGodModeOnAnEnemy()
        {
            Entity goblin = StartWithGoblin();
            int iID = goblin.iID;

            TestGame.Type($"entities.DamageEntity {iID} 60", $"entities.HealEntity {iID} 500", $"entities.ModifyShield {iID} 500",
                $"entities.SetPosition {iID} 1 0 5", $"entities.SetEntitySleepState {iID} UpdateNone",
                $"entities.EnableGodMode {iID}", $"entities.DamageEntity {iID} 500", $"entities.ModifyShield {iID} -5");
            // 60 damage takes the 40 shield and 20 health. Heal and ModifyShield of 500 then clamp
            // to the 80 and 40 maxima. Under god mode the 500 damage and the -5 shield change are
            // ignored.
            Assert.Equal((80f, 40f), (goblin.fHealth, goblin.fShield));
            Assert.Equal(new Vector3(1f, 0f, 5f), goblin.transform.position);
            Assert.Equal(EntitySleepMode.UpdateNone, goblin.eSleepMode);

            TestGame.Type($"entities.DisableGodMode {iID}", $"entities.ModifyShield {iID} -500");
            // With god mode off, -500 shield clamps at 0.
            Assert.Equal(0f, goblin.fShield);
        }

        [Fact]
        public void TransformTakesSheetValuesAndRevertsToTheFirst()
        {
            Entity goblin = StartWithGoblin();

            // The sheet name is typed in lower case and still matches the Villager sheet. The
            // Goblin takes its hostility, 50 health and 0 max shield.
            TestGame.Type($"entities.Transform {goblin.iID} villager");
            Assert.Equal(("Villager", false, 50f, 0f), (goblin.DataSheet.name, goblin.bIsHostile, goblin.fHealth, goblin.fMaxShield));

            TestGame.Type($"entities.TransformByID {goblin.iID} 2");
            Assert.Equal("Player", goblin.DataSheet.name);

            string strOutput = TestGame.Type($"entities.RevertTransform {goblin.iID}", "entities.Transform 999 Villager");
            // Reverting goes back to the first sheet, Goblin, not to Villager, and restores 80 max
            // health and 40 shield.
            Assert.Equal(("Goblin", true, 80f, 40f), (goblin.DataSheet.name, goblin.bIsHostile, goblin.fMaxHealth, goblin.fShield));
            Assert.Contains("(999) could not be associated", strOutput);
        }

        [Fact]
        public void ResourceCommandsChangeTheSharedAmounts()
        {
            TestGame.Start();
            ResourceType[] arTypes = { ResourceType.Currency, ResourceType.Experience, ResourceType.Credit };
            // GetAmount comes from the static import of PlayerResources, so the amounts are global
            // rather than per player. Only the difference from the earlier values is checked.
            int[] arBefore = arTypes.Select(GetAmount).ToArray();

            TestGame.Type("player.ModifyCurrency 250", "player.ModifyExperience 40", "player.ModifyCredit 10");

            Assert.Equal(new[] { arBefore[0] + 250, arBefore[1] + 40, arBefore[2] + 10 }, arTypes.Select(GetAmount));
        }

        [Fact]
        public void CoopPlayerJoinsSharesCheatsAndLeaves()
        {
            TestGame.Start();
            Entity player = Player();
            player.transform.position = new Vector3(2f, 0f, 3f);

            TestGame.Type("dev.EnableCoop");
            Entity coop = Player(1);
            // The co-op player spawns at player 0's position with its own ID and is listed after
            // player 0.
            Assert.Equal(player.transform.position, coop.transform.position);
            Assert.NotEqual(player.iID, coop.iID);
            Assert.Equal(new[] { player, coop }, EntityManager.Instance.liActivePlayerEntities);
            Assert.True(GameStateManager.bCoopActive);

            // Both cheats reach both players, so DefeatPlayers defeats neither of them while god
            // mode is on.
            TestGame.Type("entities.EnablePlayerGodMode", "player.SetInfiniteMana true", "player.DefeatPlayers");
            Assert.All(new[] { player, coop }, x => Assert.True(!x.bDefeated && x.SubComponent<EntityAbilityHandler>().m_bHasInfiniteMana));

            // Turning co-op off destroys the second player entity, so DefeatPlayers afterwards
            // defeats only player 0.
            TestGame.Type("player.SetInfiniteMana false", "entities.DisablePlayerGodMode", "dev.DisableCoop", "player.DefeatPlayers");
            Assert.False(player.SubComponent<EntityAbilityHandler>().m_bHasInfiniteMana);
            Assert.False(coop);
            Assert.Null(Player(1));
            Assert.False(GameStateManager.bCoopActive);
            Assert.True(player.bDefeated);
        }

        [Fact]
        public void PotionCommandsRefillHeldConsumablesOnly()
        {
            TestGame.Start();
            // The consumable goes to player 0 before co-op is enabled, so the co-op player holds
            // none.
            TestGame.Type("player.AddConsumable 0 Consumable_Bombpotion", "dev.EnableCoop");
            PlayerSpellHandler spellHandler = Controller(0).SpellHandler;
            PlayerSpellHandler coopSpellHandler = Controller(1).SpellHandler;
            spellHandler.SetConsumableUsableState(false, false);

            // The refill makes player 0's held consumable usable and gives the co-op player
            // nothing.
            TestGame.Type("player.RefillHeldPotions");
            Assert.True(spellHandler.bHasConsumable && spellHandler.bConsumableUsable);
            Assert.False(coopSpellHandler.bHasConsumable || coopSpellHandler.bConsumableUsable);

            spellHandler.SetConsumableUsableState(false, false);
            // Infinite potions is a static flag on PlayerSpellHandler, so it stays set until the
            // Disable command below.
            TestGame.Type("player.Enable Infinite Potions");
            Assert.True(PlayerSpellHandler.bInfinitePotions && spellHandler.bConsumableUsable);

            TestGame.Type("player.Disable Infinite Potions");
            Assert.False(PlayerSpellHandler.bInfinitePotions);
        }
    }
}
