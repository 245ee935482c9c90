/*
 * Builds and runs a dungeon floor from one DungeonFloorData_SO asset. On the enter-dungeon event
 * it switches the game state, rebuilds the room objects and their runtime records, copies the
 * first combat and exploration tasks, and reloads the first encounter scene; only then is
 * DungeonFloorEnteredEvent raised. Room clearing and stepping to the next encounter scene check
 * the dungeon state, so they do nothing outside a dungeon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELLEDEX.Entities;
using ELLEDEX.GameState;
using ELLEDEX.TaskSystem;
using ELLEDEX.World;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;
using WelroRix.Maths;
using WelroRix.Singletons;
using WelroRix.Unity.EventManager;

namespace ELLEDEX.DungeonSystem.DungeonGeneration
{
    public class DungeonGenerationManager : MonoBehaviourSingleton<DungeonGenerationManager>
    {
        /// <summary>
        /// Distance on the x axis between neighbouring room objects: room 0 sits at x 0 and room 2
        /// at x 60.
        /// </summary>
        private const float c_fRoomSpacing = 30f;

        [SerializeField]
        private DungeonFloorData_SO m_floorData;

        private TaskBase_SO m_currentCombatChallenge;
        private TaskBase_SO m_currentExplorationChallenge;
        private GameObject m_floorRoot;
        private Scene m_encounterScene;
        private int m_iEncounterSceneIndex;

        public DungeonFloorData_SO FloorData => m_floorData;
        public DungeonRoomRuntimeData CurrentRoomRuntimeData { get; private set; }
        public DungeonRoomRuntimeCollection RuntimeCollection { get; private set; }

        private static bool bInDungeon => GameStateManager.eGameState == GameStateManager.GameState.Dungeon;

        private void Awake()
        {
            CreateInstance();
            // Subscribed for the manager's lifetime; OnDestroy unsubscribes so the static event
            // keeps no destroyed manager.
            EnterDungeonGameEvent.s_enterDungeonEvent += OnEnterDungeon;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            EnterDungeonGameEvent.s_enterDungeonEvent -= OnEnterDungeon;
        }

        private void OnEnterDungeon(GameObject _activator, Action _onFinished)
        {
            // The state is set first, so LoadNextEncounterScene and ClearCurrentDungeonRoom pass
            // their dungeon check once the floor exists.
            GameStateManager.SetGameState(GameStateManager.GameState.Dungeon);
            GenerateFloor();
            // Raised after generation, so listeners already see the new RuntimeCollection and
            // start room. _onFinished runs right after, before the encounter scene has finished
            // loading.
            UnityEventManager<DungeonEvent>.Instance.TriggerEvent(new DungeonFloorEnteredEvent());
            _onFinished?.Invoke();
        }

        private void GenerateFloor()
        {
            // Re-entering replaces the previous floor; Unity's Destroy removes the old root at the
            // end of the frame.
            if (m_floorRoot != null)
                Destroy(m_floorRoot);

            m_floorRoot = new GameObject(m_floorData.name);
            m_floorRoot.transform.SetParent(transform);
            RuntimeCollection = new DungeonRoomRuntimeCollection();
            for (int i = 0; i < m_floorData.liRooms.Count; i++)
            {
                GameObject roomObject = new GameObject(m_floorData.liRooms[i].name);
                roomObject.transform.SetParent(m_floorRoot.transform);
                roomObject.transform.position = new Vector3(i * c_fRoomSpacing, 0f, 0f);
                RuntimeCollection.m_liRuntimeData.Add(new DungeonRoomRuntimeData
                {
                    m_slot = new DungeonRoomSlot(),
                    m_dungeonRoom = roomObject.AddComponent<DungeonRoom>(),
                    m_roomData = m_floorData.liRooms[i]
                });
            }

            // Room 0 is the start room and is marked visited on both its slot and its component;
            // an empty liRooms throws here.
            CurrentRoomRuntimeData = RuntimeCollection.m_liRuntimeData[0];
            CurrentRoomRuntimeData.m_slot.SetVisited(true);
            CurrentRoomRuntimeData.m_dungeonRoom.SetVisited(true);
            Debug.Log($"Generated dungeon floor {m_floorData.name} with {m_floorData.liRooms.Count} rooms.");

            // Always the first task of each pool, so both pools need at least one entry.
            SetCombatChallenge(m_floorData.CombatChallenges.ChallengePool.liFloorChallenges[0].Task);
            SetExplorationChallenge(m_floorData.ExplorationChallenges.ChallengePool.liFloorChallenges[0].Task);

            // Resets to the first encounter scene, unloading whichever one the last floor left
            // loaded.
            UnloadEncounterScene();
            m_iEncounterSceneIndex = 0;
            LoadEncounterScene();
        }

        public TaskBase_SO GetCurrentCombatChallengeInstance()
        {
            return m_currentCombatChallenge;
        }

        public TaskBase_SO GetCurrentExplorationChallengeInstance()
        {
            return m_currentExplorationChallenge;
        }

        public void SetCombatChallenge(TaskBase_SO _challenge)
        {
            // The held task is an Instantiate copy, so changes made to it never reach the pool's
            // asset; the previous copy is destroyed first.
            Destroy(m_currentCombatChallenge);
            m_currentCombatChallenge = Instantiate(_challenge);
            Debug.Log($"Combat challenge is now {_challenge.name}.");
        }

        public void SetExplorationChallenge(TaskBase_SO _challenge)
        {
            Destroy(m_currentExplorationChallenge);
            m_currentExplorationChallenge = Instantiate(_challenge);
            Debug.Log($"Exploration challenge is now {_challenge.name}.");
        }

        /// <summary>
        /// Destroys the live entities that are not players: only the hostile ones when asked.
        /// </summary>
        public void ClearCurrentDungeonRoom(bool _bOnlyHostile)
        {
            if (!bInDungeon)
                return;

            // Except drops the players and also any duplicates; with _bOnlyHostile false, every
            // other entity is taken. ToList fixes the selection before any entity is destroyed, so
            // changes to liActiveEntities during destruction cannot upset the loop.
            List<Entity> liEntities = EntityManager.Instance.liActiveEntities
                .Except(EntityManager.Instance.liActivePlayerEntities)
                .Where(x => !_bOnlyHostile || x.bIsHostile)
                .ToList();
            foreach (Entity entity in liEntities)
                entity.DestroyEntity(new EntityDestroyData(EntityDestroyData.DestroyReason.Cheating));

            Debug.Log($"Destroyed {liEntities.Count} entities in room {CurrentRoomRuntimeData.m_roomData.name}.");
        }

        public void LoadNextEncounterScene()
        {
            if (!bInDungeon)
                return;

            // Unloading comes first, so once the earlier load has finished only one encounter
            // scene is loaded at a time.
            UnloadEncounterScene();
            MathHelper.ModifyZeroBasedIndex(ref m_iEncounterSceneIndex, 1, m_floorData.liEncounterScenes.Count);
            LoadEncounterScene();
        }

        private void UnloadEncounterScene()
        {
            // A default Scene is not loaded, so a call made before any encounter load completes
            // unloads nothing.
            if (m_encounterScene.isLoaded)
                SceneManager.UnloadSceneAsync(m_encounterScene);
        }

        private void LoadEncounterScene()
        {
            // The load is asynchronous, and m_encounterScene is updated only when Completed fires.
            Addressables.LoadSceneAsync(m_floorData.liEncounterScenes[m_iEncounterSceneIndex]).Completed += (AsyncOperationHandle<Scene> _handle) =>
            {
                m_encounterScene = _handle.Result;
                Debug.Log($"Loaded encounter scene {m_encounterScene.name}.");
            };
        }
    }
}
