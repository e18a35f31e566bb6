/*
 * Extends NGUI's UIWrapContent with ways to re-lay out its recycled child items. Move shifts every
 * child along the scroll axis and then calls WrapContentAll, which sets the inherited mFirstTime
 * flag before running WrapContent. WrapContentToCurrentPosition instead works out each child's
 * slot from the panel's current centre. It clamps that window to the inherited minIndex/maxIndex
 * range when one is set, culls children outside the view, and then updates the scroll view's
 * restriction and bounds. SortAlphabetically wraps the base sort so its exceptions never reach
 * callers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lobby
{
    public class EnhancedWrapContent : UIWrapContent
    {

        protected List<Transform> mTemp = new List<Transform>();
		//Fix for Alphabetical Sort
        override public void SortAlphabetically()
        {
            try
            {
                // Any exception thrown by the base sort is caught and discarded, so the call
                // returns normally and the children keep whatever order the base sort left them
                // in.
                base.SortAlphabetically();
            }
            catch { }
        }

        public void WrapContentAll()
        {
            // The flag is set first so that the inherited WrapContent pass runs with it already
            // true.
            mFirstTime = true;
            WrapContent();
        }

        public void Move(int itemCount)
        {
            // Each child moves by itemCount * itemSize on the scroll axis only; for example
            // itemCount -3 with itemSize 100 moves every child 300 units toward negative x (or y).
            if (mHorizontal)
            {
                for (int i = 0, imax = mChildren.Count; i < imax; ++i)
                {
                    Transform t = mChildren[i];
                    Vector3 v = t.localPosition;
                    v.x += itemCount * itemSize;
                    t.localPosition = v;
                }
            }
            else
            {
                for (int i = 0, imax = mChildren.Count; i < imax; ++i)
                {
                    Transform t = mChildren[i];
                    Vector3 v = t.localPosition;
                    v.y += itemCount * itemSize;
                    t.localPosition = v;
                }
            }
            // The shifted positions are then handed to the full WrapContent pass.
            WrapContentAll();
        }

        public void WrapContentToCurrentPosition()
        {
            // Determine the 4 corners of the panel in world coordinates
            Vector3[] localCorners = mPanel.worldCorners;

            // Convert world corners to this transform's local coordinates
            for (int i = 0; i < 4; ++i)
            {
                Vector3 corner = localCorners[i];
                // Corners are converted into this transform's space because the children's
                // localPosition values, which the loops below set and test, live in that space.
                corner = mTrans.InverseTransformPoint(corner);
                localCorners[i] = corner;
            }

            bool allowRestrict = true;
            // Corners 0 and 2 are opposite each other, so their midpoint is the panel centre in
            // local coordinates.
            Vector3 panelCenter = Vector3.Lerp(localCorners[0], localCorners[2], 0.5f);
            if (mHorizontal)
            {
                float extents = itemSize;
                float leftEdge = localCorners[0].x - extents;
                float rightEdge = localCorners[2].x + extents;

                // Worked example: centre x 250, itemSize 100 and 5 children give itemIndex 2,
                // minIndex 2 + 3 = 5 and maxIndex 0, so the children land at x = 0, 100, 200, 300,
                // 400. These locals shadow the inherited minIndex and maxIndex fields, which are
                // read below through this.
                int itemIndex = Mathf.FloorToInt(panelCenter.x / itemSize);
                int minIndex = itemIndex + Mathf.CeilToInt(mChildren.Count * 0.5f);
                int maxIndex = minIndex - mChildren.Count;
                // Equal field values mean no range was set. Otherwise the window is shifted to fit
                // the fields: with fields 0 and 3 and locals 5 and 0, shiftDown is 3 - 5 = -2,
                // giving locals 3 and -2. allowRestrict turns false after the first shift, so at
                // most one of the two shifts runs.
                if (this.minIndex != this.maxIndex)
                {    //check user-set min/max index
                    int shiftDown = this.maxIndex - minIndex;
                    if (shiftDown < 0)
                    {
                        minIndex += shiftDown;
                        maxIndex += shiftDown;
                        allowRestrict = false;
                    }

                    shiftDown = this.minIndex - maxIndex;
                    if (shiftDown > 0 && allowRestrict)
                    {
                        minIndex += shiftDown;
                        maxIndex += shiftDown;
                        allowRestrict = false;
                    }
                }

                for (int i = 0, imax = mChildren.Count; i < imax; ++i)
                {
                    Transform t = mChildren[i];
                    Vector3 pos = t.localPosition;
                    pos.x = (maxIndex + i) * itemSize;
                    t.localPosition = pos;

                    UpdateItem(t, i);

                    // Children that are currently pressed keep their active state; the others are
                    // shown only when strictly inside the panel span widened by one itemSize on
                    // each side.
                    if (cullContent && !UICamera.IsPressed(t.gameObject))
                    {
                        NGUITools.SetActive(t.gameObject, (pos.x > leftEdge && pos.x < rightEdge), false);
                    }
                }
            }
            else
            {
                float extents = itemSize;
                float topEdge = localCorners[0].y - extents;
                float bottomEdge = localCorners[2].y + extents;

                // Same window arithmetic as the horizontal branch, taken from the centre's y.
                int itemIndex = Mathf.FloorToInt(panelCenter.y / itemSize);
                int minIndex = itemIndex + Mathf.CeilToInt(mChildren.Count * 0.5f);
                int maxIndex = minIndex - mChildren.Count;
                if (this.minIndex != this.maxIndex)
                {    //has a min/max index set
                    int shiftUp = this.maxIndex - minIndex;
                    if (shiftUp < 0)
                    {
                        minIndex += shiftUp;
                        maxIndex += shiftUp;
                        allowRestrict = false;
                    }

                    shiftUp = this.minIndex - maxIndex;
                    if (allowRestrict && shiftUp > 0)
                    {
                        minIndex += shiftUp;
                        maxIndex += shiftUp;
                        allowRestrict = false;
                    }
                }

                for (int i = 0, imax = mChildren.Count; i < imax; ++i)
                {
                    Transform t = mChildren[i];
                    Vector3 pos = t.localPosition;
                    // Vertical layout counts downward: child 0 sits at minIndex * itemSize and
                    // each later child one itemSize lower.
                    pos.y = (minIndex - i) * itemSize;
                    t.localPosition = pos;

                    UpdateItem(t, i);

                    if (cullContent && !UICamera.IsPressed(t.gameObject))
                    {
                        NGUITools.SetActive(t.gameObject, (pos.y > topEdge && pos.y < bottomEdge), false);
                    }
                }
            }

            // restrictWithinPanel is turned on only when one of the range shifts above ran, and
            // bounds are invalidated afterward because the children were just moved.
            mScroll.restrictWithinPanel = !allowRestrict;

            mScroll.InvalidateBounds();
        }
    }
}
