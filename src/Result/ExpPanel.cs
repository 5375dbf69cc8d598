/*
 * Drives the experience part of the result screen. Start adds the mission's clear and bonus exp to
 * every part of the main formation and, if one is set, of the first wingman formation. The second
 * formation gets it only when it belongs to this player; otherwise its gauges are hidden, and a
 * follow button appears when that player is not yet a friend. After a one-second wait it opens
 * LvUpPanelManager if ExpGauge.Init queued any level-up windows. The other handlers retry the
 * mission after capacity and energy checks, return to the area map, or open the main robo's detail
 * popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Common;

namespace Result
{
    /** 経験値ゲージの表示 */
    public class ExpPanel : MonoBehaviour
    {
        public Text ExpText;
        /// <summary>
        /// Seven gauges per formation, indexed in AddExp by part type minus one.
        /// </summary>
        public ExpGauge[] ExpGauges;
        public ExpGauge[] Wingman1ExpGauges;
        public ExpGauge[] Wingman2ExpGauges;
        public ExpGauge OperatorExpGauge;
        public GameObject FollowButtonObj;
        public LvUpPanelManager LvUpPanelManager;
        public RoboDetailPopup RoboDetailPopup;
        public ButtonExtention MainRoboDetailButton;
        
        public GameObject HangarOverPopup;
        public GameObject ENLackPopup;
        public GameObject ENMissingPopup;

        IEnumerator Start()
        {
            // A long press, not a tap, opens the main robo detail.
            MainRoboDetailButton.onLongPress.AddListener(OnClickMainRoboDetail);

            // 経験値の合計
            int exp = ResultManager.MasterMission.clearExp +
                ResultManager.MasterMission.bonusExp;

            // Every part gets the same total, e.g. a clearExp of 200 and a bonusExp of 50 give 250
            // to each gauge.
            ExpText.text = exp.ToString();

            // UserParts情報の取得
           Common.UserPartsSettingHash partsSettings =
		                UserAccessor.GetMainUserFormation();
						

            // メインロボ経験値表示
            AddExp(ExpGauges, exp,
		  			partsSettings.partsList.ToArray());
            // ウィングマン経験値表示
            if (SaveDataManager.USD.Sub1FormationId.coreId != 0)
            {
                // A coreId of 0 means there is no first wingman, and its gauges are hidden
                // instead.
                AddExp(Wingman1ExpGauges, exp,
                    UserAccessor.GetSub1UserFormation().partsList.ToArray());
            }
            else
            {
                foreach (ExpGauge expGuage in Wingman1ExpGauges)
                {
                    expGuage.gameObject.SetActive(false);
                }
            }

            // オペレーター経験値表示
            if (SaveDataManager.USD.Sub2FormationId.coreId != 0)
            {
                // The second formation gains exp only when its userId is this player's. One
                // borrowed from another user hides the gauges and shows the follow button unless
                // that user is already a friend.
                if (SaveDataManager.USD.Sub2FormationId.userId == SaveDataManager.USD.User.id)
                {
                    FollowButtonObj.SetActive(false);
                    AddExp(Wingman2ExpGauges, exp,
                        UserAccessor.GetSub2UserFormation().partsList.ToArray());
                }
                else
                {
                    foreach (ExpGauge expGuage in Wingman2ExpGauges)
                    {
                        expGuage.gameObject.SetActive(false);
                    }

                    if (!UserAccessor.IsFriend(SaveDataManager.USD.Sub2FormationId.userId))
                    {
                        FollowButtonObj.SetActive(true);
                    }
                    else
                    {
                        FollowButtonObj.SetActive(false);
                    }
                }
            }
            else
            {
                // オペレーター未設定
                foreach (ExpGauge expGuage in Wingman2ExpGauges)
                {
                    // No second formation: hide its gauges and the follow button.
                    expGuage.gameObject.SetActive(false);
                    FollowButtonObj.SetActive(false);
                }
            }

            // One second matches ExpGauge.ANIMATION_TIME, so the level-up windows open about when
            // the gauge fills end.
            yield return new WaitForSeconds(1.0f);


            // The jobs were queued by ExpGauge.Init during the AddExp calls above, before this
            // wait began.
            if (LvUpPanelManager.HasJob())
            {
                this.LvUpPanelManager.gameObject.SetActive(true);
                LvUpPanelManager.ShowLvUpWindow();
            }        
        }

        /// <summary>
        /// ゲージに経験値を入れる
        /// </summary>
        /// <param name="gauges">Gauges.</param>
        /// <param name="exp">Exp.</param>
        /// <param name="partsList">Parts list.</param>
        private void AddExp(ExpGauge[] gauges, int exp, UserPartsHash[] partsList)
        {
            // Part types 1 to 7 map to gauge indices 0 to 6, and any other type gets no gauge.
            // Init must come before AddExp because the coroutine reads the records that Init
            // loads.
            foreach (UserPartsHash userParts in partsList)
            {
                // UserPartsからMasterPartsを検索
                MasterPartsHash masterParts =
					MasterAccessor.GetPartsMaster(userParts.partsId);

                switch (masterParts.type)
                {
                    // コア
                    case 1:
                        gauges[0].Init(masterParts, userParts);
                        gauges[0].AddExp(exp);
                        break;

                    // 腕
                    case 2:
                        gauges[1].Init(masterParts, userParts);
                        gauges[1].AddExp(exp);
                        break;

                    // 足
                    case 3:
                        gauges[2].Init(masterParts, userParts);
                        gauges[2].AddExp(exp);
                        break;

                    // ブースター
                    case 4:
                        gauges[3].Init(masterParts, userParts);
                        gauges[3].AddExp(exp);
                        break;

                    // ジャンク
                    case 5:
                        gauges[4].Init(masterParts, userParts);
                        gauges[4].AddExp(exp);
                        break;

                    // 武装L
                    case 6:
                        gauges[5].Init(masterParts, userParts);
                        gauges[5].AddExp(exp);
                        break;

                    // 武装R
                    case 7:
                        gauges[6].Init(masterParts, userParts);
                        gauges[6].AddExp(exp);
                        break;
                }
            }
        }

        /// <summary>
        /// やり直しボタン
        /// </summary>
        public void OnClickRetry()
        {
            MasterMissionHash mission = MasterAccessor.GetSelectedMissionMaster();

			// Retry is refused when owned parts already fill base plus adjust capacity, e.g. 120
			// parts with 100 + 20 slots opens HangarOverPopup and plays no sound.
			if(SaveDataManager.UserPartsList.Count >= SaveDataManager.UserGame.basePartsNum + SaveDataManager.UserGame.adjustPartsNum){
				GameObject go = Instantiate(HangarOverPopup, GameObject.FindGameObjectsWithTag("Canvas")[0].transform);
				return;
			}
			
			SoundManager.Instance.PlaySE(0);
			
            // Enough energy for the mission's ap goes straight to BattleFormation. Otherwise
            // ENLackPopup is shown when the player holds any of user item 3, and ENMissingPopup
            // when the player holds none.
            if (mission.ap <= SaveDataManager.En)
            {
                SceneloadManager.Instance.SceneChange("BattleFormation");
            }
            else
            {
                UserItemHash userItem = UserAccessor.GetUserItem(
                    3L);

                if (userItem.num > 0)
                {
                    GameObject go = Instantiate(ENLackPopup);
                    go.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
                }
                else
                {
                    GameObject go = Instantiate(ENMissingPopup);
                    go.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
                }
            }

        }

        /// <summary>
        /// エリアマップへ戻るボタン
        /// </summary>
        public void OnClickReturnToAreaMap()
        {
            SoundManager.Instance.PlaySE(1);
            SceneloadManager.Instance.SceneChange("AreaMap");
        }

        /// <summary>
        /// メインロボの詳細ボタン
        /// </summary>
        public void OnClickMainRoboDetail()
        {
            // Registered as the long-press listener in Start; shows the main formation.
            RoboDetailPopup.SetPartsSetting(UserAccessor.GetMainUserFormation());
            RoboDetailPopup.gameObject.SetActive(true);
        }
    }
}
