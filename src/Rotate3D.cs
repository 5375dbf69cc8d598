using UnityEngine;

public class Rotate3D : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Turns one degree per frame, so the speed follows the frame rate.
		transform.Rotate( 0, 1, 0 );
	}
}
