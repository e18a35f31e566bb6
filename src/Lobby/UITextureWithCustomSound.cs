/*
 * Runs a voice-message widget through a small state machine: None, then Created in Start, then
 * Downloading when PlaySound has a file name, then Prepared once the decoder returns a clip, then
 * Playing. Playing falls back to Prepared when playback ends or StopSound runs, and a failed
 * download or decode returns to Created. SetStatus is the one place that records the state and
 * reconfigures the sprites, countdown label, animations and progress bar for it. A PlaySound
 * before Start is remembered and replayed in Start. While playing, a repeating 0.1 s invoke drives
 * the countdown and progress bar.
 */
using UnityEngine;
using System;

namespace Lobby
{
    /// <summary>
    /// Deprecated
    /// </summary>
    [System.Obsolete("Deprecated")]
    public class UITextureWithCustomSound : MonoBehaviour
    {
        /// <summary>
        /// Declared in lifecycle order. SetStatus has no case for None, so None never changes the
        /// visuals.
        /// </summary>
        enum Status
        {
            None,
            Created,
            Downloading,
            Prepared,
            Playing,
        }

        public UISprite spStatus;
        public UILabel lblCountDown;
        public UISlider audioProgressBar;
        public UISpriteAnimation saPlayAnimation;
        public UISpriteAnimation saLoadingAnimation;
        public UISprite spBG;
        public UIButton btnSendGift;

        /// <summary>
        /// Stays None until Start runs. PlaySound, StopSound and the fileName setter all branch on
        /// this value.
        /// </summary>
        Status mStatus = Status.None;

        /// <summary>
        /// This is the source returned by SoundPlayer. It is compared against mClip so that a
        /// source which now holds a different clip is left alone.
        /// </summary>
        AudioSource mAudio;
        AudioClip mClip;
        UIWidget mContainer;
        /// <summary>
        /// Kept only while a decode is pending, so that StopSound and OnDestroy can cancel it.
        /// </summary>
        NSpeexDecodeComponent mAudioDecoder;
        bool mAlreadyPlayed = false;
        /// <summary>
        /// Set by PlaySound before Start and cleared by StopSound before Start. Start reads it
        /// once.
        /// </summary>
        bool mShouldPlayOnStart = false;
        string mFileName = string.Empty;
        string mSpeakerName = string.Empty;

        public string speakerName
        {
            get { return mSpeakerName; }
            set { mSpeakerName = value; }
        }

        public string fileName
        {
            get
            {
                return mFileName;
            }
            // The name may change only before the download starts. That way CancelGetData later
            // uses the same name that GetDataAsync was given. After a failure the state is Created
            // again, so a new name can be set.
            set
            {
                if (mStatus == Status.None || mStatus == Status.Created)
                {
                    mFileName = value;
                }
                else
                {
                    throw new System.InvalidOperationException("Cant set fileName after download file.");
                }
            }
        }

        public bool AlreadyPlayed
        {
            get
            {
                return mAlreadyPlayed;
            }
        }

        public bool IsPlaying
        {
            get { return mStatus == Status.Playing; }
        }
        public void EnableGiftBtn(bool enabled)
        {
            if(btnSendGift != null)
            {
                btnSendGift.gameObject.SetActive(enabled);
            }
        }

        /// <summary>
        /// Without a UIWidget on this object, the getter reads 1 and the setter does nothing.
        /// </summary>
        public float Alpha
        {
            get { return mContainer == null ? 1f : mContainer.alpha; }
            set { if (mContainer != null) mContainer.alpha = value; }
        }

        void Awake()
        {
            mContainer = this.GetComponent<UIWidget>();
        }

        /// <summary>
        /// Moves to Created first, because PlaySound only starts a download from Created.
        /// </summary>
        void Start()
        {
            if (mStatus == Status.None)
            {
                SetStatus(Status.Created);

                if (mShouldPlayOnStart)
                {
                    PlaySound();
                }
            }
        }

        /// <summary>
        /// Disabling the widget ends playback (back to Prepared) or aborts a download (back to
        /// Created).
        /// </summary>
        void OnDisable()
        {
            StopSound();
        }

        /// <summary>
        /// Cancels any pending decode and the download callback. It then stops the source only if
        /// it still holds this clip, and destroys the clip last so it is not destroyed while still
        /// playing.
        /// </summary>
        void OnDestroy()
        {
            if (mAudioDecoder != null)
            {
                mAudioDecoder.CancelDecode();
                mAudioDecoder = null;
            }

            // Called in every state, with the current file name and the same callback that
            // GetDataAsync received.
            CustomSoundMgr.Instance.CancelGetData(mFileName, OnDownloading);

            if (mAudio != null)
            {
                if (mClip != null)
                {
                    // The source may since have been given another clip, which must not be stopped
                    // here.
                    if (mAudio.clip == mClip)
                    {
                        if (mAudio.isPlaying)
                        {
                            mAudio.Stop();
                        }

                        mAudio = null;
                    }
                }
            }

            if (mClip != null)
            {
                Destroy(mClip);
                mClip = null;
            }
        }

        /// <summary>
        /// Toggles playback: Playing stops, and every other state goes through PlaySound, which
        /// does nothing while Downloading.
        /// </summary>
        void OnClick()
        {
            if (mStatus == Status.Playing)
            {
                StopSound();
            }
            else
            {
                PlaySound();
            }
        }

        /// <summary>
        /// None defers playback to Start, Created starts the download, and Prepared plays.
        /// Downloading and Playing ignore the call.
        /// </summary>
        public void PlaySound()
        {
            if (mStatus == Status.None)
            {
                mShouldPlayOnStart = true;
            }
            else if (mStatus == Status.Created)
            {
                // With an empty file name the widget stays in Created and no request is made.
                if (string.IsNullOrEmpty(mFileName) == false)
                {
                    CustomSoundMgr.Instance.GetDataAsync(mFileName, OnDownloading);
                    SetStatus(Status.Downloading);
                }
            }
            else if (mStatus == Status.Prepared)
            {
                // Plays the clip as a Voice-type sound. The returned source is kept for progress
                // polling and for Stop.
                mAudio = SoundPlayer.Prepare()
                        .SetClip(mClip)
                        .SetType(SoundPlayer.SoundType.Voice)
                        .Play();
                mAlreadyPlayed = true;
                SetStatus(Status.Playing);

                // Polls every 0.1 s, with the first poll 0.1 s after playback starts.
                InvokeRepeating("UpdatePlayingProgress", 0.1f, 0.1f);
            }
        }

        /// <summary>
        /// Progress values below 1 are ignored, for example 0.5. On completion, null data counts as
        /// a failure and resets to Created. Otherwise the decoder is added to the XMain object and
        /// calls OnCreatedClip when done.
        /// </summary>
        private void OnDownloading(float progress, byte[] data)
        {
            if (progress >= 1f)
            {
                if (data != null)
                {
                    mAudioDecoder = XMain.instance.gameObject.AddComponent<NSpeexDecodeComponent>();
                    mAudioDecoder.Decode(data, OnCreatedClip);
                }
                else
                {
                    SetStatus(Status.Created);
                }
            }
        }

        /// <summary>
        /// Clears the decoder reference first, since the decode is over and there is nothing left
        /// to cancel. On success it moves to Prepared and calls PlaySound at once, so a single
        /// click carries the widget through download, decode and playback.
        /// </summary>
        private void OnCreatedClip(AudioClip clip)
        {
            mAudioDecoder = null;

            if (clip != null)
            {
                mClip = clip;

                SetStatus(Status.Prepared);

                PlaySound();
            }
            else
            {
                SetStatus(Status.Created);
            }
        }

        /// <summary>
        /// Every case sets the progress bar back to 0 and full alpha. The cases differ in which of
        /// the loading animation, countdown and play animation are visible.
        /// </summary>
        private void SetStatus(Status status)
        {
            Debug.Log("SetStatus: " + status);
            mStatus = status;

            switch (status)
            {
                    case Status.Created:
                    {
                        if (spStatus != null)
                        {
                            spStatus.spriteName = "btn_play_chat";
                        }

                        if (spBG != null)
                        {
                            spBG.spriteName = "BgSound";
                        }

                        if (saLoadingAnimation != null)
                        {
                            saLoadingAnimation.gameObject.SetActive(false);
                        }

                        if (lblCountDown != null)
                        {
                            lblCountDown.gameObject.SetActive(false);
                        }

                        if (saPlayAnimation != null)
                        {
                            saPlayAnimation.gameObject.SetActive(true);
                            saPlayAnimation.enabled = false;
                            UISprite sprite = saPlayAnimation.GetComponent<UISprite>();
                            if (sprite != null)
                            {
                                sprite.spriteName = "sound1";
                            }
                        }

                        if (audioProgressBar != null)
                        {
                            audioProgressBar.alpha = 1f;
                            audioProgressBar.value = 0;
                        }
                    }
                    break;

                    case Status.Downloading:
                    {
                        if (spStatus != null)
                        {
                            spStatus.spriteName = "btn_play_chat2";
                        }
                        if (spBG != null)
                        {
                            spBG.spriteName = "BgSound";
                        }
                        if (saLoadingAnimation != null)
                        {
                            saLoadingAnimation.gameObject.SetActive(true);
                        }
                        if (lblCountDown != null)
                        {
                            lblCountDown.gameObject.SetActive(false);
                        }
                        if (saPlayAnimation != null)
                        {
                            saPlayAnimation.gameObject.SetActive(false);
                        }

                        if (audioProgressBar != null)
                        {
                            audioProgressBar.alpha = 1f;
                            audioProgressBar.value = 0;
                        }
                    }
                    break;

                    case Status.Prepared:
                    {
                        
                        if (spStatus != null)
                        {
                            spStatus.spriteName = "btn_play_chat";
                        }

                        if (spBG != null)
                        {
                            spBG.spriteName = "BgSound";
                        }
                     
                        if (saLoadingAnimation != null)
                        {
                            saLoadingAnimation.gameObject.SetActive(false);
                        }

                        if (lblCountDown != null)
                        {
                            lblCountDown.gameObject.SetActive(true);
                            if (mClip != null)
                            {
                                // "#00" rounds to at least two digits and is followed by a
                                // double-quote mark. For example, a 7.4 s clip shows 07", and 12.6
                                // s shows 13".
                                lblCountDown.text = mClip.length.ToString("#00") + "\"";
                            }
                        }

                        if (saPlayAnimation != null)
                        {
                            Debug.Log("saPlayAnimation !=null");
                            saPlayAnimation.gameObject.SetActive(true);
                            saPlayAnimation.enabled = false;
                            UISprite sprite = saPlayAnimation.GetComponent<UISprite>();
                            if (sprite != null)
                            {
                                sprite.spriteName = "sound1";
                            }
                        }

                        if (audioProgressBar != null)
                        {
                            audioProgressBar.alpha = 1f;
                            audioProgressBar.value = 0;
                        }
                        Debug.Log("Status.Prepared Finished");
                    }
                    break;

                    case Status.Playing:
                    {
                        if (spStatus != null)
                        {
                            spStatus.spriteName = "btn_stop_chat";
                        }
                        if (spBG != null)
                        {
                            spBG.spriteName = "BgSound_play";
                        }
                        if (saLoadingAnimation != null)
                        {
                            saLoadingAnimation.gameObject.SetActive(false);
                        }
                        if (lblCountDown != null)
                        {
                            lblCountDown.gameObject.SetActive(true);
                            if (mClip != null)
                            {
                                lblCountDown.text = mClip.length.ToString("#00") + "\"";
                            }
                        }
                        if (saPlayAnimation != null)
                        {
                            saPlayAnimation.gameObject.SetActive(true);
                            // Only Playing runs the play animation. Created and Prepared disable
                            // it and reset its sprite.
                            saPlayAnimation.enabled = true;
                        }

                        if (audioProgressBar != null)
                        {
                            audioProgressBar.alpha = 1f;
                            audioProgressBar.value = 0;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Playback counts as finished when the source has stopped or no longer holds this clip.
        /// Either way the poll is cancelled and the state goes back to Prepared.
        /// </summary>
        void UpdatePlayingProgress()
        {
            if (mAudio != null && mAudio.clip == mClip)
            {
                if (mAudio.isPlaying == false)
                {
                    mAudio = null;

                    CancelInvoke("UpdatePlayingProgress");

                    SetStatus(Status.Prepared);
                }
                else
                {
                    // For a 10 s clip at time 3.2, timeLeft is 6.8, shown as 07", and the bar is
                    // 0.32.
                    float timeLeft = mClip.length - mAudio.time;
                    lblCountDown.text = timeLeft.ToString("#00") + "\"";
                    audioProgressBar.value = mAudio.time / mClip.length;
                }
            }
            else
            {
                mAudio = null;
                CancelInvoke("UpdatePlayingProgress");

                SetStatus(Status.Prepared);
            }
        }

        /// <summary>
        /// None cancels a deferred play, Playing stops the clip, and Downloading aborts the fetch.
        /// Created and Prepared are left unchanged.
        /// </summary>
        public void StopSound()
        {
            if (mStatus == Status.None)
            {
                mShouldPlayOnStart = false;
            }
            else if (mStatus == Status.Playing)
            {
                if (mAudio != null)
                {
                    if (mAudio.clip == mClip)
                    {
                        mAudio.Stop();
                    }
                }
                mAudio = null;

                CancelInvoke("UpdatePlayingProgress");

                SetStatus(Status.Prepared);
            }
            else if (mStatus == Status.Downloading)
            {
                // Either the download or the decode may be pending while Downloading, so both are
                // cancelled.
                CustomSoundMgr.Instance.CancelGetData(mFileName, OnDownloading);

                if (mAudioDecoder != null)
                {
                    mAudioDecoder.CancelDecode();
                    mAudioDecoder = null;
                }

                SetStatus(Status.Created);
            }
        }

        public void onClickSendGift()
        {
            CardUsePage.Show(speakerName);
        }
    }
}
