/*
 * Turns a scroll view's children into an endless loop, laying them out itemSize apart. When the
 * panel's clipping moves, any child more than half the total length from the view centre jumps the
 * full length to the other end. Horizontal mode also dims and shrinks children away from the
 * centre and sets lock and disabled overlays. Start sorts, places and wraps once, then hooks
 * onClipMove so every scroll rewraps.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Wrap GameUnit")]
public class UIWrapGameUnit : MonoBehaviour
{
    public int itemSize = 100;
    public bool cullContent = true;

    Transform mTrans;
    UIPanel mPanel;
    UIScrollView mScroll;
    bool mHorizontal = false;
    BetterList<Transform> mChildren = new BetterList<Transform>();

    protected virtual void Start ()
    {
        SortBasedOnScrollMovement();
        WrapContent();
        if (mScroll != null)
        {
            mScroll.GetComponent<UIPanel>().onClipMove = OnMove;
            // Looping content has no edge to spring back to, so panel restriction and spring
            // momentum are turned off.
            mScroll.restrictWithinPanel = false;
            if (mScroll.dragEffect == UIScrollView.DragEffect.MomentumAndSpring)
            {
                mScroll.dragEffect = UIScrollView.DragEffect.Momentum;
            }
        }
    }

    protected virtual void OnMove (UIPanel panel) { WrapContent(); }

    [ContextMenu("Sort Based on Scroll Movement")]
    public void SortBasedOnScrollMovement ()
    {
        if (!CacheScrollView()) return;

        mChildren.Clear();
        for (int i = 0; i < mTrans.childCount; ++i)
            mChildren.Add(mTrans.GetChild(i));

        if (mHorizontal) mChildren.Sort(UIGrid.SortHorizontal);
        else mChildren.Sort(UIGrid.SortVertical);
        
        ResetChildPositions();
    }

    [ContextMenu("Sort Alphabetically")]
    public void SortAlphabetically()
    {
        if (!CacheScrollView()) return;

        mChildren.Clear();
        for (int i = 0; i < mTrans.childCount; ++i)
            mChildren.Add(mTrans.GetChild(i));

        mChildren.Sort(UIGrid.SortByName);
        ResetChildPositions();
    }

    /// <summary>
    /// Returns false when there is no scroll view or it moves both ways; the sort methods then do
    /// nothing.
    /// </summary>
    protected bool CacheScrollView ()
    {
        mTrans = transform;
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        mScroll = mPanel.GetComponent<UIScrollView>();

        if (mScroll == null) return false;
        if (mScroll.movement == UIScrollView.Movement.Horizontal)
        {
            mHorizontal = true;
        }
        else if (mScroll.movement == UIScrollView.Movement.Vertical)
        {
            mHorizontal = false;
        }
        else return false;
        return true;
    }

    void ResetChildPositions ()
    {
        for (int i = 0, imax = mChildren.size; i < imax; ++i)
        {
            Transform t = mChildren[i];
            // Vertical layouts grow downward, so with itemSize 100 child 2 sits at y -200.
            t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
        }
    }

    public void WrapContent ()
    {
        // Five children of 100 give 250, so a child more than 250 left of centre moves 500 right.
        float extents = itemSize * mChildren.size * 0.5f;
        Vector3[] corners = mPanel.worldCorners;

        for (int i = 0; i < 4; ++i)
        {
            Vector3 v = corners[i];
            v = mTrans.InverseTransformPoint(v);
            corners[i] = v;
        }

        // Corners 0 and 2 are opposite clip corners in local space, so their midpoint is the view
        // centre.
        Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
     
        if (mHorizontal)
        {
            float min = corners[0].x - itemSize;
            float max = corners[2].x + itemSize;

            for (int i = 0; i < mChildren.size; ++i)
            {
                Transform t = mChildren[i];
                float distance = t.localPosition.x - center.x;

                // Child layout expected: a lock marker and a label under child 0, a disabled
                // overlay at child 2, and a tinted widget at child 3.
                GameObject lockObj = t.transform.GetChild(0).transform.GetChild(0).gameObject;
                lockObj.SetActive(false);

                bool hide = false;
                int gameID;
                // The name from index 6 onward is parsed as the game id; a name that doesn't parse
                // leaves the game enabled.
                if (int.TryParse(t.name.Substring(6), out gameID))
                {
                    hide = Lobby.GameSelectHandler.forceDisableGame.Contains(gameID);
                }

                GameObject hideObj = t.transform.GetChild(2).gameObject;
                hideObj.SetActive(hide);

                float distance_abs = Mathf.Abs(distance);
                // Within 350 units, tint falls 1→0.5 and scale 1→0.8, so distance 175 gives 0.75
                // and 0.9. The lock shows only closer than 175 and when enabled.
                if (distance_abs < 350 && distance_abs >= 0)
                {
                    float color = 1f - (distance_abs / 350) * 0.5f;
                    float scale = 1f - (distance_abs / 350) * 0.2f;

                    if (hide)
                    {
                        color = 0.5f;
                    }

                    t.transform.GetChild(3).GetComponent<UIWidget>().color = new Color(color, color, color);
                    t.transform.localScale = new Vector3(scale, scale);

                    t.transform.GetChild(0).GetComponent<UIWidget>().color = new Color(color, color, color);
                    t.transform.GetChild(0).transform.GetChild(1).GetComponent<UILabel>().color = new Color(color, color, color);

                    if (scale > 0.9f && !hide)
                    {
                        lockObj.SetActive(true);
                    }
                }
                else
                {
                    t.transform.GetChild(3).GetComponent<UIWidget>().color = new Color(0.5f, 0.5f, 0.5f);
                    t.transform.localScale = new Vector3(0.8f, 0.8f);
                }

                if (distance < -extents)
                {
                    t.localPosition += new Vector3(extents * 2f, 0f, 0f);
                    distance = t.localPosition.x - center.x;
                    UpdateItem(t, i);
                }
                else if (distance > extents)
                {
                    t.localPosition -= new Vector3(extents * 2f, 0f, 0f);
                    distance = t.localPosition.x - center.x;
                    UpdateItem(t, i);
                }

                if (cullContent)
                {
                    // Puts the distance in the space of min and max, which reach one itemSize past
                    // the clip edges; a pressed child keeps its active state.
                    distance += mPanel.clipOffset.x - mTrans.localPosition.x;
                    if (!UICamera.IsPressed(t.gameObject))
                        NGUITools.SetActive(t.gameObject, (distance > min && distance < max), false);
                }
            }
        }
        else
        {
            float min = corners[0].y - itemSize;
            float max = corners[2].y + itemSize;

            for (int i = 0; i < mChildren.size; ++i)
            {
                Transform t = mChildren[i];
                float distance = t.localPosition.y - center.y;

                if (distance < -extents)
                {
                    t.localPosition += new Vector3(0f, extents * 2f, 0f);
                    distance = t.localPosition.y - center.y;
                    UpdateItem(t, i);
                }
                else if (distance > extents)
                {
                    t.localPosition -= new Vector3(0f, extents * 2f, 0f);
                    distance = t.localPosition.y - center.y;
                    UpdateItem(t, i);
                }

                if (cullContent)
                {
                    distance += mPanel.clipOffset.y - mTrans.localPosition.y;
                    if (!UICamera.IsPressed(t.gameObject))
                        NGUITools.SetActive(t.gameObject, (distance > min && distance < max), false);
                }
            }
        }
    }

    /// <summary>
    /// Called each time a child wraps, with its position in the sorted list; does nothing here.
    /// </summary>
    protected virtual void UpdateItem(Transform item, int index) { }
}
