/*
 * Downloads a voice clip by file name, decodes its bytes into a Unity AudioClip and reports the
 * result through OnResourceLoaded. Load chains StickerUtils.DownloadVoice, a filter for the
 * finished download and a coroutine-backed decode. The subscription handle in mLoadTask also
 * serves as the loading flag. Success and failure both end with IsLoaded set and the event raised,
 * so listeners tell them apart by Clip and Error. Dispose cancels a pending load and destroys the
 * clip, and after that Load does nothing.
 */
using System;
using UniRx;
using UnityEngine;
using System.IO;
using System.Collections;

namespace Lobby
{
    public class CustomVoiceResource : IDisposable
    {
        public event Action<CustomVoiceResource> OnResourceLoaded;

        string mFileName;
        string mError;
        bool mIsLoaded;
        AudioClip mClip;
        IDisposable mLoadTask;
        bool mDisposed;

        public CustomVoiceResource(string fileName)
        {
            mFileName = fileName;
        }

        public bool IsLoading
        {
            get { return mLoadTask != null; }
        }

        public bool IsLoaded
        {
            get { return mIsLoaded; }
        }

        public bool IsDisposed
        {
            get { return mDisposed; }
        }

        public AudioClip Clip
        {
            get { return mClip; }
        }

        public string Error
        {
            get { return mError; }
        }

        public void Load()
        {
            // These guards make repeated calls harmless: a running load, a finished load (even a
            // failed one) or a disposed resource all return without starting another download.
            if (mLoadTask != null)
            {
                return;
            }

            if (mIsLoaded)
            {
                return;
            }

            if (mDisposed)
            {
                return;
            }

            // Only progress reports at 1 or above pass the filter, so decoding starts only from a
            // report marked complete and never from partial bytes.
            mLoadTask = StickerUtils.DownloadVoice(mFileName)
                .Where(x => x.progress >= 1f)
                .SelectMany(x => Decode(x.fileName, x.voiceBytes))
                .Subscribe(x =>
                {
                    // OnNext only stores the clip; the loaded flag and the event wait for
                    // completion, so listeners find Clip and Error already set.
                    mClip = x;
                    mError = string.Empty;
                }, e =>
                {
                    // A failed download or decode still counts as loaded, with Clip null and Error
                    // holding the message, so Load will not retry it.
                    mClip = null;
                    mError = e.Message;
                    mIsLoaded = true;
                    mLoadTask = null;
                    if (OnResourceLoaded != null)
                    {
                        OnResourceLoaded(this);
                    }
                }, () =>
                {
                    mIsLoaded = true;
                    mLoadTask = null;
                    if (OnResourceLoaded != null)
                    {
                        OnResourceLoaded(this);
                    }
                });
        }

        private static IObservable<AudioClip> Decode(string clipName, byte[] data)
        {
            return Observable.FromCoroutine<AudioClip>((observer, cancellationToken) => Decode(clipName, data, observer, cancellationToken));
        }

        /// <summary>
        /// Runs as a coroutine: null or empty input fails at once with a system message looked up
        /// by id; otherwise it polls the decoder each frame until the decoder finishes or the
        /// subscription is cancelled.
        /// </summary>
        private static IEnumerator Decode(string clipName, byte[] data, IObserver<AudioClip> observer, CancellationToken cancellationToken)
        {
            if (data == null || data.Length == 0)
            {
                string msg = Utility.RentetiaUtility.GetSystemMsg(50053);
                observer.OnError(new Exception(msg));
                yield break;
            }

            NSpeexDecoder decoder = new NSpeexDecoder(data);
            while (!decoder.IsDone && !cancellationToken.IsCancellationRequested) yield return null;

            if (cancellationToken.IsCancellationRequested)
            {
            }
            else if (decoder.DecodedData == null)
            {
                string errMsg = Utility.RentetiaUtility.GetSystemMsg(50053);
                observer.OnError(new Exception(errMsg));
            }
            else
            {
                // Decoded samples become a mono, 8000 Hz, non-streamed clip whose length is the
                // sample count; for example, 16000 samples give a two-second clip.
                var clip = AudioClip.Create(clipName, decoder.DecodedData.Length, 1, 8000, false);
                clip.SetData(decoder.DecodedData, 0);
                observer.OnNext(clip);
                observer.OnCompleted();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!mDisposed)
            {
                if (disposing)
                {
                    if (mLoadTask != null)
                    {
                        mLoadTask.Dispose();
                        mLoadTask = null;
                    }

                    if (mClip != null)
                    {
                        UnityEngine.Object.Destroy(mClip);
                        mClip = null;
                    }
                }

                mDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
