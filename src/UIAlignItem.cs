/*
 * Pages a UIGrid inside a UIScrollView by adding a UICenterOnChild beside the grid. The
 * UICenterOnChild holds empty child points, one cell apart, each a centre position that puts a
 * view edge on a cell edge as Alignment specifies. Awake disables the component when no scroll
 * view or grid is found. Start and AddChild rebuild the points, and TryDisplayItem, MoveNext and
 * MovePrev center the view on one of them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 对齐支持单页
/// </summary>
public class UIAlignItem : MonoBehaviour
{
    public UIWidget.Pivot Alignment;
    private UIGrid mItemRoot;
    private UIScrollView mScrollView; 
    private UICenterOnChild mCenterController;    
    private List<Transform> mCenterPoint;

    public GameObject prefab;

    public void Awake()
    {
        mScrollView = Public.ExtraNGUITool.FindInParents<UIScrollView>(this.gameObject);
        if (mScrollView == null)
        {
            enabled = false;
            return;
        }

        mItemRoot = GetComponent<UIGrid>();
        if (mItemRoot == null)
        {
            enabled = false;
            return;
        }

        // The centering object copies the grid's local transform under the same parent, so point
        // positions in its space line up with the grid's item positions.
        mCenterController = NGUITools.AddChild<UICenterOnChild>(transform.parent.gameObject);
        mCenterController.transform.localPosition = transform.localPosition;
        mCenterController.transform.localRotation = transform.localRotation;
        mCenterController.transform.localScale = transform.localScale;

        mCenterPoint = new List<Transform>();
      
    }

    public void Start()
    {
        UpdateCenterPoint();
    }

    void UpdateCenterPoint()
    {
        List<Transform> list = mItemRoot.GetChildList();

        UIScrollView.Movement movement = mScrollView.movement;
        Vector2 viewSize = mScrollView.panel.GetViewSize();
        Vector2 pivot = NGUIMath.GetPivotOffset(Alignment);        

        Transform firstWidgetItem = mItemRoot.GetChild(0);

        if (movement == UIScrollView.Movement.Horizontal)
        {
            // With no first item, positions are measured from 0.
            float firstItemPos = firstWidgetItem != null ? firstWidgetItem.localPosition.x : 0;
            float cw = mItemRoot.cellWidth;

            // leftCenterPos centers the view with its left edge on the first cell, and
            // rightCenterPos with its right edge on the end of the last cell; the pivot term
            // converts item positions to cell edges. Example: first item at 0, a view 300 wide,
            // cell width 100, 10 items and pivot x 0.5 give 100 and 800, so points land at 100,
            // 200 and so on up to 800.
            float leftCenterPos = firstItemPos + viewSize.x * 0.5f;
            float rightCenterPos = firstItemPos + list.Count * cw - viewSize.x * 0.5f;

            leftCenterPos -= (pivot.x * cw);
            rightCenterPos -= (pivot.x * cw);

            // Content narrower than the view gives left greater than right; the grid is then
            // disabled and the loop below creates no points.
            if (leftCenterPos > rightCenterPos)
            {
                mItemRoot.enabled = false;
            }
            else
            {
                mItemRoot.enabled = true;
            }

            //生成centerPoint
            int index = 0;
            for (var pos = leftCenterPos; pos <= rightCenterPos; pos += mItemRoot.cellWidth, ++index)
            {
                // Points are reused by index and only created when the list runs short.
                if (index >= mCenterPoint.Count)
                {
                    Transform shiftPoint = NGUITools.AddChild(mCenterController.gameObject).transform;
                    mCenterPoint.Add(shiftPoint);
                }
                Transform itemPoint = mCenterPoint[index];
                itemPoint.localPosition = new Vector3(pos, 0);
            }

            if (index < mCenterPoint.Count - 1)
            {
                mCenterPoint.RemoveRange(index, mCenterPoint.Count - index);
            }
        }
        else if (movement == UIScrollView.Movement.Vertical)
        {
            float firstItemPos = firstWidgetItem != null ? firstWidgetItem.localPosition.y : 0;
            float ch = mItemRoot.cellHeight;

            // Same layout on y, where rows go downward: left is the top position and right the
            // lowest, so the comparisons are reversed.
            float leftCenterPos = firstItemPos - viewSize.y * 0.5f;
            float rightCenterPos = firstItemPos - list.Count * ch + viewSize.y * 0.5f;

            // Rows go downward, so the pivot's offset from the row's top edge is (1 - pivot.y).
            leftCenterPos += ((1 - pivot.y) * ch);
            rightCenterPos += ((1 - pivot.y) * ch);

            if (leftCenterPos < rightCenterPos)
            {
                mItemRoot.enabled = false;
            }
            else
            {
                mItemRoot.enabled = true;
            }

            //生成centerPoint
            int index = 0;
            for (var pos = leftCenterPos; pos >= rightCenterPos; pos -= mItemRoot.cellHeight, ++index)
            {
                if (index >= mCenterPoint.Count)
                {
                    Transform shiftPoint = NGUITools.AddChild(mCenterController.gameObject).transform;
                    mCenterPoint.Add(shiftPoint);
                }
                Transform itemPoint = mCenterPoint[index];
                itemPoint.localPosition = new Vector3(0, pos);
            }

            if (index < mCenterPoint.Count - 1)
            {
                mCenterPoint.RemoveRange(index, mCenterPoint.Count - index);
            }
        }

    }

    public void AddChild(Transform child)
    {
        // Reparents with identity rotation and unit scale on the grid's layer. It then repositions
        // the grid before rebuilding points, since the range of points depends on the item count.
        child.parent = mItemRoot.transform;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
        child.gameObject.layer = mItemRoot.gameObject.layer;

        mItemRoot.Reposition();
        UpdateCenterPoint();

        if (mCenterController.enabled)
        {
            mCenterController.Recenter();
        }
    }

    public void TryDisplayItem(Transform item)
    {
        // Items that are not children of the grid are ignored.
        if (mItemRoot.GetIndex(item) < 0)
        {
            return;
        }

        UIScrollView.Movement movement = mScrollView.movement;

        // The clip size is measured in world space so it can be compared with the world positions
        // of the points and the item.
        Vector3[] panelCorners = mScrollView.panel.worldCorners;
        Vector2 screenClipSize = new Vector2(panelCorners[2].x - panelCorners[0].x, panelCorners[2].y - panelCorners[0].y);

        float minDist = float.MaxValue;
        Transform nearestPoint = null;
        for (int index = 0, imax = mCenterPoint.Count; index < imax; ++index)
        {
            Transform shiftPoint = mCenterPoint[index];

            Vector2 shiftRectPos = shiftPoint.position;
            Vector2 itemRectPos = item.position;

            // A view-sized rectangle centered on the point. The point qualifies when the item
            // would lie inside that view, and the one nearest along the scroll axis wins.
            Rect clipShiftRect = new Rect(
                shiftRectPos.x - screenClipSize.x * 0.5f,
                shiftRectPos.y - screenClipSize.y * 0.5f,
                screenClipSize.x,
                screenClipSize.y
                );

            if (clipShiftRect.Contains(itemRectPos))
            {
                float preDist = 0f;

                if (movement == UIScrollView.Movement.Horizontal)
                {
                    preDist = Mathf.Abs(shiftRectPos.x - itemRectPos.x);
                }
                else if (movement == UIScrollView.Movement.Vertical)
                {
                    preDist = Mathf.Abs(shiftRectPos.y - itemRectPos.y);
                }

                if (preDist < minDist)
                {
                    minDist = preDist;
                    nearestPoint = shiftPoint;
                }
            }
        }

        // Nothing happens when no point's rectangle contains the item.
        if (nearestPoint != null)
        {
            mCenterController.CenterOn(nearestPoint);
        }
    }

    /// <summary>
    /// Reports whether the content needs scrolling along the movement axis; other movement modes
    /// return false.
    /// </summary>
    public bool CanMove()
    {
        UIScrollView.Movement movement = mScrollView.movement;
        if (movement == UIScrollView.Movement.Horizontal)
        {
            return mScrollView.shouldMoveHorizontally;
        }
        if (movement == UIScrollView.Movement.Vertical)
        {
            return mScrollView.shouldMoveVertically;
        }
        return false;
    }

    public void MoveNext()
    {
        GameObject centered = mCenterController.centeredObject;
        // Does nothing unless the centered object is one of the points; the last point wraps to
        // the first.
        int index = centered != null ? mCenterPoint.IndexOf(centered.transform) : -1;
        if (index >= 0)
        {
            index = (index == mCenterPoint.Count - 1) ? 0 : index + 1;
            mCenterController.CenterOn(mCenterPoint[index]);
        }
    }

    public void MovePrev()
    {
        GameObject centered = mCenterController.centeredObject;
        // The first point wraps to the last.
        int index = centered != null ? mCenterPoint.IndexOf(centered.transform) : -1;
        if (index >= 0)
        {
            index = (index == 0) ? mCenterPoint.Count - 1 : index - 1;
            mCenterController.CenterOn(mCenterPoint[index]);
        }
    }
}
