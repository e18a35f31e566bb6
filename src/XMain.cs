using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Login;
using Lobby;
using Public;
using Utility;
using Obravo.UtilityLib.File;
using Obravo.UtilityLib.Permission;
using UnityEngine.Networking;

public partial class XMain : MonoBehaviour
{
	public delegate void FUNDEF_VoidEvent();
	public delegate void FUNDEF_VoidEvent1Str(string msg);

    public AssetBundleLoader assetbundleLoader;

	public static bool isDestroy;
	private static bool m_isVerticalMode;
	//Thread
	Thread m_thread;
	
	public GameObject instantMsg;
	
	public ImagePicker imagePicker;
	
	Utility.Settings _localSetting;
	public Lobby.Lobby lobby;
	[HideInInspector]
	public Login.LoginMainProcess login;
	public AppInterface appInterface = new AppInterface();
	
	MyMainController  controller;
	
	public Public.ChangeUIText m_ChangeUIText;
	
	// atlas
	public UIAtlas MessageBoxAtlas;
	[HideInInspector]
	UIFont mNumberAndWords;
	
	public GameObject screenshotSwitch;
	public GameObject screenshotMask;
	
	public MicroPhoneInput microPhoneInput;
	VoiceAPI m_VoiceAPI;
	
	public event System.Action<object> onPressEscapeEvent;
	
	static XMain _m_instance=null; 
	
	bool waitLoginCheck;
	
	//graphicThreadTick多執行緒更新函數
	public delegate void GraphicUpdateDelegate(bool a_isLoadingScene);
	public GraphicUpdateDelegate onGraphicUpdate;
	
	public Texture blackTexture;
	
	[HideInInspector]
	public string solroTixGuid;
	
	public Public.Loading _loading;
	
	public static string _currentLoadSceneName;
	
	bool isLoadingScene;
	
	[HideInInspector]
	public GameDemo.GameDemoTeach GameDemo;
	
	string rootName = "DorleNex Online";
	
	string LoadSceneName = string.Empty;
	
	bool downloadSuccess = true;
	
	string updateApk = string.Empty;
	
	public static bool isVerticalMode{
		get{
			return m_isVerticalMode;
		}
		set{
			m_isVerticalMode = value;
			if(!Application.isEditor)
			{
				UIRoot[] uiRoots = GameObject.FindObjectsOfType<UIRoot>();
				for(int i=0;i<uiRoots.Length;++i)
				{
					initUIRoot(uiRoots[i]);
				}
				Screen.autorotateToLandscapeLeft = !value;
				Screen.autorotateToLandscapeRight = !value;
				Screen.autorotateToPortrait = value;
				Screen.autorotateToPortraitUpsideDown = false;
			}
		}
	}
	
	public static void initUIRoot(UIRoot root)
	{
		float ratio = 1.0f;
		if(Screen.width != 0)
		{
			if(Screen.height != 0)
			{
				if(Screen.width > Screen.height)
				{
					ratio = (float)Screen.width / (float)Screen.height;	
				}
				else
				{
					ratio = (float)Screen.height / (float)Screen.width;	
				}
				Debug.Log("Screen.width: " + Screen.width + " height: " + Screen.height + " ratio: " + ratio);
			}
		}

		root.scalingStyle = UIRoot.Scaling.ConstrainedOnMobiles;
		
		root.manualWidth = isVerticalMode?720:1280;
		root.manualHeight = isVerticalMode?1280:720;
		root.fitWidth =	ratio > 1.8f ? isVerticalMode : !isVerticalMode;
		root.fitHeight = ratio > 1.8f ? !isVerticalMode : isVerticalMode;
	}
	
	//Class instance
	public static XMain instance{
		get{
			if(_m_instance == null){
				XMain _instance = FindObjectOfType(typeof(XMain)) as XMain;
				if(_instance != null){
					_m_instance = _instance;
					isVerticalMode = false;
				}
				else{
					if(isDestroy)
						return new XMain();
					
					UnityEngine.Object rootPrefab = Resources.Load("DorleNex Online");
					GameObject root = Instantiate(rootPrefab) as GameObject;
					_m_instance = root.GetComponent<XMain> ();
				}
				
		
			}
			return 	_m_instance;
		
		}
	}
	
	public void onRun()
	{
		while (!isDestroy)
		{
			Thread.Sleep(20);
			if(controller!= null)
				controller.update ();
		}
	}
	//Class end -----
	//---------------------------------------
	public void ShowInstantMsg(string msg)
	{
		if(instantMsg == null)
			return;
		UILabel msgLabel = instantMsg.transform.GetChild(2).GetComponent<UILabel>();
		if(msgLabel == null)
			return;
		TweenAlpha msgFade = instantMsg.GetComponent<TweenAlpha>();
		if(msgFade == null)
			return;
		if(lobby != null && lobby.panelItems != null)
		{
			ItemPanel item = lobby.panelItems.GetComponent<ItemPanel>();
			if(item != null)
				item.hideEndPanel();
		}
		msgLabel.text = msg;
		instantMsg.SetActive(true);
		msgFade.ResetToBeginning();
		msgFade.PlayForward();
	}
	
	public void HideInstantMsg()
	{
		if(instantMsg == null)
			return;
		instantMsg.SetActive(false);
	}
	public Utility.Settings localSetting{
		get{
			if(_localSetting == null)
				_localSetting = Utility.Settings.LoadSettings();
			return _localSetting;
		}
	}
	
	public UIFont NumberAndWordsFont{
		get{
			if (mNumberAndWords != null) 
				return mNumberAndWords;
			if (_loading == null){
				return null;
			}
			if(_loading.progressLabel == null){
				return null;
			}
			
			mNumberAndWords = _loading.progressLabel.bitmapFont;
			return mNumberAndWords;
		}
	}

	public VoiceAPI VoiceAPI{
		get{
			if(m_VoiceAPI != null){
				Debug.Log("return VoiceAPI");
				return m_VoiceAPI;}
				Debug.Log("new VoiceAPI");
				m_VoiceAPI = new VoiceAPI();
				m_VoiceAPI.setRecorderRule(50,2);
				return m_VoiceAPI;
		}
	}
	
	private void Awake()
	{
		DontDestroyOnLoad(this);
		
		Lobby.InAppPurchase iap = GetComponentInChildren<Lobby.InAppPurchase>();
		if( null != iap )
		{
			if( !RentetiaUtility.m_UseStorePoint )
			{
				iap.Setup( null );
			}
		}
	}

	private void OnDestroy()
	{
		Lobby.InAppPurchase iap = GetComponentInChildren<Lobby.InAppPurchase>();
		if( null != iap )
		{
			if( !RentetiaUtility.m_UseStorePoint )
			{
				iap.Dispose();
			}
		}
		
		if( m_VoiceAPI != null )
		{
			byte[] data = m_VoiceAPI.stopRecord();
			m_VoiceAPI = null;
		}
	}

	// Use this for initialization
	private void Start () 
	{
		Application.wantsToQuit += WantsToQuit; 
		
		gameObject.name = rootName;
		if(_loading != null)
		{
			_loading.gameObject.SetActive(true);
		}
		
		bool isCleared = Caching.ClearCache();
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.runInBackground = true;
		QualitySettings.vSyncCount = 2;
		Application.targetFrameRate = 30;
		if (Application.systemLanguage == SystemLanguage.ChineseSimplified) {
			RentetiaUtility.setBaseURL("CN");
		}
		else
		{
			StartCoroutine (RentetiaUtility.getLocationToPlayerPref());
			RentetiaUtility.setBaseURL(string.Empty);
		}

		CheckActivityFromSolroTix ();
		
		//Game Send Update Thread
		m_thread = new Thread(onRun);
		m_thread.Start();
		
		screenshotMask.SetActive(false);
		
		StartCoroutine(Initialized());
	}
	
	IEnumerator Initialized()
	{
		// 檢查需否請求權限
		string[] declaredPermissions = GetNeedRequestPermissions();
		if (declaredPermissions.Length > 0)
		{
			if (ShouldShowPermissionRationale(declaredPermissions))
			{
				// 需要準備向用戶解釋為什麼需要權限
				yield return new WaitUIMsgBox("為提供完整遊戲功能 ,\n請允許使用裝置權限 ,\n按 [確定] 前往設定");
			}
			
			// 要求剩餘的權限
			yield return new WaitRequestPermissions(declaredPermissions);
		}
		
		// 設定需要存取的權限
		declaredPermissions = new string[]{
			PermissionName.READ_EXTERNAL_STORAGE,
			PermissionName.WRITE_EXTERNAL_STORAGE
		};
		
		// 檢查需否請求讀寫權限
		while (false == HasAllPermissions(declaredPermissions))
		{
			this.ShowLoading(null, 0, true);
			yield return new WaitForSeconds(0.3f);
			DestroyLoading();
			
			// 需要準備向用戶解釋為什麼需要權限
			WaitUIMsgBox permissionConfirm = new WaitUIMsgBox("為載入必要的遊戲資料 ,\n請允許使用儲存權限 ,\n按 [確定] 設定 , [取消] 離開", MsgBoxType.MsgBoxType_OkCancel);
			yield return permissionConfirm;
			if(!permissionConfirm.IsOk)
			{
				// 選擇不給予系統權限
				Application.Quit();
				yield break;
			}
			
			if(this.ShouldShowPermissionRationale(declaredPermissions))
			{
				// 要求剩餘的權限
				yield return new WaitRequestPermissions(declaredPermissions);
			}
			else
			{
				// 開啟系統設定
				PermissionUtils.OpenAppDetailSettings();
				
				// 等待系統設定回到遊戲
				this.ShowLoading(null, 0, true);
				yield return new WaitForSeconds(0.3f);
				DestroyLoading();
			}
		}
		
		removeUnity4();
		ReloadVer(true);
	}
	
	private string[] GetNeedRequestPermissions()
	{
		string[] declaredPermissions = PermissionUtils.GetDeclaredPermissions();
		List<string> results = new List<string>();
		for (int i = 0; i < declaredPermissions.Length; i++)
		{
			string permission = declaredPermissions[i];
			if (PermissionUtils.IsDangerousPermission(permission))
			{
				if(!PermissionUtils.HasPermission(permission))
				{
					results.Add(permission);
				}
			}
		}
		
		return results.ToArray();
	}
	
	private bool ShouldShowPermissionRationale(string[] permissions)
	{
		for (int i = 0; i < permissions.Length; i++)
		{
			if (PermissionUtils.ShouldShowRequestPermissionRationale(permissions[i]))
			{
				return true;
			}
		}
		
		return false;
	}
	
	private bool HasAllPermissions(string[] permissions)
	{
		for (int i = 0; i < permissions.Length; i++)
		{
			if (false == PermissionUtils.HasPermission(permissions[i]))
			{
				return false;
			}
		}
		
		return true;
	}
	
	private void removeUnity4()
	{
		try
		{
			string path = "/sdcard/.RentetiaGame/uData";
			if (Directory.Exists(path))
			{
				string[] _sPath = Directory.GetFiles(path);
				foreach(string file in _sPath)
				{
					FileInfo fileInfo = new FileInfo( file );
					if(fileInfo != null){
						if(!fileInfo.Extension.Equals(".apk") && !fileInfo.Extension.Equals(".unity3d") && !fileInfo.Extension.Equals(".mp3")){
							continue;
						}
						File.Delete(file);
					}
				}
			}
			if(Directory.Exists(path + "/AD"))
			{
				Directory.Delete(path + "/AD", true);
			}
			if(Directory.Exists(path + "/GameHelp"))
			{
				Directory.Delete(path + "/GameHelp", true);
			}
		}
		catch{
		}
	}
	public static void removeUnity5_Games()
	{
		try
		{
			string path = "/sdcard/.RentetiaGame/uData/Android";
			if (Directory.Exists(path))
			{
				string[] _sPath = Directory.GetFiles(path);
				foreach(string file in _sPath)
				{
					FileInfo fileInfo = new FileInfo( file );
					if(fileInfo != null){
						if(fileInfo.Name.StartsWith("game")){
							File.Delete(file);
						}
					}
				}
			}
			if(Directory.Exists(path + "/AD"))
			{
				Directory.Delete(path + "/AD", true);
			}
			if(Directory.Exists(path + "/GameHelp"))
			{
				Directory.Delete(path + "/GameHelp", true);
			}
		}
		catch{
		}
	}
	
	//按下ESC鍵事件
	private void Update () {
		GotoLoginCheck();
		reconnectDisplay();
		
		//check back key
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(isLoadingShowing())return;
			bool isTeaching = Utility.TeachMgr.isTeaching(-1);
			if(isTeaching)return;
			
			if (UIMsgBox.IsShow()) return;
			if (onPressEscapeEvent != null)
			{
				Delegate[] delArr = onPressEscapeEvent.GetInvocationList();
				if (delArr.Length > 0)
				{
					System.Action<object> del = delArr[0] as System.Action<object>;
					del.Invoke(this);
					return;
				}
			}
			if(lobby != null && lobby.basicInfo != null)
			{
				if(lobby.basicInfo.btnBack.activeSelf)
					lobby.basicInfo.onClickBack(null);
				else if(isInLobby())
					onClickLogout(null);
			}
			else if(login != null)
				login.onClickQuit();
		}
		
		if ( !isLoadingScene ) Public.UITextureWithUserPhoto.tickCoroutine();
	}
	
	void GotoLoginCheck()
	{
		if(string.IsNullOrEmpty(strLoginCheck))
			return;
		Debug.Log("XMain:GotoLoginCheck: " + strLoginCheck);
		if(waitLoginCheck)
		{
			strLoginCheck = string.Empty;
			return;
		}
		Debug.Log("Main Game service already terminated due to " + strLoginCheck);
		string msg = string.Empty;
		string[] tokens = strLoginCheck.Split(':');
		int code = 0;
		if(tokens.Length >= 2)
		{
			if(int.TryParse(tokens[1], out code))
			{
				if(code == A.Link.MainServiceCode)
					msg = RentetiaUtility.GetSystemMsg(12048) + System.Environment.NewLine + RentetiaUtility.GetSystemMsg(12049);
			}
			else
			{
				if(!strLoginCheck.Equals("InitUI"))
				{
					msg = strLoginCheck;
					if(strLoginCheck.Equals("ConnectionError"))
						msg = RentetiaUtility.GetSystemMsg(259);
				}
			}
		}
		else if(!strLoginCheck.Equals("InitUI"))
		{
			msg = strLoginCheck;
			if(strLoginCheck.Equals("ConnectionError"))
				msg = RentetiaUtility.GetSystemMsg(259);
		}
		strLoginCheck = string.Empty;
		if(!string.IsNullOrEmpty(msg))
		{
			waitLoginCheck = true;
			UIMsgBox.Show(msg, Logout, null, MsgBoxType.MsgBoxType_Ok);
		}
		else
		{
			Logout(null);
		}
		if(isLoadingShowing())
			DestroyLoading();
	}
	
	void GraphicUpdate()
	{
		if ( !isLoadingScene )
		{
			//送出延遲send的本報
			sendDelayPackets();
			//多執行緒更新
			if(controller != null)controller.graphicThreadTick();
			//Music(Sound)update
			MusicPlayer.doUpdate();
			//Sound(Effect) update
			SoundPlayer.UpdateFadeState();
		}
		if(onGraphicUpdate != null)
			onGraphicUpdate(isLoadingScene);
	}
	
	void CheckActivityFromSolroTix()
	{
		try
		{
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			if(UnityPlayer == null) return;
			AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			if (currentActivity == null) return;
			AndroidJavaObject intent = currentActivity.Call<AndroidJavaObject>("getIntent");
			if (intent == null) return;
			solroTixGuid = intent.Call<string>("getExtra","guid");
		}
		catch
		{
			solroTixGuid = string.Empty;
		}
	}
	
	//按下Windows右上角X結束鍵,前會執行此方法
	private bool WantsToQuit()
	{
		if(!Application.isEditor)
		{	
			if(instance.lobby != null){
				onClickLogout(null);
				return false;
			}
		}
		return true;
	}
	//按下Unity Editor停止鈕 結束前會執行此方法
	void OnApplicationQuit()
	{
		DestroyController();
		Destroy(this);
		RentetiaUtility.Dispose();
		MusicPlayer.Dispose();
		SoundPlayer.Dispose();
		isDestroy = true;
		PlayerPrefs.Save();
		doAppQuit(null);
	}
	
	void BackToLogin(string reason)
	{
		if(controller != null)
			controller.Logout(reason);
	}
	public void QuitFromDialog(GameObject button)
	{
		if( string.IsNullOrEmpty( _currentLoadSceneName ) || _currentLoadSceneName.StartsWith("Login") )
		{
			OnApplicationQuit();
		}
	}
	
	public void onClickLogout(GameObject go)
	{
		UIMsgBox.Show( RentetiaUtility.GetSystemMsg(21), Logout, null, MsgBoxType.MsgBoxType_OkCancel);
	}
	
	public void onErrorNGUI()
	{
		UIMsgBox.Show( RentetiaUtility.GetSystemMsg(536), Logout, null, MsgBoxType.MsgBoxType_Ok);
	}
	
	public void onErrorPacket()
	{
		UIMsgBox.Show( RentetiaUtility.GetSystemMsg(259), Logout, null, MsgBoxType.MsgBoxType_Ok);
	}

	public void Logout(GameObject go = null)
	{
		string reason = string.Empty;
		if(go != null)
		{
			string[] tokens = go.name.Split('#');
			if(tokens.Length >= 2)
				reason = tokens[1];
		}
		
		BackToLogin(reason);
		gotoLoginScene(go);
		
		waitLoginCheck = false;
	}

	void gotoLoginScene(GameObject go)
	{
		ShowLoading(null, 0, false);
		LoadSceneWithLoading("Login");
	}
	public int getCurrentGameIndex()
	{
		if( !string.IsNullOrEmpty( _currentLoadSceneName )  && Public.TextTool.StartsWith(_currentLoadSceneName, "Game") )
		{
			int idx;
			if(int.TryParse(_currentLoadSceneName.Substring(4), out idx)) return idx;
		}
		return -1;
	}
	
	public bool isInGame(int gameIndex){
		if( string.IsNullOrEmpty( _currentLoadSceneName ) ) return false;
		string sceneName = "Game" + gameIndex.ToString("D2");
		return _currentLoadSceneName.StartsWith(sceneName);
	}
	
	//是否目前是在遊戲端
	public bool isInGame() {
		if( string.IsNullOrEmpty( _currentLoadSceneName ) ) return false;
		if( _currentLoadSceneName.StartsWith("Game") )
		{
			int idx;
			return int.TryParse(_currentLoadSceneName.Substring(4), out idx);
		}
		return false;
	}
	
	//是否目前是在大廳
	public bool isInLobby(){
		if( string.IsNullOrEmpty( _currentLoadSceneName ) ) return false;
		return _currentLoadSceneName.StartsWith("Lobby");
	}
	
	//是否目前是在登入畫面
	public bool isInLogin(){
		if( string.IsNullOrEmpty( _currentLoadSceneName ) ) return false;
		return _currentLoadSceneName.StartsWith("Login");
	}
	
	//設定等待文字
	public void SetLoadingMsg(string msg)
	{
		if(_loading != null)
		{
			_loading.setLoadingMessage(msg);
		}
	}
	
	//進度條百分比
	public void SetLoadingProgress(float progress)
	{
		if(_loading != null)
		{
			_loading.setProgress(progress);
		}
	}
	
	//是否等待畫面已經顯示了
	public bool isLoadingShowing()
	{
		if(_loading == null){
			return false;
		}
		
		return _loading.IsShowing;
	}
	
	//顯示等待畫面
	public void ShowLoading(string message = null, int a_timeout = 0, bool isLightMask = true)
	{
		if(_loading == null)
		{
			return;
		}

		_loading.Show(isLightMask);
		CancelInvoke("LaunchLoadingTimeout");
		if(a_timeout > 0)
		{
			SetLoadingTimout (a_timeout);
		}
	}
	
	//載入場景for新手教學
	public bool LoadSceneWithLoading(string sceneName){
			if(sceneName.Contains("DEMO"))
			{
				BundleLoader.Create ("GameDemoTeach", OnGameDemoTeachLoaded, false, false);
				ShowLoading(null, 0, false);
				LoadSceneName = sceneName;
			}
			else
				StartCoroutine(loadScene(sceneName));
		return true;
	}

	void OnGameDemoTeachLoaded(GameObject go)
	{
		if (go == null) {
			UIMsgBox.TeachShow( "遊戲館新手教學下載失敗！\n點擊確定回到桌面開啟星城重新下載\n點擊取消回到遊戲大廳跳過新手教學", GameDemoLoadFailedToLeaveGame,  GameDemoLoadFailedToSkipGameDemo, MsgBoxType.MsgBoxType_OkCancel);
			return;
		}
		
		go.transform.parent = this.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3 (-640f, 360f, 0.0f);
		this.GameDemo = go.GetComponent<GameDemo.GameDemoTeach>();
		this.GameDemo.SetMask(true);
		Coroutine task = StartCoroutine(loadScene(LoadSceneName));

	}
	void GameDemoLoadFailedToLeaveGame(GameObject go){		
		Application.Quit();
	}
	void GameDemoLoadFailedToSkipGameDemo(GameObject go){
		//按取消等於跳過遊戲教學
		Utility.TeachMgr.finishTeach(2, false);
	}
	
	public event System.Action OnReconnecting;
	public event System.Action OnReconnected;
	public event System.Action OnDisconnectied;
	void DestroyController()
	{
		if(controller != null)
		{
			if(login != null)
				login.onDisconnect -= OnDisconnect;
			if(controller.main != null)
			{
				
				controller.main.onLoginSuccess -= OnLoginSuccess;
				controller.main.onLoginFailed -= OnLoginFailed;
				
				controller.main.onRcvAMGMsg -= OnRcvAMGMsg;
				controller.main.isLobbyExist -= isLobbyExist;
				controller.main.onReconnectFlagChanged -= OnReconnectFlagChanged;
				controller.main.onDisconnect -= OnDisconnect;
			}
			controller.onDisconnect -= OnDisconnect;
			controller.onMainServiceCreated -= OnMainServiceCreated;
			controller.MultiServiceConnected -= OnMultiServiceConncted;
			controller.MultiServiceDisconnectingEvent -= OnMultiServiceDisconnecting;
			controller.MultiServiceDisconnectedEvent -= OnMultiServiceDistonnected;
			controller.Dispose();
			controller = null;
		}
	}

	void OnMainServiceCreated()
	{
		controller.main.onLoginSuccess += OnLoginSuccess;
		controller.main.onLoginFailed += OnLoginFailed;
		controller.main.onRcvAMGMsg += OnRcvAMGMsg;
		controller.main.isLobbyExist += isLobbyExist;
		controller.main.onReconnectFlagChanged += OnReconnectFlagChanged;
		controller.main.onDisconnect += OnDisconnect;
		
		if(login != null)
		{
			login.initPacketProcessor();
		}
	}
	
	public bool loginCreated(Login.LoginMainProcess a_login)
	{
		if(a_login == null)
		{
			return false;
		}
		login = a_login;
		login.onDisconnect += OnDisconnect;
		return true;
	}
	
	void OnLoginSuccess()
	{
		LoadSceneWithLoading("Lobby");
	}

	string strLoginCheck = string.Empty;
	void OnLoginFailed(string msg, string subMsg)
	{
		login.CreateFBAccountFailed();

		strLoginCheck = msg + subMsg;
	}
	
	public event FUNDEF_VoidEvent1Str onRcvAMGMsg;

	void OnRcvAMGMsg(string msg)
	{
		if(onRcvAMGMsg != null)
			onRcvAMGMsg(msg);
		UIMsgBox.Show(msg, null, null, MsgBoxType.MsgBoxType_Ok);
	}
	
	bool isLobbyExist()
	{
		return !isDestroy && lobby != null;
	}
	
	void OnReconnectFlagChanged(bool a_flag)
	{
		if(a_flag)
		{
			isStartReconnect = true;
			if(OnReconnecting != null)
				OnReconnecting();
		}
		else
		{
			isEndReconnect = true;
			if(OnReconnected != null)
				OnReconnected();
		}
	}
	
	void OnDisconnect(string reason)
	{
		Debug.Log("XMain:OnDisconnect: " + reason);
		strLoginCheck = reason;
		if(OnDisconnectied != null)
			OnDisconnectied();
	}

	bool isStartReconnect = false;
	bool isEndReconnect = false;
	bool showReconnect = false;
	void reconnectDisplay()
	{
		if(isStartReconnect)
		{
			if(!XMain.instance.isLoadingShowing())
			{
				XMain.instance.ShowLoading(null, 30, true);
				XMain.instance.SetLoadingMsg(RentetiaUtility.GetSystemMsg(12010));
				showReconnect = true;
			}
			isStartReconnect = false;
		}
		if(isEndReconnect)
		{
			if(showReconnect)
			{
				XMain.instance.DestroyLoading();
				showReconnect = false;
			}
			isEndReconnect = false;
		}
	}
	
	public bool IsMultiServiceConnected(int serviceId)
	{
		return mConnectedMultiServices.Contains(serviceId);
	}
	
	public event Action<int> MultiServiceConnectedEvent;
	public event Action<int> MultiServiceDisconnectingEvent;
	public event Action<int> MultiServiceDisconnectedEvent;
	public void DestoryController(FUNDEF_VoidEvent onControllerDestroied)
	{
		mConnectedMultiServices.Clear();
		DestroyController();
		delayPackets.Clear();
		if(onControllerDestroied != null)
			onControllerDestroied();
		controller = new MyMainController();
		controller.onMainServiceCreated += OnMainServiceCreated;
		controller.onDisconnect += OnDisconnect;
		
		controller.MultiServiceConnected += OnMultiServiceConncted;
		controller.MultiServiceDisconnectingEvent += OnMultiServiceDisconnecting;
		controller.MultiServiceDisconnectedEvent += OnMultiServiceDistonnected;
	}
	
	private List<int> mConnectedMultiServices = new List<int>();
	private void OnMultiServiceConncted(int serviceId)
	{
		if(serviceId == curAddServiceCode)
			CancelInvoke("doServiceTimeout");
		if(!mConnectedMultiServices.Contains(serviceId))
		{
			mConnectedMultiServices.Add(serviceId);
			if(MultiServiceConnectedEvent != null)
				MultiServiceConnectedEvent(serviceId);
		}
	}
	
	private void OnMultiServiceDisconnecting(int serviceId)
	{
		if(mConnectedMultiServices.Contains(serviceId))
		{
			bool removed = mConnectedMultiServices.Remove(serviceId);
			if(MultiServiceDisconnectingEvent != null)
				MultiServiceDisconnectingEvent(serviceId);
		}
	}
	
	private void OnMultiServiceDistonnected(int serviceId)
	{
		if(mConnectedMultiServices.Contains(serviceId))
		{
			mConnectedMultiServices.Remove(serviceId);
			if(MultiServiceDisconnectedEvent != null)
				MultiServiceDisconnectedEvent(serviceId);
		}
	}
	void OnControllerDestroied()
	{
		localSetting.Save();
		if(lobby != null)
		{
			DestroyImmediate(lobby.gameObject);
			lobby = null;
		}
	}
	
	public event System.Action<object, string> OnLoadedScene;
	
	public IEnumerator loadScene(string sceneName){
		
		if(isLoadingScene)
			yield break;
		
		if(!string.IsNullOrEmpty(XMain._currentLoadSceneName) && XMain._currentLoadSceneName.StartsWith(sceneName))
		{
			if(login != null && sceneName.Equals("Login"))
			{
				DestroyLoading();
				login.InitUI(true);
			}
			yield break;
		}
		
		isLoadingScene = true;
		
		if(RentetiaUtility.languageCode > 0)
			sceneName = sceneName + "_" + RentetiaUtility.languageCode.ToString();
		
		if(UIMsgBox.IsShow())
			yield return null;
		
		ShowLoading(null, 600, false);
		UIMsgBox.loadingLobby = sceneName.StartsWith("Lobby") && XMain._currentLoadSceneName.StartsWith("Login");
		
		if(sceneName.StartsWith("Login"))
		{
			yield return StartCoroutine(checkAppVer());
			DestoryController(OnControllerDestroied);
			if(checkGooglePlay)
			{
				isLoadingScene = false;
				DestroyLoading();
				yield break;
			}
		}
		
		if(lobby != null)
			lobby.HideAll();
		_currentGame = null;
		
		SoundPlayer.ClearAllSounds();
		
		Utility.CoroutineResult<bool> loadResult = new Utility.CoroutineResult<bool>();

		if(sceneName == "Game45_DEMO")
			yield return StartCoroutine(loadSceneByAssetbundle("Game45", loadResult));
		else if(sceneName == "Evrolia_DEMO")
			yield return StartCoroutine(loadSceneByAssetbundle("Evrolia", loadResult));
		else if(sceneName == "Game61_DEMO")
			yield return StartCoroutine(loadSceneByAssetbundle("Game61", loadResult));
		else
			yield return StartCoroutine(loadSceneByAssetbundle(sceneName, loadResult));

		isLoadingScene = false;

		if (loadResult.Value == true) 
		{
			XMain._currentLoadSceneName = sceneName;
			keepOneCamera();
			if(sceneName.StartsWith("Game"))
			{
				if(sceneName.Contains("DEMO"))
				{
					StartGameDemo();
				}
				else
				{
					yield return new WaitForSeconds(1.0f);
					DestroyLoading();
				}
			}
			else if(!sceneName.StartsWith("Lobby"))
			{
				DestroyLoading();
			}
			if(OnLoadedScene != null)
				OnLoadedScene(this, XMain._currentLoadSceneName);
		} 
		else 
		{
			UIMsgBox.Show (loadResult.Error.GetMessage() + System.Environment.NewLine + RentetiaUtility.GetSystemMsg(50022), QuitFromDialog, null, MsgBoxType.MsgBoxType_Ok);
			DestroyLoading ();

            ReloadVer(false);
        }
	}
	private void StartGameDemo()
	{
		GameFramework game = null;
		try
		{
			game = FindObjectOfType<GameFramework>();
			game.StartGameDemo();
		}
		catch(Exception ex)
		{
			bool isNull = game == null;
			string msg = string.Format("XMain::StartGameDemo, game is null : {0}", isNull);
			ErrorReport.SendExceptionLog(msg, ex);
		}
	}

	// Saves what url holds to savePath; downloadSuccess tells whether the file was received and
	// written.
	IEnumerator downloadFile(string url, string savePath)
	{
		downloadSuccess = false;
		UnityWebRequest www = CreateRequest(url, 60);
		yield return www.SendWebRequest();
		if(!www.isHttpError && !www.isNetworkError)
		{
			try
			{
				File.WriteAllBytes(savePath, www.downloadHandler.data);
				downloadSuccess = true;
			}
			catch(System.Exception e)
			{
				Debug.Log(e.ToString());
			}
		}
		www.Dispose();
	}

	public IEnumerator downloadFileWithCrc32Check(string fileName, Utility.CoroutineResult<bool> result)
	{
		Utility.CoroutineResult<string> crc32Result = new Utility.CoroutineResult<string>();
		
		string saveFile = RentetiaUtility.GetDocFileName(fileName);
		
		string verCrc32 = Utility.RentetiaUtility.getCRC32inVer(fileName);
		
		if(string.IsNullOrEmpty(verCrc32))
		{
			result.Set(false, Utility.CoroutineError.CouldNotFoundCRC32List);
			yield break;
		}
		yield return StartCoroutine(Utility.RentetiaUtility.GetCRC32(saveFile,crc32Result));
		
		if(crc32Result.Exception != null)
		{
			result.Set(false, Utility.CoroutineError.CouldNotCaculateCRC32);
			yield break;
		}
		Utility.RentetiaUtility.SaveCRC32InPrefs(fileName,crc32Result.Value);
		if(crc32Result.Value == verCrc32)
		{
			result.Set(true, Utility.CoroutineError.None);
			yield break;
		}
		int baseUrlLength = RentetiaUtility.baseUrl.Length;
		bool downloadSuccess = false;
		string localCrc32 = null;
		int currentURL = 0;
		while (currentURL < baseUrlLength)
		{
			RentetiaUtility.baseUrlIndex = currentURL;
			if (RentetiaUtility.baseUrlIndex == baseUrlLength - 1)
			{
				ErrorReport.SendDownloadError("CRC32 Error!", "Prepare download from our ftp", fileName);
			}
			
			string downloadPath = Utility.RentetiaUtility.GetFullDownloadPath(fileName);
			yield return StartCoroutine(downloadFile(downloadPath, saveFile));
			yield return StartCoroutine(Utility.RentetiaUtility.GetCRC32(saveFile,crc32Result));
			
			localCrc32 = crc32Result.Value;
			if((crc32Result.Exception == null) && (localCrc32 == verCrc32))
			{
				downloadSuccess = true;
				break;
			}
			
			++currentURL;
		}
		
		RentetiaUtility.SaveCRC32InPrefs(fileName,localCrc32);
		
		Lobby.GameSelect.NotifyFileUpdate(fileName);
		
		if(downloadSuccess == false)
		{
			//下載失敗
			result.Set(false, Utility.CoroutineError.DownloadFailed);

			yield break;
		}
		//一切順利
		result.Set(true, Utility.CoroutineError.None);
	}
	
	static bool downloadSystemTxt = false;
	sealed class SystemTextLoader
	{
		public SystemTextLoader()
		{
			mIsDone = false;
			mLoading = false;
			mSuccess = false;
		}
		
		public bool IsLoading
		{
			get
			{
				return mLoading;
			}
		}
		
		public bool IsDone
		{
			get
			{
				return mIsDone;
			}
		}
		
		public bool Success
		{
			get
			{
				return mSuccess;
			}
		}
		
		public void Load()
		{
			if(!mIsDone && !mLoading)
			{
				// 要求載入SystemTxt
				bool started = BundleLoader.Create("SystemTxtObject", OnFinishLoad, false, false);
				mLoading = true;
			}
		}

		public void OnFinishLoad(GameObject go)
		{
			mLoading = false;
			mIsDone = true;
			if(go == null)
			{
				mSuccess = false;
				return;
			}
			SystemTxtObject systemTxt = go.GetComponent<SystemTxtObject>();
			if(systemTxt == null)
			{
				mSuccess = false;
				// 不用的物件就刪除
				GameObject.Destroy(go);
				return;
			}
			string[] lines = systemTxt.systemTXT.text.Split(new string[]{"\r\n","\n"}, StringSplitOptions.None);
			mSuccess = RentetiaUtility.initSystemMsgs(lines);
			
			// 不用的物件就刪除
			GameObject.Destroy(go);
		}
		
		bool mLoading;
		
		bool mIsDone;
		
		bool mSuccess;
	}
	
	public IEnumerator loadSystemTxt(Utility.CoroutineResult<bool> result)
	{
		if(downloadSystemTxt)
		{
			result.Set(true, CoroutineError.DuplicateLoad);
			yield break;
		}
		downloadSystemTxt = true;
		
		Utility.CoroutineResult<bool> downloadResult = new Utility.CoroutineResult<bool>();
		yield return StartCoroutine(downloadFileWithCrc32Check("Android", downloadResult));
		if(!downloadResult.Value)
		{
			result.Set(false, CoroutineError.DownloadFailed);
			result.ErrorCause = ErrorCause.Create("downloadFileWithCrc32Check", downloadResult);
			yield break;
		}
		
		yield return StartCoroutine(downloadFileWithCrc32Check("Android.manifest", downloadResult));
		if(!downloadResult.Value)
		{
			result.Set(false, CoroutineError.DownloadFailed);
			result.ErrorCause = ErrorCause.Create("downloadFileWithCrc32Check", downloadResult);
			yield break;
		}
		
		if(assetbundleLoader == null)
		{
			assetbundleLoader = gameObject.AddComponent<AssetBundleLoader>();
			yield return StartCoroutine(assetbundleLoader.Init());
		}
        
        SystemTextLoader systemTextLoader = new SystemTextLoader();
        systemTextLoader.Load();
        while (systemTextLoader.IsDone == false)
        {
            yield return null;
        }

        if (systemTextLoader.Success == true)
        {
			A.Link.OnSystemTextsLoaded();
			result.Set(true, CoroutineError.None);
		}
        else
        {
            downloadSystemTxt = false;
            result.Set(false, CoroutineError.LoadFailed);
        }
	}
    
    public IEnumerator loadSceneByAssetbundle(string sceneName, Utility.CoroutineResult<bool> loadResult)
    {
        Utility.CoroutineResult<bool> result = new Utility.CoroutineResult<bool>();
        yield return StartCoroutine(downloadFileWithCrc32Check(sceneName.ToLower() + ".manifest", result));

        if (!result.Value)
        {
            loadResult.Set(false, CoroutineError.DownloadFailed);
            loadResult.ErrorCause = ErrorCause.Create("downloadFileWithCrc32Check", result);
            yield break;
        }

        yield return StartCoroutine(downloadFileWithCrc32Check(sceneName.ToLower(), result));

        if (!result.Value)
        {
            loadResult.Set(false, CoroutineError.DownloadFailed);
            loadResult.ErrorCause = ErrorCause.Create("downloadFileWithCrc32Check", result);
            yield break;
        }
        
        LoadSceneListener sceneListener = new LoadSceneListener(sceneName, _loading);

        if (assetbundleLoader != null)
        {
            yield return assetbundleLoader.LoadScene(sceneName, sceneName, sceneListener);

            if (string.IsNullOrEmpty(sceneListener.LoadError))
            {
                loadResult.Set(true, CoroutineError.None);
            }
            else
            {
                loadResult.Set(false, CoroutineError.LoadFailed);
            }

            yield break;
        }

        loadResult.Set(false, CoroutineError.Unknow);
    }
    
    sealed class LoadSceneListener : AsyncOperationListener
    {
        public LoadSceneListener(string sceneName, Loading loadingPanel)
        {
            sceneName = sceneName.ToLower();
            mLoadingMessage = Utility.RentetiaUtility.GetDisplayName(sceneName) + "載入中  ";
            mLoadingPanel = loadingPanel;
            mFinished = false;
            mError = null;
        }
        
        public bool Finished
        {
            get
            {
                return mFinished;
            }
        }
        
        public string LoadError
        {
            get
            {
                return mError;
            }
        }
        
        public override void OnLoading(float progress)
        {
            if(mLoadingPanel.IsShowing)
            {
                mLoadingPanel.setLoadingMessage(mLoadingMessage + progress.ToString("p"));
                mLoadingPanel.setProgress(progress);
            }
        }
        
        public override void OnFinish()
        {
            if(mLoadingPanel.IsShowing)
            {
                mLoadingPanel.setLoadingMessage(mLoadingMessage);
                mLoadingPanel.setProgress(1);
            }
            mFinished = true;
            mError = null;
        }
        
        public override void OnFailed(string error)
        {
            mFinished = true;
            mError = error;
        }
        
        private Loading mLoadingPanel;
        private string mLoadingMessage;
        private bool mFinished;
        private string mError;    
    }
	
	public void delFile(string localFilePath){
		try
		{
			File.Delete(localFilePath);
		}
		catch{
		}
	}

	public IEnumerator checkAppVer()
	{
		string verName = "";
		if(RentetiaUtility.m_UseStorePoint)
		{
			verName = "Ver";
		}
		else
		{
			verName = "VerFree";
		}
		string appVer = Utility.RentetiaUtility.getCRC32inVer(verName);

		if(string.IsNullOrEmpty(appVer))
		{
			appVer = RentetiaUtility.appVer;
		}

		if(float.Parse(Utility.RentetiaUtility.appVer) >= float.Parse(appVer) )
		{
			yield break;
		}
		
		if(RentetiaUtility.m_UseStorePoint == false)
		{
			if(login != null)
			{
				login.HideAll();
			}
			DestroyLoading();
			if(!string.IsNullOrEmpty(Utility.RentetiaUtility.getCRC32inVer("GoogleDie")))
			{
				UIMsgBox.Show("此版本維護中，請至官網查看最新消息", onClickAppUpdateCancel, null, MsgBoxType.MsgBoxType_Ok);
			}
			else
			{
				UIMsgBox.Show("發現新版本,是否前往更新?", onClickAppUpdateOK, onClickAppUpdateCancel, MsgBoxType.MsgBoxType_OkCancel);
				checkGooglePlay = true;
			}
			yield break;
		}
		
		ShowLoading(null,0,false);
		SetLoadingMsg("星城Online更新程式");
		yield return new WaitForSeconds(1.0f);
		string apkName = Utility.RentetiaUtility.getApkFileName();
		string updatePath = Path.Combine(FileUtils.GetExternalCacheDir(), apkName);
		RentetiaUtility.baseUrlIndex = 0;
		RentetiaUtility.baseUrlIndex = 0;
		while(RentetiaUtility.baseUrlIndex < RentetiaUtility.baseUrl.Length)
		{
			string downloadPath = RentetiaUtility.GetFullDownloadPath(apkName);
			yield return StartCoroutine(downloadFile(downloadPath, updatePath));
			if(downloadSuccess)
			{
				string apkCrc32 = RentetiaUtility.GetCRC32(updatePath);
				string verCrc32 = Utility.RentetiaUtility.getCRC32inVer(apkName);
				if( !string.IsNullOrEmpty(apkCrc32))
				{
					if(apkCrc32.Equals(verCrc32))
						break;
				}
			}
			++RentetiaUtility.baseUrlIndex;
		}
		if(!downloadSuccess || RentetiaUtility.baseUrlIndex >= RentetiaUtility.baseUrl.Length)
		{
			doAppQuit(null);
			yield break;
		}
		
		saveFirstInstallSourceFile();
		try
		{
			FileInfo fileInfo = new FileInfo(updatePath);
			
			updateApk = fileInfo.FullName;
		}
		catch
		{
			updateApk = null;
			DestroyLoading();
			UIMsgBox.Show("SD卡存取權限不足", onClickAppUpdateCancel, null, MsgBoxType.MsgBoxType_Ok);
			yield break;
		}
	
		DestroyLoading();
		
		while(!string.IsNullOrEmpty(updateApk) && !PermissionUtils.HasInstallApkPermission())
		{
			WaitUIMsgBox permissionConfirm = new WaitUIMsgBox("請允許星城Online安裝更新 ,\n按 [確定] 設定 , [取消]離開", MsgBoxType.MsgBoxType_OkCancel);
			yield return permissionConfirm;
			if(!permissionConfirm.IsOk)
			{
				Application.Quit();
				yield break;
			}
			yield return new WaitRequestInstallPermission();
		}
		
		while(!string.IsNullOrEmpty(updateApk))
		{
			ShowLoading(null, 0, true);
			yield return new WaitForSeconds(0.5f);
			DestroyLoading();
			WaitUIMsgBox installConfirm = new WaitUIMsgBox("更新檔已就緒 ,\n按 [確定] 安裝 , [取消] 離開", MsgBoxType.MsgBoxType_OkCancel);
			yield return installConfirm;
			if(installConfirm.IsOk)
			{
				FileUtils.InstallAPK(updateApk);
			}
			else
			{
				Application.Quit();
				yield break;
			}
		}
	}
	
	//第一次安裝要下載檔案傳送給Server
	public void SendFlashDiskRecord()
	{
		if(PlayerPrefs.HasKey("FirstFDInstallSource"))
			return;
		
		Coroutine task = StartCoroutine(doSendFlashDiskRecord());
	}
	
	IEnumerator doSendFlashDiskRecord()
	{
		string filePath = GetFirstInstallSource();
		if(!string.IsNullOrEmpty(filePath))
		{
			string[] tokens = filePath.Split('_');
			if(tokens.Length >= 3)
			{
			    int result;
				if(int.TryParse(tokens[0], out result))
				{
					//取平台字樣
					if(result >= 0 && result <= 1)
					{
						string activity = tokens[2];
					    if(tokens.Length >= 4)
						  activity = tokens[3];
					    string url = "http://www.game-portal.example/_Handler/AndroidInstall.ashx?name=rentetiaAndroid&source=" + tokens[1] + "&activity="+ activity + "&analyzetp=2";
					    WWW download = new WWW(url);
					    while(!download.isDone)
					    {
						    if(string.IsNullOrEmpty(download.error))
						    {
							    yield return download;
						    }
						    else
						    {
							    break;
						    }
					    }
					    if(string.IsNullOrEmpty(download.error))
					    {
						    PlayerPrefs.SetInt("FirstFDInstallSource",1);
						    PlayerPrefs.Save();
					    }
					    download.Dispose();
					    download = null;
					}
				}
			}
		}
	}
	
	public delegate void getPositionDelegate(float longitude, float latitude);
	getPositionDelegate onGetPosition;
	public bool needUpdateApp = false;
	
	bool checkGooglePlay = false;
	
	[HideInInspector]
	public string m_FacebookID = string.Empty;
	[HideInInspector]
	public string m_FacebookName = string.Empty;
	[HideInInspector]
	public bool solroTixLoginAuto = false;
	private void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus){
		}
	}
	
	void OnApplicationFocus(bool hasFocus) {
		if(hasFocus){
			ReleaseMemory();
		}
	}
	
	public void MemoryWarningIOS(string message)
	{
		ReleaseMemory();
		strLoginCheck = "Memory is not enough!";
	}
	public void ReleaseMemory(){
		try
		{
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
		catch
		{
		}
	}
	
	[HideInInspector]
	public Camera mainCamera;
	
	public Public.PictureAD picAD;
	
	public void keepOneCamera()
	{
		//keep one camera only!
		if(_loading != null)
		{
			mainCamera = _loading.cameraFirst;
		}
		else
		{
			mainCamera = Camera.current;
		}
		for(int i=Camera.allCameras.Length - 1;i >= 0;--i)
		{
			if(Camera.allCameras[i].GetComponent<UICamera>() == null) continue;
			Camera.allCameras[i].GetComponent<UICamera>().allowMultiTouch = false;
			Camera.allCameras[i].GetComponent<UICamera>().useMouse = false;
			if(mainCamera == null)
			{
				mainCamera = Camera.allCameras[i];
			}
			Camera.allCameras[i].gameObject.SetActive(Camera.allCameras[i] == mainCamera);
		}
		mainCamera.allowMSAA = false;
	}

	public bool addPacketProcessor(int index, MainService.processPacketDelegate func)
	{
		if(controller == null)
		{
			return false;
		}
		if(controller.main == null)
		{
			return false;
		}
		return controller.main.addPacketProcessor(index, func);
	}
	public bool delPacketProcessor(int index)
	{
		if(controller == null)
		{
			return false;
		}
		if(controller.main == null)
		{
			return false;
		}
		return controller.main.delPacketProcessor(index);
	}
	
	public static int gameServiceCode = 0; 
	int curAddServiceCode;
	public bool addService(A.NetworkHandler user, int serviceCode)
	{
		bool result = false;
		if(controller != null && controller.serviceManager != null)
		{
			result = controller.serviceManager.AddService(user, serviceCode);
			XMain.gameServiceCode = serviceCode; 
		}
		if(!result)
		{
			UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21219) + serviceCode, Logout, null, MsgBoxType.MsgBoxType_Ok);
		}
		else if(serviceCode != A.Link.MainServiceCode && serviceCode != (A.Link.MainServiceCode + 19))
		{
			curAddServiceCode = serviceCode;
			
			Invoke("doServiceTimeout", 10);
		}
		return result;
	}
	void doServiceTimeout()
	{
		ErrorReport.SendDebugLog("add service timeout: " + curAddServiceCode, ErrorReport.serverAddress, string.Empty, "5.28");
	}
	public void removeService(int serviceCode)
	{
		if(controller == null)
		{
			return;
		}
		if(controller.serviceManager == null)
		{
			return;
		}
		controller.serviceManager.RemoveService(serviceCode, (string)null);
		XMain.gameServiceCode = 0; 
	}
	
	public bool CheckEventStatus4MissionAchieve()
	{
		if(controller == null)
		{
			return false;
		}
		if(controller.serviceManager == null)
		{
			return false;
		}
		if(controller.serviceManager.link == null) return false;
		controller.serviceManager.link.ReleaseHeldPackets();
		return true;
	}

	public bool CheckQueueDataCallback(A.Link.HeldPacketFilter callback)
	{
		if(callback == null)
			return false;
		if(controller == null)
		{
			return false;
		}
		if(controller.serviceManager == null)
		{
			return false;
		}
		if(controller.serviceManager.link == null) return false;
		controller.serviceManager.link.heldPacketFilter = callback;
		return true;
	}
	
	public bool Login(string account, string password, string solrotixLoginCode)
	{
		if(controller == null)
		{
			return false;
		}
		if(!controller.Login(account, password, solrotixLoginCode))
			return false;
		ShowLoading(null, 30 ,false);
		return true;
	}
	
	public void ReloadVer(bool isStartApp)
	{
		if(m_loadVerTask != null)
		{
			StopCoroutine(m_loadVerTask);
			m_loadVerTask = null;
		}
		m_loadVerTask = StartCoroutine(DownloadAndCheckVer(isStartApp));
	}
	
	Coroutine m_loadVerTask;
	public IEnumerator DownloadAndCheckVer(bool isStartApp)
	{
		if(!isLoadingShowing())
		{
			if(isStartApp)
			{
				ShowLoading(null, 0, false);
			}
			else
			{
				ShowLoading(null, 0, true);
			}
		}
		string apiTpVerPath = Utility.RentetiaUtility.GetDownloadLink(Utility.RentetiaUtility.sceneVer, 0);
		string apiTpVerPath1 = Utility.RentetiaUtility.GetDownloadLink(Utility.RentetiaUtility.sceneVer, 1);
		UnityWebRequest www = CreateRequest(apiTpVerPath, 10);
		UnityWebRequest www1 = CreateRequest(apiTpVerPath1, 10);
		UnityWebRequestAsyncOperation request = www.SendWebRequest();
		UnityWebRequestAsyncOperation request1 = www1.SendWebRequest();
		yield return request;
		yield return request1;

		string verContext = string.Empty;
		string verContext1 = string.Empty;
		if(!www.isHttpError && !www.isNetworkError && !string.IsNullOrEmpty(www.downloadHandler.text))
		{
			verContext = www.downloadHandler.text;
		}

		if(!www1.isHttpError && !www1.isNetworkError && !string.IsNullOrEmpty(www1.downloadHandler.text))
		{
			verContext1 = www1.downloadHandler.text;
		}

		if(string.IsNullOrEmpty(verContext) && string.IsNullOrEmpty(verContext1))
		{
			string err = !string.IsNullOrEmpty(www.error) ? www.error : "Response : " + www.responseCode;
			string err1 = !string.IsNullOrEmpty(www1.error) ? www1.error : "Response : " + www1.responseCode;
			string message = "Download version file failed!" + "\nFile1 : " + err + "\nFile2 : " + err1;
			UIMsgBox.Show(message, onClickAppUpdateCancel, null, MsgBoxType.MsgBoxType_Ok);
			yield break;
		}
		
		float ver = getVerNumber(verContext, RentetiaUtility.m_UseStorePoint ? "Ver" : "VerFree");
		float ver1 = getVerNumber(verContext1, RentetiaUtility.m_UseStorePoint ? "Ver" : "VerFree");
		string verMapContext = ver > ver1 ? verContext : verContext1;
		if(string.IsNullOrEmpty(verMapContext))
		{
			UIMsgBox.Show("Download version file failed!", onClickAppUpdateCancel, null, MsgBoxType.MsgBoxType_Ok);
			yield break;
		}
		
		RentetiaUtility.initSceneVerMaps(verMapContext);
		yield return checkAppVer();
		
		if(checkGooglePlay)
			yield break;
		
		if(isStartApp)
		{
			Utility.CoroutineResult<bool> loadResult = new Utility.CoroutineResult<bool>();
			yield return StartCoroutine(loadSystemTxt(loadResult));
			if(isLoadingShowing())
				DestroyLoading();
			if(loadResult.Value)
			{
				SendFlashDiskRecord();
				gotoLoginScene(null);
				CancelInvoke("GraphicUpdate");
				InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);
			}
			else
			{
				UIMsgBox.Show(loadResult.Error.GetMessage() + System.Environment.NewLine + "請稍後再試\n並確認手機空間剩餘大小\n或網路連線是否開啟", QuitFromDialog, null, MsgBoxType.MsgBoxType_Ok);
			}
		}
		else
		{
			if(isLoadingShowing())
				DestroyLoading();
		}
	}
	

    UnityWebRequest CreateRequest(string url, int timeout)
	{
		var www = new UnityWebRequest(url);
		www.method = UnityWebRequest.kHttpVerbGET;
		www.timeout = timeout;
		www.downloadHandler = new DownloadHandlerBuffer();
		return www;
	}

	float getVerNumber(string verString, string verKey)
	{
		float result = 0;
		string[] lines = verString.Split(new string[]{"\r\n","\n"}, StringSplitOptions.None);
		foreach(string line in lines)
		{
			string[] segments = line.Split(',');

			if(segments.Length < 2) continue;
			if(segments[0].Equals(verKey))
			{
				float.TryParse(segments[1], out result);
				break;
			}
		}
		return result;
	}

	public string GetFirstInstallSource()
	{
		string result = null;
		try
		{
			string sourceFileName = "firstInstallSource.txt";
			string filePath = Utility.RentetiaUtility.GetDocFileName(sourceFileName);
			if (File.Exists(filePath))
			{
				result = System.IO.File.ReadAllText(filePath);
			}
			else
			{
				filePath = Path.Combine("/sdcard/.RentetiaGame/uData", sourceFileName);
				if (File.Exists(filePath))
				{
					result = System.IO.File.ReadAllText(filePath);
				}
			}
		}
		catch
		{
		}

		if(string.IsNullOrEmpty(result))
		{
			result = ImagePicker.getInstallSourceString();
		}
		return result;
	}
	
	void saveFirstInstallSourceFile()
	{
		//取得 第一次啟動的Source for FlashDisk
		//--------------------------------------
		string firstInstallSource = ImagePicker.getInstallSourceString();
		//不是來自FlashDisk
		if(string.IsNullOrEmpty(firstInstallSource))
			return;
		try
		{
			string sourceFileName = "firstInstallSource.txt";
			//第一次下載當時寫入過就不要覆蓋
			string sourcePath = Path.Combine("/sdcard/.RentetiaGame/uData", sourceFileName);
			if(File.Exists(sourcePath))
			{
				return;
			}
			File.WriteAllText(sourcePath, firstInstallSource);
		}
		catch
		{
		}
	}
	
	//上傳系統資訊到Server
	public void SendOperatingSystemInfo()
	{
		if(PlayerPrefs.GetInt("Prefs.System.HaveSentOperatingSystemInfo", 0) == 2)
			return;
		PlayerPrefs.SetInt("Prefs.System.HaveSentOperatingSystemInfo", 2);
		PlayerPrefs.Save();
		
		string systemInfo = SystemInfo.operatingSystem;
		string imeiSerialNo = RentetiaUtility.IMEI_or_Serial;
		byte[] sendType = new byte[]{0, 3, 6};
		byte[] sysBytes = string.IsNullOrEmpty(systemInfo) ? new byte[0] : System.Text.Encoding.Unicode.GetBytes (systemInfo);
		byte[] sysLen = A.NetUtil.ToShortBytes(sysBytes.Length);
		byte[] imeiSerialNoBytes = string.IsNullOrEmpty(imeiSerialNo) ? new byte[0] : System.Text.Encoding.Unicode.GetBytes (imeiSerialNo);
		byte[] imeiSerialNoLen = A.NetUtil.ToShortBytes(imeiSerialNoBytes.Length);
		byte[] oSpacket = A.NetUtil.Concat(sendType, sysLen, sysBytes, imeiSerialNoLen, imeiSerialNoBytes);
		send(oSpacket);
		
	}
	
	public void SendInstallSourceStringToServer()
	{
		if(PlayerPrefs.HasKey("FirstInstallSource"))
			return;
		string firstInstallSource = GetFirstInstallSource();
		if(string.IsNullOrEmpty(firstInstallSource))
			return;
		byte[] sendType = new byte[]{0, 3, 3};
		byte[] sourceBytes = System.Text.Encoding.Unicode.GetBytes(firstInstallSource);
		byte[] sourceLen = A.NetUtil.ToShortBytes(sourceBytes.Length);
		bool result = send(A.NetUtil.Concat(sendType, sourceLen, sourceBytes));
		PlayerPrefs.SetInt("FirstInstallSource", 1);
		PlayerPrefs.Save();
	}
	
	public void SendContactsToServer()
	{
		Coroutine task = StartCoroutine(sendPhoneContacts());
	}
	
	void IdsAvailable (string userId, string pushToken) {
		//上傳installid到server
		//-------------------------
		byte[] sendType = new byte[]{0, 3, 2};
		string installApk = "game.rentetia.hd.ios";
		byte[] installApkBytes = System.Text.Encoding.Unicode.GetBytes(installApk);
		byte[] installApkLen = A.NetUtil.ToShortBytes(installApkBytes.Length);
		string token = string.IsNullOrEmpty(pushToken) ? string.Empty : pushToken;
		byte[] pushTokenBytes = System.Text.Encoding.Unicode.GetBytes(token);
		byte[] pushTokenLen = A.NetUtil.ToShortBytes(pushTokenBytes.Length);

        string uid = string.IsNullOrEmpty(userId) ? string.Empty : userId;
		byte[] userIdBytes = System.Text.Encoding.Unicode.GetBytes(uid);
        byte[] userIdLen = A.NetUtil.ToShortBytes(userIdBytes.Length);
        bool result = send(A.NetUtil.Concat(sendType, userIdLen, userIdBytes,
			installApkLen, installApkBytes, 
			pushTokenLen, pushTokenBytes));
    }
	
	public void getPosition(getPositionDelegate onGetPositionCallback)
	{
		if(onGetPositionCallback == null)
			return;
		onGetPosition = onGetPositionCallback;
		Coroutine task = StartCoroutine(catchLocation());
	}
	
	IEnumerator catchLocation()
	{
			if(onGetPosition == null)
				yield break;
			if(!Input.location.isEnabledByUser)
			{
				onGetPosition(0.0f, 0.0f);
				onGetPosition = null;
				yield break;
			}
			Input.location.Start(500,500);
			int i = 30;
			while(Input.location.status == LocationServiceStatus.Initializing && i > 0)
			{
				yield return new WaitForSeconds(1.0f);
				--i;
			}
			if(i < 1)
			{
				onGetPosition(0.0f, 0.0f);
				onGetPosition = null;
			}
			else if(Input.location.status == LocationServiceStatus.Failed)
			{
				onGetPosition(0.0f, 0.0f);
				onGetPosition = null;
			}
			else
			{
				onGetPosition(Input.location.lastData.longitude, Input.location.lastData.latitude);
				onGetPosition = null;
				Input.location.Stop();
			}

	}
	
	public IEnumerator downloadSolroTix(string downloadPath)
	{
		string saveFilePath = Utility.RentetiaUtility.GetDocFileName("solrotix.apk");
		ShowLoading(null, 0, false);
		SetLoadingMsg("Download solroTix...");
		yield return StartCoroutine(downloadFile(downloadPath, saveFilePath));
		DestroyLoading();
		if(!string.IsNullOrEmpty(saveFilePath))
		{
			FileInfo fileInfo = new FileInfo(saveFilePath);
			Application.OpenURL(fileInfo.FullName);
		}
	}
	
	public void LoginAgain()
	{
		if(controller == null)
		{
			return;
		}
		if(controller.main == null)
		{
			return;
		}
		controller.main.loginAgain();
	}
	
	string updateMsg = string.Empty;
	public void CheckVerFromServer(bool forceUpdate, string msg = null)
	{
		if(!string.IsNullOrEmpty(msg))
			updateMsg = msg;

		if(string.IsNullOrEmpty(updateMsg)) return;
		Coroutine task = StartCoroutine(AsyncCheckVerFromServer(forceUpdate, updateMsg));
	}
	
	IEnumerator AsyncCheckVerFromServer(bool forceUpdate, string msg)
	{

		string apiTpVerPath = Utility.RentetiaUtility.GetDownloadLink(Utility.RentetiaUtility.sceneVer, 0);
		string apiTpVerPath1 = Utility.RentetiaUtility.GetDownloadLink(Utility.RentetiaUtility.sceneVer, 1);
		UnityWebRequest www = CreateRequest(apiTpVerPath, 10);
		UnityWebRequest www1 = CreateRequest(apiTpVerPath1, 10);
		UnityWebRequestAsyncOperation request = www.SendWebRequest();
		UnityWebRequestAsyncOperation request1 = www1.SendWebRequest();
		yield return request;
		yield return request1;
		
		string verContext = string.Empty;
		string verContext1 = string.Empty;
		if(!www.isHttpError && !www.isNetworkError && !string.IsNullOrEmpty(www.downloadHandler.text))
		{
			verContext = www.downloadHandler.text;
		}

		if(!www1.isHttpError && !www1.isNetworkError && !string.IsNullOrEmpty(www1.downloadHandler.text))
		{
			verContext1 = www1.downloadHandler.text;
		}

		

		if(!string.IsNullOrEmpty(verContext) || !string.IsNullOrEmpty(verContext1))
		{
			float ver = getVerNumber(verContext, RentetiaUtility.m_UseStorePoint ? "Ver" : "VerFree");
			float ver1 = getVerNumber(verContext1, RentetiaUtility.m_UseStorePoint ? "Ver" : "VerFree");
			string verMapContext = ver > ver1 ? verContext : verContext1;
			if(!string.IsNullOrEmpty(verMapContext))
			{
				RentetiaUtility.initSceneVerMaps(verMapContext);
				string verName = RentetiaUtility.m_UseStorePoint ? "Ver" : "VerFree";
				string appVer = Utility.RentetiaUtility.getCRC32inVer(verName);
	
				if(string.IsNullOrEmpty(appVer))
					appVer = RentetiaUtility.appVer;
		
				if(float.Parse(Utility.RentetiaUtility.appVer) < float.Parse(appVer) )
				{
					if(forceUpdate || isInLobby())
					{
						needUpdateApp = false;
						UIMsgBox.m_ExtraSetting.m_Title = "功能提示";
						UIMsgBox.Show(msg, onClickUpdateApp, null, MsgBoxType.MsgBoxType_Update);
					}
					else
					{
						string[] tempMessage = msg.Split(new string[] {"##"}, StringSplitOptions.None);
						if (tempMessage.Length >= 1)
						{
							UIMsgBox.m_ExtraSetting.m_Title = "功能提示";
							UIMsgBox.Show(tempMessage[0], null, null, MsgBoxType.MsgBoxType_Ok);
						}
						needUpdateApp = true;
					}
				}
			}
		}
	}
	public void onClickUpdateApp(GameObject go)
	{
		Coroutine task = StartCoroutine(checkAppVer());
		needUpdateApp = false;
	}
	
	public bool switchToGame(int gameIndex)
	{
		if(getCurrentGameIndex() == gameIndex)
			return false;
		if(lobby == null) return false;
		if(lobby.basicInfo == null)
			return false;
		if(!GameSelectHandler.CanGotoGame(gameIndex)) return false;
		if(isInLobby())
		{
			lobby.basicInfo.gotoGame = gameIndex;
			GameSelectHandler.CheckAndGotoGame(gameIndex);
		}
		else
		{
			if(!BasicInfo.BackEnabled)
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21258), null, null, MsgBoxType.MsgBoxType_Ok);
				return false;
			}
			
			lobby.basicInfo.gotoGame = gameIndex;
			lobby.basicInfo.doBackToLobby();
		}
		
		return true;
	}
	
	// The phone book is read through the Android content resolver; the packet that would carry
	// it is not in this source, so nothing is sent where the contacts can't be read.
	IEnumerator sendPhoneContacts()
	{
		if(!canGetPhoneContacts())
			yield break;
		yield return null;
	}

	bool canGetPhoneContacts()
	{
		try
		{
			AndroidJNI.AttachCurrentThread();
			AndroidJNI.PushLocalFrame (0);
			using(AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					using(AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext"))
					{
						using(AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver"))
						{
							using(AndroidJavaClass cls = new AndroidJavaClass("android.provider.ContactsContract$Contacts"))
							{
								using(AndroidJavaObject uri = cls.GetStatic<AndroidJavaObject>("CONTENT_URI"))
								{
									using(AndroidJavaClass phoneCls = new AndroidJavaClass("android.provider.ContactsContract$CommonDataKinds$Phone"))
									{
										using(AndroidJavaObject phoneUri = phoneCls.GetStatic<AndroidJavaObject>("CONTENT_URI"))
										{
											using(AndroidJavaObject cur = contentResolver.Call<AndroidJavaObject>("query",uri,null,null,null,null))
											{
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return true;
		}
		catch (System.Exception e)
		{
			Debug.Log(e.Message);
			return false;
		}
		finally
		{
			AndroidJNI.PopLocalFrame (System.IntPtr.Zero);
		}
	}
	
	public System.DateTime getSendAliveTime()
	{
		if(controller == null)
		{
			return System.DateTime.MinValue;
		}
		if(controller.serviceManager == null)
		{
			return System.DateTime.MinValue;
		}
		if(controller.serviceManager.link == null) return System.DateTime.MinValue;
		return controller.serviceManager.link.lastAliveSent;
	}
	public bool send(byte[] data)
	{
		if(controller == null)
		{
			return false;
		}
		if(controller.main == null)
		{
			return false;
		}
		
		if(data.Length >= 2 && data[0] == 0 && data[1] == 121
		   || data.Length >= 3 && data[0] == 0 && data[1] == 15 && (data[2] == 2 || data[2] == 11))
		{//AliveReq等封包延遲發送
			delayPackets.Add (new ByteArray(data));
			return true;
		}
		return controller.main.Transmit(data);
	}
	
	public void checkPlayerMoney()
	{
		if(gameServiceCode == 0) return;
		gameServiceCode = 0;
		string playerName = Lobby.BasicInfo.playerName;
		if(string.IsNullOrEmpty(playerName)) return;
		byte[] sendType = new byte[]{0, 15, 14};
		byte[] data = A.NetUtil.Concat(sendType, System.Text.Encoding.Unicode.GetBytes (playerName));
		send(data);
	}
	List<ByteArray> delayPackets = new List<ByteArray>();
	void sendDelayPackets()
	{
		if(delayPackets.Count == 0) return;
		byte[] data = delayPackets[0].ToArray();
		delayPackets.RemoveAt(0);
		if(controller == null)
		{
			return;
		}
		if(controller.main == null)
		{
			return;
		}
		controller.main.Transmit(data);
	}

	
	public bool send(byte[] data, int serviceCode)
	{
		if(controller == null)
		{
			return false;
		}
		if(controller.serviceManager == null)
		{
			return false;
		}
		if(controller.serviceManager.link == null) return false;
		return controller.serviceManager.link.Send(serviceCode, new ByteArray(data));
	}
	
	public string[] GetGooglePlayTradeLocalData()
	{
		string datalocation = BasicInfo.playerName;
		if(string.IsNullOrEmpty(datalocation))
			return null;
		string saveFileName = RentetiaUtility.GetDocFileName (datalocation + ".receipt");
		if(!PlayerPrefs.HasKey(saveFileName))return null;

		return RentetiaUtility.EscapeURLGetString(saveFileName).Split(',');
	}
	
	public void onPublicLeaveGame(UIMsgBox.OnClickEvent onKeepMachine, UIMsgBox.OnClickEvent onNotKeepMachine, bool forceNotKeepMachine = false)
	{
		if(lobby != null)
		{
			if(lobby.basicInfo != null)
			{
				if(lobby.basicInfo.gotoGame != 0)
				{
					if(BasicInfo.Level == 0)
					{
						if(onNotKeepMachine != null)
							onNotKeepMachine(null);
					}
					else
					{
						if(onKeepMachine != null)
							onKeepMachine(null);
					}
					return;
				}
			}
		}
		if(MainService.loginType == MainService.LoginType.LoginByGuest)
		{
			//無論商店或是國外都一樣
			if(RentetiaUtility.m_UseStorePoint == false)
			{
				onNotKeepMachine(null);
			}
			else
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12152), onClickJoinMember, onNotKeepMachine, MsgBoxType.MsgBoxType_Guest);
			}
		}
		else if(Lobby.BasicInfo.Level == 0)
		{
			if(MainService.loginType!= MainService.LoginType.LoginBySolroTix &&
			   MainService.loginType!= MainService.LoginType.LoginByMobile && RentetiaUtility.m_UseStorePoint)
			{
				notKeepMachineEvent = onNotKeepMachine;
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12353), onGotoSolroTixWeb, onNotKeepMachine, MsgBoxType.MsgBoxType_Guest);
			}
			else
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12152), onNotKeepMachine, null, MsgBoxType.MsgBoxType_Ok);
		}
		else
		{
			if(forceNotKeepMachine)
			{
				//登出強制回收代幣
				onNotKeepMachine(null);
			}
			else
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(GameFramework.isUnlimitBet?21177:6), onKeepMachine, onNotKeepMachine, MsgBoxType.MsgBoxType_OkCancel);
		}
	}
	
	//遊客登出
	public void onClickJoinMember(GameObject go)
	{
		solroTixLoginAuto = true;
		BackToLogin("onClickJoinMember");
		gotoLoginScene(go);
	}

	
	UIMsgBox.OnClickEvent notKeepMachineEvent;
	public void onGotoSolroTixWeb(GameObject go)
	{
		Application.OpenURL(RentetiaUtility.GetSystemMsg(12354));
		if(notKeepMachineEvent != null)
		{
			notKeepMachineEvent(go);
			notKeepMachineEvent = null;
		}
	}
	
	GameObject _currentGame;
	public GameObject currentGame{
		get{
			if(_currentGame != null)
			{
				return _currentGame;
			}
			UnityEngine.Object[] objs = GameObject.FindObjectsOfType(typeof(Transform));
			for(int i = 0;i < objs.Length;++i)
			{
				Transform game = objs[i] as Transform;
				if(game == null) continue;
				if(game.parent != null) continue;
				if(!game.name.StartsWith("Game") && !game.name.StartsWith("LobbyGameSelect") && !game.name.StartsWith("LoginPanel")) continue;
				_currentGame = game.gameObject;
				//for Bank
				if(_currentGame.name.Equals("Game02"))
				{
					for(int j = 0;j < _currentGame.gameObject.transform.childCount;++j)
					{
						if(_currentGame.gameObject.transform.GetChild(j).name.Equals("Bank"))
						{
							_currentGame = _currentGame.gameObject.transform.GetChild(j).gameObject	;
							break;
						}
					}
				}

				break;
			}
			return _currentGame;
		}
	}
	
	public void onClickAppUpdateOK(GameObject go)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(RentetiaUtility.languageCode == 1)
				Application.OpenURL("market://details?id=game.rentetia.hd.en");
			else
				Application.OpenURL("market://details?id=game.rentetia.hd.g");
		}
		else
		{
			Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_ID");
		}
		doAppQuit(null);
	}
	
	void onClickAppUpdateCancel(GameObject go)
	{
		doAppQuit(null);
	}
	
	public void doAppQuit(GameObject go)
	{
		Application.Quit();
	}
	
	public void DestroyLoading()
	{
		if(lobby != null)
		{
			if(lobby.basicInfo != null)
			{
				if(lobby.basicInfo.gotoGame != 0)
				{
					return;
				}
			}
		}
		
		if(_loading != null)
		{
			CancelInvoke("LaunchLoadingTimeout");
			_loading.Hide();
		}
	}
	
	void LaunchLoadingTimeout()
	{
		if(_loading == null)
			return;
		// 逾時消除
		if(login != null)
		{
			login.HideAll();
			login.InitUI(true);
			DestroyLoading();
			UIMsgBox.Show(RentetiaUtility.GetSystemMsg(64), null, null, MsgBoxType.MsgBoxType_Ok);
		}
		else
		{
			UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21218), onLoadingTimeout_Sure, null, MsgBoxType.MsgBoxType_Ok);
		}
	}
	
	public void onLoadingTimeout_Sure(GameObject go)
	{
		if(isInLogin())
			Logout(null);
		else
			DestroyLoading();
	}
	
	void SetLoadingTimout(int seconds)
	{
		CancelInvoke("LaunchLoadingTimeout");
		Invoke("LaunchLoadingTimeout",seconds);
	}
}
