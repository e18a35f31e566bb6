/*
 * Fades one NGUI sprite, widget or panel in or out over a number of Update frames, and fires a
 * one-shot callback when the fade ends. Start picks which component to drive from currentType.
 * FadeInPlay and FadeOutPlay arm a fade, and Update advances it one SmoothStep step per frame.
 * SetAlpha cancels any fade and sets the value directly. currentAniState is 1 while fading in, 2
 * while fading out and 0 when idle.
 */
using UnityEngine;
namespace Game39
{
    /// <summary> 透明度淡入淡出 </summary>
    public class ObjAlphaManager : MonoBehaviour
    {
        public enum AlphaType
        {
            UISprite,
            UIWidget,
            UIPanel
        }
        /// <summary> alpha類型 </summary>
        public AlphaType currentType = AlphaType.UIWidget;

        /// <summary> 委派 </summary>
        public delegate void onFinished();
        /// <summary> 結束委派 </summary>
        public onFinished OnFinished;

        /// <summary> 動畫時間 </summary>
        public float alphaDuration = 30f;

        /// <summary>
        /// alphaTime counts frames since the fade started, and alphaClamp is that count divided by
        /// alphaDuration, clamped to 0..1; alphaDuration is therefore measured in frames.
        /// </summary>
        private float alphaTime = 0f;
        private float alphaClamp = 0f;

        private int currentAniState = 0;

        /// <summary> 動畫播放 </summary>
        [HideInInspector]
        public bool isAnimationPlay = false;

        private UISprite sprite;
        private UIWidget widget;
        private UIPanel panel;

        /// <summary>
        /// Only the component for the current type is fetched, and the other two references stay
        /// null. So currentType must be set before Start, and the fade methods called only after
        /// it.
        /// </summary>
        private void Start()
        {
            switch (currentType)
            {
                case AlphaType.UISprite:
                    sprite = gameObject.GetComponent<UISprite>();
                    break;
                case AlphaType.UIWidget:
                    widget = gameObject.GetComponent<UIWidget>();
                    break;
                case AlphaType.UIPanel:
                    panel = gameObject.GetComponent<UIPanel>();
                    break;
            }
        }

        private void Update()
        {
            if (isAnimationPlay)
            {
                if (currentAniState == 0)
                    return;

                if (currentAniState == 1)
                {
                    // Completion is checked before stepping, so the callback fires on the frame
                    // after alpha reaches exactly 1. Unlike fade-out, this branch leaves
                    // currentAniState at 1; the cleared isAnimationPlay flag is what stops it.
                    if ((currentType == AlphaType.UISprite && sprite.alpha == 1) ||
                        (currentType == AlphaType.UIWidget && widget.alpha == 1) ||
                        (currentType == AlphaType.UIPanel && panel.alpha == 1))
                    {
                        isAnimationPlay = false;
                        OnFinishedCallBack();
                        return;
                    }

                    alphaTime++;
                    // With the default duration of 30, frame 15 gives 0.5 and SmoothStep(0, 1,
                    // 0.5) is 0.5; frame 30 reaches 1.
                    alphaClamp = Mathf.Clamp01(alphaTime / alphaDuration);
                    switch (currentType)
                    {
                        case ObjAlphaManager.AlphaType.UISprite:
                            sprite.alpha = Mathf.SmoothStep(0f, 1f, alphaClamp);
                            break;
                        case ObjAlphaManager.AlphaType.UIWidget:
                            widget.alpha = Mathf.SmoothStep(0f, 1f, alphaClamp);
                            break;
                        case ObjAlphaManager.AlphaType.UIPanel:
                            panel.alpha = Mathf.SmoothStep(0f, 1f, alphaClamp);
                            break;
                    }
                }
                else if (currentAniState == 2)
                {
                    if ((currentType == AlphaType.UISprite && sprite.alpha == 0f) ||
                        (currentType == AlphaType.UIWidget && widget.alpha == 0f) ||
                        (currentType == AlphaType.UIPanel && panel.alpha == 0f))
                    {
                        isAnimationPlay = false;
                        currentAniState = 0;
                        OnFinishedCallBack();
                        return;
                    }

                    alphaTime++;
                    alphaClamp = Mathf.Clamp01(alphaTime / alphaDuration);
                    switch (currentType)
                    {
                        case ObjAlphaManager.AlphaType.UISprite:
                            sprite.alpha = Mathf.SmoothStep(1f, 0f, alphaClamp);
                            break;
                        case ObjAlphaManager.AlphaType.UIWidget:
                            widget.alpha = Mathf.SmoothStep(1f, 0f, alphaClamp);
                            break;
                        case ObjAlphaManager.AlphaType.UIPanel:
                            panel.alpha = Mathf.SmoothStep(1f, 0f, alphaClamp);
                            break;
                    }
                }
            }
        }

        /// <summary> 淡入開始播放 </summary>
        public void FadeInPlay(ObjAlphaManager.onFinished finishedCallBark = null)
        {
            // Replaces any pending callback, so the previous fade's callback will not run.
            OnFinished = finishedCallBark;
            alphaTime = 0f;
            alphaClamp = 0f;
            switch (currentType)
            {
                case AlphaType.UISprite:
                    sprite.alpha = 0f;
                    break;
                case AlphaType.UIWidget:
                    widget.alpha = 0f;
                    break;
                case AlphaType.UIPanel:
                    panel.alpha = 0f;
                    break;
            }
            isAnimationPlay = true;
            currentAniState = 1;
        }

        /// <summary> 是否正在淡入 </summary>
        public bool GetFadeInIsPlay()
        {
            return isAnimationPlay;
        }

        /// <summary> 設置透明度(無淡入淡出) </summary>
        public void SetAlpha(float alphaValue)
        {
            // Stops any fade without calling OnFinished. The stored callback is overwritten by the
            // next fade, so it never runs.
            alphaTime = 0f;
            alphaClamp = 0f;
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

        /// <summary> 淡出開始播放 </summary>
        public void FadeOutPlay(ObjAlphaManager.onFinished finishedCallBark = null)
        {
            OnFinished = finishedCallBark;
            isAnimationPlay = true;
            currentAniState = 2;
            // Alpha is not set to 1 first, so the first step jumps to SmoothStep(1, 0, 1/30),
            // about 0.997 with the default duration, whatever the current alpha is.
            alphaTime = 0f;
            alphaClamp = 0f;
        }

        /// <summary> 是否正在淡出 </summary>
        public bool GetFadeOutIsPlay()
        {
            // Returns the same flag as GetFadeInIsPlay, so it cannot tell a fade-in from a
            // fade-out.
            return isAnimationPlay;
        }

        /// <summary> 所有動畫播放結束呼叫 </summary>
        private void OnFinishedCallBack()
        {
            // The callback is cleared before it runs, so it fires only once.
            ObjAlphaManager.onFinished callBack = OnFinished;
            // Clearing before invoking lets the callback start a new fade with its own callback
            // without that one being wiped.
            OnFinished = null;
            if (callBack != null)
                callBack();
        }
    }
}
