/*
 * Radar icon that sits just above a target and scales with the radar camera. Init records the base
 * scale, subscribes to OnRadarChanged and places the icon. LateUpdate follows the target and
 * destroys the icon once its target or lock-on marker is gone, and OnDestroy unsubscribes.
 */
using UnityEngine;

namespace Battle
{
    public class LockOnRadarIconScript : MonoBehaviour
    {
        GameObject target;
        GameObject lockOnMarker;

        RadarCameraScript radarCamera;
        Vector3 initialScale;

        void Start()
        {
        }

        public void Init(GameObject target, GameObject lockOnMarker)
        {
            // Captured before any scaling, so each UpdateScale multiplies from the original size
            // instead of compounding.
            initialScale = transform.localScale;

            radarCamera = GameObject.FindGameObjectWithTag("RadarCamera").GetComponent<RadarCameraScript>();
            radarCamera.OnRadarChanged.AddListener(OnRadarChanged);

            this.target = target;
            this.lockOnMarker = lockOnMarker;


            UpdateScale();
            UpdatePosition();
        }

        void LateUpdate()
        {
            if (lockOnMarker == null || target == null)
            {
                Destroy(gameObject);
                return;
            }
            UpdatePosition();
        }

        void OnDestroy()
        {
            // A destroyed icon is no longer called on radar changes.
            if (radarCamera != null)
            {
                radarCamera.OnRadarChanged.RemoveListener(OnRadarChanged);
            }
        }

        void OnRadarChanged()
        {
            UpdateScale();
            UpdatePosition();
        }

        void UpdateScale()
        {
            transform.localScale = initialScale * radarCamera.IconScale;
        }

        void UpdatePosition()
        {
            transform.position = target.transform.position;
            // Translate uses the icon's own axes, lifting it 0.1 along its local up from the
            // target position.
            transform.Translate(0.0f, 0.1f, 0.0f);
        }
    }
}
