// Stand-in for Unity Addressables: a catalog of assets by key and label that the host fills; every load finishes at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    public class AssetReference
    {
        public AssetReference(string _strGuid)
        {
            RuntimeKey = _strGuid;
        }

        public object RuntimeKey { get; }
    }

    public class AssetReferenceT<T> : AssetReference
    {
        public AssetReferenceT(string _strGuid) : base(_strGuid)
        {
        }
    }

    public static class Addressables
    {
        public enum MergeMode
        {
            None,
            UseFirst,
            Union,
            Intersection
        }

        private static readonly Dictionary<string, (object asset, string[] arLabels)> s_dictCatalog = new Dictionary<string, (object, string[])>();

        /// <summary>
        /// The stand-in's catalog: Unity's build would fill it from the asset files. A scene is registered with a null asset.
        /// </summary>
        public static void RegisterAsset(string _strKey, object _asset, params string[] _arLabels)
        {
            s_dictCatalog[_strKey] = (_asset, _arLabels);
        }

        public static AsyncOperationHandle<T> LoadAssetAsync<T>(object _key)
        {
            string strKey = strGetKey(_key);
            if (strKey != null && s_dictCatalog.TryGetValue(strKey, out (object asset, string[]) entry) && entry.asset is T result)
                return Completed(result);
            return Invalid<T>(strKey, typeof(T));
        }

        public static AsyncOperationHandle<IList<T>> LoadAssetsAsync<T>(IEnumerable _keys, Action<T> _callback, MergeMode _eMode)
        {
            List<string> liLabels = _keys.Cast<object>().Select(strGetKey).ToList();
            Func<string[], bool> bMatches = _eMode switch
            {
                MergeMode.Union => x => x.Intersect(liLabels).Any(),
                MergeMode.Intersection => x => liLabels.All(x.Contains),
                _ => x => x.Contains(liLabels.FirstOrDefault())
            };
            List<T> liResult = s_dictCatalog.Values.Where(x => bMatches(x.arLabels)).Select(x => x.asset).OfType<T>().ToList();
            // With no match this stub logs and returns a default handle, whereas real Addressables
            // returns a handle whose operation failed with an InvalidKeyException.
            if (liResult.Count == 0)
                return Invalid<IList<T>>(string.Join(", ", liLabels), typeof(T));
            // Callbacks therefore run before this call returns, whereas real Addressables delivers
            // them when its asynchronous load finishes.
            liResult.ForEach(x => _callback?.Invoke(x));
            return Completed<IList<T>>(liResult);
        }

        public static AsyncOperationHandle<Scene> LoadSceneAsync(object _key)
        {
            string strKey = strGetKey(_key);
            if (strKey == null || !s_dictCatalog.ContainsKey(strKey))
                return Invalid<Scene>(strKey, typeof(Scene));
            // No scene content is loaded: the stub returns a new empty scene named after the key,
            // where Unity loads the scene asset.
            return Completed(SceneManager.CreateScene(strKey));
        }

        public static void Release<T>(AsyncOperationHandle<T> _handle)
        {
            if (_handle.m_operation != null)
                _handle.m_operation.m_bReleased = true;
        }

        private static string strGetKey(object _key)
        {
            return (_key is AssetReference reference ? reference.RuntimeKey : _key)?.ToString();
        }

        private static AsyncOperationHandle<T> Completed<T>(T _result)
        {
            return new AsyncOperationHandle<T> { m_operation = new AsyncOperation<T> { m_result = _result } };
        }

        private static AsyncOperationHandle<T> Invalid<T>(string _strKey, Type _type)
        {
            Debug.LogError($"InvalidKeyException: No Location found for Key={_strKey}, Type={_type.Name}");
            return default;
        }
    }
}
