/*
 * Fades the alpha of one NGUI component on the same object, chosen by currentType as UISprite,
 * UIWidget or UIPanel. Start caches only that component, so currentType must be set before Start
 * and not changed afterward. FadeInPlay and FadeOutPlay set a state and an optional callback.
 * Update then moves alpha along a SmoothStep curve over alphaDuration frames, and once the end
 * value is seen the flag drops and the callback runs. SetAlpha cancels any fade and sets a value
 * directly.
 */
using UnityEngine;

namespace Dalnetro
{
    public class ObjAlphaManager : MonoBehaviour
    {


        public enum AlphaType
        {
            UISprite,
            UIWidget,
            UIPanel,

        }

        public AlphaType currentType = AlphaType.UIWidget;

        /// <summary>
        /// This is the fade length in Update frames. A value of 0 makes alphaTime / 0 infinite,
        /// which Clamp01 turns into 1, so the fade reaches its end on the first frame.
        /// </summary>
        public float alphaDuration = 30f;

        private float alphaTime;
        private float alphaClamp;
        private int currentAniState;

        [HideInInspector]
        public bool isAnimationPlay = false;

        /// <summary>
        /// A parameterless callback, run when a fade finishes.
        /// </summary>
        public delegate void onFinished();

        public onFinished OnFinished;

        private UISprite sprite;
        private UIWidget widget;
        private UIPanel panel;

        // Use this for initialization
        void Start()
        {
            switch (currentType)
            {
                case AlphaType.UISprite:
                    sprite = this.gameObject.GetComponent<UISprite>();
                    break;
                case AlphaType.UIWidget:
                    widget = this.gameObject.GetComponent<UIWidget>();
                    break;
                case AlphaType.UIPanel:
                    panel = this.gameObject.GetComponent<UIPanel>();
                    break;
            }

        }

        // Update is called once per frame
        void Update()
        {
            if (isAnimationPlay)
            {
                if (currentAniState == 0)
                {
                    return;
                }

                if (currentAniState == 1)
                {
                    // The end check runs before this frame's step. With duration 30, alpha reaches
                    // 1 on frame 30 and the callback fires on frame 31. That frame still
                    // recomputes alpha, which stays at 1 because the clamp is capped.
                    if ((currentType == AlphaType.UISprite && sprite.alpha == 1)
                        || (currentType == AlphaType.UIWidget && widget.alpha == 1)
                        || (currentType == AlphaType.UIPanel && panel.alpha == 1))
                    {
                        isAnimationPlay = false;
                        OnFinishedCallBack();
                    }
                    alphaTime++;
                    alphaClamp = Mathf.Clamp01(alphaTime / alphaDuration);

                    switch (currentType)
                    {
                        case AlphaType.UISprite:
                            sprite.alpha = Mathf.SmoothStep(0f, 1f, alphaClamp);
                            break;
                        case AlphaType.UIWidget:
                            widget.alpha = Mathf.SmoothStep(0f, 1f, alphaClamp);
                            break;
                        case AlphaType.UIPanel:
                            panel.alpha = Mathf.SmoothStep(0f, 1, alphaClamp);
                            break;
                    }


                }
                else if (currentAniState == 2)
                {
                    if ((currentType == AlphaType.UISprite && sprite.alpha == 0)
                        || (currentType == AlphaType.UIWidget && widget.alpha == 0)
                        || (currentType == AlphaType.UIPanel && panel.alpha == 0))
                    {
                        // Unlike fade-in, fade-out also returns the state to 0 when it finishes.
                        isAnimationPlay = false;
                        currentAniState = 0;
                        OnFinishedCallBack();
                    }
                    alphaTime++;
                    alphaClamp = Mathf.Clamp01(alphaTime / alphaDuration);

                    switch (currentType)
                    {
                        case AlphaType.UISprite:
                            sprite.alpha = Mathf.SmoothStep(1f, 0f, alphaClamp);
                            break;
                        case AlphaType.UIWidget:
                            widget.alpha = Mathf.SmoothStep(1f, 0f, alphaClamp);
                            break;
                        case AlphaType.UIPanel:
                            panel.alpha = Mathf.SmoothStep(1f, 0f, alphaClamp);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Forces alpha to 0 first, so a fade-in always starts from transparent whatever the
        /// current value.
        /// </summary>
        public void FadeInPlay(onFinished finishedCallBark = null)
        {
            this.OnFinished = finishedCallBark;
            alphaTime = 0;
            alphaClamp = 0f;

            switch (currentType)
            {
                case AlphaType.UISprite:
                    sprite.alpha = 0;
                    break;
                case AlphaType.UIWidget:
                    widget.alpha = 0;
                    break;
                case AlphaType.UIPanel:
                    panel.alpha = 0;
                    break;

            }

            isAnimationPlay = true;
            currentAniState = 1;


        }

        public bool GetFadeInIsPlay()
        {
            return isAnimationPlay;
        }

        /// <summary>
        /// Takes effect on the next frame, including for a fade already running, because the clamp
        /// is recomputed from it each frame.
        /// </summary>
        public void SetAlphaDuration(float duration)
        {
            alphaDuration = duration;
        }

        public void SetAlpha(float alphaValue)
        {
            // Clearing the flag and state cancels a running fade without invoking its callback.
            alphaTime = 0;
            alphaClamp = 0;
            isAnimationPlay = false;
            currentAniState = 0;
            switch (currentType)
            {
                case AlphaType.UISprite:
                    sprite.alpha = alphaValue;
                    break;
                case AlphaType.UIWidget:
                    widget.alpha = alphaValue;
                    break;
                case AlphaType.UIPanel:
                    panel.alpha = alphaValue;
                    break;
            }
        }

        public void SetDepth(int depth)
        {
            switch (currentType)
            {
                case AlphaType.UISprite:
                    sprite.depth = depth;
                    break;

                case AlphaType.UIWidget:
                    widget.depth = depth;
                    break;

                case AlphaType.UIPanel:
                    panel.depth = depth;
                    break;
            }

        }

        /// <summary>
        /// Alpha is not reset here. The first Update compares the current alpha with 0 before
        /// writing SmoothStep(1, 0, 1/alphaDuration), so the curve starts near 1 whatever the alpha
        /// was.
        /// </summary>
        public void FadeOutPlay(onFinished finishedCallBark = null)
        {
            OnFinished = finishedCallBark;
            isAnimationPlay = true;
            currentAniState = 2;

            alphaTime = 0;
            alphaClamp = 0f;

        }

        /// <summary>
        /// Returns the same flag as GetFadeInIsPlay, so it does not tell which fade is running.
        /// </summary>
        public bool GetFadeOutIsPlay()
        {
            return isAnimationPlay;
        }



        /// <summary>
        /// The callback is cleared after the call, so each fade reports at most once.
        /// </summary>
        private void OnFinishedCallBack()
        {
            if (OnFinished != null)
                OnFinished();

            OnFinished = null;
        }


    }
}
