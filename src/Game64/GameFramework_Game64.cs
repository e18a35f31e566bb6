/*
 * Runs the game scene's top level, switching between the table selector and the game view and
 * handling login, logout and final-money packets. Start initialises both parts, shows the
 * selector, then registers NetworkHandle with GameNetworkMgr before calling InitData; OnDestroy
 * unregisters it. A login success packet passes its data to the game instance, tells the selector
 * and swaps to the game view, and a logout packet reverses this. The static isChangedToGame flag
 * tracks which view was last shown, and the back button reaches onClickBack through the lobby's
 * back events.
 */
using System;
using UnityEngine;

namespace Game64{
	public class GameFramework_Game64 : MonoBehaviour {
		public GameInstance gameInstance;
		public TableMachine tableMachine;
		
		public byte gameID =0;
		public string gameName = "遊戲名稱";
		public string gameType = "Slot遊戲";
		
		public static bool isChangedToGame = false;	//進入遊戲股 true
		
		/// <summary>
		/// The cast assumes gameInstance is a GameRoot; any other type yields null and the Init
		/// call throws.
		/// </summary>
		void Start () {
			//Init 
			tableMachine.Init (gameID);
			tableMachine.setupCommunication();
			
			gameInstance.setupCommunication();
			
			GameRoot GAMEROOT = gameInstance as GameRoot;
			GAMEROOT.Init (gameID);
			
			changeToMachineSelector();
			
			GameNetworkMgr.OnRcvNetworkData.Add (NetworkHandle);
			GameNetworkMgr.InitData (gameID);			
		}
		
		void OnDestroy(){
			isChangedToGame = false;
			GameNetworkMgr.OnRcvNetworkData.Remove (NetworkHandle);
		}
		
		/// <summary>
		/// Back closes whichever view is active, checking the selector first. In the game view a
		/// nonzero lobby gotoGame leaves at once; otherwise an OK/Cancel box asks first, and Cancel
		/// registers this handler again.
		/// </summary>
		public void onClickBack(){
			if(tableMachine != null){
				if(tableMachine.gameObject.activeInHierarchy){
					tableMachine.exit ();
					return;
				}
			}
			
			if(gameInstance != null){
				if(gameInstance.gameObject.activeInHierarchy){
					if(XMain.instance.lobby != null)
						if(XMain.instance.lobby.basicInfo != null)
							if(XMain.instance.lobby.basicInfo.gotoGame != 0)
							{
								onClickLeaveGame(null);
								return;
							}

					string msg = Utility.RentetiaUtility.GetSystemMsg(164006);
					UIMsgBox.Show (msg, onClickLeaveGame, onClickCancelLeave, MsgBoxType.MsgBoxType_OkCancel,0);
				}
			}
		}
		
		/// <summary>
		/// Only shows loading and sends the logout command byte; the view switch waits for the
		/// server's logout packet to reach RcvGameLogoutSuccess. Returns quietly when there is no
		/// current connection.
		/// </summary>
		public void onClickLeaveGame(GameObject go){
			if(GameNetworkMgr.Current == null) return;
			XMain.instance.ShowLoading(null,30,true);
			byte[] Data = {(byte)GameNetworkMgr.ENUM.CommandType.CommandType_LogoutGame};
			bool result = GameNetworkMgr.Current.Transmit (Data);
		}
		/// <summary>
		/// Adds onClickBack again to the lobby's back events for the current game, the same
		/// registration changeToMachineSelector makes.
		/// </summary>
		void onClickCancelLeave(GameObject go){
			if(!XMain.isDestroy){
				if(XMain.instance.lobby != null)
					if(XMain.instance.lobby.basicInfo != null)
						XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, onClickBack);	
			}
		}
		
		private void changeToMachineSelector(){
			isChangedToGame = false;//ugly hack, to prevent action taken while still showing to entering game bar
			
			// Deactivating both views before activating one leaves exactly one active, and the
			// target gets a fresh disable/enable cycle even if it was already shown.
			NGUITools.SetActive(tableMachine.gameObject, false);
			NGUITools.SetActive(gameInstance.gameObject, false);
			
			NGUITools.SetActive(tableMachine.gameObject, true);
			
			if(!XMain.isDestroy){
				if(XMain.instance.lobby != null)
					if(XMain.instance.lobby.basicInfo != null)					
						XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, onClickBack);	
			}
		}
		private void changeToGame(){
			isChangedToGame = true;
			
			NGUITools.SetActive(tableMachine.gameObject, false);
			NGUITools.SetActive(gameInstance.gameObject, false);
			
			NGUITools.SetActive(gameInstance.gameObject, true);
		}
		
		/// <summary>
		/// Dispatches on the command byte at index 0; commands not listed here are ignored.
		/// </summary>
		void NetworkHandle (ref byte[] Data){
			byte commandID = Data[0];
			switch(commandID){
			case (byte)GameNetworkMgr.ENUM.CommandType.CommandType_EnterGame_Fail:
				//合併版登入game server失敗封包
				RcvGameLoginFail(ref Data);
				break;				
			case (byte)GameNetworkMgr.ENUM.CommandType.CommandType_EnterGame_Success:
				//舊game server登入成功封包					
				RcvGameLoginSuccess(ref Data);
				break;
			case (byte)GameNetworkMgr.ENUM.CommandType.CommandType_Enter_Success:
				RcvNewGameLoginSuccess(ref Data);
				break;
			case (byte)GameNetworkMgr.ENUM.CommandType.CommandType_LogoutGame:
				RcvGameLogoutSuccess(ref Data);
				break;
			case (byte)GameNetworkMgr.ENUM.CommandType.CommandType_FinalMoney:
				recvFinalMoney(ref Data);
				break;
			}
		}
		
		void RcvGameLoginFail(ref byte[] Data){					
			
			// Skips the command byte and the byte after it, then reads a two-byte length followed
			// by that many bytes of message text.
			ByteArray by = new ByteArray(Data);
			by.position = 2;
			int len = by.readInt(2);
			string msg = by.readString(len);
				
			UIMsgBox.Show (msg,null, null, MsgBoxType.MsgBoxType_Ok,0f);
			tableMachine.OnRecvEnterMachineResponse (false);			
		}

		/// <summary>
		/// The game instance parses the initial data before the selector is told of success and the
		/// view is swapped.
		/// </summary>
		void RcvGameLoginSuccess(ref byte[] Data){			
			gameInstance.gameInitialData (Data);
			
			tableMachine.OnRecvEnterMachineResponse (true);
			
			changeToGame();
			MusicPlayer.Mute ();
		}
		void RcvNewGameLoginSuccess(ref byte[] Data){
			
		}
		
		void RcvGameLogoutSuccess(ref byte[] Data){	
			//進入機台列表
			gameInstance.backToSelector ();
			tableMachine.OnRecvExitMachineResponse (true);			
			changeToMachineSelector();//離開遊戲
			
			MusicPlayer.Unmute ();			
		}
		
		/// <summary>
		/// Reads a 32-bit int at offset 1 with BitConverter, so the platform's byte order applies,
		/// and widens it to long. The amount goes to the lobby balance while the selector is
		/// showing, otherwise to the running game.
		/// </summary>
		public void recvFinalMoney(ref byte[] Data){
			ByteArray by = new ByteArray(Data);			
			by.position = 1;
			long money = BitConverter.ToInt32( by.ToArray(), by.position);
			by.position += 4;
			if(tableMachine.gameObject.activeInHierarchy){
				Lobby.BasicInfo.Money = money;
			}
			else{
				GameRoot.instance.m_GameMain.RecvFinalMoney(money);
			}
		}
	}
}
