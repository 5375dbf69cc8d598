/*
 * End-of-battle overlay for success, failure and tutorial success. Each Show method activates this
 * object and freezes the battle: the player is invincible for 100 s with no energy drain, enemies
 * are invincible and the clock stops. The complete and failed screens also block pausing. It then
 * tweens the panel's alpha from 0 to 0.75 over 0.5 s with iTween and runs a named callback on
 * completion. The callback plays a sound, shows the animation and starts a 5-second timer that
 * loads the Result scene or advances the tutorial. On the complete and failed screens, a click
 * after the fade does this sooner. pushed makes sure the transition is requested only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    public class UiResultScript : MonoBehaviour
    {
        public UiPauseScript PnlPause;
        public GameObject CompleteAnimObj;
        public GameObject FailedAnimObj;
        public PlayerScript Player;
        public UiElapsedTimeScript UiElapsedTimeScript;

        /// <summary>
        /// Set only by the complete and failed callbacks, so clicks during the fade and on the
        /// tutorial screen are ignored.
        /// </summary>
        private bool canInput;
        private Image PanelImage;
        /// <summary>
        /// Shared by the click handler and the timers, so the Result scene change or the tutorial
        /// step is requested only once.
        /// </summary>
        private bool pushed;

        // Use this for initialization
        void Start() 
        {
            CompleteAnimObj.SetActive(false);
            FailedAnimObj.SetActive(false);
            // OnUpdateFadeIn depends on this reference to change the panel's alpha.
            PanelImage = GetComponent<Image>();
        }

        public void ShowComplete()
        {
            this.gameObject.SetActive(true);
            ShowCompleteCoroutine();
        }

        public void OnClikc()
        {
            if (canInput && !pushed)
            {
                pushed = true;
                Common.SoundManager.Instance.StopSE();
                // Stops the pending timer so that it cannot request the scene change a second
                // time.
                StopCoroutine("CountCoroutine");
                Common.SceneloadManager.Instance.SceneChange("Result");
            }
        }

        private void ShowCompleteCoroutine()
        {
            // The steps run synchronously here, and the waiting comes from the tween's completion
            // callback.
            PnlPause.CanPause = false;
            Player.BecomeInvincible(100.0f, false);
            Player.ShouldSpendEnergy = false;
            EnemyManagerScript.Instance.BecomeInvincible();
            UiElapsedTimeScript.Stop();

            // iTween invokes the completion callback by method name on this object, so the
            // callback methods must keep the names passed here.
            FadeIn("ShowCompleteCallback");
        }

        private void ShowCompleteCallback()
        {
            Common.SoundManager.Instance.PlaySE(10);
            CompleteAnimObj.SetActive(true);
            canInput = true;
            StartCoroutine("CountCoroutine");
        }

        public void ShowFailed()
        {
            this.gameObject.SetActive(true);
            ShowFailedCoroutine();
        }

        private void ShowFailedCoroutine()
        {
            PnlPause.CanPause = false;
            Player.BecomeInvincible(100.0f, false);
            Player.ShouldSpendEnergy = false;
            EnemyManagerScript.Instance.BecomeInvincible();
            UiElapsedTimeScript.Stop();

            if (GameData.GameOverReason == GameOverReason.HP)
            {
                UiCharaMsgScript.Instance.ShowMessage(0, 8);
            }
            else
            {
                Player.GameOver(); //エナジー0エフェクト
                UiCharaMsgScript.Instance.ShowMessage(0, 11);
            }

            FadeIn("ShowFailedCallback");
        }

        private void ShowFailedCallback()
        {
            Common.SoundManager.Instance.PlaySE(11);
            FailedAnimObj.SetActive(true);
            canInput = true;
            StartCoroutine("CountCoroutine");
        }

        private void FadeIn(string callback)
        {
            // Alpha goes from 0 to 0.75 over 0.5 s, with each step passed to OnUpdateFadeIn, so
            // the panel never becomes fully opaque.
            iTween.ValueTo(gameObject, iTween.Hash(
                "time", 0.5f,
                "from", 0,
                "to", 0.75f,
                "onupdate", "OnUpdateFadeIn",
                "onupdatetarget", gameObject,
                "oncomplete", callback,
                "oncompletetarget", gameObject));
        }

        private void OnUpdateFadeIn(float value)
        {
            // Color is a struct, so the copy is changed and then assigned back to the image.
            var color = PanelImage.color;
            color.a = value;
            PanelImage.color = color;
        }

        IEnumerator CountCoroutine()
        {
            yield return new WaitForSeconds(5.0f);
            if (!pushed)
            {
                pushed = true;
                Common.SceneloadManager.Instance.SceneChange("Result");
                Common.SoundManager.Instance.StopSE();
            }
        }

        public void ShowTutorialComplete()
        {
            this.gameObject.SetActive(true);
            ShowTutorialCompleteCoroutine();
        }

        /// <summary>
        /// Unlike the other two screens, it leaves PnlPause.CanPause alone and never sets canInput,
        /// so only the timer moves things on.
        /// </summary>
        private void ShowTutorialCompleteCoroutine()
        {
            Player.BecomeInvincible(100.0f, false);
            Player.ShouldSpendEnergy = false;
            EnemyManagerScript.Instance.BecomeInvincible();
            UiElapsedTimeScript.Stop();

            FadeIn("ShowTutorialCompleteCallback");
        }

        private void ShowTutorialCompleteCallback()
        {
            Common.SoundManager.Instance.PlaySE(10);
            CompleteAnimObj.SetActive(true);
            StartCoroutine("TutorialCountCoroutine");
        }

        IEnumerator TutorialCountCoroutine()
        {
            yield return new WaitForSeconds(5.0f);
            if (!pushed)
            {
                pushed = true;
                // Advances the tutorial instead of loading the Result scene.
                Common.TutorialManager.NextTutorial();
                Common.SoundManager.Instance.StopSE();
            }
        }
    }
}
