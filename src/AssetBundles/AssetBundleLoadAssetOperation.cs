using UnityEngine;

namespace AssetBundles
{
    // Base class for all asset operations returned by AssetBundleManager.LoadAssetAsync<T>().
    // Provides common functionallity for all asset opertion classes.
    public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        /// <summary>
        /// The caller chooses the asset type, which is limited to UnityEngine.Object subclasses.
        /// </summary>
        public abstract T GetAsset<T>() where T : Object;
    }
}
