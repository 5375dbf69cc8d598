/*
 * Drives a horizontal or vertical ScrollRect carousel of banners that snaps its content to whole
 * item slots, steps one banner on button taps or flicks, advances by itself on a timer, and opens
 * the selected banner's scene on a plain tap. Update eases the content toward the nearest slot,
 * and TapBtnLeft/TapBtnRight nudge it just past a half slot so that same easing carries it into
 * the neighbouring slot. nowBannerNo tracks the selected banner. CarouselChange repaints the page
 * markers from nowBannerNo. BtnDown and BtnUp must be called as a pair so the press start is known
 * when the release is judged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Common;
using UnityEngine.SceneManagement;


public class FixedScrollRect : ScrollRect
{
    /// <summary>
    /// Fraction-per-second factor of the snap easing: each frame closes POWER * deltaTime of the
    /// remaining gap, so at 0.02 s per frame a tenth of the distance is covered.
    /// </summary>
    const float POWER = 5f;

    InfiniteScroll _infinityScroll;
    /// <summary>
    /// Found lazily among the children on first use and cached; it supplies the scroll direction
    /// and the slot size used throughout.
    /// </summary>
    InfiniteScroll infinityScroll
    {
        get
        {
            if (_infinityScroll == null)
            {
                _infinityScroll = GetComponentInChildren<InfiniteScroll>();
            }
            return _infinityScroll;
        }
    }

    public bool isDrag { get; private set; }

    /// <summary>
    /// Scroll speed along the active axis, with the vertical sign flipped so it points the same way
    /// as AnchoredPosition.
    /// </summary>
    float Velocity
    {
        get
        {
            return infinityScroll.direction == InfiniteScroll.Direction.Vertical ? -velocity.y : velocity.x;
        }
    }

    RectTransform _rectTransform;
    /// <summary>
    /// Content offset along the active axis, measured from the first child. Vertical offsets are
    /// negated so that, on both axes, increasing values step toward the next banner. The setter
    /// uses the RectTransform cached by the getter and zeroes the other axis. Every write in this
    /// file is a compound assignment that reads first.
    /// </summary>
    float AnchoredPosition
    {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = transform.GetChild(0).GetComponent<RectTransform>();
            }

            return infinityScroll.direction == InfiniteScroll.Direction.Vertical ? -_rectTransform.anchoredPosition.y : _rectTransform.anchoredPosition.x;
        }
        set
        {
            if (infinityScroll.direction == InfiniteScroll.Direction.Vertical)
            {
                _rectTransform.anchoredPosition = new Vector2(0, -value);
            }
            else
            {
                _rectTransform.anchoredPosition = new Vector2(value, 0);
            }
        }
    }

    

    void Update()
    {
        // No snapping, and no auto-advance timing, while the user drags or while the content still
        // moves faster than 200 units per second.
        if (isDrag || Mathf.Abs(Velocity) > 200)
        {
            return;
        }

        // C# % keeps the sign of the dividend, so mod is the signed offset from the slot behind
        // the content.
        var mod = AnchoredPosition % infinityScroll.itemScale;

        // Past half a slot, ease toward the next slot in the direction of the offset. With
        // itemScale 100 at 170: mod 70, to 100, the step is (100 - 70) * 0.1 = 3, giving 173. At
        // -170 the step is -3. Otherwise ease back, so 130 moves by -3 to 127.
        if (Mathf.Abs(mod) > infinityScroll.itemScale / 2f)
        {
            var to = infinityScroll.itemScale * (AnchoredPosition > 0 ? 1 : -1);
            AnchoredPosition += (to - mod) * Time.deltaTime * POWER;
        }
        else
        {
            AnchoredPosition -= mod * Time.deltaTime * POWER;
        }

       
        //自動切り替え
        timeElapsed += Time.deltaTime;

        if (timeElapsed >= timeOut)
        {
            // The timeout triggers a rightward step, and the timer restarts whether or not the
            // step was accepted.
            TapBtnRight();
            timeElapsed = 0;

        }

    }

    float timeElapsed;
    public float timeOut = 5f;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        isDrag = true;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        isDrag = false;
    }

    /// <summary>
    /// 左にカルーセルを動かす
    /// </summary>
    public void TapBtnLeft()
    {
        {
            // Moves are accepted only when the content sits at or within about one unit of a slot,
            // so a tap during a snap is ignored. The snap eases in and stops a hair short of the
            // slot in float maths, so the position is rounded first.
            var mod = (float)Math.Round(AnchoredPosition) % infinityScroll.itemScale;
            int absMod = (int)Math.Floor(Mathf.Abs(mod));


            if (absMod == 0 || absMod == 286 || absMod == 285)
            {
                    // Pushing half a slot plus one past the current slot crosses the midpoint, so
                    // Update's easing finishes the move. With itemScale 100, 0 becomes 51, which
                    // then snaps toward 100.
                    AnchoredPosition += infinityScroll.itemScale / 2 + 1;
                    nowBannerNo--;

                    // Wraps from the first banner to the last.
                    if (nowBannerNo < 0)
                    {
                        nowBannerNo = (SaveDataManager.MasterData.MasterBannerList.Count - 1);
                    }

                    CarouselChange();
            }
        }
       
    }

    /// <summary>
    /// 右にカルーセルを動かす
    /// </summary>
    public void TapBtnRight()
    {
        {
            var mod = (float)Math.Round(AnchoredPosition) % infinityScroll.itemScale;
            int absMod = (int)Math.Floor(Mathf.Abs(mod));
            if (absMod == 0 || absMod == 286 || absMod == 285)
            {
                    // Mirror of TapBtnLeft: steps back past the midpoint, and the index wraps from
                    // the last banner to the first.
                    AnchoredPosition -= infinityScroll.itemScale / 2 + 1;
                    nowBannerNo++;

                    if (nowBannerNo >= SaveDataManager.MasterData.MasterBannerList.Count)
                    {
                        nowBannerNo = 0;
                    }

                CarouselChange();
            }
        }
     
    }

    /// <summary>
    /// Repaints the page markers. The marker container is found by a scene path whose name includes
    /// the banner count, and its children are expected to be named "1" to "N". The child at
    /// nowBannerNo + 1 gets the current-page sprite, and every other child gets the plain one.
    /// </summary>
    public void CarouselChange()
    {

        // 現在ページ数の取得
        GameObject carousel = GameObject.Find("Canvas/SafeArea/BannerParent/BannerList/CarouselBase/Carousel" + SaveDataManager.MasterData.MasterBannerList.Count + "(Clone)");

        // Index = 操作中のPageMark
        Sprite[] PageMark = Resources.LoadAll<Sprite>("Graphics/UI/common");
        // Both sprites are picked by name from everything loaded under the common UI graphics
        // folder.
        Sprite pageNow = Array.Find<Sprite>(PageMark,sprite => sprite.name.Equals("page_now"));
        Sprite page = Array.Find<Sprite>(PageMark, sprite => sprite.name.Equals("page_number"));
        for (int i = 0; i < SaveDataManager.MasterData.MasterBannerList.Count; i++)
        {
            if (i == nowBannerNo)
            {
                carousel.transform.Find((i + 1).ToString()).GetComponent<Image>().sprite = pageNow;
            }
            else
            {
               carousel.transform.Find((i+1).ToString()).GetComponent<Image>().sprite = page;
            }
        }
    }
    public void BtnDown()
    {
        // Pairs with BtnUp. The press position stored here is the origin of the swipe measured on
        // release.
        StartTapPos = Input.mousePosition;
    }

       public  void BtnUp()
    {
        EndTapPos = Input.mousePosition;
        // Screen-pixel displacement between press and release, which decides between flick and
        // tap.
        float tapPosX = EndTapPos.x - StartTapPos.x;
        float tapPosY = EndTapPos.y - StartTapPos.y;

        // 左右にフリック
        if (Mathf.Abs(tapPosY) < Mathf.Abs(tapPosX))
        {
            float tapLimitX = 30;
            if (Mathf.Abs(tapPosX) > tapLimitX)
            {
                if (tapPosX > 0)
                {
                                TapBtnLeft();
                }
                else
                {
                    TapBtnRight();
                }
            }

            else
            {
                // A horizontal move of 30 pixels or less counts as a tap. The selected banner's
                // value is stored before its scene is requested.
                SaveDataManager.BannerValue = SaveDataManager.MasterData.MasterBannerList[nowBannerNo].value;
                SceneloadManager.Instance.SceneChange(SaveDataManager.MasterData.MasterBannerList[nowBannerNo].nextScene);
                SoundManager.Instance.PlaySE((int)GeneralDefine.SE_Number.SE_ID_Decision);
            }
        }
        else
        {
            float tapLimitY = 30;
            // When the vertical displacement dominates (including equal magnitudes), only moves
            // within 30 pixels are taps, and longer vertical swipes do nothing.
            if (Mathf.Abs(tapPosY) <= tapLimitY)
            {
                SaveDataManager.BannerValue = SaveDataManager.MasterData.MasterBannerList[nowBannerNo].value;
                SceneloadManager.Instance.SceneChange(SaveDataManager.MasterData.MasterBannerList[nowBannerNo].nextScene);
                SoundManager.Instance.PlaySE((int)GeneralDefine.SE_Number.SE_ID_Decision);
            }
        }
     }

    int nowBannerNo = 0;

    Vector3 StartTapPos;
    Vector3 EndTapPos;


}
