/*
 * Runs a voice-message panel. StartRecord checks for a microphone and the record permission,
 * starts capture through XMain's VoiceAPI, mutes game audio and ticks a timer. Recording stops on
 * click or after 60 seconds, and the returned 16-bit PCM bytes become an 8 kHz mono clip that can
 * be replayed. onClickRecordUploadOK encodes the clip with NSpeexEncoder, uploads it and sends the
 * returned file name through the chat room's voice sender. The panel destroys itself once the
 * upload ends, fails or is declined, and OnDestroy stops capture, restores audio and disposes a
 * pending upload.
 */
using Lobby;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Utility;
using Obravo.UtilityLib.Permission;

[RequireComponent(typeof(AudioSource))]
public class MicroPhoneInput : MonoBehaviour
{
    string[] micArray;
    static float RECORD_TIME;
    public DateTime time = System.DateTime.MinValue;

    //各階段介面
    public AudioSource myAudio;
    public GameObject panelRecord;
    public GameObject panelPlay;
    public GameObject btnRecord;
    public GameObject btnStop;
    public UISlider sliderStop;
    public UILabel lblStop;
    public UILabel lblStop4Replay;
    public UILabel lblPlay;
    public GameObject btnPlay;
    public GameObject btnPause;
    public UISlider sliderPlay;

    //錄音內容
    AudioClip clipRecord;

    //播放中的錄音
    AudioSource playAudio;

    //是否已經關掉聲音
    bool mMuteSound = false;

    void Start()
    {
        //抓取麥克風槽列表和狀態
        micArray = Microphone.devices;

        //單筆按鈕的顯示/隱藏
        panelRecord.SetActive(true);
        panelPlay.SetActive(false);
        btnRecord.SetActive(true);
        btnStop.SetActive(false);
    }

    /// <summary>
    /// Non-null while an upload chain runs; it blocks a second upload and lets OnDestroy cancel the
    /// chain.
    /// </summary>
    IDisposable mUploadTask = null;

    void OnDestroy()
    {
        // Capture, playback and muting are undone before the XMain checks below.
        CancelRecord();

        if (XMain.isDestroy)
            return;
        XMain.instance.microPhoneInput = null;

        if (mUploadTask != null)
        {
            XMain.instance.DestroyLoading();
            mUploadTask.Dispose();
            mUploadTask = null;
        }
    }

    #region 錄音類別

    //停止播放所有音樂
    void MuteAllSound()
    {
        // The flag makes repeated mute or unmute calls no-ops, so each state change reaches
        // SoundPlayer once.
        if (mMuteSound == false)
        {
            mMuteSound = true;
            SoundPlayer.SetMute(SoundPlayer.SoundType.Music, true);
            SoundPlayer.SetMute(SoundPlayer.SoundType.Sound, true);
            SoundPlayer.SetMute(SoundPlayer.SoundType.Voice, true);
        }
    }

    //播放所有音樂
    void UnmuteAllSound()
    {
        if (mMuteSound)
        {
            mMuteSound = false;
            SoundPlayer.SetMute(SoundPlayer.SoundType.Music, false);
            SoundPlayer.SetMute(SoundPlayer.SoundType.Sound, false);
            SoundPlayer.SetMute(SoundPlayer.SoundType.Voice, false);
        }
    }

    //點錄音(錄音控制)
    public void StartRecord()
    {
        //沒有麥克風錄音設備
        if (micArray == null || micArray.Length == 0)
        {
            UIMsgBox.Show("沒有麥克風裝置", null, null, MsgBoxType.MsgBoxType_Ok, 0);
            return;
        }


        if (PermissionUtils.HasPermission(PermissionName.RECORD_AUDIO))
        {
            XMain.instance.VoiceAPI.startRecord();
            time = DateTime.Now;
            //顯示計時器
            m_totalSeconds = 0;
            // A zero delay starts the timer loop; TimeDown then reschedules itself every 0.1 s.
            Invoke("TimeDown", 0);

            //錄音按鈕隱藏，停止按鈕顯示
            btnRecord.SetActive(false);
            btnStop.SetActive(true);
        }
        else
        {
            //否則就提示沒有錄音權限
            UIMsgBox.Show("沒有錄音權限", null, null, MsgBoxType.MsgBoxType_Ok, 0);
            // Without permission the panel is destroyed and the return skips MuteAllSound, so
            // audio is never muted.
            Destroy(gameObject);
            return;
        }
        //停止播放所有音樂
        MuteAllSound();
    }

    //點停止
    void StopRecord()
    {
        //重新啟動所有音樂
        UnmuteAllSound();

        //如果目前有錄音
        byte[] soundData = XMain.instance.VoiceAPI.stopRecord();
        // One sample needs two bytes, so a one-byte result is treated as no recording.
        if (soundData != null && soundData.Length > 1)
        {
            //抓錄音片段
            float[] audioData = PCMBytesToFloats(soundData);

            // Sample count equals the decoded float count at 8000 Hz mono, so 16000 bytes give
            // 8000 samples, a one-second clip.
            clipRecord = AudioClip.Create("playRecordClip", audioData.Length, 1, 8000, false);
            clipRecord.SetData(audioData, 0);
        }
        else
        {
            clipRecord = null;
        }
    }

    //點播放錄音
    public void PlayRecord()
    {
        //無錄音
        if (clipRecord == null)
        {
            Debug.Log("PlayRecord.clipRecord is null");
            return;
        }

        //為了避免重複播放，先移除目前播放
        StopPlaying();
        //開始播放錄音
        playAudio = SoundPlayer.PlaySound(clipRecord, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Voice);

        //0.1s後執行PlayRecordUpdate，同時更新播放時間
        Invoke("PlayRecordUpdate", 0.1f);

        //播放按鈕隱藏，暫停按鈕顯示
        btnPlay.gameObject.SetActive(false);
        btnPause.gameObject.SetActive(true);
    }

    //0.1s後執行PlayRecordUpdate，同時更新播放時間
    void PlayRecordUpdate()
    {
        if (playAudio == null)
        {
            return;
        }

        if (playAudio.isPlaying)
        {
            // The slider shows the played fraction and the label the remaining seconds, e.g. 3.6 s
            // left shows as 04.
            sliderPlay.value = playAudio.time / playAudio.clip.length;
            if (lblStop4Replay != null)
            {
                lblStop4Replay.text = "點擊停止播放(" + (playAudio.clip.length - playAudio.time).ToString("#00") + "\")";
            }
            Invoke("PlayRecordUpdate", 0.1f);
        }
        else
        {
            if (lblStop4Replay != null)
            {
                lblStop4Replay.text = "點擊停止播放";
            }
            btnPlay.gameObject.SetActive(true);
            btnPause.gameObject.SetActive(false);
            sliderPlay.value = 0;
        }
    }

    //停止播放
    public void StopPlaying()
    {
        if (playAudio != null && clipRecord != null)
        {
            if (playAudio.isPlaying)
            {
                //停止播放其他錄音
                if (playAudio.clip == clipRecord)
                {
                    // Only this panel's own clip is stopped; a source playing another clip is left
                    // running.
                    playAudio.Stop();
                }
            }
        }
        sliderPlay.value = 0;
    }

    void TimeDown()
    {
        // Elapsed time comes from the wall clock, so late Invoke ticks do not make the count
        // drift.
        m_totalSeconds = (float)(DateTime.Now - time).TotalSeconds;
        if (m_totalSeconds < 60)
        {
            // The slider spans 60 seconds, e.g. 15 s gives 0.25.
            sliderStop.value = m_totalSeconds / 60;
            lblStop.text = "錄音中(" + m_totalSeconds.ToString("#00") + "\")點擊可結束錄音";
            Invoke("TimeDown", 0.1f);
        }
        else if (m_totalSeconds >= 60)
        {
            // At 60 seconds the recording ends exactly as if stop were clicked.
            onRecordStop(null);
        }
    }

    //點錄音結束
    public void onRecordStop(GameObject go)
    {
        // The timer is cancelled first so no later tick overwrites lblStop or calls this method
        // again.
        CancelInvoke("TimeDown");
        //停錄音
        StopRecord();

        //顯示播放/取消
        panelPlay.SetActive(true);
        panelRecord.SetActive(false);
        lblStop.text = Utility.RentetiaUtility.GetSystemMsg(30040);
        if (clipRecord != null)
        {
            // The clip length in seconds is formatted with two digits, e.g. 7.2 s as 07.
            lblPlay.text = string.Format(Utility.RentetiaUtility.GetSystemMsg(30041), clipRecord.length.ToString("#00"));
        }
        else
        {
            lblPlay.text = RentetiaUtility.GetSystemMsg(30042);
        }
    }

    public void onRecordCancel(GameObject go)
    {
        //停錄音和相關計時器
        CancelRecord();
    }

    //停錄音和相關計時器
    void CancelRecord()
    {
        //結束計時器
        CancelInvoke("TimeDown");
        //結束錄音
        XMain.instance.VoiceAPI.stopRecord();

        //停止播放
        StopPlaying();

        //重新啟動所有音樂
        UnmuteAllSound();
    }


    //點完成錄音
    public void onClickRecordUploadOK(GameObject go)
    {
        // Ignores clicks while an upload is already running.
        if (mUploadTask != null)
            return;

        if (clipRecord == null)
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21202), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            Destroy(gameObject);
            return;
        }

        XMain.instance.ShowLoading();


        // Encode emits the encoded bytes once, SelectMany uploads them, and the result's fileName
        // is sent if the chat target is available. Errors thrown while sending are caught and
        // shown as message 50024 so the chain still completes, while encode or upload errors show
        // their message, clear the loading screen and destroy the panel.
        mUploadTask = Encode(clipRecord)
            .SelectMany(x => StickerUtils.UploadVoice(BasicInfo.playerName, x))
            .Subscribe(x =>
            {
                try
                {
                    var sender = ChatRoom.GetMessageSender<CustomVoiceMessageSender>();
                    if (sender.IsTargetAvailable())
                        sender.SendCustomSticker(x.fileName);
                    else
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(50024), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                }
                catch (Exception)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(50024),
                        null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                }
            }, e =>
            {
                UIMsgBox.Show(e.Message, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                XMain.instance.DestroyLoading();
                mUploadTask = null;
                Destroy(gameObject);
            }, () => RemoveLoading());


    }

    void RemoveLoading()
    {
        // While XMain is being destroyed, the loading screen and task are left as they are.
        if (XMain.isDestroy)
            return;

        XMain.instance.DestroyLoading();
        mUploadTask = null;
        Destroy(gameObject);
    }

    //點選取消上傳
    public void onClickCancel()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// 把 音訊轉換成 byte[]
    /// clip 要轉換的資料
    /// </summary>
    static IObservable<byte[]> Encode(AudioClip clip)
    {
        // FromCoroutine passes a token that is cancelled when the subscription is disposed, which
        // the encoding loop checks every frame.
        return Observable.FromCoroutine<byte[]>(
            (observer, cancellationToken) => Encode(clip, observer, cancellationToken)
            );
    }

    static IEnumerator Encode(AudioClip clip, IObserver<byte[]> observer, CancellationToken cancellationToken)
    {
        // The clip was created with one channel, so samples is also the number of floats to read.
        var floatArray = new float[clip.samples];
        clip.GetData(floatArray, 0);

        if (floatArray == null || floatArray.Length == 0)
        {
            string GetData_null = RentetiaUtility.GetSystemMsg(50053);
            observer.OnError(new Exception(GetData_null));
        }
        else
        {
            var speexEncoder = new NSpeexEncoder(floatArray);
            // Polls the encoder once per frame until it reports IsDone.
            while (!speexEncoder.IsDone)
            {
                if (cancellationToken.IsCancellationRequested)
                    break;
                yield return null;
            }

            // A cancelled run ends silently, with neither a value, completion nor error.
            if (!cancellationToken.IsCancellationRequested)
            {
                var speexData = speexEncoder.EncodedData;
                if (speexData != null)
                {
                    observer.OnNext(speexData);
                    observer.OnCompleted();
                }
                else
                {
                    //"編碼失敗"
                    string GetData_null = RentetiaUtility.GetSystemMsg(50053);
                    observer.OnError(new Exception(GetData_null));
                }
            }
        }
    }

    /// <summary>
    /// Seconds elapsed since recording started, refreshed by TimeDown.
    /// </summary>
    public float m_totalSeconds = 0;    //秒數
    float[] PCMBytesToFloats(byte[] bytes)
    {
        if (bytes == null || bytes.Length < 2)
            return new float[0];
        float maxData = 0.0f;
        // Two bytes make one sample; an odd trailing byte is ignored by the loop condition.
        float[] decodedFloats = new float[bytes.Length / 2];
        for (int i = 0; i + 1 < bytes.Length; i += 2)
        {
            // Reads two bytes in the platform's byte order as a signed 16-bit sample.
            short data = BitConverter.ToInt16(bytes, i);
            float value = data / 32768.0f; // [-1..1]
            decodedFloats[i / 2] = value;
            if (maxData < Math.Abs(value))
                maxData = Math.Abs(value);
        }
        // Normalises so the loudest sample reaches 1 - 68/32768, about 0.998; a peak of 0.5 is
        // scaled by about 1.996.
        for (int i = 0; maxData > 0 && i < decodedFloats.Length; i++)
        {
            // If every sample is zero, maxData stays 0 and the scaling is skipped.
            decodedFloats[i] = decodedFloats[i] * ((1.0f - 68 / 32768.0f) / maxData);
        }
        return decodedFloats;
    }

    #endregion 錄音類別
}
