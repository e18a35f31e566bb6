/*
 * Static NGUI helpers that share no state. They grey out and block a slider, switch a 3D or 2D
 * collider, and compute a scroll view's normalized scroll position on each axis. They also measure
 * the combined local bounds of several widgets, find a scroll view's scrollable height, and search
 * a GameObject and its ancestors for a component. SetSliderEnabled relies on SetColliderEnabled
 * for input, and CalculateDragAmount is an extension method on UIScrollView.
 */
using System;
using UnityEngine;

/// <summary>
/// 額外的 NGUI Tools。
/// </summary>
namespace Public
{
    public static class ExtraNGUITool
    {
        /// <summary>
        /// 設定滑桿的啟用狀態與顏色
        /// </summary>
        /// <param name="slider">UISlider</param>
        /// <param name="enabled">Enabled</param>
        /// <param name="stateColor">stateColor</param>
        public static void SetSliderEnabled(UISlider slider, bool enabled, Color stateColor)
        {
            // The colour is applied whatever enabled is, while input is switched only through the
            // colliders on the background and the thumb; the foreground's collider is left as it
            // is.
            if (slider != null)
            {
                //滑鼠監聽開關由collider負責
                UIWidget foreground = slider.foregroundWidget;
                UIWidget background = slider.backgroundWidget;
                Transform thumb = slider.thumb;

                //Set color
                if (foreground != null) foreground.color = stateColor;
                if (background != null) background.color = stateColor;

                //若滑桿member底圖有擺"Thumb"的時候，這邊才會放入thumb
                if (thumb != null)
                {
                    UIWidget thumbWidget = thumb.GetComponent<UIWidget>();
                    if (thumbWidget != null) thumbWidget.color = stateColor;
                }

                //Collider開關
                if (background != null) SetColliderEnabled(background.gameObject, enabled);
                if (thumb != null) SetColliderEnabled(thumb.gameObject, enabled);
            }
        }

        /// <summary>
        /// 設定GameObject的Collider開關
        /// </summary>
        /// <param name="go">GameObject</param>
        /// <param name="enabled">Enabled</param>
        public static void SetColliderEnabled(GameObject go, bool enabled)
        {
            if (go != null)
            {
                // A 3D Collider takes precedence, a Collider2D is touched only when no 3D one
                // exists, and an object with neither is left unchanged.
                Collider collider = go.GetComponent<Collider>();
                if (collider != null)
                {
                    collider.enabled = enabled;
                }
                //When Use Sprite and Sprite-Type is Simple
                else
                {
                    Collider2D collider2D = go.GetComponent<Collider2D>();
                    if (collider2D != null)
                    {
                        collider2D.enabled = enabled;
                    }
                }
            }
        }

        /// <summary>
        /// 計算顯示內容中各個方向拖曳的比例
        /// 原本的UIScrollView.CalculateDragAmount()在某些條件下算出來的比例不正確，
        /// 這邊將其調整成大家原本所認知的比例算法。
        /// </summary>
        /// <param name="scrollView">UIScrollView</param>
        /// <param name="recalculateBounds">Recalculate Bounds</param>
        /// <returns></returns>
        public static Vector2 CalculateDragAmount(this UIScrollView scrollView, bool recalculateBounds)
        {
            Vector2 dragAmount = new Vector2(0, 0);

            // Without a panel the result is (0, 0).
            if (scrollView.panel == null) return dragAmount;

            // This forces scrollView.bounds to be recomputed from the current content before it is
            // read below.
            if (recalculateBounds)
            {
                scrollView.InvalidateBounds();
            }

            UIPanel panel = scrollView.panel;

            float dist;
            Vector2 v1, v2;

            Bounds bounds = scrollView.bounds;
            v1 = bounds.min;
            v2 = bounds.max;

            if (scrollView.canMoveHorizontally && v2.x > v1.x)
            {
                Vector4 finalClipRegion = panel.finalClipRegion;

                // The clip width is rounded to an even integer before halving; for example, 301.4
                // rounds to 301, drops to 300 and gives a half-width of 150.
                int x = Mathf.RoundToInt(finalClipRegion.z);

                if ((x & 1) != 0) --x;

                dist = (float)x * 0.5f;

                //加入Round的計算來減少浮點計算所造成的誤差
                dist = Mathf.Round(dist);

                // Soft clipping shrinks the visible half-width by the softness; for example, 150 -
                // 10 = 140.
                if (panel.clipping == UIDrawCall.Clipping.SoftClip) dist -= panel.clipSoftness.x;

                float diff       = v2.x - v1.x;
                float viewSize   = dist * 2.0f;
                float scrollPosL = v1.x;
                float scrollPosR = v2.x;
                float contentMinX = finalClipRegion.x - dist;
                float contentMaxX = finalClipRegion.x + dist;

                // scrollPosL becomes how far the content extends past the view's left edge, and
                // scrollPosR how far past the right; a negative value means that content edge lies
                // inside the view.
                scrollPosL = contentMinX - scrollPosL;
                scrollPosR -= contentMaxX;

                // When the content is wider than the view, x is the left overflow's share of the
                // total overflow. For example, content 0..600 with view 150..450 gives 0.25 and
                // 0.25, so x = 0.5, while view 0..300 gives 0 and 0.5, so x = 0.
                if (viewSize < diff)
                {
                    scrollPosL = Mathf.Clamp01(scrollPosL / diff);
                    scrollPosR = Mathf.Clamp01(scrollPosR / diff);
                    // The 0.001 threshold avoids dividing by a near-zero sum; when both overflows
                    // are essentially zero, x is 1.
                    float moveDist = scrollPosL + scrollPosR;

                    //修正當有被移動時若分母過小，算出來的值會過大的問題
                    if (moveDist > 0.001f)
                    {
                        dragAmount.x = scrollPosL / moveDist;
                    }
                    else dragAmount.x = 1.0f;
                }
                else
                {
                    // When the content fits, the signs are flipped so the gaps inside the view are
                    // measured instead. For example, content 100..200 in view 0..300 has gaps of
                    // 100 on each side; each gap divided by diff = 100 clamps to 1, so x = 0.5.
                    scrollPosL = Mathf.Clamp01(-scrollPosL / diff);
                    scrollPosR = Mathf.Clamp01(-scrollPosR / diff);
                    float moveDist = scrollPosL + scrollPosR;

                    //修正當有被移動時若分母過小，算出來的值會過大的問題
                    if (moveDist > 0.001f)
                    {
                        dragAmount.x = scrollPosL / moveDist;
                    }
                    else dragAmount.x = 1.0f;

                    if (diff > 0)
                    {
                        scrollPosL = Mathf.Clamp01(scrollPosL / diff);
                        scrollPosR = Mathf.Clamp01(scrollPosR / diff);
                        moveDist = scrollPosL + scrollPosR;
                    }
                }
            }

            if (scrollView.canMoveVertically && v2.y > v1.y)
            {
                Vector4 finalClipRegion = panel.finalClipRegion;

                int y = Mathf.RoundToInt(finalClipRegion.w);

                if ((y & 1) != 0) --y;

                dist = (float)y * 0.5f;

                //加入Round的計算來減少浮點計算所造成的誤差
                dist = Mathf.Round(dist);

                if (panel.clipping== UIDrawCall.Clipping.SoftClip) dist -= panel.clipSoftness.y;

                float diff       = v2.y - v1.y;
                float viewSize   = dist * 2.0f;
                float scrollPosO = v1.y;
                float scrollPosS = v2.y;
                float contentMinY = finalClipRegion.y - dist;
                float contentMaxY = finalClipRegion.y + dist;

                // scrollPosO becomes the overflow below the view (lower y) and scrollPosS the
                // overflow above it.
                scrollPosO   = contentMinY - scrollPosO;
                scrollPosS -= contentMaxY;

                if (viewSize < diff)
                {
                    scrollPosO = Mathf.Clamp01(scrollPosO / diff);
                    scrollPosS = Mathf.Clamp01(scrollPosS / diff);
                    // If the total overflow is near zero, y is 0, unlike the horizontal branch's
                    // 1.
                    float moveDist = scrollPosO + scrollPosS;
                    //修正當有被移動時若分母過小，算出來的值會過大的問題
                    if (moveDist > 0.001f)
                    {
                        // The result is inverted relative to x. Content 0..600 with view 300..600
                        // (view at the top) has 300 below and 0 above, so y = 1 - 1 = 0, and a
                        // view at the bottom gives 1.
                        dragAmount.y = (1 - (scrollPosO / moveDist));
                    }
                    else dragAmount.y = 0.0f;
                }
                else
                {
                    // This uses the same gap-based share as the horizontal fit case, inverted as
                    // above.
                    scrollPosO = Mathf.Clamp01(-scrollPosO / diff);
                    scrollPosS = Mathf.Clamp01(-scrollPosS / diff);
                    float moveDist = scrollPosO + scrollPosS;
                    //修正當有被移動時若分母過小，算出來的值會過大的問題
                    if (moveDist > 0.001f)
                    {
                        dragAmount.y = (1 - (scrollPosO / moveDist));
                    }
                    else dragAmount.y = 0.0f;

                    if (diff > 0)
                    {
                        scrollPosO = Mathf.Clamp01(scrollPosO / diff);
                        scrollPosS = Mathf.Clamp01(scrollPosS / diff);
                        moveDist = scrollPosO + scrollPosS;
                    }
                }
            }
            return dragAmount;
        }

        /// <summary>
        /// 計算多個 Widget 組成的範圍
        /// Note:
        ///     只考慮 relativeTo 為各個 content 交集子集的情況
        ///     只計算有開啟 Widget
        /// </summary>
        /// <param name="relativeTo"></param>
        /// <param name="contents"></param>
        /// <returns></returns>
        public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, params Transform[] contents)
        {
            // A null relativeTo or contents, or finding no enabled widget, yields zero-size bounds
            // at the origin.
            if (relativeTo != null && contents != null)
            {
                bool   bFoundEnclosedWidget = false;
                Matrix4x4 toLocal = relativeTo.worldToLocalMatrix;
                // Min and max start at opposite extremes, so the first corner sets both.
                Vector3   vMax    = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                Vector3   vMin    = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);

                for (int i = 0; i < contents.Length; i++)
                {
                    Transform content = contents[i];
                    if (content == null)
                        continue;

                    UIWidget widget = content.GetComponent<UIWidget>();
                    // Transforms without a UIWidget, or whose widget component is disabled, are
                    // skipped.
                    if (widget == null || !widget.enabled)
                        continue;

                    Vector3[] corners = widget.worldCorners;
                    for (int j = 0; j < 4; ++j)
                    {
                        // Each of the four world corners is brought into relativeTo's local space
                        // before it widens the box.
                        Vector3 v = toLocal.MultiplyPoint3x4(corners[j]);
                        if (v.x > vMax.x) vMax.x = v.x;
                        if (v.y > vMax.y) vMax.y = v.y;
                        if (v.z > vMax.z) vMax.z = v.z;
                        if (v.x < vMin.x) vMin.x = v.x;
                        if (v.y < vMin.y) vMin.y = v.y;
                        if (v.z < vMin.z) vMin.z = v.z;
                        bFoundEnclosedWidget = true;
                    }
                }

                if (bFoundEnclosedWidget)
                {
                    // A zero-size box at vMin grows to include vMax; for example, min (0,0,0) and
                    // max (100,50,0) give center (50,25,0) and size (100,50,0).
                    Bounds enclosed = new Bounds(vMin, Vector3.zero);
                    enclosed.Encapsulate(vMax);
                    return enclosed;
                }
            }
            return new Bounds(Vector3.zero, Vector3.zero);
        }

        /// <summary>
        ///     取得 ScrollView 可滾動高度
        /// </summary>
        /// <param name="scrollView"> 輸入之 ScrollView </param>
        /// <returns> 輸入之 ScrollView 可滾動高度 </returns>
        public static float GetScrollableHeight(UIScrollView scrollView)
        {
            Bounds bounds = scrollView.bounds;
            UIPanel panel = scrollView.panel;

            if (panel == null)
            {
                // When the panel property is null, this falls back to a UIPanel on the scroll
                // view's own GameObject.
                panel = scrollView.GetComponent<UIPanel>();
            }

            Vector2 viewSize = panel.GetViewSize();
            Vector2 clipSoftness = (panel.clipping != UIDrawCall.Clipping.SoftClip) ? Vector2.zero : panel.clipSoftness;
            // The content height plus softness at both edges, minus the visible height, is floored
            // at 0; for example, 800 + 2·10 - 500 = 320.
            float scrollableHeight = Mathf.Max(0f, bounds.size.y + clipSoftness.y * 2f - viewSize.y);

            return scrollableHeight;
        }

        /// <summary>
        /// 取得給定gameobjcet上或是其父結構關係（向上）中之某Component類型之Component。
        /// </summary>
        /// <typeparam name="T">Type of component to find.</typeparam>
        /// <param name="go">GameObject</param>
        /// <returns>First oly first-parent component of type T.</returns>
        public static T FindInParents<T>(GameObject go) where T : Component
        {
            if (go == null) return null;

            // The object itself is checked first, then each ancestor upward; the nearest match
            // wins, and null is returned when none has the component.
            var comp = go.GetComponent<T>();

            if (comp == null)
            {
                var t = go.transform.parent;
                while (t != null && comp == null)
                {
                    comp = t.gameObject.GetComponent<T>();
                    t = t.parent;
                }
            }
            return comp;
        }
    }
}
