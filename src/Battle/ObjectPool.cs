/*
 * Reuses GameObjects per prefab: each prefab maps to the ObjectPoolItems made from it. GetInstance
 * returns the first item not marked active, or instantiates a new one and adds ObjectPoolItem if
 * the prefab lacks it. In both cases the item is marked active and its Active event fires. An
 * object becomes reusable again only after ReturnToPoolItem clears its flag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Battle
{
    public class ObjectPool : MonoBehaviour
    {
        public static ObjectPool Instance;

        private Dictionary<GameObject, List<ObjectPoolItem>> objects = new Dictionary<GameObject,List<ObjectPoolItem>>();

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }

        public GameObject GetInstance(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            // Position and rotation are set after OnActive, so Active listeners still see the
            // previous transform.
            var instance = GetInstance(prefab);
            instance.transform.position = position;
            instance.transform.rotation = rotation;
            return instance;
        }

        public GameObject GetInstance(GameObject prefab)
        {
            return GetInstance(prefab, null);
        }

        public GameObject GetInstance(GameObject prefab, Transform parent)
        {
            if (!objects.ContainsKey(prefab))
            {
                objects[prefab] = new List<ObjectPoolItem>();
            }

            var list = objects[prefab];
            // A reused item keeps its existing parent; the parent argument only applies when a new
            // instance is created.
            var item = list.Find(f => !f.IsActive);

            if (item == null)
            {
                GameObject instance;
                if (parent != null)
                {
                    instance = Instantiate(prefab, parent);
                }
                else
                {
                    instance = Instantiate(prefab);
                }
                var poolItem = instance.GetComponent<ObjectPoolItem>();
                if (poolItem == null)
                {
                    poolItem = instance.AddComponent<ObjectPoolItem>();
                }
                poolItem.OnActive();

                objects[prefab].Add(poolItem);
                return instance;
            }
            else
            {
                item.OnActive();
                return item.gameObject;
            }
        }
    }
}
