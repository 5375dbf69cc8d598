/*
 * Plays the sound effect numbered SE once at start; the default of -1 stays silent.
 */
using UnityEngine;
using Common;

namespace Battle
{
    public class BulletShape : MonoBehaviour
    {
        public int SE = -1;

        void Start()
        {
            if (SE >= 0)
            {
                SoundManager.Instance.PlaySE(SE);
            }
        }
    }
}
