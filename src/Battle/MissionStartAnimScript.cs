/*
 * Deactivates its own GameObject when OnFinishedAnimation is called.
 */
using UnityEngine;

namespace Battle
{
    public class MissionStartAnimScript : MonoBehaviour
    {
        public void OnFinishedAnimation()
        {
            gameObject.SetActive(false);
        }
    }
}
