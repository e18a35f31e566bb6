/*
 * Each formal address is built on every read by appending a fixed path or handler name to a base
 * string from PlayerPrefs. Nothing is cached, so a changed base takes effect on the next access.
 * The appended parts add no slash, so the stored base must end with one. If the key is absent, the
 * literal default base is used.
 */
using UnityEngine;

/// <summary>
/// Picks each media endpoint by GameConfig.IsTestServer; every property returns the formal address
/// unless the test flag is on. The formal hosts are the settings MediaURL and PhotoURL (as
/// BulletinURL).
/// </summary>
public class ResourceURL
{
    /// <summary>
    /// Example: if MediaURL holds a base ending in "/", this returns that base followed by
    /// "AlbumGet.ashx".
    /// </summary>
    static string CustomStickerInfoFormalServer { get { return PlayerPrefs.GetString("MediaURL", "https://media.example/") + "AlbumGet.ashx"; } }
    static readonly string CustomStickerInfoTestServer = "";
    public static string CustomStickerInfo
    {
        get
        {
            if (GameConfig.IsTestServer)
            {
                return CustomStickerInfoTestServer;
            }
            return CustomStickerInfoFormalServer;
        }
    }

    /// <summary>
    /// Same MediaURL base as the album handler; only the suffix differs, giving the base plus
    /// "uploads/album/".
    /// </summary>
    static string CustomStickerFormalServer { get { return PlayerPrefs.GetString("MediaURL", "https://media.example/") + "uploads/album/"; } }
    static readonly string CustomStickerTestServer = "";
    public static string CustomSticker
    {
        get 
        {
            if (GameConfig.IsTestServer)
            {
                return CustomStickerTestServer;
            }
            return CustomStickerFormalServer;
        }
    }

	/// <summary>
	/// Uses the same MediaURL base, giving the base plus "uploads/voice/".
	/// </summary>
	static string CustomVoiceFormalServer { get { return PlayerPrefs.GetString("MediaURL", "https://media.example/") + "uploads/voice/"; } }
    static readonly string CustomVoiceTestServer = "";
    public static string CustomVoice
    {
        get 
        {
            if (GameConfig.IsTestServer)
            {
                return CustomVoiceTestServer;
            }
            return CustomVoiceFormalServer;
        }
    }

    /// <summary>
    /// Upload handlers also share the MediaURL base.
    /// </summary>
    static string UploadCustomStickerFormalServer { get { return PlayerPrefs.GetString("MediaURL", "https://media.example/") + "AlbumUpload.ashx"; } }
    static readonly string UploadCustomStickerTestServer = "";
    public static string UploadCustomSticker
    {
        get
        {
            if (GameConfig.IsTestServer) 
            {
                return UploadCustomStickerTestServer;
            }
            return UploadCustomStickerFormalServer;
        }
    }

    static string UploadCustomVoiceFormalServer { get { return PlayerPrefs.GetString("MediaURL", "https://media.example/") + "VoiceUpload.ashx"; } }
    static readonly string UploadCustomVoiceTestServer = "";
    public static string UploadCustomVoice
    {
        get 
        {
            if (GameConfig.IsTestServer)
            {
                return UploadCustomVoiceTestServer;
            }
            return UploadCustomVoiceFormalServer;
        }
    }

    /// <summary>
    /// Read from the separate PhotoURL key, so photo downloads can point at a different host from
    /// the MediaURL endpoints.
    /// </summary>
    static string DownloadPhotoFormalServer { get { return PlayerPrefs.GetString("PhotoURL", "https://photos.example/") + "getimgV2.ashx"; } }
    static readonly string DownloadPhotoTestServer = "";
    public static string DownloadPhoto
    {
        get 
        {
            if (GameConfig.IsTestServer)
            {
                return DownloadPhotoTestServer;
            }
            return DownloadPhotoFormalServer;
        }
    }
 
}
