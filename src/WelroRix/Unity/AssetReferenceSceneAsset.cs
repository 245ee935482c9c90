/*
 * Addressables reference for scene assets, built from a guid string.
 */
using UnityEngine.AddressableAssets;

namespace WelroRix.Unity
{
    public class AssetReferenceSceneAsset : AssetReference
    {
        public AssetReferenceSceneAsset(string _strGuid) : base(_strGuid)
        {
        }
    }
}
