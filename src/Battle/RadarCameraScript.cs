/*
 * Cycles the radar camera through three fixed orthographic sizes and keeps it above the player.
 * The chosen index is restored from user save data on Awake and written back on destroy, and each
 * click updates IconScale and fires OnRadarChanged for listeners.
 */
using UnityEngine;

namespace Battle {
    public class RadarCameraScript : MonoBehaviour {
        private readonly float[] SCALES = new float[3] { 100.0f, 75.0f, 50.0f };
        private int currentScaleIndex = 0;

        private Camera radarCamera;
        public float OrthographicSize {
            get { return radarCamera.orthographicSize; }
        }

        public float IconScale = 1;
        public PlayerScript Player;

        public UnityEngine.Events.UnityEvent OnRadarChanged = new UnityEngine.Events.UnityEvent();

        void Awake() {
            this.radarCamera = GetComponent<Camera>();
            this.currentScaleIndex = Common.SaveDataManager.USD.BattleRadarIndex;
            // A saved index outside 0 to 2 is clamped, so 5 becomes 2 and -1 becomes 0.
            if (this.currentScaleIndex >= this.SCALES.Length) {
                this.currentScaleIndex = this.SCALES.Length - 1;
            }
            else if (this.currentScaleIndex < 0) {
                this.currentScaleIndex = 0;
            }
            radarCamera.orthographicSize = SCALES[currentScaleIndex];
            // IconScale is the size over 200: 100 gives 0.5, 75 gives 0.375, 50 gives 0.25.
            this.IconScale = radarCamera.orthographicSize / 200;
        }

        private void OnDestroy() {
            Common.SaveDataManager.USD.BattleRadarIndex = this.currentScaleIndex;
            Common.SaveDataManager.WriteUserSaveData();
        }

        void Update() {
			Vector3 position = Player.gameObject.transform.position;
			// Copies only the player's x and z, keeping the camera's own height.
			position.y = this.gameObject.transform.position.y;
			this.gameObject.transform.position = position;
        }

        public void OnClickMap() {
            this.currentScaleIndex++;
            // Wraps after the last size, so clicks step 100, 75, 50, then back to 100.
            if (this.currentScaleIndex >= this.SCALES.Length) {
                this.currentScaleIndex = 0;
            }
            radarCamera.orthographicSize = SCALES[currentScaleIndex];
            this.IconScale = radarCamera.orthographicSize / 200;

            this.OnRadarChanged.Invoke();
        }
    }
}
