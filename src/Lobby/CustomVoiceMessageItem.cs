/*
 * Shows a chat row for a voice message. Tapping the background plays or stops the clip, and the
 * row redraws from the message's observable Status and PlayProgress. BindContent subscribes to
 * both, and every status change calls UpdateUI, which maps each VoiceStatus to sprite names,
 * widget visibility and the time label text. Progress changes move the slider and show the seconds
 * still left. Both subscriptions are disposed in UnbindContent and again in OnDestroy, and the
 * gift button opens the card page for the sender.
 */
using System;
using UniRx;

namespace Lobby
{
    using UnityEngine;
    public class CustomVoiceMessageItem : MessageItem
    {
        [SerializeField] protected Public.UITextureWithUserPhoto senderIcon;
        [SerializeField] private UILabel senderNameLabel;
        [SerializeField] private UISprite statusSprite;
        [SerializeField] private UILabel timeleftLabel;
        [SerializeField] private UISlider playProgress;
        [SerializeField] private UISpriteAnimation playSpriteAnim;
        [SerializeField] private UISpriteAnimation loadingSpriteAnim;
        [SerializeField] private UISprite backgroundSprite;
        [SerializeField] private UIButton giftBtn;

        /// <summary>
        /// Subscription to the message's play progress; it is set in BindContent and null when
        /// nothing is bound.
        /// </summary>
        private IDisposable mPlayProgressBinding;
        /// <summary>
        /// Subscription to the message's status; every pushed value triggers a full UpdateUI.
        /// </summary>
        private IDisposable mVoiceStatusBinding;

        private void Awake()
        {
            EventDelegate.Add(giftBtn.onClick, HandleClickGiftBtn);
            UIEventListener.Get(backgroundSprite.gameObject).onClick += HandleClick;
        }

        private void OnDestroy()
        {
            // Disposes both subscriptions if the row is destroyed while still bound.
            if (mPlayProgressBinding != null)
            {
                mPlayProgressBinding.Dispose();
                mPlayProgressBinding = null;
            }

            if (mVoiceStatusBinding != null)
            {
                mVoiceStatusBinding.Dispose();
                mVoiceStatusBinding = null;
            }
        }

        void HandleClickGiftBtn()
        {
            // The gift action needs bound content with a non-empty sender name.
            if (mContent == null)
                return;

            if (string.IsNullOrEmpty(mContent.SenderName))
                return;

            CardUsePage.Show(mContent.SenderName);
        }

        private void HandleClick(GameObject go)
        {
            if (mContent == null)
                return;

            CustomVoiceMessage cvm = mContent as CustomVoiceMessage;
            if (cvm == null)
                return;

            // None or Ready starts playback and Playing stops it; taps are ignored while Loading
            // or Failed.
            CustomVoiceMessage.VoiceStatus status = cvm.Status.Value;
            if (status == CustomVoiceMessage.VoiceStatus.None || status == CustomVoiceMessage.VoiceStatus.Ready)
            {
                cvm.Play();
            }
            else if (status == CustomVoiceMessage.VoiceStatus.Playing)
            {
                cvm.Stop();
            }
        }

        public override void SetupDisplyInfo(BaseMessage message)
        {
            if (message == null)
                return;

            MessageViewData viewData = message.ViewData as MessageViewData;
            if (viewData == null)
                return;

            viewData.Width = container.width;
            viewData.Height = container.height;
        }

        public override void BindContent(BaseMessage content)
        {
            base.BindContent(content);

            // Sender fields are filled only when the base class kept the content.
            if (mContent != null)
            {
                senderNameLabel.text = mContent.SenderName;
                senderNameLabel.color = mContent.SenderColor;
                senderIcon.LoadPhotoWithCache(mContent.SenderName);

                CustomVoiceMessage cvm = mContent as CustomVoiceMessage;
                // BindContent does not dispose earlier subscriptions, so UnbindContent must run
                // before the row is bound to another message.
                if (cvm != null)
                {
                    mPlayProgressBinding = cvm.PlayProgress.Subscribe(HandlePlayProgressChanged);
                    mVoiceStatusBinding = cvm.Status.Subscribe(HandleVoiceStatusChanged);
                }
            }

            // Places the time label at a fixed local position for this row's layout.
            timeLabel.transform.localPosition = new Vector3(122f, -6f, 0f);
            UpdateUI();
        }

        private void HandlePlayProgressChanged(float value)
        {
            if (mContent == null)
                return;

            CustomVoiceMessage cvm = mContent as CustomVoiceMessage;
            if (cvm == null)
                return;

            // The remaining time is the clip length times the unplayed share; for example, a
            // 12-second clip at progress 0.25 leaves 9 seconds, shown as 09".
            float timeLeft = cvm.AudioLength * (1f - cvm.PlayProgress.Value);
            timeleftLabel.text = string.Format("{0:00}\"", timeLeft);
            playProgress.value = cvm.PlayProgress.Value;
        }

        private void HandleVoiceStatusChanged(CustomVoiceMessage.VoiceStatus value)
        {
            // Any status change redraws the whole row rather than patching single widgets.
            UpdateUI();
        }

        protected override void UpdateUI()
        {
            // Does nothing unless a voice message is bound, and base.UpdateUI runs only after
            // these checks pass.
            if (mContent == null)
                return;

            CustomVoiceMessage cvm = mContent as CustomVoiceMessage;
            if (cvm == null)
                return;

            base.UpdateUI();

            // Every case resets the slider to 0. Ready and Playing show the full clip length,
            // Failed shows "Error", Loading shows the loading animation, and only Playing leaves
            // the wave animation running instead of pausing it.
            switch (cvm.Status.Value)
            {
                case CustomVoiceMessage.VoiceStatus.None:
                    statusSprite.spriteName = "btn_play_chat";
                    backgroundSprite.spriteName = "BgSound";
                    playProgress.value = 0f;
                    NGUITools.SetActive(loadingSpriteAnim.gameObject, false);
                    NGUITools.SetActive(timeleftLabel.gameObject, false);
                    NGUITools.SetActive(playSpriteAnim.gameObject, true);
                    playSpriteAnim.ResetToBeginning();
                    playSpriteAnim.Pause();
                    break;

                case CustomVoiceMessage.VoiceStatus.Loading:
                    statusSprite.spriteName = "btn_play_chat2";
                    backgroundSprite.spriteName = "BgSound";
                    playProgress.value = 0f;
                    NGUITools.SetActive(loadingSpriteAnim.gameObject, true);
                    NGUITools.SetActive(timeleftLabel.gameObject, false);
                    NGUITools.SetActive(playSpriteAnim.gameObject, true);
                    playSpriteAnim.ResetToBeginning();
                    playSpriteAnim.Pause();
                    break;

                case CustomVoiceMessage.VoiceStatus.Ready:
                    statusSprite.spriteName = "btn_play_chat";
                    backgroundSprite.spriteName = "BgSound";
                    playProgress.value = 0f;
                    NGUITools.SetActive(loadingSpriteAnim.gameObject, false);
                    NGUITools.SetActive(timeleftLabel.gameObject, true);
                    timeleftLabel.text = string.Format("{0:00}\"", cvm.AudioLength);
                    NGUITools.SetActive(playSpriteAnim.gameObject, true);
                    playSpriteAnim.ResetToBeginning();
                    playSpriteAnim.Pause();
                    break;

                case CustomVoiceMessage.VoiceStatus.Playing:
                    statusSprite.spriteName = "btn_stop_chat";
                    backgroundSprite.spriteName = "BgSound_play";
                    // The slider starts at 0 when playback begins, and the progress handler moves
                    // it from there.
                    playProgress.value = 0f;
                    NGUITools.SetActive(loadingSpriteAnim.gameObject, false);
                    NGUITools.SetActive(timeleftLabel.gameObject, true);
                    timeleftLabel.text = string.Format("{0:00}\"", cvm.AudioLength);
                    NGUITools.SetActive(playSpriteAnim.gameObject, true);
                    playSpriteAnim.ResetToBeginning();
                    break;

                case CustomVoiceMessage.VoiceStatus.Failed:
                    statusSprite.spriteName = "btn_play_chat2";
                    backgroundSprite.spriteName = "BgSound";
                    playProgress.value = 0f;
                    NGUITools.SetActive(loadingSpriteAnim.gameObject, false);
                    NGUITools.SetActive(timeleftLabel.gameObject, true);
                    timeleftLabel.text = "Error";
                    NGUITools.SetActive(playSpriteAnim.gameObject, true);
                    playSpriteAnim.ResetToBeginning();
                    playSpriteAnim.Pause();
                    break;
            }
        }

        public override void UnbindContent()
        {
            // Content is cleared before the subscriptions are disposed, so any progress or status
            // callback that still arrives returns early.
            mContent = null;

            if (mPlayProgressBinding != null)
            {
                mPlayProgressBinding.Dispose();
                mPlayProgressBinding = null;
            }

            if (mVoiceStatusBinding != null)
            {
                mVoiceStatusBinding.Dispose();
                mVoiceStatusBinding = null;
            }

            // Clears the sender photo so a recycled row does not show the previous sender.
            senderIcon.Reset();
        }
    }
}
