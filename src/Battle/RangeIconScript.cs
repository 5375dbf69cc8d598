/*
 * Pins this object to the player's position and the camera root's rotation, once at start and
 * again every frame, so it follows the player and turns with the view.
 */
using UnityEngine;

namespace Battle {
    public class RangeIconScript : MonoBehaviour {
        public GameObject CameraRoot;
        public GameObject Player;

        void Start() {
            this.transform.position = Player.transform.position;
            this.transform.transform.rotation = CameraRoot.transform.rotation;
        }

        // Update is called once per frame
        void Update() {
            this.transform.position = Player.transform.position;
            this.transform.transform.rotation = CameraRoot.transform.rotation;
        }
    }
}
