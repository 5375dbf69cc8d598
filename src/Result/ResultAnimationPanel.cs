/*
 * Plays the success or failure animation according to the battle result. A tap then opens the
 * reward panel after a success, or returns to the AreaMap scene after a failure.
 */
using UnityEngine;
using UnityEngine.UI;
using Battle;
using Common;

namespace Result {
	public class ResultAnimationPanel : MonoBehaviour {

		public GameObject SuccessAnimation;
		public GameObject FailureAnimation;
		public GameObject RewardPanel;

		// Use this for initialization
		void Start () {
			// Any result other than SUCCESS takes the failure branch.
			if (GameData.GameResult == GameResult.SUCCESS) {
				SuccessAnimation.SetActive (true);
				FailureAnimation.SetActive (false);
			} else {
				SuccessAnimation.SetActive (false);
				FailureAnimation.SetActive (true);
			}
		}


		public void OnTap () {
			if (GameData.GameResult == GameResult.SUCCESS) {
				this.RewardPanel.SetActive (true);
				this.gameObject.SetActive (false);
			} else {
				SceneloadManager.Instance.SceneChange ("AreaMap");
			}
		}
	}
}
