/*
 * Lets the player replace, reset or delete their profile photo. Start wires the selection panel's
 * buttons. Gallery or camera picks come back through OnResult, and LoadTexture reads the picked
 * file and hands its bytes to upload. upload posts a JSON form to the image server, with the PNG
 * attached when bytes are present. On a reply of "1" with bytes, the image is cached under the
 * player's name in a Photo folder beside the documents folder; on failure, or on success without
 * bytes, that cached file is deleted. Coroutines are started on XMain.instance after checking
 * XMain.isDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using Obravo.UtilityLib.Media;
using Public;
using Utility;


namespace Public
{
    public class ImagePicker : MonoBehaviour, IPickImageListener
	{
        public GameObject selectPage;
        public GameObject btnSelectFromPhoto;
        public GameObject btnSelectFromCamera;
        public GameObject btnSelectDelete;
        public GameObject btnSelectClose;
        public GameObject btnSelectDefaultPhoto;
        /// <summary>
        /// uploadDefaultPhoto encodes this optional texture to PNG and uploads it once; the field
        /// is cleared after the upload starts.
        /// </summary>
        public Texture2D defaultPhoto;
        
        void Start()
        {
            UIEventListener.Get(btnSelectFromPhoto).onClick = delegate (UnityEngine.GameObject go)
            {
                openPhoto();
                selectPage.SetActive(false);

            };
            UIEventListener.Get(btnSelectFromCamera).onClick = delegate (UnityEngine.GameObject go)
            {
                openCamera();
                selectPage.SetActive(false);
            };
            UIEventListener.Get(btnSelectDelete).onClick = delegate (UnityEngine.GameObject go)
            {
                // Deleting starts an upload with no bytes, which sends the form without a file.
                if (!XMain.isDestroy)
                {
                    XMain.instance.StartCoroutine(upload(null,false));
                    selectPage.SetActive(false);
                }
            };
            UIEventListener.Get(btnSelectClose).onClick = delegate (UnityEngine.GameObject go)
            {
                selectPage.SetActive(false);
            };
            // The selection panel starts hidden; each button handler hides it again after acting.
            selectPage.SetActive(false);
            UIEventListener.Get(btnSelectDefaultPhoto).onClick = delegate (UnityEngine.GameObject go)
            {
                // The panel is hidden only when BundleLoader.Create returns true.
                if (BundleLoader.Create("PanelSelectDefaultPhoto", onSelectDefaultPhotoPanelLoaded, true, false))
                {
                    selectPage.SetActive(false);//防止loading时重复点击
                }
            };
        }

        void onSelectDefaultPhotoPanelLoaded( GameObject go)
        {
            if (null == go) return;
            // Places the loaded panel beside the selection page under the same parent, at the
            // parent's origin with unit scale.
            go.transform.parent = selectPage.transform.parent; 
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
        }
        //刷新显示删除按钮
        public void initDelButton()
        {
            // Positions are set to absolute values, so repeated calls do not accumulate offsets.
            // The delete button is always hidden here.
            btnSelectDefaultPhoto.SetActive(true);
            btnSelectFromPhoto.transform.localPosition = new Vector3(0f, 87f);
            btnSelectFromCamera.transform.localPosition = new Vector3(0f, -3f);
            btnSelectDefaultPhoto.transform.localPosition = new Vector3(0f, -93f); 
            btnSelectDelete.SetActive(false);
           
            // On iOS and the macOS editor the camera button is hidden and the others shift 30
            // units: gallery moves from 87 to 57 and default photo from -93 to -63.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
            {
                NGUITools.SetActive(btnSelectFromCamera, false);
                Vector3 tmp = btnSelectFromPhoto.transform.localPosition;
                tmp.y = tmp.y - 30;
                btnSelectFromPhoto.transform.localPosition = tmp;

                tmp = btnSelectDelete.transform.localPosition;
                tmp.y = tmp.y + 30;
                btnSelectDelete.transform.localPosition = tmp;

                tmp = btnSelectDefaultPhoto.transform.localPosition;
                tmp.y = tmp.y + 30;
                btnSelectDefaultPhoto.transform.localPosition = tmp;

            }
        }

        public void openPhoto()
        {
            // The result arrives later through OnResult, because this object is passed as the
            // listener.
            MediaUtils.PickImage(MediaUtils.ImageSource.Gallery, 128, this);
        }

        public void openCamera()
        {
            MediaUtils.PickImage(MediaUtils.ImageSource.Camera, 128, this);
        }

        public void OnResult(PickImageResult result)
        {
            // Loading starts only when the pick succeeded and XMain still exists; every other case
            // shows the message mapped from result.Error.
            if (result.Error == PickImageResult.ResultError.None && !XMain.isDestroy)
            {
                XMain.instance.StartCoroutine(LoadTexture(result.ImagePath));
            }
            else
            {
                string message = Utility.RentetiaUtility.GetPickImageErrorMessage(result.Error);

                UIMsgBox.Show(message, null, null, MsgBoxType.MsgBoxType_Ok);
            }
        }

        IEnumerator LoadTexture(string filePath)
        {
            // Unless the lobby's basic info is available, nothing happens, and the picked file is
            // not deleted either.
            if (!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
            {
                // The picked path is read through WWW as a file URL. A read error, null bytes and
                // empty bytes each get their own message instead of an upload.
                string picturePath = "file:///" + filePath;
                WWW picture = new WWW(picturePath);
                yield return picture;
                if (!string.IsNullOrEmpty(picture.error))
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(SystemMessageDefine.S21204) + picture.error, null, null, MsgBoxType.MsgBoxType_Ok);
                }
                else if (picture.bytes == null)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(SystemMessageDefine.S21205), null, null, MsgBoxType.MsgBoxType_Ok);
                }
                else if (picture.bytes.Length == 0)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(SystemMessageDefine.S21206), null, null, MsgBoxType.MsgBoxType_Ok);
                }
                else
                {
                    // Waits for the whole upload coroutine to finish before the temporary picked
                    // file is deleted below.
                    yield return upload(picture.bytes, false);
                }

                //把临时数据删掉
                try
                {
                    // Runs after every read outcome; a failed delete is ignored.
                    File.Delete(filePath);
                }
                catch { }

            }
            yield break;
        }

        /// <summary>
        /// These fields are serialised by name into the form's json field. crc is empty when no
        /// image is sent, and data holds the local send time.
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

        IEnumerator saveFile(byte[] bytes, string fileName)
        {
            string fullpath = null;
            try
            {
                // The same folder getPhotoFile uses: a Photo directory beside the documents path,
                // created on demand.
                string savePath = RentetiaUtility.GetDocFileName(string.Empty) + "/../Photo";
                if (!Directory.Exists(savePath))
                {
                    Directory.CreateDirectory(savePath);
                }
                DirectoryInfo dir = new DirectoryInfo(savePath);

                // A null or empty fileName stores the image under the player's name, the same name
                // deletePhoto removes.
                if (string.IsNullOrEmpty(fileName))
                    fullpath = Path.Combine(dir.FullName, Lobby.BasicInfo.playerName);
                else
                    fullpath = Path.Combine(dir.FullName, fileName);

                // Clears any previous file first; File.Delete does not throw when the file is
                // missing.
                File.Delete(fullpath);
                using (FileStream fileStream = new FileStream(fullpath, FileMode.Create, FileAccess.Write))
                {
                    fileStream.Write(bytes, 0, bytes.Length);
                    fileStream.Flush();
                }

            }
            catch (Exception ex)
            {
                UnityEngine.Debug.Log(ex.ToString());

                // An IOException shows S12054 and any other exception shows S12236. Both cases are
                // also logged and sent through ErrorReport.
                int systemMessageDefine = SystemMessageDefine.S12236;
                if (ex is IOException)
                    systemMessageDefine = SystemMessageDefine.S12054;


                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(systemMessageDefine), null, null, MsgBoxType.MsgBoxType_Ok);

                ErrorReport.SendDebugLog("ImagePicker", "fileName : " + fileName, ex.ToString(), null);
            }

            Utility.RentetiaUtility.SetIOSNoBackupFlag(fullpath);
            yield break;
        }

        /// <summary>
        /// Returns the full path of name inside the Photo folder, creating the folder if needed, or
        /// an empty string if any step throws.
        /// </summary>
        private string getPhotoFile(string name)
        {
            try
            {
                string savePath = RentetiaUtility.GetDocFileName(string.Empty) + "/../Photo";
                if (!Directory.Exists(savePath))
                {
                    Directory.CreateDirectory(savePath);
                }
                DirectoryInfo dir = new DirectoryInfo(savePath);
                return Path.Combine(dir.FullName, name);
            }
            catch { }
            return string.Empty;
        }

        /// <summary>
        /// Deletes the locally cached photo named after the player. An empty player name skips
        /// deletion, and every exception is swallowed.
        /// </summary>
        private void deletePhoto()
        {
            try
            {
                string filename = Lobby.BasicInfo.playerName;
                if (!string.IsNullOrEmpty(filename))
                {
                    string path = getPhotoFile(filename);
                    if (!string.IsNullOrEmpty(path))
                    {
                        if (System.IO.File.Exists(path))
                        {
                            try
                            {
                                System.IO.File.Delete(path);
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Posts the photo, or a form without a file when imageBytes is null, and reacts to the
        /// reply. silentMode suppresses the loading overlay and message boxes, but not the local
        /// file changes or the photo refresh.
        /// </summary>
        IEnumerator upload(byte[] imageBytes, bool silentMode)
        {
            if(!silentMode)
                XMain.instance.ShowLoading(null, 20, true);

            string url = "https://images.photoservice.example/getimgV2.ashx";
            // A single DateTime.Now reading feeds both the HHmmssdd value passed to getDESCode and
            // the data field, so both describe the same moment.
            DateTime now = DateTime.Now;
            string md5Name = UITextureWithUserPhoto.getMD5(Lobby.BasicInfo.playerName);
            uploadData payload = new uploadData();
            payload.type = "UpLoadHeadIMG";
            payload.aes = UITextureWithUserPhoto.getDESCode(md5Name, "AES_KEY_PLACEHOLDER", now.ToString("HHmmssdd"));
            payload.nickMD5 = md5Name;
            if (imageBytes != null)
            {
                payload.crc = RentetiaUtility.GetCRC32(imageBytes);
            }
            else
            {
                payload.crc = "";
            }
            payload.GameName = "TW";
            payload.data = now.ToString("yyyy-MM-dd HH:mm:ss");
            WWWForm form = new WWWForm();
            form.AddField("json", JsonConvert.SerializeObject(payload));

            // An empty array sends no file, like null, although its CRC is still computed above.
            if (imageBytes != null && imageBytes.Length > 0)
            {
                form.AddBinaryData("fileUpload", imageBytes, Lobby.BasicInfo.playerName + ".png", "image/png");
            }
            WWW request = new WWW(url, form);
            // Polls once per frame until the request finishes or reports an error.
            while (!request.isDone && string.IsNullOrEmpty(request.error))
            {
                yield return null;
            }
            if (request == null)
            {
                if(!silentMode)
                {
                    string message = (imageBytes == null) ? Utility.RentetiaUtility.GetSystemMsg(SystemMessageDefine.S21245) : Utility.RentetiaUtility.GetSystemMsg(SystemMessageDefine.S21244);
                    UIMsgBox.Show(message, null, null, MsgBoxType.MsgBoxType_Ok);
                }
                
                deletePhoto();
            }
            else if (!string.IsNullOrEmpty(request.error) || request.bytes.Length == 0 || string.IsNullOrEmpty(request.text) || !request.text.Equals("1"))
            {
                // Reached for a transport error, an empty body, or any reply other than exactly
                // "1". The appended detail is the error when present, otherwise the reply text.
                string message = string.Empty;
                if (!string.IsNullOrEmpty(request.error))
                {
                    message = Utility.RentetiaUtility.GetSystemMsg(SystemMessageDefine.S21209) + request.error;
                }
                else if (!string.IsNullOrEmpty(request.text))
                {
                    message = Utility.RentetiaUtility.GetSystemMsg(SystemMessageDefine.S21209) + request.text;
                }

                if (!silentMode)
                {
                    // The prefix separates a failed upload with a file (S21208) from a failed
                    // request without one (S21207).
                    message = ((imageBytes != null) ? (Utility.RentetiaUtility.GetSystemMsg(SystemMessageDefine.S21208) + message) : (Utility.RentetiaUtility.GetSystemMsg(SystemMessageDefine.S21207) + message));
                    UIMsgBox.Show(message, null, null, MsgBoxType.MsgBoxType_Ok);
                }
                
                deletePhoto();
            }
            else if (request.text.Equals("1"))
            {
                // Success without a file shows S21210 and deletes the local copy; success with a
                // file caches it through saveFile.
                if (imageBytes == null)
                {
                    if(!silentMode)
                    {
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(SystemMessageDefine.S21210), null, null, MsgBoxType.MsgBoxType_Ok);
                    }
                    
                    deletePhoto();
                }
                else if (!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
                {
                    if (!silentMode)
                    {
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(SystemMessageDefine.S21211), null, null, MsgBoxType.MsgBoxType_Ok);
                    }
                    
                    // The image is saved under the player's name because fileName is null.
                    yield return saveFile(imageBytes, null);
                }
            }
            // Runs after every outcome, success or failure, whenever the lobby's basic info
            // exists.
            if (!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
            {
                XMain.instance.lobby.basicInfo.updateSelfPhoto();
            }
            if(!silentMode)
            {
                // Restores the button layout and removes the loading overlay, both only when the
                // overlay was shown at the start.
                initDelButton();
                XMain.instance.DestroyLoading();
            }
            
            yield break;
        }

        /// <summary>
        /// Uploads non-silently, then deletes the file at imgPath if it exists.
        /// </summary>
        IEnumerator uploadIOS(byte[] a_photo, string imgPath)
        {
            yield return upload(a_photo,false);
            if (File.Exists(imgPath))
                File.Delete(imgPath);
        }

        /// <summary>
        /// Asks the Android picker plugin for its channel string through JNI, then removes every
        /// slash and trims surrounding whitespace. Any exception is logged and yields an empty
        /// string.
        /// </summary>
        public static string getInstallSourceString()
        {

            try
            {
                AndroidJNI.AttachCurrentThread();
                using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        using (AndroidJavaClass imagePickerClass = new AndroidJavaClass("com.obravo.unitysmsmanager.UnityImagePicker"))
                        {
                            AndroidJavaObject imagePicker = imagePickerClass.CallStatic<AndroidJavaObject>("GetImagePickerInst", new object[0]);

                            imagePicker.CallStatic("Init", activity);
                            return imagePicker.Call<string>("getChannel", new object[0]).Replace("/", string.Empty).Trim();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.Log("getInstallSourceString Error:" + ex.ToString());
            }
            return string.Empty;
        }


        //如果有默认图片image texture，需要上传到文件服务器；
        //silentMode：开启静默模式时不显示loading，不弹msgbox
        public void uploadDefaultPhoto(bool silentMode = false)
        {
            // A missing texture or a destroyed XMain leaves defaultPhoto untouched. Otherwise the
            // field is cleared right after the coroutine starts, so a second call does nothing.
            if (defaultPhoto != null)
            {
                if (!XMain.isDestroy)
                {
                    XMain.instance.StartCoroutine(doUploadDefaultPhoto(defaultPhoto.EncodeToPNG(), silentMode));
                    defaultPhoto = null;
                }
            }
        }

        /// <summary>
        /// Waits for upload to finish, passing silentMode through.
        /// </summary>
        IEnumerator doUploadDefaultPhoto(byte[] a_photo, bool silentMode)
        {
            yield return upload(a_photo, silentMode);
        }
    }
}
