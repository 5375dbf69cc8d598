/*
 * Turns horizontal drags on this UI element into rotation of every target Transform about the
 * world Y axis. Each drag event rotates by the pointer's horizontal movement since the last event,
 * limited to MAXSpeed degrees per event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Common
{
    public class TouchField : MonoBehaviour ,IBeginDragHandler,IDragHandler,IEndDragHandler
    {
        //回転させたいオブジェクトを格納する変数
        public Transform[] target;
        //値の更新前の値を格納
        private float _prevX;
        //移動してきた距離を格納
        private float _deltaX;
        /// <summary>
        /// Maximum rotation in degrees per drag event, applied in both directions.
        /// </summary>
        public float MAXSpeed = 8;

        public void OnBeginDrag(PointerEventData eventData)
        {
            //移動距離にゼロを代入
            _deltaX = 0f;
            //位置を決める
            _prevX = Input.mousePosition.x;
        }

        public void OnDrag(PointerEventData eventData)
        {
            //移動した距離を格納
            _deltaX = _prevX - Input.mousePosition.x;
            //マウスの位置を格納
            _prevX = Input.mousePosition.x;

            // 移動スピードに上限を付ける。
            if (_deltaX > MAXSpeed)
            {
                _deltaX = MAXSpeed;
            }
            else if (_deltaX < -MAXSpeed)
            {
                _deltaX = -MAXSpeed;
            }

            //ベクトルで移動距離分を格納
            Vector3 rotation = new Vector3(0, _deltaX, 0);
            for (var i = 0; i < target.Length; i++)
            {
                //移動距離分回転する
                target[i].Rotate(rotation,Space.World);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
