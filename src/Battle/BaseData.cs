namespace Battle
{
    /// <summary>
    /// プレイヤー、敵の基本データを保持するクラス
    /// </summary>
    public class BaseData
    {
        /// <summary>
        /// 体力
        /// </summary>
        private float hp;

        /// <summary>
        /// エネルギー
        /// </summary>
        private float energy;

        /// <summary>
        /// 装甲値
        /// </summary>
        private float armor;

        /// <summary>
        /// スピード
        /// </summary>
        private float speed;

        /// <summary>
        /// 最大ロール回転量
        /// </summary>
        private float maxRoll;

        /// <summary>
        /// 攻撃力
        /// </summary>
        private float attack;

        /// <summary>
        /// 属性
        /// </summary>
        private Common.Element element;

		/// <summary>
		/// Every stat starts at zero until Init is called.
		/// </summary>
		public BaseData()
		{
			Clear();
		}

        // -- プロパティ -- //

        /// <summary>
        /// 体力
        /// </summary>
        public float HP
        {
            get { return this.hp; }
        }

        /// <summary>
        /// エネルギー
        /// </summary>
        public float Energy
        {
            get { return this.energy; }
        }

        /// <summary>
        /// 装甲値
        /// </summary>
        public float Armor
        {
            get { return this.armor; }
        }

        /// <summary>
        /// 速度
        /// </summary>
        public float Speed
        {
            get { return this.speed; }
        }

        /// <summary>
        /// 最大ロール回転量
        /// </summary>
        public float MaxRoll
        {
            get { return this.maxRoll; }
        }

        /// <summary>
        /// 攻撃力
        /// </summary>
        public float Attack
        {
            get { return this.attack; }
        }


        public Common.Element Element
        {
            get { return this.element; }
        }



        // -- パブリックメソッド -- //

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init(float _hp, float _en, float _armor, float _speed, float _roll, float _attack, Common.Element _element)
        {
            this.hp = _hp;
            this.energy = _en;
            this.armor = _armor;
            this.speed = _speed;
            this.maxRoll = _roll;
            this.attack = _attack;
            this.element = _element;
        }

        /// <summary>
        /// クリア後初期化
        /// </summary>
		public virtual void Clear()
		{
			hp = 0;
			energy = 0;
			armor = 0;
			speed = 0;
			maxRoll = 0;
			attack = 0;
            // This is the default value of Element.
            element = new Common.Element();
		}

    }
}
