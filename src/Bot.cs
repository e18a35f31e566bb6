/*
 * Drives one automated game client through login, profile info, periodic chat and a photo upload.
 * StartLogin stores the credentials, builds a fresh controller through reset and starts a
 * GraphicUpdate tick every 0.1 s that performs the login and then pumps the controller. When
 * packet type 3 arrives, recvBasicInfo takes the account name from it, starts Chat every 5 s, and
 * starts a coroutine that uploads a local photo and then saves it. Login failures and disconnects
 * write the reason into the GameObject name and call reset, which starts over at step 0 under the
 * same tick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using System.Text;
using System.IO;


public class Bot : MonoBehaviour
{
    /// <summary>
    /// Json.NET serializes this struct into the "json" form field, and the field names become the
    /// JSON keys, so renaming a field changes the request.
    /// </summary>
    public struct uploadData
    {
        public string type;
        public string aes;
        public string nickMD5;
        public string crc;
        public string GameName;
        public string data;
    }

    /// <summary>
    /// Null until reset runs, and GraphicUpdate dereferences it without a check, so StartLogin has
    /// to come first.
    /// </summary>
    MyMainController controller;
    /// <summary>
    /// 0 means login has not yet been accepted, 1 means it was sent, 2 is set by OnLoginSuccess,
    /// and 3 follows on the next tick; any value above 0 keeps the controller ticking.
    /// </summary>
    int step;
    string loginName = string.Empty;
    string loginPWD = string.Empty;

    /// <summary>
    /// Chat picks one of these at random for each sticker message.
    /// </summary>
    string[] stickerPrefixName = new string[] { "010", "042", "044", "045" };

    /// <summary>
    /// reset leaves the credentials untouched, so every retry after a failure logs in with the same
    /// account.
    /// </summary>
    public void StartLogin(string a_name, string a_password)
    {
        loginName = a_name;
        loginPWD = a_password;
        reset();
        InvokeRepeating("GraphicUpdate", 0f, .1f);
    }

    /// <summary>
    /// reset also calls this. It unhooks every handler added in reset and OnMainServiceCreated
    /// before disposing, so events from the old controller cannot reach this bot once a new
    /// controller replaces it.
    /// </summary>
    void OnDestroy()
    {
        CancelInvoke("Chat");
        if (controller != null)
        {
            if (controller.main != null)
            {
                controller.main.onLoginSuccess -= OnLoginSuccess;
                controller.main.onLoginFailed -= OnLoginFailed;
                controller.main.onRcvAMGMsg -= OnRcvAMGMsg;
                controller.main.isLobbyExist -= isLobbyExist;
                controller.main.onDisconnect -= OnDisconnect;
            }
            controller.onDisconnect -= OnLostController;
            controller.onMainServiceCreated -= OnMainServiceCreated;

            controller.Dispose();
            controller = null;
        }
    }

    /// <summary>
    /// Login is attempted only at step 0. If Login returns false, step stays 0 and the next tick
    /// retries.
    /// </summary>
    void GraphicUpdate()
    {
        if (step == 0)
        {
            // Guest login is chosen only when both the name and the password are empty.
            if (string.IsNullOrEmpty(loginName) && string.IsNullOrEmpty(loginPWD))
            {
                MainService.loginType = MainService.LoginType.LoginByGuest;
            }
            else
            {
                MainService.loginType = MainService.LoginType.LoginByOldAccount;
            }
            if (controller.Login(loginName, loginPWD, string.Empty)) step = 1;
        }
        else if (step == 2)
        {
            // name is the GameObject's name, so this write shows the state in the hierarchy.
            name = "LoginSuccess";
            step = 3;
        }
        if (0 < step)
        {
            bool ret = controller.update();
            controller.graphicThreadTick();
        }
    }

    /// <summary>
    /// A random value in 0–99 that is 50 or above sends a sticker, which gives even odds. For
    /// example, prefix "042" with index 3 builds "f", a control character, "042", "00" and "3",
    /// which is then encoded as UTF-16.
    /// </summary>
    void Chat()
    {
        byte[] contentData;

        System.Random r = new System.Random();
        if (r.Next(0, 100) >= 50)
        {
            int stickerIdx = r.Next(0, stickerPrefixName.Length);
            string sPrefix = stickerPrefixName[stickerIdx];

            // Next's upper bound is exclusive, so the index is 1 through 6.
            int stickerName = r.Next(1, 7); //貼圖有6個表情
            contentData = System.Text.UnicodeEncoding.Unicode.GetBytes("f" + System.Convert.ToChar(0x1b) + sPrefix + "00" + stickerName.ToString());
        }
        else
        {
            contentData = System.Text.UnicodeEncoding.Unicode.GetBytes("f" + "大家好我是機器人 " + name + ", 我只會發話跟發貼圖, 發錢請找老闆");
        }

        // Two fixed bytes are placed ahead of the encoded content to form the packet.
        byte[] packData = A.NetUtil.Concat(new byte[][] { new byte[] { 0x0, 0x11 }, contentData });
        if (packData != null)
        {
            bool bRet = controller.main.Transmit(packData);
        }
    }

    /// <summary>
    /// The old controller is torn down before the new one is subscribed, and setting step to 0
    /// makes the next GraphicUpdate tick log in again.
    /// </summary>
    void reset()
    {
        OnDestroy();
        controller = new MyMainController();
        controller.onMainServiceCreated += OnMainServiceCreated;
        controller.onDisconnect += OnLostController;
        step = 0;
    }

    /// <summary>
    /// This is the only place where the main service's events are hooked, so they exist only after
    /// the controller reports creation. It also routes packet type 3 to recvBasicInfo.
    /// </summary>
    private void OnMainServiceCreated()
    {
        //登入的回報
        controller.main.onLoginSuccess += OnLoginSuccess;
        controller.main.onLoginFailed += OnLoginFailed;
        controller.main.onRcvAMGMsg += OnRcvAMGMsg;
        controller.main.isLobbyExist += isLobbyExist;
        controller.main.onDisconnect += OnDisconnect;

        bool bRet = controller.main.addPacketProcessor(3, recvBasicInfo);
    }

    void OnLostController(string a_reason)
    {
        reset();
    }

    private void OnLoginSuccess()
    {
        step = 2;
    }

    void OnLoginFailed(string msg, string subMsg)
    {
        // Keeps the failure text visible as the object's name while login restarts.
        name = msg + " " + subMsg;
        reset();
    }

    void OnRcvAMGMsg(string msg)
    {
    }

    /// <summary>
    /// Returns true only between OnLoginSuccess and the next tick, which moves step from 2 to 3.
    /// </summary>
    bool isLobbyExist()
    {
        return step == 2;
    }

    void OnDisconnect(string reason)
    {
        name = reason;
        reset();
    }

    /// <summary>
    /// Reads a length-prefixed UTF-16 string: the length sits at offset 23, and the text starts at
    /// 25. For example, l0 = 40 needs data.Length of at least 65. The string is split on tabs, and
    /// with three or more fields the second one becomes the name. Whatever the packet holds, the
    /// method returns true.
    /// </summary>
    bool recvBasicInfo(ref byte[] data)
    {
        int n0 = 23;
        if (data.Length > 25)
        {
            int l0 = A.NetUtil.ReadLength(data, n0);
            n0 += 2;
            if ((n0 + l0) <= data.Length)
            {
                string[] _t = Public.TextTool.safeGetUTF16String(data, n0, l0).Split('\t');
                if (_t.Length >= 3)
                {
                    name = _t[1];

                    InvokeRepeating("Chat", 0, 5);

                    StartCoroutine(LoadTextureTest());
                }

                n0 += l0;
            }
        }

        return true;
    }


    /// <summary>
    /// Polls every 2 s. Once a file named after this GameObject exists, it reads the file through a
    /// file URL and uploads it. Until then, it copies the "Rosalind" photo, if present, to that
    /// name so that a later pass finds it.
    /// </summary>
    IEnumerator LoadTextureTest()
    {
        string sIconPath = getPhotoFile("Rosalind");
        string sOutFileName = getPhotoFile(gameObject.name);

        while (true)
        {
            if (System.IO.File.Exists(sOutFileName))
            {
                string iconUrl = "file:///" + getPhotoFile(gameObject.name);

                WWW www = new WWW(iconUrl);
                yield return www;

                // A read error or empty bytes renames the object and resets, which ends the loop
                // without uploading.
                if (string.IsNullOrEmpty(www.error) == false)
                {
                    gameObject.name = "Read File Failed";
                    reset();
                    break;
                }

                if (www.bytes == null || www.bytes.Length == 0)
                {
                    gameObject.name = "www.bytes == null || www.bytes.Length == 0";
                    reset();
                    break;
                }

                StartCoroutine(upload(gameObject.name, www.bytes, false));
                break;
            }

            if (System.IO.File.Exists(sIconPath))
            {
                System.IO.File.Copy(sIconPath, sOutFileName, true);
            }

            yield return new WaitForSeconds(2.0f);
        }
    }

    /// <summary>
    /// Posts the JSON metadata with the optional PNG bytes and yields until the request is done.
    /// Only a response text of exactly "1" counts as success, and then the photo bytes are saved
    /// locally under the bot's name.
    /// </summary>
    IEnumerator upload(string a_fileName, byte[] a_photo, bool silentMode)
    {
        string url = "https://images.example/getimgV2.ashx";
        DateTime dt = DateTime.Now;
        // The nickname hash and the time-based code are both derived from the current object name.
        string md5 = Public.UITextureWithUserPhoto.getMD5(this.name);

        uploadData ud = new uploadData();
        ud.type = "UpLoadHeadIMG";
        ud.aes = Public.UITextureWithUserPhoto.getDESCode(md5, "AES_KEY_PLACEHOLDER", dt.ToString("HHmmssdd"));
        ud.nickMD5 = md5;
        // The CRC is taken from the file on disk, not from a_photo.
        ud.crc = Utility.RentetiaUtility.GetCRC32(getPhotoFile(a_fileName));
        ud.GameName = "TW";
        ud.data = dt.ToString("yyyy-MM-dd HH:mm:ss");

        string data = JsonConvert.SerializeObject(ud);

        string[] nameField ={
            "json",
        };
        string[] fileField ={ "fileUpload", };
        string[] mimeType ={ "image/png", };

        WWWForm headerForm = new WWWForm();
        headerForm.AddField(nameField[0], data);
        if (a_photo != null && a_photo.Length > 0)
        {
            headerForm.AddBinaryData(fileField[0], a_photo, name + ".png", mimeType[0]);
        }
        WWW _wwwHeader = new WWW(url, headerForm);
        while (true)
        {
            if (_wwwHeader.isDone)
            {
                if (_wwwHeader == null)
                {
                    if ( a_photo == null ) {
                        Debug.Log(name + ":刪除失敗");
                    } else {
                        Debug.Log(name + ":上傳失敗");
                    }
                }
                else if (string.IsNullOrEmpty(_wwwHeader.error) == false ||
                    _wwwHeader.bytes.Length == 0 || string.IsNullOrEmpty(_wwwHeader.text) || _wwwHeader.text.Equals("1") == false)
                {
                    if (!string.IsNullOrEmpty(_wwwHeader.error))
                    {
                        Debug.Log(name + ":錯誤代碼:" + _wwwHeader.error);
                    }
                    else if (!string.IsNullOrEmpty(_wwwHeader.text))
                    {
                        Debug.Log(name + ":錯誤代碼:" + _wwwHeader.text);
                    }
                }
                else if (_wwwHeader.text.Equals("1"))
                {
                    if ( a_photo == null ) {
                        Debug.Log ( name + ":刪除成功" );
                    }
                    else {
                        yield return StartCoroutine(saveFile(a_photo));
                        break;
                    }
                }
                break;
            }
            yield return _wwwHeader;
        }
    }

    /// <summary>
    /// Resolves the Photo folder beside the documents folder. FullName normalizes the "/../"
    /// segment, and the given name is appended; the folder is not created here.
    /// </summary>
    string getPhotoFile(string name)
    {
        string path = (
            Utility.RentetiaUtility.GetDocFileName(string.Empty) + "/../" + "Photo"
        );
        DirectoryInfo info = new DirectoryInfo(path);
        if (info == null)
        {
            return string.Empty;
        }
        else
        {
            return System.IO.Path.Combine(info.FullName, name);
        }
    }

    /// <summary>
    /// Deletes any existing file first, then writes the bytes to Photo/&lt;name&gt;. Exceptions are
    /// logged and not rethrown, and since the method never yields before finishing, the caller
    /// resumes at once.
    /// </summary>
    IEnumerator saveFile(byte[] bytes)
    {
        string path = (
            Utility.RentetiaUtility.GetDocFileName(string.Empty) + "/../" + "Photo"
        );
        DirectoryInfo info = new DirectoryInfo(path);
        if (info != null)
        {
            string fullFilePath = System.IO.Path.Combine(info.FullName, this.name);

            try
            {
                System.IO.File.Delete(fullFilePath);

                System.IO.FileStream fs = new System.IO.FileStream(fullFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                fs.Write(bytes, 0, bytes.Length);
                fs.Close();
            }
            catch (System.IO.IOException e)
            {
                Debug.Log(e);
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
        yield break;
    }
}
