/*
 * Third-person camera around Player with three modes. STOP freezes it. GAME smooths it each
 * LateUpdate toward a point behind the player and keeps it facing the player. LOOK_AT_PLAYER only
 * turns it to face the player, so a tween can move it, as the intro does. In GAME with a Target
 * set, the camera sits on the far side of the player from the target, so the player stands between
 * camera and target. The helpers give the default spot the intro tween aims at, a rotation shake,
 * and an intro spot in front of the player.
 */
using UnityEngine;

namespace Battle
{
    public class MainCamera : MonoBehaviour
    {
        public static MainCamera Instance;
        public GameObject Target;
        public Transform Player;
        public Transform Camera;
        public float baseDistance = 5.0f;
        public float baseCameraHeight = 2.0f;
        /// <summary>
        /// Smooth time in seconds passed to SmoothDamp; larger values make the camera trail further
        /// behind.
        /// </summary>
        public float chaseDamper = 3.0f;

        Vector3 initialLocalPosition;
        Quaternion initalLocalRotation;


        CameraMode cameraMode = CameraMode.GAME;

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }

        void Start()
        {
            initialLocalPosition = transform.localPosition;
            initalLocalRotation = transform.localRotation;
        }

        /// <summary>
        /// SmoothDamp's running velocity is kept between frames and shared by both GAME branches.
        /// </summary>
        Vector3 velocity = Vector3.zero;
        void LateUpdate()
        {
            // 移動しない
            if (cameraMode == CameraMode.STOP) { return; }

            if (cameraMode == CameraMode.GAME)
            {
                if (Target)
                {
                    // ターゲットが存在するなら
                    var target = Target.transform.position;
                    // The target is flattened to the player's height so the offset is horizontal.
                    // For example, player at (0,0,0), target at (10,5,0) and distance 5 give end
                    // (-5,2,0) with height 2.
                    target.y = Player.position.y;
                    var dir = target - Player.position;
                    var end = Player.position - (dir.normalized * baseDistance);
                    end.y = Player.position.y + baseCameraHeight;
                    
                    transform.position = Vector3.SmoothDamp(transform.position, end, ref velocity, chaseDamper);
                }
                else
                {
                    // カメラの位置
                    var end = Player.position - (Player.forward * baseDistance);
                    end.y = Player.position.y + baseCameraHeight;
                    transform.position = Vector3.SmoothDamp(transform.position, end, ref velocity, chaseDamper);
                }
                // プレイヤーを注視
                var lookAtPos = Player.transform.position;
                // Looking at a point at the camera's own height keeps the camera level, turning
                // only around the vertical axis.
                lookAtPos = new Vector3(lookAtPos.x, transform.transform.position.y, lookAtPos.z);
                transform.LookAt(lookAtPos);
            }
            else if (cameraMode == CameraMode.LOOK_AT_PLAYER)
            {
                // プレイヤーを注視
                var lookAtPos = Player.transform.position;
                lookAtPos = new Vector3(lookAtPos.x, transform.transform.position.y, lookAtPos.z);
                transform.LookAt(lookAtPos);
            }
        }

        // カメラの動作モードを設定
        public void SetCameraMode(CameraMode mode)
        {
            cameraMode = mode;
        }

        // デフォルトの位置に動かす
        public void MoveToDefaultPos()
        {
            transform.position = GetDefautlPos();
            var lookAtPos = Player.transform.position;
            lookAtPos = new Vector3(lookAtPos.x, transform.transform.position.y, lookAtPos.z);
            transform.LookAt(lookAtPos);
        }

        // デフォルトの位置によるカメラ座標を得る
        public Vector3 GetDefautlPos()
        {
            // The same offset as GAME without a target, except that a tilted player forward
            // changes the height here. GAME overwrites the y value instead. For example, player at
            // the origin facing (0,0,1) gives (0,2,-5).
            return Player.position - (Player.forward * baseDistance) + (Vector3.up * baseCameraHeight);
        }

        // プレイヤー位置からのカメラオフセットを得る
        public Vector3 GetCameraOffset()
        {
            // The same offset as GetDefautlPos without the player position added.
            return -Player.forward * baseDistance + Vector3.up * baseCameraHeight;
        }

        // カメラを振動させる。
        public void ShakeCamera(float time, float size)
        {
            // Shakes the rotation by size on each axis over time seconds, easing out.
            iTween.ShakeRotation(
                  gameObject,
                  iTween.Hash("x", size, "y", size, "z", size, "easeType", iTween.EaseType.easeOutCirc, "time", time, "oncomplete", "OnShakeComplete", "oncompletetarget", gameObject)
              );

        }

        public void SetIntroPos(GameObject player)
        {
            // Places the camera 10 ahead, 5 right and 5 up in the player's own axes, facing the
            // player.
            transform.position = player.transform.position + player.transform.forward * 10 + player.transform.right * 5 + player.transform.up * 5;
            transform.LookAt(player.transform);
        }

        void OnShakeComplete()
        {
        }

    }


}
