/*
 * Animates the experience gauge after a parts strengthening. Start compares the selected parts
 * before strengthening with the saved parts after it, sets the gauge to the old progress within
 * the old level, and starts AddExpCoroutine with the total gained experience. The coroutine fills
 * the gauge over about two seconds and restarts it at each level up. It then snaps the gauge to
 * the final progress, shows a weapon or parts level-up popup if the level rose, and reveals the
 * dark panel and the TapToStart prompt.
 */
using UnityEngine;
using System.Collections;
using Common;

namespace mv
{
    public class BuildupGauge : MonoBehaviour
    {
        private const float ANIMATION_TIME = 2.0f;  //・アニメーションの秒数
        public UnityEngine.UI.Slider ExpBar;    //・経験値ゲージバー
        public GameObject PartsLvUpPopup;   //パーツ強化画面でLVが上がった時に出るポップアップ
        public GameObject WeaponLvUpPopup;  //パーツ強化画面でLVが上がった時に出るポップアップ（武器バージョン）
        public GameObject Panel;    //・黒い背景
        public GameObject TapToStart;    //・TapToStartアニメーション
        public GameObject LvUpObj;  //LvUpテキスト

        private UserPartsHash beforUserParts;
        private UserPartsHash AfterUserParts;
        private MasterPartsHash beforMasterParts;
        private MasterPartsHash AfterMasterParts;

        void Start()
        {
            this.beforUserParts = Hangar.HangarStrengthenManager.SelectStrengthenParts;
            this.AfterUserParts = UserAccessor.GetParts(Hangar.HangarStrengthenManager.SelectStrengthenParts.id);
            this.beforMasterParts = MasterAccessor.GetPartsMaster(this.beforUserParts.partsId);
            this.AfterMasterParts = MasterAccessor.GetPartsMaster(this.AfterUserParts.partsId);

            //差分exp計算
            int rightExp = MasterAccessor.GetPartsLvMaster(this.beforMasterParts.lvId, this.beforUserParts.lv).exp - this.beforUserParts.exp;

            //EXPゲージ初期化
            this.ExpBar.minValue = 0.0f;
            // The gauge range is the current level's relative width, and its value is that width
            // minus the exp still missing. For example, a threshold of 500, current exp of 420 and
            // width of 200 give 80 missing and a start value of 120.
            this.ExpBar.maxValue = MasterAccessor.GetPartsLvMaster(this.beforMasterParts.lvId, this.beforUserParts.lv).GetRelativeValue();
            this.ExpBar.value = this.ExpBar.maxValue - rightExp;
            // TotalExp is passed as the amount the coroutine must add.
            this.StartCoroutine("AddExpCoroutine", Hangar.HangarStrengthenManager.TotalExp);
        }

        /// <summary>
        /// 経験値ゲージを加算するアニメーション
        /// </summary>
        IEnumerator AddExpCoroutine(int exp)
        {
            // The rate per second makes the whole amount take ANIMATION_TIME, so 300 exp gives 150
            // per second. With exp 0, the first frame adds nothing and the loop ends at once.
            float val = exp / ANIMATION_TIME;
            float addValue = 0;

            int lv = this.beforUserParts.lv;
            while (true)
            {
                this.ExpBar.value += val * Time.deltaTime;
                addValue += val * Time.deltaTime;

                //加算exp分を加算したら終了
                if (addValue >= exp)
                {
                    break;
                }

                //ゲージが満タンになったらレベルアップ
                if (ExpBar.maxValue <= ExpBar.value)
                {
                    lv++;
                    LvUpObj.SetActive(false);
                    // Switching LvUpObj off and back on re-triggers it for every level gained.
                    LvUpObj.SetActive(true);

                    //ウェポンEXP対応
                    if (lv >= MasterAccessor.GetRankMaster(this.beforMasterParts.rankId).maxLv)
                    {
                        break;
                    }
                    this.ExpBar.value = 0;
                    this.ExpBar.maxValue = MasterAccessor.GetPartsLvMaster(this.AfterMasterParts.lvId, lv).GetRelativeValue();
                }
                yield return null;
            }

            //ウェポンEXP対応
            if (this.AfterUserParts.lv >= MasterAccessor.GetRankMaster(this.AfterMasterParts.rankId).maxLv)
            {
                // At max level the gauge is shown full. Otherwise its value is the exp past the
                // previous level's threshold (exp 560 over 500 gives 60), and it keeps the
                // maxValue the loop left.
                this.ExpBar.value = 1.0f;
                this.ExpBar.maxValue = 1.0f;
            }
            else
            {
                var partsLvMaster = MasterAccessor.GetPartsLvMaster(this.AfterMasterParts.lvId, this.AfterUserParts.lv);
                this.ExpBar.value = this.AfterUserParts.exp - partsLvMaster.GetPrevPartsLvHash().exp;
            }

            //レベルが上がっていたら
            if (this.beforUserParts.lv < this.AfterUserParts.lv)
            {
                LvUpObj.SetActive(true);
                //パーツと武器でポップアップを出し分ける
                GameObject go;
                if (AfterMasterParts.type == (int)GeneralDefine.PARTS_TYPE_ID.MAIN_WEAPON_ID ||
                    AfterMasterParts.type == (int)GeneralDefine.PARTS_TYPE_ID.SUB_WEAPON_ID)
                {
                    go = Instantiate(WeaponLvUpPopup);
                }
                else
                {
                    go = Instantiate(PartsLvUpPopup);
                }

                // The popup is parented to the first object tagged Canvas, with its local layout
                // kept.
                go.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
            }
            Panel.SetActive(true);
            TapToStart.SetActive(true);
        }
    }
}
