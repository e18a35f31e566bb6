/*
 * Moves custom sticker images and voice clips between the game client and web endpoints, in two
 * styles. The static methods wrap coroutines as UniRx observables through
 * Observable.FromCoroutine. Each one builds a request, waits on a WWW transfer and checks for
 * cancellation every frame. It then reports through OnNext and ends with either OnCompleted or
 * OnError, and a cancelled run ends silently with neither. The instance methods, reached through
 * the lazily created Instance, run older callback-based coroutines on XMain.instance; some are
 * registered in mTasks under serial numbers so CancelTask can stop them. Dispose drops the
 * singleton, so the next Instance read starts with an empty task table.
 */
using Newtonsoft.Json;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;

// ゲームステージからマスク画像取得機能を切り抜き
public class StickerUtils
{
    /// <summary>
    /// Singleton backing field; null until Instance is first read, and again after Dispose.
    /// </summary>
    private static StickerUtils mInstance = null;

    /// <summary>
    /// Candidate id for GetNextTaskID; it advances only past ids still present in mTasks.
    /// </summary>
    private int mTaskSerialNumber = 0;
    /// <summary>
    /// Running coroutines started by ExcuteTask, keyed by task id; entries leave through CancelTask
    /// or when downloadPlayerSelfPic or StartUploadSound finishes.
    /// </summary>
    private Dictionary<int, Coroutine> mTasks = new Dictionary<int, Coroutine>();

    /// <summary>
    /// Emits the lobby player name once, as soon as lobby basic info has arrived.
    /// </summary>
    public static IObservable<string> WaitForPlayerName()
    {
        return
            Observable.FromCoroutine<string>(WaitForPlayerName);
    }

    /// <summary>
    /// Polls once per frame and never looks at cancellationToken, so the loop ends only when XMain
    /// is destroyed or the lobby reports isRecvBasicInfo.
    /// </summary>
    private static IEnumerator WaitForPlayerName(IObserver<string> observer, CancellationToken cancellationToken)
    {
        while (!XMain.isDestroy && (XMain.instance.lobby == null || !XMain.instance.lobby.isRecvBasicInfo)) yield return null;

        // A destroyed XMain and an empty name both end in OnError with system message 346;
        // otherwise exactly one OnNext is followed by OnCompleted.
        if (XMain.isDestroy || string.IsNullOrEmpty(Lobby.BasicInfo.playerName))
        {
            string message = Utility.RentetiaUtility.GetSystemMsg(346);
            observer.OnError(new System.Exception(message));
        }
        else
        {
            observer.OnNext(Lobby.BasicInfo.playerName);
            observer.OnCompleted();
        }
    }

    /// <summary>
    /// Emits one PicData per image record the server lists for the player, then completes.
    /// </summary>
    public static IObservable<PicData> LoadCustomStickerFileNames(string playerName)
    {
        return
            Observable.FromCoroutine<PicData>((observer, cancellationToken) => LoadCustomStickerFileNames(playerName, observer, cancellationToken));
    }

    /// <summary>
    /// Posts a form whose single field "json" holds the serialized downloadSendData, then reports
    /// each PicData in the response; transport, parse and server-side errors each end in OnError.
    /// </summary>
    private static IEnumerator LoadCustomStickerFileNames(string playerName, IObserver<PicData> observer, CancellationToken cancellationToken)
    {
        // One timestamp feeds both aes (formatted as HHmmssdd) and date, so the two values refer
        // to the same instant.
        DateTime nowTime = DateTime.Now;
        downloadSendData data = new downloadSendData();
        data.aes = Utility.RentetiaUtility.CalculateAES(playerName, "YOUR_AES_KEY", nowTime.ToString("HHmmssdd"));
        // nick is read from Lobby.BasicInfo rather than from the playerName argument, which only
        // feeds the aes value.
        data.nick = Lobby.BasicInfo.playerName;
        data.date = nowTime.ToString();

        WWWForm form = new WWWForm();
        form.AddField("json", Newtonsoft.Json.JsonConvert.SerializeObject(data));

        string url = ResourceURL.CustomStickerInfo;
        // Constructing WWW starts the request; the loop that follows yields one frame at a time
        // until it finishes, reports an error or is cancelled.
        WWW www = new WWW(url, form);

        while (!www.isDone && string.IsNullOrEmpty(www.error) && !cancellationToken.IsCancellationRequested) yield return null;

        // キャンセルされている場合はOnErrorを呼ばない
        if (cancellationToken.IsCancellationRequested) yield break;

        // エラー処理
        if (!string.IsNullOrEmpty(www.error))
        {
            // The transport error text itself becomes the exception message.
            observer.OnError(new System.Exception(www.error));
            yield break;
        }

        downloadRecvData respData = new downloadRecvData();
        // respData is replaced by the parsed value only when deserialization does not throw; a
        // throw yields system message 50050.
        if (!DeserializeLoadFileNameResponse(www.text, ref respData))
        {
            string message = Utility.RentetiaUtility.GetSystemMsg(50050);
            observer.OnError(new System.Exception(message));
            yield break;
        }

        // A non-empty errorcode fails the stream even when images are present; the message reads
        // "<msg 50051> : <code>".
        if (!string.IsNullOrEmpty(respData.errorcode))
        {
            string message = string.Format("{0} : {1}", Utility.RentetiaUtility.GetSystemMsg(50051), respData.errorcode);
            observer.OnError(new System.Exception(message));
            yield break;
        }

        // A null images array completes with no items. Records with an empty filename are still
        // emitted, and the field comment says such a slot has no image, so subscribers must filter
        // them.
        if (respData.images != null)
        {
            foreach (PicData item in respData.images)
                observer.OnNext(item);
        }

        observer.OnCompleted();
    }

    /// <summary>
    /// Returns false only when JsonConvert throws; on success the caller's struct is overwritten
    /// with the parsed value.
    /// </summary>
    private static bool DeserializeLoadFileNameResponse(string json, ref downloadRecvData data)
    {
        bool result = true;
        try
        {
            data = Newtonsoft.Json.JsonConvert.DeserializeObject<downloadRecvData>(json);
        }
        catch { result = false; }
        return result;
    }

    /// <summary>
    /// Emits progress records while the PNG downloads, then one final record carrying the texture.
    /// </summary>
    public static IObservable<DownloadImageResutl> DownloadImage(string fileName)
    {
        return
            Observable.FromCoroutine<DownloadImageResutl>((observer, cancellationToken) => DownloadImage(fileName, observer, cancellationToken));
    }

    /// <summary>
    /// Frames in progress produce records with texture null and progress taken from WWW; only the
    /// final record has progress 1.0 and a texture, which is how subscribers tell them apart.
    /// </summary>
    public static IEnumerator DownloadImage(string fileName, IObserver<DownloadImageResutl> observer, CancellationToken cancellationToken)
    {
        // fileName must come without extension, because ".png" is appended here;
        // TryRemoveFileExtension produces that form from server file names.
        string url = ResourceURL.CustomSticker + fileName + ".png";
        WWW www = new WWW(url);

        // One progress record is sent per frame, so a slow transfer emits many OnNext calls before
        // the result.
        while (!www.isDone && string.IsNullOrEmpty(www.error) && !cancellationToken.IsCancellationRequested)
        {
            // プログレス情報を通知
            DownloadImageResutl progInfo = new DownloadImageResutl();
            progInfo.fileName = fileName;
            progInfo.progress = www.progress;
            progInfo.texture = null;
            observer.OnNext(progInfo);

            yield return null;
        }

        // キャンセルされている場合はOnErrorを呼ばない
        if (cancellationToken.IsCancellationRequested) yield break;

        // エラー処理
        if (!string.IsNullOrEmpty(www.error))
        {
            observer.OnError(new System.Exception(www.error));
            yield break;
        }

        // The checks short-circuit in order: no bytes, then empty text, then a failed decode
        // probe. Any of them raises "Empty Data", and the probe runs only when the first two pass.
        if (www.bytes.Length == 0 ||
            string.IsNullOrEmpty(www.text) ||
            !IsDecodableImage(www))
        {
            observer.OnError(new System.Exception("Empty Data"));
            yield break;
        }

        DownloadImageResutl retValue = new DownloadImageResutl();
        retValue.fileName = fileName;
        retValue.progress = 1.0f;
        // A 2x2 ARGB32 texture without mipmaps serves only as a target; LoadImageIntoTexture
        // replaces its size and contents with the downloaded image.
        retValue.texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);

        www.LoadImageIntoTexture(retValue.texture);

        // The result is emitted before OnCompleted, so subscribers receive the texture as the last
        // OnNext.
        observer.OnNext(retValue);

        observer.OnCompleted();
    }

    private static bool IsDecodableImage(WWW www)
    {
        Texture2D probe = www.texture;
        if (probe == null) return false;
        UnityEngine.Object.Destroy(probe);
        return true;
    }

    /// <summary>
    /// Emits one UploadImageResult after the image is stored on the server for slot index.
    /// </summary>
    public static IObservable<UploadImageResult> UploadImage(string playerName, int index, Texture2D texture, byte[] pngBytes)
    {
        return
            Observable.FromCoroutine<UploadImageResult>((observer, cancellationToken) => UploadImage(playerName, index, texture, pngBytes, observer, cancellationToken));
    }

    /// <summary>
    /// Validates the inputs, shrinks oversized textures, posts the request JSON with the PNG
    /// attached, and turns the server's answer into one UploadImageResult.
    /// </summary>
    public static IEnumerator UploadImage(string playerName, int index, Texture2D texture, byte[] pngBytes, IObserver<UploadImageResult> observer, CancellationToken cancellationToken)
    {
        // A missing name, a negative index, a null texture or null PNG bytes fail at once with
        // system message 10, before any request is made.
        if (string.IsNullOrEmpty(playerName) || index < 0 || texture == null || pngBytes == null)
        {
            string message = Utility.RentetiaUtility.GetSystemMsg(10);
            observer.OnError(new System.Exception(message));
            yield break;
        }

        // 画像が大きすぎる場合はリサイズ
        float width = texture.width;
        float height = texture.height;
        // Size is estimated as 4 bytes per pixel. 1024x1024 gives exactly 4,194,304, which is not
        // above MAX_BYTES and is left alone.
        float textureBytes = width * height * 4;
        // 4,194,304 bytes equals 4 × 1024 × 1024.
        const float MAX_BYTES = 4.194304E+06f; // 4MB

        float scale = 1;
        if (textureBytes > MAX_BYTES)
        {
            // The longer side is scaled to 1024. Example: 2048x1536 gives scale 0.5, so width
            // 1024.5 and height 768.5 truncate to 1024x768.
            scale = (width > height) ?
                1024f / width :
                1024f / height;
            // Adding 0.5 before the int casts below rounds to the nearest pixel instead of
            // truncating down.
            height = height * scale + 0.5f;
            width = width * scale + 0.5f;

            TextureScale.Bilinear(texture, (int)width, (int)height);
            // pngBytes is re-encoded from the scaled texture, so the uploaded file and the CRC
            // computed next both match the new size.
            pngBytes = texture.EncodeToPNG();
        }

        DateTime nowTime = DateTime.Now;
        uploadSendData data = new uploadSendData();
        data.aes = Utility.RentetiaUtility.CalculateAES(playerName, "YOUR_AES_KEY", nowTime.ToString("HHmmssdd"));
        // The CRC is taken over the final bytes, after any resize, so it covers exactly what goes
        // in the form.
        data.crc = Utility.RentetiaUtility.GetCRC32(pngBytes);
        data.nick = playerName;
        data.date = nowTime.ToString();
        // order carries the slot index, documented on uploadSendData as 0-5.
        data.order = index;

        WWWForm form = new WWWForm();
        form.AddField("json", Newtonsoft.Json.JsonConvert.SerializeObject(data));
        // Null was already rejected at entry, so only an empty array leaves out the file part.
        if (pngBytes != null && pngBytes.Length > 0)
        {
            // The file part is always named after the player with a .png extension.
            form.AddBinaryData("fileUpload", pngBytes, playerName + ".png", "image/png");
        }

        WWW www = new WWW(ResourceURL.UploadCustomSticker, form);

        while (!www.isDone && string.IsNullOrEmpty(www.error) && !cancellationToken.IsCancellationRequested) yield return null;

        // キャンセルされている場合はOnErrorを呼ばない
        if (cancellationToken.IsCancellationRequested) yield break;

        // Transport errors build the message from system messages 21208 and 21209 followed by the
        // error text.
        if (!string.IsNullOrEmpty(www.error))
        {
            string message = Utility.RentetiaUtility.GetSystemMsg(21208) + Utility.RentetiaUtility.GetSystemMsg(21209) + www.error;
            observer.OnError(new System.Exception(message));
            yield break;
        }

        // An empty body is a failure even when WWW reports no error.
        if (string.IsNullOrEmpty(www.text))
        {
            string message = Utility.RentetiaUtility.GetSystemMsg(21208) + Utility.RentetiaUtility.GetSystemMsg(21209);
            observer.OnError(new System.Exception(message));
            yield break;
        }

        if (www.bytes.Length == 0)
        {
            string message = Utility.RentetiaUtility.GetSystemMsg(21208) + Utility.RentetiaUtility.GetSystemMsg(21209) + www.text;
            observer.OnError(new System.Exception(message));
            yield break;
        }

        uploadRecvData respData = new uploadRecvData();
        // Parse failures use the same system message 50050 as the file list request.
        if (!DeserializeUploadResponse(www.text, ref respData))
        {
            string message = Utility.RentetiaUtility.GetSystemMsg(50050);
            observer.OnError(new System.Exception(message));
            yield break;
        }

        // A successful upload needs an empty errorcode and a non-empty filename; otherwise the
        // message is system message 21208 followed by the code.
        if (texture == null || !string.IsNullOrEmpty(respData.errorcode) || string.IsNullOrEmpty(respData.filename))
        {
            string message = Utility.RentetiaUtility.GetSystemMsg(21208) + respData.errorcode;
            observer.OnError(new System.Exception(message));
            yield break;
        }

        UploadImageResult result = new UploadImageResult();
        // index is the order echoed back by the server rather than the local argument; the field
        // comment says the server returns the input unchanged.
        result.index = respData.order;
        result.fileName = respData.filename;
        // The texture passed in is handed back, resized in the case where it exceeded MAX_BYTES.
        result.texture = texture;

        observer.OnNext(result);
        observer.OnCompleted();
    }

    /// <summary>
    /// Emits progress records while the MP3 downloads, then one record with the raw bytes.
    /// </summary>
    public static IObservable<DownloadVoiceResult> DownloadVoice(string fileName)
    {
        return
            Observable.FromCoroutine<DownloadVoiceResult>((observer, cancellationToken) => DownloadVoice(fileName, observer, cancellationToken));
    }

    public static IEnumerator DownloadVoice(string fileName, IObserver<DownloadVoiceResult> observer, CancellationToken cancellationToken)
    {
        string url = ResourceURL.CustomVoice + fileName + ".mp3";
        WWW www = new WWW(url);

        // Progress records carry null voiceBytes; only the last record has bytes and progress 1.0.
        while (!www.isDone && string.IsNullOrEmpty(www.error) && !cancellationToken.IsCancellationRequested)
        {
            // プログレス情報を通知
            DownloadVoiceResult progInfo = new DownloadVoiceResult();
            progInfo.fileName = fileName;
            progInfo.progress = www.progress;
            progInfo.voiceBytes = null;
            observer.OnNext(progInfo);

            yield return null;
        }

        // キャンセルされている場合はOnErrorを呼ばない
        if (cancellationToken.IsCancellationRequested) yield break;

        // エラー処理
        if (!string.IsNullOrEmpty(www.error))
        {
            observer.OnError(new System.Exception(www.error));
            yield break;
        }

        // Either no bytes or an empty text body fails with "Empty Data".
        if (www.bytes.Length == 0 ||
            string.IsNullOrEmpty(www.text))
        {
            observer.OnError(new System.Exception("Empty Data"));
            yield break;
        }

        DownloadVoiceResult retValue = new DownloadVoiceResult();
        retValue.fileName = fileName;
        retValue.progress = 1.0f;
        // The downloaded bytes are passed on as they are, without any decoding.
        retValue.voiceBytes = www.bytes;

        observer.OnNext(retValue);

        observer.OnCompleted();
    }

    /// <summary>
    /// Emits the stored file name, without extension, after a voice upload.
    /// </summary>
    public static IObservable<UploadVoiceResult> UploadVoice(string playerName, byte[] codedBytes)
    {
        return
            Observable.FromCoroutine<UploadVoiceResult>((observer, cancellationToken) => UploadVoice(playerName, codedBytes, observer, cancellationToken));
    }

    /// <summary>
    /// Mirrors UploadImage without resizing; order is fixed at 7 and the result carries only the
    /// server file name.
    /// </summary>
    public static IEnumerator UploadVoice(string playerName, byte[] codedBytes, IObserver<UploadVoiceResult> observer, CancellationToken cancellationToken)
    {
        // Null bytes are rejected, but an empty array passes and is sent without a file part.
        if (string.IsNullOrEmpty(playerName) || codedBytes == null)
        {
            string message = Utility.RentetiaUtility.GetSystemMsg(10);
            observer.OnError(new System.Exception(message));
            yield break;
        }

        DateTime nowTime = DateTime.Now;

        uploadSendData data = new uploadSendData();
        data.aes = Utility.RentetiaUtility.CalculateAES(playerName, "YOUR_AES_KEY", nowTime.ToString("HHmmssdd"));
        data.crc = Utility.RentetiaUtility.GetCRC32(codedBytes);
        data.nick = playerName;
        // Every voice upload sends order 7.
        data.order = 7;
        data.date = nowTime.ToString();

        WWWForm form = new WWWForm();
        form.AddField("json", Newtonsoft.Json.JsonConvert.SerializeObject(data));
        if (codedBytes != null)
        {
            if (codedBytes.Length > 0)
            {
                form.AddBinaryData("fileUpload", codedBytes, playerName + ".png", "image/png");
            }
        }

        // The request goes to the voice upload endpoint; the polling and cancellation rules are
        // the same as in the image upload.
        WWW www = new WWW(ResourceURL.UploadCustomVoice, form);

        while (!www.isDone && string.IsNullOrEmpty(www.error) && !cancellationToken.IsCancellationRequested) yield return null;

        // キャンセルされている場合はOnErrorを呼ばない
        if (cancellationToken.IsCancellationRequested) yield break;

        // The error messages and their order match UploadImage: transport error, empty text, empty
        // bytes, parse failure, then the server's errorcode.
        if (!string.IsNullOrEmpty(www.error))
        {
            string message = Utility.RentetiaUtility.GetSystemMsg(21208) + Utility.RentetiaUtility.GetSystemMsg(21209) + www.error;
            observer.OnError(new System.Exception(message));
            yield break;
        }

        if (string.IsNullOrEmpty(www.text))
        {
            string message = Utility.RentetiaUtility.GetSystemMsg(21208) + Utility.RentetiaUtility.GetSystemMsg(21209);
            observer.OnError(new System.Exception(message));
            yield break;
        }

        if (www.bytes.Length == 0)
        {
            string message = Utility.RentetiaUtility.GetSystemMsg(21208) + Utility.RentetiaUtility.GetSystemMsg(21209) + www.text;
            observer.OnError(new System.Exception(message));
            yield break;
        }

        uploadRecvData respData = new uploadRecvData();
        if (!DeserializeUploadResponse(www.text, ref respData))
        {
            string message = Utility.RentetiaUtility.GetSystemMsg(50050);
            observer.OnError(new System.Exception(message));
            yield break;
        }

        // Needs an empty errorcode and a non-empty filename; the message appends the server code
        // to system message 21208.
        if (!string.IsNullOrEmpty(respData.errorcode) || string.IsNullOrEmpty(respData.filename))
        {
            string message = Utility.RentetiaUtility.GetSystemMsg(21208) + respData.errorcode;
            observer.OnError(new System.Exception(message));
            yield break;
        }

        UploadVoiceResult result = new UploadVoiceResult();
        // "abc.mp3" becomes "abc", the form DownloadVoice expects because it appends ".mp3"
        // itself.
        result.fileName = TryRemoveFileExtension(respData.filename);
        observer.OnNext(result);

        observer.OnCompleted();
    }

    /// <summary>
    /// Same contract as DeserializeLoadFileNameResponse: false only when JsonConvert throws.
    /// </summary>
    private static bool DeserializeUploadResponse(string json, ref uploadRecvData data)
    {
        bool result = true;
        try
        {
            data = Newtonsoft.Json.JsonConvert.DeserializeObject<uploadRecvData>(json);
        }
        catch { result = false; }
        return result;
    }

    /// <summary>
    /// Cuts from the last dot, so "a.b.png" becomes "a.b" and a name with no dot comes back
    /// unchanged. A null argument throws a NullReferenceException from LastIndexOf.
    /// </summary>
    public static string TryRemoveFileExtension(string fileName)
    {
        int dotIndex = fileName.LastIndexOf('.');
        if (dotIndex >= 0)
        {
            fileName = fileName.Remove(dotIndex);
        }
        return fileName;
    }

    /// <summary>
    /// Progress and result record for image downloads; texture stays null until the final record.
    /// </summary>
    public struct DownloadImageResutl
    {
        public string fileName;
        public float progress;
        public Texture2D texture;
    }


    /// <summary>
    /// Progress and result record for voice downloads; voiceBytes stays null until the final
    /// record.
    /// </summary>
    public struct DownloadVoiceResult
    {
        public string fileName;
        public float progress;
        public byte[] voiceBytes;
    }

    /// <summary>
    /// Result of a voice upload: the server file name with its extension removed.
    /// </summary>
    public struct UploadVoiceResult
    {
        public string fileName;
    }

    /// <summary>
    /// Result of an image upload: the server-echoed slot, the stored file name and the texture that
    /// was sent.
    /// </summary>
    public struct UploadImageResult
    {
        public int index;
        public string fileName;
        public Texture2D texture;
    }

    //呼び出し元から受け取る情報
    public struct downloadSendData
    {
        public string nick;         //ニックネーム
        public string aes;          //Aes暗号情報
        public string date;         //処理日付
    }

    public struct uploadSendData
    {
        public string nick;         //ニックネーム
        public int order; //インデックス。0-5。画像アップロード時に指定。
        public string crc;          //フォームの画像データのCRC
        public string aes;          //Aes暗号情報
        public string date;         //処理日付
    }

    //呼び出し側からのレスポンス
    public struct downloadRecvData
    {
        public string errorcode;    //エラーコード（主に認証周り）
        public string errormessage;        //エラーメッセージ
        public PicData[] images;              //画像配列
    }

    /// <summary>
    /// One entry of the image list; LoadCustomStickerFileNames emits these unchanged, empty
    /// filenames included.
    /// </summary>
    public struct PicData
    {
        public string filename;     //アップロード時には必要なし。空文字は画像なし。
        public int order;           //アップロード時に指定したインデックス。0-5。
        public string crc;          //画像情報は含まない。
    }

    /// <summary>
    /// Upload response; the shown code reads errorcode, filename and order, and reads errormessage
    /// only in the older callback paths.
    /// </summary>
    public struct uploadRecvData
    {
        public string errorcode;    //エラーコード（主に認証周り）
        public string errormessage;        //エラーメッセージ
        public string filename;     //返却時はアップロードしたファイル名
        public string url;          //返却時はエラー。
        public string crc;          //送信したCRC。画像情報は含まず。
        public int order; //返却時は入力したデータをそのまま返却する仕様。0-5。
    }

    /// <summary>
    /// Created on first read and reused until Dispose clears it.
    /// </summary>
    public static StickerUtils Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new StickerUtils();
            }
            return mInstance;
        }
    }

    // シーン切り替え時にインスタンスを破棄する（シーン切り替え時にコルーチンが破棄されるのを監視しないため）
    public static void Dispose()
    {
        // Only the reference is dropped; coroutines already started on XMain keep running, and
        // CancelTask can no longer reach them.
        mInstance = null;
    }

    /// <summary>
    /// Returns true only when the id is registered. StopCoroutine ends the coroutine at its current
    /// yield, so its own cleanup (hiding loading, resetting the mask, removing itself and calling
    /// back) never runs.
    /// </summary>
    [Obsolete("Deprecated")]
    public bool CancelTask(int serialNumber)
    {
        if (mTasks.ContainsKey(serialNumber))
        {
            Coroutine task = mTasks[serialNumber];
            XMain.instance.StopCoroutine(task);
            mTasks.Remove(serialNumber);
            return true;
        }
        return false;
    }

    //自定貼圖ダウンロード完了コールバック
    public delegate void onDownloadDone(int order, string fileName, Texture2D tex);
    //自定貼圖アップロードコールバック
    public delegate void onUploadDone(int order, string fileName, Texture2D tex);
    //自定声音アップロード＆ダウンロード完了コールバック
    public delegate void onUploadSoundDone(int order, string fileName, string error);
    /// <summary>
    /// data is null on every failure path and holds the downloaded bytes on success.
    /// </summary>
    public delegate void onDownloadSoundDone(int order, string fileName, byte[] data);
    /// <summary>
    /// isFailed is true when the list request failed or its response carried an error; per-image
    /// failures do not set it.
    /// </summary>
    public delegate void onAllPlayerSelfStickerDone(bool isFailed);
    public delegate void onDownloadingSound(string fileName, float progress);

    /// <summary>
    /// Scans upward from the current serial, wrapping from int.MaxValue to 0, until it finds an id
    /// not in mTasks. It does not advance after returning, so the same id comes back until
    /// ExcuteTask registers it. Example: with ids 0 and 1 taken and the serial at 0, it returns 2.
    /// </summary>
    [Obsolete("Deprecated")]
    private int GetNextTaskID()
    {
        while (mTasks.ContainsKey(mTaskSerialNumber))
        {
            if (mTaskSerialNumber == int.MaxValue) mTaskSerialNumber = 0;
            else
                mTaskSerialNumber++;
        }
        return mTaskSerialNumber;
    }


    /// <summary>
    /// Starts and registers the coroutine only while XMain is alive and the id is free; otherwise
    /// it returns false and the enumerator never runs.
    /// </summary>
    [Obsolete("Deprecated")]
    private bool ExcuteTask(int taskID, IEnumerator taskFunc)
    {
        // シーン切り替え時にタスクが登録されないように
        if (!XMain.isDestroy)
        {
            if (!mTasks.ContainsKey(taskID))
            {
                Coroutine downlt = XMain.instance.StartCoroutine(taskFunc);
                mTasks.Add(taskID, downlt);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Base for older image downloads; download appends the file name and ".png".
    /// </summary>
    private const string ssServerURL = "https://img.stickers.example/uploads/album/";
    private const string ssUploadURL = "https://img.stickers.example/AlbumUpload.ashx";
    private const string ssDownloadURL = "https://img.stickers.example/AlbumGet.ashx";

    /// <summary>
    /// Endpoint used by StartUploadSound.
    /// </summary>
    private const string audioUploadURL_DEV = "https://img.stickers.example/VoiceUpload.ashx";
    /// <summary>
    /// Base for older voice downloads; downloadSound appends the file name and ".mp3".
    /// </summary>
    private const string audioDownloadURL = "https://img.stickers.example/uploads/voice/";
    // WEB SERVER
    /// <summary>
    /// 要求下載玩家目前裝載的全部自定義貼圖
    /// </summary>
    [Obsolete("Deprecated")]
    public int AskPlayerSelfAllSticker(onDownloadDone _onOnePicDownloadDone
      , onAllPlayerSelfStickerDone _onAllStickerDownloadDone)
    {
        // Returns the registered task id, or -1 when ExcuteTask declined to start it.
        int taskID = GetNextTaskID();
        bool execute = ExcuteTask(taskID, downloadPlayerSelfPic(taskID, false, _onOnePicDownloadDone, _onAllStickerDownloadDone));
        if (execute)
        {
            return taskID;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// 要求下載玩家目前裝載的指定自定義貼圖
    /// </summary>
    [Obsolete("Deprecated")]
    public void AskPlayerSelfOneSticker(int order, string fileName, onDownloadDone _onOnePicDownloadDone)
    {
        // Not registered in mTasks, so CancelTask cannot stop it; the loading display is shown
        // because silentMode is false.
        XMain.instance.StartCoroutine(download(false, order, fileName, _onOnePicDownloadDone));
    }

    /// <summary>
    /// 要求下載指定自定義貼圖
    /// </summary>
    [Obsolete("Deprecated")]
    public void DownloadSticker(string fileName, onDownloadDone _onDownloadDone = null)
    {
        // Runs silently with order -1, so the callback cannot tie the result to a slot.
        XMain.instance.StartCoroutine(download(true, -1, fileName, _onDownloadDone));
    }

    /// <summary>
    /// 下载自定义语音
    /// </summary>
    [Obsolete("Deprecated")]
    public void DownloadSound(string fileName, onDownloadSoundDone _onDownloadDone = null, onDownloadingSound _onDownloading = null)
    {
        // Silent and unregistered; progress and completion arrive only through the callbacks.
        XMain.instance.StartCoroutine(downloadSound(true, -1, fileName, _onDownloadDone, _onDownloading));
    }

    /// <summary>
    /// 要求下載玩家自身所有自定義貼圖
    /// </summary>
    [Obsolete("Deprecated")]
    private IEnumerator downloadPlayerSelfPic(int taskID, bool silentMode, onDownloadDone _onOnePicDownloadDone = null, onAllPlayerSelfStickerDone _onAllStickerDownloadDone = null)
    {
        // The sticker UI mask goes on first and is cleared at the end only when no error occurred.
        if (UICustomStickerMgr.Instance != null) UICustomStickerMgr.Instance.m_goMask.SetActive(true);
        if (!silentMode) XMain.instance.ShowLoading(null, 60);

        string url = ssDownloadURL;

        DateTime nowTime = DateTime.Now;
        downloadSendData data = new downloadSendData();
        data.aes = Utility.RentetiaUtility.CalculateAES(Lobby.BasicInfo.playerName, "YOUR_AES_KEY", nowTime.ToString("HHmmssdd"));
        data.nick = Lobby.BasicInfo.playerName;
        data.date = nowTime.ToString();

        bool bError = false;
        string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(data);
        WWWForm form = new WWWForm();
        form.AddField("json", jsonString);

        WWW www = new WWW(url, form);
        // Yielding the WWW object suspends the coroutine until the request finishes.
        yield return www;

        // An empty body counts as a failure, and no message box is shown for it.
        if (www.isDone == true && !string.IsNullOrEmpty(www.text))
        {
            // bParseError starts true and becomes false when deserialization throws, so the
            // !bParseError branch below is the parse-failure path.
            bool bParseError = true;
            string jsonResponse = www.text;
            downloadRecvData respData = new downloadRecvData();
            try { respData = Newtonsoft.Json.JsonConvert.DeserializeObject<downloadRecvData>(jsonResponse); } catch { bParseError = false; }

            if (!bParseError)
            {
                UIMsgBox.Show("自定貼圖解析失敗", null, null, MsgBoxType.MsgBoxType_Ok);

                bError = true;
            }
            else if (!string.IsNullOrEmpty(respData.errorcode))
            {
                UIMsgBox.Show("自定貼圖下載失敗", null, null, MsgBoxType.MsgBoxType_Ok);

                bError = true;
            }
            else   //回傳結果
            {
                //此次最多只有6張圖
                if (respData.images != null)
                {
                    // Each nested download is yielded, so images load one after another in array
                    // order, each silently.
                    PicData[] picData = respData.images;
                    foreach (PicData pic in picData)
                    {
                        int order = pic.order;

                        string fileName = TryRemoveFileExtension(pic.filename);
                        // Entries with an empty name or a negative order are skipped without
                        // reporting.
                        if (!string.IsNullOrEmpty(fileName) && order >= 0)
                        {
                            //加到任務隊列中一張一張下載
                            yield return download(true, order, fileName, _onOnePicDownloadDone);
                        }
                    }
                }
            }
        }
        else
        {
            bError = true;
        }

        if (!silentMode) XMain.instance.DestroyLoading();

        if (UICustomStickerMgr.Instance != null)
        {
            if (bError)
                UICustomStickerMgr.Instance.m_goMask.SetActive(true);
            else
                UICustomStickerMgr.Instance.m_goMask.SetActive(false);
        }

        // The task is unregistered before the final callback, so the callback may start a new task
        // under the same id.
        mTasks.Remove(taskID);

        if (_onAllStickerDownloadDone != null) _onAllStickerDownloadDone(bError);
    }
    
    [Obsolete("Deprecated")]
    private IEnumerator download(bool silentMode, int order, string fileName, onDownloadDone _onDownloadDone = null)
    {
        // Without silentMode the loading display wraps the single request.
        if (!silentMode) XMain.instance.ShowLoading(null, 60);

        string url = ssServerURL;
        WWW www = new WWW(url + fileName + ".png");
        yield return www;

        if (www == null)
        {
            if (_onDownloadDone != null) _onDownloadDone(order, fileName, null);
        }
        else
        {
            // On an error, no bytes or empty text, the callback receives a null texture; the
            // callback runs once on every path.
            if (!string.IsNullOrEmpty(www.error) || www.bytes.Length == 0 || string.IsNullOrEmpty(www.text))
            {
                if (_onDownloadDone != null) _onDownloadDone(order, fileName, null);
            }
            else
            {
                if (_onDownloadDone != null) _onDownloadDone(order, fileName, www.texture);
            }
        }

        if (!silentMode) XMain.instance.DestroyLoading();
    }
    
    /// <summary>
    /// Public and unregistered: callers start and own this coroutine. The aes value comes from
    /// CustomStickerMgr.getDESCode rather than CalculateAES.
    /// </summary>
    [Obsolete("Deprecated")]
    public IEnumerator upload(bool silentMode, int index, byte[] a_photo, Texture2D tex, onUploadDone _onUploadDone)
    {
        if (!silentMode) XMain.instance.ShowLoading(null, 60);

        string url = ssUploadURL;

        DateTime nowTime = DateTime.Now;
        uploadSendData data = new uploadSendData();
        data.aes = CustomStickerMgr.getDESCode(Lobby.BasicInfo.playerName, "YOUR_AES_KEY", nowTime.ToString("HHmmssdd"));
        data.nick = Lobby.BasicInfo.playerName;
        data.crc = Utility.RentetiaUtility.GetCRC32(a_photo);
        data.order = index;
        data.date = nowTime.ToString();

        WWWForm form = new WWWForm();
        form.AddField("json", Newtonsoft.Json.JsonConvert.SerializeObject(data));
        if (a_photo != null)
        {
            if (a_photo.Length > 0)
            {
                form.AddBinaryData("fileUpload", a_photo, Lobby.BasicInfo.playerName + ".png", "image/png");
            }
        }

        WWW www = new WWW(url, form);
        yield return www;

        if (www == null)
        {
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21244));
            if (_onUploadDone != null) _onUploadDone(index, string.Empty, null);
        }
        else
        {
            // The detail text prefers the transport error over the body; the message box appears
            // only without silentMode and when a photo was supplied.
            if (!string.IsNullOrEmpty(www.error) || www.bytes.Length == 0 || string.IsNullOrEmpty(www.text))
            {
                string msg = string.Empty;
                if (!string.IsNullOrEmpty(www.error))
                {
                    msg = Utility.RentetiaUtility.GetSystemMsg(21209) + www.error;
                }
                else if (!string.IsNullOrEmpty(www.text))
                {
                    msg = Utility.RentetiaUtility.GetSystemMsg(21209) + www.text;
                }

                if (_onUploadDone != null) _onUploadDone(index, string.Empty, null);
                if (!silentMode && a_photo != null)
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21208) + msg);
            }
            else
            {
                string json = www.text;

                uploadRecvData resp = new uploadRecvData();
                // If parsing throws, resp keeps its default with a null filename, so the next
                // check also fails and a second message can appear when not silent.
                try { resp = Newtonsoft.Json.JsonConvert.DeserializeObject<uploadRecvData>(json); } catch { UIMsgBox.Show("上傳失敗"); }


                if (tex == null || !string.IsNullOrEmpty(resp.errorcode) || string.IsNullOrEmpty(resp.filename))
                {
                    if (_onUploadDone != null) _onUploadDone(index, string.Empty, null);
                    if (!silentMode)
                    {
                        UIMsgBox.Show("上傳失敗, 請重新操作 : " + resp.errormessage);
                    }
                }
                else
                {
                    // Every ".png" occurrence is removed, not just a trailing one.
                    string fileName = resp.filename.Replace(".png", string.Empty);
                    // Success reports the order echoed by the server, not the local index.
                    if (_onUploadDone != null) _onUploadDone(resp.order, fileName, tex);
                }
            }
        }

        if (!silentMode) XMain.instance.DestroyLoading();
    }

    [Obsolete("Deprecated")]
    private IEnumerator downloadSound(bool silentMode, int order, string fileName, onDownloadSoundDone _onDownloadDone = null, onDownloadingSound _onDownloading = null)
    {
        // The loading display here is shown with 0 instead of 60.
        if (!silentMode)
        {
            XMain.instance.ShowLoading(null, 0);
        }

        string url = audioDownloadURL;
        WWW www = new WWW(url + fileName + ".mp3");


        // No cancellation token is checked; only completion or an error ends the progress loop.
        while (!www.isDone && string.IsNullOrEmpty(www.error))
        {

            if (_onDownloading != null)
                _onDownloading(fileName, www.progress);
            yield return null;
        }

        if (www == null)
        {
            if (_onDownloadDone != null) _onDownloadDone(order, fileName, null);
        }
        else
        {
            if (!string.IsNullOrEmpty(www.error) || www.bytes.Length == 0 || string.IsNullOrEmpty(www.text))
            {
                if (_onDownloadDone != null) _onDownloadDone(order, fileName, null);
            }
            else
            {
                // A final progress of 1 precedes the completion callback on success only.
                if (_onDownloading != null) _onDownloading(fileName, 1);

                if (_onDownloadDone != null) _onDownloadDone(order, fileName, www.bytes);
            }
        }
        if (!silentMode)
        {
            XMain.instance.DestroyLoading();
        }
    }

    /// <summary>
    /// Registers StartUploadSound in mTasks; returns its id, or -1 when it was not started.
    /// </summary>
    [Obsolete("Deprecated")]
    public int UploadSound(bool silentMode, int index, byte[] soundBytes, onUploadSoundDone _onUploadDone)
    {
        int nextID = GetNextTaskID();

        bool bExecute = ExcuteTask(nextID, StartUploadSound(nextID, silentMode, index, soundBytes, _onUploadDone));

        return bExecute ? nextID : -1;
    }

    /// <summary>
    /// Posts the sound bytes with the player's request JSON, then reports a file name and an empty
    /// error on success, or an empty name and a message on failure.
    /// </summary>
    [Obsolete("Deprecated")]
    private IEnumerator StartUploadSound(int taskID, bool silentMode, int index, byte[] soundBytes, onUploadSoundDone _onUploadDone)
    {
        if (!silentMode)
        {
            XMain.instance.ShowLoading(null, 0);
        }

        string url = audioUploadURL_DEV;
        DateTime nowTime = System.DateTime.Now;
        uploadSendData data = new uploadSendData();
        data.aes = Utility.RentetiaUtility.CalculateAES(Lobby.BasicInfo.playerName, "YOUR_AES_KEY", nowTime.ToString("HHmmssdd"));
        data.nick = Lobby.BasicInfo.playerName;
        data.crc = Utility.RentetiaUtility.GetCRC32(soundBytes);
        data.order = index;
        data.date = nowTime.ToString();

        WWWForm form = new WWWForm();
        form.AddField("json", Newtonsoft.Json.JsonConvert.SerializeObject(data));
        if (soundBytes != null)
        {
            if (soundBytes.Length > 0)
            {
                form.AddBinaryData("fileUpload", soundBytes, Lobby.BasicInfo.playerName + ".png", "image/png");
            }
        }

        WWW www = new WWW(url, form);
        yield return www;

        // Loading is removed and the task unregistered before any callback runs.
        if (!silentMode)
        {
            XMain.instance.DestroyLoading();
        }

        bool bRmove = mTasks.Remove(taskID);

        if (www == null)
        {
            if (_onUploadDone != null) _onUploadDone(index, string.Empty, Utility.RentetiaUtility.GetSystemMsg(21244));
        }
        else
        {
            if (!string.IsNullOrEmpty(www.error) || www.bytes.Length == 0 || string.IsNullOrEmpty(www.text))
            {
                if (_onUploadDone != null)
                {
                    // The detail prefers the transport error, then the body text, appended to
                    // system message 21209.
                    string msg = Utility.RentetiaUtility.GetSystemMsg(21209);
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        msg += www.error;
                    }
                    else if (!string.IsNullOrEmpty(www.text))
                    {
                        msg += www.text;
                    }
                    _onUploadDone(index, string.Empty, msg);
                }
            }
            else
            {
                string json = www.text;
                // Unlike the other response parsing, this call is not wrapped in a try block.
                uploadRecvData resp = Newtonsoft.Json.JsonConvert.DeserializeObject<uploadRecvData>(json);

                if (!string.IsNullOrEmpty(resp.errorcode) || string.IsNullOrEmpty(resp.filename))
                {
                    if (_onUploadDone != null) _onUploadDone(index, string.Empty, "發送失敗, 請重新操作 : " + resp.errormessage);
                }
                else
                {
                    if (_onUploadDone != null)
                    {
                        // Every ".mp3" occurrence is removed from the server file name before it
                        // is reported.
                        string fileName = resp.filename.Replace(".mp3", string.Empty);
                        _onUploadDone(index, fileName, string.Empty);
                    }

                }
            }
        }
    }
}
