/*
 * Shows a player's avatar on an NGUI widget: a real photo in a UITexture when one can be found,
 * otherwise a default sprite chosen from the player's gender code. Each request checks the static
 * texture cache first. It then checks the gender cache or asks the lobby for the gender. It then
 * queues a server query, and the reply decides whether to reuse the file in the local Photo folder
 * or to download and save a new one. All instances share the static caches, the query queue and
 * the running-coroutine count. Static tickCoroutine starts queued queries one per call, and only
 * while fewer than five are running. Instances notify each other through UniRx subjects when a
 * gender arrives or a picture finishes loading.
 */
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using Newtonsoft.Json;
using System.Security.Cryptography;
using UniRx;
using Utility;


namespace Public
{
    public class UITextureWithUserPhoto : MonoBehaviour
    {
        /// <summary>
        /// Serialized with JsonConvert as the body of the photo query in download; nickMD5 comes
        /// from getMD5 and crc from RentetiaUtility.GetCRC32 of the local photo path, which the
        /// server compares with its own copy.
        /// </summary>
        struct downloadData
        {
            public string type;
            public string nickMD5;
            public string crc;
            public string GameName;
        }

		/// <summary>
		/// Cached by m_texture on first use; the photo is drawn here while the default sprite is
		/// hidden.
		/// </summary>
		UITexture _texture;
		UISprite mSprite;

		/// <summary>
		/// The name this widget currently wants; every asynchronous result is compared with it, so
		/// results that arrive for an earlier name are ignored.
		/// </summary>
		string _userName = string.Empty;
		/// <summary>
		/// Set by loadPic when the object is inactive, so OnEnable can run the load again.
		/// </summary>
		bool isDelayLoad = false;
        /// <summary>
        /// Emits the user name after a photo or default sprite is shown; other instances subscribe
        /// to it in addToQueue and getGender.
        /// </summary>
        public Subject<string> OnLoadedFinish = new Subject<string>();
        public delegate void OnPicLoadedDelegate(bool isLoaded);
        public OnPicLoadedDelegate onPicLoaded;

        /// <summary>
        /// Shared by every instance: UpdateGender pushes a name here and each waiting instance
        /// filters for its own name.
        /// </summary>
        private static Subject<string> OnUpdateGender = new Subject<string>();

        /// <summary>
        /// Gender codes by user name, capped at 800 entries; genderOrderDB holds the same names
        /// from least to most recently written, so index 0 is evicted first.
        /// </summary>
        private static Dictionary<string, int> genderDB = new Dictionary<string, int>();
        private static List<string> genderOrderDB = new List<string>();
        /// <summary>
        /// Names whose gender has been requested from the lobby and not yet answered, so the same
        /// name is never asked for twice while pending.
        /// </summary>
        private static List<string> waitingGender = new List<string>();
        /// <summary>
        /// Pending server queries; addToQueue inserts at the front, so tickCoroutine tries the
        /// newest request first.
        /// </summary>
        private static List<UITextureWithUserPhoto> coroutinePhotos = new List<UITextureWithUserPhoto>();
        private bool isInCoroutine = false;
        /// <summary>
        /// Number of loadPicByQuery coroutines running across all instances; it rises when one
        /// starts and falls when it ends or when its owner is destroyed.
        /// </summary>
        private static int exeCount = 0;
        /// <summary>
        /// The coroutine runs on XMain.instance rather than this object, so OnDestroy must stop it
        /// explicitly.
        /// </summary>
        private Coroutine mLoadPicTask = null;

		/// <summary>
		/// Loaded photo textures by user name, capped at 255 with photoOrderDB as the eviction
		/// order, like genderDB.
		/// </summary>
		private static Dictionary<string, Texture2D> photoDB = new Dictionary<string, Texture2D>();
		private static List<string> photoOrderDB = new List<string>();
        /// <summary>
        /// When set, every other instance showing the main player subscribes to its OnLoadedFinish
        /// so they refresh together.
        /// </summary>
        public static UITextureWithUserPhoto BasicInfoPhoto = null;

        //fb 拿圖用
        private int getFBPhotoCount = 0;

        /// <summary>
        /// m_LoadedFinish listens to another instance loading the same name, m_UpdatePhoto to
        /// BasicInfoPhoto, and m_UpdateGender to OnUpdateGender; each is disposed before being
        /// replaced.
        /// </summary>
        private IDisposable m_LoadedFinish;
        private IDisposable m_UpdatePhoto;
        private IDisposable m_UpdateGender;

        /// <summary>
        /// Setting a name, even the same one, resets the retry counter and cancels any pending
        /// GetFBPhoto invoke, so retries for a previous name stop.
        /// </summary>
        private string userName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
                getFBPhotoCount = 0;
                this.CancelInvoke("GetFBPhoto");
            }
        }

		/// <summary>
		/// Finds the first UITexture on this object or its children once and caches it; any
		/// exception yields null.
		/// </summary>
		private UITexture m_texture
		{
			get
			{
				try{
					if(_texture == null)
					{
						_texture = GetComponentInChildren<UITexture>();
					}
					return _texture;
				}catch{
					return null;
				}
			}
		}

		/// <summary>
		/// Uses a UISprite on this object if present; otherwise it adds one to the texture's
		/// GameObject with the texture's size, pivot and depth, disabled, using the lobby's generic
		/// atlas when a lobby exists.
		/// </summary>
		private UISprite Sprite
		{
			get
			{
				try{
					if(mSprite == null)
					{
						mSprite = GetComponent<UISprite>();
						if(mSprite == null)
						{
							Vector3 originalPosition = this.transform.localPosition;
							mSprite = m_texture.gameObject.AddComponent<UISprite>();
							if(m_texture != null)
							{
								mSprite.width = m_texture.width;
								mSprite.height = m_texture.height;
								mSprite.pivot = m_texture.pivot;
								mSprite.depth = m_texture.depth;
								mSprite.enabled = false;
								mSprite.atlas = null;
							}
							if (!XMain.isDestroy)
							{
								if (XMain.instance.lobby != null)
								{
									mSprite.atlas = XMain.instance.lobby.m_LobbyGenericV2;
								}
							}
							// The local position is saved before the sprite is added and written
							// back afterwards, so adding the widget leaves this object where it
							// was.
							this.transform.localPosition = originalPosition;
						}
					}
					return mSprite;
				}catch{
					return null;
				}
			}
		}

        /// <summary>
        /// Releases all subscriptions, leaves the query queue and stops the running query; giving
        /// back its exeCount slot keeps destroyed objects from holding one of the five slots.
        /// </summary>
        void OnDestroy()
        {
            CancelInvoke("requestGenderFromServer");

            if (m_LoadedFinish != null)
            {
                m_LoadedFinish.Dispose();
                m_LoadedFinish = null;
            }

            if (m_UpdatePhoto != null)
            {
                m_UpdatePhoto.Dispose();
                m_UpdatePhoto = null;
            }

            if(m_UpdateGender != null)
            {
                m_UpdateGender.Dispose();
                m_UpdateGender = null;
            }

            if (coroutinePhotos.Contains(this))
            {
                coroutinePhotos.Remove(this);
            }
            if (!XMain.isDestroy && mLoadPicTask != null)
            {
                XMain.instance.StopCoroutine(mLoadPicTask);
                mLoadPicTask = null;
            }
            if (isInCoroutine)
            {
                isInCoroutine = false;
                exeCount--;
            }
        }

        /// <summary>
        /// Completes a load that loadPic deferred because the object was inactive.
        /// </summary>
        void OnEnable()
        {
            if (isDelayLoad)
            {
                if (!string.IsNullOrEmpty(userName))
                {
                    LoadPhoto(userName);
                    isDelayLoad = false;
                }
            }
        }

        // 當程式內直人過換的時候 或是斷線另外起game client
        public static void Clear()
        {
            // Only the lists are emptied; coroutines already running continue and decrement
            // exeCount themselves.
            coroutinePhotos.Clear();

            genderDB.Clear();
            genderOrderDB.Clear();

            photoDB.Clear();
            photoOrderDB.Clear();

            waitingGender.Clear();

            BasicInfoPhoto = null;
        }

        /// <summary>
        /// 更改玩家性別
        /// </summary>
        /// <param name="a_userName"></param>
        /// <param name="a_gender">0男, 1女</param>
        public static void UpdateGender(string a_userName, int a_gender)
        {
            // An existing name gets its code replaced and moves to the end of genderOrderDB. A new
            // name added when 800 are stored first evicts genderOrderDB[0], so the count stays at
            // 800.
            if (string.IsNullOrEmpty(a_userName))
            {
                return;
            }

            //保持DB量小於800
            if (genderDB.ContainsKey(a_userName))
            {
                genderDB[a_userName] = a_gender;
                genderOrderDB.Remove(a_userName);
                genderOrderDB.Add(a_userName);
            }
            else
            {
                if (genderDB.Count >= 800)
                {//最舊的踢掉
                    genderDB.Remove(genderOrderDB[0]);
                    genderOrderDB.RemoveAt(0);
                }
                genderDB.Add(a_userName, a_gender);
                genderOrderDB.Add(a_userName);
            }

            if (waitingGender.Contains(a_userName))
            {
                waitingGender.Remove(a_userName);
            }

            // Every subscribed instance receives the name; HandleUpdateGenderFinish ignores names
            // other than its own.
            OnUpdateGender.OnNext(a_userName);
        }

        /// <summary>
        /// Starts at most one query per call. It scans from the front, skips instances that report
        /// false because they are already running, and removes the first that reports true; an
        /// instance with an empty name also reports true and is dropped without starting anything.
        /// </summary>
        public static void tickCoroutine()
        {
            if (exeCount >= 5)
            {
                return;
            }

            for (int i = 0; i < coroutinePhotos.Count; i++)
            {
                bool isSuccess = coroutinePhotos[i].startPhotoQuery();
                if (isSuccess)
                {
                    coroutinePhotos.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// True means the entry can leave the queue: either nothing is left to do or the query has
        /// started.
        /// </summary>
        public bool startPhotoQuery()
        {//成功或機率pass回傳true
            if (string.IsNullOrEmpty(userName))
            {
                return true;
            }

            if (isInCoroutine)
            {//有在跑
                return false;
            }

            // StartCoroutine runs loadPicByQuery up to its first yield immediately, so exeCount
            // and isInCoroutine are already set when this returns.
            mLoadPicTask = XMain.instance.StartCoroutine(loadPicByQuery(userName));//會回傳true
            return true;
        }

        /// <summary>
        /// Removing this instance first keeps FindIndex from matching itself. If another queued
        /// instance already wants the same name, this one does not queue; it waits for that one's
        /// OnLoadedFinish and then reads the shared cache.
        /// </summary>
        void addToQueue()
        {
            if (coroutinePhotos.Contains(this))
            {
                coroutinePhotos.Remove(this);
            }

            int idx = -1;
            idx = coroutinePhotos.FindIndex((item) => 
            {
                if (item == null)
                {
                    return false;
                }
                string foundItemUserName = item.GetUserName();
                return string.Equals(foundItemUserName, userName);
            });

            if (idx != -1)
            {
                if (m_LoadedFinish != null)
                {
                    m_LoadedFinish.Dispose();
                }

                // 當list中已經存在此userName時,收到loadFinish就doloadDefault, 以解決使用者連點在大廳中無限換圖變成userName不一致的問題
                m_LoadedFinish = coroutinePhotos[idx].OnLoadedFinish.Subscribe(HandleLoadedFinish);
            }
            else
            {
                coroutinePhotos.Insert(0, this);
            }
        }

        #region 移除玩家資料(性別與圖片)
        /// <summary>
        /// Drops both the cached photo and the cached gender, so the next load asks for the gender
        /// again and queries the server; updateSelfPhoto relies on this.
        /// </summary>
        public void RemovePhoto(string a_userName)
        {
            if (photoDB.ContainsKey(a_userName))
            {
                photoDB.Remove(a_userName);
                photoOrderDB.Remove(a_userName);
            }

            if (genderDB.ContainsKey(a_userName))
            {
                genderDB.Remove(a_userName);
                genderOrderDB.Remove(a_userName);
            }
        }
        #endregion

        /// <summary>
        /// An empty name clears the widget. Otherwise PreloadPhoto shows a default from the gender
        /// code; it returns true for the FB and NULL codes, and then no full load follows. For
        /// other codes LoadPhoto tries the cache and then the server.
        /// </summary>
        public void LoadPhotoWithCache(string a_userName)
        {
            if (string.IsNullOrEmpty(a_userName))
            {
                Reset();
                return;
            }

            if (m_UpdatePhoto != null)
            {
                m_UpdatePhoto.Dispose();
                m_UpdatePhoto = null;
            }

            if (!PreloadPhoto(a_userName))
            {
                LoadPhoto(a_userName);
            }
        }

        #region LoadPhoto
        // 主程式使用
        public bool LoadPhoto(string a_userName)
        {
            // The name is stored before the empty check, so an empty name still clears the current
            // one and cancels FB retries.
            userName = a_userName;
            if (string.IsNullOrEmpty(a_userName))
            {
                return false;
            }

            return loadPic(a_userName);
        }

        // 查波快取或setDefaultGender
        bool PreloadPhoto(string a_userName)
        {
            // Accepts NULL or a code from 0 up to below Max; any other value, including an unknown
            // gender still being requested, returns false so LoadPhoto runs.
            userName = a_userName;
            int gender = getGender(a_userName);

            if (gender == (int)PhotoGender.NULL || (gender >= 0 && gender < (int)PhotoGender.Max))
            {
                return setDefaultGender(gender, a_userName);
            }
            return false;
        }

        /// <summary>
        /// Shows a cached texture only when the requested name equals the current userName by
        /// ordinal comparison; a missing entry or a null texture returns false.
        /// </summary>
        bool loadFromMemory(string a_userName)
        {
            string pre_userName = userName;
            if (string.IsNullOrEmpty(a_userName))
            {//檢查進來的參數不可為null
                return false;
            }
            if (string.IsNullOrEmpty(pre_userName))
            {//準備顯示的欄位，不可為null
                return false;
            }
            if (!string.Equals(pre_userName, a_userName, StringComparison.Ordinal))
            {
                return false;
            }
            if (photoDB.ContainsKey(a_userName) == false)
            {
                return false;
            }

            Texture2D texture = photoDB[a_userName];
            if (texture == null)
            {
                return false;
            }

            return setTexture(texture);
        }

        /// <summary>
        /// Lookup order: the main player's gender from the lobby basic info, then genderDB, then a
        /// request through the lobby. Unknow is returned while the answer is pending, and the
        /// OnUpdateGender subscription reloads once it arrives.
        /// </summary>
        int getGender(string a_userName)
        {
            if (XMain.isDestroy)
            {
                return (int)PhotoGender.Unknow;
            }

			// Only one gender subscription is kept per instance; a new lookup replaces the
			// previous one.
			if (m_UpdateGender != null)
			{
				m_UpdateGender.Dispose();
				m_UpdateGender = null;
			}

            int gender = (int)PhotoGender.Unknow;

			//主玩家性別
			if(XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
			{
				if(a_userName.Equals(Lobby.BasicInfo.playerName)){
					gender = XMain.instance.lobby.basicInfo.Gender;
					
					//更新圖片
					if (BasicInfoPhoto != null)
					{
						// Another instance owns the main player's photo, so this one follows its
						// OnLoadedFinish and reuses the cached result through UpdatePhoto.
						if (BasicInfoPhoto != this)
						{
							if(m_UpdatePhoto != null)
							{
								m_UpdatePhoto.Dispose();
                            }

                            m_UpdatePhoto = BasicInfoPhoto.OnLoadedFinish.Subscribe(UpdatePhoto);
                        }
                    }
                }
            }

            if (gender == (int)PhotoGender.Unknow || gender >= (int)PhotoGender.Max)
            {//主玩家性別
                if (genderDB.ContainsKey(a_userName))
                {
                    gender = genderDB[a_userName];
                }
                else
                {
                    // The subscription is made even when a request is already pending, so several
                    // instances waiting on the same name are all notified.
                    m_UpdateGender = OnUpdateGender.Subscribe(HandleUpdateGenderFinish);

                    if (waitingGender.Contains(a_userName) == false)
                    {
                        //在Lobby.LobbyClient 的 PlayerPreference 確認此人性別資訊
                        if (XMain.instance.lobby != null)
                        {
                            // The name is marked as waiting only when a lobby exists to send the
                            // request, so a later call without a pending request will ask again.
                            waitingGender.Add(a_userName);
                            XMain.instance.lobby.SendAskPlayerGender(a_userName);
                        }
                    }
                }
            }
            return gender;
        }

        /// <summary>
        /// Returns true only when a sprite for a regular gender code was shown and a server photo
        /// query should follow. FB and NULL return false after their default is set, and any other
        /// unknown or out-of-range code shows the "unknown" sprite. For example, a Girl code shows
        /// "girl", returns true, and loadPic goes on to queue the query.
        /// </summary>
        bool loadDefault(string a_userName)
        {
            if (string.IsNullOrEmpty(userName))
            {
                return false;
            }
            if (!userName.Equals(a_userName))
            {
                return false;
            }

            int gender = getGender(a_userName);
            if (gender == (int)PhotoGender.Unknow || gender >= (int)PhotoGender.Max)
            {
                if (gender != (int)PhotoGender.NULL)
                {
                    setDefaultGender(int.MaxValue, a_userName);
                    return false;
                }
            }

            setDefaultGender(gender, a_userName);

            if (gender == (int)PhotoGender.FB || gender == (int)PhotoGender.NULL)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Polls the lobby's FB photo source by nick. A hit is cached and shown; a miss retries
        /// through Invoke once a second. The counter goes 1, 2, ... 10 with a retry scheduled each
        /// time, and the eleventh miss makes it 11 and stops, so there are at most eleven attempts
        /// per name.
        /// </summary>
        private bool GetFBPhoto()
        {
            try
            {
                if (string.IsNullOrEmpty(userName))
                {
                    return false;
                }
                if (XMain.instance.lobby == null)
                {
                    return false;
                }
                if (XMain.instance.lobby.m_FacebookPhoto == null)
                {
                    return false;
                }

                Texture2D tex = XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(userName);
                if (tex != null)
                {
                    add2PhotoDB(userName, tex);
                    loadFromMemory(userName);

                    //getFBPhotoCount歸0
                    getFBPhotoCount = 0;
                    return true;
                }

                //getFBPhotoCount++
                getFBPhotoCount++;
                //getFBPhotoCount若不大於10就1秒後遞迴GetFBPhoto
                this.CancelInvoke("GetFBPhoto");
                if (getFBPhotoCount <= 10)
                {
                    this.Invoke("GetFBPhoto", 1.0f);
                }
                
                return false;
            }
            catch (Exception e)
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Order: memory cache, then default sprite, then either deferral until enabled or a queued
        /// server query. Only a cache hit returns true.
        /// </summary>
        bool loadPic(string a_userName)
        {
            if (loadFromMemory(a_userName))
            {
                return true;
            }

            if (!loadDefault(a_userName))
            {
                return false;
            }

            if (NGUITools.GetActive(gameObject) == false)
            {
                isDelayLoad = true;
                return false;
            }

            addToQueue();   //無網時會在startPhotoQuery失效false
            return false;
        }

        /// <summary>
        /// Holds one of the five query slots for the whole download and releases it afterwards; the
        /// queue entry is removed only if the name did not change in the meantime, so a re-queued
        /// request for a new name stays.
        /// </summary>
        IEnumerator loadPicByQuery(string a_userName)
        {
            exeCount++;
            isInCoroutine = true;
            yield return download(a_userName);
            mLoadPicTask = null;
            isInCoroutine = false;
            exeCount--;
            if (coroutinePhotos.Contains(this) && string.Equals(userName, a_userName, StringComparison.Ordinal))
            {
                coroutinePhotos.Remove(this);
            }
        }

        string getLocalFile(string a_userName)
        {
            try
            {
                if (string.IsNullOrEmpty(a_userName))
                {
                    return null;
                }

                CreateDir();
                string path = Utility.RentetiaUtility.GetDocFileName("") + "/../Photo";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                DirectoryInfo info = new DirectoryInfo(path);
                string filepath = combineInPhotoDir(info, a_userName);
                if (string.IsNullOrEmpty(filepath) || File.Exists(filepath) == false)
                {
                    return null;
                }

                return "file:///" + filepath;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Without a local file it falls back to the cache or a default. With one, it copies the
        /// loaded image into a new ARGB32 texture without mipmaps, destroys the temporary texture,
        /// caches the copy, and then shows it.
        /// </summary>
        IEnumerator Load(string a_userName)
        {
            string filename = getLocalFile(a_userName);
            if (string.IsNullOrEmpty(filename))
            {
                if (!loadFromMemory(a_userName))
                {
                    loadDefault(a_userName);
                }
                yield break;
            }
            else
            {
                using (WWW www = new WWW(filename))
                {
                    yield return www;
                    
                    if (string.IsNullOrEmpty(www.error))
                    {
                        Texture2D texturename = www.texture;
                        if (texturename != null)
                        {
                            Texture2D photoTexture = new Texture2D(texturename.width, texturename.height, TextureFormat.ARGB32, false);
                            www.LoadImageIntoTexture(photoTexture);
                            Destroy(texturename);
                            add2PhotoDB(a_userName, photoTexture);
                        }
                    }
                }

                if (!loadFromMemory(a_userName))
                {
                    loadDefault(a_userName);
                }
            }
        }

        /// <summary>
        /// Normalizes the folder path with a trailing separator and rejects names that resolve
        /// outside it. For example, "../x" resolves to the parent folder and a rooted name replaces
        /// the base path, and both return null. The trailing separator also stops a sibling folder
        /// such as "Photo2" from passing the prefix test.
        /// </summary>
        private static string combineInPhotoDir(DirectoryInfo info, string name)
        {
            string basePath = Path.GetFullPath(info.FullName).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(basePath, name));
            if (!fullPath.StartsWith(basePath, StringComparison.Ordinal))
            {
                return null;
            }
            return fullPath;
        }

        /// <summary>
        /// Same recency scheme as the gender cache, capped at 255: replacing a name moves it to the
        /// newest position, and a new name evicts photoOrderDB[0] when full.
        /// </summary>
        void add2PhotoDB(string a_userName, Texture2D a_texture)
        {
            if (photoDB.ContainsKey(a_userName))
            {//換於較新
                photoDB[a_userName] = a_texture;
                photoOrderDB.Remove(a_userName);
                photoOrderDB.Add(a_userName);
            }
            else
            {
                if (photoDB.Count >= 255)
                {//最舊的踢掉
                    photoDB.Remove(photoOrderDB[0]);
                    photoOrderDB.RemoveAt(0);
                }
                photoDB.Add(a_userName, a_texture);
                photoOrderDB.Add(a_userName);
            }
        }

        /// <summary>
        /// A failure to create the folder is reported to the player in a system message box instead
        /// of being thrown.
        /// </summary>
        void CreateDir()
        {
            string path = Utility.RentetiaUtility.GetDocFileName("") + "/../Photo";
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12236), null, null);
            }
        }

        /// <summary>
        /// The file write sits in a try/catch, and C# does not allow yield return inside a try
        /// block that has a catch clause, so loading happens after the block. Any existing file is
        /// deleted and rewritten. A disk-full error shows one message; any other error shows a
        /// different message and is sent to ErrorReport.
        /// </summary>
        IEnumerator saveFile(byte[] bytes, string a_userName)
        {
            string tempName = null;
            try
            {
                //檢查資料夾是否存在
                string path = Utility.RentetiaUtility.GetDocFileName("") + "/../Photo";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                DirectoryInfo info = new DirectoryInfo(path);

                tempName = combineInPhotoDir(info, a_userName);

                if (tempName != null)
                {
                    System.IO.File.Delete(tempName);

                    using (FileStream fs = new FileStream(tempName, FileMode.Create, FileAccess.Write))
                    {
                        //將byte數組寫入文件中
                        fs.Write(bytes, 0, bytes.Length);
                        fs.Flush();
                    }
                }

            }
            catch (Exception e)
            {
                int iExceptionCode = Utility.HResult.GetExceptionHResult(e);

                if (iExceptionCode == Utility.HResult.HR_ERROR_DISK_FULL ||
                    iExceptionCode == -2147024857)
                {
                    //磁碟已滿
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12054), null, null);
                }
                else
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12236), null, null);
                    string errormsg = "UITextureWithUserPhoto::saveFile \n"
                                    + "file: " + a_userName;
                    ErrorReport.SendExceptionLog(errormsg, e);
                }
            }

            // Runs even when the write failed, in which case tempName may still be null.
            RentetiaUtility.SetIOSNoBackupFlag(tempName);

            if (XMain.isDestroy)
            {
                yield break;
            }

            // load
            yield return Load(a_userName);
            yield break;
        }

        /// <summary>
        /// Returns the full path inside the Photo folder whether or not the file exists, or an
        /// empty string when the name is rejected or an error occurs.
        /// </summary>
        string getPhotoFile(string name)
        {
            try
            {
                string path = Utility.RentetiaUtility.GetDocFileName("") + "/../Photo";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                DirectoryInfo info = new DirectoryInfo(path);

                string filepath = combineInPhotoDir(info, name);
                if (filepath != null)
                {
                    return filepath;
                }
            }
            catch
            {

            }

            return string.Empty;
        }

        /// <summary>
        /// 從後台下載大頭照
        /// </summary>
        IEnumerator download(string a_userName)
        {
            if (string.IsNullOrEmpty(a_userName))
            {
                yield break;
            }

            // Posts the JSON as form field "json". A reply of "0" means the server copy matches,
            // so the local file is loaded. "-1" means the server has nothing, so the local file or
            // a default is used. A reply starting with "2" carries a new image URL. Any other
            // non-empty text ends without loading, and a network error or empty body falls back to
            // Load.
            string GetHeadIMGServer = ResourceURL.DownloadPhoto;
            string userNameMD5 = getMD5(a_userName);

            downloadData data = new downloadData();
            data.type = "DownLoadHeadIMG";
            data.GameName = "TW";
            data.nickMD5 = userNameMD5;
            data.crc = RentetiaUtility.GetCRC32(getPhotoFile(a_userName));
            string json = JsonConvert.SerializeObject(data);
            WWWForm form = new WWWForm();
            form.AddField("json", json);
            using (WWW www = new WWW(GetHeadIMGServer, form))
            {
                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    if (www.bytes.Length > 0)
                    {
                        if (string.IsNullOrEmpty(www.text) == false)
                        {
                            if (www.text.Equals("0") == true)
                            {//CRC相同 表示一致
                                //直接在client端的Photo資料夾內撈
                                yield return Load(a_userName);
                                yield break;
                            }
                            else if (www.text.Equals("-1") == true)
                            {//空的狀況
                                yield return Load(a_userName);
                                yield break;
                            }
                            else if (www.text.StartsWith("2"))
                            {//如果開頭為2的狀況代表有資料，並與client圖片不同

                                // The reply is tab-separated; for "2<TAB>url", lines[1] is the
                                // URL, and a reply without a second field falls back to the local
                                // file.
                                string[] lines = www.text.Split(new string[] { "\t" }, StringSplitOptions.None);
                                //1是下載坐O過來的網址
                                if (lines.Length >= 2)
                                {
                                    yield return downloadFromURL(a_userName, lines[1]);    
                                    yield break;
                                }

                                yield return Load(a_userName);
                                yield break;
                            }

                            yield break;
                        }
                    }
                }

                //下載失敗
                yield return Load(a_userName);
                yield break;
            }
        }

        /// <summary>
        /// A non-empty download is written to disk and then shown by saveFile; an error or empty
        /// body falls back to the local file, the cache or a default.
        /// </summary>
        IEnumerator downloadFromURL(string a_userName, string a_url)
        {
            if (string.IsNullOrEmpty(a_userName))
            {
                yield break;
            }
            
            using (WWW www = new WWW(a_url))
            {
                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    if (www.bytes.Length > 0)
                    {
                        yield return saveFile(www.bytes, a_userName);
                        yield break;
                    }
                }
                
                yield return Load(a_userName);
                yield break;
            }
        }

        /// <summary>
        /// The click handler is attached only when a Collider is present, since NGUI needs one to
        /// deliver clicks.
        /// </summary>
        void Awake()
        {
            if (GetComponent<Collider>() != null)
            {
                UIEventListener.Get(gameObject).onClick = OnClickOpenPlayerInfo;
            }
        }

        /// <summary>
        /// Hashes the UTF-16 little-endian bytes of the name, Base64-encodes the 16-byte digest and
        /// URL-escapes it, so '+', '/' and '=' become %2B, %2F and %3D.
        /// </summary>
        public static string getMD5(string str)
        {
            MD5 md5 = MD5.Create();
            byte[] bytes = md5.ComputeHash(System.Text.Encoding.Unicode.GetBytes(str));

            return System.Uri.EscapeDataString(System.Convert.ToBase64String(bytes));
        }

        /// <summary>
        /// Encrypts the UTF-8 text with DES using ASCII key and IV bytes and returns Base64. DES
        /// requires both to be 8 bytes, and the provider throws when another length is assigned.
        /// </summary>
        public static string getDESCode(string str, string des_key, string des_iv)
        {
            DESCryptoServiceProvider cryptoServiceProvider = new DESCryptoServiceProvider();
            byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(des_key);
            byte[] ivBytes = System.Text.Encoding.ASCII.GetBytes(des_iv);
            byte[] textBytes = System.Text.Encoding.UTF8.GetBytes(str);
            cryptoServiceProvider.Key = keyBytes;
            cryptoServiceProvider.IV = ivBytes;
            using MemoryStream memoryStream = new MemoryStream();
            using CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoServiceProvider.CreateEncryptor(), CryptoStreamMode.Write);
            cryptoStream.Write(textBytes, 0, textBytes.Length);
            cryptoStream.FlushFinalBlock();
            return Convert.ToBase64String(memoryStream.ToArray());
        }

        /// <summary>
        /// For FB it first tries GetFBPhoto and returns true on a hit without touching the sprite.
        /// Each known code maps to one sprite name; int.MaxValue maps to "unknown" for loadDefault;
        /// any other code returns false without changing the widget.
        /// </summary>
        bool setDefaultGender(int genderCode, string a_userName)
        {
            if (XMain.isDestroy)
            {
                return false;
            }

            if (genderCode == (int)PhotoGender.FB)
            {
                if (GetFBPhoto())
                {
                    return true;
                }
            }

            if (string.IsNullOrEmpty(userName))
            {
                return false;
            }

            if (!userName.Equals(a_userName))
            {
                return false;
            }

            string spriteName = string.Empty;

            if (genderCode == (int)PhotoGender.Boy)            //男
            {
                spriteName = "boy";
            }
            else if (genderCode == (int)PhotoGender.Girl)      //女
            {
                spriteName = "girl";
            }
            else if (genderCode == (int)PhotoGender.FB)        //FB用戶
            {
                spriteName = "fb";
            }
            else if (genderCode == (int)PhotoGender.IOsimage)  //IOS
            {
                spriteName = "ios";
            }
            else if (genderCode == (int)PhotoGender.Androidimage)  //android
            {
                spriteName = "android";
            }
            else if (genderCode == (int)PhotoGender.NULL)  //沒圖
            {
                spriteName = "nobody";
            }
            else if (genderCode == int.MaxValue)
            {
                spriteName = "unknown";
            }

            if (string.IsNullOrEmpty(spriteName))
            {
                return false;
            }

            if (Sprite == null)
            {
                return false;
            }

            if (m_texture == null)
            {
                return false;
            }

            // The photo texture is hidden so that only the default sprite shows, and listeners are
            // notified as if a picture had loaded.
            m_texture.enabled = false;
            Sprite.enabled = true;
            Sprite.spriteName = spriteName;

            if (onPicLoaded != null)
                onPicLoaded(true);
            OnLoadedFinish.OnNext(a_userName);

            //Default img isn't what we want, so return false to continue looking for img.
            return (genderCode == (int)PhotoGender.FB || genderCode == (int)PhotoGender.NULL);
        }

        /// <summary>
        /// A null texture leaves the texture hidden and returns false, which Reset uses to blank
        /// the widget. The sprite is hidden only if it was already created.
        /// </summary>
        bool setTexture(Texture2D a_texture)
        {
            if (mSprite != null)
            {
                mSprite.enabled = false;
            }

            if (m_texture != null)
            {
                if (a_texture == null)
                {
                    m_texture.enabled = false;
                }

                m_texture.mainTexture = a_texture;
                m_texture.enabled = true;

                if (a_texture != null)
                {
                    if (onPicLoaded != null)
                        onPicLoaded(true);
                    OnLoadedFinish.OnNext(userName);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The userName setter also cancels pending FB retries; queued queries and a running
        /// coroutine are left alone and are filtered later by the name check.
        /// </summary>
        public void Reset()
        {
            getFBPhotoCount = 0;
            isDelayLoad = false;
			userName = string.Empty;
			setTexture(null);

            if (m_LoadedFinish != null)
            {
                m_LoadedFinish.Dispose();
                m_LoadedFinish = null;
            }

            if (m_UpdatePhoto != null)
            {
                m_UpdatePhoto.Dispose();
                m_UpdatePhoto = null;
            }

            if (m_UpdateGender != null)
            {
                m_UpdateGender.Dispose();
                m_UpdateGender = null;
            }
        }

        /// <summary>
        /// Only for the main player: both cached entries are dropped so the gender is fetched again
        /// and the photo reloads from the server.
        /// </summary>
        public void updateSelfPhoto()
        {
            if (string.IsNullOrEmpty(userName))
            {
                return;
            }

            if (!userName.Equals(Lobby.BasicInfo.playerName))
            {
                return;
            }

            RemovePhoto(Lobby.BasicInfo.playerName);
            LoadPhoto(Lobby.BasicInfo.playerName);
        }

        /// <summary>
        /// Only when the texture is visible, meaning a real photo rather than a default sprite is
        /// shown, is the name queued again so the server can report a newer image.
        /// </summary>
        public void reloadPhoto()
        {
            if (string.IsNullOrEmpty(userName))
            {
                return;
            }

            if (m_texture == null)
            {
                return;
            }

            if (!m_texture.enabled)
            {
                return;
            }

            //無網時會在startPhotoQuery失效false，就只有換設定值在大頭貼而已
            addToQueue();
        }

        public string GetUserName()
        {
            return userName;
        }

        /// <summary>
        /// One-shot: the subscription is disposed before any checks, so later loads by the other
        /// instance are ignored.
        /// </summary>
        public void HandleLoadedFinish(string sUserName)
        {
            if (m_LoadedFinish != null)
            {
                m_LoadedFinish.Dispose();
                m_LoadedFinish = null;
            }

            if (string.IsNullOrEmpty(sUserName))
            {
                return;
            }
            if (!userName.Equals(sUserName))
            {
                return;
            }

            if (!loadFromMemory(sUserName))
            {
                loadDefault(sUserName);
            }
        }

        /// <summary>
        /// Unlike HandleLoadedFinish, this subscription is kept, so every reload of the main
        /// player's photo is mirrored here.
        /// </summary>
        public void UpdatePhoto(string sUserName)
        {
            if (string.IsNullOrEmpty(sUserName))
            {
                return;
            }

            if (string.IsNullOrEmpty(userName))
            {
                return;
            }

            if (!string.Equals(userName, sUserName, StringComparison.Ordinal))
            {
                return;
            }

            if (!loadFromMemory(sUserName))
            {
                loadDefault(sUserName);
            }
        }

        /// <summary>
        /// The broadcast covers every name, so only this widget's own name continues;
        /// LoadPhotoWithCache then reads the gender that UpdateGender has just stored.
        /// </summary>
        void HandleUpdateGenderFinish(string sUserName)
        {
            if (string.IsNullOrEmpty(sUserName))
            {
                return;
            }
            if (!userName.Equals(sUserName))
            {
                return;
            }

            if (m_UpdateGender != null)
            {
                m_UpdateGender.Dispose();
                m_UpdateGender = null;
            }

            LoadPhotoWithCache(sUserName);
        }

        /// <summary>
        /// Clicks within 0.5 seconds of the last accepted click are ignored, so a double tap opens
        /// the player info only once.
        /// </summary>
        private float m_LastClickTime = 0;
        void OnClickOpenPlayerInfo(GameObject go)
        {
            if(XMain.isDestroy)
            {
                return;
            }

            if (string.IsNullOrEmpty(userName))
            {
                return;
            }

            if(Time.time - m_LastClickTime <= 0.5f)
            {
                return;
            }
            m_LastClickTime = Time.time;

            XMain.instance.lobby.OpenPlayerInfo(userName, 0, TriggerSource.Unknow);
        }
    }
}
