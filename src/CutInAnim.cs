/*
 * Sets IsFinished when OnFinishedAnimation is called and never clears it.
 */
using UnityEngine;

public class CutInAnim : MonoBehaviour {
    public bool IsFinished;

	public void OnFinishedAnimation () {
        IsFinished = true;
	}
	
}
