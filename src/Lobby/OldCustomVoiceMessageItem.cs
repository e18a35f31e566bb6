/*
 * Renders a chat row for a voice message: the sender's photo, name, a colon, a play control with a
 * remaining-time label and a progress slider, and a gift button on messages from other players.
 * BindContent subscribes to the message's play progress and status. Progress changes update the
 * label and slider, and status changes rebuild the control through UpdateUI. Clicking the
 * background starts or stops playback on the message itself, which then reports back through those
 * subscriptions. UnbindContent and OnDestroy dispose both subscriptions so a recycled or destroyed
 * row stops reacting to the old message.
 */
using System;
using UnityEngine;
using UniRx;

namespace Lobby
{
    public class OldCustomVoiceMessageItem : MessageItem
    {
        /// <summary>
        /// 顯示玩家圖像的紋理元件.
        /// </summary>
        [SerializeField]
        protected Public.UITextureWithUserPhoto senderIcon;

        /// <summary>
        /// 顯示玩家名字的Label.
        /// </summary>
        [SerializeField]
        private UILabel senderNameLabel;

        /// <summary>
        /// 冒号
        /// </summary>
        [SerializeField]
        private UILabel colon;

        /// <summary>
        /// Holds the play control; BindContent moves it horizontally so it starts right after the
        /// colon.
        /// </summary>
        [SerializeField]
        private UIWidget playViewContainer;

        /// <summary>
        /// 狀態圖.
        /// </summary>
        [SerializeField]
        private UISprite statusSprite;

        /// <summary>
        /// 音檔長度標籤.
        /// </summary>
        [SerializeField]
        private UILabel timeleftLabel;

        /// <summary>
        /// 音檔播放進度.
        /// </summary>
        [SerializeField]
        private UISlider playProgress;

        /// <summary>
        /// 播放顯示動畫.
        /// </summary>
        [SerializeField]
        private UISpriteAnimation playSpriteAnim;

        /// <summary>
        /// 讀取中的顯示動畫.
        /// </summary>
        [SerializeField]
        private UISpriteAnimation loadingSpriteAnim;

        /// <summary>
        /// 背景.
        /// </summary>
        [SerializeField]
        private UISprite backgroundSprite;

        /// <summary>
        /// 贈送禮物按鈕.
        /// </summary>
        [SerializeField]
        private UIButton giftBtn;

        /// <summary>
        /// 播放進度綁訂.
        /// </summary>
        private IDisposable mPlayProgressBinding;

        /// <summary>
        /// 播放狀態綁定.
        /// </summary>
        private IDisposable mVoiceStatusBinding;

        /// <summary>
        /// The gift and background handlers are registered once and read mContent at click time.
        /// </summary>
        void Awake()
        {
            EventDelegate.Add(giftBtn.onClick, HandleClickGiftBtn);

            // 背景.
            UIEventListener.Get(this.backgroundSprite.gameObject).onClick += this.HandleClick;
        }

        /// <summary>
        /// Disposing both subscriptions keeps the message's streams from calling into a destroyed
        /// row.
        /// </summary>
        void OnDestroy()
        {
            if (this.mPlayProgressBinding != null)
            {
                this.mPlayProgressBinding.Dispose();
                this.mPlayProgressBinding = null;
            }

            if (this.mVoiceStatusBinding != null)
            {
                this.mVoiceStatusBinding.Dispose();
                this.mVoiceStatusBinding = null;
            }
        }

        /// <summary>
        /// Does nothing unless a message with a non-empty sender name is bound; otherwise it opens
        /// the card page with that sender's name.
        /// </summary>
        private void HandleClickGiftBtn()
        {
            if (mContent == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(mContent.SenderName))
            {
                return;
            }

            CardUsePage.Show(mContent.SenderName);
        }

        /// <summary>
        /// 處理點擊的事件.
        /// </summary>
        private void HandleClick(GameObject go)
        {
            if (mContent == null)
            {
                return;
            }

            CustomVoiceMessage customVoice = mContent as CustomVoiceMessage;
            if(customVoice == null)
            {
                return;
            }

            // None and Ready start playback and Playing stops it; clicks in Loading or Failed are
            // ignored. The row itself changes later, when the status subscription reports the new
            // state.
            CustomVoiceMessage.VoiceStatus status = customVoice.Status.Value;
            if (status == CustomVoiceMessage.VoiceStatus.None || status == CustomVoiceMessage.VoiceStatus.Ready)
            {
                customVoice.Play();
            }
            else if (status == CustomVoiceMessage.VoiceStatus.Playing)
            {
                customVoice.Stop();
            }
        }

        /// <summary>
        /// 設置訊息呈現資訊.
        /// </summary>
        /// <param name="message"></param>
        public override void SetupDisplyInfo(BaseMessage message)
        {
            if (message == null)
            {
                return;
            }

            // The row's size is the container's fixed size, copied into the view data only when it
            // is a MessageViewData.
            MessageViewData viewData = message.ViewData as MessageViewData;
            if(viewData == null)
            {
                return;
            }

            viewData.Width = container.width;
            viewData.Height = container.height;
        }

        /// <summary>
        /// 綁訂資訊.
        /// </summary>
        /// <param name="content"></param>
        public override void BindContent(BaseMessage content)
        {
 	        base.BindContent(content);
            // The name, photo, layout and gift button are set for any bound message, but the
            // progress and status subscriptions are made only for a CustomVoiceMessage.
            if (mContent != null)
            {
                senderNameLabel.text = mContent.SenderName;
                senderNameLabel.color = mContent.SenderColor;

                // Only x changes: with a name 120 wide and a colon 10 wide, the colon moves to x
                // 120 and the play control to x 130.
                Vector3 localPosition = colon.transform.localPosition;
                localPosition.x = senderNameLabel.width;
                colon.transform.localPosition = localPosition;


                localPosition = this.playViewContainer.transform.localPosition;
                localPosition.x = senderNameLabel.width + colon.width;
                this.playViewContainer.transform.localPosition = localPosition;


                senderIcon.LoadPhotoWithCache(mContent.SenderName); 

                CustomVoiceMessage customVoiceMessage = mContent as CustomVoiceMessage;
                if(customVoiceMessage != null)
                {
                    colon.color = customVoiceMessage.ColonColor;
                    // These subscriptions keep the label, slider and control in step with playback
                    // until UnbindContent or OnDestroy disposes them.
                    mPlayProgressBinding = customVoiceMessage.PlayProgress.Subscribe(HandlePlayProgressChanged);
                    mVoiceStatusBinding = customVoiceMessage.Status.Subscribe(HandleVoiceStatusChanged);
                }

                // The gift button is hidden on the player's own messages and shown on all others.
                if (mContent.IsSentBySelf)
                {
                    NGUITools.SetActive(this.giftBtn.gameObject, false);
                }
                else
                {
                    NGUITools.SetActive(this.giftBtn.gameObject, true);
                }
            }

            // UpdateUI also runs here, so the control matches whatever status the message already
            // has when it is bound.
            UpdateUI();
        }

        /// <summary>
        /// 播放進度改變時的處理.
        /// </summary>
        /// <param name="value"></param>
        private void HandlePlayProgressChanged(float value)
        {
            if (mContent == null)
            {
                return;
            }

            CustomVoiceMessage customVoiceMessage = mContent as CustomVoiceMessage;
            if(customVoiceMessage == null)
            {
                return;
            }

            // Remaining time is the clip length times the unplayed fraction, rounded to two
            // digits: a 12-second clip at progress 0.25 gives 9, shown as 09 followed by a double
            // quote. The property's current value is read rather than the handler's argument.
            float remainDuration = customVoiceMessage.AudioLength * (1 - customVoiceMessage.PlayProgress.Value);
            this.timeleftLabel.text = string.Format("{0:00}\"", remainDuration);

            this.playProgress.value = customVoiceMessage.PlayProgress.Value;
        }

        /// <summary>
        /// 播放狀態改變時的處理.
        /// </summary>
        /// <param name="value"></param>
        private void HandleVoiceStatusChanged(CustomVoiceMessage.VoiceStatus value)
        {
            // Any status change rebuilds the whole control through UpdateUI.
            UpdateUI();
        }

        /// <summary>
        /// 更新UI.
        /// </summary>
        protected override void UpdateUI()
        {
            // Returns before calling the base version when no voice message is bound.
            if(mContent == null)
            {
                return;
            }

            CustomVoiceMessage customVoiceMessage = mContent as CustomVoiceMessage;
            if(customVoiceMessage == null)
            {
                return;
            }

            base.UpdateUI();

            CustomVoiceMessage.VoiceStatus status = (mContent as CustomVoiceMessage).Status.Value;
            // Each status sets the button and background sprites, the loading animation and the
            // time label. The slider is reset to 0 in every case, and progress updates move it
            // afterwards.
            switch (status)
            {
                case CustomVoiceMessage.VoiceStatus.None:
                    this.statusSprite.spriteName = "btn_play_chat";
                    this.backgroundSprite.spriteName = "BgSound";

                    this.playProgress.value = 0;

                    NGUITools.SetActive(this.loadingSpriteAnim.gameObject, false);
                    NGUITools.SetActive(this.timeleftLabel.gameObject, false);
                    NGUITools.SetActive(this.playSpriteAnim.gameObject, true);
                    this.playSpriteAnim.ResetToBeginning();
                    this.playSpriteAnim.Pause();
                    break;
                // Loading shows the loading animation and hides the time label.
                case CustomVoiceMessage.VoiceStatus.Loading:
                    this.statusSprite.spriteName = "btn_play_chat2";
                    this.backgroundSprite.spriteName = "BgSound";

                    this.playProgress.value = 0;

                    NGUITools.SetActive(this.loadingSpriteAnim.gameObject, true);
                    NGUITools.SetActive(this.timeleftLabel.gameObject, false);
                    NGUITools.SetActive(this.playSpriteAnim.gameObject, true);
                    this.playSpriteAnim.ResetToBeginning();
                    this.playSpriteAnim.Pause();
                    break;
                // Ready shows the full clip length, for example 5.4 seconds as 05 followed by a
                // quote mark.
                case CustomVoiceMessage.VoiceStatus.Ready:
                    this.statusSprite.spriteName = "btn_play_chat";
                    this.backgroundSprite.spriteName = "BgSound";

                    this.playProgress.value = 0;

                    NGUITools.SetActive(this.loadingSpriteAnim.gameObject, false);
                    NGUITools.SetActive(this.timeleftLabel.gameObject, true); 
                    this.timeleftLabel.text = string.Format("{0:00}\"", customVoiceMessage.AudioLength);
                    NGUITools.SetActive(this.playSpriteAnim.gameObject, true);
                    this.playSpriteAnim.ResetToBeginning();
                    this.playSpriteAnim.Pause(); 
                    break;
                // Playing is the only case that leaves the play animation running after the reset
                // instead of pausing it.
                case CustomVoiceMessage.VoiceStatus.Playing:
                    this.statusSprite.spriteName = "btn_stop_chat";
                    this.backgroundSprite.spriteName = "BgSound_play"; 
                    this.playProgress.value = 0;

                    NGUITools.SetActive(this.loadingSpriteAnim.gameObject, false);
                    NGUITools.SetActive(this.timeleftLabel.gameObject, true);
                    this.timeleftLabel.text = string.Format("{0:00}\"", customVoiceMessage.AudioLength);
                    NGUITools.SetActive(this.playSpriteAnim.gameObject, true);
                    this.playSpriteAnim.ResetToBeginning(); 
                    break;
                // Failed shows the text Error in place of a time.
                case CustomVoiceMessage.VoiceStatus.Failed:
                    this.statusSprite.spriteName = "btn_play_chat2";
                    this.backgroundSprite.spriteName = "BgSound"; 
                    this.playProgress.value = 0;

                    NGUITools.SetActive(this.loadingSpriteAnim.gameObject, false);
                    NGUITools.SetActive(this.timeleftLabel.gameObject, true);
                    this.timeleftLabel.text = "Error";
                    NGUITools.SetActive(this.playSpriteAnim.gameObject, true);
                    this.playSpriteAnim.ResetToBeginning();
                    this.playSpriteAnim.Pause();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 解除綁訂資訊.
        /// </summary>
        public override void UnbindContent()
        {
            // mContent is cleared before the subscriptions are disposed, so any progress or status
            // callback that still arrives returns at the handlers' null checks.
            mContent = null;
            if (this.mPlayProgressBinding != null)
            {
                this.mPlayProgressBinding.Dispose();
                this.mPlayProgressBinding = null;
            }

            if (this.mVoiceStatusBinding != null)
            {
                this.mVoiceStatusBinding.Dispose();
                this.mVoiceStatusBinding = null;
            }
            senderIcon.Reset();
        }
    }
}
