/*
 * Handles name entry: the typed name, or a fixed default when empty, is checked against the master
 * list of banned-word patterns and saved to PlayerPrefs as UserName on success. After that, a
 * skipped story or tutorial step is finished; otherwise the active scene is unloaded.
 */
using Story;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Story
{
	public class NamePopup : MonoBehaviour
	{
		public Text NgWordText;
		public GoogleAnalyticsV4 googleAnalytics;

		void Start () {
			NgWordText.gameObject.SetActive (false);
		}

		public void TapBtnNameRegistration(InputField name){
			if (name.text == string.Empty) {
				name.text = "ようけいた";
			}
			// Each entry is a regex pattern matched anywhere in the name; any match shows the
			// warning, plays SE 1 and keeps the popup open.
			for (int i = 0; i < Common.SaveDataManager.MasterData.MasterNgWordList.Count; i++) {
				if (System.Text.RegularExpressions.Regex.IsMatch (name.text, Common.SaveDataManager.MasterData.MasterNgWordList [i].word)) {
					NgWordText.gameObject.SetActive (true);
					Common.SoundManager.Instance.PlaySE (1);
					return;
				}
			}
			Common.SoundManager.Instance.PlaySE (0);
			PlayerPrefs.SetString ("UserName", name.text);
			PlayerPrefs.Save ();
			// The skip branch mirrors StoryManager.EndStory, but its EndStoryCallback logs no
			// analytics event.
			if (StoryManager.SkipFlag) {
				if (PlayerPrefs.HasKey ("TutorialProgress")) {
					googleAnalytics.LogEvent ("チュートリアル", "クリア", "チュートリアル" + PlayerPrefs.GetInt ("TutorialProgress"), 1);
					StoryManager.SkipFlag = false;
					if (!Common.TutorialManager.NextTutorial ()) {
						GetComponent<Common.JsonResponse> ().Login (Title.TitleManager.LoginCallBack);
					}
				} else {
					GetComponent<Common.JsonResponse> ().EndStory (Common.SaveDataManager.SelectedMissionId, 1, EndStoryCallback);
				}
			} else {
				SceneManager.UnloadScene (SceneManager.GetActiveScene ().name);
			}
		}

		void EndStoryCallback(){
			Common.SaveDataManager.USD.PrevScene = SceneManager.GetActiveScene ().name;
			Common.SaveDataManager.WriteUserSaveData ();
			Common.SceneloadManager.Instance.SceneChange (StoryManager.NextSceneName);
			StoryManager.SkipFlag = false;
		}
	}
}
