/*
 * Wrap the callback-based NSpeexCompression encode and decode calls as Unity yield instructions,
 * so a coroutine can wait on them or poll IsDone. Each constructor starts the work immediately,
 * and the callback stores the result and clears the waiting flag. The lock guards both fields
 * between the callback and the property readers.
 */
using UnityEngine;

namespace Lobby
{
    public class NSpeexEncoder : CustomYieldInstruction
    {
        bool mKeepWaiting;
        byte[] mEncodedData;
        object mLock = new object();

        public NSpeexEncoder(float[] source)
        {
            mKeepWaiting = true;
            mEncodedData = null;
            NSpeexCompression.Encode(source, HandleOnDataEncoded);
        }

        public override bool keepWaiting
        {
            get { lock (mLock) { return mKeepWaiting; } }
        }

        public bool IsDone
        {
            get { lock (mLock) { return !mKeepWaiting; } }
        }

        public byte[] EncodedData
        {
            get { lock (mLock) { return mEncodedData; } }
        }

        /// <summary>
        /// A null or empty result still ends the wait but leaves EncodedData null, which is how
        /// callers detect failure.
        /// </summary>
        private void HandleOnDataEncoded(byte[] result)
        {
            lock (mLock)
            {
                if (result != null && result.Length > 0)
                {
                    mEncodedData = result;
                }

                mKeepWaiting = false;
            }
        }
    }

    public class NSpeexDecoder : CustomYieldInstruction
    {
        bool mKeepWaiting;
        float[] mDecodedData;
        object mLock = new object();

        public NSpeexDecoder(byte[] source)
        {
            mKeepWaiting = true;
            mDecodedData = null;
            NSpeexCompression.Decode(source, HandleOnDataDecoded);
        }

        public override bool keepWaiting
        {
            get { lock (mLock) { return mKeepWaiting; } }
        }

        public bool IsDone
        {
            get { lock (mLock) { return !mKeepWaiting; } }
        }

        public float[] DecodedData
        {
            get { lock (mLock) { return mDecodedData; } }
        }

        /// <summary>
        /// Same rule as the encoder: finished with null DecodedData means failure, and
        /// CustomVoiceResource turns that into an error.
        /// </summary>
        private void HandleOnDataDecoded(float[] result)
        {
            lock (mLock)
            {
                if (result != null && result.Length > 0)
                {
                    mDecodedData = result;
                }

                mKeepWaiting = false;
            }
        }
    }
}
