using UnityEngine;

namespace Battle
{
    public class ToHideLockChangeIconAction : Action
    {
        public override void DoAction()
        {
            // Only sets IsHidden on the lock-change icon; unlike the button actions, no Hide call
            // follows.
            LockChangeIconScript LockIcon = GameObject.FindGameObjectWithTag("Canvas").transform.Find("SafeArea/LockChangeIcon").GetComponent<LockChangeIconScript>();
            LockIcon.IsHidden = true;
            IsFinished = true;
        }
    }
}
