/*
 * Opens the player info view for the name shown in a label when it is clicked. When no label is
 * assigned, Start ensures the widget has a collider so it receives clicks, and takes the label
 * from the same object.
 */
using UnityEngine;
using Public;

namespace Lobby
{
	public class PlayerInfoOpener : MonoBehaviour
	{
		/// 玩家名稱
		[SerializeField] private UILabel playerNameLabel;
		
		/// <summary>
		/// 開始時執行一次.
		/// </summary>
		private void Start()
		{
			// A label assigned in the inspector skips all setup, including adding the collider.
			if( playerNameLabel != null )
			{
				return;
			}
			
			UIWidget widgetComponent = this.GetComponent<UIWidget>();
			if( widgetComponent == null )
			{
				return;
			}
			
			Collider collider = widgetComponent.GetComponent<Collider>();
			if( collider == null )
			{
				collider = widgetComponent.gameObject.AddComponent<BoxCollider>();
				NGUITools.UpdateWidgetCollider( widgetComponent.gameObject );
			}

			playerNameLabel = this.GetComponent<UILabel>();
		}

		/// <summary>
		/// 滑鼠點擊時執行.
		/// </summary>
		private void OnClick()
		{
			if( playerNameLabel == null )
			{
				return;
			}
			
			if( string.IsNullOrEmpty( playerNameLabel.text ) )
			{
				return;
			}
			
			// No player info is opened while the main object is being destroyed or while no lobby
			// exists.
			if( XMain.isDestroy )
			{
				return;
			}
			
			if( XMain.instance.lobby == null )
			{
				return;
			}

			// The source is ChatRoomAllChannel only while the chat room is in its all channel;
			// otherwise it stays Unknow.
			var triggerSource = TriggerSource.Unknow;
			var chatroom = XMain.instance.lobby.ChatRoom;
			if(chatroom != null)
			{
				if(chatroom.IsChattingInAllChannel)
				{
					triggerSource = TriggerSource.ChatRoomAllChannel;
				}
			}
			XMain.instance.lobby.OpenPlayerInfo( playerNameLabel.text, 0 ,triggerSource);
		}
	}
}
