/*
 * Sets up and finishes one battle. Awake stores the static instance, fixes the frame rate, keeps
 * the screen awake, loads the stage, builds the player's stats from the main formation and resets
 * the per-run GameData. Start picks the mission id and installs the clear condition and the star
 * conditions from master data. It also fills the pause-screen sub-mission names and plays a
 * three-second intro tween of player and camera. That tween ends in OnCompleteGameStart, which
 * hands control to the player and sets IsStarted. GameClear gathers the cleared star indices for
 * the result screen. GameOver pauses everything and either offers the continue panel or shows
 * failure.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Battle;



namespace Battle
{
    public class GameMainScript : MonoBehaviour
    {
        // ゲーム起動準備完了（設定を反映させたいので）
        public static bool IsStarted = false;
        // ゲームオーバー表示パネル
        public GameObject GameOverPanel;
        public GameObject StageRoot;
        public UiPauseScript UiPauseScript;
        public UiResultScript UiResultScript;
        public GameObject LockChangeIconObj;
        public DashEffectScript DashEffect;
        /// <summary>
        /// Stays -1 unless Awake finds a stage already placed under StageRoot. In that case Start
        /// uses that stage's number instead of SaveDataManager.SelectedMissionId.
        /// </summary>
        private int debugMissionId = -1; // Debugでは"-1"、リリースでは"-1"

        public static bool InputMode = true;

        #region プロパティ

        // インスタンスへのアクセスを提供するプロパティ
        public static GameMainScript Instance { get; private set; }

        #endregion


        #region MonoBehaviorメソッド

        /// <summary>
        /// Clears the static reference and restores the system sleep setting that Awake replaced
        /// with NeverSleep.
        /// </summary>
        void OnDestroy()
        {
            Instance = null;

            // 自動スリープを有効化
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }

        void Awake()
        {
            // Set in Awake so that other scripts can reach GameMainScript.Instance from their own
            // Start.
            Instance = this;
            IsStarted = false;

            // セリフ読み込みクラス初期設定
            UiCharaMsgScript.Instance.LoadSerifFile(0);

            // フレームレート設定
            Application.targetFrameRate = 30;
            
            // 自動スリープを無効化
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // A stage object already placed under StageRoot wins over loading. Its name must be
            // "Stage" followed by an integer, e.g. "Stage12" gives debugMissionId 12; int.Parse
            // throws on any other suffix.
            if (StageRoot.transform.childCount != 0)
            {
                GameObject stageObj = StageRoot.transform.GetChild(0).gameObject;
                debugMissionId = int.Parse(stageObj.name.Replace("Stage", ""));
            }
            else
            {
                // Stage読み込み
                {
                    // Otherwise the object named "Stage" plus the selected mission id is loaded
                    // from the "stage" bundle, e.g. id 3 gives "Stage3", and parented under
                    // StageRoot.
                    GameObject stageObj = AssetBundleLoad.AssetMakeObj("stage", string.Format("Stage{0}", SaveDataManager.SelectedMissionId));
                    stageObj.transform.parent = StageRoot.transform;
                }
            }

            // 主人公のステータス設定
            var mainUserParts = UserAccessor.GetMainUserFormation();
            // 武器攻撃力の合計
            float totalWeaponAttack = 0f;

            {
                // 各パーツの攻撃力
                float pattkCore = GetAttackValue(mainUserParts.GetSelectTypeParts(GeneralDefine.PARTS_TYPE_ID.CORE_ID));
                float pattkRightArm = GetAttackValue(mainUserParts.GetSelectTypeParts(GeneralDefine.PARTS_TYPE_ID.RIGHT_ARM_ID));
                float pattkLeftArm = GetAttackValue(mainUserParts.GetSelectTypeParts(GeneralDefine.PARTS_TYPE_ID.LEFT_ARM_ID));
                float pattkEngine = GetAttackValue(mainUserParts.GetSelectTypeParts(GeneralDefine.PARTS_TYPE_ID.ENGINE_ID));
                float pattkWing = GetAttackValue(mainUserParts.GetSelectTypeParts(GeneralDefine.PARTS_TYPE_ID.WING_ID));

                // The weapon attack passed to GameData.PD is the plain sum over the five part
                // slots. For example, core 10, arms 5 and 5, engine 0 and wing 0 give 20.
                totalWeaponAttack += pattkCore;
                totalWeaponAttack += pattkRightArm;
                totalWeaponAttack += pattkLeftArm;
                totalWeaponAttack += pattkEngine;
                totalWeaponAttack += pattkWing;
            }

            // Every stat except weapon attack comes straight from the formation's combatStatus.
            GameData.PD.Init(
                mainUserParts.combatStatus.hp,
                mainUserParts.combatStatus.en,
                mainUserParts.combatStatus.armor,
                mainUserParts.combatStatus.speed,
                mainUserParts.combatStatus.roll,
                totalWeaponAttack,
                mainUserParts.combatStatus.element);
            // Per-run counters are reset here, before Start installs any clear or star condition.
            // ClearStarIds gets a fresh list so GameClear appends only this run's stars.
            GameData.ElapsedTime = 0.0f;
            GameData.Score = 0;
            GameData.KillCnt = 0;
            GameData.ClearStarIds = new List<int>();
            // GameOver subtracts 30 for each repair counted here from the rare metal total when it
            // decides whether to offer a continue.
            GameData.RepaireCount = 0;
            GameData.IsContinued = false;
        }

        /// <summary>
        /// Looks up a part's attack from its parts id and level; Awake calls it once per slot.
        /// </summary>
        public float GetAttackValue(UserPartsHash userParts)
        {
            return UserAccessor.GetPartsAttack(userParts.partsId, userParts.lv);
        }

        #endregion



        #region MonoBehaviorメソッド

        void Start()
        {
            // データ準備
            int targetMissionId = SaveDataManager.SelectedMissionId;
            // A stage placed under StageRoot overrides the mission chosen in save data, so master
            // data is read for that stage's number.
            if (debugMissionId != -1)
            {
                targetMissionId = debugMissionId;
            }

            var missionMaster = MasterAccessor.GetMissionMaster(targetMissionId);
            if (missionMaster == null)
            {
                Debug.LogError("Could not find a selected mission master.");
            }

            // ミッションクリア条件設置
            switch (missionMaster.condClearId)
            {
                // condClearId picks the clear rule: 1 adds a target-destruction condition, 2 a
                // destruction count of condClearValue, 3 an elapsed time of condClearValue. Other
                // ids only log, and no clear condition is added.
                case 1:
                    MissionClearManagerScript.Instance.AddTargetDestructionCondition();
                    break;
                case 2:
                    MissionClearManagerScript.Instance.AddDestructionCountCondition(missionMaster.condClearValue);
                    break;
                case 3:
                    MissionClearManagerScript.Instance.AddElapsedTimeCondition(missionMaster.condClearValue);
                    break;
                default:
                    Debug.LogError("存在しないクリアIDが指定されました。");
                    break;
            }

            // 獲得条件セットアップの前にデータ取得
            var userMissionHash = UserAccessor.GetUserMission(targetMissionId);
            // Slot i reads condSubMissionIdIntValues[i] and condStarValueIntValues[i]. A
            // sub-mission id of 0 marks an empty slot, which still gets the name "なし" on the pause
            // screen.
            for (int index = 0; index < Defined.STAR_COUNT; index++)
            {
                // サブミッションID
                int subMissionId = missionMaster.condSubMissionIdIntValues[index];
                if (subMissionId == 0)
                {
                    // サブクエストが無くても名前に反映
                    UiPauseScript.SetSubmissionName(index, "なし");
                    continue;
                }

                var masterSubMissionHash = MasterAccessor.GetSubMissionMaster(subMissionId);
                int clearValue = missionMaster.condStarValueIntValues[index];
                // A star condition is added only for slots whose index is not in the user's
                // clearStarIdIntValues. For example, if that array holds 1, slot 1 gets no
                // condition but still shows its name. With no user mission record, every non-empty
                // slot gets a condition.
                if (userMissionHash == null || System.Array.IndexOf(userMissionHash.clearStarIdIntValues, index) == -1)
                {
                    //	セットされていなければ、★獲得条件を設置する

                    switch (masterSubMissionHash.condValue)
                    {
                        // The sub-mission master's condValue picks the condition type, and the
                        // slot's star value is passed as that condition's threshold.
                        case 1:
                            StarConditionScript.Instance.AddStarTargetCondition(index, clearValue);
                            break;
                        case 2:
                            StarConditionScript.Instance.AddDestoyedEnemyCountCondition(index, clearValue);
                            break;
                        case 3:
                            StarConditionScript.Instance.AddElapsedTimeCondition(index, clearValue);
                            break;
                        case 4:
                            StarConditionScript.Instance.AddPlayerHPCondition(index, clearValue);
                            break;
                        case 5:
                            StarConditionScript.Instance.AddClearTimeCondition(index, clearValue);
                            break;
                        case 6:
                            StarConditionScript.Instance.AddNoContinueCondition(index, clearValue);
                            break;
                        case 7:
                            StarConditionScript.Instance.AddAllEnemyDestructionCondition(index, clearValue);
                            break;
                        default:
                            Debug.LogError("存在しない★獲得条件IDが指定されました。");
                            break;
                    }
                }
                // The sub-mission name is used as a format string, so the slot's star value fills
                // its {0}; e.g. a value of 5 puts 5 there.
                UiPauseScript.SetSubmissionName(index, string.Format(masterSubMissionHash.name, missionMaster.condStarValueIntValues[index]));
            }

            UiPauseScript.SetMissionMaster(missionMaster);


            //----使用キャラ関係----//

            //カメラ情報
            var mainCamera = MainCamera.Instance;

            // Needs one object tagged "Stage" with a child named "PlayerStartPos", and one tagged
            // "Player" carrying PlayerScript.
            var stageObj = GameObject.FindGameObjectWithTag("Stage");

            // プレイヤー
            var startPos = stageObj.transform.Find("PlayerStartPos").gameObject;
            var playerObj = GameObject.FindGameObjectWithTag("Player");
            var player = playerObj.GetComponent<PlayerScript>();
            playerObj.transform.rotation = startPos.transform.rotation;
            playerObj.transform.position = startPos.transform.position;

            // The camera's end point is taken while the player still stands at the start pose,
            // before it is moved back. The camera tween therefore ends at the default spot
            // relative to the start position.
            var predefinedPos = mainCamera.GetDefautlPos();

            // The player is pulled back along its forward axis by Speed × 3, e.g. Speed 10 puts it
            // 30 units behind the start; the tween below brings it back.
            playerObj.transform.position = startPos.transform.position - (playerObj.transform.forward * player.Speed * 3);

            // ダッシュエフェクトを止める
            DashEffect.StopEffect();

            // Input is off and the trigger flag is set for the intro; OnCompleteGameStart reverses
            // both.
            player.CanInput = false;
            player.SetTrigger(true);

            LockChangeIconObj.SetActive(false);
            mainCamera.SetCameraMode(CameraMode.LOOK_AT_PLAYER);
            mainCamera.transform.position = playerObj.transform.position;

            // The camera starts at the pulled-back player position, then shifts in its own axes by
            // up to ±5 sideways, ±2 vertically and 9 forward.
            mainCamera.transform.Translate(Random.Range(-5f, 5f), Random.Range(-2f, 2f), 9);

            // Both tweens are linear and last 3 seconds, so they arrive together. Only the player
            // tween has a callback, which calls OnCompleteGameStart on this object.
            iTween.MoveTo(playerObj, iTween.Hash("position", startPos.transform.position, "time", 3.0f, "easetype", iTween.EaseType.linear, "oncomplete", "OnCompleteGameStart", "oncompletetarget", gameObject));
            iTween.MoveTo(mainCamera.gameObject, iTween.Hash("position", predefinedPos, "time", 3.0f, "easetype", iTween.EaseType.linear));
        }

        /// <summary>
        /// Ends the intro: restores the lock-change icon, switches the camera to GAME mode and
        /// gives input back to the player before IsStarted becomes true.
        /// </summary>
        public void OnCompleteGameStart()
        {
            LockChangeIconObj.SetActive(true);
            MainCamera.Instance.SetCameraMode(CameraMode.GAME);
            PlayerScript.Instance.CanInput = true;
            PlayerScript.Instance.SetTrigger(false);
            PlayerScript.Instance.OnStartGame();
            IsStarted = true;
        }

        public void GameClear()
        {
            // Called first so conditions judged only at clear time are settled before IsCleared is
            // read below.
            StarConditionScript.Instance.CheckConditionAtGameClear();
            GameData.GameResult = GameResult.SUCCESS;

            // ★獲得判定
            for (int conditionId = 0; conditionId < Defined.STAR_COUNT; conditionId++)
            {
                // Indices of cleared stars go into ClearStarIds, which Awake reset to an empty
                // list for this run.
                if (StarConditionScript.Instance.IsCleared(conditionId))
                {
                    GameData.ClearStarIds.Add(conditionId);
                }
            }

            UiResultScript.ShowComplete();
        }


        public void GameOver(GameOverReason reason)
        {
            // Once the result screen is showing, later game-over calls return at once, so a second
            // cause can neither overwrite the reason nor pause again.
            if (UiResultScript.gameObject.activeSelf) return;
            GameData.GameOverReason = reason;
            // Every registered Pauser is paused before either the continue panel or the result
            // screen is shown.
            Pauser.Pause();
            // 失敗時に修理することになるレアメタル
            if (SaveDataManager.UserGame.GetTotalRareMetal() - GameData.RepaireCount * 30 >= 30)
            {
                // The continue panel appears only while rare metal minus 30 per earlier repair is
                // still at least 30. For example, a total of 100 with 2 repairs leaves 40 and
                // offers it, while 3 repairs leave 10 and the run fails.
                GameOverPanel.GetComponent<UiGameOverScript>().SetReason(reason);
                GameOverPanel.SetActive(true);
            }
            else
            {
                // Without enough rare metal the run is marked a failure at once.
                GameData.GameResult = GameResult.FAILURE;
                UiResultScript.ShowFailed();
            }

        }

        #endregion

    }
}
