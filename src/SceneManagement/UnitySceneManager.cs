/*
 * Switches scenes through Addressables. A switch sets the game state to Loading, optionally
 * destroys the active players, starts unloading the loaded scenes and requests the new one. When
 * that load completes, the new scene becomes active, an optional memory snapshot is taken, and the
 * state becomes HUB or Other before the caller's callback runs. The persistent scene list and the
 * snapshot flag are static, so they outlive scene switches and are shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ELLEDEX.Entities;
using ELLEDEX.GameState;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Profiling.Memory.Experimental;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;
using WelroRix.Singletons;
using WelroRix.Unity;

namespace ELLEDEX.SceneManagement
{
    public class UnitySceneManager : MonoBehaviourSingleton<UnitySceneManager>
    {
        [SerializeField]
        private AssetReferenceSceneAsset m_hubScene;
        [SerializeField]
        private AssetReferenceSceneAsset m_levelChoiceScene;

        public static bool bAutoMemorySnapShotEnabled;

        /// <summary>
        /// Each scene is held once, since AddPersistentScene skips duplicates.
        /// </summary>
        private static readonly List<Scene> s_liPersistentScenes = new List<Scene>();

        private void Awake()
        {
            CreateInstance();
        }

        public static void AddPersistentScene(Scene _scene)
        {
            if (!s_liPersistentScenes.Contains(_scene))
                s_liPersistentScenes.Add(_scene);
        }

        public static void RemovePersistentScene(Scene _scene)
        {
            s_liPersistentScenes.Remove(_scene);
        }

        public void LoadLevelChoiceScene()
        {
            UnloadAllThenLoadScene(true, m_levelChoiceScene);
        }

        /// <summary>
        /// Unloads every loaded scene (except the persistent ones when asked), then loads the given
        /// one. The game state leaves Loading once it is loaded.
        /// </summary>
        public void UnloadAllThenLoadScene(bool _bKeepPersistent, AssetReferenceSceneAsset _sceneAsset, Action _onLoaded = null, bool _bDestroyPlayer = false)
        {
            // Set first, so the state reads Loading through the whole unload and load.
            GameStateManager.SetGameState(GameStateManager.GameState.Loading);

            // Player entities that survived the load trigger would otherwise outlive the unload.
            if (_bDestroyPlayer)
            {
                // Iterates a copy, so the loop holds even if destroying a player removes it from
                // liActivePlayerEntities.
                foreach (Entity player in EntityManager.Instance.liActivePlayerEntities.ToList())
                    player.DestroyEntity(new EntityDestroyData(EntityDestroyData.DestroyReason.Cheating));
            }

            for (int i = SceneManager.sceneCount - 1; i >= 0; i--)
            {
                Scene scene = SceneManager.GetSceneAt(i);
                if (!_bKeepPersistent || !s_liPersistentScenes.Contains(scene))
                    SceneManager.UnloadSceneAsync(scene);
            }

            // The unloads above are started, not awaited, before this load begins; _sceneAsset is
            // carried to OnSceneLoaded for the hub check.
            Addressables.LoadSceneAsync(_sceneAsset).Completed += (AsyncOperationHandle<Scene> _handle) => OnSceneLoaded(_handle.Result, _sceneAsset, _onLoaded);
        }

        private void OnSceneLoaded(Scene _scene, AssetReferenceSceneAsset _sceneAsset, Action _onLoaded)
        {
            SceneManager.SetActiveScene(_scene);
            Debug.Log($"Loaded scene {_scene.name}.");

            if (bAutoMemorySnapShotEnabled)
            {
                // Ticks keep names distinct, e.g. MemorySnapshot_Hub_<ticks>.snap, so repeated
                // loads of one scene don't overwrite a snapshot.
                string strPath = Path.Combine(Application.persistentDataPath, $"MemorySnapshot_{_scene.name}_{DateTime.Now.Ticks}.snap");
                MemoryProfiler.TakeSnapshot(strPath, (string _strPath, bool _bSuccess) => Debug.Log($"Memory snapshot {(_bSuccess ? "written to" : "failed for")} {_strPath}."));
            }

            // Compares runtime keys, so a different reference to the hub asset still counts as the
            // hub; with no hub set, every scene gives Other.
            bool bIsHub = m_hubScene != null && Equals(_sceneAsset.RuntimeKey, m_hubScene.RuntimeKey);
            GameStateManager.SetGameState(bIsHub ? GameStateManager.GameState.HUB : GameStateManager.GameState.Other);
            _onLoaded?.Invoke();
        }
    }
}
