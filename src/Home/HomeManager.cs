/*
 * Runs the home screen. Start fills the header and unit status texts, builds the main model and
 * character, and loads the character's tap lines from a CSV. Each frame, Update bobs the model up
 * and down, shows or hides a speech bubble every five seconds, and turns a press held over half a
 * second into a profile popup. LongTapLoli and UpLoli bracket that press. TapLoli picks a random
 * line, optionally changes the character's face, and toggles the bubble.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Common;

namespace Home
{
    public class HomeManager : MonoBehaviour
    {

        public Text UserNameText;
        public Text MetalText;
        public Text RareMetalText;

        public GameObject AirFrame;

        public GameObject NamePrefab;

        bool loliLongTapFlag;

        const float longTapTime = 0.5f;

        float tapElapsed;

        /// <summary>
        /// Vertical bob speed in units per second, and its sign is flipped at the bounds in Update.
        /// </summary>
        float _Step = 0.100f;
        private void Start()
        {
            // 音楽再生
            SoundManager.Instance.PlayBGM((int)GeneralDefine.BGM_Number.Bgm_ID_TopPage);

            Debug.Log("現在の時間：" + SaveDataManager.GetNowTime());
            // UserName
            UserNameText.text = SaveDataManager.UserGame.name;

            // ３桁区切り
            MetalText.text = string.Format("{0:#,0}", SaveDataManager.UserGame.normalMetal);
            // Rare metal is shown as the sum of charged and free amounts. The "#,0" format groups
            // digits in threes, so 1234567 reads 1,234,567 in a culture that uses commas.
            RareMetalText.text = string.Format("{0:#,0}", (SaveDataManager.UserGame.chargeRareMetal + SaveDataManager.UserGame.freeRareMetal));


            AirFrameCreate.CreateMainAirFrame(AirFrame);

            // お気に入り部隊（一部）のステータス表示
            CombatStatus combatStatus = new CombatStatus();
            combatStatus.SetMainAirFrameCombat();

            UnitNameText.text = combatStatus.coreName + " / " + combatStatus.charaName;
            TotalLvText.text = combatStatus.totalLv.ToString();
            TotalExpText.text = combatStatus.totalExp.ToString();

            SaNameText.text = combatStatus.deathBlowName.ToString();
            HpText.text = combatStatus.DisplayHP.ToString();
            EnText.text = combatStatus.DisplayEN.ToString();
            ArmourText.text = combatStatus.DisplayArmor.ToString();
            RollText.text = combatStatus.DisplayRoll.ToString();
            AttackText.text = combatStatus.DisplayAttack.ToString();
            SpeedText.text = combatStatus.DisplaySpeed.ToString();

            SaDetails.transform.Find("Text").GetComponent<Text>().text = combatStatus.deathBlowDetail;
            SaDetails.SetActive(false);

            // ロリ表示
            UserPartsSettingHash MainFormation = SaveDataManager.UserPartsSettingMain;
            // The first core part of the main formation is the one whose character is displayed
            // and whose lines are loaded.
            UserPartsHash DispCore = UserAccessor.GetSelectTypePartsList(MainFormation.partsList, GeneralDefine.PARTS_TYPE_ID.CORE_ID)[0];
            CharaCreate.CreateCoreChara(DispCore.id, GameObject.Find("AI"));




            // セリフタップ作成
            UserCharaHash UserChara = SaveDataManager.USD.UserCharaList.Find(f => f.userPartsId == DispCore.id);
            // The CSV is split into rows by newline and into columns by comma. The first row whose
            // tap-situation column is "3" supplies column 1: '$' separates one block per rank, and
            // '#' separates lines within a block. With rankId 2, the second block is used.
            TextAsset serifAssets = AssetBundleLoad.AssetLoadCsv("serif", string.Format("chara" + UserChara.nakedId));
            string[] serif = serifAssets.text.Split('\n');
            for(int i = 0; i < serif.Length; i++)
            {
                string[] tmpData = serif[i].Split(',');
                // タップセリフ
                if (tmpData[(int)GeneralDefine.Serif_Situation.Situation_Tap] == "3")
                {
                    RankSerif = tmpData[1].Split('$');
                    int rankId = MasterAccessor.GetPartsMaster(DispCore.partsId).rankId;
                    CharaSerif = RankSerif[rankId - 1].Split('#');
                    break;
                }
            }
        }
        private void Update()
        {
            //上下に動く
            float AirFramePosY = AirFrame.transform.position.y;
            // Reverses direction below 20.15 or above 20.25, so the model oscillates in roughly
            // that band. X and Z are pinned to 0.8 and 8.
            if(AirFramePosY < 20.15f)
            {
                _Step = 0.1f;
            }
            else if (AirFramePosY > 20.25f)
            {
                _Step = -0.1f;
            }
            AirFrame.transform.position = new Vector3(0.8f, AirFramePosY + _Step * Time.deltaTime, 8);


            // セリフ消えるまでに自動でセリフ表示
            SerifElapsed += Time.deltaTime;
            // Every five seconds the bubble alternates: a visible bubble is hidden, and a hidden
            // one gets a fresh line through TapLoli.
            if (SerifElapsed > SerifTime)
            {
                if (SerifWindow.activeInHierarchy == true)
                {
                    SerifWindow.SetActive(false);
                }
                else
                {
                    TapLoli();
                }
                SerifElapsed = 0;
            }
            // セリフが出ているときにタップすると消える
            if (Input.GetMouseButton(0) == true)
            {
                SerifWindow.SetActive(false);
                SerifElapsed = 0;
            }


            if (loliLongTapFlag == true)
            {
                tapElapsed += Time.deltaTime;
                // Once the press has lasted over half a second, the profile popup opens once, and
                // the flag and timer reset so it does not reopen during the same press.
                if (tapElapsed > longTapTime)
                {
                    //-------------裏詳細表示
                    UserPartsSettingHash MainFormation = SaveDataManager.UserPartsSettingMain;
                    UserPartsHash DispCore = SaveDataManager.UserPartsList.Find(f => f.id == MainFormation.GetCoreParts().id);

                    LoliProfPopUp.SetActive(true);
                    OutAreaPanel.SetActive(true);
                    LoliNameText.text = MasterAccessor.GetCharaMaster(MasterAccessor.GetPartsMaster(DispCore.partsId).characterId).name;

                    LoliDetailText.text = string.Empty;
                    // The character's detail text is split on '#', and one segment per rank
                    // reached is shown. At rankId 2, segments 0 and 1 are shown, followed by a
                    // next-rank notice unless the rank is the maximum.
                    string[] tmpText = MasterAccessor.GetCharaMaster(MasterAccessor.GetPartsMaster(DispCore.partsId).characterId).detail.Split('#');

                    for (int i = 0; i < MasterAccessor.GetPartsMaster(DispCore.partsId).rankId; i++)
                    {
                        LoliDetailText.text += tmpText[i] + "\n";
                    }
                    if (MasterAccessor.GetPartsMaster(DispCore.partsId).rankId != GeneralDefine.RANK_MAX)
                    {
                        LoliDetailText.text += "\n-次のランクで解放-";
                    }

                    SoundManager.Instance.PlaySE((int)GeneralDefine.SE_Number.SE_ID_Decision);
                    loliLongTapFlag = false;
                    tapElapsed = 0;
                }
            }
        }
        public void LongTapLoli()
        {
            loliLongTapFlag = true;
        }

        public void UpLoli()
        {
            tapElapsed = 0;
            loliLongTapFlag = false;
        }

        public void TapLoli()
        {
            SoundManager.Instance.PlaySE((int)GeneralDefine.SE_Number.SE_ID_Decision);


            // セリフの種類決めてセット
            string serif = CharaSerif[UnityEngine.Random.Range(0, CharaSerif.Length)];
            // The chosen line is split on '@': the speech-text field, plus an optional face token.
            // A face token that maps to -1 leaves the character as it is. Otherwise the core
            // character is rebuilt with that face.
            string[] tmpData = serif.Split('@');
            SerifText.text = tmpData[(int)GeneralDefine.TapSerif_Type.Serif];
            if (tmpData.Length > 1)
            {
                // 表情を設定
                int faceid = CommonScript.GetFaceId(tmpData[(int)GeneralDefine.TapSerif_Type.Face]);
                if (faceid != -1)
                {
                    UserPartsSettingHash MainFormation = SaveDataManager.UserPartsSettingMain;
                    CharaCreate.CreateCoreChara(MainFormation.GetCoreParts().id, faceid, GameObject.Find("AI"));
                }
            }
            // 表示/非表示
            SerifWindow.SetActive(!(SerifWindow.activeInHierarchy));
            SerifElapsed = 0;
        }

        public void TapUserName()
        {

            GameObject Prefab;
            Prefab = GameObject.Instantiate(NamePrefab);
            // Passing false keeps the prefab's own local layout under the first object tagged
            // Canvas.
            Prefab.transform.SetParent(GameObject.FindGameObjectsWithTag("Canvas")[0].transform, false);

            SoundManager.Instance.PlaySE((int)GeneralDefine.SE_Number.SE_ID_Decision);
        }
        public void TapBtnMission()
        {
            // 音楽再生
            SoundManager.Instance.PlaySE((int)GeneralDefine.SE_Number.SE_ID_Decision);

            // The current scene name is recorded and saved before the scene change, so the next
            // scene can read where it came from.
            SaveDataManager.USD.PrevScene = SceneManager.GetActiveScene().name;
            SaveDataManager.WriteUserSaveData();
            SceneloadManager.Instance.SceneChange("AreaMap");
        }

        // 　詳細表示用
        public Text LoliNameText;
        public Text LoliDetailText;
        public Text UnitNameText;

        public Text TotalLvText;
        public Text TotalExpText;


        public Text SaNameText;
        public Text HpText;
        public Text EnText;
        public Text AttackText;
        public Text ArmourText;
        public Text RollText;
        public Text SpeedText;
        public GameObject SaDetails;

        public GameObject LoliProfPopUp;
        public GameObject OutAreaPanel;

        // ロリのセリフ系のやつ
        string[] RankSerif;
        string[] CharaSerif;
        public GameObject SerifWindow;
        public Text SerifText;

        float SerifElapsed = 0;
        const float SerifTime = 5.0f;
    }
}
