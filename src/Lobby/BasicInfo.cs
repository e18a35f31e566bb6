using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Public;
using Utility;
using Login;

#pragma warning disable 0618

namespace Lobby
{
	public class BasicInfo : MonoBehaviour
	{
		public delegate void backDelegate();
		public delegate void OnClickMoneyDelegate();
		public delegate void OnSelfPhotoUpdatedDelegate();
		
		public GameObject btnBack;
		public GameObject btnMoney;
		public UISprite sex;
		public UISprite ping;
		public UISprite rank;
		public UISprite rankProgress;
		public UISprite cardBuff;
		public UITexture sexFB;
		public GameObject tip;
		TweenAlpha ta;
		
		[HideInInspector]private GameObject giftBuff;
		[HideInInspector]private string giftBuffSpriteName = string.Empty;
		[HideInInspector]private int giftItemIndex = -1;
		
		private Texture2D tempScreenshotT2D;
		
		Stack<backDelegate> _onBack = new Stack<backDelegate>();
		Stack<GameObject> _onBackObjs = new Stack<GameObject>();
		public static int gameNoInServer = 0;
		public void ShowGiftBuff(int itemIndex)
		{
			var itemCode = string.Empty;
			var iteminfo = ItemInfo.getItemInfo(itemIndex);
			
			if(iteminfo != null)
				itemCode = iteminfo.code;
			
			if(giftBuff != null)
			{
				var price = ItemInfo.getItemPrice(itemIndex);
				var spritesGift = giftBuff.GetComponentsInChildren<UISprite>();
				for(var i = 0; i < spritesGift.Length; i++)
				{
					if(spritesGift[i].name.Equals("Icon_Texture"))
					{
						spritesGift[i].spriteName = itemCode;
						
						if(spritesGift[i].atlas != null)
							if(spritesGift[i].atlas.GetSprite(itemCode) == null)
								spritesGift[i].spriteName = ItemInfo.getDefaultGiftCodeByPrice(price);
						giftBuffSpriteName = null;
						giftItemIndex = -1;
						break;
					}
				}
				
				var buffTime = ItemInfo.getGiftBuffTime(price);
				
				CancelInvoke("DestroyGiftBuff");
				Invoke("DestroyGiftBuff", buffTime);
				
				return;
			}
			
			if(string.IsNullOrEmpty(giftBuffSpriteName))
				BundleLoader.Create("GiftBuff", onGiftBuffLoaded);
			
			giftBuffSpriteName = itemCode;
			giftItemIndex = itemIndex;
		}
		void onGiftBuffLoaded(GameObject go)
		{
			if(go == null)
				return;
			
			if(XMain.isDestroy)
				return;
			
			try
			{
				go.transform.parent = transform;
				
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = new Vector3(146f, -120f, 0);
				go.gameObject.SetActive(true);
				
				giftBuff = go;
				NGUITools.MarkParentAsChanged(go);
				
				var price = ItemInfo.getItemPrice(giftItemIndex);
				
				var spritesGift = giftBuff.GetComponentsInChildren<UISprite>();
				for(var i = 0; i < spritesGift.Length; i++)
				{
					if(spritesGift[i].name.Equals("Icon_Texture"))
					{
						spritesGift[i].spriteName = giftBuffSpriteName;
						
						if(spritesGift[i].atlas != null)
							if(spritesGift[i].atlas.GetSprite(giftBuffSpriteName) == null)
								spritesGift[i].spriteName = ItemInfo.getDefaultGiftCodeByPrice(price);
						
						giftBuffSpriteName = null;
						giftItemIndex = -1;
					}
					else if(spritesGift[i].name.Equals("FX_Frame"))
						UIEventListener.Get(spritesGift[i].gameObject).onClick = onClickGiftBuff;
				}
				
				var buffTime = ItemInfo.getGiftBuffTime(price);
				
				CancelInvoke("DestroyGiftBuff");
				Invoke("DestroyGiftBuff", buffTime);
			}
			catch
			{
				DestroyGiftBuff();
			}
		}
		
		void onClickGiftBuff(GameObject go)
		{
			if(!Utility.TeachMgr.isTeach(10))
			{
				XMain.instance.lobby.OpenPlayerInfo(playerName, 4, TriggerSource.Unknow);
				DestroyGiftBuff();
			}
		}
		
		void DestroyGiftBuff()
		{
			if(giftBuff != null)
			{
				Destroy(giftBuff);
				giftBuff = null;
			}
		}
		
		public void addBackEvent(GameObject showObj, backDelegate onBack)
		{
			if(showObj != null)
				showObj.SetActive(true);
			
			_onBackObjs.Push(showObj);
			_onBack.Push(onBack);
			setBackButton(true);
		}
		
		public void delBackEvent(GameObject hideObj)
		{
			if(_onBackObjs.Count > 0)
				if(_onBackObjs.Peek() == hideObj)
					onClickBack(null);
		}
		
		public static bool BackEnabled
		{
			get
			{
				if(XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.basicInfo == null)
					return false;

				var btnBox = XMain.instance.lobby.basicInfo.btnBack.GetComponent<BoxCollider>();
				if(btnBox == null)
					return false;

				return btnBox.enabled;
			}
			set
			{
				if(XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.basicInfo == null)
					return;
				
				XMain.instance.lobby.basicInfo.setBackEnabled(value);
			}
		}

		public void setBackEnabled(bool a_enabled)
		{
			BoxCollider btnBox = btnBack.GetComponent<BoxCollider>();
			if(btnBox != null)
				btnBox.enabled = a_enabled;
			
			UISprite btnSprite = btnBack.GetComponent<UISprite>();
			if(btnSprite != null)
				btnSprite.enabled = a_enabled;

			if(!XMain.isDestroy)
			if(XMain.instance.lobby != null)
			if(XMain.instance.lobby.panelSound != null)
				XMain.instance.lobby.panelSound.btnLogout.SetActive(a_enabled);
		}

		public void clearBackEvent()
		{
			_onBackObjs.Clear();
			_onBack.Clear();
			BackEnabled = true;
			setBackButton(false);
		}

		void Start()
		{
			UIEventListener.Get(btnBack).onClick = onClickBack;
			UIEventListener.Get(btnMoney).onClick = onClickMoney;
			ta = cardBuff.GetComponent<TweenAlpha>();
			PlayerMoney.text = "0";
			PlayerLevel.text = "0";
			PlayerSilver.text = "0";
			rank.spriteName = "rank_n";
			playerName = string.Empty;
			SystemTime.text = string.Empty;
			setBackEnabled(true);
			setBackButton(false);
			if(cardBuff != null)
				cardBuff.spriteName = string.Empty;
			referralNotifyTA.gameObject.SetActive(false);
			tempScreenshotT2D = new Texture2D(680, 382, TextureFormat.ETC2_RGBA8, false);
		}

		void OnDestroy()
		{
			cancelBuff();
			gameNoInServer = 0;
			if(imageBox != null)
				if(imageBox.btnShare != null)
					UIEventListener.Get(imageBox.btnShare.gameObject).onClick = null;
			
			BundleLoader.ClearCallback(onGiftBuffLoaded);
		}

		public void onClickPing(GameObject go)
		{
			var gameIndex = XMain.instance.getCurrentGameIndex();
			
			// -1 不是遊戲
			if(gameIndex == -1)
				return;

			bigWinScreenshot(gameIndex, Money);
		}

		public void bigWinScreenshot(int gameIndex, long money)
		{
			if(checkScreenshotCount != -1)
				return;
			
			StartCoroutine(doBigWinScreenshot(gameIndex, money));
		}

		IEnumerator doBigWinScreenshot(int gameIndex, long money)
		{
			var gameName = Utility.RentetiaUtility.GetGameName(gameIndex);
			if(string.IsNullOrEmpty(gameName))
				yield break;
			
			if(XMain.isDestroy)
				yield break;
			
			if(XMain.instance.lobby == null)
				yield break;
			
			checkScreenshotCount = 0;
			
			if(XMain.instance.screenshotMask != null)
				XMain.instance.screenshotMask.SetActive(true);
			
			var filePath = Application.persistentDataPath + "/DorleNexScreenshot.png";
			if(File.Exists(filePath))
				File.Delete(filePath);
			
			if(XMain.instance.lobby.functionPanel != null)
				XMain.instance.lobby.functionPanel.SetActive(false);
			
			if(XMain.instance.lobby.cardAnimPanel != null)
				TryHide(XMain.instance.lobby.cardAnimPanel);
			
			UIPanel[] allNewsPanel = null;
			if(XMain.instance.lobby.panelNews != null)
			{
				allNewsPanel = XMain.instance.lobby.panelNews.GetComponentsInChildren<UIPanel>(true);
				for(var i = 0; i < allNewsPanel.Length; i++)
					allNewsPanel[i].enabled = false;
			}
			
			UIPanel CHistoryPanel = null;
			var cHistorical = XMain.instance.currentGame.GetComponentInChildren<CHistoricalInfo>(true);
			if(cHistorical != null)
			{
				CHistoryPanel = cHistorical.GetComponent<UIPanel>();
				if(CHistoryPanel != null)
					CHistoryPanel.enabled = false;
			}
			
			GameObject gameHelpBtnObj = null;
			var gameHelpBundle = XMain.instance.currentGame.GetComponentInChildren<GameHelpBundle>(true);
			if(gameHelpBundle != null)
			{
				gameHelpBtnObj = gameHelpBundle.transform.parent.gameObject;
				if(gameHelpBtnObj != null)
					gameHelpBtnObj.SetActive(false);
			}
			
			if(XMain.instance.screenshotSwitch != null)
				XMain.instance.screenshotSwitch.SetActive(false);
			
			yield return new WaitForSeconds(0.1f);
			
			var catchFail = false;
			try
			{
				ScreenCapture.CaptureScreenshot("DorleNexScreenshot.png");
			}
			catch
			{
				catchFail = true;
			}

			while(!catchFail && !File.Exists(filePath) && checkScreenshotCount < 50)
			{
				checkScreenshotCount++;
				yield return new WaitForSeconds(0.1f);
			}
			
			if(XMain.instance.lobby.functionPanel != null)
				XMain.instance.lobby.functionPanel.SetActive(true);
			
			if(XMain.instance.lobby.cardAnimPanel != null)
				TryShow(XMain.instance.lobby.cardAnimPanel);
			
			if(allNewsPanel != null)
				for(var i = 0; i < allNewsPanel.Length; i++)
					allNewsPanel[i].enabled = true;
			
			if(CHistoryPanel != null)
				CHistoryPanel.enabled = true;
			
			if(gameHelpBtnObj != null)
				gameHelpBtnObj.SetActive(true);
			
			if(XMain.instance.screenshotSwitch != null)
				XMain.instance.screenshotSwitch.SetActive(true);
			
			if(XMain.instance.screenshotMask != null)
				XMain.instance.screenshotMask.SetActive(false);
			
			yield return new WaitForSeconds(0.1f);
			
			if(!catchFail)
			{
				if(File.Exists(filePath))
				{
					screenSaveName = XMain.instance.lobby.ServerDateTime.ToString("yyyy-MM-dd-HH-mm-ss") + ".png";
					screenSaveDesc = XMain.instance.lobby.ServerDateTime.ToString("yyyy/MM/dd/HH:mm") +
						Environment.NewLine +
						"遊戲館:" + gameName +
						Environment.NewLine +
						"彩金:" + money;
					yield return StartCoroutine(LoadAndShowScreenshot());
				}
			}
			
			checkScreenshotCount = -1;
		}
		
		void TryHide(GameObject go)
		{
			go.transform.localScale = new Vector3(0, 0, 0);
			var all = go.GetComponentsInChildren<Renderer>(true);
			foreach(var t in all)
				t.enabled = false;
		}
		
		void TryShow(GameObject go)
		{
			go.transform.localScale = new Vector3(1, 1, 1);
			var all = go.GetComponentsInChildren<Renderer>(true);
			foreach(var t in all)
				t.enabled = true;
		}
		
		IEnumerator LoadAndShowScreenshot()
		{
			var filePath = "file:///" + Application.persistentDataPath + "/DorleNexScreenshot.png";
			WWW www = new WWW(filePath);
			while(!www.isDone)
				yield return www;
			
			if(!string.IsNullOrEmpty(www.error))
				yield break;
			
			if(tempScreenshotT2D == null)
				yield break;
			
			www.LoadImageIntoTexture(tempScreenshotT2D);
			
			while(!BundleLoader.Create("UIImageBox", OnUIImageBoxLoaded))
				yield return new WaitForFixedUpdate();
			
			int loadAttempt = 0;
			while(imageBox == null && loadAttempt < 20)
			{
				loadAttempt++;
				yield return new WaitForSeconds(0.1f);
			}
			
			yield return StartCoroutine(ScreenshotSave(false));
		}
		
		IEnumerator ScreenshotSave(bool a_showMsg)
		{
			yield return new WaitForEndOfFrame();
			
			var filePath = Application.persistentDataPath + "/DorleNexScreenshot.png";
			
			if(!Directory.Exists(myFolderLocation))
				Directory.CreateDirectory(myFolderLocation);
			
			// 檢查是否已達上限 10張
			var deleteImagePath = string.Empty;
			var maxScreenshotCount = 10;
			if(screenshotInfos.Count >= maxScreenshotCount)
			{
				var tmps = screenshotInfos[0].Split('@');
				if(tmps.Length >= 2)
				{
					deleteImagePath = myFolderLocation + tmps[0];
					if(File.Exists(deleteImagePath))
					{
						File.Delete(deleteImagePath);
						yield return new WaitForEndOfFrame();
						#if UNITY_ANDROID
						deleteImageFromGallery(deleteImagePath);
						#endif
					}
				}
				screenshotInfos.RemoveAt(0);
			}
			
			var finalImagePath = myFolderLocation + screenSaveName;
			//以相同名稱結尾的名字取代舊的
			var sameNameScreenExists = false;
			for(var i = 0; i < screenshotInfos.Count; i++)
			{
				var tmps = screenshotInfos[i].Split('@');
				if(tmps.Length < 2) continue;
				
				var imageName = tmps[0];
				if(imageName.Equals(screenSaveName))
				{
					sameNameScreenExists = true;
					screenshotInfos[i] = screenSaveName + "@" + screenSaveDesc;
					
					break;
				}
			}
			
			if(!sameNameScreenExists)
				screenshotInfos.Add(screenSaveName + "@" + screenSaveDesc);
			
			saveScreenInfos2PlayerPref();
			
			if(File.Exists(finalImagePath))
				File.Delete(finalImagePath);
			
			try
			{
				File.Copy(filePath, finalImagePath);
			}
			catch{}
			
			#if UNITY_ANDROID
			AndroidJNI.AttachCurrentThread();
			AndroidJNI.PushLocalFrame(0);
			try
			{
				using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				using(AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				using(AndroidJavaClass jcUri = new AndroidJavaClass("android.net.Uri"))
				using(AndroidJavaObject jo3 = new AndroidJavaObject("android.content.Intent", "android.intent.action.MEDIA_SCANNER_SCAN_FILE", jcUri.CallStatic<AndroidJavaObject>("parse", ("file://" + finalImagePath))))
				{
					currentActivity.Call("sendBroadcast", jo3);
				}
			}
			catch(Exception ex)
			{
				Debug.Log(ex.Message);
			}
			finally
			{
				AndroidJNI.PopLocalFrame(IntPtr.Zero);
			}
			#endif
			
			if(a_showMsg)
				UIMsgBox.Show("已儲存", null, null, MsgBoxType.MsgBoxType_Ok);
		}

		public static void deleteImageFromGallery(string fileNameWithFullPath)
		{
			AndroidJNI.AttachCurrentThread();
			AndroidJNI.PushLocalFrame(0);
			try
			{
				using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				using(AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				using(AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext"))
				using(AndroidJavaObject content = currentActivity.Call<AndroidJavaObject>("getContentResolver"))
				using(AndroidJavaClass mediaClass = new AndroidJavaClass("android.provider.MediaStore$Images$Media"))
				using(AndroidJavaObject mediaUri = mediaClass.GetStatic<AndroidJavaObject>("EXTERNAL_CONTENT_URI"))
				{
					var whereClause = "_data=?";
					int row = content.Call<int>("delete", mediaUri, whereClause, new String[] {fileNameWithFullPath});
					Debug.Log("ContentResolver row: "+ row);
				}
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
			}
			finally
			{
				AndroidJNI.PopLocalFrame(IntPtr.Zero);
			}
		}

		public void saveScreenInfos2PlayerPref()
		{
			var sInfos = string.Empty;
			for(var i = 0; i < screenshotInfos.Count; i++)
			{
				if(string.IsNullOrEmpty(sInfos))
					sInfos = screenshotInfos[i];
				else
					sInfos += "#" + screenshotInfos[i];
			}
			
			PlayerPrefs.SetString(screenshotInfoKey, sInfos);
			PlayerPrefs.Save();
		}

		void onClickScreenshotSave(GameObject go)
		{
			#if UNITY_ANDROID
			StartCoroutine(ScreenshotSave(true));
			#endif
			imageBox.onClickCancel(null);
		}

		public void onClickScreenshotShare(GameObject go)
		{
			var imagePath = Application.persistentDataPath + "/DorleNexScreenshot.png";
			Utility.RentetiaUtility.ShareImageToApp("分享您的大獎截圖至..", imagePath, "在星城Online取得大獎啦!");
			if(imageBox != null)
				imageBox.onClickCancel(null);
		}

		void OnUIImageBoxLoaded(GameObject go)
		{
			if(go == null)
				return;
			
			if(XMain.isDestroy)
			{
				Destroy(go);
				return;
			}
			
			imageBox = go.GetComponent<UIImageBox>();

			if(imageBox == null)
			{
				Destroy(go);
				return;
			}
			
			go.transform.parent = XMain.instance.transform;
			
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(-640f, 360f, 0);
			UIEventListener.Get(imageBox.btnShare.gameObject).onClick = onClickScreenshotShare;
			imageBox.image.mainTexture = tempScreenshotT2D;
			imageBox.Show(15);
		}

		int getFBCount = 0;
		void getFB()
		{
			if(sexFB == null)
				return;
			
			if(XMain.isDestroy) return;
			if(XMain.instance.lobby == null) return;
			if(XMain.instance.lobby.m_FacebookPhoto == null) return;
			if(sexFB.mainTexture != null) return;
			
			if(string.IsNullOrEmpty(playerName))
			{
				CancelInvoke("getFB");
				Invoke("getFB", 1f);
				return;
			}
			
			if(getFBCount > 10)
			{
				CancelInvoke("getFB");
				return;
			}
			
			sexFB.mainTexture = XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(playerName);
			
			if(sexFB.mainTexture == null)
			{
				getFBCount++;
				CancelInvoke("getFB");
				Invoke("getFB", 1f);
			}
			else
			{
				if(sex != null)
					sex.spriteName = string.Empty;
				CancelInvoke("getFB");
			}
		}

		public void onClickBack(GameObject go)
		{
			if(!BackEnabled)
				return;
			
			doClickBack();

			XMain.instance.lobby.sounds.Play("btnExit");
		}

		void doClickBack()
		{
			if(_onBack.Count > 0)
			{
				var onBack = _onBack.Pop();
				if(onBack != null)
					onBack();
			}

			GameObject showObj = null;
			if(_onBackObjs.Count > 0)
				showObj = _onBackObjs.Pop();
			
			GameObject current = null;
			if(_onBackObjs.Count > 0)
				current = _onBackObjs.Peek();
			else
				current = XMain.instance.currentGame;
			
			if(showObj != null)
				if(current != null && showObj != current)
					showObj.SetActive(false);
			
			if(current != null)
				if(!current.activeSelf)
					current.SetActive(true);
			
			setBackButton(_onBackObjs.Count > 0);
		}

		void setBackButton(bool a_enabled)
		{
			if(btnBack == null)
				return;
			
			btnBack.SetActive(a_enabled);
		}

		public static string playerName
		{
			get
			{
				if(XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.basicInfo == null)
					return string.IsNullOrEmpty(tmpPlayerName) ? string.Empty : tmpPlayerName;
				
				return XMain.instance.lobby.basicInfo.PlayerName.text;
			}
			set
			{
				if(XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.basicInfo == null)
				{
					tmpPlayerName = value;
					return;
				}
				
				tmpPlayerName = null;
				
				XMain.instance.lobby.basicInfo.PlayerName.text = value;
				XMain.instance.lobby.basicInfo.StartCoroutine(RentetiaUtility.sendLocationToServer(value));

				if(Utility.TeachMgr.isCreateChar)
					Utility.TeachMgr.TeachOn(value);

				if( MainService.loginType == MainService.LoginType.LoginByInstantPlay &&
				    !Login.LoginMainProcess.isloginGameCenter )
				{
					ErrorReport.SendDeviceID( value );
				}

				XMain.instance.lobby.basicInfo.initScreenshotSetting(value);
				XMain.instance.imagePicker.uploadDefaultPhoto(true);
			}
		}

		public event Action<int> OnLevelChanged;
		
		public static int Level
		{
			get
			{
				if(XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.basicInfo == null)
					return 0;
				
				var result = 0;
				if(int.TryParse(XMain.instance.lobby.basicInfo.PlayerLevel.text, out result))
					return result;
				
				return 0;
			}
			set
			{
				if(XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.basicInfo == null)
					return;

				var levelChanged = value != Level;                
				XMain.instance.lobby.basicInfo.updateLevelLabel(value.ToString());
                
				if( value == 1 )
				{
					Utility.TeachMgr.checkTeach();
					if(!Utility.RentetiaUtility.m_UseStorePoint)
					{
						RentetiaAppsFlyerConter.Instance.sendLevelUpgrade(value);
					}
				}
				else if( value == 50 || value == 500 || value == 1000)
				{
					if(value >= 50)
						Utility.TeachMgr.TeachOn(string.Empty);
					
					Utility.TeachMgr.checkTeach();
					if(!Utility.RentetiaUtility.m_UseStorePoint)
					{
						RentetiaAppsFlyerConter.Instance.sendLevelUpgrade(value);
					}
				}
				
				if(XMain.instance.lobby.basicInfo.OnLevelChanged != null && levelChanged) {
					XMain.instance.lobby.basicInfo.OnLevelChanged( value );
				}
			}
		}
		
		public void updateLevelLabel(string strValue)
		{
			try
			{
				if(PlayerLevel != null)
					PlayerLevel.text = strValue;
				
				for(var i = levelLabels.Count - 1; i >= 0; i--)
				{
					if(levelLabels[i] == null)
					{
						levelLabels.RemoveAt(i);
						continue;
					}
					
					levelLabels[i].text = strValue;
				}
			}
			catch{}
		}
		
		public static int Rank
		{
			get
			{
				if(XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.basicInfo == null)
					return 0;
				
				var result = 0;
				var rankText = XMain.instance.lobby.basicInfo.rank.spriteName.Replace("rank_", string.Empty);
				if(int.TryParse(rankText, out result))
					return result;
				
				return 0;
			}
			set
			{
				if(XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.basicInfo == null)
					return;
				
				if(value == 0)
					XMain.instance.lobby.basicInfo.rank.spriteName = "rank_n";
				else
					XMain.instance.lobby.basicInfo.rank.spriteName = "rank_" + value;
			}
		}
		
		public static long Money
		{
			get
			{
				if(XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.basicInfo == null)
					return 0;
				
				var result = (long)0;
				if(long.TryParse(XMain.instance.lobby.basicInfo.PlayerMoney.text, out result))
					return result;
				
				return 0;
			}
			set
			{
				if(XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.basicInfo == null)
					return;
				
				XMain.instance.lobby.basicInfo.updateMoneyLabel(value.ToString());
			}
		}
		
		public static long Silver
		{
			get
			{
				if(XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.basicInfo == null)
					return 0;
				
				var result = (long)0;
				if(long.TryParse(XMain.instance.lobby.basicInfo.PlayerSilver.text, out result))
					return result;
				
				return 0;
			}
			set
			{
				if(XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.basicInfo == null)
					return;
				
				XMain.instance.lobby.basicInfo.updateSilverLabel(value.ToString());
			}
		}
		
		public void updateMoneyLabel(string strValue)
		{
			try
			{
				if(PlayerMoney != null)
					PlayerMoney.text = strValue;
				
				for(var i = moneyLabels.Count - 1; i >= 0; i--)
				{
					if(moneyLabels[i] == null)
					{
						moneyLabels.RemoveAt(i);
						continue;
					}
					
					moneyLabels[i].text = strValue;
				}
			}catch{}
		}
		
		public void updateSilverLabel(string strValue)
		{
			try
			{
				if(PlayerSilver != null)
					PlayerSilver.text = strValue;
				
				for(var i = silverLabels.Count - 1; i >= 0; i--)
				{
					if(silverLabels[i] == null)
					{
						silverLabels.RemoveAt(i);
						continue;
					}
					
					silverLabels[i].text = strValue;
				}
			}catch{}
		}

		int m_Gender = 0;
		[HideInInspector]
		public int Gender
		{
			get { return m_Gender; }
			set
			{
				m_Gender = value;
				if(m_Gender == 2)
				{
					sex.spriteName = "fb";
					getFB();
				}
				else if(m_Gender == 3 || m_Gender == 4)
					sex.spriteName = (m_Gender == 4 ? "android" : "ios");
				else
					sex.spriteName = (m_Gender == 1 ? "girl" : "boy");
			}
		}
		
		public void setConnectSpeed(int a_speed)
		{
			if(!ErrorReport.sendConnectSpeed)
				ErrorReport.connectSpeed = (ErrorReport.connectSpeed + a_speed) / 2;
			
			if(a_speed > 9999)
				a_speed = 9999;
			
			ping.spriteName = "signal_1";
			
			if(a_speed < 500)
				ping.spriteName = "signal_3";
			else if(a_speed < 1000)
				ping.spriteName = "signal_2";
		}

		public OnClickMoneyDelegate OnClickMoneyForBank;
		public int gotoGame = 0;
		public void onClickMoney(GameObject go)
		{
			if(!Utility.RentetiaUtility.m_UseStorePoint)
			{
                if( Login.LoginSetting.current.useTelephoneExchange == true )
				{
					var telephoneExchange = 102009;
					var text = Utility.RentetiaUtility.GetSystemMsg(telephoneExchange).Trim();
					if(string.IsNullOrEmpty(text))
					{
						UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21165), null, null, MsgBoxType.MsgBoxType_Ok);
						return;
					}
				}
				else
				{
					var tableExchange = 102010;
					var text = Utility.RentetiaUtility.GetSystemMsg(tableExchange).Trim();
					if(string.IsNullOrEmpty(text))
					{
						UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21165), null, null, MsgBoxType.MsgBoxType_Ok);
						return;
					}
				}
			}
			
			if(XMain.isDestroy)
				return;

			if(XMain.instance.isInGame(2))
			{
				if(OnClickMoneyForBank != null)
					OnClickMoneyForBank();
			}
			else if(XMain.instance.isInLobby())
			{
				gotoGame = 2;
				GameSelectHandler.CheckAndGotoGame(2);
			}
			else
			{
				if(!BackEnabled)
				{
					UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21164), null, null, MsgBoxType.MsgBoxType_Ok);
					return;
				}
				
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21166), doGotoBank, null, MsgBoxType.MsgBoxType_OkCancel);
			}
		}

		void doGotoBank(GameObject go)
		{
			gotoGame = 2;
			doBackToLobby();
		}
		
		public void doBackToLobby()
		{
			try
			{	
				if(XMain.isDestroy)
					return;
				
				if (XMain.instance.isInLobby()) return;
				if (XMain.instance.isInLogin()) return;
				
				if(_onBack != null && _onBack.Count > 0)
				{
					doClickBack();
					XMain.instance.ShowLoading(null,0,false);
					CancelInvoke("doBackToLobby");
					Invoke("doBackToLobby", 0.5f);
				}
			}
			catch(Exception ex)
			{
				if(!XMain.isDestroy)
					XMain.instance.onErrorNGUI();
				else
					throw new Exception("BasicInfo:doBackToLobby: " + Utility.RentetiaUtility.GetFullName(transform), ex);
			}
		}
		
		public void setCardBuff(string a_spriteName, float keepSeconds)
		{
			if(cardBuff == null)
				return;
			
			if(IsInvoking("cancelBuff"))
			{
				CancelInvoke("cancelBuff");
				cancelBuff();
			}
			
			Invoke("cancelBuff", keepSeconds);
			cardBuff.spriteName = a_spriteName;
			playCardBuffAnim();
			
			if(!XMain.isDestroy)
				XMain.instance.onGraphicUpdate += checkCardBuffAnimStep;
		}
		
		void cancelBuff()
		{
			if(!XMain.isDestroy)
				XMain.instance.onGraphicUpdate -= checkCardBuffAnimStep;
			
			if(cardBuff == null)
				return;
			
			cardBuff.spriteName = string.Empty;
			cardBuffAnimStep = -1;
			var ta = cardBuff.GetComponent<TweenAlpha>();
			if(ta != null)
				ta.enabled = false;
		}
		
		int cardBuffAnimStep = -1;
		public void playCardBuffAnim()
		{
			cardBuffAnimStep = 0;
		}
		
		void checkCardBuffAnimStep(bool a_isLoadingScene)
		{
			if(a_isLoadingScene)return;
			if(cardBuffAnimStep == -1)
				return;
			
			if(cardBuff == null)
				return;
			
			if(ta == null)
				return;
			
			if(ta.enabled)
				return;
			
			ta.enabled = true;
			if(cardBuffAnimStep == 0)
			{
				cardBuffAnimStep = 1;
				ta.from = 1f;
				ta.to = 0.3f;
				ta.delay = 2f;
				ta.duration = 0.5f;
				ta.ResetToBeginning();
				ta.PlayForward();
			}
			else if(cardBuffAnimStep == 1)
			{
				ta.ResetToBeginning();
				cardBuffAnimStep = 0;
				ta.from = 0.3f;
				ta.to = 1f;
				ta.delay = 0;
				ta.duration = 0.5f;
				ta.ResetToBeginning();
				ta.PlayForward();
			}
		}

		public OnSelfPhotoUpdatedDelegate onSelfPhotoUpdated;
		public void updateSelfPhoto()
		{
			if(Gender == 2)
				return;
			
			sex.atlas = null;
			sex.spriteName = null;
			sexFB.gameObject.SetActive(true);
			var userPhoto = sexFB.GetComponent<UITextureWithUserPhoto>();
			if(userPhoto == null)
				userPhoto = sexFB.gameObject.AddComponent<UITextureWithUserPhoto>();
			
			if(userPhoto == null)
				return;
			
			if(UITextureWithUserPhoto.BasicInfoPhoto == null)
				UITextureWithUserPhoto.BasicInfoPhoto = userPhoto;

			userPhoto.onPicLoaded = onSelfPicLoaded;

			userPhoto.RemovePhoto(playerName);
			userPhoto.LoadPhoto(playerName);
		}

		private void onSelfPicLoaded(bool isLoaded)
		{
			if(!isLoaded)
				return;

			if(onSelfPhotoUpdated != null)
				onSelfPhotoUpdated();
		}

		public void showTip(string desc)
		{
			if(tip == null)
				return;
			
			if(string.IsNullOrEmpty(desc))
				return;
			
			tip.SetActive(true);
			var labels = tip.GetComponentsInChildren<UILabel>();
			for(var i = 0; i < labels.Length; i++)
			{
				if(labels[i].name.Equals("LabelDesc"))
				{
					labels[i].text = desc;
					var ta = labels[i].GetComponent<TweenAlpha>();
					if(ta)
					{
						ta.ResetToBeginning();
						ta.PlayForward();
					}
				}
			}
		}

		public UILabel referralNotifyLabel;
		public TweenAlpha referralNotifyTA;
		public TweenPosition referralNotifyTP;
		public void showReferralNotify(string referral, int money)
		{
			if(referralNotifyLabel == null)
				return;
			if(referralNotifyTA == null)
				return;
			if(referralNotifyTP == null)
				return;
			
			referralNotifyTA.gameObject.SetActive(true);
			
			var referralMsg = RentetiaUtility.GetSystemMsg(21250);
			referralMsg = referralMsg.Replace("%referral%", referral);
			referralMsg = referralMsg.Replace("%money%", money.ToString());
			referralNotifyLabel.text = referralMsg;
			referralNotifyTA.enabled = true;
			referralNotifyTA.ResetToBeginning();
			referralNotifyTA.PlayForward();
			referralNotifyTP.enabled = true;
			referralNotifyTP.ResetToBeginning();
			referralNotifyTP.PlayForward();
			
			UIReferralList.addReward(referral, money);
		}
		
		public void onReferralNotifyEnd()
		{
			if(referralNotifyTA == null)
				return;
			
			referralNotifyTA.gameObject.SetActive(false);
		}
		
		[HideInInspector]
		public string m_LastLogoutTime;
		public void initScreenshotSetting(string a_playerName)
		{
			myFolderLocation = "/storage/emulated/0/DCIM/DorleNex/" + Uri.EscapeDataString(a_playerName) + "/";
			try
			{
				if (!Directory.Exists(myFolderLocation))
				{
					Directory.CreateDirectory(myFolderLocation);
				}
			}
			catch
			{
				try
				{
					myFolderLocation = Application.persistentDataPath + "/../../../../DCIM/Camera/DorleNex/" + Uri.EscapeDataString(a_playerName) + "/";
					if (!Directory.Exists(myFolderLocation))
					{
						Directory.CreateDirectory(myFolderLocation);
					}
				}
				catch
				{
					myFolderLocation = Application.persistentDataPath + "/" + Uri.EscapeDataString(a_playerName) + "/";
					if (!Directory.Exists(myFolderLocation))
					{
						Directory.CreateDirectory(myFolderLocation);
					}
				}
			}

			var ssKey = Uri.EscapeDataString(a_playerName) + "ScreenshotInfo";
			screenshotInfoKey = ssKey;
			if(PlayerPrefs.HasKey(ssKey))
			{
				var infos = PlayerPrefs.GetString(ssKey).Split('#');
				screenshotInfos.Clear();
				for(var i = 0; i < infos.Length; i++)
					screenshotInfos.Add(infos[i]);
			}
		}
		public string myFolderLocation;
		private string screenSaveName = string.Empty;
		private string screenSaveDesc = string.Empty;
		private int checkScreenshotCount = -1;
		public string screenshotInfoKey = string.Empty;
		public List<string> screenshotInfos = new List<string>();
		public UIImageBox imageBox = null;
		public List<UILabel> levelLabels = new List<UILabel>();
		public List<UILabel> moneyLabels = new List<UILabel>();
		public List<UILabel> silverLabels = new List<UILabel>();
		public UILabel PlayerName;
		public UILabel PlayerLevel;
		public UILabel PlayerMoney;
		public UILabel SystemTime;
		public UILabel PlayerSilver;
		
		static string tmpPlayerName;
		public void ShowGoldPigTip( bool bShow )
		{
			NGUITools.SetActive( m_goShinyTip, bShow );
		}
		public GameObject m_goShinyTip;
	}
}
