/*
 * Drives one enemy or obstacle in battle: setup, hit handling, death, HP bar and score. Start
 * marks it an obstacle when its parent is named Obstacles, applies the boss-only icons and passes
 * the inspector values to InitBaseParameter. Trigger and collision hits record a hit point, let
 * JudgeCollisionDamage apply damage, refresh the HP bar and call Death once HP reaches zero. Death
 * reports to EnemyManagerScript, explodes, hides the renderers and destroys the object 0.2 seconds
 * later.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle {
    public class EnemyScript : AirBaseScript {

        public int ID;
        public Defined.E_CLEAR_ID TargetFlg = Defined.E_CLEAR_ID.NOTHING;

        /// <summary>
        /// These starting values reach the base class only through InitBaseParameter in Start.
        /// </summary>
        public int hpInspector = 10;
        public int energyInspector = 100;
        public float armorInspector = 1f;
        public float speedInspector = 5f;
        public float rollInspector = 20f;
        public int attackInspector = 10;
        public Common.Element ElementInspector = new Common.Element();

        private bool visibled;
        public bool Visibled {
            get {
                return this.visibled;
            }
        }

        public GameObject AirFrame;
        public Slider HPSlider;
        public bool UseBossExplosion;
        public GameObject RadarIcon;

        private GameObject clearTargetIcon;

        /// <summary>
        /// Set in Start from the parent's name. EnemyRadarIconScript reads it to decide whether its
        /// icon tracks this enemy.
        /// </summary>
        [System.NonSerialized]
        public bool IsObstacle;

        private GameObject damagePrefab;
        private GameObject damageRoot;
        private Vector3 hitPos;
        private Renderer[] renderers;

        protected override void Start() {
            base.Start();

            // Requires a parent, since transform.parent is read directly.
            if(this.transform.parent.name == "Obstacles")
            {
                IsObstacle = true;
            }

            // Cached once; Show and Hide toggle exactly these renderers, children included.
            renderers = GetComponentsInChildren<Renderer>();

            // Replaces any inspector value with the child named RadarIcon, which must exist.
            RadarIcon = transform.Find("RadarIcon").gameObject;
            if(IsObstacle == false && TargetFlg == Defined.E_CLEAR_ID.BOSS)
            {
                var mark     = RadarIcon.GetComponent<SpriteRenderer>();
                mark.sprite  = ResourceManager.Instance.GetSprite("Graphics/UI/battle", "icon_boss");
            }

            // Bosses get a target icon even as obstacles, while the boss radar sprite above is
            // skipped for obstacles.
            if(TargetFlg == Defined.E_CLEAR_ID.BOSS)
            {
                this.clearTargetIcon = Instantiate(ResourceManager.Instance.GetGameObject("Prefabs/Battle/TargetIcon"));
                this.clearTargetIcon.GetComponent<TargetIconScript>().Init(this);
            }

            InitBaseParameter(hpInspector, energyInspector, armorInspector, speedInspector, rollInspector, attackInspector, false, ElementInspector);

            damagePrefab = ResourceManager.Instance.GetGameObject("Prefabs/Battle/Damage");
            damageRoot = GameObject.FindGameObjectWithTag("DamageRoot");
        }

        protected override void Explosion(float size) {
            if(UseBossExplosion) {
                var explosion = ObjectPool.Instance.GetInstance(ResourceManager.Instance.GetGameObject("Prefabs/Battle/Effects/BigExplosion"), transform.position, transform.rotation);
                explosion.GetComponent<ExplosionScript>().StartExplosion(size);
            } else {
                var explosion = ObjectPool.Instance.GetInstance(ResourceManager.Instance.GetGameObject("Prefabs/Battle/Effects/Explosion"), transform.position, transform.rotation);
                explosion.GetComponent<ExplosionScript>().StartExplosion(size);
            }
        }

        private void OnTriggerEnter(Collider other) {
            // Skips hits once HP is at or below zero, so Death does not run again.
            if(NowHp <= 0) {
                //プレイヤーの攻撃だった場合HPがマイナスになっているので処理を終える
                return;
            }

            // Recorded before damage is judged, because OnDamaged reads hitPos to place the damage
            // number.
            hitPos = other.ClosestPointOnBounds(transform.position);
            JudgeCollisionDamage(other.gameObject);

            if(HPSlider) {
                SetEnemyHP();
            }

            if(NowHp <= 0) {
                Death();
            }
        }

        protected override void OnDamaged(float damage) {
            base.OnDamaged(damage);

            // Without an object tagged DamageRoot no number appears, but the sound still plays.
            if(damageRoot != null) {
                var damageObj = ObjectPool.Instance.GetInstance(damagePrefab, damageRoot.transform);
                damageObj.GetComponent<DamageScript>().Init(hitPos, (int)damage);
            }

            Common.SoundManager.Instance.PlaySE(19);
        }

        void OnCollisionEnter(Collision other) {
            if(NowHp <= 0) {
                //プレイヤーの攻撃だった場合HPがマイナスになっているので処理を終える
                return;
            }

            // Only the first contact is used. With no contacts, hitPos keeps its previous value.
            foreach(ContactPoint contact in other.contacts) {
                hitPos = contact.point;
                break;
            }

            JudgeCollisionDamage(other.gameObject);

            if(HPSlider) {
                SetEnemyHP();
            }

            if(NowHp <= 0) {
                Death();
            }
        }

        private void Death() {
            EnemyManagerScript.Instance.AddDestroyedEnemyInfo(this);
            Common.SoundManager.Instance.PlaySE(18);
            Explosion(1);
            // Renderers go dark at once while the object lingers 0.2 seconds.
            Hide();
            Destroy(this.gameObject, 0.2f);
        }

        public void DeathBlowDamage() {
            // Sets HP to zero directly and calls Death, without going through JudgeCollisionDamage
            // or OnDamaged.
            this.NowHp = 0;
            Death();
        }

        public void OnBecameVisible() {
            visibled = true;
            if(HPSlider)
                HPSlider.gameObject.SetActive(true);
        }

        public void OnBecameInvisible() {
            visibled = false;
            if(HPSlider)
                HPSlider.gameObject.SetActive(false);
        }

        private void OnWillRenderObject() {
            if(HPSlider) {
                // Turns the HP bar's parent to the main camera's rotation so the bar faces the
                // screen.
                HPSlider.transform.parent.transform.rotation = Camera.main.transform.rotation;
            }
        }

        public void SetEnemyHP() {
            float nowHp = this.NowHp;
            float maxHp = this.MaxHp;

            if(HPSlider) {
                // Gives a percentage from 0 to 100: NowHp 25 of MaxHp 100 gives 25.
                HPSlider.value = nowHp / maxHp * 100.0f;
            }
        }

        public int GetDestructionScore() {
            // Damage taken. HP can end below zero, so this may exceed MaxHp.
            float difHp = MaxHp - NowHp;

            // Example: 10 damage at 100 seconds gives ceil(10 * 50) = 500. The factor is zero at
            // 600 seconds and negative after that.
            int score = Mathf.CeilToInt(
                difHp * ((600f - GameData.ElapsedTime) * 0.1f));

            // With the same figures, an obstacle yields ceil(500 * 0.1) = 50.
            if(IsObstacle == true)
            {
                // Obstacleの撃破価値は下げる
                return Mathf.CeilToInt(score * 0.1f);
            }

            return score;
        }

        public void Show() {
            foreach(var renderer in renderers) {
                renderer.enabled = true;
            }
        }

        public void Hide() {
            foreach(var renderer in renderers) {
                renderer.enabled = false;
            }
        }
    }
}
