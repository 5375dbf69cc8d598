/*
 * Pause panel. On enable it shows the rare-metal balance before and after a repair and halves the
 * BGM volume, then restores the saved volume on disable. SetMissionMaster fills the mission
 * number, name, sub-mission texts and star marks from master and user data. SetStar lights a star
 * during play and shows the three-star mark once all stars are lit. The buttons open sub-panels:
 * repair checks the balance and opens either a confirmation or a shortage notice, and retire
 * confirms and then shows the failure result. Both of these paths resume through Pauser.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

namespace Battle
{
    public class UiPauseScript : MonoBehaviour
    {
        public GameObject RetirePanel;
        public GameObject RepairPanel;
        public GameObject LackOfRareMetalPanel;
        public GameObject CountPanel;
        public PlayerScript Player;
        public Text MissionNoText;
        public Text MissionNameText;
        public Text[] SubmissionNameTexts;
        public UiResultScript UiResultScript;
        public Button RetireBtn;
        public Button RepairBtn;
        public GameObject[] StarObjs;
        public GameObject ThreeStarObj;
        public Text BeforeRareMetalText;
        public Text AfterRareMetalText;

        /// <summary>
        /// UiResultScript sets this to false when a complete or failed result starts, and after
        /// that UiButtonScript refuses to open this panel.
        /// </summary>
        public bool CanPause = true;

        /// <summary>
        /// The BGM volume from before halving, saved in OnEnable so OnDisable can put it back.
        /// </summary>
        private float defaultBGMVolume;

        // Use this for initialization
        void Awake()
        {
        }

        void OnEnable()
        {
            // Adds the free and charged balances here, while the repair check uses
            // GetTotalRareMetal. In both cases 30 is subtracted for each repair already made this
            // battle.
            BeforeRareMetalText.text = (SaveDataManager.UserGame.freeRareMetal +　SaveDataManager.UserGame.chargeRareMetal - 30 * GameData.RepaireCount).ToString();
            AfterRareMetalText.text = (SaveDataManager.UserGame.freeRareMetal + SaveDataManager.UserGame.chargeRareMetal - 30 - 30 * GameData.RepaireCount).ToString();

            var volume = SoundManager.Instance.volume;
            defaultBGMVolume = volume.BGM;
            // The changed volume is assigned back through the SoundManager property rather than
            // edited in place.
            volume.BGM = defaultBGMVolume / 2.0f;
            SoundManager.Instance.volume = volume;
        }

        void OnDisable()
        {
            var volume = SoundManager.Instance.volume;
            volume.BGM = defaultBGMVolume;
            SoundManager.Instance.volume = volume;
        }

        public void SetMissionMaster(MasterMissionHash missionMaster)
        {
            SetMissionName(missionMaster.titleNo, missionMaster.name);

            UserMissionHash userMission = UserAccessor.GetUserMissionByMissionId(missionMaster.id);

            // The flag starts true and is cleared by any configured sub-mission whose star is not
            // cleared. Empty slots leave it untouched, so a mission with no sub-missions shows the
            // three-star mark.
            bool isThreeSatrs = true;

            for (int i = 0; i < missionMaster.condSubMissionIdIntValues.Length; i++)                                                                                                    //ミッションスター
            {
                int id = missionMaster.condSubMissionIdIntValues[i];
                // An id of 0 marks an empty slot: it gets the text "なし" and its star object is
                // left as it is.
                if (id == 0)
                {
                    SetSubmissionName(i, "なし");
                }
                else
                {
                    MasterSubMissionHash subMissionMaster = MasterAccessor.GetSubMissionMaster(id);
                    // The sub-mission name is a format string that receives the mission's target
                    // value for the same slot. Example: "Defeat {0}" with a value of 10 gives
                    // "Defeat 10".
                    SetSubmissionName(i, string.Format(subMissionMaster.name, missionMaster.condStarValueIntValues[i]));

                    // Cleared stars are stored as slot indexes. A null userMission means no record
                    // exists, so no star is lit.
                    if (userMission != null && System.Array.IndexOf(userMission.clearStarIdIntValues, i) != -1)
                    {
                        StarObjs[i].SetActive(true);
                    }
                    else
                    {
                        StarObjs[i].SetActive(false);
                        isThreeSatrs = false;
                    }
                }
            }

            if (isThreeSatrs)
            {
                ThreeStarObj.SetActive(true);
            }
            else
            {
                ThreeStarObj.SetActive(false);
            }
        }

        /// <summary>
        /// Example: missionNo 3 gives "Mission3", with no space.
        /// </summary>
        public void SetMissionName(int missionNo, string name)
        {
            MissionNoText.text = "Mission" + missionNo.ToString();
            MissionNameText.text = name;
        }

        public void SetSubmissionName(int starId, string name)
        {
            SubmissionNameTexts[starId].text = name;
        }

        public void SetStar(int starId)
        {
            StarObjs[starId].SetActive(true);

            // Returns at the first unlit star, so the three-star mark appears only once all
            // Defined.STAR_COUNT stars are active.
            for (int i = 0; i < Defined.STAR_COUNT; i++)
            {
                if (!StarObjs[i].activeSelf)
                {
                    return;
                }
            }
            ThreeStarObj.SetActive(true);
        }

        // 続ける時の処理
        public void OnResumeClick()
        {
            Common.SoundManager.Instance.PlaySE(0);
            this.gameObject.SetActive(false);
            Pauser.Resume();
        }

        // 修理する時の処理
        public void OnRepairClick()
        {
            Common.SoundManager.Instance.PlaySE(0);
            // Example: a total of 70 with RepaireCount 1 leaves 40, which is at least 30, so the
            // confirmation opens. With RepaireCount 2 only 10 is left and the shortage notice
            // opens instead.
            if (SaveDataManager.UserGame.GetTotalRareMetal() - 30 * GameData.RepaireCount < 30)
            {
                LackOfRareMetalPanel.SetActive(true);
            }
            else
            {
                RepairPanel.SetActive(true);
            }
        }

        public void OnRetireClick()
        {
            Common.SoundManager.Instance.PlaySE(0);
            RetirePanel.SetActive(true);
        }

        public void OnRetireYesClick()
        {
            Common.SoundManager.Instance.PlaySE(0);
            GameData.GameResult = GameResult.FAILURE;
            // Resumes before handing over to UiResultScript, which then freezes the battle and
            // blocks further pausing.
            Pauser.Resume();
            RetirePanel.SetActive(false);
            this.gameObject.SetActive(false);
            UiResultScript.ShowFailed();
        }

        public void OnRetireNoClick()
        {
            Common.SoundManager.Instance.PlaySE(1);
            RetirePanel.SetActive(false);
        }

        public void OnRepairYesClick()
        {
            Common.SoundManager.Instance.PlaySE(0);
            // The repair is counted first so later balance checks include it. Hiding this panel
            // triggers OnDisable, which restores the BGM before play resumes.
            GameData.RepaireCount++;
            RepairPanel.SetActive(false);
            this.gameObject.SetActive(false);
            Player.Repair();
            Player.BecomeInvincible(3.0f, true);
            Pauser.Resume();
        }

        public void OnRepairNoClick()
        {
            Common.SoundManager.Instance.PlaySE(1);
            RepairPanel.SetActive(false);
        }

        public void OnClickOk()
        {
            Common.SoundManager.Instance.PlaySE(0);
            LackOfRareMetalPanel.SetActive(false);
        }
    }
}
