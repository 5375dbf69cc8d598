/*
 * Drives the player's fighter form: forward flight steered by pitch and turn input, an auto-pilot
 * that locks on and steers toward enemies, flick manoeuvres animated with iTween, and recovery on
 * leaving the battle area. Start reads the movement constants from master data and attaches a
 * DoubleVulcanWeapon that stays disabled until OnStartGame. Each flick sets player.CanInput and
 * CanTransform to false, and the tween's completion callback (OnCompleteLoop or
 * OnCompleteAvoidFighter) sets them back. After transforming, WeaponCoroutine enables the weapon
 * 0.8 s later, and pausing and resuming stop and restart that coroutine.
 */
using UnityEngine;
using System.Collections;

namespace Battle
{
    public class FighterScript : AirFrameBase
    {
        /// <summary>
        /// Master values are divided by 100 in Start, so a stored 150 becomes 1.5.
        /// </summary>
        private float FIGHTER_MOVE_COEFFICIENT;
        private float FIGHTER_DASH_COEFFICIENT;
        private float FIGHTER_DASH_EN_COEFFICIENT;

        /// <summary>
        /// LERP_FACTOR scales Time.deltaTime for levelling the frame and for smoothing the auto
        /// turn; SIDE_AVOIDANCE_DISTANCE is both the sideways dodge distance and the flight
        /// ceiling.
        /// </summary>
        private const float LERP_FACTOR = 6f;
        private const float SIDE_AVOIDANCE_DISTANCE = 3f;

        /// <summary>
        /// メインカメラ
        /// </summary>
        public MainCamera Camera;

        /// <summary>
        /// ターゲット表示レーダー上アイコン
        /// </summary>
        public FighterLockOnRadarIconScript LockonRadarIcon;

        /// <summary>
        /// ターゲットチェンジしたときに表示するアイコン
        /// </summary>
        public LockChangeIconScript LockChangeIcon;

        /// <summary>
        /// オートモードボタン
        /// </summary>
        public BtnAutoMode AutoButton;

        /// <summary>
        /// 攻撃ボタン
        /// </summary>
        public UiFireButtonScript FireButton;

        /// <summary>
        /// 戦闘機が変形中に出す煙のエフェクト
        /// </summary>
        public FighterEffectScript FighterEffect;

        /// <summary>
        /// allowance is extra pitch in degrees, input.y times MAX_ALLOWANCE (up to 5 either way),
        /// applied when pushing toward a height limit so the frame still tilts while climb or
        /// descent is capped.
        /// </summary>
        const float MAX_ALLOWANCE = 5f;
        float allowance = 0f;

        /// <summary>
        /// 機体の初期角度
        /// </summary>
        private Quaternion airFrameInitRot;

        /// <summary>
        /// カメラの初期角度
        /// </summary>
        private Quaternion cameraInitRot;


        Vector3 initLocalPos;

        //オートモードで戦える範囲から出ているかどうか
        bool isOnOutOfBattleArea = false;

        private FighterWeaponBase weapon;

        /// <summary>
        /// 武器発射のコルーチンを記憶しておく
        /// </summary>
        private IEnumerator weaponCoroutine;

        /// <summary>
        /// 戦闘機が狙う敵機
        /// </summary>
        private GameObject fighterTarget;

        /// <summary>
        /// 前にターゲットが通り過ぎたとき向きが変わるので、その対策
        /// </summary>
        float curXValue;

        protected override void Start()
        {
            base.Start();


            FIGHTER_MOVE_COEFFICIENT = Common.MasterAccessor.GetConstantMasterByName("FIGHTER_MOVE_COEFFICIENT").value / 100f;
            FIGHTER_DASH_COEFFICIENT = Common.MasterAccessor.GetConstantMasterByName("FIGHTER_DASH_COEFFICIENT").value / 100f;
            FIGHTER_DASH_EN_COEFFICIENT = Common.MasterAccessor.GetConstantMasterByName("FIGHTER_DASH_EN_COEFFICIENT").value / 100f;

            //各初期角度を記憶しておく
            airFrameInitRot = Quaternion.identity;
            cameraInitRot = player.cameraRoot.transform.localRotation;
            initLocalPos = transform.localPosition;

            // The equipped main fighter weapon part and its master record supply the weapon's
            // stats through Init.
            Common.UserPartsHash user = Common.UserAccessor.GetMainFighterWeapon();
            Common.MasterPartsHash master = Common.MasterAccessor.GetPartsMaster(user.partsId);
            // The weapon is added at runtime and disabled at once, so it fires nothing before
            // OnStartGame enables it.
            weapon = gameObject.AddComponent<DoubleVulcanWeapon>();
            weapon.Init(player.AttackCoefficient, user, master, player.Element);
            weapon.enabled = false;
        }

        public override void OnStartGame()
        {
            base.OnStartGame();
            weapon.enabled = true;
            // The battle begins in fighter form, so the end-of-transform setup runs directly.
            OnTransformed();//スタートから戦闘機
            
            CanTransform = true;
        }

        public override void OnTransformed()
        {
            base.OnTransformed();

            //エフェクトのセット、再生
            player.DashEffect.ChangeDirection(DashEffectDirection.FRONT);
            player.DashEffect.PlayEffect();

            player.AfterBurner.SetPower(1.0f);
            player.AfterBurner.ChangeDirection(DashEffectDirection.FRONT);
            player.AfterBurner.PlayEffect();

            //ボタンのセット、表示
            FireButton.Hide();
            // In this form the fire button and player.DeathblowBtn are hidden and the auto-mode
            // button is shown.
            player.DeathblowBtn.gameObject.SetActive(false);

            AutoButton.Show();

            // The enumerator is kept so OnPause, OnResume and OnTransformRevert can stop or
            // restart this same coroutine.
            weaponCoroutine = WeaponCoroutine();
            StartCoroutine(weaponCoroutine);
            player.ShowSighters();

            FighterEffect.ShowEffect();
            CanTransform = true;
        }

        protected override void OnPause()
        {
            base.OnPause();

            // Any exception from StopCoroutine is swallowed so it cannot break out of the pause
            // handling.
            try
            {
                if (weaponCoroutine != null)
                    StopCoroutine(weaponCoroutine); //ポーズ直後一瞬弾が出るので
            }
            catch
            {
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            //PlayerScriptで変形が始まっている可能性があるので、IEnumrator無ければ
            if (weaponCoroutine != null)
            {
                try
                {
                    // The same enumerator is resumed rather than a new one made; once the delay
                    // has finished, weaponCoroutine is null and nothing is restarted.
                    StartCoroutine(weaponCoroutine);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// After 0.8 s the weapon is enabled and the stored reference cleared, which tells the
        /// pause, resume and revert handlers that nothing is left to stop or restart.
        /// </summary>
        private IEnumerator WeaponCoroutine()
        {
            yield return new WaitForSeconds(0.8f);

            weapon.enabled = true;

            weaponCoroutine = null;
        }

        public override void OnTransformRevert()
        {
            //実行中の武器の変身解除を中止
            if (weaponCoroutine != null)
            {
                // Stopping the pending delay first keeps it from enabling the weapon after fighter
                // form has ended.
                StopCoroutine(weaponCoroutine);
                weaponCoroutine = null;
            }

            base.OnTransformRevert();
            weapon.enabled = false;
            // With the lock cleared, auto mode searches afresh the next time fighter form is used.
            fighterTarget = null;

            LockonRadarIcon.gameObject.SetActive(false);
            FighterEffect.StopEffect();
        }

        public override void Move(Vector2 input)
        {
            if (!player.CanInput)
                return;
            base.Move(input);

            allowance = 0f;
            // Negative input.y climbs, because the translation below uses -input.y. Within 0.5 of
            // the ceiling the climb input is capped: at y 2.75 the cap is -1 + (0.5 - 0.25) / 0.5
            // = -0.5, and at y 3 it reaches 0. allowance takes the uncapped input.
            if (input.y <= 0f && transform.position.y > SIDE_AVOIDANCE_DISTANCE - 0.5f)
            {
                allowance = input.y * MAX_ALLOWANCE;
                input.y = Mathf.Max(input.y, -1 + (0.5f - (SIDE_AVOIDANCE_DISTANCE - transform.position.y)) / 0.5f);
            }
            else if (input.y >= 0f && transform.position.y < 0f)
            {
                // Below y 0 the descent input is capped the same way toward the -0.5 floor: at y
                // -0.25 the cap is 1 - 0.25 / 0.5 = 0.5, and at -0.5 it is 0.
                allowance = input.y * MAX_ALLOWANCE;
                input.y = Mathf.Min(input.y, 1 - (0.5f + (-0.5f - transform.position.y)) / 0.5f);
            }

            Vector3 trns = new Vector3(0f, 0f, 0f);


            // While auto mode is off, the lock is dropped and its radar icon hidden on every Move
            // call.
            if (!BtnAutoMode.AutoModeFlag)
            {
                fighterTarget = null;
                LockonRadarIcon.gameObject.SetActive(false);
            }

            // Any manual input, including a non-zero allowance, takes precedence over the
            // auto-pilot.
            if (Mathf.Abs(input.x) > Mathf.Epsilon || Mathf.Abs(input.y) > Mathf.Epsilon || Mathf.Abs(allowance) > Mathf.Epsilon)
            {
                RotateAirFrame(input.x, input.y);
            }
            else if (player.IsGameOver == false && BtnAutoMode.AutoModeFlag == true)
            {
                // A new target is sought when none is held or the held one has been destroyed,
                // since a destroyed Unity object tests false.
                if (!fighterTarget)
                {
                    fighterTarget = FindTarget();
                    if (fighterTarget)
                    {
                        LockonRadarIcon.gameObject.SetActive(true);
                        // The lock-on icon is attached to the enemy's radar icon object, not to
                        // the enemy itself.
                        LockonRadarIcon.Init(fighterTarget.GetComponent<EnemyScript>().RadarIcon);
                    }
                }

                if (fighterTarget)
                {
                    input.x = GetAutoMoveTurn();
                    input.y = GetAutoMoveUpDown();
                    RotateAirFrame(input.x, input.y);
                }
                else
                {
                    // With no target found, the frame eases back to level.
                    LevelAirFrame();
                }
            }
            else
            {
                LevelAirFrame();
            }

            // Vertical movement scales with the current speed and the inverted input. Forward
            // movement is the current speed times FIGHTER_MOVE_COEFFICIENT. Translate works in
            // local space, so forward follows the heading set by turning.
            trns.y += (-input.y * player.NowSpeed) * Time.deltaTime;
            trns.z += player.NowSpeed * Time.deltaTime * FIGHTER_MOVE_COEFFICIENT;

            transform.Translate(trns.x, trns.y, trns.z);

            // Clamping after the move keeps the position inside the -0.5 to 3 height band whatever
            // the frame's step size.
            if (transform.position.y > SIDE_AVOIDANCE_DISTANCE)
                transform.position = new Vector3(transform.position.x, SIDE_AVOIDANCE_DISTANCE, transform.position.z);
            else if (transform.position.y < -0.5f)
                transform.position = new Vector3(transform.position.x, -0.5f, transform.position.z);

            // The dash effect's X rotation follows the air frame's local pitch, offset by 90
            // degrees.
            player.DashEffect.SetRotationX(-player.AirFrame.transform.localEulerAngles.x + 90);
        }

        /// <summary>
        /// Sets only the air frame's visual pose: yaw of 10 degrees per unit of turn, pitch of 30
        /// degrees per unit of updown plus allowance, and roll of AIR_FRAME_MAX_ROLL per unit of
        /// turn. For turn 0.5 and updown 0 that gives (0, 5, -0.5 × max roll). The heading itself
        /// changes by a world-space yaw of turn × player.MaxRoll degrees per second.
        /// </summary>
        private void RotateAirFrame(float turn, float updown)
        {
            float rotateYAmount = turn * 10;

            //ロールの回転
            player.AirFrame.transform.localRotation = Quaternion.Euler(updown * 10 * 3 + allowance, rotateYAmount, -turn * AIR_FRAME_MAX_ROLL);

            //旋回
            transform.Rotate(0, turn * player.MaxRoll * Time.deltaTime, 0, Space.World);
        }

        /// <summary>
        /// Each frame moves deltaTime × 6 of the remaining way, about 0.1 at 60 fps, so the frame
        /// settles smoothly. Slerp clamps the fraction at 1, so it cannot overshoot
        /// airFrameInitRot.
        /// </summary>
        private void LevelAirFrame()
        {
            Quaternion rotation = player.AirFrame.transform.localRotation;
            rotation = Quaternion.Slerp(rotation, airFrameInitRot, Time.deltaTime * LERP_FACTOR);
            player.AirFrame.transform.localRotation = rotation;
        }


        public override void OnUpFlick()
        {
            if (!player.CanInput)
                return;
            base.OnUpFlick();

            player.DashEffect.StopEffect();
            player.SetTrigger(true);

            // Input and transforming stay locked for the 2 s loop until OnCompleteLoop, named as
            // the tween's oncomplete, unlocks them.
            player.CanInput = false;
            CanTransform = false;
            player.AirFrame.transform.localRotation = Quaternion.identity;

            Camera.SetCameraMode(CameraMode.STOP);

            //エアフレームの回転
            Vector3[] path = iTweenPath.GetPath("LoopPath");
            // The loop path is authored relative to the fighter and converted to world space from
            // its current pose, so the loop starts wherever the fighter is.
            for (int i = 0; i < path.Length; ++i)
                path[i] = transform.TransformPoint(path[i]);
            const float DURATION_TIME = 2.0f;
            iTween.MoveTo(gameObject, iTween.Hash(
                "delay", 0.01f,
                "path", path,
                "time", DURATION_TIME,
                "easeType", iTween.EaseType.easeOutSine,
                "orienttopath", false,
                "oncomplete", "OnCompleteLoop"));
            // The air frame turns a full -360 degrees about X over the same time, so it ends
            // facing the way it started.
            iTween.RotateAdd(player.AirFrame, iTween.Hash(
                "delay", 0.01f,
                "x", -360,
                "time", DURATION_TIME,
                "easeType", iTween.EaseType.easeOutSine));
        }

        /// <summary>
        /// Restores the frame pose, flattens the body's pitch and roll while keeping its heading,
        /// re-enables input and transforming, clears the out-of-area flag and puts the camera back
        /// into game mode. It also ends Turn and is called directly on leaving the battle area.
        /// </summary>
        public void OnCompleteLoop()
        {
            player.DashEffect.PlayEffect();
            player.AirFrame.transform.localRotation = airFrameInitRot;
            player.transform.eulerAngles = new Vector3(0, player.transform.eulerAngles.y, 0);
            player.SetTrigger(false);
            player.CanInput = true;
            CanTransform = true;

            isOnOutOfBattleArea = false;

            Camera.SetCameraMode(CameraMode.GAME);
        }

        public override void OnDownFlick()
        {
            if (!player.CanInput)
                return;
            base.OnDownFlick();

            Turn();
        }

        /// <summary>
        /// Reverses direction in two chained stages. First, a 1 s move along TurnPath with a -180
        /// degree pitch. Then, after that delay, a 1.5 s move to the fighter's position mirrored
        /// around the main camera, with a -180 degree roll. Together the two rotations leave the
        /// fighter upright and facing back, and OnCompleteLoop then restores control.
        /// </summary>
        public void Turn()
        {
            player.CanInput = false;
            CanTransform = false;
            player.SetTrigger(true);
            player.DashEffect.StopEffect();
            player.AirFrame.transform.localRotation = Quaternion.identity;

            Camera.SetCameraMode(CameraMode.STOP);

            //エアフレームの回転
            Vector3[] path = iTweenPath.GetPath("TurnPath");
            for (int i = 0; i < path.Length; ++i)
                path[i] = transform.TransformPoint(path[i]);
            float durationTime = 1;
            iTween.MoveTo(gameObject, iTween.Hash(
                "delay", 0.01f,
                "path", path,
                "time", durationTime,
                "easeType", iTween.EaseType.easeOutSine,
                "orienttopath", false));
            iTween.RotateAdd(gameObject, iTween.Hash(
                "delay", 0.01f,
                "x", -180,
                "time", durationTime,
                "onupdate", "OnUpdateTurn",
                "onupdatetarget", gameObject,
                "easeType", iTween.EaseType.easeOutSine));

            // The offset from the main camera is rotated 180 degrees about world Y, so a fighter
            // 10 units ahead of the camera ends 10 units behind it.
            Vector3 diffPosition = transform.position - player.MainCamera.transform.position;
            Vector3 rotatedPosition = Quaternion.Euler(0, 180, 0) * diffPosition + player.MainCamera.transform.position;
            const float LOOP_DURATION_TIME = 1.5f;
            iTween.MoveTo(gameObject, iTween.Hash(
                "delay", durationTime,
                "position", rotatedPosition,
                "time", LOOP_DURATION_TIME,
                "easeType", iTween.EaseType.easeOutSine,
                "onupdate", "OnUpdateLoop",
                "onupdatetetarget", gameObject,
                "oncomplete", "OnCompleteLoop",
                "oncompletetarget", gameObject));
            iTween.RotateAdd(gameObject, iTween.Hash(
                "delay", durationTime,
                "z", -180f,
                "time", LOOP_DURATION_TIME,
                "easeType", iTween.EaseType.easeOutSine));
        }

        /// <summary>
        /// Called on every tween step so the air frame stays at identity while the body itself
        /// pitches.
        /// </summary>
        private void OnUpdateTurn()
        {
            player.AirFrame.transform.localRotation = Quaternion.identity;
        }

        private void OnUpdateLoop()
        {
            //カメラが回りすぎてるかどうかのチェック
            Vector3 diffPosition = transform.position - player.MainCamera.transform.position;
            // A negative dot means the fighter has moved behind the camera's facing, so the camera
            // turns half around to face it again.
            if (Vector3.Dot(diffPosition, Camera.transform.forward) < 0)
            {
                //回りすぎてたら補正する
                player.MainCamera.transform.Rotate(0, 180, 0);
            }
        }

        /// <summary>
        /// Dodges SIDE_AVOIDANCE_DISTANCE units toward -X in 0.8 s while the air frame rolls twice;
        /// OnCompleteAvoidFighter restores control.
        /// </summary>
        public override void OnLeftFlick()
        {
            if (!player.CanInput)
                return;
            base.OnLeftFlick();

            player.CanInput = false;
            CanTransform = false;
            player.AirFrame.transform.localRotation = Quaternion.identity;

            //エアフレームの回転
            const float DASH_DURATION_TIME = 0.8f;
            iTween.RotateAdd(player.AirFrame, iTween.Hash(
                "delay", 0.01f,
                "z", 360 * 2,
                "easeType", iTween.EaseType.easeOutExpo,
                "time", DASH_DURATION_TIME));
            iTween.MoveAdd(gameObject, iTween.Hash(
                "delay", 0.01f,
                "x", -SIDE_AVOIDANCE_DISTANCE,
                "time", DASH_DURATION_TIME,
                "easeType", iTween.EaseType.easeOutExpo,
                "oncomplete", "OnCompleteAvoidFighter",
                "oncompletetarget", gameObject));
        }

        /// <summary>
        /// Dodges toward +X, with the air frame rolling the opposite way from the left dodge.
        /// </summary>
        public override void OnRightFlick()
        {
            if (!player.CanInput)
                return;
            base.OnLeftFlick();

            player.CanInput = false;
            CanTransform = false;
            player.AirFrame.transform.localRotation = Quaternion.identity;

            //エアフレームの回転
            const float DASH_DURATION_TIME = 0.8f;
            iTween.RotateAdd(player.AirFrame, iTween.Hash(
                "delay", 0.01f,
                "z", -360 * 2,
                "easeType", iTween.EaseType.easeOutExpo,
                "time", DASH_DURATION_TIME));
            iTween.MoveAdd(gameObject, iTween.Hash(
                "delay", 0.01f,
                "easeType", iTween.EaseType.easeOutExpo,
                "x", SIDE_AVOIDANCE_DISTANCE,
                "time", DASH_DURATION_TIME,
                "oncomplete", "OnCompleteAvoidFighter",
                "oncompletetarget", gameObject));
        }

        /// <summary>
        /// Resets the air frame pose and unlocks input and transforming after a dodge; it is also
        /// called on leaving the battle area.
        /// </summary>
        public void OnCompleteAvoidFighter()
        {
            player.AirFrame.transform.localRotation = Quaternion.Euler(0, 0, 0);
            player.CanInput = true;
            CanTransform = true;
        }

        /// <summary>
        /// Turns the height gap into a pitch input from -1 to 1. Gaps beyond player.Speed saturate
        /// and smaller ones scale linearly: with Speed 4, a target 2 units higher gives -0.5, which
        /// climbs in Move.
        /// </summary>
        public float GetAutoMoveUpDown()
        {
            float diff = fighterTarget.transform.position.y - transform.position.y;
            if (diff > player.Speed)
                return -1;
            else if (diff < -player.Speed)
                return 1;

            return -diff / player.Speed;
        }

        /// <summary>
        /// Compares the flattened heading with the flattened direction to the target. Beyond 5
        /// degrees, curXValue eases toward ±1 by deltaTime × 6 per frame, so the turn builds up
        /// rather than snapping. Within 5 degrees it is set in proportion, so 2.5 degrees gives
        /// 0.5. A cross.y below zero means the target lies to the right in Unity's left-handed
        /// frame, which gives a positive, rightward turn.
        /// </summary>
        public float GetAutoMoveTurn()
        {
            Vector3 toTarget = (fighterTarget.transform.position - transform.position).normalized;
            toTarget.y = 0; //Y軸change
            Vector3 normalForward = transform.forward;
            normalForward.y = 0; //Y軸change

            float angle = Vector3.Angle(normalForward, toTarget);
            Vector3 cross = Vector3.Cross(toTarget, normalForward);

            float maxValueAngle = 5f;

            if (cross.y < 0)
            {
                if (angle > maxValueAngle)
                {
                    curXValue = Mathf.Lerp(curXValue, 1, Mathf.Min(Time.deltaTime * LERP_FACTOR, 1));
                    return curXValue;
                }
                else
                {
                    curXValue = angle / maxValueAngle;
                    return curXValue;
                }
            }
            else
            {
                if (angle > maxValueAngle)
                {
                    curXValue = Mathf.Lerp(curXValue, -1, Mathf.Min(Time.deltaTime * LERP_FACTOR, 1));
                    return curXValue;
                }
                else
                {
                    curXValue = -(angle / maxValueAngle);
                    return curXValue;
                }
            }
        }

        public override void OnTriggerBattleAreaExit(Collider other)
        {
            //オートモード時にでたら
            if (!isOnOutOfBattleArea)
            {
                // This runs only while isOnOutOfBattleArea is false. Any running tween is halted
                // and its component removed, then both completion handlers restore the frame and
                // controls before the flag is set.
                iTween.Stop(gameObject);
                iTween itweenComponent = GetComponent<iTween>();
                if (itweenComponent != null)
                    Destroy(itweenComponent);
                OnCompleteLoop();
                OnCompleteAvoidFighter();
                isOnOutOfBattleArea = true;

                // The fighter is snapped onto the nearest point of the area collider's bounds.
                transform.position = other.ClosestPointOnBounds(transform.position);

                // Looking at 1.1 times its own position, at the same height, points the fighter
                // horizontally away from the world origin; Turn then reverses it back toward the
                // origin.
                Vector3 alternativePosition = transform.position * 1.1f;
                alternativePosition.y = transform.position.y;
                transform.LookAt(alternativePosition);

                Camera.SetCameraMode(CameraMode.STOP);
                Camera.MoveToDefaultPos();

                Turn();
                Battle.UiCharaMsgScript.Instance.ShowMessage(0, 21);
            }
           
        }

        public override void OnTap(Vector2 tapPos)
        {
            if (fighterTarget == null)
                return;

            if (!player.CanInput)
                return;

            //画面の端をちょっとタッチしてもターゲットを変えないようにする。ターゲットのサイト中心をタップしたくて色々試していただけだとこの先に行く。
            var touchSizeArea = Screen.height / 4.0f;
            // Only taps in the middle half of the screen height count; on a 1080-pixel-high
            // screen, y must lie between 270 and 810.
            if (tapPos.y < touchSizeArea || tapPos.y > touchSizeArea * 3)
                return;

            //taoされたところが画面左右中央、どっち出てるかチェック
            if (tapPos.x > Screen.width / 2f)
            {
                // Given the cross-product signs in the two searches, a tap on the right half picks
                // an enemy to the right of the current lock direction and a tap on the left half
                // one to its left. The lock stays unchanged if nothing is found.
                GameObject leftTarget = FindLeftTarget();
                if (leftTarget)
                {
                    fighterTarget = leftTarget;
                    // Like the auto lock, this passes the enemy's radar icon.
                    LockonRadarIcon.Init(fighterTarget.GetComponent<EnemyScript>().RadarIcon);
                }
            }
            else
            {
                GameObject rightTarget = FindRightTarget();
                if (rightTarget)
                {
                    fighterTarget = rightTarget;
                    LockonRadarIcon.Init(fighterTarget.GetComponent<EnemyScript>().RadarIcon);
                }
            }
        }

        /// <summary>
        /// 右側のターゲット探し。横合いから出てくる敵をとらえる
        /// </summary>
        /// <returns></returns>
        private GameObject FindRightTarget()
        {
            // A current lock is required, because candidates are measured against the direction
            // toward it.
            if (fighterTarget == null)
                return null;

            Vector3 targetForward = (fighterTarget.transform.position - transform.position).normalized;
            GameObject[] activeEnemies = EnemyManagerScript.Instance.GetActiveEnemies();
            GameObject foundEnemy = null;
            float bestParallel = -1;

            foreach (var enemy in activeEnemies)
            {
                if (enemy == fighterTarget)
                    continue;

                EnemyScript enemyPara = enemy.GetComponent<EnemyScript>();

                // The current target and enemies whose TargetFlg is not NONE are never chosen.
                if (enemyPara.TargetFlg != Defined.E_CLEAR_ID.NONE)
                    continue;

                Vector3 toEnemy = enemy.transform.position - transform.position;
                // Cross(toEnemy, targetForward).y is positive for enemies left of the lock
                // direction, since with that direction along +Z it equals -toEnemy.x. Among these,
                // the one with the largest dot product, meaning the smallest angle to the lock,
                // wins; starting at -1 lets any candidate qualify.
                if (Vector3.Cross(toEnemy, targetForward).y > 0)
                {
                    float dot = Vector3.Dot(toEnemy.normalized, targetForward);
                    if (dot > bestParallel)
                    {
                        bestParallel = dot;
                        foundEnemy = enemy;
                    }
                }
            }

            return foundEnemy;
        }

        private GameObject FindLeftTarget()
        {
            if (fighterTarget == null)
                return null;

            Vector3 targetForward = (fighterTarget.transform.position - transform.position).normalized;
            GameObject[] activeEnemies = EnemyManagerScript.Instance.GetActiveEnemies();
            GameObject foundEnemy = null;
            float bestParallel = -1;

            foreach (var enemy in activeEnemies)
            {
                if (enemy == fighterTarget)
                    continue;

                EnemyScript enemyPara = enemy.GetComponent<EnemyScript>();

                if (enemyPara.TargetFlg != Defined.E_CLEAR_ID.NONE)
                    continue;

                Vector3 toEnemy = enemy.transform.position - transform.position;
                // The opposite sign selects enemies right of the lock direction; with the lock
                // straight ahead, an enemy at +X qualifies.
                if (Vector3.Cross(toEnemy, targetForward).y < 0)
                {
                    float dot = Vector3.Dot(toEnemy.normalized, targetForward);
                    if (dot > bestParallel)
                    {
                        bestParallel = dot;
                        foundEnemy = enemy;
                    }
                }
            }

            return foundEnemy;
        }
    }
}
