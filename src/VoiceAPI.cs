/*
 * Calls static methods of one Java class through Unity's Android bridge to record audio, hand back
 * the recording as bytes, play byte data and set recorder parameters; the class handle is made
 * once in the constructor and shared by every call.
 */
using UnityEngine;
using System;

public class VoiceAPI
{
    AndroidJavaClass m_pkBTJavaClass = null;

    public VoiceAPI()
    {
        m_pkBTJavaClass = new AndroidJavaClass("speex.obravo.waninspeex.VoiceAPI");
    }

    public void Dispose()
    {
        
    }

    public void startRecord()
    {
        m_pkBTJavaClass.CallStatic("startRecord");
    }

    public byte[] stopRecord()
    {
        byte[] result = null;
        // Any exception during the call or conversion yields null, so callers must check the
        // result.
        try
        {

            AndroidJavaObject obj = m_pkBTJavaClass.CallStatic<AndroidJavaObject>("stopRecord");
            if (obj != null)
            {
                // A wrapper can hold a null Java reference, so the raw pointer is tested before
                // converting the Java array.
                bool b = obj.GetRawObject() != IntPtr.Zero;

                if (b)
                    result = AndroidJNIHelper.ConvertFromJNIArray<byte[]>(obj.GetRawObject());
            
            }
        }
        catch (Exception)
        { result = null; }

        return result;
    }

    public void play(byte[] arbtVoiceData)
    {
        if (null == arbtVoiceData) return;
        m_pkBTJavaClass.CallStatic("play", arbtVoiceData, 0, string.Empty);
    }

    public void setRecorderRule(int minimumFrequency, float adjustmentMagnification)
    {
        m_pkBTJavaClass.CallStatic("setRecorderRule", minimumFrequency, adjustmentMagnification);
    }
}
