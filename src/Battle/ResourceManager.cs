/*
 * A lazily created singleton that caches prefabs loaded from Resources by path and sprites from
 * CommonScript.GetSprite by path and name, so repeated requests skip loading. Release empties both
 * caches.
 */
using UnityEngine;
using Common;
using System.Collections.Generic;

namespace Battle {
    /// <summary>
    /// Resourcesフォルダに格納されたリソースをキャッシュで管理するクラス
    /// </summary>
    public class ResourceManager {
        private Dictionary<string, GameObject> gameObjects = new Dictionary<string, GameObject>();
        private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        private static ResourceManager instance;
        public static ResourceManager Instance {
            get {
                if (instance == null) {
                    instance = new ResourceManager();
                }
                return instance;
            }
        }

        public GameObject GetGameObject(string path) {
            if (gameObjects.ContainsKey(path)) {
                return gameObjects[path];
            }
            GameObject obj = Resources.Load<GameObject>(path);
            // The result is cached even when the load returns null, so a missing path is not
            // loaded again until Release.
            gameObjects.Add(path, obj);

            return obj;
        }

        public Sprite GetSprite(string path, string name) {
            // The sprite key joins path and name with a slash; "UI/Icons" and "star" give
            // "UI/Icons/star".
            var key = path + "/" + name;
            if (sprites.ContainsKey(key)) {
                return sprites[key];
            }

            var sprite = CommonScript.GetSprite(path, name);
            sprites.Add(key, sprite);

            return sprite;
        }

        public void Release() {
            gameObjects.Clear();
            sprites.Clear();
        }
    }
}
