using System.Collections;
using UnityEngine;
using AssetBundles;

namespace Common
{
    /// <summary>
    /// Downloads the asset bundles from the asset server (the game server's domain, under
    /// "bundles/") and hands out their assets. One instance lives across scenes, like
    /// SceneloadManager.
    /// </summary>
    public class AssetManager : MonoBehaviour
    {
        const string BundleFolder = "bundles/";
        /// <summary>
        /// The manifest bundle is named after the server's bundle folder, and holds one asset that
        /// lists every bundle.
        /// </summary>
        const string ManifestBundleName = "bundles";
        const string ManifestAssetName = "AssetBundleManifest";

        protected static AssetManager _instance = null;

        public static AssetManager instance
        {
            get
            {
                if (_instance == null)
                {
                    // Returns null after logging when no instance exists.
                    _instance = (AssetManager)FindObjectOfType(typeof(AssetManager));
                    if (_instance == null)
                    {
                        Debug.LogError("AssetManager Instance Error");
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// True once the manifest has loaded.
        /// </summary>
        public bool isReady { get; private set; }

        private void Awake()
        {
            // A copy in a scene loaded again destroys itself, so the first instance survives.
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Downloads the manifest bundle and reads the manifest through
        /// AssetBundleLoadManifestOperation. isReady stays false when the download fails.
        /// </summary>
        public IEnumerator LoadManifest()
        {
            if (!IsBundleLoaded(ManifestBundleName))
            {
                yield return Download(ManifestBundleName);
                if (!IsBundleLoaded(ManifestBundleName))
                {
                    yield break;
                }
            }
            AssetBundleLoadManifestOperation operation = new AssetBundleLoadManifestOperation(ManifestBundleName, ManifestAssetName, typeof(AssetBundleManifest));
            while (operation.Update())
            {
                yield return null;
            }
            isReady = AssetBundleManager.AssetBundleManifestObject != null;
        }

        /// <summary>
        /// Downloads one bundle named in the manifest, unless it is already loaded. IsBundleLoaded
        /// tells afterwards whether it succeeded.
        /// </summary>
        public IEnumerator LoadBundle(string bundleName)
        {
            if (System.Array.IndexOf(AssetBundleManager.AssetBundleManifestObject.GetAllAssetBundles(), bundleName) < 0)
            {
                Debug.LogError(bundleName + " is not in the manifest");
                yield break;
            }
            if (!IsBundleLoaded(bundleName))
            {
                yield return Download(bundleName);
            }
        }

        public bool IsBundleLoaded(string bundleName)
        {
            return AssetBundleManager.LoadedAssetBundles.ContainsKey(bundleName);
        }

        /// <summary>
        /// The asset's type follows its extension: ".png" a Sprite, ".mp3" an AudioClip, ".txt",
        /// ".csv" and ".json" a TextAsset, and a name without one (a model id) a GameObject.
        /// Returns null when the bundle is not loaded.
        /// </summary>
        public Object GetAssetFromBundle(string bundleName, string assetName)
        {
            LoadedAssetBundle loaded;
            if (!AssetBundleManager.LoadedAssetBundles.TryGetValue(bundleName, out loaded))
            {
                Debug.LogError(bundleName + " is not loaded");
                return null;
            }
            System.Type type;
            switch (System.IO.Path.GetExtension(assetName))
            {
                case ".png":
                    type = typeof(Sprite);
                    break;
                case ".mp3":
                    type = typeof(AudioClip);
                    break;
                case ".txt":
                case ".csv":
                case ".json":
                    type = typeof(TextAsset);
                    break;
                default:
                    type = typeof(GameObject);
                    break;
            }
            return loaded.m_AssetBundle.LoadAsset(assetName, type);
        }

        IEnumerator Download(string bundleName)
        {
            WWW www = new WWW(SaveDataManager.AccessURLDomain + BundleFolder + bundleName);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(bundleName + " : " + www.error);
                yield break;
            }
            AssetBundle bundle = AssetBundle.LoadFromMemory(www.bytes);
            if (bundle != null)
            {
                AssetBundleManager.LoadedAssetBundles.Add(bundleName, new LoadedAssetBundle(bundle));
            }
        }
    }
}
