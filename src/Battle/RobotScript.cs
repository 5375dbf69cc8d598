/*
 * Drives the player's robot form. On transform it enables a main weapon chosen from the equipped
 * part's master subtype, holds a lock-on target (picking a new one when none is held), moves
 * relative to that target, dashes on flicks, fires through timed coroutines and switches targets
 * on taps. State flags gate each action, and the shooting coroutines turn them off and block
 * transforming until the volley ends. While a deathblow is active, Update and flicks are ignored,
 * and Move and taps go to the deathblow.
 */
using Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    public class RobotScript : AirFrameBase
    {
        private const float ROLL_FACTOR = 3;

        /// <summary>
        /// The movement multiplier for normal movement, and the EN multiplier put on
        /// player.EnCoefficient during a dash. Each handler that ends a dash sets EnCoefficient
        /// back to 1.
        /// </summary>
        private float ROBO_MOVE_COEFFICIENT;
        private float ROBO_DASH_EN_COEFFICIENT;

        /// <summary>
        /// Set only by SetNonTargetMode and never cleared here; while true, Update does not pick a
        /// new target after the current one is lost.
        /// </summary>
        private bool isNonTargetMode;

        public UnityEngine.GameObject LockOnMarkerRootObj;
        public MainCamera Camera;
        public LockChangeIconScript LockChangeIcon;
        public RoboDashEffectScript RoboDashEffect;
        public UiFireButtonScript FireButton;

        public GameObject RangeIcon;

        /// <summary>
        /// The distance ahead of the robot at which a temporary aim point is placed when firing
        /// with no lock-on marker.
        /// </summary>
        const float LOCK_ON_RANGE = 100;
        const float LOCK_ON_RADIUS = 2f;

        /// <summary>
        /// Restored by each OnTransformed.
        /// </summary>
        private Quaternion partsInitRot;
        private Quaternion airFrameInitRot;
        private Vector3 initPos;
        private GameObject markerPrefab;
        private GameObject roboTarget;
        private GameObject lockOnMarker;
        private RoboWeaponBase weapon;
        private DeathblowBase deathblow;
        /// <summary>
        /// Dash state set by OnFlick: dashDirection is the flick in local x/z, and dashAnim is the
        /// matching animation. Stick input, collisions, leaving the battle area and reverting all
        /// clear isDashing, but dashAnim stays for the dash-shot poses.
        /// </summary>
        private bool isDashing;
        private Vector3 dashDirection;
        private PlayerScript.AnimState dashAnim;
        /// <summary>
        /// The last animation started; it is compared before each AnimationPlay so a state is not
        /// restarted every frame.
        /// </summary>
        private PlayerScript.AnimState currentAnim = PlayerScript.AnimState.Standby;

        public RoboState State = new RoboState();

        protected override void Start()
        {
            base.Start();
            // All actions stay off until OnTransformed turns them on.
            State.SetAllValues(false);

            // Both master constants are divided by 100, so a master value of 300 becomes
            // a multiplier of 3.
            ROBO_MOVE_COEFFICIENT = MasterAccessor.GetConstantMasterByName("ROBO_MOVE_COEFFICIENT").value / 100f;
            ROBO_DASH_EN_COEFFICIENT = MasterAccessor.GetConstantMasterByName("ROBO_DASH_EN_COEFFICIENT").value / 100f;

            partsInitRot = Quaternion.Euler(Defined.AIR_FRAME_DEFAULT_ROTATION_X, Defined.AIR_FRAME_DEFAULT_ROTATION_Y, Defined.AIR_FRAME_DEFAULT_ROTATION_Z);
            airFrameInitRot = Quaternion.identity;
            initPos = transform.position;

            // ロックオンマーカーのプレハブをロード
            markerPrefab = (GameObject)Resources.Load("Prefabs/Battle/lockon_mark");

            // 武器を追加
            var mainRoboWeapon = UserAccessor.GetMainRoboWeapon();
            var master = MasterAccessor.GetPartsMaster(mainRoboWeapon.partsId);
            // The equipped part's subtype picks the component; the default case only logs an error
            // and adds none.
            switch (master.subType)
            {
                case (int)Defined.E_MAIN_WEAPON_TYPE.HOMING_MISSILE:
                    this.weapon = this.gameObject.AddComponent<HomingMissileWeapon>();
                    break;
                case (int)Defined.E_MAIN_WEAPON_TYPE.LASER:
                    this.weapon = this.gameObject.AddComponent<BeamWeapon>();
                    break;
                default:
                    Debug.LogError("存在しないロボ武器種別が選択されています");
                    break;
            }

            weapon.Init(player.AttackCoefficient, mainRoboWeapon, master, player.Element);
            // The weapon stays disabled until OnTransformed. A disabled component's Start does not
            // run, so the weapon's prefab is loaded only when it is first enabled.
            weapon.enabled = false;

            // The scale on every axis equals Range; for example, En 5 and Speed 20 give 100.
            RangeIcon.transform.localScale = new Vector3(weapon.Range, weapon.Range, weapon.Range);
        }

        public override void OnStartGame()
        {
            base.OnStartGame();
            // The battle opens in robot form, so the transform setup runs directly.
            this.CanTransform = true;
            OnTransformed();
        }

        public override void OnTransformed()
        {
            base.OnTransformed();

            currentAnim = PlayerScript.AnimState.Standby;

            // Restore the initial poses and stop the flight effects.
            player.AirFrame.transform.localRotation = airFrameInitRot;
            player.Parts.transform.localRotation = partsInitRot;

            player.DashEffect.StopEffect();
            player.AfterBurner.StopEffect();

            this.weapon.enabled = true;
            FireButton.Show();

            player.AutoBtn.gameObject.SetActive(false);

            // The deathblow button appears only when a deathblow component exists, which in this
            // class only SetTutorialDeathblow adds.
            if (deathblow)
            {
                player.DeathblowBtn.gameObject.SetActive(true);
            }
            else
            {
                player.DeathblowBtn.gameObject.SetActive(false);
            }

            player.HideSighters();
            State.SetAllValues(true);
            this.CanTransform = true;

            RangeIcon.SetActive(true);
        }
        public override void OnTransformRevert()
        {
            // Drops the lock-on, camera target and marker and ends any dash, so none of them carry
            // into the other form; the EN multiplier returns to 1.
            base.OnTransformRevert();
            weapon.enabled = false;

            roboTarget = null;
            if (lockOnMarker != null)
            {
                Destroy(lockOnMarker);
            }

            Camera.Target = null;

            isDashing = false;
            player.EnCoefficient = 1f;
            dashAnim = PlayerScript.AnimState.Standby;
            dashDirection = Vector3.zero;
            RoboDashEffect.StopEffect();

            RangeIcon.SetActive(false);
        }

        /// <summary>
        /// Ignored while a deathblow is already running or when State forbids it.
        /// </summary>
        public void FireDeathblow()
        {
            if (deathblow != null && deathblow.IsActive)
            {
                return;
            }

            if (!State.CanFireDeathblow)
            {
                return;
            }

            deathblow.Fire();
        }

        public override void Update()
        {
            base.Update();

            if (deathblow != null && deathblow.IsActive)
            {
                return;
            }

            // Unity's overloaded bool treats a destroyed target as missing. A killed enemy is
            // therefore replaced by whatever FindClosestEnemy returns, the camera follows the new
            // target and the old marker is removed.
            if (!roboTarget && !isNonTargetMode)
            {
                roboTarget = FindClosestEnemy();
                Camera.Target = roboTarget;

                if (lockOnMarker)
                {
                    Destroy(lockOnMarker);
                }

                lockOnMarker = null;
            }

            // A marker is rebuilt whenever a target exists without one. This also covers OnTap,
            // which destroys the marker but keeps the field; once destroyed, the object compares
            // equal to null.
            if (roboTarget && lockOnMarker == null)
            {
                lockOnMarker = Instantiate(markerPrefab, LockOnMarkerRootObj.transform);
                lockOnMarker.GetComponent<LockOnMarkerScript>().Init(roboTarget, weapon.Range);
            }
        }

        public override void Move(Vector2 input)
        {
            if (deathblow != null && deathblow.IsActive)
            {
                deathblow.Move(input);
                return;
            }

            base.Move(input);
            // Stick Y is negated to get Z, so pushing up gives negative Z.
            var move = new Vector3(input.x, 0, -input.y);

            // A dash goes on only while the stick is idle. Input above magnitude 0.1 ends it and
            // falls through to normal movement in the same frame. Otherwise the robot faces the
            // target and slides along dashDirection in local space at NowSpeed, without
            // ROBO_MOVE_COEFFICIENT.
            if (State.CanDash && isDashing)
            {
                bool isMove = move.magnitude > 0.1f;
                if (isMove)
                {
                    isDashing = false;
                    player.EnCoefficient = 1f;
                    RoboDashEffect.StopEffect();
                }
                else
                {
                    if (currentAnim != dashAnim)
                    {
                        player.AnimationPlay(dashAnim);
                        currentAnim = dashAnim;
                    }

                    // ターゲット方向を向く
                    LookAtTarget();

                    this.transform.Translate(dashDirection * player.NowSpeed * Time.deltaTime, Space.Self);

                    return;
                }
            }

            bool isActive = false;

            // Normal movement also needs input above 0.1. The distance per frame is NowSpeed ×
            // ROBO_MOVE_COEFFICIENT × deltaTime, for example 10 × 3 × 0.02 = 0.6 units.
            if (State.CanMove && move.magnitude > 0.1f)
            {
                player.AfterBurner.SetPower(0.4f);

                if (!player.AfterBurner.IsPlaying())
                {
                    player.AfterBurner.ChangeDirection(DashEffectDirection.FRONT);
                    player.AfterBurner.PlayEffect();
                }

                player.DashEffect.PlayEffect();

                // With a target, the robot turns to it, strafes by the normalized input in its own
                // frame, then turns to face that movement direction. Without a target, it turns to
                // the input direction and moves straight ahead.
                if (roboTarget)
                {
                    // ターゲット方向を向く
                    LookAtTarget();

                    this.transform.Translate(move.normalized * player.NowSpeed * ROBO_MOVE_COEFFICIENT * Time.deltaTime, Space.Self);
                    this.transform.rotation = Quaternion.LookRotation(transform.rotation * move);
                }
                else
                {
                    transform.rotation = Quaternion.LookRotation(move);
                    this.transform.Translate(0, 0, player.NowSpeed * ROBO_MOVE_COEFFICIENT * Time.deltaTime);
                }

                if (currentAnim != PlayerScript.AnimState.Dash)
                {
                    player.AnimationPlay(PlayerScript.AnimState.Dash);
                    currentAnim = PlayerScript.AnimState.Dash;
                }

                isActive = true;
            }

            // With no movement, the effects stop; the first switch to Standby also zeroes the air
            // frame's local rotation.
            if (!isActive)
            {
                player.AfterBurner.StopEffect();
                player.DashEffect.StopEffect();
                if (currentAnim != PlayerScript.AnimState.Standby)
                {
                    player.AnimationPlay(PlayerScript.AnimState.Standby);
                    currentAnim = PlayerScript.AnimState.Standby;
                    player.AirFrame.transform.localEulerAngles = Vector3.zero;

                    player.AfterBurner.StopEffect();
                }
            }
        }

        private void ShootWeaponWhileDash(GameObject[] targets)
        {
            StartCoroutine("ShootWeaponWhileDashCoroutine", targets);
        }

        /// <summary>
        /// Turns off every action except dashing, so the dash keeps moving during the shot. For
        /// each target: a shoot pose for the current dashAnim, 0.2 s, a shot at the target's latest
        /// position (or the last one read if it was destroyed), a recoil pose, 0.2 s, then the
        /// reverse pose. Null entries are skipped, but the cooldown still starts and the actions
        /// are restored.
        /// </summary>
        private IEnumerator ShootWeaponWhileDashCoroutine(GameObject[] targets)
        {
            State.SetAllValues(false);
            State.CanDash = true;
            this.CanTransform = false;

            foreach(var target in targets)
            {
                if(target == null)
                {
                    continue;
                }

                var pos = target.transform.position;

                if (dashAnim == PlayerScript.AnimState.Dash)
                {
                    player.AnimationPlay(PlayerScript.AnimState.Dash_shoot, 2f);
                }
                else if (dashAnim == PlayerScript.AnimState.BackDash)
                {
                    player.AnimationPlay(PlayerScript.AnimState.Dash_shoot_back, 2f);
                }
                else if (dashAnim == PlayerScript.AnimState.SidestepLeft)
                {
                    player.AnimationPlay(PlayerScript.AnimState.Dash_shoot_left, 2f);
                }
                else if (dashAnim == PlayerScript.AnimState.SidestepRight)
                {
                    player.AnimationPlay(PlayerScript.AnimState.Dash_shoot_right, 2f);
                }

                yield return new WaitForSeconds(0.2f);
                if (target != null)
                {
                    pos = target.transform.position;
                }

                // ここで弾を発射する
                weapon.CreateBullet(weapon.ShotPos, pos);

                if (dashAnim == PlayerScript.AnimState.Dash)
                {
                    player.AnimationPlay(PlayerScript.AnimState.Dash_recoil, 2f);
                }
                else if (dashAnim == PlayerScript.AnimState.BackDash)
                {
                    player.AnimationPlay(PlayerScript.AnimState.Dash_recoil_back, 2f);
                }
                else if (dashAnim == PlayerScript.AnimState.SidestepLeft)
                {
                    player.AnimationPlay(PlayerScript.AnimState.Dash_recoil_left, 2f);
                }
                else if (dashAnim == PlayerScript.AnimState.SidestepRight)
                {
                    player.AnimationPlay(PlayerScript.AnimState.Dash_recoil_right, 2f);
                }

                yield return new WaitForSeconds(0.2f);

                if (dashAnim == PlayerScript.AnimState.Dash)
                {
                    player.AnimationPlay(PlayerScript.AnimState.Dash_shoot_reverse);
                }
                else if (dashAnim == PlayerScript.AnimState.BackDash)
                {
                    player.AnimationPlay(PlayerScript.AnimState.Dash_shoot_back_reverse);
                }
                else if (dashAnim == PlayerScript.AnimState.SidestepLeft)
                {
                    player.AnimationPlay(PlayerScript.AnimState.Dash_shoot_left_reverse);
                }
                else if (dashAnim == PlayerScript.AnimState.SidestepRight)
                {
                    player.AnimationPlay(PlayerScript.AnimState.Dash_shoot_right_reverse);
                }
            }

            FireButton.StartCooltime(weapon.CoolTime);

            State.SetAllValues(true);
            this.CanTransform = true;
        }

        private void ShootWeapon(GameObject[] targets)
        {
            StartCoroutine("ShootWeaponCoroutine", targets);
        }

        /// <summary>
        /// Blocks all actions and transforming while firing. For each target: Shoot, 0.2 s, a shot
        /// at the newest known position, Recoil, 0.2 s. The cooldown then starts, and 0.075 s later
        /// Standby plays and the actions return, so a single target locks the robot for 0.475 s.
        /// </summary>
        private IEnumerator ShootWeaponCoroutine(GameObject[] targets)
        {
            State.SetAllValues(false);
            this.CanTransform = false;

            // ターゲット方向を向く
            LookAtTarget();

            foreach (var target in targets)
            {
                if (target == null)
                {
                    continue;
                }

                var pos = target.transform.position;

                player.AnimationPlay(PlayerScript.AnimState.Shoot, 2f);
                yield return new WaitForSeconds(0.2f);
                if (target != null)
                {
                    pos = target.transform.position;
                }

                // ここで弾を発射する
                weapon.CreateBullet(weapon.ShotPos, pos);

                player.AnimationPlay(PlayerScript.AnimState.Recoil, 2f);
                yield return new WaitForSeconds(0.2f);
            }

            FireButton.StartCooltime(weapon.CoolTime);
            yield return new WaitForSeconds(0.075f);
            
            player.AnimationPlay(PlayerScript.AnimState.Standby);
            currentAnim = PlayerScript.AnimState.Standby;

            State.SetAllValues(true);
            this.CanTransform = true;
        }

        /// <summary>
        /// Starts a dash along the flick; nothing happens while a deathblow runs or State disallows
        /// dashing. It calls base.OnUpFlick.
        /// </summary>
        public override void OnFlick(Vector3 direction)
        {
            if (deathblow != null && deathblow.IsActive)
            {
                return;
            }

            if (!State.CanDash)
            {
                return;
            }

            base.OnUpFlick();
            isDashing = true;
            player.EnCoefficient = ROBO_DASH_EN_COEFFICIENT;
            // Flick y maps to local z: (0, 1) becomes (0, 0, 1).
            dashDirection = new Vector3(direction.x, 0, direction.y);

            player.AirFrame.transform.localRotation = Quaternion.identity;

            if (roboTarget)
            {
                LookAtTarget();
            }

            DashEffectDirection d = DashEffectDirection.FRONT;

            // The larger axis picks the dash type, and a tie such as (0.5, 0.5) counts as
            // vertical. Sidesteps keep the facing from LookAtTarget. Front and back dashes
            // override it: a forward dash faces the dash direction and a back dash faces away from
            // it.
            if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
            {
                if(direction.x < 0)
                {
                    d = DashEffectDirection.LEFT;
                    dashAnim = PlayerScript.AnimState.SidestepLeft;
                }
                else
                {
                    d = DashEffectDirection.RIGHT;
                    dashAnim = PlayerScript.AnimState.SidestepRight;
                }
            }
            else
            {
                if (direction.y < 0)
                {
                    dashAnim = PlayerScript.AnimState.BackDash;
                    d = DashEffectDirection.BACK;
                    transform.LookAt(transform.position - transform.rotation * dashDirection);
                }
                else
                {
                    dashAnim = PlayerScript.AnimState.Dash;
                    d = DashEffectDirection.FRONT;
                    transform.LookAt(transform.position + transform.rotation * dashDirection);
                }
            }

            player.AfterBurner.SetPower(1f);
            player.AfterBurner.ChangeDirection(d);
            player.AfterBurner.PlayEffect();

            player.DashEffect.ChangeDirection(d);
            player.DashEffect.PlayEffect();


            // The dash effect points opposite the dash in world space.
            RoboDashEffect.ShowEffect(transform.rotation * -dashDirection);

            SoundManager.Instance.PlaySE(20);
        }

        // タップした位置のターゲットに移る
        public override void OnTap(Vector2 tapPos)
        {
            if (deathblow != null && deathblow.IsActive)
            {
                deathblow.OnTap(tapPos);
                return;
            }

            // Only taps in the middle half of the screen height count; with a height of 1000, y
            // must be from 250 to 750.
            float line = Screen.height / 4f;

            if (tapPos.y < line || tapPos.y > line * 3)
            {
                return;
            }

            // A tap on the right half calls FindLeftTarget, and a tap on the left half calls
            // FindRightTarget. The old marker is destroyed but the field keeps it, so Update
            // rebuilds the marker on the new target.
            if (tapPos.x > Screen.width / 2f)
            {
                var target = FindLeftTarget();
                if (target)
                {
                    roboTarget = target;
                    Camera.Target = roboTarget;

                    if (lockOnMarker)
                    {
                        Destroy(lockOnMarker);
                    }
                }
            }
            else
            {
                var target = FindRightTarget();
                if (target)
                {
                    roboTarget = target;
                    Camera.Target = roboTarget;

                    if(lockOnMarker)
                    {
                        Destroy(lockOnMarker);
                    }
                }
            }
        }

        /// <summary>
        /// Among the other active enemies with a positive cross-product y, returns the one whose
        /// direction is closest in angle to the current target's. With the target straight ahead on
        /// +z, an enemy at -x gives cross.y = 0·0 − (−1)·1 = 1 and qualifies. Enemies exactly in
        /// line give 0 and are left out; with no current target or no candidate, the result is
        /// null.
        /// </summary>
        private GameObject FindRightTarget()
        {
            if (roboTarget == null)
            {
                return null;
            }

            var base_dir = (roboTarget.transform.position - this.transform.position).normalized;

            var enemies = EnemyManagerScript.Instance.GetActiveEnemies();

            GameObject nextTarget = null;
            float nextTargetProduct = -1;

            foreach (var enemy in enemies)
            {
                if (enemy == roboTarget)
                {
                    continue;
                }

                var enemy_dir = enemy.transform.position - this.transform.position;
                var cross = Vector3.Cross(enemy_dir, base_dir);

                if (cross.y > 0)
                {
                    var d = Vector3.Dot(enemy_dir.normalized, base_dir);

                    if (d > nextTargetProduct)
                    {
                        nextTargetProduct = d;
                        nextTarget = enemy;
                    }
                }
            }

            return nextTarget;
        }

        /// <summary>
        /// The mirror of FindRightTarget: it keeps enemies with a negative cross-product y, such as
        /// one at +x when the target lies ahead on +z.
        /// </summary>
        private GameObject FindLeftTarget()
        {
            if (roboTarget == null)
            {
                return null;
            }

            var base_dir = (roboTarget.transform.position - this.transform.position).normalized;

            var enemies = EnemyManagerScript.Instance.GetActiveEnemies();

            GameObject nextTarget = null;
            float nextTargetProduct = -1;

            foreach (var enemy in enemies)
            {
                if (enemy == roboTarget)
                {
                    continue;
                }

                var enemy_dir = enemy.transform.position - this.transform.position;
                var cross = Vector3.Cross(enemy_dir, base_dir);

                if (cross.y < 0)
                {
                    var d = Vector3.Dot(enemy_dir.normalized, base_dir);

                    if(d > nextTargetProduct)
                    {
                        nextTargetProduct = d;
                        nextTarget = enemy;
                    }
                }
            }

            return nextTarget;
        }

        // ステージ外に触れたら初期位置に戻る
        public override void OnTriggerBattleAreaExit(Collider other)
        {
            // Ends any dash, then places the robot at the closest point on the exited collider's
            // bounds, plus 2 units toward the world origin; at (50, 0, 0), that offset is (−2, 0,
            // 0).
            isDashing = false;
            player.EnCoefficient = 1f;
            RoboDashEffect.StopEffect();
            player.AnimationPlay(PlayerScript.AnimState.Standby);
            currentAnim = PlayerScript.AnimState.Standby;

            transform.position = other.ClosestPointOnBounds(transform.position) + (-transform.position.normalized * 2f);
        }

        public override void OnCollisionEnter(Collision other)
        {
            // A collision only matters while dashing, when it ends the dash.
            if (isDashing)
            {
                isDashing = false;
                player.EnCoefficient = 1f;
                RoboDashEffect.StopEffect();
                player.AnimationPlay(PlayerScript.AnimState.Standby);
                currentAnim = PlayerScript.AnimState.Standby;
            }
        }

        /// <summary>
        /// Swaps between the two weapon types: a homing missile weapon becomes a beam weapon, and
        /// any other weapon becomes a homing missile weapon.
        /// </summary>
        public void ChangeWeapon()
        {
            // The new weapon component takes the main robo weapon's stats, as Start gives them.
            if (weapon is HomingMissileWeapon)
            {
                Destroy(this.weapon);
                this.weapon = this.gameObject.AddComponent<BeamWeapon>();
            }
            else
            {
                Destroy(this.weapon);
                this.weapon = this.gameObject.AddComponent<HomingMissileWeapon>();
            }
            var mainRoboWeapon = UserAccessor.GetMainRoboWeapon();
            weapon.Init(player.AttackCoefficient, mainRoboWeapon, MasterAccessor.GetPartsMaster(mainRoboWeapon.partsId), player.Element);
        }

        public override void OnClickFire()
        {
            // Firing needs CanAttack and a finished cooldown; the shooting coroutines clear
            // CanAttack, so a new volley cannot start during one.
            if (!State.CanAttack)
            {
                return;
            }

            if (!FireButton.IsCooled)
            {
                return;
            }

            base.OnClickFire();

            // While dashing, the shot goes at roboTarget; if that is null, nothing fires but the
            // cooldown still runs. With no lock-on marker, the aim point is a temporary
            // DummyTarget placed LOCK_ON_RANGE ahead and destroyed after 5 s. Otherwise the locked
            // target is used.
            if (isDashing)
            {
                ShootWeaponWhileDash(new GameObject[]{ roboTarget });
            }
            else if (lockOnMarker == null)
            {
                GameObject dummy = new GameObject("DummyTarget");
                dummy.transform.position = transform.position + transform.forward * LOCK_ON_RANGE;
                Destroy(dummy, 5f);

                ShootWeapon(new GameObject[] { dummy });
            }
            else
            {
                ShootWeapon(new GameObject[] { roboTarget});
            }
        }

        public void LookAtTarget()
        {
            // The target's height is replaced with the robot's, so the robot turns only about the
            // vertical axis.
            if (roboTarget)
            {
                var lookAtPos = roboTarget.transform.position;
                lookAtPos.y = transform.position.y;
                transform.LookAt(lookAtPos);
            }
        }

        /// <summary>
        /// Clears the lock; unless non-target mode is set, Update picks a new target on the next
        /// frame.
        /// </summary>
        public void RemoveTarget()
        {
            roboTarget = null;

            if (lockOnMarker)
            {
                Destroy(lockOnMarker);
            }
        }

        public void SetNonTargetMode()
        {
            isNonTargetMode = true;
        }

        /// <summary>
        /// Adds the tutorial deathblow, so OnTransformed also shows its button.
        /// </summary>
        public void SetTutorialDeathblow()
        {
            deathblow = this.gameObject.AddComponent<Deathblow0>();
            deathblow.Init(this);

            player.DeathblowBtn.gameObject.SetActive(true);
        }
    }
}
