/*
 * Drives every Animator under this object. Start plays each at normalized time 1.0, so the icon
 * begins at the end of its animation. ShowIcon calls Play again on each one unless IsHidden is
 * set.
 */
using UnityEngine;
using Common;

namespace Battle
{
    public class LockChangeIconScript : MonoBehaviour
    {
        public bool IsHidden = false;
        Animator[] animators;

        void Start()
        {
            animators = GetComponentsInChildren<Animator>();
            if (animators != null)
            {
                foreach (var animator in animators)
                {
                    animator.Play(0, 0, 1.0f);
                }
            }
        }

        public void ShowIcon()
        {
            // While IsHidden is true, ShowIcon does nothing.
            if (IsHidden) { return; }

            if (animators != null)
            {
                foreach (var animator in animators)
                {
                    animator.Play(0);
                }
            }
        }
    }
}
