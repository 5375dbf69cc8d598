/*
 * Animates one part's experience gauge on the result screen, from its level and exp before the
 * mission to those after it. Init must run first. It loads the pre-mission record from
 * ResultManager.BeforeUserParts, queues a level-up window if the level rose, and sets the slider
 * and level digits to the old state or switches to the max gauge. AddExp then starts a coroutine
 * that fills the slider over about ANIMATION_TIME seconds, rolling over into new levels, and
 * finally snaps to the stored post-mission values.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Common;

namespace Result
{

public class ExpGauge : MonoBehaviour
{
    const float ANIMATION_TIME = 1.0f;

    /// <summary>
    /// Copied into Text at Start when Text is assigned.
    /// </summary>
    public string PartsName;
    public GameObject NormalGaugeObj;
    public Slider ExpSlider;
    public Sprite[] NumberSprites;
    public Image[] LvSprites;
    public GameObject MaxGaugeObj;
    public Text Text;

    public GameObject LvUpObj;
    public Robo Robo;
    public RoboType RoboType;
    public LvUpPanelManager LvUpPanelManager;

    MasterPartsHash partsMaster;
    UserPartsHash beforeUserParts;
    UserPartsHash userParts;
    MasterRankHash rankMaster;
    MasterPartsLvHash partsLvMaster;

    void Start()
    {
        if (Text != null)
        {
            Text.text = PartsName;
        }
    }

    /// <summary>
    /// Precondition: BeforeUserParts must hold an entry with userParts.id, since both records are
    /// read throughout AddExpCoroutine.
    /// </summary>
    public void Init(MasterPartsHash partsMaster, UserPartsHash userParts)
    {
        this.partsMaster = partsMaster;
        this.userParts = userParts;

        // 以前のUserParts情報を取得してくる
        beforeUserParts =
            ResultManager.BeforeUserParts.Find(f => f.id == userParts.id);

        rankMaster = MasterAccessor.GetRankMaster(partsMaster.rankId);
        // A part that levels up queues its window, which ExpPanel shows once the gauges have run.
        if (beforeUserParts.lv < userParts.lv)
        {
            LvUpPanelManager.AddLvUpWindowJob(partsMaster, userParts.exp - beforeUserParts.exp, beforeUserParts.lv, userParts.lv, Robo.Type);
        }

        // 最大Lv
        if (beforeUserParts.lv >= rankMaster.maxLv)
        {
            // Already at the rank's max level: show the max gauge and leave the slider and the
            // digits untouched.
            NormalGaugeObj.SetActive(false);
            MaxGaugeObj.SetActive(true);
            return;
        }

        partsLvMaster = MasterAccessor.GetPartsLvMaster(
            partsMaster.lvId, beforeUserParts.lv);

        // The slider covers only the current level, and its value is the exp gained since the
        // previous level's threshold, e.g. a threshold of 100 and exp of 130 give 30.
        ExpSlider.maxValue = partsLvMaster.GetRelativeValue();
        ExpSlider.value = beforeUserParts.exp - partsLvMaster.GetPrevPartsLvHash().exp;

        SetLevel(beforeUserParts.lv);
    }

    public void AddExp(int exp)
    {
        // Runs AddExpCoroutine with exp as its argument; Init must have been called first.
        StartCoroutine("AddExpCoroutine", exp);
    }

    IEnumerator AddExpCoroutine(int exp)
    {
        // 加算毎秒
        float val = exp / ANIMATION_TIME;

        float addValue = 0;
        int lv = beforeUserParts.lv;

        while (true)
        {
            ExpSlider.value += val * Time.deltaTime;

            addValue += val * Time.deltaTime;
            // The loop ends once the added total reaches exp, before that frame's level-up check.
            if (addValue >= exp)
            {
                break;
            }

            // Lvアップ
            if (ExpSlider.maxValue <= ExpSlider.value)
            {
                // Slider full: advance the shown level. Overflow from this frame is dropped when
                // the slider resets to 0, and the exact final state is set after the loop.
                lv++;

                // Lvが最大値ならGreyGaugeにする
                if (lv >= rankMaster.maxLv)
                {
                    NormalGaugeObj.SetActive(false);
                    MaxGaugeObj.SetActive(true);
                    break;
                }

                // MasterPartsを取得しLv、GaugeSilderを更新する
                partsLvMaster = MasterAccessor.GetPartsLvMaster(
                    partsMaster.lvId, lv);
                SetLevel(lv);

                ExpSlider.value = 0;
                ExpSlider.maxValue = partsLvMaster.GetRelativeValue();

                LvUpObj.SetActive(true);
                Robo.PlayShootAnimation();

                SoundManager.Instance.PlaySE(16);
            }

            yield return null;
        }

        // After the animation the gauge is set straight from userParts, so rounding in the
        // frame-by-frame fill never shows in the final display.
        MasterPartsLvHash lvMaster = MasterAccessor.GetPartsLvMaster(
            partsMaster.lvId, userParts.lv);

        // Lv固定
        if (userParts.lv >= rankMaster.maxLv)
        {
            NormalGaugeObj.SetActive(false);
            MaxGaugeObj.SetActive(true);
        }
        // 最終値にする
        else
        {
            SetLevel(userParts.lv);
            ExpSlider.maxValue = lvMaster.GetRelativeValue();
            ExpSlider.value = userParts.exp - lvMaster.GetPrevPartsLvHash().exp;
        }

        // 等倍から始まった場合
        if (lv != userParts.lv)
        {
            // The animated level differs from the stored one, e.g. the loop ended one level short,
            // so the level-up sound plays once more.
            SoundManager.Instance.PlaySE(16);

        }

        // Lvアップ時の処理
        if (beforeUserParts.lv < userParts.lv)
        {
            // LvUpObj and the shoot animation are shown whenever the level rose, even if the loop
            // already triggered them.
            LvUpObj.SetActive(true);
            Robo.PlayShootAnimation();
        }
    }

    private void SetLevel(int lv)
    {
        // Writes decimal digits least significant first: lv 23 with two images puts 3 in
        // LvSprites[0] and 2 in LvSprites[1], and digits beyond the array length are dropped.
        for (int i = 0; i < LvSprites.Length; i++)
        {
            LvSprites[i].sprite = NumberSprites[lv % 10];
            lv /= 10;
        }
    }
}

}
