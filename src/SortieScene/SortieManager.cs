/*
 * Sortie cut-scene. Start stops the BGM, builds the main airframe, and snaps it and any friend
 * airframes that are shown to the end of the Transe animation. Each hidden friend also hides its
 * boost object. LoadBattleScene, reached through AnimEvent, moves to the Battle scene once.
 */
using UnityEngine;
using Common;

namespace SortieScene
{
	public class SortieManager : MonoBehaviour
	{
		/// <summary>
		/// Static, so these values persist across scene loads until something changes them.
		/// </summary>
		public static bool ShouldShowFriend1 = false;
		public static bool ShouldShowFriend2;

		public GameObject MainAirFrame;
		public GameObject Friend1;
		public GameObject Friend2;
		public GameObject Boost2;
		public GameObject Boost3;

		private bool isLoaded;

		private void Start ()
		{
			SoundManager.Instance.StopBGM ();
			AirFrameCreate.CreateMainAirFrame (this.MainAirFrame);
			TransformToFighter (MainAirFrame);
			if (ShouldShowFriend1) {
				TransformToFighter (Friend1);
			} else {
				Friend1.SetActive (false);
				Boost2.SetActive (false);
			}
			if (ShouldShowFriend2) {
				TransformToFighter (Friend2);
			} else {
				Friend2.SetActive (false);
				Boost3.SetActive (false);
			}

		}

		private void TransformToFighter (GameObject airframe) {
			Animator[] animators = airframe.GetComponentsInChildren<Animator>();
			foreach (var animator in animators) {
				// Normalized time 1 on layer 0 jumps straight to the last frame of Transe.
				animator.Play ("Transe", 0, 1f);
			}
		}

		public void LoadBattleScene ()
		{
			// TransCompletedEventが２回発生してしまうので対策（ロードが２回走り、プレファブが重複して生成される）
			if (!isLoaded) {
				SceneloadManager.Instance.SceneChange("Battle");
				isLoaded = true;
			}
		}
	}
}
