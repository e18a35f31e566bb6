/*
 * Lets the user pick a sticker image from the gallery or the camera, then loads it and uploads it.
 * StartInit wires the buttons of a selection page; the photo and camera buttons call
 * MediaUtils.PickImage with this object as the listener and then hide the page. OnResult gets the
 * pick and starts LoadTexture, which reads the file through WWW, checks it, and waits on
 * StickerUtils' upload using the slot index set by SetIndex. onUploadDone adds the uploaded
 * sticker to CustomStickerMgr's own sticker list. Awake stores the shared static instance and
 * OnDestroy clears it.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using Obravo.UtilityLib.Media;
using Utility;

[Obsolete("Deprecated")]
public class UICustomStickerMgr : MonoBehaviour, IPickImageListener
{
    public GameObject selectPage;
    public GameObject btnSelectFromPhoto;
    public GameObject btnSelectFromCamera;
    public GameObject btnSelectClose;
    public GameObject m_goMask;
    private static UICustomStickerMgr m_Instance = null;

    /// <summary>
    /// Slot index passed to the upload; it stays -1 until SetIndex is called and is read only when
    /// LoadTexture starts the upload.
    /// </summary>
    private int m_nIndex = -1;
    public static UICustomStickerMgr Instance
    {
        get
        {
            // Falls back to a scene search when accessed before Awake or after OnDestroy; it can
            // still return null if no such object exists.
            if( m_Instance == null )
                m_Instance = FindObjectOfType(typeof(UICustomStickerMgr)) as UICustomStickerMgr;
            return m_Instance;
        }
    }
    public void SetIndex(int index)
    {
        m_nIndex = index;
    }
    void Awake()
    {
        m_Instance = this;
    }
    void OnDestroy()
    {
        m_Instance = null;
    }
    /// <summary>
    /// Must run before the buttons respond; the handlers are assigned, not added, so calling it
    /// again replaces them. The page starts hidden.
    /// </summary>
    public void StartInit()
    {
        UIEventListener.Get(btnSelectFromPhoto).onClick = (GameObject go) =>
        {
            openPhoto();
            SetPageActive(false);
        };
        UIEventListener.Get(btnSelectFromCamera).onClick = (GameObject go) =>
        {
            openCamera();
            SetPageActive(false);
        };
        UIEventListener.Get(btnSelectClose).onClick = (GameObject go) =>
        {
            SetPageActive(false);
        };
        SetPageActive(false);
    }
    public void SetPageActive( bool isEnable )
    {
        if (isEnable)
            selectPage.SetActive(true);
        else
            selectPage.SetActive(false);
    }
    public void openPhoto()
    {
        MediaUtils.PickImage(MediaUtils.ImageSource.Gallery, 600, this);
    }
    public void openCamera()
    {
        MediaUtils.PickImage(MediaUtils.ImageSource.Camera, 600, this);
    }
    public void OnResult(PickImageResult result)
    {
        // Any error is shown in a message box; only a successful pick goes on to loading.
        if (result.Error == PickImageResult.ResultError.None)
        {
            StartCoroutine(LoadTexture(result.ImagePath));
        }
        else
        {
            String message = RentetiaUtility.GetPickImageErrorMessage(result.Error);
            UIMsgBox.Show(message);
        }
    }
    IEnumerator LoadTexture(string filePath)
    {
        // These three checks end the coroutine without any message.
        if (XMain.isDestroy)
            yield break;
        if (XMain.instance.lobby == null)
            yield break;
        if (XMain.instance.lobby.basicInfo == null)
            yield break;
        if (!File.Exists(filePath))
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21205));
            yield break;
        }
        string path = "file:///" + filePath;
        WWW www = new WWW(path);
        // Yields the WWW object until the local file read finishes.
        while (!www.isDone)
            yield return www;
        if (!String.IsNullOrEmpty(www.error))
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21204) + www.error);
            yield break;
        }
        if (www.bytes == null)
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21205));
            yield break;
        }
        if( www.bytes.Length == 0 )
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21206));
            yield break;
        }
        // The upload coroutine runs on XMain, and this one waits for it to finish before deleting
        // the picked file.
        yield return XMain.instance.StartCoroutine(StickerUtils.Instance.upload(false, m_nIndex, www.bytes, www.texture, onUploadDone));

        // A failed delete is ignored so the coroutine still ends normally.
        try
        {
            File.Delete(filePath);
        }
        catch
        {
        }
    }
    void onUploadDone(int order, string fileName, Texture2D tex)
    {
        // An empty file name or a null texture means nothing is added and no success message is
        // shown.
        if (String.IsNullOrEmpty(fileName))
            return;
        if (tex == null)
            return;
        CustomStickerMgr.Instance.m_SelfCustomSticker.AddData(order, fileName, tex, true);
        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21211));
    }

    private string getPhotoFile(string name)
    {
        try
        {
            // Uses a Photo folder one level above the directory from GetDocFileName, creating it
            // if needed; any exception yields String.Empty.
            string path = RentetiaUtility.GetDocFileName(String.Empty) + "/../Photo";
            if (!Directory.Exists(path))
            {
                DirectoryInfo rootDir = Directory.CreateDirectory(path);
            }
            DirectoryInfo d = new DirectoryInfo(path);
            return Path.Combine(d.FullName, name);
        }
        catch
        {
        }
        return String.Empty;
    }
}
