/*
 * Shows a frames-per-second readout in the attached Text and recomputes it about twice a second.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    public class DebugTextScript : MonoBehaviour
    {
        #region Properties

        public PlayerScript PS;

        #endregion Properties
        #region MonoBehaviour Methods

        private void Start()
        {
            txt = GetComponent<Text>();
            frameCount = 0;
            prevTime = 0f;
        }

        private void Update()
        {
            UpdateFPS();
            txt.text = "FPS : " + fps + "\n";
        }

        #endregion MonoBehaviour Methods
        #region private

        private Text txt;
        private float fps;
        private int frameCount;
        private float prevTime;

        private void UpdateFPS()
        {
            ++frameCount;
            // Counts frames until at least 0.5 s of real time has passed, then divides; this clock
            // ignores the time scale. For example, 31 frames over 0.52 s gives about 59.6 fps, and
            // the count restarts from that moment.
            float time = Time.realtimeSinceStartup - prevTime;
            if (time >= 0.5f)
            {
                fps = frameCount / time;
                frameCount = 0;
                prevTime = Time.realtimeSinceStartup;
            }
        }

        #endregion private
    }
}
