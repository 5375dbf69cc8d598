/*
 * Shows a countdown overlay: it activates itself, waits three seconds, then hides itself. In the
 * repair variant it then restores the player and grants three seconds of invincibility. Both
 * variants finish by resuming through Pauser.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    public class UiCountScript : MonoBehaviour
    {
        public PlayerScript Player;

        public void StartCount()
        {
            this.gameObject.SetActive(true);

            // Starting by string name is the form that passes a single argument into the
            // coroutine.
            StartCoroutine("StartCountCoroutine", false);
        }

        public void StartCountWithRepair()
        {
            this.gameObject.SetActive(true);

            StartCoroutine("StartCountCoroutine", true);
        }

        private IEnumerator StartCountCoroutine(bool repair)
        {
            yield return new WaitForSeconds(3.0f);
            this.gameObject.SetActive(false);
            if (repair)
            {
                // The player is repaired and made invincible before the game resumes, so the
                // player is already protected on the first resumed frame.
                Player.Repair();
                Player.BecomeInvincible(3.0f, true);
            }
            Pauser.Resume();
        }
    }
}
