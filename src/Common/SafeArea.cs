/*
 * Keeps this object's RectTransform anchored to the screen area, checking every frame so that
 * rotation or resolution changes are caught. GetSafeArea returns the whole screen in pixels.
 * Update compares that rect with the last one applied, and ApplySafeArea converts it to 0-to-1
 * anchors.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
  public class SafeArea : MonoBehaviour
  {
    // Canvasを使用しているゲームオブジェクトのRectTransform
    private RectTransform rectTransform;
    // 最後に計算したセーフエリア
    private Rect lastSafeArea = new Rect(0, 0, 0, 0);

    /// <summary>
    /// Returns the full screen, not Screen.safeArea, so x and y are always zero.
    /// </summary>
    Rect GetSafeArea()
    {
      float x = 0;
      float y = 0;
      float width = Screen.width;
      float height = Screen.height;
      return new Rect(x, y, width, height);
    }

    private void Start()
    {
      // RecttTansformコンポーネントを取得
      this.rectTransform = this.GetComponent<RectTransform>();
    }

    private void ApplySafeArea(Rect area)
    {
      Vector2 anchorMin = area.position;
      Vector2 anchorMax = area.position + area.size;

      if (IOSUtil.IsIPhonX())
      {
        // Adds 35 pixels to the top before normalizing. With a height of 2436, anchorMax.y becomes
        // 2471/2436, about 1.014, which puts the top edge past the screen.
        anchorMax.y += 35;
      }

      anchorMin.x /= Screen.width;
      anchorMin.y /= Screen.height;
      anchorMax.x /= Screen.width;
      anchorMax.y /= Screen.height;

      // RectTransform
      this.rectTransform.anchorMin = anchorMin;
      this.rectTransform.anchorMax = anchorMax;
      this.lastSafeArea = area;
    }

    private void Update()
    {
      // 毎フレーム確認することで、画面の回転に対応が可能
      Rect safeArea = GetSafeArea();

      // lastSafeArea starts as an all-zero rect, so the first Update applies anchors whenever the
      // screen has a size. rectTransform is set in Start, which runs before the first Update.
      if (safeArea != this.lastSafeArea)
        ApplySafeArea(safeArea);
    }
  }
}
