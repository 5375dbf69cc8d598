/*
 * Stands in for a load that has already finished. It wraps a given object, reports done at once
 * and needs no further updates.
 */
using UnityEngine;

namespace AssetBundles
{
    public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
    {
        Object m_SimulatedObject;

        public AssetBundleLoadAssetOperationSimulation(Object simulatedObject)
        {
            m_SimulatedObject = simulatedObject;
        }

        public override T GetAsset<T>()
        {
            // Because this uses as, asking for a type the object is not returns null.
            return m_SimulatedObject as T;
        }

        // Returns true if more Update calls are required.
        public override bool Update()
        {
            return false;
        }

        public override bool IsDone()
        {
            return true;
        }
    }
}
