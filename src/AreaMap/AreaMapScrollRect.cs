/*
 * A ScrollRect for the area map that also turns pointer gestures into actions on the MissionItem
 * under the pointer. At press time the drag direction is cleared. The first axis that moves more
 * than MAX_DISTANCE from the drag start locks the direction for the rest of the gesture. A
 * horizontal lock hands the hovered item to MissionItem.BtnDown, and OnEndDrag later calls BtnUp,
 * which picks either a page flip or a tap. A release with no locked direction counts as a plain
 * tap through OnPointerUp.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace AreaMap
{
    public class AreaMapScrollRect : ScrollRect, IPointerUpHandler
    {
        /// <summary>
        /// Pixel threshold, in screen space, that either axis must exceed before a drag is treated
        /// as a gesture in that direction.
        /// </summary>
        private const float MAX_DISTANCE = 5f;

        /// <summary>
        /// Screen position recorded at OnBeginDrag; each OnDrag measures its distance from here.
        /// </summary>
        private Vector2 startPos;
        /// <summary>
        /// Item that received BtnDown for the current horizontal gesture; it is null for vertical
        /// gestures or when nothing was hovered.
        /// </summary>
        private MissionItem draggingItem = null;
        /// <summary>
        /// Axis locked for the current gesture; None means neither axis has passed the threshold
        /// yet.
        /// </summary>
        private DragDirection direction = DragDirection.None;

        private void Start()
        {
            base.Start();
        }

        public override void OnInitializePotentialDrag(PointerEventData eventData)
        {
            base.OnInitializePotentialDrag(eventData);
            // Reset on every new press, so a direction locked by the previous gesture cannot
            // suppress this gesture's tap in OnPointerUp.
            direction = DragDirection.None;
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            this.draggingItem = null;
            this.startPos = eventData.position;
        }

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);

            // Horizontal
            float horizontalMove = Mathf.Abs(this.startPos.x - eventData.position.x);
            // Horizontal is tested first, so if both axes pass 5 px in the same event, horizontal
            // wins. Example: a move of (8, 9) locks Horizontal and the vertical test below is then
            // skipped.
            if (this.direction == DragDirection.None && MAX_DISTANCE < horizontalMove)
            {
                this.draggingItem = this.GetSelectedMissionItem(eventData);
                if (this.draggingItem != null)
                {
                    // BtnDown samples Input.mousePosition at this moment; BtnUp later compares its
                    // own sample against this one.
                    this.draggingItem.BtnDown();
                }

                this.direction = DragDirection.Horizontal;
            }

            // Vertical
            float verticalMove = Mathf.Abs(this.startPos.y - eventData.position.y);
            // Only reached while still None; a vertical lock never selects an item, so scrolling
            // the list does not tap or flip pages.
            if (this.direction == DragDirection.None && MAX_DISTANCE < verticalMove)
            {
                this.direction = DragDirection.Vertical;
            }
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);

            // The item judges the gesture itself from its own start and end positions: more than
            // 10 px mostly sideways flips a page, otherwise it counts as a tap.
            if (this.direction == DragDirection.Horizontal && this.draggingItem != null)
            {
                this.draggingItem.BtnUp();
            }
            else if (direction == DragDirection.None && this.draggingItem != null)
            {
                if (this.draggingItem != null)
                {
                    this.draggingItem.TapMissionItem();
                }
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Fires only when no axis passed 5 px during this press, so a scroll or swipe that
            // ends over an item does not also open it.
            if (this.direction == DragDirection.None)
            {
                var item = this.GetSelectedMissionItem(eventData);
                if (item != null)
                {
                    item.TapMissionItem();
                }
            }
        }

        /// <returns>The selected mission item.</returns>
        private MissionItem GetSelectedMissionItem(PointerEventData data)
        {
            // Returns the first MissionItem among the hovered objects in the order Unity lists
            // them, or null if none is hovered.
            foreach (var item in data.hovered)
            {
                var missionItem = item.GetComponent<MissionItem>();
                if (missionItem != null)
                {
                    return missionItem;
                }
            }

            return null;
        }
    }
}
