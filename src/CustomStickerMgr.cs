/*
 * Caches sticker textures for the lobby chat and fetches missing ones through StickerUtils. A
 * lazily created singleton owns two bounded TempCustomStickers caches, one for chat stickers and
 * one for enlarged stickers. The constructor gives each cache a download starter plus success and
 * failure callbacks. A cache miss starts a download, and when it completes the texture is cached
 * first and then pushed to the chat UI. The enlarged path allows one download at a time and
 * remembers the waiting widget. SelfCustomStickers keeps the player's own stickers by index and
 * refreshes the icon panel, and two static helpers produce an escaped MD5 digest and a
 * DES-encrypted Base64 string.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using Utility;
using Lobby;

// 貼圖(暫)的管理
[Obsolete("Deprecated")]
public class CustomStickerMgr
{
    public UIStickerGroupIcons m_UIStickerGroupIcons;

    public int picWidth = 128;
    public int picHeight = 128;
    public string largeString = "_original";

    public TempCustomStickers m_ChatCustomStickers = new TempCustomStickers();
    public TempCustomStickers m_LargeCustomSticker = new TempCustomStickers();
    public SelfCustomStickers m_SelfCustomSticker = new SelfCustomStickers();
    public UITextureWithCustomSticker m_tempLoadingCustomSticker = null;
    private bool m_bIsDownloading = false;

    /// <summary>
    /// Reads the chat controller's default texture through XMain.instance.lobby, so Instance must
    /// first be touched once the lobby and its chat controller exist. Default is the image handed
    /// to failure callbacks; the chat cache keeps about 50 entries and the enlarged cache about 20.
    /// </summary>
    public CustomStickerMgr()
    {
        m_ChatCustomStickers.m_texDefault = XMain.instance.lobby.m_ChatController.m_TexDefaultCustomSticker;
        m_ChatCustomStickers.m_DownloadSuccess = UpdateChatCustomStickerSuccess;
        m_ChatCustomStickers.m_DownloadFailed = UpdateChatCustomStickerFailed;
        m_ChatCustomStickers.m_StartDownload = StartDownloadChatCustomSticker;
        m_ChatCustomStickers.m_nMaxDataCount = 50;

        m_LargeCustomSticker.m_texDefault = XMain.instance.lobby.m_ChatController.m_TexDefaultCustomSticker;
        m_LargeCustomSticker.m_DownloadSuccess = UpdateLargeCustomStickerSuccess;
        m_LargeCustomSticker.m_DownloadFailed = UpdateLargeCustomStickerFailed;
        m_LargeCustomSticker.m_StartDownload = StartDownloadLargeCustomSticker;
        m_LargeCustomSticker.m_nMaxDataCount = 20;

    }

    private static CustomStickerMgr m_CustomSticker = null;
    public static CustomStickerMgr Instance
    {
        get
        {
            if (m_CustomSticker == null)
            {
                m_CustomSticker = new CustomStickerMgr();
            }
            return m_CustomSticker;
        }
    }
    /// <summary>
    /// Runs InternalDispose and clears the singleton, so the next Instance read builds a new
    /// manager and re-reads the default texture.
    /// </summary>
    public static void Dispose()
    {
        if (m_CustomSticker != null)
        {
            m_CustomSticker.InternalDispose();
            m_CustomSticker = null;
        }
    }

    /// <summary>
    /// Only the self stickers are disposed, which destroys their textures and cancels a pending
    /// download-all task. The two temp caches are dropped with the manager without destroying their
    /// textures.
    /// </summary>
    void InternalDispose()
    {
        if (m_SelfCustomSticker != null)
        {
            m_SelfCustomSticker.Dispose();
            m_SelfCustomSticker = null;
        }
    }

    /// <summary>
    /// Shared ending for both outcomes of an enlarged download: it hides the widget's loading state
    /// and clears the busy flag. Without this, every later GetLargeCustomSticker miss would only
    /// show the please-wait box.
    /// </summary>
    void DownloadingDone()
    {
        if (m_tempLoadingCustomSticker != null)
        {
            m_tempLoadingCustomSticker.CloseDownloading();
            m_tempLoadingCustomSticker = null;
        }
        m_bIsDownloading = false;
    }

    /// <summary>
    /// 暫存貼圖，用於聊天室的貼圖
    /// </summary>
    public Texture2D GetChatCustomSticker(string fileName)
    {
        // A null result means not cached yet. Each call that misses starts a new download, because
        // this path has no in-flight check, and it returns null until
        // UpdateChatCustomStickerSuccess delivers the texture.
        Texture2D tex = m_ChatCustomStickers.GetData(fileName);
        
        if (tex == null)
        {
            m_ChatCustomStickers.StartDownload(fileName);
        }

        return tex;
    }

    /// <summary>
    /// Runs after TempCustomStickers.onDownloadDone has already cached the texture. The nested null
    /// checks let a late callback end quietly if the game or lobby has been torn down.
    /// </summary>
    void UpdateChatCustomStickerSuccess(string fileName, Texture2D tex)
    {
        if (!XMain.isDestroy)
        {
            if( XMain.instance != null )
            {
			    if( XMain.instance.lobby != null )
			    {
			        if( XMain.instance.lobby.m_ChatController != null )
			        {
			            if( XMain.instance.lobby.m_ChatController.m_ChatTextMgr != null )
			            {
			                XMain.instance.lobby.m_ChatController.m_ChatTextMgr.updateCustomSticker(fileName, tex, true);
			            }
			        }
			    }
			}
        }
    }
    /// <summary>
    /// Receives the cache's default texture in place of the failed one, and passes false so the
    /// chat text manager can tell a failure from a success.
    /// </summary>
    void UpdateChatCustomStickerFailed(string fileName, Texture2D tex)
    {
        if( !XMain.isDestroy )
        {
            if( XMain.instance != null )
            {
			    if( XMain.instance.lobby != null )
			    {
			        if( XMain.instance.lobby.m_ChatController != null )
			        {
			            if (XMain.instance.lobby.m_ChatController.m_ChatTextMgr != null)
			            {
			                XMain.instance.lobby.m_ChatController.m_ChatTextMgr.updateCustomSticker(fileName, tex, false);
			            }
			        }
			    }
			}
        }
    }

    void StartDownloadChatCustomSticker(string fileName, StickerUtils.onDownloadDone _onDownloadDone)
    {
        StickerUtils.Instance.DownloadSticker(fileName, _onDownloadDone);
    }

    /// <summary>
    /// 暫存貼圖，用於聊天室的貼圖
    /// </summary>
    public Texture2D GetLargeCustomSticker(UITextureWithCustomSticker uitex, string fileName)
    {
        // Unlike the chat path, a miss here starts a download only when no other enlarged download
        // is running. A second request during a download returns null and only shows a please-wait
        // message. The widget is stored so DownloadingDone can hide its loading state later.
        Texture2D tex = m_LargeCustomSticker.GetData(fileName);
        
        if (tex == null)
        {
            if (m_bIsDownloading)
            {
                UIMsgBox.Show("圖片下載中，請稍候", null, null, MsgBoxType.MsgBoxType_Ok);
            }
            else
            {
                m_LargeCustomSticker.StartDownload(fileName);
                m_tempLoadingCustomSticker = uitex;
                m_tempLoadingCustomSticker.ShowDownloading();
                m_bIsDownloading = true;
            }
        }
        
        return tex;
    }

    /// <summary>
    /// DownloadingDone runs even when XMain is destroyed, so the busy flag is always released after
    /// a successful callback.
    /// </summary>
    void UpdateLargeCustomStickerSuccess(string fileName, Texture2D tex)
    {
        if (!XMain.isDestroy)
        {
            if( XMain.instance != null )
            {
			    if( XMain.instance.lobby != null )
			    {
					if(XMain.instance.lobby.m_ChatController != null)
			        {
			            if (XMain.instance.lobby.m_ChatController.m_LargeCustomSticker != null)
			            {
			                XMain.instance.lobby.m_ChatController.m_LargeCustomSticker.show(tex);
			            }                
			        }
			    }
			}
        }
        DownloadingDone();
    }
    void UpdateLargeCustomStickerFailed(string fileName, Texture2D tex)
    {
        UIMsgBox.Show("下載失敗", null, null, MsgBoxType.MsgBoxType_Ok);
        DownloadingDone();
    }

    void StartDownloadLargeCustomSticker(string fileName, StickerUtils.onDownloadDone _onDownloadDone)
    {
        StickerUtils.Instance.DownloadSticker(fileName, _onDownloadDone);
    }

    /// <summary>
    /// Hashes the UTF-16LE bytes of the string, not its UTF-8 bytes. The 16-byte digest becomes 24
    /// Base64 characters ending in "==", and EscapeDataString turns '+', '/' and '=' into percent
    /// escapes so the result can be used in a URL.
    /// </summary>
    public static string getMD5(string str)
    {
        MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] hashBytes = md5.ComputeHash(System.Text.Encoding.Unicode.GetBytes(str));
        return Uri.EscapeDataString(Convert.ToBase64String(hashBytes));
    }

    /// <summary>
    /// DES needs an 8-byte key and IV, so each string must give 8 bytes in ASCII. The text is
    /// encoded as UTF-8 and encrypted with the provider's defaults (CBC mode, PKCS7 padding).
    /// </summary>
    public static string getDESCode(string str, string des_key, string des_iv)
    {
        System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
        byte[] key = System.Text.Encoding.ASCII.GetBytes(des_key);
        byte[] iv = System.Text.Encoding.ASCII.GetBytes(des_iv);
        byte[] data = System.Text.Encoding.UTF8.GetBytes(str);
        des.Key = key;
        des.IV = iv;
        using MemoryStream ms = new MemoryStream();
        using CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
        cs.Write(data, 0, data.Length);
        // FlushFinalBlock writes the padded last block; reading the stream before this call would
        // miss those bytes.
        cs.FlushFinalBlock();
        return Convert.ToBase64String(ms.ToArray());
    }

    
    // 暫時貼圖，分為 聊天室暫存貼圖 和 玩家的貼圖
    public class TempCustomStickers
    {
        public delegate void StartDownloadDelegate(string fileName, StickerUtils.onDownloadDone _onDownloadDone);
        public delegate void DownloadResultDelegate(string fileName, Texture2D tex);

        public StartDownloadDelegate m_StartDownload;
        public DownloadResultDelegate m_DownloadSuccess;
        public DownloadResultDelegate m_DownloadFailed;
        public Texture2D m_texDefault;

        private Dictionary<string, Texture2D> m_CustomStickers = new Dictionary<string, Texture2D>();
        /// <summary>
        /// Holds keys in insertion order so AddData can evict the oldest first; a read through
        /// GetData does not move a key.
        /// </summary>
        private List<string> m_Key = new List<string>();

        public int m_nMaxDataCount = 50;
        public TempCustomStickers()
        {
        }

        /// <summary>
        /// Eviction is checked before the add and only when Count already exceeds the limit, so the
        /// cache holds up to limit plus one entries. For example, with a limit of 20, the 21st add
        /// makes 21 entries, and the 22nd add removes the oldest key first. The eviction also runs
        /// when fileName is already cached, in which case nothing new is added.
        /// </summary>
        public void AddData(string fileName, Texture2D tex)
        {
            if (m_CustomStickers.Count > m_nMaxDataCount)
            {
                if (m_Key != null)
                {
                    if (m_Key.Count > 0)
                    {
                        if (m_CustomStickers.ContainsKey(m_Key[0]))
                            m_CustomStickers.Remove(m_Key[0]);
                        m_Key.RemoveAt(0);
                    }
                }
            }

            if (!m_CustomStickers.ContainsKey(fileName))
            {
                m_CustomStickers.Add(fileName, tex);
                m_Key.Add(fileName);
            }
        }
        
        public Texture2D GetData(string fileName)
        {
            if (m_CustomStickers.ContainsKey(fileName))
                return m_CustomStickers[fileName];
            return null;
        }

        public void StartDownload(string fileName)
        {
            if (m_StartDownload != null)
                m_StartDownload(fileName, onDownloadDone);
        }

        /// <summary>
        /// Treats an empty name or a null texture as failure and ignores order. On success the
        /// texture is cached before the success callback runs, so a GetData call made from that
        /// callback already finds it.
        /// </summary>
        private void onDownloadDone(int order, string fileName, Texture2D tex)
        {
            if (fileName == string.Empty)
            {
                onDownloadError(fileName);
                return;
            }
            if (tex == null)
            {
                onDownloadError(fileName);
                return;
            }

            AddData(fileName, tex);

            if (m_DownloadSuccess != null)
                m_DownloadSuccess(fileName, tex);
        }

        private void onDownloadError(string fileName)
        {
            if (m_DownloadFailed != null)
                m_DownloadFailed(fileName, m_texDefault);
        }

    }

    // 自己的貼圖
    public class SelfCustomStickers
    {
        /// <summary>
        /// Stores one of the player's own stickers. Its texture may be null while only the name is
        /// known.
        /// </summary>
        public class CustomStickerData
        {
            public int m_nIndex;
            public string m_sFileName;
            public Texture2D m_tex;
            public string m_sURL;

            public CustomStickerData()
            {
                
            }
        }
        
        /// <summary>
        /// Keyed by the order value the download callbacks report.
        /// </summary>
        public Dictionary<int, CustomStickerData> m_Data = new Dictionary<int, CustomStickerData>();
        

        /// <summary>
        /// -1 means no download-all task is pending; Dispose uses the stored ID to cancel that
        /// task.
        /// </summary>
        private int mDownloadAllTaskID = -1;

        public SelfCustomStickers()
        {
        }

        /// <summary>
        /// Clears the old entries first, so the panel shows only what this request brings back.
        /// Each sticker arrives through OnDownloadOneDone and the end of the batch through
        /// OnDownloadAllDone.
        /// </summary>
        public void SendToServerAskAllSticker()
        {
            m_Data.Clear();
            mDownloadAllTaskID = StickerUtils.Instance.AskPlayerSelfAllSticker(OnDownloadOneDone, OnDownloadAllDone);
        }

        public void SendToServerAskOneSticker(int order, string fileName)
        {
            StickerUtils.Instance.AskPlayerSelfOneSticker(order, fileName, OnDownloadOneDone);
        }

        /// <summary>
        /// Reuses the existing entry for an index and overwrites all its fields, so a second
        /// arrival for the same index replaces the first. The URL is rebuilt from the texture on
        /// every call.
        /// </summary>
        public void AddData(int index, string fileName, Texture2D tex, bool refersh)
        {
            CustomStickerData stickerData = null;
            bool bHasData = false;

            if (m_Data.ContainsKey(index))
            {
                bHasData = true;
                stickerData = m_Data[index];
            }
            else
            {
                stickerData = new CustomStickerData();
            }
            stickerData.m_nIndex = index;
            stickerData.m_sFileName = fileName;
            stickerData.m_tex = tex;
            stickerData.m_sURL = Utility.RentetiaUtility.getQRCodeURL(tex);

            if (!bHasData)
                m_Data.Add(index, stickerData);

            if (refersh)
                Refresh();
        }

        /// <summary>
        /// Refreshes even when the index was not present.
        /// </summary>
        public void RemoveData(int index)
        {
            if (m_Data.ContainsKey(index))
                m_Data.Remove(index);
            else
            {
            }

            Refresh();
        }

        public CustomStickerData GetData(int index)
        {
            if (m_Data.ContainsKey(index))
                return m_Data[index];

            return null;
        }

        /// <summary>
        /// Updates the icons only while the panel is showing custom stickers.
        /// </summary>
        public void Refresh()
        {
            if (CustomStickerMgr.Instance == null)
                return;

            if (CustomStickerMgr.Instance.m_UIStickerGroupIcons != null )
            {
                if (CustomStickerMgr.Instance.m_UIStickerGroupIcons.m_bCustomSticker)
                    CustomStickerMgr.Instance.m_UIStickerGroupIcons.UpdateIcons("c000");
            }
        }

        public void Dispose()
        {
            if (mDownloadAllTaskID >= 0)
            {
                StickerUtils.Instance.CancelTask(mDownloadAllTaskID);
                mDownloadAllTaskID = -1;
            }

            foreach (KeyValuePair<int, CustomStickerData> pair in m_Data)
            {
                Texture2D tex = pair.Value.m_tex;
                UnityEngine.Object.Destroy(tex);
            }
            m_Data.Clear();
        }

        /// <summary>
        /// Success triggers a single refresh for the whole batch, because OnDownloadOneDone mostly
        /// adds entries without refreshing.
        /// </summary>
        void OnDownloadAllDone(bool isFailed)
        {
            mDownloadAllTaskID = -1;

            if (isFailed)
            {
                if (CustomStickerMgr.Instance.m_UIStickerGroupIcons != null)
                {
                    CustomStickerMgr.Instance.m_UIStickerGroupIcons.InitCustomStickerFailed();
                }
            }
            else
                Refresh();
        }

        /// <summary>
        /// Negative orders and empty names are dropped. A null texture stores an entry with no
        /// image. A texture that fills an entry that existed without an image refreshes the panel
        /// at once; any other texture is stored silently and waits for OnDownloadAllDone.
        /// </summary>
        void OnDownloadOneDone(int order, string fileName, Texture2D tex)
        {
            // 打API前確定onDownloadDone有回應，且order不是負數
            if (order >= 0)
            {
                if (string.IsNullOrEmpty(fileName))
                    return;

                if (tex == null)
                {
                    AddData(order, fileName, null, false);
                    return;
                }

                CustomStickerData sticker = GetData(order);
                if (sticker != null && sticker.m_tex == null)
                {
                    AddData(order, fileName, tex, true);
                }
                else
                {
                    AddData(order, fileName, tex, false);
                }
            }

        }
    }




}
