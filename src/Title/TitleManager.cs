/*
 * Runs the title screen. Start sets the frame rate, the version and player ID texts, clears local
 * notifications and loads user save data. A title tap on a fresh install opens the agreement
 * panel. Otherwise it chains server status, master data (downloaded when no local file exists),
 * and then either the tutorial or a login that leads to the login bonus or home scene. Buttons
 * also handle continuing an account by key and password, contact, cache clearing, wiping all save
 * data and skipping the tutorial.
 */
using Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Title
{
	public class TitleManager : MonoBehaviour {
		public GameObject NamePrefab;
		public Text FriendCodeText;
		public InputField KeyField;
		public InputField PassField;
		public GameObject CacheClearPanelObj;
		public Text VerText;
		public GameObject FirstAgreementPanel;
		public GameObject ContactUsPanel;

		public static bool TutorialSkip = false;
		bool isTapped = false;

		// Use this for initialization
		private void Start () {
			Application.targetFrameRate = 30;
			string ver = VersionCheck.GetAppVersion ();
			VerText.text = "Ver." + ver;

			UniLocalNotification.Initialize ();
			UniLocalNotification.CancelAll ();

			JsonResponse.LitJsonInitial ();
			SaveDataManager.ReadUserSaveData ();
			if (SaveDataManager.USD.friendCode != string.Empty) {
				FriendCodeText.text = "プレイヤーID:" + SaveDataManager.USD.friendCode;
			} else {
				FriendCodeText.text = string.Empty;
			}

			TutorialSkip = false;
		}

		public void TapTitle(){
			if (isTapped) {
				return;
			}
			isTapped = true;
			SoundManager.Instance.PlaySE (2);
			// User id -1 with no tutorial progress counts as a first launch; isTapped is reset so
			// the title can be tapped again after the panel.
			if (SaveDataManager.USD.User.id == -1 && (!PlayerPrefs.HasKey ("TutorialProgress"))) {
				FirstAgreementPanel.SetActive (true);
				isTapped = false;
			} else {
				VerCheck ();
			}
		}

		public void VerCheck(){
			GetComponent<JsonResponse> ().ServerStatus (ServerStatusCallBack);
		}

		public void ServerStatusCallBack(){
			MasterCheck ();
		}

		public void MasterCheck(){
			string path = Application.persistentDataPath + "/MasterData.xml";
			if (!System.IO.File.Exists (path)) {
				GetComponent<JsonResponse> ().MasterGet (MasterCallBack);
			} else {
				SaveDataManager.LoadMasterData ();
				MasterCallBack ();
			}
		}

		public void MasterCallBack(){
			GameObject assetLoader = GameObject.Find ("AssetLorder");
			// Without an object named AssetLorder, the asset loading scene runs first.
			if (assetLoader) {
				if (SaveDataManager.USD.User.id == -1 && (!PlayerPrefs.HasKey ("TutorialProgress"))) {
					//スキップボタンが押された場合
					if (TutorialSkip) {
						// With TutorialSkip set, the name popup opens under the first
						// Canvas-tagged object and no tutorial progress is saved.
						Instantiate (Resources.Load ("Prefabs/Common/NamePopup"), GameObject.FindGameObjectsWithTag ("Canvas") [0].transform);
						return;
					}
					//チュートリアル開始地点初期化
					PlayerPrefs.SetInt ("TutorialProgress", 1);
					PlayerPrefs.Save ();
				}
				if (PlayerPrefs.HasKey ("TutorialProgress")) {
					TutorialManager.TutorialCheck ();
				} else {
					GetComponent<JsonResponse> ().Login (LoginCallBack);
				}
			} else {
				SceneloadManager.Instance.SceneChange ("AssetLoading");
			}
		}

		/// <summary>
		/// Static so the story and name screens can reuse it. The bonus flag is cleared before the
		/// scene change, so a later call goes home.
		/// </summary>
		public static void LoginCallBack(){
			if (SaveDataManager.USD.LoginBonusCheck) {
				SaveDataManager.USD.LoginBonusCheck = false;
				SceneloadManager.Instance.SceneChange ("LoginBonus");
			} else {
				SceneloadManager.Instance.SceneChange ("Home");
			}
		}

		public void TapBtnContinueExecute(){
			if (KeyField.text != string.Empty && PassField.text != string.Empty) {
				SoundManager.Instance.PlaySE (0);
				GetComponent<JsonResponse> ().MasterGet (MasterCallBackContinue);
			} else {
				SoundManager.Instance.PlaySE (1);
			}
		}

		public void MasterCallBackContinue(){
			GetComponent<JsonResponse> ().ContinueExecute (KeyField.text, PassField.text, ContinueExecuteCallBack);
		}

		/// <summary>
		/// Local save data is dropped after continuing, and the normal title flow runs again.
		/// </summary>
		public void ContinueExecuteCallBack(){
			SaveDataManager.DeleteUserSaveDataContinue ();
			TapTitle ();
		}

		public void TapBtnContact(){
			SoundManager.Instance.PlaySE (0);
			Instantiate (ContactUsPanel, GameObject.FindGameObjectWithTag("Canvas").transform);
		}

		public void TapBtnClearCache(){
			SoundManager.Instance.PlaySE (0);
			CacheClearPanelObj.SetActive (true);
		}

		public void TapSaveDataClear(){
			SoundManager.Instance.PlaySE (0);
			SaveDataManager.DeleteUserSaveData ();
			SaveDataManager.RemoveMasterData ();
			Debug.Log("ClearCache : " + Caching.ClearCache());
			PlayerPrefs.DeleteAll ();
			// Start runs again to reload the emptied save data and refresh the texts; it also
			// resets TutorialSkip.
			Start ();
		}

		public void TapSkipTutorial(){
			TapSaveDataClear ();
			// Set after TapSaveDataClear, because its call to Start resets TutorialSkip to false.
			TutorialSkip = true;
			TapTitle ();
		}
	}
}
