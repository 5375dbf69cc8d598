using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// The manifest and the bundles loaded so far, by bundle name. Common.AssetManager fills it.
    /// </summary>
    public class AssetBundleManager
    {
        static Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();

        // Set by AssetBundleLoadManifestOperation when the manifest has loaded.
        public static AssetBundleManifest AssetBundleManifestObject { get; set; }

        public static Dictionary<string, LoadedAssetBundle> LoadedAssetBundles
        {
            get
            {
                return m_LoadedAssetBundles;
            }
        }
    }
}
