/*
 * Fades in a button while a scroll view is away from its end and fades it out at the end; clicking
 * the button asks the linked IScrollEndView to scroll to the end. Awake wires scroll bar changes
 * to OnClipMove, which chooses between Show and Hide. The alpha tween's finish callback re-enables
 * the button. The container starts fully transparent.
 */
using Utility;
using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// Scroll view back to end.
    /// </summary>
    public class ScrollViewForwardButton : MonoBehaviour
    {
        [SerializeField]
        private UIWidget container;

        [SerializeField]
        private UIButton button;

        [SerializeField]
        private UIScrollView scrollView;

        [SerializeField]
        private GameObject scrollEndViewGameObject;

        private TweenAlpha mTweener;

        private IScrollEndView mScrollEndView;

        private void Awake()
        {
            mTweener = container.GetComponent<TweenAlpha>();
            mTweener.SetOnFinished(OnFhishedShow);
            // Only the scroll bars of axes the view can move along are watched, and a missing bar
            // is skipped.
            if (scrollView.canMoveVertically)
            {
                UIProgressBar vScrollBar = scrollView.verticalScrollBar;
                if (vScrollBar != null)
                {
                    EventDelegate.Add(vScrollBar.onChange, OnClipMove);
                }
            }
            if (scrollView.canMoveHorizontally)
            {
                UIProgressBar hScrollBar = scrollView.horizontalScrollBar;
                if (hScrollBar != null)
                {
                    EventDelegate.Add(hScrollBar.onChange, OnClipMove);
                }
            }
            mScrollEndView = scrollEndViewGameObject.GetComponent<IScrollEndView>();
            EventDelegate.Add(button.onClick, delegate ()
            {
                mScrollEndView.ScrollToEnd(true);
            });
            container.alpha = 0f;
        }

        private void OnClipMove()
        {
            if (scrollView.shouldMoveVertically)
            {
                if (scrollView.verticalScrollBar != null)
                {
                    // On either axis, a bar value below 0.99 counts as away from the end; if
                    // neither axis is away, the button hides.
                    if (scrollView.verticalScrollBar.value < 0.99f)
                    {
                        Show();
                        return;
                    }
                }
            }
            if (scrollView.shouldMoveHorizontally)
            {
                if (scrollView.horizontalScrollBar != null)
                {
                    if (scrollView.horizontalScrollBar.value < 0.99f)
                    {
                        Show();
                        return;
                    }
                }
            }
            Hide();
        }

        private void Hide()
        {
            // Plays in reverse only when the tween is idle or playing forward, so repeated scroll
            // events do not restart a fade already under way. The button is disabled at once so it
            // cannot be clicked while fading out.
            if (!mTweener.enabled || mTweener.direction == AnimationOrTween.Direction.Forward)
            {
                button.isEnabled = false;
                mTweener.PlayReverse();
            }
        }

        private void Show()
        {
            // Same guard as Hide; the button stays disabled until the forward tween's finish
            // callback runs.
            if (!mTweener.enabled || mTweener.direction == AnimationOrTween.Direction.Reverse)
            {
                mTweener.PlayForward();
            }
        }

        private void OnFhishedShow()
        {
            button.isEnabled = true;
        }
    }
}
