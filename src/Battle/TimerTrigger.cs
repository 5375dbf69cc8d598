/*
 * Fires once more than a given number of seconds has passed since the component began updating.
 */
using UnityEngine;

namespace Battle
{
    public class TimerTrigger : Trigger
    {
        private float elapsedTime;
        private float time;

        public override void SetParams(string[] param)
        {
            base.SetParams(param);
            time = float.Parse(param[0]);
        }

        void Update()
        {
            // Counts scaled frame time, and only while the component is enabled.
            elapsedTime += Time.deltaTime;
        }

        public override bool IsTriggered()
        {
            // Strictly greater: with time 3, it fires on the first check after 3 seconds have
            // passed.
            if (time < elapsedTime)
            {
                return true;
            }
            return false;
        }
    }
}
