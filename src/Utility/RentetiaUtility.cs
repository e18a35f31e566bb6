using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using DamienG.Security.Cryptography;
using Obravo.UtilityLib.Media;
using Obravo.UtilityLib.Phone;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// The app's shared helpers: the system message table, the download mirrors and the version map
    /// with its CRC-32 checks, local file names, device ids and the small string helpers the screens
    /// use. Everything is static; Utility.DalleTia is the same class under its other name.
    /// </summary>
    public class RentetiaUtility
    {
        // --------------------------------------------------
        // App
        // --------------------------------------------------

        /// <summary>
        /// Store-point build: top-ups go through serial cards and the web store, and in-app billing
        /// is never set up. False is the Google Play build (package game.rentetia.hd.g).
        /// </summary>
        public static bool m_UseStorePoint = false;

        /// <summary>Build suffix of the package name, game.rentetia.hd.{appName}.</summary>
        public static string appName = "g";

        /// <summary>The app's own version, compared with "Ver"/"VerFree" of the version file.</summary>
        public static string appVer = "5.21";

        /// <summary>0 is the default language; others add "_{code}" to scene and bundle names.</summary>
        public static int languageCode = 0;

        /// <summary>Red-envelope messages are shown only while this is on.</summary>
        public static bool isRedEnvelope = false;

        // --------------------------------------------------
        // System messages
        // --------------------------------------------------

        static Dictionary<int, string> mSystemMsgs = new Dictionary<int, string>();
        static Dictionary<string, string> mNamedMsgs = new Dictionary<string, string>();

        /// <summary>
        /// Reads the system text table: one message a line, "key,text", split at the first comma so
        /// the text may hold commas. A numeric key is a message id, any other key a name (game
        /// names are "GameNN"). Empty lines and lines starting with '#' are skipped; a later line
        /// replaces an earlier one with the same key. True when at least one message was read.
        /// </summary>
        public static bool initSystemMsgs(string[] lines)
        {
            if (lines == null)
                return false;

            int count = 0;
            foreach (string raw in lines)
            {
                string line = raw == null ? null : raw.TrimStart('\uFEFF');
                if (string.IsNullOrEmpty(line) || line.StartsWith("#"))
                    continue;
                int comma = line.IndexOf(',');
                if (comma <= 0)
                    continue;

                string key = line.Substring(0, comma).Trim();
                string text = line.Substring(comma + 1);
                int id;
                if (int.TryParse(key, out id))
                    mSystemMsgs[id] = text;
                else
                    mNamedMsgs[key] = text;
                ++count;
            }
            return count > 0;
        }

        /// <summary>Message text by id; an unknown id gives an empty string.</summary>
        public static string GetSystemMsg(int id)
        {
            string text;
            if (mSystemMsgs.TryGetValue(id, out text))
                return text;
            return string.Empty;
        }

        /// <summary>
        /// Message text by a key the server or a screen sends: a number is looked up as an id, a
        /// name in the named messages; a name with no entry is shown as it is.
        /// </summary>
        public static string GetSystemMsg(string key)
        {
            if (string.IsNullOrEmpty(key))
                return string.Empty;

            int id;
            if (int.TryParse(key, out id))
                return GetSystemMsg(id);

            string text;
            if (mNamedMsgs.TryGetValue(key, out text))
                return text;
            return key;
        }

        /// <summary>Game name from the named message "GameNN" (id padded to two digits).</summary>
        public static string GetGameName(int gameId)
        {
            string key = string.Format("Game{0:D2}", gameId);
            string text;
            if (mNamedMsgs.TryGetValue(key, out text))
                return text;
            return key;
        }

        /// <summary>
        /// Name shown while a scene loads: game scenes ("game07", "game07_1") by their game name,
        /// other scenes by their named message, else the scene name itself.
        /// </summary>
        public static string GetDisplayName(string sceneName)
        {
            if (string.IsNullOrEmpty(sceneName))
                return string.Empty;

            Match game = Regex.Match(sceneName, "^game(\\d+)", RegexOptions.IgnoreCase);
            if (game.Success)
                return GetGameName(int.Parse(game.Groups[1].Value));

            string text;
            if (mNamedMsgs.TryGetValue(sceneName, out text))
                return text;
            return sceneName;
        }

        // --------------------------------------------------
        // Download mirrors
        // --------------------------------------------------

        /// <summary>
        /// PlayerPrefs key that points the downloads at a host of the user's choosing: one base URL
        /// or several separated by ',' (e.g. "http://127.0.0.1:8080/"). When set it replaces the
        /// built-in mirrors.
        /// </summary>
        public const string DownloadBaseUrlKey = "DownloadBaseURL";

        static readonly string[] DefaultUrls = { "https://download1.example/RentetiaGame/", "https://download2.example/RentetiaGame/" };
        static readonly string[] ChinaUrls = { "https://download-cn1.example/RentetiaGame/", "https://download-cn2.example/RentetiaGame/" };

        /// <summary>Name of the version file on the mirrors.</summary>
        public static string sceneVer = "SceneVer.txt";

        /// <summary>Download mirrors in the order they are tried; each ends with '/'.</summary>
        public static string[] baseUrl = DefaultUrls;

        /// <summary>The mirror GetFullDownloadPath uses.</summary>
        public static int baseUrlIndex = 0;

        /// <summary>
        /// Picks the mirrors for a region ("CN" or the default), unless the DownloadBaseURL setting
        /// names its own, and starts again from the first.
        /// </summary>
        public static void setBaseURL(string region)
        {
            string custom = PlayerPrefs.GetString(DownloadBaseUrlKey, string.Empty);
            if (!string.IsNullOrEmpty(custom))
            {
                List<string> urls = new List<string>();
                foreach (string url in custom.Split(','))
                {
                    string u = url.Trim();
                    if (u.Length == 0)
                        continue;
                    urls.Add(u.EndsWith("/") ? u : u + "/");
                }
                if (urls.Count > 0)
                {
                    baseUrl = urls.ToArray();
                    baseUrlIndex = 0;
                    return;
                }
            }
            baseUrl = region == "CN" ? ChinaUrls : DefaultUrls;
            baseUrlIndex = 0;
        }

        /// <summary>Web root of the current mirror.</summary>
        public static string root
        {
            get { return GetFullDownloadPath(string.Empty); }
        }

        /// <summary>URL of a file on mirror <paramref name="index"/>; past the last mirror, the last.</summary>
        public static string GetDownloadLink(string fileName, int index)
        {
            index = Mathf.Clamp(index, 0, baseUrl.Length - 1);
            return baseUrl[index] + fileName;
        }

        /// <summary>URL of a file on the mirror baseUrlIndex names.</summary>
        public static string GetFullDownloadPath(string fileName)
        {
            return GetDownloadLink(fileName, baseUrlIndex);
        }

        /// <summary>Adds a time query so caches between the app and the mirror fetch the file anew.</summary>
        public static string addTimeStamp(string url)
        {
            return url + (url.Contains("?") ? "&" : "?") + "t=" + DateTime.UtcNow.Ticks;
        }

        /// <summary>File name of the update APK on the mirrors and in the version map.</summary>
        public static string getApkFileName()
        {
            return "game.rentetia.hd." + appName + ".apk";
        }

        // --------------------------------------------------
        // Local files
        // --------------------------------------------------

        /// <summary>
        /// Path of a downloaded file: on an Android device the shared folder
        /// /sdcard/.RentetiaGame/uData (where the bundle loader and the device-id files look),
        /// elsewhere the uData folder under persistentDataPath. The sibling Photo folder holds
        /// photos. An empty name gives the folder itself.
        /// </summary>
        public static string GetDocFileName(string fileName)
        {
            string folder = Application.platform == RuntimePlatform.Android && Directory.Exists("/sdcard")
                ? "/sdcard/.RentetiaGame/uData"
                : Path.Combine(Application.persistentDataPath, "uData");
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            return string.IsNullOrEmpty(fileName) ? folder : Path.Combine(folder, fileName);
        }

        /// <summary>On iOS a file is kept out of device backups; other platforms keep no such flag.</summary>
        public static void SetIOSNoBackupFlag(string path)
        {
        }

        // --------------------------------------------------
        // Version map and CRC-32
        // --------------------------------------------------

        static Dictionary<string, string> mVerMap = new Dictionary<string, string>();

        /// <summary>
        /// Reads the version file: "key,value" lines, where the keys are "Ver"/"VerFree" (app
        /// versions), switches such as "GoogleDie", and file names with their CRC-32. The new map
        /// replaces the old one.
        /// </summary>
        public static void initSceneVerMaps(string context)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(context))
            {
                foreach (string line in context.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None))
                {
                    string[] segments = line.Split(',');
                    if (segments.Length < 2 || segments[0].Length == 0)
                        continue;
                    map[segments[0]] = segments[1].Trim();
                }
            }
            mVerMap = map;
        }

        /// <summary>Value of a key in the version map; empty when the key is not there.</summary>
        public static string getCRC32inVer(string key)
        {
            string value;
            if (key != null && mVerMap.TryGetValue(key, out value))
                return value;
            return string.Empty;
        }

        /// <summary>A CRC-32 hash (most significant byte first) as 8 upper-case hex digits.</summary>
        public static string FormatCRC32(byte[] hash)
        {
            StringBuilder builder = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
                builder.Append(b.ToString("X2"));
            return builder.ToString();
        }

        public static string GetCRC32(byte[] data)
        {
            using (Crc32 crc = new Crc32())
                return FormatCRC32(crc.ComputeHash(data));
        }

        /// <summary>CRC-32 of a file; empty when the file is not there.</summary>
        public static string GetCRC32(string filePath)
        {
            if (!File.Exists(filePath))
                return string.Empty;
            using (Crc32 crc = new Crc32())
            using (FileStream fs = File.OpenRead(filePath))
                return FormatCRC32(crc.ComputeHash(fs));
        }

        /// <summary>
        /// CRC-32 of a file into <paramref name="result"/>: empty for a missing file, and the
        /// exception when the file can't be read.
        /// </summary>
        public static IEnumerator GetCRC32(string filePath, CoroutineResult<string> result)
        {
            try
            {
                result.Set(GetCRC32(filePath), CoroutineError.None, null);
            }
            catch (Exception e)
            {
                result.Set(string.Empty, CoroutineError.CouldNotCaculateCRC32, e);
            }
            yield break;
        }

        static string CRC32PrefsKey(string fileName)
        {
            return "CRC32." + fileName;
        }

        /// <summary>The CRC-32 last computed for a downloaded file, so it need not be read again.</summary>
        public static string GetCRC32inPrefs(string fileName)
        {
            return PlayerPrefs.GetString(CRC32PrefsKey(fileName), string.Empty);
        }

        public static void SaveCRC32InPrefs(string fileName, string crc32)
        {
            PlayerPrefs.SetString(CRC32PrefsKey(fileName), crc32 ?? string.Empty);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Whether the downloaded file matches its CRC-32 in the version map. A file missing from
        /// the map fails with CouldNotFoundCRC32List, an unreadable one with CouldNotCaculateCRC32
        /// and the exception.
        /// </summary>
        public static IEnumerator isCRC32OK(string fileName, CoroutineResult<bool> result)
        {
            string verCrc32 = getCRC32inVer(fileName);
            if (string.IsNullOrEmpty(verCrc32))
            {
                result.Set(false, CoroutineError.CouldNotFoundCRC32List, null);
                yield break;
            }

            CoroutineResult<string> crc32 = new CoroutineResult<string>();
            yield return GetCRC32(GetDocFileName(fileName), crc32);
            if (crc32.Exception != null)
            {
                result.Set(false, CoroutineError.CouldNotCaculateCRC32, crc32.Exception);
                yield break;
            }

            SaveCRC32InPrefs(fileName, crc32.Value);
            result.Set(crc32.Value == verCrc32, CoroutineError.None, null);
        }

        // --------------------------------------------------
        // Device
        // --------------------------------------------------

        const string DeviceIdKey = "RentetiaUtility.DeviceID";

        /// <summary>IMEI of the phone, else its serial number; empty where the device has neither.</summary>
        public static string IMEI_or_Serial
        {
            get
            {
                string imei = PhoneUtils.GetIMEI();
                if (!string.IsNullOrEmpty(imei))
                    return imei;
                return PhoneUtils.GetSerialNumber() ?? string.Empty;
            }
        }

        /// <summary>
        /// The device's unique id; where the device gives none, an id made once and kept in
        /// PlayerPrefs.
        /// </summary>
        public static string GetDeviceID()
        {
            string id = PhoneUtils.GetUniqueId();
            if (!string.IsNullOrEmpty(id))
                return id;

            id = PlayerPrefs.GetString(DeviceIdKey, string.Empty);
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString(DeviceIdKey, id);
                PlayerPrefs.Save();
            }
            return id;
        }

        /// <summary>
        /// The device id the server handed out, kept DES-encrypted in the uData file: a file that
        /// holds one keeps it, else <paramref name="encrypted"/> is written. Returns the id.
        /// </summary>
        public static string GetDeviceIdFromFile(string encrypted, string fileName)
        {
            string path = GetDocFileName(fileName);
            try
            {
                if (File.Exists(path))
                {
                    string saved = File.ReadAllText(path);
                    if (!string.IsNullOrEmpty(saved))
                        return DecryptDES(saved);
                }
                File.WriteAllText(path, encrypted);
                return DecryptDES(encrypted);
            }
            catch (Exception e)
            {
                Debug.LogWarning("GetDeviceIdFromFile: " + e.Message);
                return string.Empty;
            }
        }

        // --------------------------------------------------
        // Encryption
        // --------------------------------------------------

        static readonly byte[] DesKey = Encoding.ASCII.GetBytes("RTDESKEY");
        static readonly byte[] DesIV = Encoding.ASCII.GetBytes("RTDES_IV");

        /// <summary>DES (CBC) of the UTF-16 text, as Base64.</summary>
        public static string EncryptDES(string text)
        {
            using (DES des = DES.Create())
            using (ICryptoTransform encryptor = des.CreateEncryptor(DesKey, DesIV))
            {
                byte[] data = Encoding.Unicode.GetBytes(text ?? string.Empty);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string DecryptDES(string base64)
        {
            using (DES des = DES.Create())
            using (ICryptoTransform decryptor = des.CreateDecryptor(DesKey, DesIV))
            {
                byte[] data = Convert.FromBase64String(base64.Trim());
                return Encoding.Unicode.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// The request token the upload and analytics servers check: the same DES over the UTF-8
        /// text as CustomStickerMgr.getDESCode, with the key fitted to DES's 8 bytes and the
        /// 8-character "HHmmssdd" time as IV.
        /// </summary>
        public static string CalculateAES(string text, string key, string iv)
        {
            string desKey = (key ?? string.Empty).PadRight(8, '0').Substring(0, 8);
            return CustomStickerMgr.getDESCode(text ?? string.Empty, desKey, iv);
        }

        /// <summary>
        /// Four 6-character short codes of a text: each 8 hex digits of its MD5, 30 bits of them,
        /// read 5 bits at a time as letters and digits.
        /// </summary>
        public static string[] ShortUrl(string text)
        {
            const string chars = "abcdefghijklmnopqrstuvwxyz0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string hex;
            using (MD5 md5 = MD5.Create())
                hex = FormatCRC32(md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)));

            string[] result = new string[4];
            for (int i = 0; i < 4; i++)
            {
                long bits = 0x3FFFFFFF & Convert.ToInt64(hex.Substring(i * 8, 8), 16);
                StringBuilder code = new StringBuilder(6);
                for (int j = 0; j < 6; j++)
                {
                    code.Append(chars[(int)(0x0000003D & bits)]);
                    bits >>= 5;
                }
                result[i] = code.ToString();
            }
            return result;
        }

        // --------------------------------------------------
        // PlayerPrefs keys and values
        // --------------------------------------------------

        static string PlayerKey(string prefix, string name)
        {
            if (string.IsNullOrEmpty(name))
                name = Lobby.BasicInfo.playerName;
            return string.IsNullOrEmpty(name) ? string.Empty : prefix + name;
        }

        /// <summary>Key of the player's red-code state (empty name: the logged-in player).</summary>
        public static string getRedCodeKey(string name)
        {
            return PlayerKey("RedCode.", name);
        }

        /// <summary>Key of the player's teaching state (empty name: the logged-in player).</summary>
        public static string getTeachOnKey(string name)
        {
            return PlayerKey("TeachOn.", name);
        }

        /// <summary>Key of the logged-in player's pending store receipts.</summary>
        public static string GetReceiptKey()
        {
            string player = Lobby.BasicInfo.playerName;
            return string.IsNullOrEmpty(player) ? string.Empty : GetDocFileName(player + ".receipt");
        }

        /// <summary>Stores a text URL-escaped, so any character survives the prefs file.</summary>
        public static void EscapeURLSetString(string key, string value)
        {
            PlayerPrefs.SetString(key, Uri.EscapeDataString(value ?? string.Empty));
            PlayerPrefs.Save();
        }

        public static string EscapeURLGetString(string key)
        {
            return Uri.UnescapeDataString(PlayerPrefs.GetString(key, string.Empty));
        }

        // --------------------------------------------------
        // Location
        // --------------------------------------------------

        const string LatitudeKey = "Location.Latitude";
        const string LongitudeKey = "Location.Longitude";

        /// <summary>Reads the location once, if the user allows it, and keeps it in PlayerPrefs.</summary>
        public static IEnumerator getLocationToPlayerPref()
        {
            if (!Input.location.isEnabledByUser)
                yield break;

            Input.location.Start(500f, 500f);
            int wait = 20;
            while (Input.location.status == LocationServiceStatus.Initializing && wait > 0)
            {
                yield return new WaitForSeconds(1f);
                --wait;
            }

            if (Input.location.status == LocationServiceStatus.Running)
            {
                PlayerPrefs.SetFloat(LatitudeKey, Input.location.lastData.latitude);
                PlayerPrefs.SetFloat(LongitudeKey, Input.location.lastData.longitude);
                PlayerPrefs.Save();
            }
            Input.location.Stop();
        }

        /// <summary>
        /// The player's kept location, for the server's records. No packet for it is known in
        /// this client, so it is only logged; nothing is kept when the user has not allowed it.
        /// </summary>
        public static IEnumerator sendLocationToServer(string playerName)
        {
            if (string.IsNullOrEmpty(playerName) || !PlayerPrefs.HasKey(LatitudeKey))
                yield break;

            Debug.Log(string.Format("Location of {0}: {1},{2}", playerName,
                PlayerPrefs.GetFloat(LatitudeKey), PlayerPrefs.GetFloat(LongitudeKey)));
        }

        // --------------------------------------------------
        // Screens and text
        // --------------------------------------------------

        /// <summary>
        /// Valid player names: not blank, at most 12 characters, no white space or control
        /// characters and no ',' (names travel in comma- and tab-separated lists). With
        /// <paramref name="showMessage"/> a rejected name is told to the user.
        /// </summary>
        public static bool isPlayerNameValid(string name, bool showMessage = true)
        {
            bool valid = !string.IsNullOrEmpty(name) && name.Length <= 12;
            if (valid)
            {
                foreach (char c in name)
                {
                    if (char.IsWhiteSpace(c) || char.IsControl(c) || c == ',')
                    {
                        valid = false;
                        break;
                    }
                }
            }
            if (!valid && showMessage)
                UIMsgBox.Show("名稱不可空白、含空格或逗號，且不可超過12個字", null, null, MsgBoxType.MsgBoxType_Ok);
            return valid;
        }

        public static long LongClamp(long value, long min, long max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        /// <summary>Path of a transform from its root, "Root/Child/Leaf".</summary>
        public static string GetFullName(Transform transform)
        {
            if (transform == null)
                return string.Empty;
            string name = transform.name;
            for (Transform parent = transform.parent; parent != null; parent = parent.parent)
                name = parent.name + "/" + name;
            return name;
        }

        /// <summary>Turns the server's &lt;color=#RRGGBB&gt;…&lt;/color&gt; marks into the labels' [RRGGBB]…[-].</summary>
        public static string ConvertToColorString(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            text = Regex.Replace(text, "<color=#?([0-9a-fA-F]{6})(?:[0-9a-fA-F]{2})?>", "[$1]");
            return text.Replace("</color>", "[-]");
        }

        /// <summary>Message for a failed image pick.</summary>
        public static string GetPickImageErrorMessage(PickImageResult.ResultError error)
        {
            switch (error)
            {
                case PickImageResult.ResultError.None:
                    return string.Empty;
                case PickImageResult.ResultError.Cancel:
                    return "已取消選取圖片";
                case PickImageResult.ResultError.NotFoundTakePhotoApp:
                case PickImageResult.ResultError.NotFoundGalleryApp:
                case PickImageResult.ResultError.NotFoundCropApp:
                    return "找不到可用的應用程式 (" + (int)error + ")";
                default:
                    return "選取圖片失敗 (" + (int)error + ")";
            }
        }

        /// <summary>The URL a sticker's QR code holds; empty when the texture has none.</summary>
        public static string getQRCodeURL(Texture texture)
        {
            Texture2D tex = texture as Texture2D;
            if (tex == null)
                return string.Empty;

            Color32[] pixels = tex.GetPixels32();
            byte[] rgba = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                rgba[i * 4] = pixels[i].r;
                rgba[i * 4 + 1] = pixels[i].g;
                rgba[i * 4 + 2] = pixels[i].b;
                rgba[i * 4 + 3] = pixels[i].a;
            }
            ZXing.LuminanceSource source = new ZXing.RGBLuminanceSource(rgba, tex.width, tex.height, ZXing.RGBLuminanceSource.BitmapFormat.RGBA32);
            ZXing.Result result = new ZXing.BarcodeReaderGeneric().Decode(source);
            return result == null ? string.Empty : result.Text;
        }

        /// <summary>
        /// Captures the screen into persistentDataPath/<paramref name="fileName"/> at the end of
        /// the frame; true once the file is written.
        /// </summary>
        public static IEnumerator StartCaptureScreen(string fileName, CoroutineResult<bool> result)
        {
            string path = Path.Combine(Application.persistentDataPath, fileName);
            try
            {
                if (File.Exists(path))
                    File.Delete(path);
            }
            catch (Exception e)
            {
                result.Set(false, CoroutineError.Unknow, e);
                yield break;
            }

            yield return new WaitForEndOfFrame();
            ScreenCapture.CaptureScreenshot(fileName);

            for (int frames = 0; frames < 60 && !File.Exists(path); frames++)
                yield return null;
            result.Set(File.Exists(path), CoroutineError.None, null);
        }

        /// <summary>Hands an image to the apps that take one (share sheet).</summary>
        public static void ShareImageToApp(string title, string imagePath, string message = null)
        {
            MediaUtils.SendMessage2App("image/*", title, message ?? string.Empty, imagePath);
        }

        /// <summary>Drops the tables read at start; called when the app quits.</summary>
        public static void Dispose()
        {
            mSystemMsgs.Clear();
            mNamedMsgs.Clear();
            mVerMap.Clear();
        }
    }

    /// <summary>The name Lobby.GameSelect and A.Link use for RentetiaUtility; it adds nothing.</summary>
    public sealed class DalleTia : RentetiaUtility
    {
    }
}
