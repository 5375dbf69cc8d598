/*
 * Shows the selected mission's number and title from master data and logs the story start to
 * analytics. StoryIntroEnd records the current scene as the previous one, writes user save data
 * and then loads the Story scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Common;
namespace Story
{
	public class StoryIntro : MonoBehaviour {
		public Text StoryNo;
		public Text StoryTitle;
		public GoogleAnalyticsV4 googleAnalytics;

		public void Start(){
			googleAnalytics.LogScreen ("ストーリー" + Common.SaveDataManager.SelectedMissionId);
			googleAnalytics.LogEvent ("ストーリー", "開始", "ストーリー" + Common.SaveDataManager.SelectedMissionId, 1);
			MasterMissionHash data = Common.SaveDataManager.MasterData.MasterMissionList.Find (f => f.id == Common.SaveDataManager.SelectedMissionId);
			StoryNo.text = data.titleNo.ToString();
			StoryTitle.text = data.name;
		}

		public void StoryIntroEnd(){
			Common.SaveDataManager.USD.PrevScene = SceneManager.GetActiveScene ().name;
			Common.SaveDataManager.WriteUserSaveData ();
			Common.SceneloadManager.Instance.SceneChange ("Story");
		}
	}
}
