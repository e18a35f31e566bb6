/*
 * Represents one chat entry that carries a custom voice clip. The nested builder pulls the clip's
 * file name and colon color out of a chat packet, and the message then loads, plays and tracks
 * that clip. Play works as a small state machine over the resource: the first call starts loading,
 * the resource's loaded event calls Play again, and that call starts the audio plus a per-frame
 * progress stream that ends by setting Ready. Status and PlayProgress are reactive so UI items can
 * follow them. Dispose waits for playback to end before releasing the resource, and after that
 * Play and Stop do nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Utility;
using UniRx;

namespace Lobby
{
    public class CustomVoiceMessage : BaseMessage
    {
        /// <summary>
        /// GetUIElementType picks among these three item types by UI style and sender.
        /// </summary>
        private static Type UIElementTypeOfOther = typeof(CustomVoiceMessageItem);
        private static Type UIElementTypeOfSelf = typeof(SelfCustomVoiceMessageItem);
        private static Type OldUIElementType = typeof(OldCustomVoiceMessageItem);

        public class Builder : BaseMessage.Builder
        {
            public Builder() : base() { }

            /// <summary>
            /// Builds at most one message per packet: a null packet still yields a message with an
            /// empty file name, which Play turns into Failed, while a packet without any custom
            /// sound unit yields null.
            /// </summary>
            protected override BaseMessage Get(ChatPacket arg)
            {
                var packet = arg;
                CustomVoiceMessage msg = null;
                if (packet == null)
                {
                    msg = new CustomVoiceMessage(string.Empty);
                    return msg;
                }

                Color colonColor = Color.white;
                var chatUnits = packet.ChatUnits;
                // For units ["Bob", ":", sound "a.ogg"], the ":" word sets the colon color and the
                // sound unit creates the message for "a.ogg"; if several colons appear, the last
                // one's color wins.
                for (int i = 0, imax = chatUnits.Count; i < imax; ++i)
                {
                    var word = chatUnits[i] as ChatUnitWords;
                    if (word != null && string.Equals(word.contentStr, ":", System.StringComparison.Ordinal))
                    {
                        colonColor = word.color;
                        continue;
                    }
                    var customSound = chatUnits[i] as ChatUnitCustomSound;
                    // Only the first custom sound unit is used; later ones are skipped by the null
                    // check on msg.
                    if (customSound != null && msg == null)
                    {
                        msg = new CustomVoiceMessage(customSound.contentStr);
                        continue;
                    }
                }
                if (msg != null)
                {
                    msg.ColonColor = colonColor;
                }
                return msg;
            }
        }

        public enum VoiceStatus
        {
            None,
            Loading,
            Failed,
            Ready,
            Playing,
        }

        private UniRx.ReactiveProperty<VoiceStatus> mStatus;
        private UniRx.ReactiveProperty<float> mPlayProgress;
        private readonly string mFileName;
        /// <summary>
        /// The audio source returned by SoundPlayer; before each use it is compared against this
        /// message's clip, because it may hold a different clip.
        /// </summary>
        private AudioSource mAudio;
        private CustomVoiceResource mResource;

        /// <summary>
        /// Non-null while a progress stream is running, which keeps Play from starting a second
        /// one; Dispose(true) disposes whichever of the two subscriptions is still held.
        /// </summary>
        IDisposable mUpdateProgress;
        IDisposable mWaitToDispose;

        public CustomVoiceMessage(string fileName)
        {
            mFileName = fileName;
            mStatus = new UniRx.ReactiveProperty<VoiceStatus>();
            mPlayProgress = new ReactiveProperty<float>();
            mResource = new CustomVoiceResource(mFileName);
            // When loading finishes, Play runs again, so the single Play call that started the
            // load also ends up starting playback.
            mResource.OnResourceLoaded += (x => { Play(); });
            mStatus.Value = VoiceStatus.None;
            mPlayProgress.Value = 0f;
        }

        public UniRx.IReactiveProperty<VoiceStatus> Status { get { return mStatus; } }

        public UniRx.IReadOnlyReactiveProperty<float> PlayProgress { get { return mPlayProgress; } }

        /// <summary>
        /// Reports 0 until the clip is loaded, and again after the resource is disposed.
        /// </summary>
        public float AudioLength { get { if (mResource == null || mResource.IsDisposed || mResource.Clip == null) { return 0f; } return mResource.Clip.length; } }

        public string FileName { get { return mFileName; } }

        public Color ColonColor { get; private set; }

        /// <summary>
        /// True only when the resource is live and loaded, the audio source still holds its clip,
        /// and that source is playing.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                if (mResource == null) { return false; }
                if (mResource.IsDisposed) { return false; }
                if (!mResource.IsLoaded) { return false; }
                if (mAudio == null) { return false; }
                if (mAudio.clip != mResource.Clip) { return false; }
                if (!mAudio.isPlaying) { return false; }
                return true;
            }
        }

        public void Play()
        {
            if (mDisposed)
            {
                return;
            }
            if (string.IsNullOrEmpty(mFileName))
            {
                mStatus.Value = VoiceStatus.Failed;
                return;
            }
            // Not loaded and not loading: start the load and return; playback continues from the
            // loaded event.
            if (!mResource.IsLoaded && !mResource.IsLoading)
            {
                mResource.Load();
                mStatus.Value = VoiceStatus.Loading;
                return;
            }
            if (mResource.IsLoading)
            {
                mStatus.Value = VoiceStatus.Loading;
                return;
            }
            // 下面只会是 resource.IsLoaded == true
            // 检测错误
            if (string.IsNullOrEmpty(mResource.Error) && mResource.Clip != null)
            {
                // 播放
                if (mAudio == null || mAudio.clip != mResource.Clip)
                {
                    // A new source is prepared when none exists or the old one now holds another
                    // clip; otherwise the same source is resumed if it has stopped.
                    mAudio = SoundPlayer.Prepare().SetClip(mResource.Clip).SetType(SoundPlayer.SoundType.Voice).Play();
                }
                else if (mAudio.clip == mResource.Clip)
                {
                    if (!mAudio.isPlaying)
                    {
                        mAudio.Play();
                    }
                }
                mStatus.Value = VoiceStatus.Playing;
                // 同步进度
                if (mUpdateProgress == null)
                {
                    // Each frame pushes the playback fraction into PlayProgress; on normal
                    // completion the subscription clears itself, sets progress to 1 and returns
                    // Status to Ready.
                    mUpdateProgress = UpdateProgress().Subscribe(x => { mPlayProgress.Value = x; }, () => { mUpdateProgress = null; mPlayProgress.Value = 1f; mStatus.Value = VoiceStatus.Ready; });
                }
            }
            else
            {
                // A loaded resource that reports an error or has no clip ends in Failed.
                mStatus.Value = VoiceStatus.Failed;
            }
        }

        /// <summary>
        /// Does nothing, and leaves Status as it was, unless the resource is loaded and has a clip.
        /// </summary>
        public void Stop()
        {
            if (mDisposed)
            {
                return;
            }
            if (mResource.IsLoaded)
            {
                if (mResource.Clip != null)
                {
                    if (mAudio != null)
                    {
                        if (mAudio.clip == mResource.Clip)
                        {
                            mAudio.Stop();
                        }
                    }
                    // Disposing the subscription cancels the coroutine, which then emits neither
                    // the final 1 nor completion, so Ready has to be set here.
                    if (mUpdateProgress != null)
                    {
                        mUpdateProgress.Dispose();
                        mUpdateProgress = null;
                    }
                    mStatus.Value = VoiceStatus.Ready;
                }
            }
        }

        IObservable<float> UpdateProgress()
        {
            return Observable.FromCoroutine<float>((observer, cancellationToken) => UpdateProgress(observer, cancellationToken));
        }

        IEnumerator UpdateProgress(IObserver<float> observer, CancellationToken cancellationToken)
        {
            // If the audio is not actually playing, the stream ends with an error instead of
            // completing.
            if (mAudio == null || !mAudio.isPlaying || mResource.Clip == null)
            {
                observer.OnError(new Exception(RentetiaUtility.GetSystemMsg(346)));
                yield break;
            }
            while (mAudio.isPlaying && !cancellationToken.IsCancellationRequested)
            {
                // Fraction of the clip played, for example 1.5 s into a 3 s clip gives 0.5.
                observer.OnNext(mAudio.time / mResource.Clip.length);
                yield return null;
            }
            // A cancelled stream ends silently, leaving progress and status to the canceller.
            if (cancellationToken.IsCancellationRequested)
            {
                // NOTHING
            }
            else
            {
                observer.OnNext(1f);
                observer.OnCompleted();
            }
        }

        /// <summary>
        /// The old style ignores who sent the message; the newer style picks separate item types
        /// for own and others' messages.
        /// </summary>
        public override Type GetUIElementType()
        {
            if (mUIStyle == UIStyle.Old)
            {
                return OldUIElementType;
            }
            return mIsSentBySelf ? UIElementTypeOfSelf : UIElementTypeOfOther;
        }

        public override string BriefContent
        {
            get
            {
                return "玩家語音";
            }
        }

        /// <summary>
        /// While audio is playing, disposal is deferred: a wait is started and this call returns
        /// without releasing anything.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ChatRoom.DebugLog("Dispose custom voice message.");
            if (!mDisposed)
            {
                if (IsPlaying)
                {
                    // Repeated Dispose calls during the wait reuse the pending wait rather than
                    // starting another.
                    if (mWaitToDispose == null)
                    {
                        ChatRoom.DebugLog("Wait audio stop.");
                        // Once playback stops, Dispose(true) runs again and, with IsPlaying now
                        // false, takes the release path.
                        mWaitToDispose = WaitStop().Subscribe(x => { Dispose(true); });
                    }
                    return;
                }

                ChatRoom.DebugLog("Dispose custom voice really.");
                base.Dispose(disposing);
                if (disposing)
                {
                    if (mResource != null)
                    {
                        // The resource is disposed only if it finished loading.
                        if (mResource.IsLoaded)
                        {
                            mResource.Dispose();
                        }
                    }
                    if (mUpdateProgress != null)
                    {
                        mUpdateProgress.Dispose();
                        mUpdateProgress = null;
                    }
                    if (mWaitToDispose != null)
                    {
                        mWaitToDispose.Dispose();
                        mWaitToDispose = null;
                    }
                }
                mStatus.Value = VoiceStatus.None;
                // Set last, so any later Play, Stop or Dispose call returns at once.
                mDisposed = true;
            }
        }

        IObservable<Unit> WaitStop()
        {
            return Observable.FromCoroutine<Unit>((observer) => WaitStop(observer));
        }

        /// <summary>
        /// Polls IsPlaying once per frame and emits a single value when it turns false.
        /// </summary>
        IEnumerator WaitStop(IObserver<Unit> observer)
        {
            while (IsPlaying)
            {
                yield return null;
            }
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }
    }
}
