/*
 * Routes sound downloads from StickerUtils to callers, keyed by file name, through a lazily
 * created singleton. GetDataAsync merges each caller's delegate into one multicast entry per file
 * and starts a download. Progress reports below 1.0 reach every subscriber with null data.
 * Completion removes the entry and then invokes it once with progress 1.0 and the bytes.
 * CancelGetData unsubscribes a single delegate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Utility;

[Obsolete("Deprecated")]
public class CustomSoundMgr
{    
    public delegate void GetDataCallback(float progress, byte[] data);
    /// <summary>
    /// Each value is a multicast delegate, so one entry can serve several callers waiting on the
    /// same file.
    /// </summary>
    Dictionary<string, GetDataCallback> mGetDataCabacks = new Dictionary<string, GetDataCallback>();

    private static CustomSoundMgr m_instance = null;
    public static CustomSoundMgr Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new CustomSoundMgr();
            }
            return m_instance;
        }
    }
    public static void Dispose()
    {
        m_instance = null;
    }

    public void GetDataAsync(string fileName, GetDataCallback callback)
    {
        if (callback != null)
        {
            if (mGetDataCabacks.ContainsKey(fileName))
                mGetDataCabacks[fileName] = mGetDataCabacks[fileName] + callback;
            else
                mGetDataCabacks.Add(fileName, callback);

            StickerUtils.Instance.DownloadSound(fileName, OnFinishDownloading, OnDownloading);
        }
    }

    public void CancelGetData(string fileName, GetDataCallback callback)
    {
        if( mGetDataCabacks.ContainsKey(fileName))
        {
            // Delegate subtraction removes the last matching invocation. When nothing is left the
            // result is null, which the next check uses to drop the key.
            mGetDataCabacks[fileName] = mGetDataCabacks[fileName] - callback;

            if (mGetDataCabacks[fileName] == null)
                mGetDataCabacks.Remove(fileName);
        }
    }

    void OnDownloading(string fileName, float progress)
    {
        if (mGetDataCabacks.ContainsKey(fileName))
        {
            GetDataCallback callback = mGetDataCabacks[fileName];
            if (callback != null && progress < 1.0f)
                callback(progress, null);
        }
    }

    void OnFinishDownloading(int order, string fileName, byte[] data)
    {
        if (mGetDataCabacks.ContainsKey(fileName))
        {
            GetDataCallback callback = mGetDataCabacks[fileName];
            // The entry is removed before it is invoked, so a callback that requests the same file
            // again gets a fresh entry instead of being merged into the one being served.
            mGetDataCabacks.Remove(fileName);

            if (callback != null)
                callback(1.0f, data);
        }
    }
}
