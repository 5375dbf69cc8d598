/*
 * Linear bullet whose visible beam and hit box grow along z as it travels, by Speed per second, up
 * to 5.5 units. The collider centre sits at minus half the length, so the box spans from the
 * origin back to -length.
 */
using UnityEngine;

namespace Battle
{
    public class BeamScript : LinearBullet
    {
        public GameObject BeamObj;
        BoxCollider boxCollider;
        const float BEAM_LENGTH = 5.5f;
        float currentLength;

        protected override void Start()
        {
            base.Start();
            boxCollider = GetComponent<BoxCollider>();
        }

        protected override void Update()
        {
            base.Update();
            // For example, Speed 11 reaches the full 5.5 length after half a second.
            currentLength += Speed * Time.deltaTime;
            if (currentLength > BEAM_LENGTH)
            {
                currentLength = BEAM_LENGTH;
            }
            BeamObj.transform.localScale = new Vector3(1.0f, 1.0f, currentLength);
            boxCollider.size = new Vector3(1.0f, 1.0f, currentLength);
            boxCollider.center = new Vector3(0, 0, -currentLength / 2.0f);
        }

    }
}
