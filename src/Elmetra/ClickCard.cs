/*
 * Filters clicks on its own object while a linked scroll view is being dragged. Drag start and
 * finish events from the view set m_bScrolling. A click during a drag is ignored if it comes
 * within 2 seconds of the last accepted click; otherwise the stored callback runs.
 */
using System;
using UnityEngine;

namespace Elmetra
{
    public class ClickCard : MonoBehaviour
    {
        #region Value

        Action m_onClickCallback;

        bool m_bScrolling = false;
        float m_fLastClickTime = 0;

        UIScrollView mScrollView;

        #endregion

        #region Function

        void Start()
        {
            // Uses += so any other onClick handlers on this object stay attached.
            UIEventListener.Get(gameObject).onClick += OnClickGame;
        }

        //Scroll完成時會觸發
        //可在設置Card的OnClick中取代成此Function
        public void SetScrollView(UIScrollView view)
        {
            // Unhooking the previous view first stops an old scroll view from still toggling
            // m_bScrolling after a swap; passing null just detaches.
            if (mScrollView != null)
            {
                mScrollView.onDragStarted -= OnScrollingStart;
                mScrollView.onDragFinished -= OnScrollingEnd;
            }

            mScrollView = view;

            if (mScrollView != null)
            {
                mScrollView.onDragStarted += OnScrollingStart;
                mScrollView.onDragFinished += OnScrollingEnd;
            }
        }

        public void SetClickCallback(Action callback)
        {
            m_onClickCallback = callback;
        }

        void OnClickGame(GameObject go)
        {
            // Example during a drag: last accepted click at 10.0s, a click at 11.5s is dropped,
            // and one at 12.1s passes and resets the timer to 12.1. When no drag is active, every
            // click passes.
            if (m_bScrolling && Time.time - m_fLastClickTime < 2)
                return;

            m_fLastClickTime = Time.time;

            if (m_onClickCallback != null)
                m_onClickCallback();
        }

        void OnScrollingStart()
        {
            m_bScrolling = true;
        }
        void OnScrollingEnd()
        {
            m_bScrolling = false;
        }
        #endregion
    }
}
