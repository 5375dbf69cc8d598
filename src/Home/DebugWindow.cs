/*
 * Debug window whose toggles write static flags that persist across scene loads for the life of
 * the process. Its buttons open or close the window and load the Sortie or Battle scene. Start
 * copies the statics into the toggles, so each opening shows the current values.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace Home
{
    /// <summary>
    /// デバッグウインドウ
    /// </summary>
    public class DebugWindow : MonoBehaviour
    {
        /// <summary>
        /// すべてのステージを解放するかどうかのトグル
        /// </summary>
        public Toggle StageReleaseToggle;

        /// <summary>
        /// 必殺技攻撃を使用するかどうかのトグル
        /// </summary>
        public Toggle UseDeathblowToggle;

        /// <summary>
        /// ストーリーテストを行うかどうかのトグル
        /// </summary>
        public Toggle StoryTestToggle;

        /// <summary>
        /// 必殺技攻撃を使用するかどうか
        /// </summary>
        public static bool UseDeathblow;

        /// <summary>
        /// ストーリーテストをするかどうか
        /// </summary>
        public static bool IsStoryTest;

        /// <summary>
        /// すべてのステージを解放するかどうか
        /// </summary>
        public static bool IsReleasedAllStages = false;

        void Start()
        {
            // Assigning isOn raises onValueChanged when the value differs; a handler bound to the
            // setters below would only store the same value back.
            StageReleaseToggle.isOn = IsReleasedAllStages;
            UseDeathblowToggle.isOn = UseDeathblow;
            StoryTestToggle.isOn = IsStoryTest;
        }

        public void SetIsReleasedAllStages(bool val)
        {
            IsReleasedAllStages = val;
        }

        public void SetUseDeathblow(bool val)
        {
            UseDeathblow = val;
        }

        public void SetIsStoryTest(bool val)
        {
            IsStoryTest = val;
        }

        public void OpenDebugWindow()
        {
            gameObject.SetActive(true);
        }

        public void CloseDebugWindow()
        {
            gameObject.SetActive(false);
        }

        public void OnClickSortie()
        {
            SceneloadManager.Instance.SceneChange("Sortie");
        }

        /// <summary>
        /// Routes an animation-finished event straight to loading the Battle scene.
        /// </summary>
        public void OnFinishedAnimation()
        {
            LoadBattleScene();
        }

        public void LoadBattleScene()
        {
            SceneloadManager.Instance.SceneChange("Battle");
        }

        public void Link()
        {
            Application.OpenURL("http://studio.example/");
        }
    }
}
