/*
 * Implements the game's cheat and debug commands. Each method with a QuickCheat or ConsoleCommand
 * attribute is exposed to the runtime console or the quick-cheat panel, and these methods act on
 * entities, player resources, unlocks, scenes, dungeon state and localization. Entity commands
 * find their target by numeric ID in a dictionary that entity initialized and destroyed events
 * keep filled; the same dictionary drives the on-screen ID labels drawn in OnGUI while the console
 * is open. Database-backed commands ask GameDatabaseLoader for a database and do their work in its
 * callback, matching names case-insensitively or treating IDs as positions in the database's GUID
 * dictionary. While the console input has focus, player 0's input is blocked through a blocker
 * keyed on this object. Subscriptions are made in OrderedAwake and undone in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DebuggingEssentials;
using LB_Utility.Unity;
using ECM.Components;
using WelroRix.Maths;
using WelroRix.Singletons;
using WelroRix.Unity;
using WelroRix.Unity.EventManager;
using MagicaCloth;
using ELLEDEX.Achievements;
using ELLEDEX.Artifacts;
using ELLEDEX.Challenges;
using ELLEDEX.CharacterCreation.Items;
using ELLEDEX.Consumables;
using ELLEDEX.Database;
using ELLEDEX.DungeonSystem;
using ELLEDEX.DungeonSystem.DungeonGeneration;
using ELLEDEX.Entities;
using ELLEDEX.Entities.PossessionSystem;
using ELLEDEX.Entities.SubComponents;
using ELLEDEX.Entities.SubComponents.Damage;
using ELLEDEX.EntityAbilities;
using ELLEDEX.EntityStatSystem;
using ELLEDEX.Environment;
using ELLEDEX.GameConstants;
using ELLEDEX.GameState;
using ELLEDEX.Hub;
using ELLEDEX.InputUtils;
using ELLEDEX.PlayerProgression;
using ELLEDEX.SaveLoad;
using ELLEDEX.SceneManagement;
using ELLEDEX.StatTrackingSystem;
using ELLEDEX.StatTrackingSystem.EventListener;
using ELLEDEX.TaskSystem;
using ELLEDEX.UI.Ingame.DevSettings;
using ELLEDEX.UI.Ingame.Dungeon;
using ELLEDEX.UI.Ingame.FactionCollections;
using ELLEDEX.UI.Ingame.GenericUnlockUI;
using ELLEDEX.UI.Ingame.Map;
using ELLEDEX.UI.Ingame.ProgressionMilestones;
using ELLEDEX.UI.Ingame.Schoolmates;
using ELLEDEX.World;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Localization.Settings;
using UnityEngine.Rendering.Universal;
using UnityEngine.ResourceManagement.AsyncOperations;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using EntityDestroyData = ELLEDEX.Entities.EntityDestroyData;
using ScriptableObjectDatabaseType = ELLEDEX.Database.ScriptableObjectDatabaseType;

namespace ELLEDEX.Cheats
{
    /// <summary>
    /// Scene singleton that joins the ordered initialization sequence, so its setup runs in
    /// OrderedAwake rather than in a Unity Awake message.
    /// </summary>
    public class CheatManager : MonoBehaviourSingleton<CheatManager>, IOrderedInitializable
    {
        #region Reference Fields

        /// <summary>
        /// Addressable scene references. Each is handed to UnitySceneManager by one of the dev
        /// scene commands further down.
        /// </summary>
        [SerializeField]
        private AssetReferenceSceneAsset m_npcCharacterCreationScene;
        [SerializeField]
        private AssetReferenceSceneAsset m_dungeonGenerationTestScene;
        [SerializeField]
        private AssetReferenceSceneAsset m_storyProgressionTestScene;
        /// <summary>
        /// Loaded as an AbilityContainer by UnlockDefaultSpells, which unlocks every ability in it
        /// and then releases the handle.
        /// </summary>
        [SerializeField]
        private AssetReference m_defaultSpellsRef;
        [SerializeField]
        private AssetReferenceSceneAsset m_qaRoomScene;
        [SerializeField]
        private AssetReferenceSceneAsset m_benchmarkScene;
        [SerializeField]
        private AssetReferenceSceneAsset m_addressableTestSceneOne;
        [SerializeField]
        private AssetReferenceSceneAsset m_emptyTestScene;
        [SerializeField]
        private AssetReferenceSceneAsset m_hubcoreSceneScene;
        [SerializeField]
        private AssetReferenceSceneAsset m_characterMemoryTestScene;
        /// <summary>
        /// The four artifact pools (core, advanced, synergy, support) are loaded synchronously as
        /// ArtifactContainer by AddRandomArtifactSet, which draws one artifact from each pool per
        /// set and releases all four handles afterwards.
        /// </summary>
        [SerializeField]
        private AssetReference m_coreArtifacts;
        [SerializeField]
        private AssetReference m_advancedArtifacts;
        [SerializeField]
        private AssetReference m_synergyArtifacts;
        [SerializeField]
        private AssetReference m_supportArtifacts;
        /// <summary>
        /// Loaded synchronously by UnlockTeleport and released in the same call once the milestone
        /// unlock has been attempted.
        /// </summary>
        [SerializeField]
        private AssetReference m_teleportUnlockedMilestone;
        [SerializeField]
        private AssetReferenceT<DungeonFloorChallengePool> m_combatChallengeContainer;
        [SerializeField]
        private AssetReferenceT<DungeonFloorChallengePool> m_explorationChallengeContainer;
        /// <summary>
        /// These GUID arrays are filled in the inspector and resolved against the Milestone
        /// database by UnlockMilestones, one array per progression cheat.
        /// </summary>
        [SerializeField]
        private string[] m_arFactionUnlockMilestoneGuids;
        [SerializeField]
        private string[] m_arRitualPiecesFoundMilestoneGuids;
        [SerializeField]
        private string[] m_arRitualPiecesPlacedMilestoneGuids;
        [SerializeField]
        private string[] m_arDungeonModifierUnlockMilestoneGuids;
        /// <summary>
        /// Scriptable object whose Activate method performs the whole Skip Story Act 1 cheat; this
        /// class only forwards to it.
        /// </summary>
        [SerializeField]
        private SkipStoryAct1Cheat_SO m_skipStoryAct1CheatSO;

        #endregion

        #region Private Fields

        /// <summary>
        /// Built lazily on the first OnGUI call and reused after that, since TryCreateBoldTextStyle
        /// returns early once it is set.
        /// </summary>
        private GUIStyle m_boldTextGuiStyle;
        /// <summary>
        /// Follows the runtime console's visibility through OnShowConsole and gates the entity ID
        /// and mouse position overlays in OnGUI.
        /// </summary>
        private bool m_bShowDebugGUI;
        /// <summary>
        /// Holds the last position passed to EntityManager by SpawnEntityInternal, with Y forced to
        /// 0.
        /// </summary>
        private Vector3 m_v3SpawnPosition;
        public static bool s_bCheatsEnabled;

        #endregion

        #region Properties

        /// <summary>
        /// Maps each entity's iID to the entity. It is filled by OnEntityInitialized and emptied by
        /// OnEntityDestroyed, so it only knows entities initialized after OrderedAwake added the
        /// listener. Every ID-based entity command and the ID overlay read from it.
        /// </summary>
        private Dictionary<int, Entity> m_dictEntityIDs = new Dictionary<int, Entity>();
        /// <summary>
        /// Records whether the input blocker is currently absent, so EnableControls can skip
        /// repeated requests for the same state. It starts true because no blocker is added at
        /// startup.
        /// </summary>
        private bool m_bEnabledControls = true;
        /// <summary>
        /// Post-processing state is tracked here rather than read back from the camera, so
        /// ToggleCameraPostProcessing flips this value and writes it to the camera. The first
        /// toggle turns post-processing off.
        /// </summary>
        private bool m_bPostProcessingEnabled = true;
        /// <summary>
        /// Unity console rich-text tags that wrap cheat log messages: yellow for successful cheats,
        /// red for invalid input.
        /// </summary>
        private const string c_strCheatLogYellowStart = "<color=yellow>";
        private const string c_strCheatLogRedStart = "<color=red>";
        private const string c_strCheatLogColorEnd = "</color>";

        #endregion

        #region Lifecycle

        /// <summary>
        /// Registers everything this class listens to. Entity events feed the ID dictionary,
        /// console registration exposes the attributed methods, the console visibility event drives
        /// the overlay and input blocking, and the dungeon selection toggle controls automatic
        /// artifact sets. The finished callback is invoked last, after all registrations.
        /// </summary>
        public void OrderedAwake(OrderedInitializer.InitializationCallback _finishedCallback)
        {
            CreateInstance();

            UnityEventManager<EntityEvent>.Instance.AddListener<EntityInitializedEvent>(OnEntityInitialized);
            UnityEventManager<EntityEvent>.Instance.AddListener<EntityDestroyedEvent>(OnEntityDestroyed);

            // The singleton Instance is registered with the runtime console here, while OnDestroy
            // unregisters this.
            RuntimeConsole.Register(Instance);
            RuntimeConsole.onSetActive += OnShowConsole;

            // Static event raised by the dungeon selection UI. The handler adds or removes the
            // per-floor artifact listener.
            DungeonSelectionUI.s_onGetArtifactSetToggleChanged += OnArtifactsToggleValueChanged;

            // Invoking the callback tells the ordered initializer this object is ready. The
            // null-conditional call tolerates a missing callback.
            _finishedCallback?.Invoke();
        }

        /// <summary>
        /// There is no start-phase work; the callback is still invoked so the initializer sequence
        /// can continue.
        /// </summary>
        public void OrderedStart(OrderedInitializer.InitializationCallback _finishedCallback)
        {
            _finishedCallback?.Invoke();
        }

        /// <summary>
        /// Mirrors OrderedAwake. The event manager Instance is accessed null-conditionally because
        /// it may already be gone during teardown. Removing the focus handler is harmless when it
        /// was never added, since removing an absent delegate from a C# event does nothing.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            UnityEventManager<EntityEvent>.Instance?.RemoveListener<EntityInitializedEvent>(OnEntityInitialized);
            UnityEventManager<EntityEvent>.Instance?.RemoveListener<EntityDestroyedEvent>(OnEntityDestroyed);
            DungeonSelectionUI.s_onGetArtifactSetToggleChanged -= OnArtifactsToggleValueChanged;
            RuntimeConsole.onSetActive -= OnShowConsole;
            RuntimeConsole.onInputFocusChanged -= OnConsoleInputFocusChanged;

            RuntimeConsole.Unregister(this);
        }

        /// <summary>
        /// Runs when the runtime console opens or closes. The focus handler is attached only while
        /// the console is visible. When the console closes, controls are re-enabled, so a player
        /// whose input was blocked by a focused console is not left stuck.
        /// </summary>
        private void OnShowConsole(bool _bActive)
        {
            m_bShowDebugGUI = _bActive;

            if (_bActive)
            {
                // From now on, focusing the console input blocks gameplay input through
                // OnConsoleInputFocusChanged.
                RuntimeConsole.onInputFocusChanged += OnConsoleInputFocusChanged;
            }
            else
            {
                RuntimeConsole.onInputFocusChanged -= OnConsoleInputFocusChanged;
                // The console can close while its input still has focus, so the blocker is removed
                // explicitly here rather than waiting for a focus event.
                EnableControls(true);
            }
        }

        /// <summary>
        /// Input is blocked while the console text field has focus, so typing does not drive the
        /// character.
        /// </summary>
        private void OnConsoleInputFocusChanged(bool _bFocused)
        {
            EnableControls(!_bFocused);

            if (_bFocused)
            {
                // Only player 0's current ability is cancelled, matching the blocker in
                // EnableControls, which also targets player 0 only. A missing controller skips the
                // cancel.
                PlayerEntityController playerController = EntityPossessionManager.Instance.GetPlayerController(0);
                playerController?.CurrentPossessedEntity.SubComponent<EntityAbilityHandler>().IInterruptAbility(EntityAbilityHandler.FinishUsingAbilityMode.CancelUsage);
            }
        }

        /// <summary>
        /// Adds or removes this object as an input blocker for player 0.
        /// </summary>
        private void EnableControls(bool _bEnable)
        {
            // The early return keeps add and remove calls paired. Without it, two focus events in
            // a row would add the blocker twice or remove one that was never added.
            if (m_bEnabledControls == _bEnable)
                return;

            m_bEnabledControls = _bEnable;

            if (m_bEnabledControls)
            {
                RewiredControllerManager.Instance.RemovePlayerInputBlocker(0, this);
            }
            else
            {
                RewiredControllerManager.Instance.AddPlayerInputBlocker(0, this);
            }
        }

        #endregion

        #region Debug UIs

        private void TryCreateBoldTextStyle()
        {
            if (m_boldTextGuiStyle != null)
                return;

            // GUI.skin can only be read inside OnGUI, which is why the style is created from there
            // and not in OrderedAwake. It copies the default label style with bold text at size
            // 20.
            m_boldTextGuiStyle = new GUIStyle(GUI.skin.label);
            m_boldTextGuiStyle.fontStyle = FontStyle.Bold;
            m_boldTextGuiStyle.fontSize = 20;
        }

 
        /// <summary>
        /// Unity may call OnGUI several times per frame, so the overlays are redrawn on every call.
        /// The targeting debug drawing depends on a dev settings flag, not on the console, so it
        /// can be shown while the console is closed.
        /// </summary>
        private void OnGUI()
        {
            TryCreateBoldTextStyle();

            if (m_bShowDebugGUI)
            {
                DisplayEntityIDs();
                DisplayMousePositionGUI();
            }
            
            // The lambda turns a world position into IMGUI coordinates: it projects the position
            // with the main camera and then flips Y.
            if(DevSettingsMenu.bShowTargetingPenaltyUi)
                PlayerTargetingTrigger.TryDrawTargetingDebugGUI((Vector3 pos) => v2GetGUIScreenPos(Camera.main.WorldToScreenPoint(pos)));
        }
        
        /// <summary>
        /// Draws each tracked entity's ID at its projected screen position. The ID shown is the one
        /// the entity console commands expect.
        /// </summary>
        private void DisplayEntityIDs()
        {
            foreach (KeyValuePair<int, Entity> kvp in m_dictEntityIDs)
            {
                // WorldToScreenPoint returns a Vector3; converting it to Vector2 drops the depth,
                // and v2GetGUIScreenPos flips Y for GUI space.
                Vector2 v2ScreenPos = v2GetGUIScreenPos(Camera.main.WorldToScreenPoint(kvp.Value.transform.position));
                GUI.Label(new Rect(v2ScreenPos, new Vector2(200f,50f)), kvp.Key.ToString(), m_boldTextGuiStyle);
            }
        }

        /// <summary>
        /// Shows the ground point under the mouse as (x, z), so a tester can read coordinates to
        /// type into SetPosition or Spawn. Nothing is drawn when the ground query fails.
        /// </summary>
        private void DisplayMousePositionGUI()
        {
            if (RewiredControllerManager.Instance.bGetMousePositionOnGround(out Vector3 v3MousePosition))
            {
                Vector2 v2ScreenPos = v2GetGUIScreenPos(Rewired.ReInput.controllers.Mouse.screenPosition);
                // Moves the label 20 pixels right and 40 pixels down from the cursor in GUI space,
                // so the text is not hidden under the pointer.
                v2ScreenPos.x += 20;
                v2ScreenPos.y += 40;

                // Only X and Z of the ground hit are shown, because the spawn commands take X and
                // Z and set Y themselves.
                GUI.Label(new Rect(v2ScreenPos, new Vector2(200f, 50f)), new Vector2(v3MousePosition.x, v3MousePosition.z).ToString(), m_boldTextGuiStyle);
            }
        }

        /// <summary>
        /// Screen space has its origin at the bottom left, while IMGUI has it at the top left. With
        /// a screen height of 1080, a point at y = 100 becomes y = 980. X is unchanged.
        /// </summary>
        private Vector2 v2GetGUIScreenPos(Vector2 _v2ScreenPoint)
        {
            _v2ScreenPoint.y = Screen.height - _v2ScreenPoint.y;
            return _v2ScreenPoint;
        }

        #endregion

        #region Cheat Commands

        /// <summary>
        /// Dictionary.Add throws when an ID is already present. The exception is logged and the
        /// first entity registered under that ID stays in the dictionary, so a duplicate ID does
        /// not break event dispatch.
        /// </summary>
        private void OnEntityInitialized(EntityInitializedEvent _event)
        {
            try
            {
                m_dictEntityIDs.Add(_event.m_entitySender.iID, _event.m_entitySender);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Removing an ID that is absent just returns false. The catch handles other failures, such
        /// as an event without a sender, by logging them instead of letting them reach the event
        /// manager.
        /// </summary>
        private void OnEntityDestroyed(EntityDestroyedEvent _event)
        {
            try
            {
                m_dictEntityIDs.Remove(_event.m_entitySender.iID);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        #region Entities

        /// <summary>
        /// Sets the static AI cheat flag on EntityAIAgent, so the effect applies to every agent at
        /// once rather than to tracked entities.
        /// </summary>
        [QuickCheat("AI Agents", "Disable Agents", "Disables all AI agents.", false, false)]
        [ConsoleCommand("agents.",
            "",
            AccessLevel.Player,
            command = "Disable",
            description = "Disables all agents.")]
        private void DisableAgents()
        {
            // Also handles disabling agentMovements
            EntityAIAgent.s_bAICheatEnabled = true;

            Debug.Log(c_strCheatLogYellowStart
                      + "Disabled Agents."
                      + c_strCheatLogColorEnd);
        }

        /// <summary>
        /// Clears the same static flag that DisableAgents sets, returning agents to normal
        /// behaviour.
        /// </summary>
        [QuickCheat("AI Agents", "Enable Agents", "Enables all AI agents.", false, false)]
        [ConsoleCommand("agents.",
            "",
            AccessLevel.Player,
            command = "Enable",
            description = "Enables all agents.")]
        private void EnableAgents()
        {
            // Also handles enabling agentMovements
            EntityAIAgent.s_bAICheatEnabled = false;

            Debug.Log(c_strCheatLogYellowStart
                      + "Enabled Agents."
                      + c_strCheatLogColorEnd);
        }

        /// <summary>
        /// Looks up the entity by ID and applies damage of the given type. All three damage
        /// commands share this pattern and differ only in the HealthType passed, which here is
        /// IGNORE_OPERATION_RULES. The damage type defaults to DamageType.Default when the console
        /// call omits it.
        /// </summary>
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "DamageEntity",
            description = "Damages the specified entity. | Specify the entity id, then the damage amount.")]
        private void DamageEntity(int _iID, int _iAmount, DamageType _eDamageType = DamageType.Default)
        {
            // TryGetValue sets entity to null when the ID is unknown, and the null check after
            // this block relies on that to report the error.
            if (m_dictEntityIDs.TryGetValue(_iID, out Entity entity))
            {
                entity.DebugTakeUnmodifiedDamage(
                    _iAmount,
                    _eDamageType,
                    EntityHealth.HealthType.IGNORE_OPERATION_RULES);

                Debug.Log(c_strCheatLogYellowStart
                          + " Entity " + entity.name + " was damaged by " + _iAmount + "."
                          + c_strCheatLogColorEnd);
            }

            // Example: entities.DamageEntity 42 10 with no tracked entity 42 skips the damage
            // block, leaves entity null and logs the red invalid-ID message.
            if (entity == null)
            {
                DebugInvalidEntityIDError(_iID);
            }

        }
        
        /// <summary>
        /// Same as DamageEntity, but passes HealthType.HEALTH as the target instead of
        /// IGNORE_OPERATION_RULES.
        /// </summary>
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "DamageEntityHealth",
            description = "Damages the specified entity's health directly, bypassing Shield. | Specify the entity id, then the damage amount.")]
        private void DamageEntityHealth(int _iID, int _iAmount, DamageType _eDamageType = DamageType.Default)
        {
            if (m_dictEntityIDs.TryGetValue(_iID, out Entity entity))
            {
                entity.DebugTakeUnmodifiedDamage(
                    _iAmount,
                    _eDamageType,
                    EntityHealth.HealthType.HEALTH);

                Debug.Log(c_strCheatLogYellowStart
                          + " The health of entity " + entity.name + " was damaged by " + _iAmount + "."
                          + c_strCheatLogColorEnd);
            }

            if (entity == null)
            {
                DebugInvalidEntityIDError(_iID);
            }

        }
        
        /// <summary>
        /// Same lookup as the other damage commands, but passes HealthType.SHIELD so that shield is
        /// the damage target.
        /// </summary>
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "DamageEntityShield",
            description = "Damages the specified entity's shield. | Specify the entity id, then the damage amount.")]
        private void DamageEntityShield(int _iID, int _iAmount, DamageType _eDamageType = DamageType.Default)
        {
            if (m_dictEntityIDs.TryGetValue(_iID, out Entity entity))
            {
                entity.DebugTakeUnmodifiedDamage(
                    _iAmount,
                    _eDamageType,
                    EntityHealth.HealthType.SHIELD);

                Debug.Log(c_strCheatLogYellowStart
                          + " The shield of entity " + entity.name + " was damaged by " + _iAmount + "."
                          + c_strCheatLogColorEnd);
            }

            if (entity == null)
            {
                DebugInvalidEntityIDError(_iID);
            }

        }

        /// <summary>
        /// Defeat, Destroy and Delete share the lookup but differ in the call and reason: Defeat
        /// calls DefeatEntity with reason Cheating, Destroy calls DestroyEntity with reason
        /// Cheating, and Delete calls DestroyEntity with reason Killed.
        /// </summary>
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "Defeat",
            description = "Defeats the specified entity. | Specify the entity ID.")]
        private void DefeatEntity(int _iID)
        {
            if (m_dictEntityIDs.TryGetValue(_iID, out Entity entity))
            {
                entity.DefeatEntity(new EntityDestroyData(EntityDestroyData.DestroyReason.Cheating));
                Debug.Log("<color=yellow> Entity " + entity.name + " was defeated.</color>");
            }

            if (entity == null)
            {
                DebugInvalidEntityIDError(_iID);
            }
        }

        /// <summary>
        /// Calls DestroyEntity with DestroyReason.Cheating. If this raises the destroyed event, the
        /// ID is removed from the dictionary.
        /// </summary>
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "Destroy",
            description = "Destroy the specified entity. | Specify the entity ID.")]
        private void DestroyEntity(int _iID)
        {
            if (m_dictEntityIDs.TryGetValue(_iID, out Entity entity))
            {
                entity.DestroyEntity(new EntityDestroyData(EntityDestroyData.DestroyReason.Cheating));
                Debug.Log("<color=yellow> Entity " + entity.name + " was destroyed.</color>");
            }

            if (entity == null)
            {
                DebugInvalidEntityIDError(_iID);
            }
        }

        /// <summary>
        /// Uses DestroyEntity like Destroy, but passes DestroyReason.Killed. The reason is the only
        /// difference between the two commands.
        /// </summary>
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "Delete",
            description = "Deletes the specified entity. | Specify the entity ID.")]
        private void DeleteEntity(int _iID)
        {
            if (m_dictEntityIDs.TryGetValue(_iID, out Entity entity))
            {
                entity.DestroyEntity(new EntityDestroyData(EntityDestroyData.DestroyReason.Killed));
                Debug.Log("<color=yellow> Entity " + entity.name + " was deleted.</color>");
            }

            if (entity == null)
            {
                DebugInvalidEntityIDError(_iID);
            }
        }

        /// <summary>
        /// Enabling and disabling god mode both go through SetEntityGodModeState, which does the
        /// lookup and logging.
        /// </summary>
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "EnableGodMode",
            description = "Enables God Mode of an Entity. | Specify the entity id.")]
        private void EnableEntityGodMode(int _iID)
        {
            SetEntityGodModeState(_iID, true);
        }

        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "DisableGodMode",
            description = "Disables God Mode of an Entity. | Specify the entity id.")]
        private void DisableEntityGodMode(int _iID)
        {
            SetEntityGodModeState(_iID, false);
        }

        /// <summary>
        /// Applies god mode to whatever entity each player currently possesses, not to the player's
        /// own body. Player 0's controller is dereferenced without a check; the co-op player is
        /// affected only if controller 1 exists.
        /// </summary>
        [QuickCheat("Player", "Enable God Mode", "Enables god mode. Players can not die anymore. \n Note: Using this while possessing another entity will enable godmode for the possessed entity.", false, false)]
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "EnablePlayerGodMode",
            description = "Enables God Mode of the players.")]
        private void EnablePlayerGodMode()
        {
            var controller = EntityPossessionManager.Instance.GetPlayerController(0);
            SetEntityGodModeState(controller.CurrentPossessedEntity.iID, true);

            // Index 1 is the co-op player. A null controller means co-op is inactive, and that
            // player is skipped.
            var coopController = EntityPossessionManager.Instance.GetPlayerController(1);
            if (coopController != null)
                SetEntityGodModeState(coopController.CurrentPossessedEntity.iID, true);
        }

        /// <summary>
        /// Mirror of EnablePlayerGodMode with false. It targets the currently possessed entities,
        /// so an entity possessed since god mode was enabled keeps its own state.
        /// </summary>
        [QuickCheat("Player", "Disable God Mode", "Disables god mode. Players can die.", false, false)]
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "DisablePlayerGodMode",
            description = "Disables God Mode of the players.")]
        private void DisablePlayerGodMode()
        {
            var controller = EntityPossessionManager.Instance.GetPlayerController(0);
            SetEntityGodModeState(controller.CurrentPossessedEntity.iID, false);

            var coopController = EntityPossessionManager.Instance.GetPlayerController(1);
            if (coopController != null)
                SetEntityGodModeState(coopController.CurrentPossessedEntity.iID, false);
        }

        /// <summary>
        /// The shared worker for the god mode commands. It goes through the ID dictionary, so a
        /// possessed entity that was never tracked is reported as an invalid ID even when the
        /// caller is a player command.
        /// </summary>
        private void SetEntityGodModeState(int _iID, bool _bEnable)
        {
            if (m_dictEntityIDs.TryGetValue(_iID, out Entity entity))
            {
                entity.EnableGodMode(_bEnable);
                Debug.Log(c_strCheatLogYellowStart
                          + "God mode for Entity " + entity.name + " is now active: " + _bEnable + "."
                          + c_strCheatLogColorEnd);
            }

            if (entity == null)
            {
                DebugInvalidEntityIDError(_iID);
            }
        }

        /// <summary>
        /// Passes the amount straight to ModifyHealth. Whether a negative amount is allowed depends
        /// on ModifyHealth; DefeatPlayers calls it with -100.
        /// </summary>
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "HealEntity",
            description = "Heals the specified entity. Specify the entity id, then the amount to heal.")]
        private void HealEntity(int _iID, int _iAmount)
        {
            if (m_dictEntityIDs.TryGetValue(_iID, out Entity entity))
            {
                entity.ModifyHealth(_iAmount);

                Debug.Log(c_strCheatLogYellowStart
                          + "Healed entity " + entity.name + " for " + _iAmount + "."
                          + c_strCheatLogColorEnd);
            }

            if (entity == null)
            {
                DebugInvalidEntityIDError(_iID);
            }
        }

        /// <summary>
        /// The amount is a float, unlike the integer damage commands, and is forwarded unchanged to
        /// ModifyShield.
        /// </summary>
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "ModifyShield",
            description = "Modifies the entity's shield. | Specify the entity id, then the shield amount.")]
        private void ModifyShield(int _iID, float _fAmount)
        {
            if (m_dictEntityIDs.TryGetValue(_iID, out Entity entity))
            {
                entity.ModifyShield(_fAmount);

                Debug.Log(c_strCheatLogYellowStart
                          + "Modified the shield of entity " + entity.name + " by " + _fAmount + "."
                          + c_strCheatLogColorEnd);
            }

            if (entity == null)
            {
                DebugInvalidEntityIDError(_iID);
            }
        }

        /// <summary>
        /// Writes the transform position directly, so no movement or physics step is involved. All
        /// three coordinates are taken as given, including Y.
        /// </summary>
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "SetPosition",
            description = "Sets the position of the Entity | Specify the entity ID, then X, Y and Z position as single digits.")]
        private void SetPosition(int _iID, float _fXPosition, float _fYPosition, float _fZPosition)
        {
            if (m_dictEntityIDs.TryGetValue(_iID, out Entity entity))
            {
                entity.transform.position = new Vector3(_fXPosition, _fYPosition, _fZPosition);
                Debug.Log(c_strCheatLogYellowStart
                          + "Set the position of entity " + entity.name + " to (" + _fXPosition + "|" + _fYPosition + "|" + _fZPosition + ")."
                          + c_strCheatLogColorEnd);
            }

            if (entity == null)
            {
                DebugInvalidEntityIDError(_iID);
            }
        }

        /// <summary>
        /// The sleep mode is an EntitySleepMode value, which the console has to parse from its name
        /// (for example UpdateAll) before this method runs.
        /// </summary>
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "SetEntitySleepState",
            description = "Sets the entity's sleep state. | Specify the entity id, then either 'UpdateNone', 'EffectHandlerUpdates' or 'UpdateAll'.")]
        private void SetEntitySleepState(int _iID, EntitySleepMode _eUpdateMode)
        {
            if (m_dictEntityIDs.TryGetValue(_iID, out Entity entity))
            {
                entity.SetSleepState(_eUpdateMode);

                Debug.Log(c_strCheatLogYellowStart
                          + "Entity " + entity.name + " is now asleep: " + _eUpdateMode + "."
                          + c_strCheatLogColorEnd);
            }

            if (entity == null)
            {
                DebugInvalidEntityIDError(_iID);
            }
        }

        /// <summary>
        /// Resets the entity's health only when it is defeated.
        /// </summary>
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "RestoreEntity",
            description = "Restores an entity. | Specify the entity id. Only works on defeated entities.")]
        private void RestoreEntity(int _iID)
        {
            // Both conditions must hold. For a tracked entity that is not defeated, nothing
            // happens and nothing is logged, because the invalid-ID message below only fires when
            // the lookup fails.
            if (m_dictEntityIDs.TryGetValue(_iID, out Entity entity) && entity.bDefeated)
            {
                entity.ResetEntityHealth();

                Debug.Log(c_strCheatLogYellowStart
                          + "Restored entity " + entity.name + "."
                          + c_strCheatLogColorEnd);
            }

            if (entity == null)
            {
                DebugInvalidEntityIDError(_iID);
            }
        }

        /// <summary>
        /// Quick-cheat only, with no console command. It resets health on each player's possessed
        /// entity. Player 0 is dereferenced directly, while player 1 is skipped when there is no
        /// co-op controller.
        /// </summary>
        [QuickCheat("Player", "Restore", "Sets health and shield health of all players to 100%.", false, false)]
        private void RestorePlayer()
        {
            var controller = EntityPossessionManager.Instance.GetPlayerController(0);
            controller.CurrentPossessedEntity.ResetEntityHealth();

            var coopController = EntityPossessionManager.Instance.GetPlayerController(1);
            coopController?.CurrentPossessedEntity.ResetEntityHealth();
        }

        /// <summary>
        /// Shared red message used by every ID-based entity command when the lookup fails.
        /// </summary>
        private void DebugInvalidEntityIDError(int _iID)
        {
            Debug.Log(c_strCheatLogRedStart
                      + " The entered ID (" + _iID + ") could not be associated with any entity. Please try again!"
                      + c_strCheatLogColorEnd);
        }

        /// <summary>
        /// Transform (by name) and TransformByID are separate console commands that resolve to
        /// overloads of TransformEntity. Each loads the EntityDatasheets database and does its work
        /// in the callback overload that takes the database.
        /// </summary>
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "Transform",
            description = "Transforms the entity into the specified entity. | Specify the entity id, then the datasheet's name to transform in.")]
        private void TransformEntity(int _iID, string _strTransformDataSheet)
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.EntityDatasheets,
                (ScriptableObjectDatabase _databaseSO) => TransformEntity(_iID, _strTransformDataSheet, _databaseSO));
        }

        /// <summary>
        /// Resolves the datasheet by case-insensitive name and swaps the entity's datasheet. The
        /// cast to EntityDataSheet assumes the database holds only datasheets.
        /// </summary>
        private void TransformEntity(int _iID, string _strTransformDataSheet, ScriptableObjectDatabase _databaseSO)
        {
            if (m_dictEntityIDs.TryGetValue(_iID, out Entity entity))
            {
                // FirstOrDefault on no match yields a default KeyValuePair, whose Value is null.
                // The name "Goblin" therefore matches an asset named "goblin", and an unknown name
                // gives null.
                ScriptableObject transformDataSheet = _databaseSO.GetGuidDictionary()
                    .FirstOrDefault(x => x.Value.name.ToLower() == _strTransformDataSheet.ToLower()).Value;

                // An unknown datasheet name returns here without any log. That return also skips
                // the invalid-ID check below, but it can only be reached when the entity was
                // found.
                if (transformDataSheet == null)
                    return;

                entity.SetEntityDataSheetInstance((EntityDataSheet)transformDataSheet);
            }

            if (entity == null)
            {
                DebugInvalidEntityIDError(_iID);
            }
        }

        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "TransformByID",
            description = "Transforms the entity into the specified entity. | Specify the entity id, then the datasheet's name to transform in.")]
        private void TransformEntity(int _iID, int _iDataSheetID)
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.EntityDatasheets,
                (ScriptableObjectDatabase _databaseSO) => TransformEntity(_iID, _iDataSheetID, _databaseSO));
        }

        /// <summary>
        /// The ID form indexes the database's GUID dictionary by position, using the same numbering
        /// ShowAvailableEntities prints.
        /// </summary>
        private void TransformEntity(int _iID, int _iDataSheetID, ScriptableObjectDatabase _databaseSO)
        {
            // Valid IDs are 0 to Count - 1: with 20 datasheets, 19 passes and 20 or -1 is
            // rejected. This check runs before the entity lookup, so a bad datasheet ID is
            // reported even when the entity ID is also wrong.
            if (_iDataSheetID >= _databaseSO.GetGuidDictionary().Count || _iDataSheetID < 0)
            {
                Debug.Log(c_strCheatLogRedStart
                          + "The ID you entered, (" + _iDataSheetID + "), was not valid. Please try again!"
                          + c_strCheatLogColorEnd);
                return;
            }

            // ElementAt walks the dictionary's enumeration order, so the index only means
            // something relative to the order the list command prints from.
            if (m_dictEntityIDs.TryGetValue(_iID, out Entity entity))
            {
                ScriptableObject transformData = _databaseSO.GetGuidDictionary().ElementAt(_iDataSheetID).Value;
                if (transformData == null)
                    return;

                entity.SetEntityDataSheetInstance((EntityDataSheet)transformData);
            }

            if (entity == null)
            {
                DebugInvalidEntityIDError(_iID);
            }
        }

        /// <summary>
        /// Calls RevertEntityToOriginal on a tracked entity. It is the counterpart to the two
        /// transform commands.
        /// </summary>
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "RevertTransform",
            description = "Reverts the transforms of an entity. | Specify the entity id.")]
        private void RevertEntityTransform(int _iID)
        {
            if (m_dictEntityIDs.TryGetValue(_iID, out Entity entity))
            {
                entity.RevertEntityToOriginal();
            }

            if (entity == null)
            {
                DebugInvalidEntityIDError(_iID);
            }
        }

        /// <summary>
        /// The name-based spawn loads the datasheet database, then spawns at (x, 0, z). An unknown
        /// name returns without spawning or logging.
        /// </summary>
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "Spawn",
            description = "Spawn Entity. | Specify the entity datasheet name, then x and y position as single digits.")]
        private void SpawnEntity(string _strEntityName, float _fXPosition, float _fZPosition)
        {
            // This local function shadows the outer method's name on purpose, so the bare
            // SpawnEntity passed to LoadDatabase below refers to the local callback, not to the
            // console command.
            void SpawnEntity(ScriptableObjectDatabase _databaseSO)
            {
                ScriptableObject dataSheet = _databaseSO.GetGuidDictionary()
                    .FirstOrDefault(x => x.Value.name.ToLower() == _strEntityName.ToLower()).Value;

                if (dataSheet == null)
                    return;

                SpawnEntityInternal(_fXPosition, _fZPosition, dataSheet);
            }

            // The actual spawn happens inside the callback, once the database is available.
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.EntityDatasheets,
                SpawnEntity);
        }

        /// <summary>
        /// SpawnByID uses the index printed by ShowAvailableEntities. Like the name variant, it
        /// spawns through a local callback.
        /// </summary>
        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "SpawnByID",
            description = "Spawn Entity. | Specify the entity datasheet ID, then x and y position as single digits.")]
        private void SpawnEntity(int _iIndex, float _fXPosition, float _fZPosition)
        {
            void SpawnEntity(ScriptableObjectDatabase _databaseSO)
            {
                // The same bounds rule as the other ByID commands: negative indices and indices at
                // or past Count are logged in red and nothing is spawned.
                if (_iIndex >= _databaseSO.GetGuidDictionary().Count || _iIndex < 0)
                {
                    Debug.Log(c_strCheatLogRedStart
                              + "The ID you entered, (" + _iIndex + "), was not valid. Please try again!"
                              + c_strCheatLogColorEnd);
                    return;
                }

                ScriptableObject dataSheet = _databaseSO.GetGuidDictionary().ElementAt(_iIndex).Value;
                if (dataSheet == null)
                    return;

                SpawnEntityInternal(_fXPosition, _fZPosition, dataSheet);
            }

            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.EntityDatasheets,
                SpawnEntity);
        }

        /// <summary>
        /// Shared by both spawn commands. Y is fixed at 0 and rotation at identity, so on uneven
        /// ground the entity appears at height 0 whatever the terrain.
        /// </summary>
        private void SpawnEntityInternal(float _fXPosition, float _fZPosition, ScriptableObject datasheet)
        {
            m_v3SpawnPosition = new Vector3(_fXPosition, 0, _fZPosition);
            // The spawn goes into the scene that holds player 0's possessed entity, so it lands in
            // the active gameplay scene rather than in this object's scene. It requires player 0
            // to have a possessed entity.
            var scene = EntityPossessionManager.Instance.GetPlayerController(0).CurrentPossessedEntity.gameObject.scene;
            EntityManager.Instance.SpawnEntity((EntityDataSheet)datasheet, m_v3SpawnPosition, Quaternion.identity, scene);
            Debug.Log(c_strCheatLogYellowStart
                      + "Entity " + datasheet.name + " has been spawned."
                      + c_strCheatLogColorEnd);
        }

        /// <summary>
        /// Callback for ShowAvailableEntities. The indices it prints are the ones SpawnByID and
        /// TransformByID accept.
        /// </summary>
        private void ShowAvailableEntities(ScriptableObjectDatabase _databaseSO)
        {
            LogOrderedScriptableObjectsWithIndex(_databaseSO.GetGuidDictionary().Values.ToList());
        }

        [ConsoleCommand("entities.",
            "",
            AccessLevel.Player,
            command = "ShowAvailableEntities",
            description = "Shows all Entities which can be unlocked by cheats.")]
        private void ShowAvailableEntities()
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.EntityDatasheets,
                ShowAvailableEntities);
        }

        #endregion

        #region Player

        /// <summary>
        /// ModifyCurrency, ModifyExperience and ModifyCredit each forward a resource type and
        /// amount to ModifyResource and then log. Negative amounts are passed through unchanged.
        /// </summary>
        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "ModifyCurrency",
            description = "Modifies the player's currency. | Specify the currency amount.")]
        private void ModifyCurrency(int _iAmount)
        {
            ModifyResource(PlayerResources.ResourceType.Currency, _iAmount);
            Debug.Log(c_strCheatLogYellowStart
                      + "Modified the player's currency by " + _iAmount + "."
                      + c_strCheatLogColorEnd);
        }

        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "ModifyExperience",
            description = "Modifies the player's experience | Specify the experience amount.")]
        private void ModifyExperience(int _iAmount)
        {
            ModifyResource(PlayerResources.ResourceType.Experience, _iAmount);
            Debug.Log(c_strCheatLogYellowStart
                      + "Modified the player's experience by " + _iAmount + "."
                      + c_strCheatLogColorEnd);
        }

        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "ModifyCredit",
            description = "Modifies the player's credit | Specify the experience amount.")]
        private void ModifyCredit(int _iAmount)
        {
            ModifyResource(PlayerResources.ResourceType.Credit, _iAmount);
            Debug.Log(c_strCheatLogYellowStart
                      + "Modified the player's credit by " + _iAmount + "."
                      + c_strCheatLogColorEnd);
        }

        /// <summary>
        /// Calls a static method on PlayerEntityController with no player index, so the resource
        /// change is not tied to one player.
        /// </summary>
        private void ModifyResource(PlayerResources.ResourceType _eResourceType, int _iAmount)
        {
            PlayerEntityController.ModifyResource(_eResourceType, _iAmount);
        }

        /// <summary>
        /// Sets the infinite mana flag on the ability handler of each player's possessed entity.
        /// The log says both players are affected even when only one exists.
        /// </summary>
        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "SetInfiniteMana",
            description = "If used, the player's spell will not cost mana anymore. | Specify true or false to activate or deactivate.")]
        private void SetInfiniteMana(bool _bActivate)
        {
            // Players without a controller, a possessed entity or an EntityAbilityHandler are
            // skipped silently, so this is safe to call in single-player.
            void TrySetInfiniteMana(int _iIndex)
            {
                PlayerEntityController controller = EntityPossessionManager.Instance.GetPlayerController(_iIndex);
                if (controller?.CurrentPossessedEntity != null && controller.CurrentPossessedEntity
                    .bTryGetSubComponent(out EntityAbilityHandler spellController))
                {
                    spellController.m_bHasInfiniteMana = _bActivate;
                }
            }

            TrySetInfiniteMana(0);
            TrySetInfiniteMana(1);

            Debug.Log(c_strCheatLogYellowStart
                      + "Both players now have infinite mana: " + _bActivate + " "
                      + c_strCheatLogColorEnd);
        }

        /// <summary>
        /// Each player's controlled entity loses 100 health through ModifyHealth. This defeats the
        /// player only when their health is 100 or less. Note that it uses CurrentControlledEntity,
        /// while the god mode and restore cheats use CurrentPossessedEntity.
        /// </summary>
        [QuickCheat("Player", "Defeat Players", "Deals a large amount of damage to all players, defeating them.", false, false)]
        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "DefeatPlayers",
            description = "Deals a large amount of damage to all players, defeating them.")]
        private void DefeatPlayers()
        {
            void DefeatPlayer(int _iPlayer)
            {
                var playerController = EntityPossessionManager.Instance.GetPlayerController(_iPlayer);

                if (playerController == null || playerController.CurrentControlledEntity == null)
                    return;

                // A fixed -100 is applied. A player with more than 100 health survives.
                playerController.CurrentControlledEntity.ModifyHealth(-100);
            }

            DefeatPlayer(0);
            DefeatPlayer(1);
        }

        [QuickCheat("Player", "Enable Infinite Mana", "Enables infinite mana. Spells do not cost mana anymore.", false, false)]
        private void EnableInfiniteMana()
        {
            SetInfiniteMana(true);
        }
        
        [QuickCheat("Player", "Disable Infinite Mana", "Disables infinite mana, spells have costs again.", false, false)]
        private void DisableInfiniteMana()
        {
            SetInfiniteMana(false);
        }
        
        /// <summary>
        /// The preset resource quick cheats call the console command methods with fixed amounts, so
        /// they log the same messages.
        /// </summary>
        [QuickCheat("Resources", "Credit 1000", "Grants the player 1000 credit", false, false)]
        public void ModifyCreditBy1000()
        {
            ModifyCredit(1000);
        }
        
        [QuickCheat("Resources", "Exp. 1000", "Grants the player 1000 experience", false, false)]
        private void ModifyExperienceBy1000()
        {
            ModifyExperience(1000);
        }
        
        [QuickCheat("Resources", "Exp. 999999", "Grants the player 999999 experience", false, false)]
        private void ModifyExperienceBy999999()
        {
            ModifyExperience(999999);
        }

        [QuickCheat("Resources", "Currency 1000", "Grants the player 1000 currency", false, false)]
        public void ModifyCurrencyBy1000()
        {
            ModifyCurrency(1000);
        }

        #endregion

        #region Unlocking

        #region Spells

        /// <summary>
        /// Looks the spell up by case-insensitive name in the Spell database. The callback overload
        /// does the matching.
        /// </summary>
        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "UnlockSpell",
            description = "Unlocks the defined spell for the specified player | Specify the spell name, e.g. 'Spell_Jostle'.")]
        private void UnlockSpell(string _strSpellName)
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.Spell,
                (ScriptableObjectDatabase _databaseSO) => UnlockSpell(_strSpellName, _databaseSO));
        }

        private void UnlockSpell(string _strSpellName, ScriptableObjectDatabase _databaseSO)
        {
            // The same default-pair rule as the other name lookups: no match gives a null spell
            // and the red message.
            ScriptableObject spell = _databaseSO.GetGuidDictionary().FirstOrDefault(x => x.Value.name.ToLower() == _strSpellName.ToLower()).Value;
            if (spell == null)
            {
                Debug.Log(c_strCheatLogRedStart
                          + "The Spell you entered, (" + _strSpellName + "), was not valid. Please try again!"
                          + c_strCheatLogColorEnd);
                return;
            }

            UnlockSpell(spell);
        }

        /// <summary>
        /// UnlockSpellByID uses the index printed by ShowAvailableSpells.
        /// </summary>
        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "UnlockSpellByID",
            description = "Unlocks the defined spell for the specified player | Specify the spell's ID.")]
        private void UnlockSpell(int _iSpellID)
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.Spell,
                (ScriptableObjectDatabase _databaseSO) => UnlockSpell(_iSpellID, _databaseSO));
        }

        /// <summary>
        /// Bounds are checked before ElementAt. With 12 spells, 0 to 11 are accepted.
        /// </summary>
        private void UnlockSpell(int _iSpellID, ScriptableObjectDatabase _databaseSO)
        {
            if (_iSpellID >= _databaseSO.GetGuidDictionary().Count || _iSpellID < 0)
            {
                Debug.Log(c_strCheatLogRedStart
                          + "The ID you entered, (" + _iSpellID + "), was not valid. Please try again!"
                          + c_strCheatLogColorEnd);
                return;
            }

            ScriptableObject spell = _databaseSO.GetGuidDictionary().ElementAt(_iSpellID).Value;
            if (spell == null)
                return;

            UnlockSpell(spell);
        }
        
            
        /// <summary>
        /// The static worker shared by both lookup paths. The cast assumes every entry in the Spell
        /// database implements IAbilityGetter; the unlock goes through the static
        /// PlayerEntityController.UnlockAbility.
        /// </summary>
        private static void UnlockSpell(ScriptableObject _spell)
        {
            PlayerEntityController.UnlockAbility((IAbilityGetter)_spell);

            Debug.Log(c_strCheatLogYellowStart
                      + "Unlocked " + _spell.name + "."
                      + c_strCheatLogColorEnd);
        }

        /// <summary>
        /// Loads the default spell container asynchronously. The unlocks happen in the completion
        /// handler, so they are not in place when this method returns.
        /// </summary>
        [QuickCheat("Player", "Unlock All Spells", "Unlocks all default spells as well as all faction spells.", false, false)]
        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "UnlockDefaultSpells",
            description = "Unlocks all default spells.")]
        private void UnlockDefaultSpells()
        {
            void OnLoadedDefaultSpells(AsyncOperationHandle<AbilityContainer> _handle)
            {
                // An invalid handle aborts with a warning and is not released, since there is
                // nothing valid to release.
                if (!_handle.IsValid())
                {
                    Debug.LogWarning("Unlock All Spells could not properly load the spell container. Aborting.");
                    return;
                }

                for (int i = 0; i < _handle.Result.liAbilities.Count; i++)
                {
                    PlayerEntityController.UnlockAbility(_handle.Result.liAbilities[i]);
                }

                
                Debug.Log(c_strCheatLogYellowStart
                          + "Unlocked all default spells for the player."
                          + c_strCheatLogColorEnd);

                // Releasing after the loop drops this load's reference to the container once every
                // ability has been unlocked.
                Addressables.Release(_handle);
            }

            // The handler is attached to Completed. If the load has already finished, Addressables
            // invokes it right away.
            Addressables.LoadAssetAsync<AbilityContainer>(m_defaultSpellsRef).Completed += OnLoadedDefaultSpells;
        }

        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "ShowAvailableSpells",
            description = "Shows all Spells which can be unlocked by cheats.")]
        private void ShowAvailableSpells()
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.Spell, ShowAvailableSpells);
        }

        private void ShowAvailableSpells(ScriptableObjectDatabase _databaseSO)
        {
            LogOrderedScriptableObjectsWithIndex(_databaseSO.GetGuidDictionary().Values.ToList());
        }

        /// <summary>
        /// The Unlockables quick cheats set an asset label on the shared GenericUnlockUI and then
        /// raise its show event, so the label must be set before OnShow is invoked.
        /// </summary>
        [QuickCheat("Unlockables", "Spells", "Opens the spell unlock UI. Note: Spells can not be removed once unlocked.", true, true)]
        private void ShowSpells()
        {
            GenericUnlockUI.Instance.SetAssetLabel(GameConstants.GameConstants.Instance.AddressableConstants.SpellLabel);
            GenericUnlockUI.OnShow?.Invoke();
        }

        #endregion

        #region Artifacts

        /// <summary>
        /// Active only while the dungeon selection artifact toggle is on. Each floor entered adds
        /// one random artifact set to player 0.
        /// </summary>
        private void OnDungeonFloorEntered(DungeonFloorEnteredEvent _event)
        {
            AddRandomArtifactSet(0, 1);
        }

        /// <summary>
        /// Adds or removes the floor-entered listener to match the dungeon selection UI's artifact
        /// toggle.
        /// </summary>
        private void OnArtifactsToggleValueChanged(bool _bEnabled)
        {
            // The handler is a method of this instance, so the remove branch matches the delegate
            // added by an earlier call.
            if (_bEnabled)
            {
                UnityEventManager<DungeonEvent>.Instance.AddListener<DungeonFloorEnteredEvent>(OnDungeonFloorEntered);
            }
            else
            {
                UnityEventManager<DungeonEvent>.Instance.RemoveListener<DungeonFloorEnteredEvent>(OnDungeonFloorEntered);
            }
        }

        /// <summary>
        /// Marks every artifact in the database as collected. Each artifact bumps its
        /// collected-amount stat and saves its GUID to progression. Entries that are not
        /// IAbilityArtifact are skipped.
        /// </summary>
        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "UnlockAllArtifacts",
            description = "Unlocks all Artifacts, making them available in the Hub Artifact Showcase and Collection App.")]
        private void UnlockAllArtifacts()
        {
            void DoUnlockArtifacts(ScriptableObjectDatabase _databaseSO)
            {
                foreach (ScriptableObjectDatabase.SOCacheEntry entry in _databaseSO.CachedReferences)
                {
                    var artifact = entry.ScriptableObject as IAbilityArtifact;
                    if(artifact == null)
                        continue;
                    
                    StatTracker.Instance.LifeTimeStats.ModifyStat(artifact.CollectedAmountStatSO);
                    ProgressionSaveData.SaveCollectedArtifact(artifact.strGuid);
                }

                // Stat tracking data is saved once after the loop rather than per artifact.
                StatTracker.Instance.SaveStatTrackingData();
            }

            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.Artifact, DoUnlockArtifacts);
        }

        /// <summary>
        /// Quick-cheat shortcut for one set for player 0, the same call the per-floor listener
        /// makes.
        /// </summary>
        [QuickCheat("Player", "Add Artifact Set", "Adds four artifacts, one of each type: Core, Advanced, Synergy and Support.", false, false)]
        private void AddArtifactSet()
        {
            AddRandomArtifactSet(0, 1);
        }

        /// <summary>
        /// Draws one artifact from each of the four pools per set, adding them to the given player.
        /// Example: a set amount of 2 makes 8 draws, but draws that return null are skipped, so
        /// fewer than 8 artifacts may be added. A set amount of 0 or less draws nothing but still
        /// loads and releases the containers.
        /// </summary>
        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "AddRandomArtifactSet",
            description = "Adds one artifact of each pool to the specified player. Only chooses artifacts for unlocked spells. | Specify how often a set should be added. (F.e. 2 = 2 Sets => 8 Artifacts)")]
        private void AddRandomArtifactSet(int _iPlayerID, int _iSetAmount)
        {
            void GetArtifact(int playerID, ArtifactContainer _container)
            {
                // A null result is skipped, so an empty pool, or one with nothing to offer, just
                // shortens the set.
                IAbilityArtifact artifact = ArtifactSpawner.GetArtifactDataFromArtifactContainer(_container, null, true);
                
                if (artifact != null)
                {
                    AddArtifactInternal(playerID, artifact);
                }
            }

            void ReleaseLoadingOp(AsyncOperationHandle<ArtifactContainer> _loadingOp)
            {
                Addressables.Release(_loadingOp);
            }

            // LoadAsset waits for completion, so all four containers are usable as soon as these
            // lines return.
            var (coreContainer, coreContainerLoading) = LoadAsset(m_coreArtifacts);
            var (advancedContainer, advancedContainerLoading) = LoadAsset(m_advancedArtifacts);
            var (synergyContainer, synergyContainerLoading) = LoadAsset(m_synergyArtifacts);
            var (supportContainer, supportContainerLoading) = LoadAsset(m_supportArtifacts);

            // All draws happen while the containers are loaded. The handles are released only
            // after the loop.
            for (int i = 0; i < _iSetAmount; i++)
            {
                GetArtifact(_iPlayerID, coreContainer);
                GetArtifact(_iPlayerID, advancedContainer);
                GetArtifact(_iPlayerID, synergyContainer);
                GetArtifact(_iPlayerID, supportContainer);
            }

            // Each handle is released exactly once, after all sets, to balance the four loads
            // above.
            ReleaseLoadingOp(coreContainerLoading);
            ReleaseLoadingOp(advancedContainerLoading);
            ReleaseLoadingOp(synergyContainerLoading);
            ReleaseLoadingOp(supportContainerLoading);
        }

        /// <summary>
        /// Loads an artifact container and blocks on WaitForCompletion, returning both the result
        /// and the handle. The caller owns the handle and must release it.
        /// </summary>
        internal static (ArtifactContainer, AsyncOperationHandle<ArtifactContainer>) LoadAsset(AssetReference _assetReference)
        {
            AsyncOperationHandle<ArtifactContainer> loadingOp = Addressables.LoadAssetAsync<ArtifactContainer>(_assetReference);
            return (loadingOp.WaitForCompletion(), loadingOp);
        }

        /// <summary>
        /// Adds an artifact by case-insensitive name through a local callback. The local function
        /// again shadows the command name.
        /// </summary>
        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "AddArtifact",
            description = "Adds the defined artifact to the specified player. | Specify the player id, then the artifacts name, e.g. 'Artifact_Jostle_Shockwave'.")]
        private void AddArtifact(int _iPlayerID, string _strArtifactName)
        {
            void AddArtifact(ScriptableObjectDatabase _databaseSO)
            {
                // The cast runs on the FirstOrDefault value, so a missing name gives null and
                // reaches the red message below.
                var artifact = (IAbilityArtifact)_databaseSO.GetGuidDictionary()
                    .FirstOrDefault(x => x.Value.name.ToLower() == _strArtifactName.ToLower()).Value;
                
                if (artifact == null)
                {
                    Debug.Log(c_strCheatLogRedStart
                              + "The Artifact you entered, (" + _strArtifactName + "), was not valid. Please try again!"
                              + c_strCheatLogColorEnd);
                    return;
                }

                AddArtifactInternal(_iPlayerID, artifact);
            }

            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.Artifact, AddArtifact);
        }

        /// <summary>
        /// The ID path uses the index order printed by ShowAvailableArtifacts.
        /// </summary>
        private void AddArtifact(int _iPlayerID, int _iArtifactID, ScriptableObjectDatabase _databaseSO)
        {
            if (_iArtifactID >= _databaseSO.GetGuidDictionary().Count || _iArtifactID < 0)
            {
                Debug.Log(c_strCheatLogRedStart
                          + "The ID you entered, (" + _iArtifactID + "), was not valid. Please try again!"
                          + c_strCheatLogColorEnd);
                return;
            }

            var artifact = (IAbilityArtifact)_databaseSO.GetGuidDictionary().ElementAt(_iArtifactID).Value;

            if (artifact == null)
                return;

            AddArtifactInternal(_iPlayerID, artifact);
        }

        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "AddArtifactByID",
            description = "Adds the defined artifact to the specified player. | Specify the player id, then the artifacts ID.")]
        private void AddArtifact(int _iPlayerID, int _iArtifactID)
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.Artifact, (ScriptableObjectDatabase _databaseSO) => AddArtifact(_iPlayerID, _iArtifactID, _databaseSO));
        }

        /// <summary>
        /// Shared by every artifact path. The spell the artifact modifies is unlocked first, by
        /// name, and then the artifact is added to the player's controller. The controller is
        /// dereferenced without a null check.
        /// </summary>
        private void AddArtifactInternal(int _iPlayerID, IAbilityArtifact artifact)
        {
            // The name-based UnlockSpell loads the Spell database and unlocks in its callback.
            // This call does not wait for that unlock to finish.
            if (!PlayerEntityController.bIsAbilityUnlocked(artifact.IModifyAbility))
                UnlockSpell(((UnityEngine.Object)artifact.IModifyAbility).name);

            EntityPossessionManager.Instance.GetPlayerController(_iPlayerID).AddArtifact(artifact);

            Debug.Log(c_strCheatLogYellowStart
                      + "Added artifact " + artifact.strGetName() + "."
                      + c_strCheatLogColorEnd);
        }

        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "ShowAvailableArtifacts",
            description = "Shows all Artifacts which can be unlocked by cheats.")]
        private void ShowAvailableArtifacts()
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.Artifact, ShowAvailableArtifacts);
        }

        /// <summary>
        /// Name-based consumable lookup, called from the AddConsumable console command's database
        /// callback.
        /// </summary>
        private void AddConsumable(int _iPlayerID, string _strConsumableName, ScriptableObjectDatabase _databaseSO)
        {
            Consumable consumable = (Consumable)_databaseSO.GetGuidDictionary().FirstOrDefault(x => x.Value.name.ToLower() == _strConsumableName.ToLower()).Value;
            if (consumable == null)
            {
                Debug.Log(c_strCheatLogRedStart
                          + "The Consumable you entered, (" + _strConsumableName + "), was not valid. Please try again!"
                          + c_strCheatLogColorEnd);
                return;
            }

            UnlockConsumableInternal(_iPlayerID, consumable);
        }

        /// <summary>
        /// Callback for ShowAvailableArtifacts. It prints each artifact with the index
        /// AddArtifactByID accepts.
        /// </summary>
        private void ShowAvailableArtifacts(ScriptableObjectDatabase _databaseSO)
        {
            LogOrderedScriptableObjectsWithIndex(_databaseSO.GetGuidDictionary().Values.ToList());
        }

        [QuickCheat("Unlockables", "Artifacts", "Opens the artifact unlock ui to add artifacts to the player's inventory.", true, true)]
        private void ShowArtifacts()
        {
            GenericUnlockUI.Instance.SetAssetLabel(GameConstants.GameConstants.Instance.AddressableConstants.ArtifactLabel);
            GenericUnlockUI.OnShow?.Invoke();
        }

        #endregion

        #region Consumables

        /// <summary>
        /// Prints the consumable database in name order, each with the index AddConsumableByID
        /// accepts.
        /// </summary>
        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "ShowAvailableConsumables",
            description = "Shows all Consumables which can be added by cheats.")]
        private void ShowAvailableConsumables()
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.Consumable, ShowAvailableConsumables);
        }

        private void ShowAvailableConsumables(ScriptableObjectDatabase _databaseSO)
        {
            LogOrderedScriptableObjectsWithIndex(_databaseSO.GetGuidDictionary().Values.ToList());
        }

        /// <summary>
        /// AddConsumableByID and AddConsumable (by name) both load the Consumable database and hand
        /// off to the matching callback overload.
        /// </summary>
        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "AddConsumableByID",
            description = "Adds the defined consumables to the specified player | Specify the player id, then the consumable's ID.")]
        private void AddConsumable(int _iPlayerID, int _iConsumableID)
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.Consumable,
                (ScriptableObjectDatabase _databaseSO) => AddConsumable(_iPlayerID, _iConsumableID, _databaseSO));
        }

        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "AddConsumable",
            description = "Adds the defined consumables to the specified player | Specify the player id, then the consumable's name, e.g. 'Consumable_Bombpotion'.")]
        private void AddConsumable(int _iPlayerID, string _strConsumableName)
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.Consumable,
                (ScriptableObjectDatabase _databaseSO) => AddConsumable(_iPlayerID, _strConsumableName, _databaseSO));
        }
        
        /// <summary>
        /// The same bounds rule as the other ByID paths: 0 to Count - 1 is valid, anything else is
        /// logged and ignored.
        /// </summary>
        private void AddConsumable(int _iPlayerID, int _iConsumableID, ScriptableObjectDatabase _databaseSO)
        {
            if (_iConsumableID >= _databaseSO.GetGuidDictionary().Count || _iConsumableID < 0)
            {
                Debug.Log(c_strCheatLogRedStart
                          + "The ID you entered, (" + _iConsumableID + "), was not valid. Please try again!"
                          + c_strCheatLogColorEnd);
                return;
            }

            var consumable = (Consumable)_databaseSO.GetGuidDictionary().ElementAt(_iConsumableID).Value;

            if (consumable == null)
                return;

            UnlockConsumableInternal(_iPlayerID, consumable);
        }

        /// <summary>
        /// Gives the player a consumable. A missing controller returns silently, so an invalid
        /// player index does nothing.
        /// </summary>
        private void UnlockConsumableInternal(int _iPlayerID, Consumable consumableSO)
        {
            var playerController = EntityPossessionManager.Instance.GetPlayerController(_iPlayerID);
            if (playerController == null)
                return;

            // The handler receives both the source asset and a fresh Object.Instantiate copy of
            // it.
            playerController.SpellHandler.SetConsumable(consumableSO, Object.Instantiate(consumableSO));

            Debug.Log(c_strCheatLogYellowStart
                      + "Added consumable " + consumableSO.name + "."
                      + c_strCheatLogColorEnd);
        }

        [QuickCheat("Unlockables", "Consumables", "Opens the consumable unlock ui to add consumables to the player's inventory.", true, true)]
        private void ShowConsumables()
        {
            GenericUnlockUI.Instance.SetAssetLabel(GameConstants.GameConstants.Instance.AddressableConstants.ConsumablesLabel);
            GenericUnlockUI.OnShow?.Invoke();
        }
        #region Potions

        /// <summary>
        /// Refills the held consumable of each existing player. Players without a controller, or
        /// without a consumable, are left alone.
        /// </summary>
        [QuickCheat("Player", "Refill Held Potions", "Refills the held potions of both players.", false, false)]
        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "RefillHeldPotions",
            description = "Refills the held potions of both players.")]
        private void RefillHeldPotions()
        {
            void RefillPotionOfPlayer(int _iPlayerID)
            {
                var playerController = EntityPossessionManager.Instance.GetPlayerController(_iPlayerID);
                if (playerController == null)
                    return;

                // Only a player who already holds a consumable has its usable state set, with both
                // arguments true.
                if (playerController.SpellHandler.bHasConsumable)
                {
                    playerController.SpellHandler.SetConsumableUsableState(true, true);
                }
            }

            RefillPotionOfPlayer(0);
            RefillPotionOfPlayer(1);
        }

        /// <summary>
        /// Refills first, so that a potion already used becomes available, then turns on the static
        /// infinite potions flag.
        /// </summary>
        [QuickCheat("Player", "Enable Infinite Potions", "Enables infinite usages of potions.", false, false)]
        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "Enable Infinite Potions",
            description = "Enables infinite usages of potions.")]
        private void EnableInfinitePotions()
        {
            RefillHeldPotions();

            PlayerSpellHandler.SetInfinitePotions(true);
            Debug.Log(c_strCheatLogYellowStart
                      + " Enabled infinite potions for both players. "
                      + c_strCheatLogColorEnd);
        }

        /// <summary>
        /// Only clears the static flag. Potions refilled earlier stay in their current state.
        /// </summary>
        [QuickCheat("Player", "Disable Infinite Potions", "Disables infinite usages of potions.", false, false)]
        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "Disable Infinite Potions",
            description = "Disables infinite usages of potions.")]
        private void DisableInfinitePotions()
        {
            PlayerSpellHandler.SetInfinitePotions(false);
            Debug.Log(c_strCheatLogYellowStart
                      + " Disabled infinite potions for both players. "
                      + c_strCheatLogColorEnd);
        }

        #endregion
        #endregion

        #region ModificationList

        /// <summary>
        /// Prints the StatMods database in name order, with the indices AddStatMod accepts.
        /// </summary>
        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "ShowAvailableModifications",
            description = "Shows all modifications which can be added by cheats.")]
        private void ShowAvailableModifications()
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.StatMods, ShowAvailableModifications);
        }

        private void ShowAvailableModifications(ScriptableObjectDatabase _databaseSO)
        {
            LogOrderedScriptableObjectsWithIndex(_databaseSO.GetGuidDictionary().Values.ToList());
        }

        /// <summary>
        /// Adds the stat mod at the given database index to a player. The description mentions a
        /// consumable ID, but the value indexes the StatMods database.
        /// </summary>
        [ConsoleCommand("player.",
            "",
            AccessLevel.Player,
            command = "AddStatMod",
            description = "Adds the defined stat mod to the specified player | Specify the player id, then the consumable's ID.")]
        private void AddStatMod(int _iPlayerID, int _iStatMod)
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.StatMods,
                (ScriptableObjectDatabase _databaseSO) => AddStatMod(_iPlayerID, _iStatMod, _databaseSO));
        }

        /// <summary>
        /// The same bounds check as the other ByID callbacks. The cast assumes every StatMods entry
        /// is an EntityStatMod_SO.
        /// </summary>
        private void AddStatMod(int _iPlayerID, int _iStatMod, ScriptableObjectDatabase _databaseSO)
        {
            if (_iStatMod >= _databaseSO.GetGuidDictionary().Count || _iStatMod < 0)
            {
                Debug.Log(c_strCheatLogRedStart
                          + "The ID you entered, (" + _iStatMod + "), was not valid. Please try again!"
                          + c_strCheatLogColorEnd);
                return;
            }

            var statMod = (EntityStatMod_SO)_databaseSO.GetGuidDictionary().ElementAt(_iStatMod).Value;

            if (statMod == null)
                return;

            UnlockStatModInternal(_iPlayerID, statMod);
        }

        /// <summary>
        /// Adds the stat mod's modification list to the player's controller. A missing controller
        /// returns silently.
        /// </summary>
        private void UnlockStatModInternal(int _iPlayerID, EntityStatMod_SO _statMod)
        {
            var playerController = EntityPossessionManager.Instance.GetPlayerController(_iPlayerID);
            if (playerController == null)
                return;
            
            playerController.AddModificationList(_statMod.StatModificationList);
        }

        /// <summary>
        /// Prints objects sorted by name but labelled with their position in the input list. For
        /// the list [Spell_B, Spell_A], it logs "Spell_A (1)" then "Spell_B (0)". The ByID commands
        /// read entries with ElementAt on the same dictionary, so the numbers match as long as its
        /// value order matches its pair order.
        /// </summary>
        private void LogOrderedScriptableObjectsWithIndex<T>(List<T> _liObjects) where T : Object
        {
            List<(int, T)> liScriptableObjects = new List<(int, T)>();

            for (int i = 0; i < _liObjects.Count; i++)
            {
                // The original index is captured before sorting. Sorting first would number the
                // sorted order instead.
                liScriptableObjects.Add((i, _liObjects[i]));
            }

            // OrderBy keeps the original order for equal names, so duplicate names still print in
            // their index order.
            foreach (var scriptableObject in liScriptableObjects.OrderBy(x => x.Item2.name))
            {
                Debug.Log($"{scriptableObject.Item2.name} ({scriptableObject.Item1})");
            }
        }

        #endregion

        /// <summary>
        /// Unloads every database and then asks Unity to free unreferenced assets. The databases
        /// are released first so that the assets they held are no longer referenced when the
        /// cleanup runs.
        /// </summary>
        [ConsoleCommand("database.",
            "",
            AccessLevel.Player,
            command = "UnloadDatabases",
            description = "Unloads all databases.")]
        private void UnloadDatabases()
        {
            GameDatabaseLoader.UnloadAllDatabases();
            Resources.UnloadUnusedAssets();
        }

        #endregion

        #region Dev

        /// <summary>
        /// Flips a static flag on CharacterMovement, so the change affects every character and
        /// lasts until toggled again.
        /// </summary>
        [QuickCheat("Dev", "ToggleGroundHitCulling", "Toggles the culling of ground hit when an entity has rigidbody Y position constraints.", false, false)]
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.ToggleGroundHitCulling", 
            description = "Toggles the culling of ground hit when an entity has rigidbody Y position constraints.")]
        private void ToggleGroundHitCulling()
        {
            CharacterMovement.bCullGroundDetectionWithYConstraint = !CharacterMovement.bCullGroundDetectionWithYConstraint;
            Debug.Log(c_strCheatLogYellowStart
                      + " Culling of ground hits based on Entity Rigidbody Y constraint is now " + CharacterMovement.bCullGroundDetectionWithYConstraint + "."
                      + c_strCheatLogColorEnd);
        }
        
        /// <summary>
        /// The only scene loader here that switches controller maps first and skips the Loading
        /// state and load trigger. It calls the scene manager directly, and refuses while in a
        /// dungeon.
        /// </summary>
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.LoadNpcCharacterCreator", 
            description = "Leaves Game and loads Npc Character Creator with all Customization Options available.")]
        private void LoadNpcCharacterCreator()
        {
            if (bInDungeon())
            {
                return;
            }
            
            // Pushes the UI controller map rule set for all players before the scene swap.
            RewiredControllerManager.Instance.PushControllerMapRuleSetAllPlayers(ControllerMapRuleSet.UI, true);
            
            UnitySceneManager.Instance.UnloadAllThenLoadScene(false, m_npcCharacterCreationScene);
        }

        [ConsoleCommand(AccessLevel.Player,
            command = "dev.ToggleAutoMemorySnapShot",
            description = "Toggles Memory Snapshot on Scene Loading")]
        private void ToggleAutoMemorySnapShot()
        {
            UnitySceneManager.bAutoMemorySnapShotEnabled = !UnitySceneManager.bAutoMemorySnapShotEnabled;
            Debug.Log($"Auto Memory Snapshot is now {UnitySceneManager.bAutoMemorySnapShotEnabled}");
        }

        /// <summary>
        /// The dev scene loaders share this pattern: refuse in a dungeon, set the game state to
        /// Loading, then pass the actual load to EntityPossessionManager as a callback, so it runs
        /// once the possession manager's load trigger handling is done.
        /// </summary>
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.LoadDungeonGenerationTestScene", 
            description = "Unloads all current scenes and then loads the dungeon generation test scene.")]
        private void LoadDungeonGenerationTestScene()
        {
            if (bInDungeon())
            {
                return;
            }

            // The state changes to Loading before the trigger, so it is already set when the
            // deferred load runs.
            GameStateManager.SetGameState(GameStateManager.GameState.Loading);

            // The scene load is deferred into this callback rather than run here.
            EntityPossessionManager.Instance.OnPlayerEnteredSceneLoadTrigger(
                () => { UnitySceneManager.Instance.UnloadAllThenLoadScene(true, m_dungeonGenerationTestScene); });
        }

        /// <summary>
        /// Uses the scene manager's own level choice load instead of a serialized scene reference,
        /// otherwise following the shared loader pattern.
        /// </summary>
        [QuickCheat("Dev", "Level Choice Scene", "Loads the level choice scene. Not possible while in dungeon.", false, true)]
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.LoadLevelChoiceScene",
            description = "Unloads all current scenes and loads the level choice scene.")]
        private void LoadLevelChoiceScene()
        {
            if (bInDungeon())
            {
                return;
            }

            GameStateManager.SetGameState(GameStateManager.GameState.Loading);

            EntityPossessionManager.Instance.OnPlayerEnteredSceneLoadTrigger(() =>
            {
                UnitySceneManager.Instance.LoadLevelChoiceScene();
            });
        }

        [ConsoleCommand(AccessLevel.Player,
            command = "dev.LoadStoryProgressionTestScene", 
            description = "Unloads all current scenes and loads the story progression test scene.")]
        private void LoadStoryProgressionTestScene()
        {
            if (bInDungeon())
            {
                return;
            }

            GameStateManager.SetGameState(GameStateManager.GameState.Loading);
            EntityPossessionManager.Instance.OnPlayerEnteredSceneLoadTrigger(
                () => { UnitySceneManager.Instance.UnloadAllThenLoadScene(true, m_storyProgressionTestScene); });
        }

        /// <summary>
        /// Spawns the co-op player at player 0's controlled entity position and then tells the game
        /// state manager a co-op player joined. Player 0 must exist.
        /// </summary>
        [QuickCheat("Dev", "Enable Coop", "Spawns a second player and enables coop.", false, false)]
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.EnableCoop", 
            description = "Enables coop and spawns a seconds player. Meant to be used when one does not have two controller.")]
        private void EnableCoop()
        {
            // The position is copied at call time, so the second player appears on top of the
            // first.
            Vector3 v3SpawnPosition = EntityPossessionManager.Instance.GetPlayerController(0).CurrentControlledEntity.transform.position;

            PlayerEntitySpawner.Instance.SpawnCoopPlayerEntity(v3SpawnPosition);
            GameStateManager.OnCoopPlayerJoined();
        }

        /// <summary>
        /// Leaving co-op is left entirely to the possession manager.
        /// </summary>
        [QuickCheat("Dev", "Disable Coop", "Despawns the current coop player and disabled coop.", false, false)]
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.DisableCoop", 
            description = "Disabled coop. Despawns the second player.")]
        private void DisableCoop()
        {
            EntityPossessionManager.Instance.LeaveCoopMode();
        }

        /// <summary>
        /// Advances the static daytime manager by one step.
        /// </summary>
        [QuickCheat("Dev", "Next Daytime", "Loads the next daytime.", false, false)]
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.NextDaytime", 
            description = "Loads the next daytime.")]
        private void NextDaytime()
        {
            DaytimeManager.LoadNextDaytime();
        }
        
        /// <summary>
        /// UnloadUnusedAssets and GcCollect expose Unity's asset cleanup and .NET garbage
        /// collection separately, so memory can be checked after each.
        /// </summary>
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.UnloadUnusedAssets", 
            description = "Unloads all unused assets.")]
        private void UnloadUnusedAssets()
        {
            Resources.UnloadUnusedAssets();
        }

        [ConsoleCommand(AccessLevel.Player,
            command = "dev.GcCollect", 
            description = "Triggers Garbage Collection.")]
        private void GcCollect()
        {
            GC.Collect();
        }

        /// <summary>
        /// Does nothing when there is no main camera, and in that case the tracked state is not
        /// flipped either. The main camera must carry a UniversalAdditionalCameraData component.
        /// </summary>
        [QuickCheat("Dev", "ToggleCameraPostProcessing", "Toggles the post processing on the main camera.", false, false)]
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.ToggleCameraPostProcessing",
            description = "Toggles the post processing on the main camera.")]
        private void ToggleCameraPostProcessing()
        {
            Camera camera = Camera.main;
            if (camera == null)
                return;

            // The field is flipped before being written, so the first use turns post-processing
            // off.
            m_bPostProcessingEnabled = !m_bPostProcessingEnabled;

            UniversalAdditionalCameraData cameraData = camera.gameObject.GetComponent<UniversalAdditionalCameraData>();
            cameraData.renderPostProcessing = m_bPostProcessingEnabled;
        }

        /// <summary>
        /// Follows the shared dev loader pattern with the QA room scene reference.
        /// </summary>
        [QuickCheat("Dev", "Load QA Room", "Unloads the current scene and loads the QA room scene.", false, true)]
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.LoadQARoom", 
            description = "Unloads the current scene and loads the QA room scene.")]
        private void LoadQARoom()
        {
            if (bInDungeon())
            {
                return;
            }

            GameStateManager.SetGameState(GameStateManager.GameState.Loading);
            EntityPossessionManager.Instance.OnPlayerEnteredSceneLoadTrigger(
                () => { UnitySceneManager.Instance.UnloadAllThenLoadScene(true, m_qaRoomScene); });
        }
        
        /// <summary>
        /// Follows the shared dev loader pattern with the first addressable test scene.
        /// </summary>
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.LoadAddressableTestScene", 
            description = "Unloads the current scene and loads the Addressable test scene.")]
        private void LoadAddressableTestSceneOne()
        {
            if (bInDungeon())
            {
                return;
            }

            GameStateManager.SetGameState(GameStateManager.GameState.Loading);
            EntityPossessionManager.Instance.OnPlayerEnteredSceneLoadTrigger(
                () => { UnitySceneManager.Instance.UnloadAllThenLoadScene(true, m_addressableTestSceneOne); });

        }
    
        /// <summary>
        /// Follows the shared dev loader pattern with the benchmark scene.
        /// </summary>
        [QuickCheat("Dev", "Load Benchmark Room", "Unloads the current scene and loads the benchmark room.", false, true)]
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.LoadBenchmarkRoom", 
            description = "Unloads the current scene and loads the benchmark room.")]
        private void LoadBenchmarkRoom()
        {  
            if (bInDungeon())
            {
                return;
            }
            
            GameStateManager.SetGameState(GameStateManager.GameState.Loading);
            
            EntityPossessionManager.Instance.OnPlayerEnteredSceneLoadTrigger(
                () => { UnitySceneManager.Instance.UnloadAllThenLoadScene(true,  m_benchmarkScene); });
        }

        /// <summary>
        /// Unlike the other loaders, this one does not check for the dungeon. It passes a
        /// destroy-player flag to both the load trigger and the scene load.
        /// </summary>
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.LoadEmptyTestRoom",
            description = "Unloads the current scene and loads the empty test room.")]
        private void LoadEmptyTestRoom()
        {
            GameStateManager.SetGameState(GameStateManager.GameState.Loading);

            // A single local is used for both calls, so the trigger and the scene load always
            // receive the same flag.
            bool bDestroyPlayer = true;
            EntityPossessionManager.Instance.OnPlayerEnteredSceneLoadTrigger(() =>
            {
                UnitySceneManager.Instance.UnloadAllThenLoadScene(true, m_emptyTestScene, null, bDestroyPlayer);
            }, bDestroyPlayer);
        }
        
        /// <summary>
        /// Removes the hub and hub floor layout scenes from the persistent set first, so that the
        /// following unload-all also unloads them. Both hub singletons must exist for their scenes
        /// to be read.
        /// </summary>
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.LoadEmptyTestRoomDestructive",
            description = "Unloads the current scene and loads the empty test room. Also unloads the hub.")]
        private void LoadEmptyTestRoomDestructive()
        {
            // This has to run before the load is triggered; otherwise the hub scenes would survive
            // as persistent scenes.
            UnitySceneManager.RemovePersistentScene(HubManager.Instance.gameObject.scene);
            UnitySceneManager.RemovePersistentScene(HubFloorLayout.Instance.gameObject.scene);
            GameStateManager.SetGameState(GameStateManager.GameState.Loading);

            bool bDestroyPlayer = true;
            EntityPossessionManager.Instance.OnPlayerEnteredSceneLoadTrigger(() =>
            {
                UnitySceneManager.Instance.UnloadAllThenLoadScene(true, m_emptyTestScene, null, bDestroyPlayer);
            }, bDestroyPlayer);
        }

        /// <summary>
        /// Follows the shared dev loader pattern with the hub core scene, refusing while in a
        /// dungeon.
        /// </summary>
        [QuickCheat("Dev", "Load Hub", "Unloads the current scene and loads the hub.", false, true)]
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.LoadHub",
            description = "Unloads the current scene and loads the hub.")]
        private void LoadHub()
        {
            if (bInDungeon())
            {
                return;
            }

            GameStateManager.SetGameState(GameStateManager.GameState.Loading);
            EntityPossessionManager.Instance.OnPlayerEnteredSceneLoadTrigger(() =>
            {
                UnitySceneManager.Instance.UnloadAllThenLoadScene(true, m_hubcoreSceneScene);
            });
        }
        
        /// <summary>
        /// Follows the shared dev loader pattern with the character memory test scene.
        /// </summary>
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.LoadCharacterMemoryTestRoom", 
            description = "Unloads the current scene and loads the character memory test room.")]
        private void LoadCharacterMemoryTestRoom()
        {
            if (bInDungeon())
            {
                return;
            }

            GameStateManager.SetGameState(GameStateManager.GameState.Loading);
            EntityPossessionManager.Instance.OnPlayerEnteredSceneLoadTrigger(
                () => { UnitySceneManager.Instance.UnloadAllThenLoadScene(true, m_characterMemoryTestScene); });
        }

        /// <summary>
        /// An empty or null ID returns without calling the unlocker. Any other string is passed on
        /// as given.
        /// </summary>
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.UnlockPlatformAchievement",
            description = "Unlocks a platform achievement | Specify the platform ID.")]
        private void UnlockPlatformAchievement(string _strID)
        {
            if(string.IsNullOrEmpty(_strID))
                return;
            
            AchievementUnlocker.Instance.UnlockPlatformAchievement(_strID);
        }
        
        /// <summary>
        /// These two cheats forward to the achievement unlocker's unlock-all and reset calls
        /// without any checks.
        /// </summary>
        [QuickCheat("Dev", "UnlockAllPlatformAchievement", "Unlocks all platform achievements.", false, false)]
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.UnlockAllPlatformAchievement",
            description = "Unlocks all platform achievements.")]
        private void UnlockAllPlatformAchievement()
        {
            AchievementUnlocker.Instance.UnlockAllPlatformAchievements();
        }
        
        [QuickCheat("Dev", "ResetPlatformAchievements", "Resets all platform achievements.", false, false)]
        [ConsoleCommand(AccessLevel.Player,
            command = "dev.ResetPlatformAchievements",
            description = "Resets all platform achievements.")]
        private void ResetPlatformAchievements()
        {
            AchievementUnlocker.Instance.ResetPlatformAchievements();
        }
        #endregion

        /// <summary>
        /// Writes the current progression to storage through SaveLoadManager straight away.
        /// </summary>
        [QuickCheat("Progression", "Save Progression", "Save the current progression to file.", false, false)]
        [ConsoleCommand(AccessLevel.Player, command = "progression.SaveProgression",
             description = "Save the current progression to file.")]
        private void SaveProgression()
        {
            SaveLoadManager.Instance.SaveProgressionToStorage();
        }

        /// <summary>
        /// Flips the static auto-save flag and logs the new state. The flag holds "disabled", so
        /// true means auto-save is off.
        /// </summary>
        [QuickCheat("Progression", "Toggle Auto Save", "Toggles enabling of automatic progression saving. Will log enabled state to console when used.", false, false)]
        [ConsoleCommand(AccessLevel.Player, command = "progression.ToggleAutoSave",
             description = "Toggles enabling of automatic progression saving. Will log enabled state to console when used.")]
        private void ToggleAutoSave()
        {
            SaveLoadManager.s_bDisableAutoSave = !SaveLoadManager.s_bDisableAutoSave;

            if (SaveLoadManager.s_bDisableAutoSave)
            {
                Debug.Log("Auto Save is now disabled.");
            }
            else
            {
                Debug.Log("Auto Save is now enabled.");
            }
        }

        /// <summary>
        /// The Magica manager validates the value and returns false when it rejects it. Only that
        /// case is logged, as an error.
        /// </summary>
        [ConsoleCommand(AccessLevel.Player, 
            command = "dev.SetMagicaUpdates",
            description = "Set the update per second for Magica Cloth Updates. Valid values: 5, 10, 15... to 60, 90, 120, 150, 180.")]
        private void SetMagicaUpdates(int _iAmount)
        {
            if (!MagicaPhysicsManager.Instance.bSetUpdateTime(_iAmount))
            {
                Debug.LogError("Incorrect Magica Update Value!");
            }
        }

        /// <summary>
        /// Loads the LostSchoolmates database and hands it to the lost schoolmate UI's static open
        /// event. Nothing happens if no UI has subscribed.
        /// </summary>
        [ConsoleCommand("progression.",
            "",
            AccessLevel.Player,
            command = "DisplayLostSchoolmates",
            description = "Displays the lost schoolmates UI for rescuing and removing schoolmates.")]
        private void DisplayLostSchoolmatesUnlockUI()
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.LostSchoolmates, DisplayLostSchoolmateUnlockUI);
        }

        private void DisplayLostSchoolmateUnlockUI(ScriptableObjectDatabase _databaseSO)
        {
            LostSchoolmateUnlockUI.s_oOpenLostSchoolmateUnlockUI?.Invoke(_databaseSO);
        }

        /// <summary>
        /// Forwards the pursuit name and points to the stat tracking listener unchanged; that
        /// listener handles any validation.
        /// </summary>
        [ConsoleCommand(AccessLevel.Player,
            command = "pursuits.AddPoints",
            description = "Adds points to given Gameplay Pursuit.")]
        private void AddPursuitPoints(string _strPursuitName, int _iAddPoints)
        {
            StatTrackingEventListener.Instance.CheatAddPursuitPoints(_strPursuitName, _iAddPoints);
        }
        #region Localization

        /// <summary>
        /// Logs each available locale code, in list order, so the list index can be used with
        /// SetLanguageByIndex.
        /// </summary>
        [ConsoleCommand("settings.", "", AccessLevel.Player,
              command = "ShowAvailableLanguageCodes",
              description = "Shows all available language codes.")]
        private void ShowAvailableLanguages()
        {
            for (int i = 0; i < LocalizationSettings.AvailableLocales.Locales.Count; i++)
            {
                Debug.Log(LocalizationSettings.AvailableLocales.Locales[i].Identifier.Code);
            }
           
        }

        /// <summary>
        /// Selects a locale by list position.
        /// </summary>
        [ConsoleCommand("settings.", "", AccessLevel.Player,
              command = "SetLanguageByIndex",
              description = "Sets the active language of the game by its List Index.")]
        private void SetLanguage(int _iIndex)
        {
            // Out-of-range indices are clamped instead of rejected. With 5 locales, 7 selects
            // index 4 and -2 selects index 0.
            var newLanguage = LocalizationSettings.AvailableLocales.Locales[Mathf.Clamp(_iIndex, 0, LocalizationSettings.AvailableLocales.Locales.Count - 1)];
            if (newLanguage != null)
            {
                LocalizationSettings.SelectedLocale = newLanguage;
            }
        }

        /// <summary>
        /// Selects a locale by code, as printed by ShowAvailableLanguageCodes. An unknown code logs
        /// an error and leaves the selection unchanged.
        /// </summary>
        [ConsoleCommand("settings.", "", AccessLevel.Player,
              command = "SetLanguageByCode",
              description = "Sets the active language of the game by its Code.")]
        private void SetLanguage(string _strCode)
        {
            // A new LocaleIdentifier is built from the string, and GetLocale returns null when no
            // available locale matches it.
            var newLanguage = LocalizationSettings.AvailableLocales.GetLocale(new UnityEngine.Localization.LocaleIdentifier(_strCode));
            if (newLanguage != null)
            {
                LocalizationSettings.SelectedLocale = newLanguage;
            }
            else
            {
                Debug.LogError("Could not find Language with Code " + _strCode);
            }
        }
        #endregion

        #region Dungeon
        #region Challenges

        /// <summary>
        /// Only acts inside a dungeon. It replaces the current combat challenge with the one after
        /// it in the floor's combat pool.
        /// </summary>
        [QuickCheat("Dungeon", "Next Combat Challenge", "Activates the next dungeon combat challenge. Only usuable in dungeon.", false, false)]
        [ConsoleCommand("dungeon.",
              "",
              AccessLevel.Player,
              command = "NextCombatChallenge",
              description = "Activates the next dungeon combat challenge. Only usuable in dungeon.")]
        private void NextCombatChallenge()
        {
            if (!bInDungeon(false))
            {
                return;
            }

            // Unity appends "(Clone)" to instantiated objects, so the suffix is stripped to
            // compare against the pool's asset names.
            string strCurrentChallengeName = DungeonGenerationManager.Instance.GetCurrentCombatChallengeInstance().name.Replace("(Clone)", string.Empty);

            // Null means the current challenge was not found in the pool, and the method aborts
            // with an error.
            TaskBase_SO nextChallenge = GetNextChallenge(strCurrentChallengeName, DungeonGenerationManager.Instance.FloorData.CombatChallenges.ChallengePool);
            if (nextChallenge == null)
            {
                Debug.LogError("Could not find next combat   challenge, aborting!");
                return;
            }

            DungeonGenerationManager.Instance.SetCombatChallenge(nextChallenge);
        }

        /// <summary>
        /// The exploration counterpart of NextCombatChallenge, working on the floor's exploration
        /// pool and setter.
        /// </summary>
        [QuickCheat("Dungeon", "Next Exploration Challenge", "Activates the next dungeon exploration challenge. Only usuable in dungeon.", false, false)]
        [ConsoleCommand("dungeon.",
              "",
              AccessLevel.Player,
              command = "NextExplorationChallenge",
              description = "Activates the next dungeon exploration challenge. Only usuable in dungeon.")]
        private void NextExplorationChallenge()
        {
            if (!bInDungeon(false))
            {
                return;
            }

            string strCurrentChallengeName = DungeonGenerationManager.Instance.GetCurrentExplorationChallengeInstance().name.Replace("(Clone)", string.Empty);

            TaskBase_SO nextChallenge = GetNextChallenge(strCurrentChallengeName, DungeonGenerationManager.Instance.FloorData.ExplorationChallenges.ChallengePool);
            if (nextChallenge == null)
            {
                Debug.LogError("Could not find next exploration challenge, aborting!");
                return;
            }

            DungeonGenerationManager.Instance.SetExplorationChallenge(nextChallenge);
        }

        /// <summary>
        /// Finds the current task by exact name and returns the task at the following index,
        /// stepped by MathHelper within the pool count. Only the first entry with a matching name
        /// is used.
        /// </summary>
        private TaskBase_SO GetNextChallenge(string _strCurrentTaskName, DungeonFloorChallengePool _challengePool)
        {
            for (int i = 0; i < _challengePool.liFloorChallenges.Count; i++)
            {
                if (_challengePool.liFloorChallenges[i].Task.name == _strCurrentTaskName)
                {
                    int index = i;

                    // The index is stepped by 1 with the pool count as its bound. Example: for the
                    // pool [A, B, C] with current task A, index 0 becomes 1, giving B.
                    MathHelper.ModifyZeroBasedIndex(ref index, 1, _challengePool.liFloorChallenges.Count);

                    return _challengePool.liFloorChallenges[index].Task;
                }
            }

            // Null is returned when no entry in the pool has the current task's name.
            return null;
        }
        #endregion

        /// <summary>
        /// Passes false to ClearCurrentDungeonRoom, while Clear Enemies passes true. Both do
        /// nothing when there is no dungeon manager.
        /// </summary>
        [ConsoleCommand("dungeon.",
              "",
              AccessLevel.Player,
              command = "ClearCurrentRoom",
              description = "Clear the current room by destroying all entities.")]
        private void ClearCurrentDungeonRoom()
        {
            DungeonGenerationManager.Instance?.ClearCurrentDungeonRoom(false);
        }

        /// <summary>
        /// The same room clear as ClearCurrentRoom but with true, which this command's description
        /// ties to hostile entities only.
        /// </summary>
        [QuickCheat("Dungeon", "Clear Enemies", "Destroys all hostile entities in the current room.", false, false)]
        [ConsoleCommand("dungeon.",
              "",
              AccessLevel.Player,
              command = "ClearHostileEntitiesInRoom",
              description = "Destroys the current room's hostile entities.")]
        private void ClearHostileEntitiesInRoom()
        {
            DungeonGenerationManager.Instance?.ClearCurrentDungeonRoom(true);
        }

        /// <summary>
        /// Forwards to the dungeon manager. The null-conditional call makes it a no-op outside a
        /// dungeon.
        /// </summary>
        [QuickCheat("Dungeon", "Load Next Encounter Scene", "Unloads the current encounter scene and loads the next generic encounter scene.", false, false)]
        [ConsoleCommand("dungeon.",
            "",
            AccessLevel.Player,
            command = "LoadNextEncounterScene",
            description = "Unloads the current encounter scene and loads the next generic encounter scene.")]
        private void LoadNextEncounterScene()
        {
            DungeonGenerationManager.Instance?.LoadNextEncounterScene();
        }

        /// <summary>
        /// Logs the room data name of the current room, and only when a dungeon manager exists.
        /// </summary>
        [QuickCheat("Dungeon", "Log Room Name", "Logs the name of the current room to the console.", false, false)]
        [ConsoleCommand("dungeon.",
              "",
              AccessLevel.Player,
              command = "DebugCurrentRoomName",
              description = "Logs the current room name to the console.")]
        private void DebugCurrentRoomName()
        {
            if (DungeonGenerationManager.Instance != null)
            {
                Debug.Log(c_strCheatLogYellowStart 
                          + " Name of current room : " + DungeonGenerationManager.Instance?.CurrentRoomRuntimeData.m_roomData.name
                          + c_strCheatLogColorEnd);
            }
        }

        /// <summary>
        /// Marks every generated room and its map slot as visited and adds each room to the minimap
        /// camera bounds, so the whole floor appears on the map.
        /// </summary>
        [QuickCheat("Dungeon", "Reveal Map", "Reveals the dungeon map.", false, false)]
        [ConsoleCommand("dungeon.",
              "",
              AccessLevel.Player,
              command = "RevealMap",
              description = "Discovers all Rooms in the current Dungeon Floor, revealing the Map.")]
        private void RevealMap()
        {
            // Either guard returns silently, so outside a dungeon or before generation this does
            // nothing.
            if (DungeonGenerationManager.Instance == null)
            {
                return;
            }

            if (DungeonGenerationManager.Instance.RuntimeCollection == null)
            {
                return;
            }

            foreach (DungeonRoomRuntimeData dungeonRoomRuntimeData in DungeonGenerationManager.Instance.RuntimeCollection.m_liRuntimeData)
            {
                // Both the slot and the room are marked visited.
                dungeonRoomRuntimeData.m_slot.SetVisited(true);
                dungeonRoomRuntimeData.m_dungeonRoom.SetVisited(true);

                MinimapCamera.Instance.AddRoomToCameraBounds(dungeonRoomRuntimeData.m_dungeonRoom.transform);
            }
        }
        
        /// <summary>
        /// Completes every active challenge through the challenge manager, then logs.
        /// </summary>
        [QuickCheat("Dungeon", "Clear Challenges", "Clear all active challenges.", false, false)]
        [ConsoleCommand("dungeon.challenges.",
            "",
            AccessLevel.Player,
            command = "CompleteAllChallenges",
            description = "Completes all active challenges.")]
        private void CompleteAllActiveChallenges()
        {
            ChallengeManager.Instance.CompleteAllActiveChallenges();

            Debug.Log(c_strCheatLogYellowStart
                      + "Completed all challenges."
                      + c_strCheatLogColorEnd);
        }

        /// <summary>
        /// The index is passed to the challenge manager unchecked, and the success message is
        /// logged whatever the manager did with it.
        /// </summary>
        [ConsoleCommand("dungeon.challenges.",
            "",
            AccessLevel.Player,
            command = "CompleteChallengeOfIndex",
            description = "Completes the challenge of the specified index. | Specify the index of the challenge, starting at 0.")]
        private void CompleteChallengeOfIndex(int _iIndex)
        {
            ChallengeManager.Instance.CompleteChallengeOfIndex(_iIndex);
            Debug.Log(c_strCheatLogYellowStart
                      + $"Completed challenge of index {_iIndex}."
                      + c_strCheatLogColorEnd);
        }
        #endregion

        #region Hubworld
        #region Enter And Exit Dungeon

        /// <summary>
        /// Refuses while already in the dungeon, otherwise raises the static enter-dungeon event
        /// with two null arguments.
        /// </summary>
        [QuickCheat("Dungeon", "Enter Dungeon", "Enter the dungeon", false, true)]
        [ConsoleCommand("dungeon.",
            "",
            AccessLevel.Player,
            command = "EnterDungeon",
            description = "Enters the dungeon.")]
        private void EnterDungeon()
        {
            if (bInDungeon())
                return;

            // Listeners of the static event start the dungeon. If none are subscribed, nothing
            // happens.
            EnterDungeonGameEvent.s_enterDungeonEvent?.Invoke(null, null);
        }
         
        #endregion

         /// <summary>
         /// Opens the dungeon selection UI through its static event, passing 0. It refuses while in
         /// the dungeon.
         /// </summary>
         [QuickCheat("Dungeon", "Display Settings", "Opens the dungeon selection ui. Not possible while in the dungeon.", true, true)]
        [ConsoleCommand("dungeon.",
              "",
              AccessLevel.Player,
              command = "DisplaySettings",
              description = "Displays the dungeon selection UI.")]
        private void DisplaySettings()
        {
            if (bInDungeon())
                return;

            DungeonSelectionUI.s_oOpenDungeonSelectionUI?.Invoke(0);
        }

        /// <summary>
        /// Loads the teleport milestone synchronously and unlocks it in progression save data.
        /// </summary>
        [QuickCheat("Dungeon", "Unlock Teleport", "Unlocks the milestone required to teleport in the dungeon.", false, false)]
        [ConsoleCommand("dungeon.",
              "",
              AccessLevel.Player,
              command = "UnlockTeleport",
              description = "Unlocks the milestone required to teleport in the dungeon.")]
        private void UnlockTeleport()
        {
            // WaitForCompletion blocks until the asset is loaded, so the milestone can be used on
            // the next line.
            AsyncOperationHandle<ProgressionMilestoneBase_SO> loadingOp = Addressables.LoadAssetAsync<ProgressionMilestoneBase_SO>(m_teleportUnlockedMilestone);
            ProgressionMilestoneBase_SO teleportUnlockMilestone = loadingOp.WaitForCompletion();
            // The success message is logged only when the unlock call returns true.
            if (ProgressionSaveData.bUnlockProgressionMilestone(teleportUnlockMilestone))
            {
                Debug.Log(c_strCheatLogYellowStart
                          + "Unlocked the milestone required to teleport in the dungeon."
                          + c_strCheatLogColorEnd);
            }

            // The handle is released whether or not the unlock succeeded.
            Addressables.Release(loadingOp);
        }

        /// <summary>
        /// True when the game state is Dungeon. Commands that must not run in a dungeon call it
        /// with the default and get a red warning; the challenge commands pass false because being
        /// in a dungeon is what they require.
        /// </summary>
        private bool bInDungeon(bool _bShowWarning = true)
        {
            bool bIsInDungeon = GameStateManager.eGameState == GameStateManager.GameState.Dungeon;

            if (bIsInDungeon && _bShowWarning)
            {
                // The closing period is appended after the color end tag, so it prints uncoloured.
                Debug.Log(c_strCheatLogRedStart
                          + "The player is in the dungeon. Aborting "
                          + c_strCheatLogColorEnd + ".");
            }

            return bIsInDungeon;
        }
        #endregion

        /// <summary>
        /// Raises the milestone test UI's static show event. Nothing happens if no UI has
        /// subscribed.
        /// </summary>
        [ConsoleCommand("progression.",
              "",
              AccessLevel.Player,
              command = "DisplayMilestones",
              description = "Displays the progression milestone UI for unlocking and removing milestones.")]
        private void DisplayMilestoneTestUI()
        {
            ProgressionMilestoneTestUI.OnShow?.Invoke();
        }

        /// <summary>
        /// Unlocks the faction area milestones listed in the inspector GUID array once the
        /// Milestone database has loaded.
        /// </summary>
        [QuickCheat("Progression", "Unlock All Faction Areas", "Makes all faction areas accessible.", false, false)]
        [ConsoleCommand("progression.",
              "",
              AccessLevel.Player,
              command = "UnlockFactionAreas",
              description = "Unlocks the milestones required for the faction areas.")]
        private void UnlockFactionAreas()
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.Milestone, (ScriptableObjectDatabase _databaseSO) =>
            {
                UnlockMilestones(_databaseSO, m_arFactionUnlockMilestoneGuids);
            });
        }

        /// <summary>
        /// Unlocks the "ritual pieces found" milestones from their GUID array in the same way.
        /// </summary>
        [QuickCheat("Progression", "Unlock All Ritual Pieces", "Unlocks all ritual piece milestones, so that the player can place them.", false, false)]
        [ConsoleCommand("progression.",
              "",
              AccessLevel.Player,
              command = "FindAllRitualPieces",
              description = "Unlocks the ritual pieces found milestones.")]
        private void FindAllRitualPieces()
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.Milestone, (ScriptableObjectDatabase _databaseSO) =>
            {
                UnlockMilestones(_databaseSO, m_arRitualPiecesFoundMilestoneGuids);
            });
        }

        /// <summary>
        /// Unlocks the "ritual pieces placed" milestones first and the dungeon modifier milestones
        /// second, in the same database callback.
        /// </summary>
        [QuickCheat("Progression", "Unlock All Dungeon Modifier", "Unlocks all dungeon modifiers so that the player can toggle them.", false, false)]
        [ConsoleCommand("progression.",
              "",
              AccessLevel.Player,
              command = "UnlockDungeonModifier",
              description = "Unlocks the milestones required for the dungeon modifier. Automatically unlocks the ritual pieces placed milestones.")]
        private void UnlockDungeonModifier()
        {
            GameDatabaseLoader.LoadDatabase(ScriptableObjectDatabaseType.Milestone, (ScriptableObjectDatabase _databaseSO) =>
            {
                // The placed-pieces milestones are unlocked before the modifier ones inside a
                // single callback, so both sets are handled in that order.
                UnlockMilestones(_databaseSO, m_arRitualPiecesPlacedMilestoneGuids);
                UnlockMilestones(_databaseSO, m_arDungeonModifierUnlockMilestoneGuids);
            });
        }

        /// <summary>
        /// Resolves each GUID in the given database and unlocks the result as a progression
        /// milestone. An empty array unlocks nothing.
        /// </summary>
        private void UnlockMilestones(ScriptableObjectDatabase _databaseSO, string[] _arMilestoneGuids)
        {
            for (int i = 0; i < _arMilestoneGuids.Length; i++)
            {
                // GUIDs missing from the database are skipped.
                if (_databaseSO.bTryGetScriptableObject(_arMilestoneGuids[i], out ScriptableObject milestoneBase))
                {
                    ProgressionSaveData.bUnlockProgressionMilestone(milestoneBase as ProgressionMilestoneBase_SO);
                }
            }
        }
        #region Progression

        /// <summary>
        /// Raises the faction collections test UI's static open event. Nothing happens if no UI has
        /// subscribed.
        /// </summary>
        [QuickCheat("Unlockables", "Faction Collectables", "Opens the faction collectables unlock ui.", true, true)]
        [ConsoleCommand("progression.",
              "",
              AccessLevel.Player,
              command = "DisplayCollectables",
              description = "Displays the faction collectables UI for unlocking and removing collectables.")]
        private void DisplayCollectables()
        {
            FactionCollectionsTestUI.s_oOpenFactionCollectionTestUI?.Invoke();
        }

        /// <summary>
        /// Uses the milestone label array from the addressable constants, so the unlock UI can list
        /// every milestone label group.
        /// </summary>
        [QuickCheat("Unlockables", "Progression Milestones", "Opens the progression milestone unlock ui.", true, true)]
        private void ShowProgressionMilestones()
        {
            GenericUnlockUI.Instance.SetAssetLabel(GameConstants.GameConstants.Instance.AddressableConstants.ArMilestoneLabels);
            GenericUnlockUI.OnShow?.Invoke();
        }

        /// <summary>
        /// Forwards to the stat tracking listener's max-all-pursuits cheat.
        /// </summary>
        [QuickCheat("Progression", "Max All Pursuits", "Maximizes all pursuits. The player can get the rewards when he talks to the faction leaders.", false, false)]
        [ConsoleCommand("progression.",
              "",
              AccessLevel.Player,
              command = "MaxAllPursuits",
              description = "Adds 99999 points to all Gameplay Pursuits, unlocking all Character Customization Pieces.")]
        private void MaxAllPursuits()
        {
            StatTrackingEventListener.Instance.CheatMaxAllPursuits();
        }

        /// <summary>
        /// Works only on the CharacterCustomization database when it is already loaded; it does not
        /// trigger a load. Entries that cannot be unlocked are filtered out, and the unlocked set
        /// is saved once at the end.
        /// </summary>
        [QuickCheat("Progression", "Unlock All Customiz. Pieces",
            "Unlocks all available customization pieces. Includes promo code customization pieces. Does not include dev-only.", false, false)]
        [ConsoleCommand("progression.",
              "",
              AccessLevel.Player,
              command = "UnlockAllCustomizationPieces",
              description = "Unlocks all Character Customization Pieces.")]
        private void UnlockAllCustomizationPieces()
        {
            // GetLoadedDatabase returns null when the database is not loaded, which leads to the
            // error branch instead of a load.
            ScriptableObjectDatabase database = GameDatabaseLoader.GetLoadedDatabase(ScriptableObjectDatabaseType.CharacterCustomization);

            if (database != null)
            {
                foreach (ScriptableObjectDatabase.SOCacheEntry entry in database.CachedReferences)
                {
                    // Null entries and entries without a GUID are skipped, because the GUID is
                    // what gets unlocked.
                    if(entry == null || string.IsNullOrEmpty(entry.strGuid))
                        continue;
                    
                    var variant = entry.ScriptableObject as CharacterCustomizationItemVariant_SO;
                    if(variant == null)
                        continue;
                    
                    // DevReward pieces and Default pieces are excluded. Every other variant type
                    // is unlocked by GUID.
                    if(variant.eType == CustomizationPieceType.DevReward || variant.eType == CustomizationPieceType.Default)
                        continue;

                    ProgressionSaveData.UnlockNonDefaultCustomizationPiece(entry.strGuid);
                }
                
                // A single save after the loop writes all unlocked pieces at once.
                ProgressionSaveData.SaveUnlockedCustomizationPieces();
            }
            else
            {
                Debug.LogError("CharacterCustomization Database is not loaded!");
            }
        }

        /// <summary>
        /// Like the other Unlockables cheats, these set the GenericUnlockUI label before raising
        /// OnShow.
        /// </summary>
        [QuickCheat("Unlockables", "Schoolmates", "Opens the schoolmate unlock ui.", true, true)]
        private void DisplayLostSchoolmates()
        {
            GenericUnlockUI.Instance.SetAssetLabel(GameConstants.GameConstants.Instance.AddressableConstants.LostSchoolmatesLabel);
            GenericUnlockUI.OnShow?.Invoke();
        }

        [QuickCheat("Unlockables", "StatMods", "Opens the stat mod unlock ui.", true, true)]
        private void DisplayStatMods()
        {
            GenericUnlockUI.Instance.SetAssetLabel(GameConstants.GameConstants.Instance.AddressableConstants.StatmodsLabel);
            GenericUnlockUI.OnShow?.Invoke();
        }

        /// <summary>
        /// All of the work is delegated to the serialized SkipStoryAct1Cheat_SO, which must be
        /// assigned in the inspector.
        /// </summary>
        [QuickCheat("Progression", "Skip Story Act 1", "Unlocks all Milestones and Spells that would normally be unlocked during Story Act 1. Only available in Hub during Game Intro!", false, true)]
        [ConsoleCommand("progression.",
              "",
              AccessLevel.Player,
              command = "SkipStoryAct1",
              description = "Unlocks all Milestones and Spells that would normally be unlocked during Story Act 1. Only available in Hub during Game Intro!")]
        private void SkipStoryAct1()
        {
            m_skipStoryAct1CheatSO.Activate();
        }
        #endregion
        #endregion
    }
}
