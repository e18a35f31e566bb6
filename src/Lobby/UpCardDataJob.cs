/*
 * Queued job that shows a card message box. doJob loads the bundle. onUpCardMsgLoaded parents the
 * box under the lobby function panel and passes the kind with text from system message 247 plus
 * the item name. finishJob clears the load callback, releases the box and adds the item to the
 * item panel.
 */
using UnityEngine;
using Public;

namespace Lobby
{
	public class UpCardDataJob : LobbyPreJobBase
	{
		private int							kind;
		private int							number;
		
		private GameObject					upCardMsgBox = null;

		public UpCardDataJob(int a_kind, int a_number)
		{
			kind = a_kind;
			number = a_number;
		}

		public override void doJob() 
		{
			if (BundleLoader.Create("UpCardMsgBox", new BundleLoader.OnComplete(onUpCardMsgLoaded), false, true) == false) 
			{
				// Can't find file
				LobbyPreJobBase.delJob();
			}
		}
		
		public override void finishJob() 
		{
			// The callback is cleared before the null check, so this runs even when no box was
			// ever loaded.
			BundleLoader.ClearCallback(new BundleLoader.OnComplete(onUpCardMsgLoaded));

			if (upCardMsgBox == null)
				return;
			BundleLoader.Delete(upCardMsgBox);
			
			// The item is added only when a box was shown, so a failed or abandoned load adds
			// nothing.
			ItemPanel.addItem(kind, number, false);
						
			UnityEngine.GameObject.Destroy(upCardMsgBox);
			upCardMsgBox	= null;
		}
		
		private void onUpCardMsgLoaded(GameObject go) 
		{
			if (go == null)
			{
				LobbyPreJobBase.delJob();
				return;
			}
			
			if (XMain.isDestroy == true || XMain.instance.lobby == null || XMain.instance.lobby.functionPanel == null)
			{
				// If the lobby is gone, the box is destroyed at once, upCardMsgBox stays null and
				// the job removes itself.
				GameObject.DestroyImmediate(go);
				LobbyPreJobBase.delJob();
				return;
			}
			
			go.transform.parent 		= XMain.instance.lobby.functionPanel.transform;
			go.transform.localScale 	= Vector3.one;
			go.transform.localPosition 	= new Vector3(0f, 0f, 0f);
			go.gameObject.SetActive(false);

			upCardMsgBox						= go;
						
			string	strMsg					= Utility.RentetiaUtility.GetSystemMsg(247);
			ItemInfo	info				= ItemInfo.getItemInfo(kind);
			if ( info != null )
				strMsg = strMsg + info.itemName;
			
			upCardMsgBox.SetActive(true);
			
			upCardMsgBox.GetComponent<UpCardPage>().RcvCardData(kind, strMsg);
		}
	}
}
