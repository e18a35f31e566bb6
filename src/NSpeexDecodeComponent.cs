/*
 * Turns compressed speech bytes into a mono 8000 Hz AudioClip. Decode stores the callback and
 * starts decompression, OnDecompressFinish stores the samples, and the next Update hands the clip
 * to the callback and removes the component.
 */
using UnityEngine;
using System;


public class NSpeexDecodeComponent : MonoBehaviour
{
	private Action<AudioClip> mCreatedClipCallback;
	private bool mWaitForDecompress = false;
    private float[] mAudioData = null;
    private bool mCanceled;

	void Update()
	{
		if(mWaitForDecompress)	return;
		if(!mCanceled)
        {
            // Null or empty samples are reported to the callback as a null clip.
            if (mAudioData == null || mAudioData.Length <= 0)
            {
                mCreatedClipCallback(null);
            }
            else
            {
                AudioClip newAudioClip = AudioClip.Create("playRecordClip", mAudioData.Length, 1, 8000, false);
                newAudioClip.SetData(mAudioData, 0);

                mCreatedClipCallback(newAudioClip);
            }
        }
		// Reached once decompression is no longer pending, whether or not CancelDecode was called,
		// so each component serves a single decode.
		Destroy(this);
	}

	public void Decode(byte[] btArr, Action<AudioClip> onCreatedClipCallback)
	{
        mCreatedClipCallback = onCreatedClipCallback;
		mAudioData = null;
		mWaitForDecompress = true;
        mCanceled = false;
		NSpeexCompression.Decode(btArr, OnDecompressFinish);
	}

    public void CancelDecode()
    {
        mCanceled = true;
    }

	private void OnDecompressFinish(float[] audioData)
	{
		mAudioData = audioData;
		mWaitForDecompress = false;
	}
}
