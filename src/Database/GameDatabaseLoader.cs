/*
 * Loads database assets through Addressables and keeps one handle per database type, so every
 * request for a type shares a single load. LoadDatabase starts or joins that load,
 * GetLoadedDatabase reads its result, and UnloadAllDatabases releases every handle and forgets
 * them.
 */
using System;
using System.Collections.Generic;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace ELLEDEX.Database
{
    public static class GameDatabaseLoader
    {
        private const string c_strDatabaseKeyPrefix = "Database_";

        private static readonly Dictionary<ScriptableObjectDatabaseType, AsyncOperationHandle<ScriptableObjectDatabase>> s_dictLoadingOps =
            new Dictionary<ScriptableObjectDatabaseType, AsyncOperationHandle<ScriptableObjectDatabase>>();

        public static void LoadDatabase(ScriptableObjectDatabaseType _eType, Action<ScriptableObjectDatabase> _onLoaded)
        {
            if (!s_dictLoadingOps.TryGetValue(_eType, out AsyncOperationHandle<ScriptableObjectDatabase> loadingOp))
            {
                // The key is the prefix followed by the enum value's name, since string
                // concatenation formats an enum by name.
                loadingOp = Addressables.LoadAssetAsync<ScriptableObjectDatabase>(c_strDatabaseKeyPrefix + _eType);
                s_dictLoadingOps.Add(_eType, loadingOp);
            }

            // Addressables calls a handler added to an already completed handle right away, so
            // later callers still get the cached result.
            loadingOp.Completed += (AsyncOperationHandle<ScriptableObjectDatabase> _loadingOp) => _onLoaded(_loadingOp.Result);
        }

        public static ScriptableObjectDatabase GetLoadedDatabase(ScriptableObjectDatabaseType _eType)
        {
            return s_dictLoadingOps.TryGetValue(_eType, out AsyncOperationHandle<ScriptableObjectDatabase> loadingOp) ? loadingOp.Result : null;
        }

        public static void UnloadAllDatabases()
        {
            foreach (AsyncOperationHandle<ScriptableObjectDatabase> loadingOp in s_dictLoadingOps.Values)
                Addressables.Release(loadingOp);

            // Clearing after the release makes a later LoadDatabase start a new load instead of
            // reusing a released handle.
            s_dictLoadingOps.Clear();
        }
    }
}
