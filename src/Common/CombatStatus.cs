/*
 * Sums a list of owned parts into one set of combat stats. Each part's master row supplies
 * level-scaled values, and each part also adds element points, level and experience. Weapons add
 * only attack and armor on top of those, while other parts also add HP, EN, speed and roll. A core
 * part also sets the core name, rank, character name and death-blow texts. The Display properties
 * turn the float totals into whole numbers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common{
    public class CombatStatus{
        public  int coreRank = 0;
        public  int totalLv = 0;
        public  int totalExp = 0;
        public  int totalStatus = 0;
        public  string coreName = string.Empty;
        public  string charaName = string.Empty;
        public  float hp = 0.0f;
        public  float en = 0.0f;
        public  float attack = 0.0f;
        public  float armor = 0.0f;
        public  float roll = 0.0f;
        public  float speed = 0.0f;
        /// <summary>
        /// Kept as "なし" when the list has no core part, since only a core part overwrites these and
        /// the name fields above.
        /// </summary>
        public  string deathBlowName = "なし";
        public  string deathBlowDetail = "なし";
        public  Element element = new Element();

        public void SetpartsListCombat(List<UserPartsHash> partsList){
            // Only element is reset; the numeric totals and name fields are not, so a second call
            // on the same instance adds onto the earlier sums.
            element = new Element(); 
            for (int i=0;i<partsList.Count;i++){
                MasterPartsHash part = MasterAccessor.GetPartsMaster(partsList[i].partsId);
                // An unknown part id is skipped; the other parts are still counted.
                if (part == null){
                    continue;
                }
                // 属性加算
                switch (part.attri){
                    case 1:
                        element.Fire += part.attriValue;
                        break;
                    case 2:
                        element.Water += part.attriValue;
                        break;
                    case 3:
                        element.Thunder += part.attriValue;
                        break;
                    case 4:
                        element.Earth += part.attriValue;
                        break;
                    case 5:
                        element.Wind += part.attriValue;
                        break;
                    case 6:
                        element.Dark += part.attriValue;
                        break;
                    case 7:
                        element.Light += part.attriValue;
                        break;
                }

                // Main and sub weapons skip this block, so they never add HP, EN, speed or roll
                // and never count as the core.
                if (part.type != (int)GeneralDefine.PARTS_TYPE_ID.MAIN_WEAPON_ID && part.type != (int)GeneralDefine.PARTS_TYPE_ID.SUB_WEAPON_ID)
                {
                    // HP Status Plus
                    hp += MasterAccessor.GetPartsStatus(part.hpLvType, part.minHpFloat, part.maxHpFloat, partsList[i].lv);
                    // EN Status Plus
                    en += MasterAccessor.GetPartsStatus(part.enLvType, part.minEnFloat, part.maxEnFloat, partsList[i].lv);
                    // Speed Status Plus
                    speed += MasterAccessor.GetPartsStatus(part.speedLvType, part.minSpeedFloat, part.maxSpeedFloat, partsList[i].lv);
                    // Roll Status Plus
                    roll += MasterAccessor.GetPartsStatus(part.rollLvType, part.minRollFloat, part.maxRollFloat, partsList[i].lv);

                    // If the list holds more than one core part, the last one sets these fields.
                    if (part.type == (int)GeneralDefine.PARTS_TYPE_ID.CORE_ID) {
                        //旧が、コア表示のため
                        coreName = part.name.Replace("コア", string.Empty);
                        coreRank = part.rankId;
                        //キャラクター取得
                        charaName = MasterAccessor.GetCharaMaster(part.characterId).name;
                        // Both texts come from the death-blow entry linked to the core part's
                        // character.
                        deathBlowName = MasterAccessor.GetDeathBlowMaster(MasterAccessor.GetCharaMaster(part.characterId).deathblowId).name;
                        deathBlowDetail = MasterAccessor.GetDeathBlowMaster(MasterAccessor.GetCharaMaster(part.characterId).deathblowId).detail;
                    }
                }
                
                // Lv Status Plus
                totalLv += partsList[i].lv;
                totalExp += partsList[i].exp;
                
                // Attack Status Plus
                attack += MasterAccessor.GetPartsStatus(part.attackLvType, part.minAttackFloat, part.maxAttackFloat, partsList[i].lv);
                // Aramor Status Plus
                armor += MasterAccessor.GetPartsStatus(part.armorLvType, part.minArmorFloat, part.maxArmorFloat, partsList[i].lv);
               
            }
           
            // Truncates the float sum; e.g. hp 120.6, en 30.2, armor 10.5, roll 1.2, attack 40.4,
            // speed 1.5 total 204.4 and give 204.
            totalStatus=(int)(hp+en+armor+roll+attack+speed);
        }
        /// <summary>
        /// Computes stats for the parts of SaveDataManager.UserPartsSettingMain; on a reused
        /// instance the earlier totals are kept as noted above.
        /// </summary>
        public void SetMainAirFrameCombat()
        {
            UserPartsSettingHash userPartsSetting = SaveDataManager.UserPartsSettingMain;
            SetpartsListCombat(userPartsSetting.partsList);
        }

        public int DisplayHP{
            get{
                // The cast drops the fraction, so 99.9 HP shows as 99.
                return (int)hp;
            }
        }
        public int DisplayEN{
            get{
                return (int)en;
            }
        }
        public int DisplayAttack{
            get{
                return (int)attack;
            }
        }
        public int DisplayArmor{
            get{
                return (int)armor;
            }
        }

        public int DisplaySpeed{
            get{
                // Scaled by DISPLAY_SPEED_COEFFICIENT (10) before truncation, e.g. speed 1.25
                // shows as 12; roll below works the same way.
                return (int)(speed * GeneralDefine.DISPLAY_SPEED_COEFFICIENT);
            }
        }
        public int DisplayRoll{
            get{
                return (int)(roll * GeneralDefine.DISPLAY_ROLL_COEFFICIENT);
            }
        }
    }
}
