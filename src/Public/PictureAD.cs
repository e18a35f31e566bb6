/*
 * Shows an advertisement picture, cached on disk in the documents folder's AD directory, and opens
 * a link when it is tapped. loadPicAD stores the picture and click URLs, derives the cache file
 * name and starts Load. Load uses the cached copy only if its CRC32 matches the expected value;
 * otherwise it downloads the picture, writes it and checks again. If no valid file results or the
 * texture fails to load, close hides the panel and clears the stored URLs and file name.
 */
using UnityEngine;
using System.Collections;
using System.IO;

namespace Public {
    public class PictureAD : MonoBehaviour {
        public UITexture picAD;
        public GameObject btnClose;
        string m_urlPic = null;
        string m_urlClick = null;
        string filename = null;

        // Use this for initialization
        void Start () {
            if (picAD != null) {
                // Tapping the picture goes to OnBtn_Pic; the close button only hides the panel.
                UIEventListener.Get(picAD.gameObject).onClick = OnBtn_Pic;
            }
            
            if (btnClose != null) {
                UIEventListener.Get (btnClose).onClick =
                    delegate(GameObject go) {
                        close();
                    };
            }
        }

        public void loadPicAD(string picURL, string clickURL) {
            m_urlPic = picURL;
            m_urlClick = clickURL;
            // The cache name is the text after the last slash, e.g. "ads/banner.png" gives
            // "banner.png"; with no slash LastIndexOf gives -1, so the whole URL is used.
            filename = m_urlPic.Substring(m_urlPic.LastIndexOf('/') + 1);
            // The panel is shown at once, but the picture stays hidden until Load has a texture
            // for it.
            picAD.gameObject.SetActive(false);
            gameObject.SetActive(true);
            StartCoroutine (Load ());
        }

        string getLocalFile() {
            // Returns a file URL only for a file whose CRC32 equals the value getCRC32inVer gives
            // for its name. A missing file, a mismatch or any exception yields null, which makes
            // Load download.
            try {
                if (string.IsNullOrEmpty (filename))
                    return null;

                // Creating the folder here means it exists before downloadFile writes into it,
                // since Load always checks the local file first.
                CreateDir ();
                string path = Utility.RentetiaUtility.GetDocFileName (string.Empty) + "/AD";
                DirectoryInfo theFolder = new DirectoryInfo (path);
                if (theFolder == null) {
                    return null;
                }

                string filepath = Path.Combine (theFolder.FullName, filename);
                if (!File.Exists (filepath)) {
                    return null;
                }

                string crc32 = Utility.RentetiaUtility.GetCRC32 (filepath);
                string crcinVer = Utility.RentetiaUtility.getCRC32inVer (filename);
                if (!crc32.Equals (crcinVer)) {
                    return null;
                }
                return "file:///" + filepath;
            } catch {
                return null;
            }
        }

        public IEnumerator Load() {
            string url = getLocalFile ();
            if (string.IsNullOrEmpty (url)) {
                // After the download the CRC check is repeated, so a failed or corrupted write
                // ends in close rather than showing the file.
                yield return StartCoroutine (downloadFile ());
                url = getLocalFile ();
            }

            if (string.IsNullOrEmpty (url)) {
                close ();
                yield break;
            }

            WWW www = new WWW(url);

            while(!www.isDone) {
                yield return www;
            }
            if (string.IsNullOrEmpty (www.error)) {
                picAD.gameObject.SetActive (true);
                picAD.mainTexture = www.texture;
                picAD.MakePixelPerfect ();
            } else {
                close ();
            }
            www.Dispose ();
            www = null;
        }

        void close() {
            gameObject.SetActive (false);
            picAD.gameObject.SetActive (false);
            m_urlPic = null;
            m_urlClick = null;
            filename = null;
        }

        void CreateDir() {
            string path = Utility.RentetiaUtility.GetDocFileName (string.Empty) + "/AD";
            try {
                if (!Directory.Exists (path)) {
                    Directory.CreateDirectory (path);
                }
            } catch { 
                UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (12236), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
        }

        public IEnumerator downloadFile() {
            WWW www = new WWW(m_urlPic);

            // Polls each frame until the request finishes or reports an error; on error nothing is
            // written.
            while (!www.isDone && string.IsNullOrEmpty (www.error)) {
                yield return null;
            }

            if (!string.IsNullOrEmpty(www.error)) {
                www.Dispose ();
                www = null;
                yield break;
            }

            string path = Utility.RentetiaUtility.GetDocFileName (string.Empty) + "/AD";
            DirectoryInfo theFolder = new DirectoryInfo (path);
            if (theFolder == null) {
                www.Dispose ();
                www = null;
                yield break;
            }

            string filepath = Path.Combine (theFolder.FullName, filename);
            try {
                // Any previous cached copy is removed before the new bytes are written.
                File.Delete (filepath);
                using (FileStream sourceStream = new FileStream(filepath, FileMode.Create, FileAccess.Write))
                {
                    sourceStream.Write(www.bytes, 0, www.bytes.Length);
                    sourceStream.Flush();
                }
            } catch (System.Exception e) {
                Debug.Log (e.ToString ());

                int systemCode = 12236;

                // An IOException selects a different system message code from other failures.
                // Either way the error is shown and reported, and Load's later CRC check decides
                // whether the file is used.
                if (e is IOException) {
                    systemCode = 12054;
                }

                UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (systemCode), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                ErrorReport.SendDebugLog ("PictureAD", "m_urlPic : " + m_urlPic, e.ToString (), null);
            }
            Utility.RentetiaUtility.SetIOSNoBackupFlag (filepath);
            www.Dispose ();
            www = null;
        }

        void OnBtn_Pic (GameObject go) {
            if (string.IsNullOrEmpty (m_urlClick))
                return;

            // The link opens, and the panel closes, only when m_UseStorePoint is set; otherwise
            // taps are ignored.
            if (Utility.RentetiaUtility.m_UseStorePoint) {
                Application.OpenURL (m_urlClick);
                close ();
            }
        }
    }
}
