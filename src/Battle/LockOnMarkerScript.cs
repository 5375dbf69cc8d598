/*
 * Screen marker for a locked-on target. Init stores the target and lock range, finds the UI camera
 * and canvas, spawns a radar icon tied to the target's enemy radar icon, and places the marker
 * once. Each Update destroys the marker when the target is gone and hides both images when the
 * target is behind the main camera. Otherwise it projects the target onto the canvas and switches
 * between in-range and out-of-range visuals by distance to the player.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Battle
{
    public class LockOnMarkerScript : MonoBehaviour
    {
        public GameObject OutOfRange;
        public GameObject InRange;
        public GameObject LockonRadarIconPrefab;

        /// <summary>
        /// Distance from the player below which InRange is shown; set only by Init.
        /// </summary>
        float range;

        GameObject target;
        Camera uiCamera; // UI用のカメラ 


        // CanvasとCanvasに紐付いてるRectTransformを格納
        Canvas canvas;
        RectTransform rectTransform;
        Image outOfRangeImage;
        Image inRangeImage;

        public GameObject Target
        {
            get
            {
                return target;
            }
        }

        void Start()
        {
        }

        /// <summary>
        /// Update and UpdatePos rely on the fields set here, so Init must run before the first
        /// Update. It needs objects named "UICamera" and "UICanvas" and a target carrying
        /// EnemyScript.
        /// </summary>
        public void Init(GameObject target,float range)
        {
            this.target = target;
            this.range = range;

            uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();

            rectTransform = gameObject.GetComponent<RectTransform>();
            var canvasObj = GameObject.Find("UICanvas");
            canvas = canvasObj.GetComponent<Canvas>();

            var radarIcon = Instantiate(LockonRadarIconPrefab);
            // The spawned radar icon holds this marker and destroys itself once the marker is
            // gone.
            radarIcon.GetComponent<LockOnRadarIconScript>().Init(target.GetComponent<EnemyScript>().RadarIcon, gameObject);

            inRangeImage = InRange.GetComponent<Image>();
            outOfRangeImage = OutOfRange.GetComponent<Image>();

            UpdatePos();
        }

        void Update()
        {
            if(target == null)
            {
                Destroy(gameObject);
                return;
            }

            // カメラの方向ベクトルを取得
            Vector3 camreaForward = Camera.main.transform.TransformDirection(Vector3.forward);

            // カメラから対象オブジェクトの方向ベクトルを取得
            Vector3 targetDir = target.transform.position - Camera.main.transform.position;

            // 内積を求めて正面かどうか判定
            bool isFront = Vector3.Dot(camreaForward, targetDir) >= 0;

            // 表示
            if (isFront)
            {
                inRangeImage.enabled = true;
                outOfRangeImage.enabled = true;
            }
            else
            {
                // A negative dot product means the target is behind the camera plane. Its
                // projected screen point is not used, so both images are hidden and the position
                // is left unchanged; a target exactly to the side counts as in front.
                inRangeImage.enabled = false;
                outOfRangeImage.enabled = false;
                return;
            }

            UpdatePos();
        }


        void UpdatePos()
        {
            // Viewport座標をCanvasのローカル座標に変換
            Vector2 WorldObjectScreenPos = new Vector2(0.0f,0.0f); // Screen座標からCanvas座標に変換したものの格納先
            RectTransform canvasRect = canvas.GetComponent<RectTransform>();
            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, target.transform.position); // Screen座標に一旦変換(World座標 -> Screen座標)
            // The screen point is mapped into the canvas rectangle through the UI camera, so
            // localPosition below is in canvas space.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect, screenPos, uiCamera, out WorldObjectScreenPos); // Screen座標からCanvasのローカル座標に変換
            rectTransform.localPosition = WorldObjectScreenPos;

            // The comparison is strict: a target exactly at range shows OutOfRange.
            if((target.transform.position - PlayerScript.Instance.transform.position).magnitude < range)
            {
                InRange.SetActive(true);
                OutOfRange.SetActive(false);
            }
            else
            {
                InRange.SetActive(false);
                OutOfRange.SetActive(true);
            }
        }
    }
}
