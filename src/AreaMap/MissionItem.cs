/*
 * One mission entry on the area map, and the target of the gestures AreaMapScrollRect forwards.
 * SetMissionMaster fills the entry from the mission master and the player's record: EN cost
 * digits, new, clear and perfect markers, sub-mission lines with stars and rewards, the complete
 * reward, best score and time, and first-clear rewards. TapMissionItem checks hangar capacity and
 * parts setup, saves the selection, then either enters BattleFormation or opens one of three EN
 * popups. BtnDown and BtnUp turn a horizontal drag into a page flip or a tap. The flip wraps
 * currentPage and shows only that page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using UnityEngine.SceneManagement;
using Common;

namespace AreaMap
{
    public class MissionItem : MissionItemBase
    {
    public Text MissionNo;
    public Text MissionName;
    public GameObject HangarOverPopup;
    public GameObject NotCompletionPopup;
    public GameObject ENItemPopup;
    public GameObject ENRareMetalPopup;
    public GameObject ENInsufficiencyPopup;
    /// <summary>
    /// Pages of the entry; exactly one is active at a time, and currentPage indexes this array.
    /// </summary>
    public GameObject[] PagePrefab;
    public Image[] Page1Stars;
    public Sprite GrayStar;
    /// <summary>
    /// Digit sprites indexed by digit value 0 to 9, used to draw the EN cost.
    /// </summary>
    public Sprite[] NoSprites;
    /// <summary>
    /// Index 0 is the ones digit and index 1 is the tens digit.
    /// </summary>
    public Image[] EnObjs;
    public Text[] SubmissionNames;
    public Image[] Stars;
    public GameObject CompleteStar;
    public GiftIcon[] SubMissionRewardIcons;
    public GameObject[] SubMissionSecretIconObjs;
    public GiftIcon SubMissionCompleteIcon; 
    public GameObject SubMissionCompleteSecretIconObj;

    public GameObject PerfectIconObj;
    public GameObject ClearIconObj;
    public GameObject NewIconObj;
    public Text HighScoreText;
    public Text BestTimeText;

    public GiftIcon[] ClearRewardIcons;
    public GameObject[] ClearSecretRewardIcons;
    public GameObject[] ClearRewardNums;
    public Text[] ClearRewardNumTexts;

    private Vector3 StartTapPos;
    private Vector3 EndTapPos;

    private MasterMissionHash missionMaster;
    /// <summary>
    /// Starts at 0 to match Start, which shows only page 0.
    /// </summary>
    private int currentPage = 0;

    // Awake is called before Start
    void Awake()
    {
        // Both markers start hidden in Awake, which runs on instantiation. A SetMissionMaster call
        // made after instantiation can then turn one on without being undone.
        this.PerfectIconObj.SetActive(false);
        this.ClearIconObj.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        this.PagePrefab[0].SetActive(true);
        for (int i = 1; i < this.PagePrefab.Length; ++i)
        {
            this.PagePrefab[i].SetActive(false);
        }
    }

    public override void SetMissionMaster(MasterMissionHash missionMaster)
    {
        this.missionMaster = missionMaster;
        
		this.MissionNo.text = "Mission" + missionMaster.titleNo.ToString();
		this.MissionName.text = missionMaster.name;

        // Splits the cost into digits. Example: ap = 25 gives tens NoSprites[2] and ones
        // NoSprites[5]. ap = 7 gives tens NoSprites[0], which the next check hides.
        this.EnObjs[1].sprite = this.NoSprites[missionMaster.ap / 10];
        this.EnObjs[0].sprite = this.NoSprites[missionMaster.ap % 10];
        if (missionMaster.ap < 10) {
            this.EnObjs[1].gameObject.SetActive(false) ;
        }

        UserMissionHash userMission = UserAccessor.GetUserMissionByMissionId(missionMaster.id);
        // No record, or zero clears, counts as new.
        if (userMission == null || userMission.clearNum <= 0)
        {
            this.NewIconObj.SetActive(true);
        }
        else
        {
            this.NewIconObj.SetActive(false);
        }

        for (int i = 0; i < missionMaster.condSubMissionIdIntValues.Length; i++)
        {
            int subMissionId = missionMaster.condSubMissionIdIntValues[i];
            // An id of 0 means the slot has no sub-mission; its stars and reward icon are left as
            // they are.
            if (subMissionId == 0)
            {
                this.SubmissionNames[i].text = "なし";
            }
            else
            {
    			MasterSubMissionHash subMissionMaster = MasterAccessor.GetSubMissionMaster (subMissionId);
			    // The sub-mission name is a format string whose {0} receives this slot's condition
			    // value.
			    this.SubmissionNames[i].text = string.Format(subMissionMaster.name, missionMaster.condStarValueIntValues[i]);
			    
			    // clearStarIdIntValues holds cleared slot indices, not sub-mission ids. Example:
			    // values {0, 2} mark slots 0 and 2 as cleared and slot 1 as not cleared.
			    if (userMission != null && System.Array.IndexOf(userMission.clearStarIdIntValues, i) != -1)
			    {
				    // クリア済み
				    this.SubMissionRewardIcons[i].gameObject.SetActive(true);
                    this.SubMissionSecretIconObjs[i].SetActive(false); 
			    }
			    else
			    {
                    // 未クリア
				    this.SubMissionRewardIcons[i].gameObject.SetActive(false);
                    this.SubMissionSecretIconObjs[i].SetActive(true);
                    this.Page1Stars[i].sprite = this.GrayStar;
                    this.Stars[i].sprite = this.GrayStar;
			    }
    			
			    // The reward gift is assigned whether or not the slot is cleared; for uncleared
			    // slots the icon is hidden behind the secret object.
			    MasterGiftHash giftMaster = MasterAccessor.GetGiftMaster (missionMaster.starRewardIdIntValues [i]);
			    this.SubMissionRewardIcons[i].SetGiftMaster (giftMaster);
            }
        }

        // Noneだったら⭐を描画しない
        if (missionMaster.completeRewardId != 0)
        {
		    this.SubMissionCompleteIcon.SetGiftMaster (MasterAccessor.GetGiftMaster (missionMaster.completeRewardId));
        }
        
        // Three or more cleared slots count as perfect, which reveals the complete reward; the
        // gray-star loops below run only when that test fails.
        if (userMission != null && userMission.clearStarIdIntValues.Length >= 3)
        {
		    // 報酬表示
		    this.CompleteStar.SetActive(true);
            this.PerfectIconObj.SetActive(true);
		    this.SubMissionCompleteIcon.gameObject.SetActive(true);
            this.SubMissionCompleteSecretIconObj.SetActive(false);
	    }
	    else if (userMission != null && userMission.clearNum > 0)
	    {
            // 報酬非表示
            this.ClearIconObj.SetActive(true);
		    this.SubMissionCompleteIcon.gameObject.SetActive(false);
            this.SubMissionCompleteSecretIconObj.SetActive(true);
            Image[] mCStarImgs = this.CompleteStar.GetComponentsInChildren<Image>();
		    for (int i = 0; i < mCStarImgs.Length; i++)
		    {
               mCStarImgs[i].sprite = this.GrayStar;
		    }
	    }
        else
	    {
		    // クリアしていない時
		    this.SubMissionCompleteIcon.gameObject.SetActive(false);
            this.SubMissionCompleteSecretIconObj.SetActive(true);
		    Image[] mCStarImgs = this.CompleteStar.GetComponentsInChildren<Image>();
		    for (int i = 0; i < mCStarImgs.Length; i++)
		    {
			    mCStarImgs[i].sprite = this.GrayStar;
		    }
	    }

        // ハイスコア・ベストクリアタイム
	    if (userMission != null)
	    {
		    this.HighScoreText.text = userMission.highScore.ToString();
		    // bestTime is in seconds. Example: 125 gives 125 / 60 = 2 and 125 % 60 = 5, shown as
		    // "02:05".
		    this.BestTimeText.text = string.Format("{0:D2}:{1:D2}", userMission.bestTime / 60, userMission.bestTime % 60);
	    }
	    else
	    {
            this.HighScoreText.text = "0";
            this.BestTimeText.text = "00:00";
	    }

        //初クリア報酬
        if (missionMaster.clearRewardData != null)
        {
            for (int i = 0; i < this.ClearRewardIcons.Length; i++)
            {
                // As with stars, clearRewardIdIntValues holds slot indices into clearRewardData; a
                // slot is revealed only when its index is listed.
                if (userMission != null && System.Array.IndexOf(userMission.clearRewardIdIntValues, i) != -1)
                {
                    MasterGiftHash masterGift = MasterAccessor.GetGiftMaster(missionMaster.clearRewardData[i].rewardId);
                    this.ClearRewardIcons[i].gameObject.SetActive(true);
                    this.ClearRewardIcons[i].SetGiftMaster(masterGift);

                    this.ClearSecretRewardIcons[i].gameObject.SetActive(false);
                    this.ClearRewardNums[i].SetActive(true);
                    this.ClearRewardNumTexts[i].text = masterGift.num.ToString();
                }
                else
                {
                    this.ClearRewardIcons[i].gameObject.SetActive(false);

                    this.ClearSecretRewardIcons[i].gameObject.SetActive(true);
                    this.ClearRewardNums[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 押したページへと飛ぶ
    /// </summary>
    public void TapMissionItem()
    {
		//階層制限チェック
		if (SaveDataManager.UserPartsList.Count >= SaveDataManager.UserGame.basePartsNum + SaveDataManager.UserGame.adjustPartsNum)
		{
			Instantiate (this.HangarOverPopup, GameObject.FindGameObjectsWithTag ("Canvas") [0].transform);
			return;
		}
        //パーツをきちんと設置してあるかどうか
        List<UserPartsSettingHash> partsList = SaveDataManager.USD.UserPartsSettingAll.FindAll((UserPartsSettingHash f) => f.partsList.Count == GeneralDefine.PARTS_TYPE_MAX);
        if (partsList.Count == 0)
        {
            SoundManager.Instance.PlaySE(0);
            Instantiate(this.NotCompletionPopup, GameObject.FindGameObjectsWithTag("Canvas")[0].transform);
            return;
        }
		// The selection is saved before the EN check, so it persists even when an EN popup opens
		// instead of the battle.
		SaveDataManager.SelectedMissionId = this.missionMaster.id;		
        SaveDataManager.USD.SelectAreaNo = missionMaster.areaId;
        SaveDataManager.USD.SelectMissionNo = missionMaster.missionNo;
        SaveDataManager.WriteUserSaveData ();

		SoundManager.Instance.PlaySE(0);

        // ENが足りなかったらアイテム使用のポップアップを表示する
        if (missionMaster.ap <= SaveDataManager.En)
        {
            SceneloadManager.Instance.SceneChange("BattleFormation");
        } else {
            UserItemHash item_hash = UserAccessor.GetUserItem(3);

			if (item_hash.num > 0) {
                GameObject wind = Object.Instantiate(this.ENItemPopup);
                // Passing false keeps the prefab's local layout relative to the Canvas instead of
                // preserving its world position.
                wind.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
            }
			else {
	            MasterConstantHash constHash = MasterAccessor.GetConstantMasterByName( "EN_RECOVER_RARE_METAL" ) ;
	           
				if ( SaveDataManager.UserGame.GetTotalRareMetal() >= constHash.value ) {
					GameObject wind = GameObject.Instantiate(this.ENRareMetalPopup);
					wind.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
				}
				else {
					GameObject wind = GameObject.Instantiate(this.ENInsufficiencyPopup );
					wind.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);
				}
			}

        }
    }

    /// <summary>
    /// Records where the pointer was when AreaMapScrollRect locked a horizontal drag; BtnUp
    /// measures from here.
    /// </summary>
    public void BtnDown()
    {
        this.StartTapPos = Input.mousePosition;
    }

    public void BtnUp()
    {
        this.EndTapPos = Input.mousePosition;
        float moveX = this.EndTapPos.x - this.StartTapPos.x;
        float moveY = this.EndTapPos.y - this.StartTapPos.y;

        // 横の移動距離
        if (Mathf.Abs(moveY) < Mathf.Abs(moveX))
        {
            float len = 10.0f;
            if (Mathf.Abs(moveX) > len)
            {
                if (0 < moveX)
                {
                    this.TapLeftBtn();
                }
                else
                {
                    this.TapRightBtn();
                }
            }
            else
            {
                this.TapMissionItem();
            }
        }
        // 縦の移動距離
        else
        {
            float len = 10.0f;
            // Mostly vertical motion only taps when it is within 10 px; longer vertical motion
            // does nothing.
            if (Mathf.Abs(moveY) <= len)
            {
                this.TapMissionItem();
            }
        }
    }

    public void TapLeftBtn()
    {
		SoundManager.Instance.PlaySE(9);
        this.currentPage--;
        // Wraps from the first page to the last. Example: with 3 pages, going back from 0 gives 2.
        if (this.currentPage < 0)
        {
            this.currentPage = this.PagePrefab.Length - 1;
        }
        this.UpdatePage();
    }

    public void TapRightBtn()
    {
		SoundManager.Instance.PlaySE(9);
        this.currentPage++;
        // Wraps from the last page back to 0.
        if (this.currentPage >= this.PagePrefab.Length)
        {
            this.currentPage = 0;
        }
        this.UpdatePage();
    }

    private void UpdatePage()
    {
        for(int i = 0; i < this.PagePrefab.Length; i++)
        {
            if(i == this.currentPage)
            {
                this.PagePrefab[i].SetActive(true);
            }
            else
            {
                this.PagePrefab[i].SetActive(false);
            }
        }
    }
}
}
