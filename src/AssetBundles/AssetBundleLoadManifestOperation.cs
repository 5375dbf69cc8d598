/*
 * Loads the bundle manifest and, once its request is done, publishes it to
 * AssetBundleManager.AssetBundleManifestObject.
 */
using UnityEngine;

namespace AssetBundles
{
    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
    {
        public AssetBundleLoadManifestOperation(string bundleName, string assetName, System.Type type)
            : base(bundleName, assetName, type)
        {
        }

        public override bool Update()
        {
            base.Update();

            if (m_Request != null && m_Request.isDone)
            {
                AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
                // Returning false ends updating; until the request exists and finishes, returning
                // true keeps the operation polled.
                return false;
            }
            else
                return true;
        }
    }
}
