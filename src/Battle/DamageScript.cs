/*
 * Floating damage number shown on the UI canvas. Init lays out one digit image per decimal digit,
 * hides the unused ones, restarts the animation and a one-second timer, and places the number.
 * Each frame, the world position is projected through the main camera into canvas coordinates,
 * except on frames when it lies behind the camera. The item returns itself to its pool when the
 * timer ends or the animation reports that it has finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Battle
{
    public class DamageScript : Pauser
    {
        const int NUM_SPRITE_WIDTH = 70;
        public ObjectPoolItem PoolItem;
        public GameObject DigitRoot;
        public GameObject Digit;
        public Sprite[] NumSprites;
        public Image[] NumImages;

        Vector3 pos;
        Canvas canvas;
        RectTransform canvasRect;
        RectTransform rectTransform;
        Camera uiCamera;
        Animator animator;

        protected override void Start()
        {
            base.Start();
            GameObject obj = GameObject.FindGameObjectWithTag("Canvas");
            canvas = obj.GetComponent<Canvas>();
            canvasRect = canvas.GetComponent<RectTransform>();
            rectTransform = GetComponent<RectTransform>();
            uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
        }

        public void Init(Vector3 pos, int damage)
        {
            this.pos = pos;

            int digit = GetDigit(damage);
            // Integer arithmetic: 345 has 3 digits, so the offset is 105 and the digits sit at x
            // 105, 35 and -35, with the units digit on the right.
            float offsetPosX = NUM_SPRITE_WIDTH * digit / 2;

            for (int i = 0; i < digit; ++i)
            {
                var image = NumImages[i];
                var targetObj = image.gameObject;
                targetObj.SetActive(true);
                targetObj.transform.localScale = Vector3.one;
                Vector3 localPos = targetObj.transform.localPosition;
                localPos.x = offsetPosX - NUM_SPRITE_WIDTH * i;
                localPos.y = 0;
                localPos.z = 0;
                targetObj.transform.localPosition = localPos;
                // Peels off the lowest digit on each pass: 345 gives 5, then 4, then 3. NumImages
                // needs at least as many entries as there are digits.
                image.sprite = NumSprites[damage % 10];
                damage /= 10;
            }
            
            for (int i = digit; i < NumImages.Length; ++i)
            {
                NumImages[i].gameObject.SetActive(false);
            }

            // Fetched lazily, so Init also works if it runs before Start.
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }
            animator.Play("DamageAnim", 0, 0f);


            // Stopping first gives a reused item a fresh one-second timer, so an older timer
            // cannot return it early.
            StopCoroutine("TimerCoroutine");
            StartCoroutine("TimerCoroutine");
            UpdatePos();
        }

        IEnumerator TimerCoroutine()
        {
            yield return new WaitForSeconds(1.0f);
            PoolItem.ReturnToPoolItem();
        }

        void Update()
        {
            if (gameObject == null)
            {
                return;
            }

            Vector3 cameraForward = Camera.main.transform.TransformDirection(Vector3.forward);
            Vector3 dist = pos - Camera.main.transform.position;
            // A negative dot product with the camera's forward means the point is behind the
            // camera, so the last placed position is kept.
            if (Vector3.Dot(cameraForward, dist) < 0)
            {
                //ダメージ位置がカメラの後方にある場合
                return;
            }

            UpdatePos();
        }

        public void OnFinishedAnimation()
        {
            PoolItem.ReturnToPoolItem();
        }

        // ３次元座標をUI座標に変換して位置を更新
        void UpdatePos()
        {
            // UI座標計算用変数
            Vector2 pos_after_convert = Vector2.zero;

            // UpdatePos does nothing until Start has found the canvas.
            if (canvas == null)
            {
                return;
            }

            // 対象オブジェクトのワールド座標からスクリーン座標を計算
            Vector2 screen_pos_from_world_pos = RectTransformUtility.WorldToScreenPoint(Camera.main, pos);

            // 計算結果のスクリーン座標からキャンバス上座標を計算
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect, screen_pos_from_world_pos, uiCamera, out pos_after_convert);

            // 計算したキャンパス上座標を表示オブジェクトの座標にセット
            rectTransform.localPosition = pos_after_convert;
        }

        int GetDigit(int num)
        {
            // Counts decimal digits: log10(345) is about 2.54, and the floor of 3.54 is 3.
            return Mathf.FloorToInt(Mathf.Log10(num) + 1);
        }
    }
}
