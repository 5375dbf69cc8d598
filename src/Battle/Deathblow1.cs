/*
 * Runs a deathblow that hands control back to the player. FireCoroutine turns the robot toward its
 * target before clearing it, waits for the cut-in, then spawns and initialises the prefab on the
 * player. Update waits for the spawned animation to end, then re-enables input and destroys the
 * animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    public class Deathblow1 : DeathblowBase
    {
        #region public

        protected override void Start()
        {
            base.Start();
            // Loads the same "Deathblow1" prefab as Deathblow0.
            LoadDeathblowPrefab("1");
        }

        public override IEnumerator FireCoroutine()
        {
            IsActive = true;
            //カメラの追加を無効化
            MainCamera.Instance.Target = null;
            //プレイヤ操作化信
            PlayerScript.Instance.CanInput = false;
            // Called while the robot still has a target, before RemoveTarget clears it.
            Robo.LookAtTarget();
            Robo.RemoveTarget();
            //カットイン
            yield return StartCoroutine("CutInCoroutine");
            deathblowObj = Instantiate(DeathblowPrefab, PlayerScript.Instance.transform);
            deathblowObj.transform.localPosition = new Vector3(0, 0, 2.45f);
            deathblowObj.transform.localRotation = Quaternion.identity;
            deathblowAnim = deathblowObj.GetComponent<DeathblowAnim>();
            deathblowAnim.InitBaseParameter(99999f, 999f, 999f, 0f, 0f, 0f, true, new Common.Element());
        }

        public override void Move(Vector2 input)
        {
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
            // IsActive is cleared inside this block, so later frames skip it.
            if (IsActive && !deathblowAnim.IsActive)
            {
                IsActive = false;
                PlayerScript.Instance.CanInput = true;
                Destroy(deathblowObj);
            }
        }

        #endregion private
    }
}
