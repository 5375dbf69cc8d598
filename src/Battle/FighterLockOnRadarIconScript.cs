using UnityEngine;

namespace Battle
{
    /// <summary>
    /// A radar icon that follows the locked target's radar icon and scales with the radar zoom.
    /// </summary>
    public class FighterLockOnRadarIconScript : MonoBehaviour
    {
        private RadarCameraScript radarCamera;
        private GameObject target;
        private Vector3 initialScale;

        /// <summary>
        /// The scale captured here is the base that IconScale multiplies. Awake runs as soon as the
        /// icon is first active, so radarCamera is set before Init uses it.
        /// </summary>
        private void Awake()
        {
            initialScale = transform.localScale;
            radarCamera = GameObject.FindGameObjectWithTag("RadarCamera").GetComponent<RadarCameraScript>();
            radarCamera.OnRadarChanged.AddListener(OnRadarChanged);
        }

        public void Init(GameObject target)
        {
            this.target = target;
            UpdateScale();
            UpdatePosition();

        }

        private void LateUpdate()
        {
            // The icon hides itself once its target is destroyed.
            if (target == null)
            {
                gameObject.SetActive(false);
                return;
            }

            UpdatePosition();
        }

        private void OnRadarChanged()
        {
            UpdateScale();
            UpdatePosition();
        }

        private void UpdateScale()
        {
            transform.localScale = initialScale * radarCamera.IconScale;
        }

        private void UpdatePosition()
        {
            if (target != null)
            {
                transform.position = target.transform.position;
                // Lifts the icon slightly along its own up axis so it sits above the target's icon
                // instead of overlapping it.
                transform.Translate(0, 0.1f, 0);
            }
        }
    }
}
