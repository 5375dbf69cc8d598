/*
 * Places a screen-space icon over one enemy. Start hides the icon, finds the UI camera and canvas
 * by name, and moves this object under the object tagged TargetIcons. Init must then supply the
 * owner enemy. Each Update projects the owner's world position through the main camera to a screen
 * point, converts that point to a local point on the canvas using the UI camera, and moves this
 * RectTransform there. The icon shows only while the owner reports Visibled and lies in front of
 * the main camera, and the icon destroys itself once the owner is gone.
 */
using UnityEngine;

namespace Battle
{
    public class TargetIconScript : MonoBehaviour
    {
        public GameObject IconObj;

        Camera uiCamera;
        EnemyScript owner;
        Canvas canvas;

        RectTransform rectTransform;

        // Use this for initialization
        void Start()
        {
            IconObj.SetActive(false);
            uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
            rectTransform = GetComponent<RectTransform>();
            GameObject canvasObj = GameObject.Find("UICanvas");
            canvas = canvasObj.GetComponent<Canvas>();
            GameObject targetIconsObj = GameObject.FindGameObjectWithTag("TargetIcons");
            // Passing false keeps this object's local layout values instead of preserving its
            // world position under the new parent.
            this.transform.SetParent(targetIconsObj.transform, false);

        }

        public void Init(EnemyScript owner)
        {
            this.owner = owner;
        }

        // Update is called once per frame
        void Update()
        {
            // Unity's null comparison is also true after the enemy object is destroyed, so the
            // icon is removed together with its owner. It is also removed on the first frame if
            // Init was never called.
            if (owner == null)
            {
                Destroy(gameObject);
                return;
            }

            if (owner.Visibled)
            {
                // 目標座標へのベクトル（オブジェクトから目標座標に対して）
                // カメラの前方と目標座標へのベクトルの内積を計算し、もし結果が0未満であった場合、カメラの後ろに写っているということ
                var camForward = Camera.main.transform.TransformDirection(Vector3.forward);
                var relativeTargetPos = owner.transform.position - Camera.main.transform.position;
                var dot = Vector3.Dot(camForward, relativeTargetPos);
                // WorldToScreenPoint still returns a point for positions behind the camera. A
                // negative dot product marks that case, so the icon is hidden instead of being
                // drawn at a mirrored spot.
                if (dot < 0)
                {
                    IconObj.SetActive(false);
                    return;
                }

                Vector2 pos = new Vector2(0, 0);
                var canvasRect = canvas.GetComponent<RectTransform>();
                //カメラからUI枠上の座標に変換。

                var screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, owner.transform.position);
                // The result is in the canvas's local space and is written straight into this
                // object's localPosition.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect,
                    screenPos, uiCamera, out pos);

                rectTransform.localPosition = pos;
                IconObj.SetActive(true);
            }
            else
            {
                IconObj.SetActive(false);
            }
        }
    }
}
