/*
 * Shared base for battle objects, both the player's side and enemies. InitBaseParameter sets HP,
 * energy, armor, speed, roll and attack. It picks the side's tag, assigns it to the GameObject and
 * stores the element. Subclasses call JudgeCollisionDamage with an object they touch. When that
 * object carries the opposing tag, this object takes damage from the other's power against its own
 * armor, scaled by an element factor and a random range. HP, energy and speed setters never go
 * below zero.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;

namespace Battle
{
	public class AirBaseScript : Pauser
	{
	    private float armor = 1.0f;
	    private float attack = 1.0f;
		private float nowHp;
		private float maxHp;
		private float nowEnergy;
		private float maxEnergy;
		private float speed;
		private float nowSpeed;
		private float maxRoll;
	    
	    /// <summary>
	    /// Tag for this object's own side; InitBaseParameter also writes it onto the GameObject
	    /// tag.
	    /// </summary>
	    public string partyTag = string.Empty;
        /// <summary>
        /// Tag that collision damage accepts; it is always the opposite of partyTag.
        /// </summary>
        public string enemyTag = string.Empty;
		public List<AirBaseScript> Targeted;
	    public bool ShouldTakeDamage = true;
		[System.NonSerialized]
		public bool IsBullet;
		[System.NonSerialized]
	    public Element Element;
        public string ExplosionPath = "Prefabs/Battle/Effects/Explosion";

		public float NowHp
		{
            get
            {
                return this.nowHp;
            }
			set
            {
				// Negative or zero values store 0, so HP never goes below zero.
				if (0<value) {
	                this.nowHp = value;
                }
                else {
	                this.nowHp = 0;
                }
            }
		}
		public float MaxHp
		{
			get
			{
				return this.maxHp;
			}
		}
		
		public float NowEnergy
		{
			get
			{
				return this.nowEnergy;
			}
			set
			{
				if (0 < value)
				{
					this.nowEnergy = value;
				}
				else
				{
					this.nowEnergy = 0;
				}
			}
		}
		public float MaxEnergy
		{
			get
			{
				return this.maxEnergy;
			}
		}
	    public float Armor
	    {
		    get
		    {
			    return this.armor;
		    }
	    }
		
		public float Speed
		{
			get
			{
				return this.speed;
			}
		}

		public float NowSpeed
		{
			get
			{
				return this.nowSpeed;
			}
			set
			{
				if (0 < value)
				{
					this.nowSpeed = value;
				}
				else
				{
					this.nowSpeed = 0;
				}
			}
		}

		public float MaxRoll
		{
			get
			{
				return this.maxRoll ;
			}
		}

        public float Attack
        {
            get
            {
                return this.attack;
            }
        }
	    
	    public string PartyTag
	    {
		    get
		    {
			    return this.partyTag;
		    }
	    }
		
		/// <param name="_hp">Hp.</param>
		/// <param name="_energy">Energy.</param>
		/// <param name="_armor">Armor.</param>
		/// <param name="_speed">Speed.</param>
		/// <param name="_attack">Attack.</param>
		public void InitBaseParameter(
		                              float _hp ,
		                              float _energy ,
		                              float _armor ,
		                              float _speed ,
		                              float _roll ,
		                              float _attack ,
		                              bool flg,
		                              Element element ) {
			
			this.nowHp			= this.maxHp 		= _hp;			
			this.nowEnergy		= this.maxEnergy	= _energy;
			this.armor 			= _armor ;
			this.speed	 		= _speed ;
			// Only a negative speed is replaced with 1; a speed of exactly 0 is kept.
			if (this.speed < 0f) {
				this.speed = 1f;
			}
			this.nowSpeed = this.speed;
			this.maxRoll = _roll;
			// Roll is clamped to (0, 300]. Example: 0 or a negative value becomes 0.1, and 450
			// becomes 300.
			if (this.maxRoll > 300f) {
				this.maxRoll = 300f;
			}
			else if (this.maxRoll <= 0f) {
				this.maxRoll = 0.1f;
			}
            this.attack         = _attack;
			
            this.SetTeamFlg(flg);
			
			// Damage checks compare the other object's GameObject tag, so both objects must have
			// run this initializer before colliding.
			base.tag = this.PartyTag;

            this.Element = element;
		}

        public virtual float GetPower()
        {
            return this.attack;
        }

        public float GetArmor()
        {
            return this.armor;
        }
		
		protected void Hibana()
		{
			Object.Instantiate( ResourceManager.Instance.GetGameObject("Prefabs/Battle/Effects/hibana"), this.transform.position, this.transform.rotation );
            SoundManager.Instance.PlaySE(19);
		}

        protected virtual void Explosion(float size)
        {
            var explosion = ObjectPool.Instance.GetInstance(ResourceManager.Instance.GetGameObject(this.ExplosionPath), this.transform.position, this.transform.rotation);
            explosion.GetComponent<ExplosionScript>().StartExplosion(size);
        }

        public void ExplosionDestroy()
        {
            this.Explosion(1f);
            Object.Destroy(this.gameObject);
        }
	    
	    protected void JudgeCollisionDamage(GameObject go)
	    {
	        if (!this.ShouldTakeDamage)
	        {
		        return;
	        }
	        
            // Objects already at 0 HP take no further damage, and objects with this side's own tag
            // are ignored.
            if (0 < this.nowHp && go.tag == this.enemyTag)
            {
                AirBaseScript script = go.GetComponent<AirBaseScript>();
                
				float power = script.GetPower() ;
				float armor = this.GetArmor() ;
	            float factor = this.GetElementFactor(script.Element, this.Element);
				// Example: power 30, armor 10, factor 1 and a random multiplier of 1.0 give 20
				// damage. Armor at or above power gives zero or negative damage, which the floor
				// below raises to 1.
				float damage = (power - armor) * factor * Random.Range(Defined.DAMAGE_RAMDOM_MIN, Defined.DAMAGE_RAMDOM_MAX);
				
				if (damage < 1) {
					damage = 1;
				}
				
                // Subclasses receive the float value; HP below is reduced by the truncated
                // integer. Example: 20.7 is reported as 20.7 and subtracts 20.
                this.OnDamaged(damage);
				this.NowHp = this.nowHp - (int)damage;
            }			
		}

        protected virtual void OnDamaged(float damage)
        {
        }

        private float GetElementFactor(Element attacker, Element defender)
	    {
            // Each term multiplies a defender element weight by an attacker element weight;
            // negative terms reduce damage and positive terms raise it. The sum is added to and
            // divided by the same constant, so all-zero products give a factor of exactly 1.
            return (defender.Fire * attacker.Wind * -1 +
                defender.Fire * attacker.Thunder * -1 +
                defender.Fire * attacker.Water +
                defender.Fire * attacker.Earth +
                defender.Water * attacker.Fire * -1 +
                defender.Water * attacker.Earth * -1 +
                defender.Water * attacker.Thunder +
                defender.Water * attacker.Wind +
                defender.Thunder * attacker.Water * -1 +
                defender.Thunder * attacker.Wind * -1 +
                defender.Thunder * attacker.Earth +
                defender.Thunder * attacker.Fire +
                defender.Earth * attacker.Thunder * -1 +
                defender.Earth * attacker.Fire * -1 +
                defender.Earth * attacker.Water +
                defender.Earth * attacker.Wind +
                defender.Wind * attacker.Earth * -1 +
                defender.Wind * attacker.Water * -1 +
                defender.Wind * attacker.Fire +
                defender.Wind * attacker.Thunder +
                defender.Light * attacker.Dark +
                defender.Dark * attacker.Light + 100000000f) / 100000000f;
	    }
		
        /// <param name="flg"></param>
	    private void SetTeamFlg(bool flg)
	    {
		    // true puts this object on the Player side against BattleEnemy; false does the
		    // reverse.
		    if (flg)
            {
			    this.partyTag = "Player" ;
                this.enemyTag = "BattleEnemy";
			}
			else
            {
			    this.partyTag = "BattleEnemy" ;
                this.enemyTag = "Player";
			}
	    }

		protected float UseEnergy()
		{
			// Drains one unit per second of frame time when called every frame, and clamps at 0
			// through the setter.
			this.NowEnergy -= Time.deltaTime;
			return this.NowEnergy;
		}
	}
}
