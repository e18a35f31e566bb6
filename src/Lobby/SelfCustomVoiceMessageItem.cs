/*
 * Shows a voice message sent by the local user, and a click on its background starts or stops
 * playback. BindContent subscribes to the message's PlayProgress and Status streams. A status
 * change reruns UpdateUI, which sets the icons, background, loading animation and time-left label
 * for that status. A progress change moves the slider and the countdown text. Both subscriptions
 * live in fields and are disposed in UnbindContent and OnDestroy, so an item that is reused or
 * destroyed stops reacting to a message it no longer shows.
 */
using UnityEngine;
using UniRx;

namespace Lobby
{
    public class SelfCustomVoiceMessageItem : MessageItem
    {
        [SerializeField]
        protected Public.UITextureWithUserPhoto senderIcon;

        [SerializeField]
        private UILabel senderNameLabel;
        [SerializeField]
        private UISprite statusSprite;
        [SerializeField]
        private UILabel timeleftLabel;
        [SerializeField]
        private UISlider playProgress;
        [SerializeField]
        private UISpriteAnimation playSpriteAnim;
        [SerializeField]
        private UISpriteAnimation loadingSpriteAnim;
        [SerializeField]
        private UISprite backgroundSprite;
        /// <summary>
        /// Subscription to the bound CustomVoiceMessage's PlayProgress. It is null whenever no
        /// voice message is bound.
        /// </summary>
        private System.IDisposable mPlayProgressBinding;
        /// <summary>
        /// Subscription to the bound message's Status. It is disposed together with
        /// mPlayProgressBinding.
        /// </summary>
        private System.IDisposable mVoiceStatusBinding;

        private void Awake()
        {
            // The background sprite is the click target for the whole bubble.
            UIEventListener.Get(this.backgroundSprite.gameObject).onClick += new UIEventListener.VoidDelegate(this.HandleClick);
        }

        private void OnDestroy()
        {
            // Disposing here covers an item that is destroyed while still bound, when
            // UnbindContent was never called.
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

        private void HandleClick(GameObject go)
        {
            if (mContent == null)
            {
                return;
            }
            CustomVoiceMessage customVoiceMessage = mContent as CustomVoiceMessage;
            if (customVoiceMessage == null)
            {
                return;
            }
            CustomVoiceMessage.VoiceStatus value = customVoiceMessage.Status.Value;
            // Only None and Ready start playback and only Playing stops it. A click during Loading
            // or Failed does nothing.
            if (value == CustomVoiceMessage.VoiceStatus.None || value == CustomVoiceMessage.VoiceStatus.Ready)
            {
                customVoiceMessage.Play();
            }
            else if (value == CustomVoiceMessage.VoiceStatus.Playing)
            {
                customVoiceMessage.Stop();
            }
        }

        public override void SetupDisplyInfo(BaseMessage message)
        {
            if (message == null)
            {
                return;
            }
            MessageViewData messageViewData = message.ViewData as MessageViewData;
            if (messageViewData == null)
            {
                return;
            }
            // Copies the container's size into the view data as it is. Nothing is laid out again
            // first.
            messageViewData.Width = this.container.width;
            messageViewData.Height = this.container.height;
        }

        public override void BindContent(BaseMessage content)
        {
            // The checks below read mContent, which this method never assigns. They rely on
            // base.BindContent having stored content there.
            base.BindContent(content);
            if (mContent != null)
            {
                this.senderNameLabel.text = mContent.SenderName;
                this.senderNameLabel.color = mContent.SenderColor;
                this.senderIcon.LoadPhotoWithCache(mContent.SenderName);
                CustomVoiceMessage customVoiceMessage = mContent as CustomVoiceMessage;
                if (customVoiceMessage != null)
                {
                    // Existing bindings are not disposed before these assignments. When an item is
                    // reused, UnbindContent must run before BindContent, or the earlier
                    // subscriptions stay attached.
                    mPlayProgressBinding = customVoiceMessage.PlayProgress.Subscribe(new System.Action<float>(this.HandlePlayProgressChanged));
                    mVoiceStatusBinding = customVoiceMessage.Status.Subscribe(new System.Action<CustomVoiceMessage.VoiceStatus>(this.HandleVoiceStatusChanged));
                }
            }
            // UpdateUI also runs for null or non-voice content. In that case it returns before
            // changing anything.
            this.UpdateUI();
        }

        private void HandlePlayProgressChanged(float value)
        {
            if (mContent == null)
            {
                return;
            }
            CustomVoiceMessage customVoiceMessage = mContent as CustomVoiceMessage;
            if (customVoiceMessage == null)
            {
                return;
            }
            // PlayProgress is treated as a 0–1 fraction of the clip played. For example,
            // AudioLength 12 at progress 0.25 gives 12 × 0.75 = 9 seconds left, which "{0:00}"
            // renders as 09".
            float time = customVoiceMessage.AudioLength * (1f - customVoiceMessage.PlayProgress.Value);
            this.timeleftLabel.text = string.Format("{0:00}\"", time);
            // Rereads the stream's Value rather than using the handler argument. Both should be
            // the same value.
            this.playProgress.value = customVoiceMessage.PlayProgress.Value;
        }

        private void HandleVoiceStatusChanged(CustomVoiceMessage.VoiceStatus value)
        {
            this.UpdateUI();
        }

        protected override void UpdateUI()
        {
            if (mContent == null)
            {
                return;
            }
            CustomVoiceMessage customVoiceMessage = mContent as CustomVoiceMessage;
            if (customVoiceMessage == null)
            {
                return;
            }
            // base.UpdateUI runs only after both type checks pass, so non-voice content skips the
            // shared update as well.
            base.UpdateUI();
            // Every case resets the slider to 0 and rewinds playSpriteAnim. Only Playing leaves
            // the animation running; every other case pauses it on its first frame.
            switch (customVoiceMessage.Status.Value)
            {
                case CustomVoiceMessage.VoiceStatus.None:
                    this.statusSprite.spriteName = "btn_play_chat";
                    this.backgroundSprite.spriteName = "BgSound";
                    this.playProgress.value = 0f;
                    NGUITools.SetActive(this.loadingSpriteAnim.gameObject, false);
                    // The time label stays hidden until the audio length is known, which is from
                    // Ready onward.
                    NGUITools.SetActive(this.timeleftLabel.gameObject, false);
                    NGUITools.SetActive(this.playSpriteAnim.gameObject, true);
                    this.playSpriteAnim.ResetToBeginning();
                    this.playSpriteAnim.Pause();
                    break;
                case CustomVoiceMessage.VoiceStatus.Loading:
                    this.statusSprite.spriteName = "btn_play_chat2";
                    this.backgroundSprite.spriteName = "BgSound";
                    this.playProgress.value = 0f;
                    // Loading is the only status that shows the loading animation.
                    NGUITools.SetActive(this.loadingSpriteAnim.gameObject, true);
                    NGUITools.SetActive(this.timeleftLabel.gameObject, false);
                    NGUITools.SetActive(this.playSpriteAnim.gameObject, true);
                    this.playSpriteAnim.ResetToBeginning();
                    this.playSpriteAnim.Pause();
                    break;
                case CustomVoiceMessage.VoiceStatus.Ready:
                    this.statusSprite.spriteName = "btn_play_chat";
                    this.backgroundSprite.spriteName = "BgSound";
                    this.playProgress.value = 0f;
                    NGUITools.SetActive(this.loadingSpriteAnim.gameObject, false);
                    NGUITools.SetActive(this.timeleftLabel.gameObject, true);
                    this.timeleftLabel.text = string.Format("{0:00}\"", customVoiceMessage.AudioLength);
                    NGUITools.SetActive(this.playSpriteAnim.gameObject, true);
                    this.playSpriteAnim.ResetToBeginning();
                    this.playSpriteAnim.Pause();
                    break;
                case CustomVoiceMessage.VoiceStatus.Playing:
                    this.statusSprite.spriteName = "btn_stop_chat";
                    this.backgroundSprite.spriteName = "BgSound_play";
                    // Playback starts with the slider at zero. Later progress updates move it
                    // through HandlePlayProgressChanged.
                    this.playProgress.value = 0f;
                    NGUITools.SetActive(this.loadingSpriteAnim.gameObject, false);
                    NGUITools.SetActive(this.timeleftLabel.gameObject, true);
                    // Shows the full length until the first progress update replaces it with the
                    // remaining time.
                    this.timeleftLabel.text = string.Format("{0:00}\"", customVoiceMessage.AudioLength);
                    NGUITools.SetActive(this.playSpriteAnim.gameObject, true);
                    this.playSpriteAnim.ResetToBeginning();
                    break;
                case CustomVoiceMessage.VoiceStatus.Failed:
                    this.statusSprite.spriteName = "btn_play_chat2";
                    this.backgroundSprite.spriteName = "BgSound";
                    this.playProgress.value = 0f;
                    NGUITools.SetActive(this.loadingSpriteAnim.gameObject, false);
                    NGUITools.SetActive(this.timeleftLabel.gameObject, true);
                    // Failed reuses the time label to show an error text in place of a duration.
                    this.timeleftLabel.text = "Error";
                    NGUITools.SetActive(this.playSpriteAnim.gameObject, true);
                    this.playSpriteAnim.ResetToBeginning();
                    this.playSpriteAnim.Pause();
                    break;
            }
        }

        public override void UnbindContent()
        {
            // mContent is cleared before the subscriptions are disposed. Both handlers return
            // early when mContent is null, so an update arriving in between has no effect.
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
            this.senderIcon.Reset();
        }
    }
}
