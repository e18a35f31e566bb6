/*
 * Rules dialog shown in the lobby. Start reskins the frame and both buttons from the message box
 * atlas, then hides the dialog. Agreeing hides it, reports the lobby as loaded and may show the
 * last logout time. Disagreeing quits the app.
 */
using System;
using UnityEngine;
using Public;

namespace Lobby
{
	public class RulePanel : MonoBehaviour 
	{
		public UISprite					frame;
		
		public GameObject				btnOK;
		public GameObject				btnCancel;
		bool							alreadyShown = false;
		
		
		void Start() 
		{
			frame.atlas					= XMain.instance.MessageBoxAtlas;
			frame.spriteName			= "sys_bg";
			
			UISprite sprite = btnOK.GetComponent<UISprite>();
			if (sprite != null)
			{ 
				sprite.atlas 			= XMain.instance.MessageBoxAtlas;
				sprite.spriteName 		= "btn_blue";
			}
			
			UIButton uiBtn = btnOK.GetComponent<UIButton>();
			if (uiBtn != null)
			{
				uiBtn.normalSprite = "btn_blue";
				uiBtn.hoverSprite = "btn_blue";
				uiBtn.pressedSprite = "btn_blue2";
			}
			
			UISprite sprite2 = btnCancel.GetComponent<UISprite>();
			if (sprite2 != null)
			{ 
				sprite2.atlas 			= XMain.instance.MessageBoxAtlas;
				sprite2.spriteName 		= "btn_blue";
			}
			
			UIButton uiBtn2 = btnCancel.GetComponent<UIButton>();
			if (uiBtn2 != null)
			{
				uiBtn2.normalSprite = "btn_blue";
				uiBtn2.hoverSprite = "btn_blue";
				uiBtn2.pressedSprite = "btn_blue2";
			}
						
			// Skinning happens once in Start. The panel then stays hidden until something
			// activates it again.
			this.gameObject.SetActive(false);
		}

		public void onClickAgree()
		{ 
			this.gameObject.SetActive(false);
			UIMsgBox.OnLobbyLoaded();
			
			ShowLogoutTime();
		}

		public void ShowLogoutTime()
		{
			// The logout notice is skipped while any teaching mode from 0 through 5 is active.
			for (int teachMode=0 ; teachMode <= 5 ; ++teachMode ) 
			{ 
				if (Utility.TeachMgr.isTeaching(teachMode))
					return;
			}
			// alreadyShown becomes true only when the user confirms the notice, so a repeat call
			// before that can show the notice again.
			if( this.alreadyShown  )
				return;
			
			
			// Nothing is shown if the main object is destroyed, the lobby or its basic info is
			// missing, or the logout time is empty.
			if (XMain.isDestroy == false && XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
			{
				if( !String.IsNullOrEmpty(XMain.instance.lobby.basicInfo.m_LastLogoutTime) )// show the time of the last logout
				{ 
					string strMsg = Utility.RentetiaUtility.GetSystemMsg(21128);
					// The time text replaces the %s placeholder in the system message.
					strMsg = strMsg.Replace("%s", XMain.instance.lobby.basicInfo.m_LastLogoutTime);
					UIMsgBox.Show(strMsg, onClickLastLogoutOK, null, MsgBoxType.MsgBoxType_Ok, 0f);
				}
			}
		}
		
		public void onClickLastLogoutOK(GameObject go)
		{
			alreadyShown = true;
		}
		
		/// <summary>
		/// With store points on, this downloads through a coroutine on the main object using
		/// message 21179. Otherwise it opens message 21237 in the browser.
		/// </summary>
		void goToSolroTixWeb(GameObject go)
		{
			if (Utility.RentetiaUtility.m_UseStorePoint == true)
			{
				string urlToSolroTix	= Utility.RentetiaUtility.GetSystemMsg(21179);
				XMain.instance.StartCoroutine(XMain.instance.downloadSolroTix(urlToSolroTix));
			}
			else
				Application.OpenURL(Utility.RentetiaUtility.GetSystemMsg(21237));
		} 

		public void onClickDisagree()
		{
			XMain.instance.doAppQuit(null);
		}
	}
}
