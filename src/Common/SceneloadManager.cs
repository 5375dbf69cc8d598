/*
 * Switches scenes with a loading overlay. One tagged object persists across scene loads. A scene
 * change first stores the active scene's name in the save data and writes it, then puts a loading
 * prefab under the first Canvas-tagged object, and removes it after the async load finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Common
{
    public class SceneloadManager : MonoBehaviour
    {
        protected static SceneloadManager instance = null;

        public static SceneloadManager Instance
        {
            get
            {
                // This lazily finds an existing manager in the scene. Awake never sets this field,
                // and the getter returns null after logging if none exists.
                if (instance == null)
                {
                    instance = (SceneloadManager)FindObjectOfType(typeof(SceneloadManager));
                    if (instance == null)
                    {
                        Debug.LogError("SceneloadManager Instance Error");
                    }
                }
                return instance;
            }
        }

        private void Awake()
        {
            GameObject[] obj = GameObject.FindGameObjectsWithTag("SceneloadManager");
            // The count includes this object, so any later duplicate destroys itself.
            if (obj.Length > 1)
            {
                Destroy(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        public void SceneChange(string SceneName)
        {
            SaveDataManager.USD.PrevScene = SceneManager.GetActiveScene().name;
            SaveDataManager.WriteUserSaveData();
            // Index 0 throws if no object is tagged "Canvas".
            GameObject Canvas = GameObject.FindGameObjectsWithTag("Canvas")[0];
            GameObject Loading = Instantiate(Resources.Load("Prefabs/Common/Loading") as GameObject, Canvas.transform);
            StartCoroutine(LoadScene(SceneName, Loading));
        }

        public IEnumerator LoadScene(string SceneName, GameObject Loading)
        {
            AsyncOperation op = SceneManager.LoadSceneAsync(SceneName);
            // This polls once per frame until loading completes.
            while (!op.isDone)
            {
                yield return null;
            }
            Destroy(Loading);
        }
    }
}
