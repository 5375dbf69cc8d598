/*
 * Ends the logo once: the first call hides it and restarts background music on track 0.
 */
using UnityEngine;
using Common;

public class LogoAnimation : MonoBehaviour {

	bool isTapped = false;

	public void LogoAnimationEnd(){
		if (isTapped) {
			return;
		}
		isTapped = true;
		gameObject.SetActive (false);
		SoundManager.Instance.StopBGM ();
		SoundManager.Instance.PlayBGM (0);
	}
}
