/*
 * Drives a loading overlay in one of two modes: a transparent panel with a text or percentage
 * label, or a full-screen panel with a fill bar and a moving icon. Show picks the mode and resets
 * that mode's display, and Hide turns both panels off. setProgress and setLoadingMessage update
 * only the panels that are currently active. Show and Hide both raise OnChanged, so listeners can
 * follow visibility and mode.
 */
using UnityEngine;
using System;
using Utility;
using Public;

namespace Public
{
    public class Loading : MonoBehaviour
    {
        public Camera cameraFirst;

        [SerializeField]
        GameObject transparentPanel;

        [SerializeField]
        GameObject fullScreenPanel;

        [SerializeField]
        UILabel lblMsg;

        [SerializeField]
        UILabel lblMsgNew;

        [SerializeField]
        public UILabel progressLabel;

        [SerializeField]
        UISprite progressBar;

        [SerializeField]
        UISprite progressIcon;

        /// <summary>
        /// Only Show sets this; Hide leaves it unchanged, so read it together with IsShowing.
        /// </summary>
        bool mIsFullScreen = false;

        public event Action<Loading> OnChanged;
        /// <summary>
        /// Null-checked because OnChanged has no subscribers until one is attached.
        /// </summary>
        void TriggerOnChanged()
        {
            if (null != OnChanged)
                OnChanged(this);
        }

        public bool IsShowing
        {
            get
            {
                if (transparentPanel.activeSelf || fullScreenPanel.activeSelf)
                    return true;
                else
                    return false;
            }
        }

        public bool IsFullScreen
        {
            get
            {
                return mIsFullScreen;
            }
        }


        static string DefaultTransparentMessage = "Loading";

        static string DefaultFullscreenMessage = "載入中";

        /*
         使用此函式可控制透明Loading與全螢幕Loading之間的切換
         @param1 【true】透明Loading【false】全螢幕Loading
         @paran2 想要顯示的訊息文字，預設為" Loading "（透明）或" 載入中 "（全螢幕）
             */
        public void Show(bool isTransparent, string message = null)
        {
            if (isTransparent)
            {
                transparentPanel.SetActive(true);
                fullScreenPanel.SetActive(false);
                // Transparent mode clears lblMsg; setLoadingMessage later writes lblMsg in this
                // mode and lblMsgNew in full-screen mode.
                progressLabel.text = string.IsNullOrEmpty(message) ? DefaultTransparentMessage : message;
                lblMsg.text = string.Empty;
                mIsFullScreen = false;
            }
            else
            {
                transparentPanel.SetActive(false);
                fullScreenPanel.SetActive(true);
                // Left end of the icon's track: with a 400-wide bar and a 40-wide icon this is
                // -180, and the fill restarts at 0.
                float centerX = -(progressBar.width - progressIcon.width) * 0.5f;
                lblMsgNew.text = string.IsNullOrEmpty(message) ? DefaultFullscreenMessage : message;
                progressBar.fillAmount = 0;
                progressIcon.transform.localPosition = new Vector3(centerX, progressIcon.transform.localPosition.y);
                mIsFullScreen = true;
            }

            TriggerOnChanged();
        }

        /*
         使用此函式可關閉透明Loading與全螢幕Loading
             */
        public void Hide()
        {
            if (fullScreenPanel.gameObject.activeSelf)
                fullScreenPanel.SetActive(false);

            if (transparentPanel.gameObject.activeSelf)
                transparentPanel.SetActive(false);

            TriggerOnChanged();
        }


        public void setProgress(float progress)
        {
            if (fullScreenPanel.gameObject.activeSelf)
            {
                progressBar.fillAmount = progress;
                float trackWidth = progressBar.width - progressIcon.width;
                // The icon moves right from minX by trackWidth times progress. With a bar of 400,
                // an icon of 40 and progress 0.5: trackWidth is 360, minX is -180, and the icon
                // sits at 0.
                float minX = -trackWidth * 0.5f;
                float maxX = minX + trackWidth * progress;
                progressIcon.transform.localPosition = new Vector3(maxX, progressIcon.transform.localPosition.y);
            }
            if (transparentPanel.gameObject.activeSelf)
            {
                // Progress is shown as a percentage formatted by the current culture, so 0.25
                // displays as about 25.00%.
                progressLabel.text = progress.ToString("P");
            }

        }
        /// <summary>
        /// If both panels are active, both labels get the message; if neither is, the call has no
        /// effect.
        /// </summary>
        public void setLoadingMessage(string a_strMsg)
        {
            if (fullScreenPanel.gameObject.activeSelf)
                lblMsgNew.text = a_strMsg;
            if (transparentPanel.gameObject.activeSelf)
                lblMsg.text = a_strMsg;

        }
    }
}
