using UnityEngine;

namespace Home
{
    /// <summary>
    /// Home camera that observes the airframe and turns around it by itself while isAutoRotate is
    /// on.
    /// </summary>
    public class ObservationCamera : MonoBehaviour
    {
        public static bool isAutoRotate;

        public Transform Target;

        // 1秒あたりの回転角度
        public float RotateSpeed = 10.0f;

        void Update()
        {
            if (!isAutoRotate)
            {
                return;
            }
            // Turns the camera's position about the airframe's vertical axis and keeps looking at it.
            Quaternion step = Quaternion.AngleAxis(RotateSpeed * Time.deltaTime, Vector3.up);
            transform.position = Target.position + step * (transform.position - Target.position);
            transform.LookAt(Target);
        }
    }
}
