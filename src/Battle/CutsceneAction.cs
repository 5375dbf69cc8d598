/*
 * Runs a cutscene scene on top of the battle. It pauses, loads the scene additively, makes it
 * active, and stays unfinished until a scene unload event resumes play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Battle
{
    public class CutsceneAction : Action
    {
        private string sceneName;
        private GameObject battleUiCanvasObj;

        public override void SetParams(string[] param)
        {
            sceneName = param[0];
        }

        public override void DoAction()
        {
            StartCoroutine(AddScene());
        }

        private IEnumerator AddScene()
        {
            Pauser.Pause();

            SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
            Scene scene = SceneManager.GetSceneByName(sceneName);
            // Waits frame by frame until loading completes, because SetActiveScene needs a loaded
            // scene.
            while (scene.isLoaded == false)
            {
                yield return null;
            }
            SceneManager.SetActiveScene(scene);

            // Subscribed only after loading, so earlier unloads are not counted. The handler
            // unsubscribes itself on its first call.
            SceneManager.sceneUnloaded += SceneManager_sceneUnloaded;
        }

        private void SceneManager_sceneUnloaded(Scene arg0)
        {
            Pauser.Resume();
            SceneManager.sceneUnloaded -= SceneManager_sceneUnloaded;
            IsFinished = true;
        }
    }
}
