/*
 * Drives the player's craft in battle: Awake loads base stats from GameData.PD and builds the
 * model, Start wires the fighter and robot behaviours and the HP and energy bars, and Update turns
 * a held drag into a clamped input vector passed to the active mode's Move each frame. OnDigitDown
 * and OnDigitUp sort each gesture into a tap or a four-way flick and forward it to CurrentMode,
 * while Transform swaps CurrentMode between FighterScript and RobotScript. Energy drains every
 * frame, and energy or HP falling under 1 ends the game through GameMainScript unless tutorial
 * mode holds them at 1. Each hit grants a timed, blinking invincibility run by coroutines started
 * by name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Common;

namespace Battle {
    public class PlayerScript : AirBaseScript {
        //機体が可動するのは-45～45度
        private const float AIR_FRAME_MAX_ROLL = 45.0f;
        //機体の最大傾き
        private const float AIR_FRAME_MAX_ANGLE = 10.0f;
        //フライトモード時に昇り切れる上限
        public const float VERTICAL_POS_LIMIT_TOP = 3.0f;
        //フライトモード時に降りられる下限
        public const float VERTICAL_POS_LIMIT_BOTTOM = -0.5f;
        //自動上昇が働く範囲
        public const float VERTICAL_POS_LEVELING_RANGE = 0.5f;
        //擬音が認められる時間
        private const float FLICK_TIME = 0.5f;
        //被弾後の無敵時間
        private const float INVINCIBLE_TIME = 2.0f;
        //変形状態管理
        private Defined.E_AIR_FRAME_TRANSFORM TransformID;
        //攻撃ボタン
        public Button FireBtn;
        public GameObject FireBtnRoot;
        //自動発射ボタン
        public Button AutoBtn;
        //ディスラプターショットボタン
        public Button DeathblowBtn;
        [System.NonSerialized]
        public GameObject Target;
        [System.NonSerialized]
        public bool IsTutorialMode = false;
        /// <summary>
        /// Set and cleared only by BecomeInvincibleCoroutine; while true, hits deal no damage, but
        /// the HP bar is still refreshed and collisions still bounce the player.
        /// </summary>
        public bool IsInvincible = false;
        public GameObject AirFrame;
        public GameObject Parts;
        public GameObject Mesh;
        public GameObject ValcanShot;
        //以下タッチ操作用
        private Vector3 StartTapPos; //タッチ開始点
        private Vector3 EndTapPos; //タッチ終了点
        /// <summary>
        /// Grows by Time.deltaTime on each frame OnDigitDrag runs during a touch and is reset to 0
        /// on every path of OnDigitUp, so at release it holds how long the finger was down.
        /// </summary>
        private float DragTime;      //ドラッグをしている時間。擬音判定に使用
        private bool tapFlg;           //タップフラグ
        /// <summary>
        /// Becomes true once the pointer strays further than TAP_MIN_RANGE from the start point,
        /// and is cleared on both press and release.
        /// </summary>
        public bool IsTapAndMoved;
        /// <summary>
        /// Set in Start to half the screen size, so a drag of that many pixels gives a full input
        /// of ±1 on that axis.
        /// </summary>
        private float MaxDigitX;    //最大値X
        private float MaxDigitY;    //最大値Y
        /// <summary>
        /// Scales with screen width: on a 1080-pixel-wide screen a release closer than 21.6 px to
        /// the start point counts as a tap.
        /// </summary>
        private float TAP_MIN_RANGE { get { return Screen.width / 50f; } }   //タップ認識最低範囲
        /// <summary>
        /// Per-axis thresholds in pixels: an axis of touchInput is only rewritten while the drag
        /// along it is longer than this. They are private and not assigned in this class, so they
        /// stay 0 and any movement counts.
        /// </summary>
        private float NoDigitX;     //無操作値X
        private float NoDigitY;     //無操作値Y
        /// <summary>
        /// On a 1200-pixel-wide screen a release counts as a flick only if the pointer travelled
        /// between 200 and 1200 px.
        /// </summary>
        private float FLICK_MIN_RANGE { get { return Screen.width / 6f; } }  //擬音認識最低範囲
        private float FLICK_MAX_RANGE { get { return Screen.width; } }      //擬音認識最大範囲
        public UiStatusBarScript UiHpBar;
        public UiStatusBarScript UiEnergyBar;
        public Button BtnTransform;
        public Sprite RobotModeImage;
        public Sprite AirFrameModeImage;
        public UiCharaMsgScript UiCharaMsg;
        /// <summary>
        /// Filled in Start with every Animator under Parts; each animation call plays on all of
        /// them, so the parts move together.
        /// </summary>
        private Animator[] playerAnimators;
        public DashEffectScript DashEffect;
        public AfterBurnerScript AfterBurner;
        public Slider SpeedMeter;
        public GameObject WindEffect;
        public FLICK_STATE flickState;
        public Camera RadarCamera;
        public MainCamera MainCamera;
        public GameObject Icon;
        //アニメーション用関数
        public enum AnimState {
            Transe = 0,
            TranseReverse = 1,
            Shoot = 2,
            Fly = 3,
            SidestepRight = 4,
            SidestepLeft = 5,
            Standby = 6,
            Dash = 7,
            BackDash = 8,
            Shoot_back = 9,
            Recoil_back = 10,
            Shoot_left = 11,
            Recoil_left = 12,
            Shoot_right = 13,
            Recoil_right = 14,
            Recoil = 15,
            Dash_shoot = 16,
            Dash_recoil = 17,
            Dash_shoot_back = 18,
            Dash_recoil_back = 19,
            Dash_shoot_left = 20,
            Dash_recoil_left = 21,
            Dash_shoot_right = 22,
            Dash_recoil_right = 23,
            Dash_shoot_reverse = 24,
            Dash_shoot_back_reverse = 25,
            Dash_shoot_left_reverse = 26,
            Dash_shoot_right_reverse = 27
        };

        public enum FLICK_STATE {
            NEUTRAL,
            UP,
            DOWN,
            LEFT,
            RIGHT
        };

        public GameObject cameraRoot;
        public Vector3 cameraInitPos;

        /// <summary>
        /// Receives Move, taps, flicks, collisions and area exits. Start sets it to FighterScript,
        /// and only Transform and TransformToRobo change it.
        /// </summary>
        public AirFrameBase CurrentMode;
        public FighterScript FighterScript;
        public RobotScript RobotScript;
        private int battleWarningAreaLayerID;
        private int battleShowAreaLayerID;

        public bool IsGameOver = false;

        [System.NonSerialized]
        public float EnCoefficient = 1f;

        public bool ShouldSpendEnergy = true;

        /// <summary>
        /// Set in Awake and cleared in OnDestory, so other scripts can reach the live player
        /// without holding a reference.
        /// </summary>
        public static PlayerScript Instance {
            get;
            private set;
        }

        private Vector3 initialScale;

        public System.Collections.Generic.List<GameObject> Sighters = new System.Collections.Generic.List<GameObject>();

        private void Awake () {
            Instance = this;

            //ベース機体ステータス設置
            InitBaseParameter(GameData.PD.HP, GameData.PD.Energy, GameData.PD.Armor, GameData.PD.Speed, GameData.PD.MaxRoll, GameData.PD.Attack, true, GameData.PD.Element);

            //機体用意
            CreateAirFrame();
        }

        protected override void OnDestory() {
            base.OnDestory();

            Instance = null;
        }

        /// <summary>
        /// 入力受付可能かどうかを表すフラグ
        /// </summary>
        private bool canInput = true;

        /// <summary>
        /// 入力受付可能かどうかを表すフラグ
        /// </summary>
        public bool CanInput {
            get {
                // The global GameMainScript.InputMode gate overrides the local flag: while it is
                // off, CanInput reads false whatever was last set.
                if (!GameMainScript.InputMode) return false;
                return canInput;
            }
            set {
                canInput = value;
            }
        }

        /// <summary>
        /// プレイヤーキャラの攻撃力係数
        /// </summary>
        public float AttackCoefficient {
            get {
                // An Attack of 150 gives 1.5, and 100 gives the neutral 1.
                return base.Attack / 100.0f;
            }
        }

        public bool TapFlg {
            get { return tapFlg; }
        }

        //ダメージ処理後にバウンスするかどうか
        [System.NonSerialized]
        public bool IsBounce = true;

        //アニメーション用のString
        string[] animNames = {
        "Transe",				//変形
		"TranseReverse",		//変形
		"Shoot",				//射撃
		"Fly",					//浮遊
        "SidestepRight",		//右回り
        "SidestepLeft",		    //左回り
		"Standby",				//通常
		"Dash",					//ダッシュ
		"Back_dash",			//バックダッシュ
		"Shoot_back",			//後射撃
		"Recoil_back",			//後射撃代償
		"Shoot_left",			//左射撃
		"Recoil_left",			//左射撃代償
		"Shoot_right",			//右射撃
		"Recoil_right",			//右射撃代償
		"Recoil",				//代償
        "Dash_shoot",           //ダッシュ射撃
		"Dash_recoil",          //ダッシュ射撃代償
		"Dash_shoot_back",	    //ダッシュ後射撃
		"Dash_recoil_back",     //ダッシュ後射撃代償
		"Dash_shoot_left",      //ダッシュ左射撃
		"Dash_recoil_left", 	//ロボット脚ダッシュ左射撃代償
		"Dash_shoot_right",     //ダッシュ右射撃
		"Dash_recoil_right",    //ダッシュ右射撃代償
        "Dash_shoot_reverse",   //逆ダッシュ射撃
        "Dash_shoot_back_reverse",   //逆ダッシュ後射撃
        "Dash_shoot_left_reverse",   //逆ダッシュ左射撃
        "Dash_shoot_right_reverse",   //逆ダッシュ右射撃
		};

        /// <summary>
        /// Per-axis input in the range -1 to 1. OnDigitDrag writes it, OnDigitUp zeroes it, and
        /// Update passes it to CurrentMode.Move every frame.
        /// </summary>
        private Vector2 touchInput = new Vector2();

        protected override void Start () {
            base.Start();

            //モード生成
            this.FighterScript = GetComponent<FighterScript>();
            this.RobotScript = GetComponent<RobotScript>();
            CurrentMode = this.FighterScript;
            // Both mode behaviours start disabled and only OnStartGame enables the current one,
            // although Update already calls its Move before then.
            this.FighterScript.enabled = false;
            this.RobotScript.enabled = false;
            
            // The icon's starting scale is stored, so Update can rescale from this value each
            // frame instead of compounding its own result.
            this.initialScale = this.Icon.transform.localScale;
            this.cameraInitPos = this.cameraRoot.transform.localPosition;

            playerAnimators = Parts.GetComponentsInChildren<Animator>();

            //機体
            for (int i = 0; i < playerAnimators.Length; i++) {
                // Playing "Transe" at normalized time 1 jumps every animator to the end of that
                // clip, so the craft starts in the pose the clip ends on.
                playerAnimators[i].Play("Transe", 0, 1f);
            }

            //上下移動用
            MaxDigitX = Screen.width * 0.5f;
            MaxDigitY = Screen.height * 0.5f;

            UiHpBar.InitBar(base.MaxHp);
            UiHpBar.SetBar(base.NowHp, base.MaxHp);

            UiEnergyBar.InitBar(base.MaxEnergy);
            // Energy is filled to its maximum here, while HP keeps whatever value
            // InitBaseParameter gave it in Awake, which runs before Start.
            NowEnergy = base.MaxEnergy;
            UiEnergyBar.SetBar(base.NowEnergy, base.MaxEnergy);

            battleWarningAreaLayerID = LayerMask.NameToLayer("BattleWarningArea");
            battleShowAreaLayerID = LayerMask.NameToLayer("BattleShowArea");
        }

        public void OnStartGame() {
            this.CurrentMode.enabled = true;
            this.CurrentMode.OnStartGame();
        }

        //メインループ
        void Update () {
            // The icon shrinks with the radar camera's size: at 100 it is half its initial scale,
            // at 50 a quarter, so it keeps a similar on-screen size at every zoom. This runs
            // before the game-over return, so it continues after the game ends.
            this.Icon.transform.localScale = this.initialScale * this.RadarCamera.orthographicSize / 200;
            if (IsGameOver) return;

            // While a finger is held, the drag is re-read every frame here rather than only on
            // pointer events.
            if (tapFlg) {
                OnDigitDrag();
            }

            if (ShouldSpendEnergy) {
                UseEnergy();
            }
            if (IsTutorialMode) {
                // The tutorial floor runs after the drain and before the check below, so energy
                // never drops under 1 and never ends the game.
                if (NowEnergy < 1f) NowEnergy = 1f;
            }
            UiEnergyBar.SetBar((int)NowEnergy, base.MaxEnergy);
            if (!IsGameOver) {
                // Flooring means any value under 1 ends the game; 0.9 floors to 0.
                if (System.Math.Floor(NowEnergy) <= 0d) {
                    //game over by EN          
                    GameMainScript.Instance.GameOver(GameOverReason.EN);
                    return;
                }
            }

            this.CurrentMode.Move(touchInput);
        }

        /// <summary>
        /// プレイヤーキャラの攻撃力を係数で取得
        /// </summary>
        /// <returns></returns>
        public override float GetPower() {
            // Returns a fixed 1 regardless of Attack; the attack scaling is exposed separately by
            // AttackCoefficient.
            return 1f;
        }

        /// <summary>
        /// スワイプ認識用ドラッグ開始点退避
        /// </summary>
        public void OnDigitDown() {
            // Starts a gesture: setting tapFlg makes Update call OnDigitDrag every frame until
            // OnDigitUp clears it.
            tapFlg = true;
            IsTapAndMoved = false;
            //position contains the position in pixel coordinates of that position where the mouse button was pressed
            StartTapPos = Input.mousePosition;
        }

        /// <summary>
        /// プレイヤーキャラの移動処理
        /// </summary>
        public void OnDigitDrag() {
            //// if the distance of touch start to now is large enough, it is counted as a tap and hold
            if ((StartTapPos - Input.mousePosition).magnitude > TAP_MIN_RANGE) {
                IsTapAndMoved = true;
            }

            // MoveValue points from the current pointer back to the start. X is negated, so
            // dragging right gives positive x, but y is not, so dragging down gives positive y. On
            // a 1000×600 screen, a drag 250 px right and 150 px down gives (0.5, 0.5); a drag past
            // half the screen clamps to 1.
            Vector3 MoveValue = StartTapPos - Input.mousePosition;
            if (NoDigitX < Mathf.Abs(MoveValue.x)) {
                float x = -MoveValue.x / MaxDigitX;
                touchInput.x = Mathf.Clamp(x, -1f, 1f);
            }

            if (NoDigitY < Mathf.Abs(MoveValue.y)) {
                float y = MoveValue.y / MaxDigitY;
                touchInput.y = Mathf.Clamp(y, -1f, 1f);
            }

            DragTime += Time.deltaTime;
        }

        /// <summary>
        /// Zeroes the input first, so the mode stops moving at once, then sorts the gesture in
        /// order: a short move is a tap at the release point; otherwise a hold longer than
        /// FLICK_TIME (0.5 s) or a travel outside the flick range is dropped; anything left is a
        /// flick.
        /// </summary>
        public void OnDigitUp() {
            tapFlg = false;
            IsTapAndMoved = false;
            touchInput.x = 0f;
            touchInput.y = 0f;

            EndTapPos = Input.mousePosition;
            Vector3 Vec = EndTapPos - StartTapPos;
            float VecRange = Vec.magnitude;

            if (VecRange < TAP_MIN_RANGE) {
                this.CurrentMode.OnTap(new Vector2(EndTapPos.x, EndTapPos.y));

                DragTime = 0;
                return;
            }

            if (DragTime > FLICK_TIME) {
                DragTime = 0;
                return;
            }
            DragTime = 0;

            //if range is over the maximum len of flick , retern
            if (VecRange < FLICK_MIN_RANGE || VecRange > FLICK_MAX_RANGE) {
                return;
            }

            // Vec is the end point minus the start point in screen pixels, so a positive y is an
            // upward flick. The longer axis picks the direction; on an exact diagonal (|x| equals
            // |y|) neither branch runs, but OnFlick below still gets the normalised vector.
            if (Mathf.Abs(Vec.y) < Mathf.Abs(Vec.x)) {
                if (0 < Vec.x) {
                    CurrentMode.OnRightFlick();
                }
                else if (0 > Vec.x) {
                    CurrentMode.OnLeftFlick();
                }
            }
            else if (Mathf.Abs(Vec.x) < Mathf.Abs(Vec.y)) {
                if (0 < Vec.y) {
                    CurrentMode.OnUpFlick();
                }
                else if (0 > Vec.y) {
                    CurrentMode.OnDownFlick();
                }
            }

            CurrentMode.OnFlick(Vec.normalized);

        }

        protected float UseEnergy() {
            NowEnergy -= Time.deltaTime * EnCoefficient;
            return NowEnergy;
        }

        //変形
        public void Transform() {

            // Does nothing when the active mode reports CanTransform false. In both branches, the
            // outgoing mode's OnTransformRevert runs while it is still CurrentMode, then the
            // behaviours are swapped, then the new mode's OnTransformed runs.
            if (!this.CurrentMode.CanTransform) return;

            if (this.TransformID == Defined.E_AIR_FRAME_TRANSFORM.FIGHTER) {
                // The rotation of Parts is reset to the default angles before switching to robot,
                // so the robot starts from the default pose whatever tilt the fighter had.
                Vector3 euler = Parts.transform.localEulerAngles;
                euler.x = Defined.AIR_FRAME_DEFAULT_ROTATION_X;
                euler.y = Defined.AIR_FRAME_DEFAULT_ROTATION_Y;
                euler.z = Defined.AIR_FRAME_DEFAULT_ROTATION_Z;
                Parts.transform.localEulerAngles = euler;

                // Passing speed 1 undoes any other speed left on the animators by an earlier
                // AnimationPlay.
                AnimationPlay(AnimState.TranseReverse, 1.0f);
                TransformID = Defined.E_AIR_FRAME_TRANSFORM.ROBOT;

                //ロボタカ変形
                CurrentMode.OnTransformRevert();
                CurrentMode = this.RobotScript;
                this.FighterScript.enabled = false;
                this.RobotScript.enabled = true;
                CurrentMode.OnTransformed();

                BtnTransform.image.sprite = AirFrameModeImage;
            }
            else {
                AnimationPlay(AnimState.Transe, 1.0f);
                TransformID = Defined.E_AIR_FRAME_TRANSFORM.FIGHTER;

                CurrentMode.OnTransformRevert();
                CurrentMode = this.FighterScript;
                this.RobotScript.enabled = false;
                this.FighterScript.enabled = true;
                CurrentMode.OnTransformed();

                BtnTransform.image.sprite = RobotModeImage;
            }

            //Sound
            SoundManager.Instance.PlaySE(4);
        }

        /// <summary>
        /// 戦闘中強制で戻す
        /// </summary>
        public void TransformToRobo(bool nonTargetMode) {
            // A forced version of Transform's fighter-to-robot branch: it skips the CanTransform
            // check, never calls the robot's OnTransformed, plays no sound and leaves the animator
            // speed as it was. With nonTargetMode set, the robot is also switched into its
            // non-target mode.
            Vector3 euler = Parts.transform.localEulerAngles;
            euler.x = Defined.AIR_FRAME_DEFAULT_ROTATION_X;
            euler.y = Defined.AIR_FRAME_DEFAULT_ROTATION_Y;
            euler.z = Defined.AIR_FRAME_DEFAULT_ROTATION_Z;
            Parts.transform.localEulerAngles = euler;

            for (int i = 0; i < playerAnimators.Length; i++) {
                playerAnimators[i].Play("TranseReverse");
            }
            TransformID = Defined.E_AIR_FRAME_TRANSFORM.ROBOT;

            //ロボタカ変形
            CurrentMode.OnTransformRevert();
            CurrentMode = this.RobotScript;
            this.FighterScript.enabled = false;
            this.RobotScript.enabled = true;

            BtnTransform.image.sprite = AirFrameModeImage;

            if (nonTargetMode) {
                this.RobotScript.SetNonTargetMode();
            }
        }

        //アニメーションプレイ用
        public void AnimationPlay(AnimState animeState, float animeSpeed = 1.0f) {
            // Every animator gets the same speed and clip, and that speed stays set for later Play
            // calls on those animators.
            for (int i = 0; i < playerAnimators.Length; i++) {
                playerAnimators[i].speed = animeSpeed;
                playerAnimators[i].Play(animNames[(int)animeState]);
            }
        }

        //機体生成
        public void CreateAirFrame() {
            // Builds the model under Mesh, then scales Parts to a fifth and gives it the same
            // default rotation the transform code restores.
            AirFrameCreate.CreateMainAirFrame(Mesh);
            Parts.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            Parts.transform.localEulerAngles = new Vector3(Defined.AIR_FRAME_DEFAULT_ROTATION_X, Defined.AIR_FRAME_DEFAULT_ROTATION_Y, Defined.AIR_FRAME_DEFAULT_ROTATION_Z);
        }

        private void OnTriggerEnter(Collider other) {
            //temporary solution: when the player gameobject touches the 
            //               bounding box layer , does not process collision
            if (other.tag == "BattleShowArea" || other.tag == "BattleWarningArea" || other.tag == "Player") return;
            // Damage and a 2-second blinking invincibility apply only when not already invincible;
            // the HP floor, bar refresh and game-over check below run for every other trigger.
            if (!IsInvincible) {
                //Enemy lazerがぶつかた時
                this.JudgeCollisionDamage(other.gameObject);
                this.BecomeInvincible(INVINCIBLE_TIME, shouldBlink: true);

                SoundManager.Instance.PlaySE(19);
            }
            if (IsTutorialMode) {
                if (NowHp < 1f) NowHp = 1f;
            }
            UiHpBar.SetBar(base.NowHp, base.MaxHp);
            if (!IsGameOver) {
                // Flooring means HP under 1 ends the game, for example 0.5.
                if (System.Math.Floor(NowHp) <= 0d) {
                    //game over by HP
                    GameMainScript.Instance.GameOver(GameOverReason.HP);
                }
            }
        }

        void OnTriggerExit(Collider other) {
            // Only leaving the show area is passed to the mode; leaving the warning area is not.
            if (other.tag == "BattleShowArea"){    
                this.CurrentMode.OnTriggerBattleAreaExit(other);
            }
        }

        /// <summary>
        /// Unlike OnTriggerEnter, no tag is filtered, and the bounce runs even while invincible.
        /// The mode receives the collision last, after damage and the HP check.
        /// </summary>
        void OnCollisionEnter(Collision other) {
            if (!IsInvincible) {
                //Enemy lazerがぶつかた時
                this.JudgeCollisionDamage(other.gameObject);
                this.BecomeInvincible(INVINCIBLE_TIME, shouldBlink: true);
            }

            //バウンス
            if (IsBounce) {
                Bounce(other);
            }

            if (IsTutorialMode) {
                if (NowHp < 1f) NowHp = 1f;
            }
            UiHpBar.SetBar(base.NowHp, base.MaxHp);
            if (!IsGameOver && NowHp <= 0f) {          
                //game over by HP
                GameMainScript.Instance.GameOver(GameOverReason.HP);
            }

            CurrentMode.OnCollisionEnter(other);
        }

        /// <summary>
        /// 体力を全快する
        /// </summary>
        public void Repair() {
            // Refills HP and energy and refreshes both bars; the energy bar gets an int, as in
            // Update.
            this.NowHp = this.MaxHp;
            this.NowEnergy = this.MaxEnergy;
            this.UiHpBar.SetBar(this.NowHp, this.MaxHp);
            this.UiEnergyBar.SetBar((int)this.NowEnergy, this.MaxEnergy);
        }

        public void DisableCollider() {
            GetComponent<BoxCollider>().enabled = false;
        }

        public void EnableCollider() {
            GetComponent<BoxCollider>().enabled = true;
        }

        public void SetTrigger(bool value) {
            GetComponent<BoxCollider>().isTrigger = value;
        }

        /// <summary>
        /// ゲームオーバー処理
        /// </summary>
        public void GameOver() {
            // IsGameOver makes Update return before input, drain and Move. The 100-second
            // invincibility without blinking keeps later hits from dealing damage.
            IsGameOver = true;
            CanInput = false;

            BecomeInvincible(100f, shouldBlink: false);
        }

        public void GameOverWithExplosion() {
            this.IsGameOver = true;
            // Hides the AirFrame model and starts the explosion loop by name.
            this.AirFrame.SetActive(false);
            this.CanInput = false;
            this.BecomeInvincible(100f, shouldBlink: false);
            this.StartCoroutine("ExplodeCoroutine");
        }

        /// <summary>
        /// Spawns one ExplosionMini every 0.3 s at a random point within 0.5 units of the player on
        /// each axis. It loops until the coroutine stops or the object is disabled or destroyed.
        /// The prefab is fetched once, through ResourceManager's cache.
        /// </summary>
        IEnumerator ExplodeCoroutine() {
            var loadedObject = ResourceManager.Instance.GetGameObject("Prefabs/Battle/Effects/ExplosionMini");
            while (true) {
                GameObject.Instantiate(loadedObject, this.transform.position + new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f)), Quaternion.identity);
                yield return new WaitForSeconds(0.3f);
            }
        }

        public void BecomeInvincible(float time, bool shouldBlink) {
            // Started by name, so BlinkTimerCoroutine can later stop BlinkCoroutine by the same
            // name; one still running is stopped first, so its end cannot cut this one short.
            this.StopCoroutine("BecomeInvincibleCoroutine");
            this.StartCoroutine("BecomeInvincibleCoroutine", time);

            if (shouldBlink) {
                this.Blink(time);
            }
        }

        public IEnumerator BecomeInvincibleCoroutine(float time) {
            // Because BecomeInvincible stops this coroutine before restarting it, the flag clears
            // once the time from the latest call has passed.
            IsInvincible = true;
            yield return new WaitForSeconds(time);
            IsInvincible = false;
        }

        public void Blink(float time) {
            this.StartCoroutine("BlinkTimerCoroutine", time);
            // The toggling loop runs without end; the timer started just before stops it after
            // time seconds.
            this.StartCoroutine("BlinkCoroutine");
        }

        IEnumerator BlinkTimerCoroutine(float time) {
            yield return new WaitForSeconds(time);
            //If the renderers were enabled when the stop coroutine, enable all of them
            Renderer[] rnderers = Parts.GetComponentsInChildren<Renderer>();
            foreach (var rnderer in rnderers) {
                rnderer.enabled = true;
            }
            this.StopCoroutine("BlinkCoroutine");
        }

        /// <summary>
        /// ダメージ後の点滅
        /// </summary>
        /// <returns></returns>
        IEnumerator BlinkCoroutine() {
            // The renderers are gathered once. Each pass flips every renderer, so the model turns
            // on and off every 0.1 s until BlinkTimerCoroutine stops the loop.
            Renderer[] rnderers = Parts.GetComponentsInChildren<Renderer>();
            while (true) {
                foreach (var rnderer in rnderers) {
                    rnderer.enabled = !rnderer.enabled;
                }
                //点滅周期time
                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>
        /// Pushes the player 4 units away from the other object's position over 0.5 s, shaking the
        /// camera and the model for the same time, and blocks input until OnBounceComplete. The
        /// target is then rotated by a random yaw of up to 3 degrees; the rotation is applied to a
        /// world position, so it turns about the world origin. The target's height comes from
        /// localPosition.y.
        /// </summary>
        void Bounce(Collision other) {
            float time = 0.5f;
            CanInput = false;
            MainCamera.ShakeCamera(time, 0.3f);
            Vector3 targetPosition = transform.position + (transform.position - other.gameObject.transform.position).normalized * 4f;
            Quaternion rotation = Quaternion.Euler(0f, Random.Range(-3f, 3f), 0f);
            targetPosition = rotation * targetPosition;
            targetPosition.y = transform.localPosition.y;
            iTween.MoveTo(gameObject, iTween.Hash(
                "time", time,
                "position", targetPosition,
                "easeType", iTween.EaseType.easeOutCirc,
                "oncomplete", "OnBounceComplete",
                "oncompletetarget", gameObject,
                "onupdate", "OnBounceUpdate",
                "onupdatetarget", gameObject
                )
            );
            iTween.ShakeRotation(AirFrame, iTween.Hash(
                "time", time,
                "x", 10,
                "y", 10,
                "z", 10,
                "easeType", iTween.EaseType.easeOutCirc
            ));
        }

        void OnBounceUpdate() {
            // iTween calls this on each step of the push, holding the height within the
            // flight-mode limits of -0.5 to 3.
            if (transform.localPosition.y > VERTICAL_POS_LIMIT_TOP) {
                transform.localPosition = new Vector3(transform.localPosition.x, VERTICAL_POS_LIMIT_TOP, transform.localPosition.z);
            }
            if (transform.localPosition.y < VERTICAL_POS_LIMIT_BOTTOM) {
                transform.localPosition = new Vector3(transform.localPosition.x, VERTICAL_POS_LIMIT_BOTTOM, transform.localPosition.z);
            }
        }

        void OnBounceComplete() {
            CanInput = true;
        }

        public void OnClickFire() {
            // Chooses the mode by TransformID rather than CurrentMode; both transform methods
            // update the two together.
            if (this.TransformID == Defined.E_AIR_FRAME_TRANSFORM.FIGHTER) {
                this.FighterScript.OnClickFire();
            }
            else {
                this.RobotScript.OnClickFire();
            }
        }

        public void SetTutorialMode() {
            this.IsTutorialMode = true;
        }

        public void ShowSighters() {
            // Switches every object in Sighters on; HideSighters below switches them all off.
            foreach(var sighter in this.Sighters) {
                sighter.SetActive(true);
            }
        }

        public void HideSighters() {
            foreach (var sighter in this.Sighters) {
                sighter.SetActive(false);
            }
        }
    }
}
