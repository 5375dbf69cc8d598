/*
 * Boss intro scene. It shows the static BossName, activates the BossObjs entry at BossIndex (which
 * must be set within range before this starts), and unloads the BossEntry_mv scene after 3.5
 * seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace Battle
{
    public class BossEntry : MonoBehaviour
    {
        public static string BossName;
        public static int BossIndex;
        public TextMesh BossNameText;
        public GameObject[] BossObjs;

        void Start()
        {
            BossNameText.text = BossName;
            BossObjs[BossIndex].SetActive(true);
            StartCoroutine("CloseSceneCoroutine");
        }

        IEnumerator CloseSceneCoroutine()
        {
            yield return new WaitForSeconds(3.5f);
            yield return SceneManager.UnloadSceneAsync("BossEntry_mv");
        }
    }
}
