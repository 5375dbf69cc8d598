/*
 * Runs a finishing move that ends the battle. FireCoroutine is started by the base Fire. It locks
 * the camera and player input, waits for the shared cut-in, then spawns the deathblow prefab on
 * the player. Update then waits for that animation to stop. It removes the animation, keeps input
 * off and fades to white before advancing the tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    public class Deathblow0 : DeathblowBase
    {
        #region public

        protected override void Start()
        {
            base.Start();
            // The id is appended to "Deathblow", so this loads the "Deathblow1" prefab together
            // with the cut-in prefab.
            LoadDeathblowPrefab("1");
        }

        public override IEnumerator FireCoroutine()
        {
            GameMainScript.InputMode = true;

            IsActive = true;
            //カメラの追加を無効化
            MainCamera.Instance.Target = null;
            //プレイヤ操作化信
            PlayerScript.Instance.CanInput = false;
            Robo.RemoveTarget();
            //カットイン
            yield return StartCoroutine("CutInCoroutine");
            // The prefab is parented to the player so it follows the player, and it sits 2.45
            // units along the player's local z axis.
            deathblowObj = Instantiate(DeathblowPrefab, PlayerScript.Instance.transform);
            deathblowObj.transform.localPosition = new Vector3(0, 0, 2.45f);
            deathblowObj.transform.localRotation = Quaternion.identity;
            deathblowAnim = deathblowObj.GetComponent<DeathblowAnim>();
            deathblowAnim.InitBaseParameter(99999f, 999f, 999f, 0f, 0f, 9999f, true, new Common.Element());
        }

        public override void Move(Vector2 input)
        {
            // The yaw rate is input.x times 50 degrees per second. With input.x = 1 and a 0.02 s
            // frame, the turn is 1 degree.
            base.Move(input);
            //左右に旋回できる
            transform.Rotate(0, input.x * Time.deltaTime * 5f * 10f, 0);
        }

        #endregion public

        #region private

        private GameObject deathblowObj;
        private DeathblowAnim deathblowAnim;

        private void Update()
        {
            // IsActive is cleared inside, so this block runs once per firing.
            if (IsActive && !deathblowAnim.IsActive)
            {
                IsActive = false;
                Destroy(deathblowObj);
                PlayerScript.Instance.CanInput = false;
                StartCoroutine("FadeoutCoroutine");
            }
        }

        private IEnumerator FadeoutCoroutine()
        {
            GameObject panel = Instantiate(ResourceManager.Instance.GetGameObject("Prefabs/Battle/WhitePanel"),
                GameObject.FindGameObjectWithTag("Canvas").transform);
            Image panelImage = panel.GetComponent<Image>();

            // Alpha rises as elapsedTime / TIME, so it is 0.5 after 1 s. The loop exits before
            // writing the frame that passes 2 s, so the last alpha is just under 1.
            float TIME = 2f;
            float elapsedTime = 0f;
            while (true)
            {
                elapsedTime += Time.deltaTime;
                if (TIME < elapsedTime)
                {
                    break;
                }
                Color color = panelImage.color;
                color.a = elapsedTime / TIME;
                panelImage.color = color;

                yield return null;
            }
            yield return new WaitForSeconds(1f);
            Common.TutorialManager.NextTutorial();
        }

        #endregion private
    }
}
