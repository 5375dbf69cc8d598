/*
 * Destroys its own GameObject on the first frame its ParticleSystem reports it is no longer alive.
 */
using UnityEngine;

namespace Battle
{
    public class HibanaScript : MonoBehaviour
    {
        void Update()
        {
            if (GetComponent<ParticleSystem>().IsAlive() == false)
            {
                Destroy(gameObject);
            }
        }
    }
}
