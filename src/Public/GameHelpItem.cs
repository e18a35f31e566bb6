/*
 * Shows a game help image on an NGUI UITexture, downloading the image when the local copy's CRC32
 * differs from the version list. Load makes sure a GameHelp folder exists under the documents
 * path. It repeats downloadFile while advancing RentetiaUtility.baseUrlIndex, until the CRC
 * matches or the index passes the end of baseUrl, and then reads the file into a shared 900 by 420
 * texture. OnGUI shows a Downloading label while inCreate is set. GameHelpTitle fills a label with
 * a title looked up in a tab-separated text asset; it loads that asset from a bundle on first use
 * and then replays the pending request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UniRx;

namespace Public
{
    public class GameHelpItem : MonoBehaviour
    {
        /// <summary>
        /// Shared by every instance, so each successful Load overwrites the same texture object and
        /// points its own UITexture at it.
        /// </summary>
        static Texture2D tempTexture = null;

        /// <summary>
        /// Drops the static texture reference whenever any instance is destroyed, then hides this
        /// UITexture unless a load is still running.
        /// </summary>
        void OnDestroy()
        {
            if (tempTexture != null)
            {
                tempTexture = null;
            }
            Clear();
        }
        
        
        /// <summary>
        /// Set from the start of Load until it ends. It blocks a second coroutine in StartLoading,
        /// makes Clear do nothing and shows the OnGUI label.
        /// </summary>
        bool inCreate = false;
        GUIStyle centeredStyle;

        void OnGUI()
        {
            if (!inCreate)
                return;

            // The Label style is fetched once a GUI skin exists and is set to centre alignment.
            if (centeredStyle == null)
            {
                if (GUI.skin == null)
                    return;
                
                centeredStyle = GUI.skin.GetStyle("Label");
                if (centeredStyle == null )
                    return;
                centeredStyle.alignment = TextAnchor.MiddleCenter;
            }
            // A 200 by 200 box centred on the screen.
            GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 100, 200, 200),
                "<size=32>Downloading</size>");
        }

        private UITexture _texture;
        private UITexture texture
        {
            get
            {
                if (_texture == null)
                {
                    _texture = GetComponent<UITexture>();
                }
                return _texture;
            }
        }
        
        private string filename;

        /// <summary>
        /// Returns without loading when there is no UITexture, when an image is already assigned or
        /// while a load runs, so repeated calls start at most one coroutine.
        /// </summary>
        public void StartLoading()
        {
            if (texture == null)
            {
                return;
            }
            if (texture.mainTexture != null)
            {
                return;
            }
            if (inCreate)
                return;

            StartCoroutine(Load());
        }

        /// <summary>
        /// Clears only when no load is running, so a load in progress can still assign its texture.
        /// </summary>
        public void Clear()
        {
            if (texture == null)
            {
                return;
            }
            if (inCreate)
                return;
            
            texture.enabled = false;
            texture.mainTexture = null;
        }

        void CreateDir()
        {
            string dir = Utility.RentetiaUtility.GetDocFileName(string.Empty) + "/GameHelp";
            try
            {
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
            catch
            {
                // A failure to create the folder is shown with system message 12236 and is not
                // rethrown.
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(12236), null, null, MsgBoxType.MsgBoxType_Ok, 0);
            }
        }

        public IEnumerator Load()
        {
            inCreate = true;
            if (String.IsNullOrEmpty(filename))
            {
                // The file name is the great-grandparent's name followed by this object's name,
                // with any "(Clone)" removed. It is computed once and reused by later loads and
                // downloads.
                filename = gameObject.transform.parent.parent.parent.name + this.name;
                filename = filename.Replace("(Clone)", string.Empty);
            }
            
            CreateDir();
            
            string path = Utility.RentetiaUtility.GetDocFileName(string.Empty) + "/GameHelp";
            DirectoryInfo dic = new DirectoryInfo(path);
            if (dic == null)
            {
                Debug.Log("dic error: " + path);
                inCreate = false;
                yield break;
            }
            
            string varPath;
            varPath = Path.Combine(dic.FullName, filename + ".png");
            
            // baseUrlIndex is static state in RentetiaUtility and is reset here. The loop ends as
            // soon as the local CRC matches the version list, or after one download attempt per
            // entry of baseUrl.
            Utility.RentetiaUtility.baseUrlIndex = 0;
            while(Utility.RentetiaUtility.baseUrlIndex < Utility.RentetiaUtility.baseUrl.Length)
            {
                string crc = Utility.RentetiaUtility.GetCRC32(varPath);
                if (!crc.Equals(Utility.RentetiaUtility.getCRC32inVer(filename + ".png")))
                {
                    yield return StartCoroutine(downloadFile());
                }
                else
                {
                    break;
                }
                
                Utility.RentetiaUtility.baseUrlIndex++;
            }
            
            
            // The local file is read whether or not a download succeeded; a read error leaves the
            // UITexture unchanged.
            WWW www = new WWW("file:///" + varPath);
            while (!www.isDone && string.IsNullOrEmpty(www.error))
            {
                yield return 0;    
            }
            if (string.IsNullOrEmpty(www.error))
            {
                if ( tempTexture == null )
                    tempTexture = new Texture2D(900, 420, TextureFormat.ARGB32, false);
                www.LoadImageIntoTexture(tempTexture);
                texture.enabled = true;
                texture.mainTexture = tempTexture;
                texture.width = 900;
                texture.height = 420;
            }
            www.Dispose();
            www = null;
            inCreate = false;
        }
        
        public IEnumerator downloadFile()
        {
            string url = Utility.RentetiaUtility.GetFullDownloadPath("GameHelp/" + filename + ".png");
            string stampedUrl = Utility.RentetiaUtility.addTimeStamp(url);
            WWW www = new WWW(stampedUrl);
            // Polls once per frame until the request finishes or reports an error. On an error it
            // only logs and returns, so Load's loop moves on to the next baseUrlIndex.
            while (!www.isDone && string.IsNullOrEmpty(www.error))
            {
                yield return null;
            }
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("GameHelpItem.downloadFile www.error: " + www.error);
                www.Dispose();
                www = null;
                yield break;
            }

            string path = Utility.RentetiaUtility.GetDocFileName(string.Empty) + "/GameHelp";
            DirectoryInfo dic = new DirectoryInfo(path);
            if (dic == null)
            {
                Debug.Log("GameHelpItem.downloadFile path error: " + path);
                www.Dispose();
                www = null;
                yield break;
            }
            
            
            string varPath;
            varPath = Path.Combine(dic.FullName, filename + ".png");
            try
            {
                // Deletes the old file and writes the downloaded bytes in full.
                File.Delete(varPath);
                using (FileStream fs = new FileStream(varPath, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(www.bytes, 0, www.bytes.Length);
                    fs.Flush();
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.ToString());
                int hr = Utility.HResult.GetExceptionHResult(ex);
                // The two HResult codes singled out here get message 12054. Any other exception
                // shows 12236 and is sent to ErrorReport together with the file name.
                if (hr == -2147024784
                || hr == -2147024857
                    )
                {
                    //磁盘空间不足
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(12054), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                }
                else
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(12236), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                    string str = String.Format("GameHelpItem::downloadFile \nfile: {0}", this.filename);
                    ErrorReport.SendExceptionLog(str, ex);
                }
            }

            // Runs after the write attempt, whether or not it succeeded.
            Utility.RentetiaUtility.SetIOSNoBackupFlag(varPath);
            www.Dispose();
            www = null;
        }        
    }


    /// <summary>
    /// The title table is static and shared; the component on the bundle prefab only supplies the
    /// TextAsset it is parsed from.
    /// </summary>
    public class GameHelpTitle : MonoBehaviour
    {

        public TextAsset titleText;

        static Dictionary<string, string> titles = null;

        void initTitleText()
        {
            if (titles != null)
                return;

            titles = new Dictionary<string, string>();
            // Each line is split on tabs into a key and a title. Lines with fewer than two fields,
            // or with a blank key or title, are skipped, and for a repeated key the first line
            // wins. Keys are stored untrimmed: "help01\tTitle" maps help01 to Title.
            string[] lines = titleText.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
            for (int i = 0; i < lines.Length; ++i)
            {
                string[] fields = lines[i].Split(new char[] { '\t' });
                if (fields.Length < 2)
                    continue;
                if (String.IsNullOrEmpty(fields[0].Trim()) || String.IsNullOrEmpty(fields[1].Trim()))
                    continue;

                if (titles.ContainsKey(fields[0]))
                    continue;
                titles.Add(fields[0], fields[1]);
            }
        }

        /// <summary>
        /// Clears the table and any pending request, so the next setTitle loads the bundle again.
        /// </summary>
        public static void Dispose()
        {
            titles = null;
            tmpFileName = null;
            tmpLabel = null;
        }


        static string tmpFileName = null;
        static UILabel tmpLabel = null;
        static BundleLoader.OnComplete bhv;
        /// <summary>
        /// With the table loaded, the label gets the title for fileName, or fileName itself when
        /// there is no entry. Otherwise the request is parked in the static fields and the
        /// PublicGameHelpTitle bundle is requested with onTextLoaded as the callback. Only the
        /// latest parked request is replayed.
        /// </summary>
        public static void setTitle(String fileName, UILabel lbl)
        {
            if (lbl == null)
                return;
            if (titles == null)
            {
                tmpFileName = fileName;
                tmpLabel = lbl;

                string bundle = "PublicGameHelpTitle";
                // The callback delegate is created once and reused for every bundle request.
                if (bhv == null)
                {
                    bhv = new BundleLoader.OnComplete(onTextLoaded);
                }
                BundleLoader.Create(
                    bundle,
                    bhv, true, false);
                return;
            }

            if (titles.ContainsKey(fileName))
            {
                lbl.text = titles[fileName];
            }
            else
            {
                lbl.text = fileName;
            }

            tmpFileName = null;
            tmpLabel = null;
        }

        /// <summary>
        /// Builds the table from the loaded object's GameHelpTitle, replays the parked request and
        /// destroys the object. If the object has no such component, it is destroyed and the table
        /// stays null, so the next setTitle requests the bundle again.
        /// </summary>
        static void onTextLoaded(GameObject go)
        {
            if (go == null)
                return;
            GameHelpTitle ght = go.GetComponent<GameHelpTitle>();
            if (ght == null)
            {
                GameObject.Destroy(go);
                return;
            }

            ght.initTitleText();
            // titles is set by now, so this call takes the lookup branch and clears the parked
            // request.
            setTitle(tmpFileName, tmpLabel);

            GameObject.Destroy(go);
        }
    }

}
