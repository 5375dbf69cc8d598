/*
 * Drives one battle air frame each frame in a fixed order: attack, then move, then avoid. Each
 * stage reads its own master object (MasterAttack, MasterMove, MasterAvoid), which holds a start
 * condition, a target id and a type. When a master has no TargetObject yet, TargetSelect searches
 * the scene according to TargetId and fills it in, so the attack and move masters track their
 * targets independently. Attacks fire when AttackTimingCheck passes, and only beam type 2 spawns
 * anything. Movement is a two-step state machine: step 0 waits for the start condition, and step 1
 * either holds still (type 0) or steers toward the target while moving forward (type 1).
 */
using UnityEngine;
using System;

namespace Battle
{
    public class AirFrameAIScript : AirBaseScript
    {
        /// <summary>
        /// Step of the movement state machine: 0 waits for the start condition and 1 runs the
        /// movement. Nothing in this class sets it back to 0.
        /// </summary>
        int MoveStep = 0;

        /// <summary>
        /// Seconds since the last heading update during tracking movement. It is reset once it
        /// exceeds 0.1, so turning is applied about ten times a second.
        /// </summary>
        float TrackingCount;
        
        //攻撃　.集めた引数からの各攻撃用マスター
        public MasterAirFrameAttack MasterAttack = new MasterAirFrameAttack();
        //移動　.集めた引数からの各移動用マスター
        public MasterAirFrameMove MasterMove = new MasterAirFrameMove();
        //回避　.集めた引数からの各回避用マスター
        public MasterAirFrameAvoid MasterAvoid = new MasterAirFrameAvoid();

        /// <summary>
        /// Local direction passed to Translate during tracking movement. Up is forward for this
        /// frame, and enemy frames tilt it by 0.1 on z.
        /// </summary>
        Vector3 MoveVector = Vector3.up;

        public AirFrameAIScript()
        {

        }

        /// <summary>
        /// The attack check runs before movement, so a target selected by the move stage is not
        /// seen by the attack master until that master selects its own.
        /// </summary>
        public void AIUpdate()
        {   
            // 攻撃
            AttackUpdate();
            // 移動
            MoveUpdate();
            // 回避
            AvoidUpdate();
        }

        //引数からの、攻撃対象用ターゲットの取得
        public void TargetSelect(MasterAirFrameBase MasterBase)
        {
            // The result is written into MasterBase.TargetObject. NONE leaves any existing target
            // unchanged, while SELF and unknown ids clear it to null.
            switch (MasterBase.TargetId)
            {
                case (int)(TARGET_TYPE.NONE):
                    break;
                case (int)(TARGET_TYPE.Player):
                    // Looks up the object by exact name, so the target stays null if no object is
                    // named Player.
                    MasterBase.TargetObject = GameObject.Find("Player");
                    break;
                case (int)(TARGET_TYPE.SELF):
                    MasterBase.TargetObject = null;
                    break;
                case (int)(TARGET_TYPE.AU):
                    // Picks the first BattleEnemy-tagged object whose TargetFlg is NONE and skips
                    // any at exactly this frame's position. The result is the first one found, not
                    // the nearest.
                    GameObject[] enemys = GameObject.FindGameObjectsWithTag("BattleEnemy");
                    foreach (GameObject enemy in enemys) {
                        if (enemy.GetComponent<EnemyScript>().TargetFlg == Defined.E_CLEAR_ID.NONE)
                        {
                            if((enemy.transform.position != this.transform.position))
                            {
                                MasterBase.TargetObject = enemy;
                                // This break leaves only the foreach; the switch case ends at the
                                // break that follows the loop.
                                break;
                            }
                        }
                    }
                    break;
                case (int)(TARGET_TYPE.Enemy):
                    GameObject[] Objects = GameObject.FindGameObjectsWithTag("BattleEnemy");
                    foreach (GameObject ot in Objects) {
                        // Same scan as above, but it requires a TargetFlg other than NONE and an
                        // EnemyScript ID of at most 6.
                        if ((ot.GetComponent<EnemyScript>().TargetFlg != Defined.E_CLEAR_ID.NONE)&&(ot.GetComponent<EnemyScript>().ID <= 6))
                        {
                            if ((ot.transform.position != this.transform.position))
                            {
                                MasterBase.TargetObject = ot;
                                break;
                            }
                        }
                    }
                    break;
                case (int)(TARGET_TYPE.NEAR):
                    // Nearest object with this frame's enemyTag by straight-line distance; a
                    // NearObjectDis of 0 means none has been chosen yet. For example, distances 8,
                    // 3 and 5 pick the 3. With no matches, TargetObject is left as it was.
                    GameObject[] Tarobjs = GameObject.FindGameObjectsWithTag(enemyTag);
                    float Distancefromtarget = 0;
                    float NearObjectDis = 0;
                    foreach (GameObject obj in Tarobjs)
                    {
                        Distancefromtarget = Vector3.Distance(obj.transform.position, this.transform.position);
                        if ((NearObjectDis == 0) || (NearObjectDis > Distancefromtarget))
                        {
                            NearObjectDis = Distancefromtarget;
                            MasterBase.TargetObject = obj;
                        }
                    }
                    break;
                default:
                    MasterBase.TargetObject = null;
                    break;
            }
        }

        /// <summary>
        /// Returns true on frames when an attack should fire. OneAttackIntervalCount on the master
        /// is the timer, and it is reset to 0 each time this returns true; START_TYPE.NONE never
        /// fires.
        /// </summary>
        public bool AttackTimingCheck()
        {
             bool AttackCheck = false;
             //StartId（0:なし、1:距離、2:時間）
             switch (MasterAttack.StartId)
             {
                 case (int)(START_TYPE.NONE):
                     break;
                 // Distance mode: while the target is within StartValue, the timer advances and
                 // fires once it exceeds 1 second. Leaving range pauses the timer without
                 // resetting it.
                 case (int)(START_TYPE.KYORI):
                     //生成オブジェクトがnullでなければ処理
                     if (MasterAttack.TargetObject)
                     {
                         //生成しているオブジェクトとの距離を取得
                         float Distance = Vector3.Distance(this.transform.position, MasterAttack.TargetObject.transform.position);
                         //距離がスタートバリューより小さいかイコールならCheckをtrueに
                         if (Distance <= MasterAttack.StartValue)
                         {
                             MasterAttack.OneAttackIntervalCount += Time.deltaTime;
                             if (MasterAttack.OneAttackIntervalCount > 1.0f)
                             {
                                 AttackCheck = true;
                                 MasterAttack.OneAttackIntervalCount = 0;
                             }else{
                                 AttackCheck = false;
                             }
                             
                         }
                     }else{
                         // With no target yet, this only tries to select one, so the check is
                         // false on this frame.
                         if (MasterAttack.TargetId!=0) {
                             TargetSelect(MasterAttack);
                         }
                     }
                     break;
                 // Time mode ignores the target. With StartValue 2, the count passes 2 a little
                 // after two seconds, fires, and restarts from 0.
                 case (int)(START_TYPE.TIME):
                     MasterAttack.OneAttackIntervalCount += Time.deltaTime;
                     //経過時間がスタートバリューより大きいかイコールならCheckをtrueに
                     if (MasterAttack.OneAttackIntervalCount > MasterAttack.StartValue )
                     {
                         AttackCheck = true;
                         MasterAttack.OneAttackIntervalCount = 0;

                     }else{
                         AttackCheck = false;
                     }
                     break;
             }
             return AttackCheck;
        }

        /// <summary>
        /// AttackTimingCheck advances the interval timer, so calling it anywhere else as well would
        /// make the timer advance twice per frame.
        /// </summary>
        public void AttackUpdate()
        {
            if(!AttackTimingCheck())return;

            switch (MasterAttack.Weapon)
            {
                case (int)(Weapon_TYPE.NONE):
                    //何もしない
                    break;
                case (int)(Weapon_TYPE.ELETRIC):
                     //何もしない
                     break;
                case (int)(Weapon_TYPE.BEEM):
                    if (MasterAttack.Type==2)
                    {
                        // Loads the laser prefab from Resources and places it at this frame's
                        // position and rotation. By the argument order the bullets use, it gets
                        // speed 20 plus this frame's current speed, max roll 20 and isFriend
                        // false, and it homes on the attack target through its own move master.
                        GameObject laser = Instantiate((GameObject)Resources.Load("Prefabs/Battle/BattleLaser"), transform.position, this.transform.rotation);
                        MainWeaponScript laserscript = laser.GetComponent<MainWeaponScript>();
                        laserscript.InitBaseParameter(1.0f, 5f, 10f, 20f+NowSpeed,20f,1f,false, null);
                        laserscript.MasterMove.TargetObject = MasterAttack.TargetObject;
                    }
                    break;
                case (int)(Weapon_TYPE.MYSAIRU):
                     //何もしない
                     break;
                case (int)(Weapon_TYPE.DORON):
                     //何もしない
                     break;
            }
        }

        public void MoveUpdate()
        {
            switch (MoveStep)
            {
                //移動開始判断
                case 0:
                    // With no start condition, movement begins next frame. Any other StartId is
                    // treated as a distance condition: movement waits until the target is within
                    // StartValue, selecting a target first if there is none.
                    if (MasterMove.StartId == (int)(START_TYPE.NONE))
                    {
                        MoveStep += 1;
                    }else if (MasterMove.TargetObject)
                    {
                        float Distance = Vector3.Distance(this.transform.position, MasterMove.TargetObject.transform.position);
                        if (Distance <= MasterMove.StartValue)
                        {
                            MoveStep += 1;
                        }
                    }else{
                        if (MasterMove.TargetId != 0)
                        {
                            TargetSelect(MasterMove);
                        }
                    }
                    
                    break;
                // 移動上の処理
                case 1:
                    //移動タイプの判断(0:直線、1:追尾)
                    if (MasterMove.Type == 0)
                    {
                        //何もしない
                    }
                    else if (MasterMove.Type == 1)
                    {

                        // Turning happens only when a target exists, the target is not a flicking
                        // Player, and the distance is at least NearRange. The forward move below
                        // still happens in every case except the search frame.
                        if (MasterMove.TargetObject)
                        {
                            // ターゲットがプレイヤーかつフリック中だったら行わない
                            bool isTargetFlicking =
                               (MasterMove.TargetObject.name=="Player") 
                               && (MasterMove.TargetObject.GetComponent<PlayerScript>().flickState!=PlayerScript.FLICK_STATE.NEUTRAL);

                            // ターゲットとの距離が指定距離未満でも行わない
                            if(!isTargetFlicking && Vector3.Distance(this.transform.position, MasterMove.TargetObject.transform.position) >= MasterMove.NearRange)
                            {
                                // 0.1秒ごとにターゲットの方向を向く
                                if(TrackingCount > 0.1f)
                                {
                                    // The Slerp factor uses one frame's deltaTime. With MaxRoll 45
                                    // and a 0.016 s frame, each update turns 0.36 of the remaining
                                    // angle.
                                    TrackingCount = 0;
                                    // Enemy-tagged frames convert the direction to a Vector2,
                                    // which drops z, so they turn only in the xy plane and close
                                    // the depth gap through MoveVector's z instead. Other frames
                                    // turn in 3D and keep the last MoveVector.
                                    if (tag == "BattleEnemy")
                                    {
                                        Vector2 dir = (MasterMove.TargetObject.transform.position - this.transform.position).normalized;
                                        Quaternion rot = Quaternion.FromToRotation(Vector3.up, dir);
                                        transform.rotation = Quaternion.Slerp(transform.rotation, rot, MaxRoll*Time.deltaTime*0.5f);

                                        // 相手のZ座標が自身のよりも離れている場合
                                        float buf_distance = 1.0f;
                                        // Past 1 unit of z gap, the move gets a 0.1 z component:
                                        // for example, self z 5 and target z 2 give -0.1. Within 1
                                        // unit, the frame moves straight up.
                                        if(Math.Abs(this.transform.position.z - MasterMove.TargetObject.transform.position.z) > buf_distance)
                                        {
                                            if(this.transform.position.z > MasterMove.TargetObject.transform.position.z)
                                            {
                                                MoveVector = new Vector3(0.0f, 1.0f, -0.1f);
                                            }
                                            else
                                            {
                                                MoveVector = new Vector3(0.0f, 1.0f, 0.1f);
                                            }
                                        }
                                        else
                                        {
                                            MoveVector = Vector3.up;
                                        }
                                    }
                                    else
                                    {
                                        Vector3 dir = (MasterMove.TargetObject.transform.position - this.transform.position).normalized;
                                        Quaternion rot = Quaternion.FromToRotation(Vector3.up, dir);
                                        transform.rotation = Quaternion.Slerp(transform.rotation, rot, MaxRoll*Time.deltaTime*0.5f);
                                    }
                                }
                                // The timer pauses, but does not reset, while the target is
                                // flicking or nearer than NearRange.
                                TrackingCount += Time.deltaTime;
                            }
                        }
                        else
                        {
                            if (MasterMove.TargetId != 0)
                            {
                                TargetSelect(MasterMove);
                                // Returning skips the Translate, so the frame stands still on a
                                // search frame. Otherwise it moves along MoveVector at NowSpeed
                                // scaled by Speed/100: Speed 150 with NowSpeed 10 gives 15 units
                                // per second.
                                return;
                            }
                        }
                        
                        // 速度倍率は100が基準
                        transform.Translate(MoveVector * NowSpeed * Time.deltaTime * ((float)MasterMove.Speed / 100));
                    }

                    break;

            }
        }

        public void AvoidUpdate()
        {
        }
    }
}
