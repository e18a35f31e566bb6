/*
 * Decodes this game's server packets and forwards the results to Game64Main. gameInitialData
 * restores a table on entry: player names, each player's bet-area totals, recent results and the
 * current stage, all read in turn from one packet whose cursor moves as each field is read.
 * NetworkHandle routes in-game packets by their first byte to one small parser each. Every routed
 * packet and the initial data set m_bTestRecvServer, which Update's frame counter reads. A static
 * instance, set in Awake and cleared in OnDestroy, lets other classes reach m_GameMain.
 */
using System;
using UnityEngine;

namespace Game64{
	public class GameRoot : GameInstance
	{
		public bool m_bOffline;//離線版
		public GameFramework_Game64 m_GameFramework;
		public Game64Main m_GameMain;
		
		public int m_nGameID = 64;
		
		public int m_nTableNum;
		
		public TestPanel m_TestPanel;
		
		public bool m_bTestRecvServer = false;
		private int m_nTick;
		
		private static GameRoot m_Instance = null;
		/// <summary>
		/// Returns the instance set by Awake; before Awake or after OnDestroy it searches the
		/// scene, which can still return null.
		/// </summary>
		public static GameRoot instance
		{
			get
			{
				if(m_Instance == null)
				{
					m_Instance = GameObject.FindObjectOfType(typeof(GameRoot)) as GameRoot;
				}
				return m_Instance;
			}
		}
		
		public void PrintLog(string msg){
			Debug.Log(msg);
		}
		/// <summary>
		/// Prints bytes as decimal values, each followed by a comma, so {1, 20} logs as "1,20,".
		/// </summary>
		public void PrintLog(string msg, byte[] data){
			string bytesText = string.Empty;
			for(int i=0; i<data.Length; i=i+1){
				bytesText = (bytesText + data[i]) + ",";
			}
			this.PrintLog((msg + " , data : ") + bytesText);
		}
		
		void Awake ()
		{
			m_Instance = this;
		}
		
		void Start ()
		{
		}
		
		/// <summary>
		/// Counts frames. At 720 the flag is cleared; if a packet sets it again after that, the
		/// counter restarts on the next frame, and with no packet it restarts at 1800. Example: a
		/// packet arriving after frame 900 makes frame 901 reset the counter to 0 with the flag
		/// still true.
		/// </summary>
		void Update ()
		{
						m_nTick++;
						if (m_nTick == 720) {
								m_bTestRecvServer = false;
						}

						if (m_nTick > 720 && m_bTestRecvServer) {
								m_nTick = 0;				
						}		
			
						if (m_nTick == 1800 && !m_bTestRecvServer) {					
								m_nTick = 0;
						}
		}
		
		void OnDestroy(){
			m_Instance = null;
		}
		
		public void Init(byte gameID){
			m_nGameID = gameID;
		}
		
		/// <summary>
		/// Layout after the command byte: a state byte, and on failure a two-byte length and
		/// message. Otherwise a two-byte player count; per player a length-prefixed name, a
		/// bet-area count byte and that many pairs of an area byte and a 32-bit amount; then 17
		/// result bytes and a stage byte. m_GameMain.Init runs with m_nTableNum before any data is
		/// added.
		/// </summary>
		public override void gameInitialData(byte[] data){
			m_bTestRecvServer = true;
			m_nTick = 0;
			ByteArray by = new ByteArray(data);
			by.position = 1;
			byte state = by.readUnsignedByte ();
			if (state == (byte)GameNetworkMgr.ENUM.StateType.StateType_Fail) {				
				int msgLen = by.readInt (2);
				string msg = by.readString (msgLen);			
				UIMsgBox.Show (msg, null, null, MsgBoxType.MsgBoxType_Ok, 0);				
			} else {				
				m_GameMain.Init (m_nTableNum);
				
				int PlayerCount = by.readInt (2);		//recv player count	 int16
				
				int len = 0;
				string name = string.Empty;
				int BetAreaCount=0;
				int BetAreaIndex =0;
				int BetAreaAmount =0;
				for(int i=0; i<PlayerCount; ++i){
					len = by.readInt(2);
					name = by.readString(len);
					m_GameMain.AddPlayerDatas (name);
					//押注區
					BetAreaCount = by.readUnsignedByte();
					for(int j=0; j<BetAreaCount; ++j){						
						BetAreaIndex = by.readUnsignedByte();
						// BitConverter reads from the array without moving the ByteArray cursor,
						// so the position is advanced by 4 by hand.
						BetAreaAmount = BitConverter.ToInt32(by.ToArray (), by.position);
						by.position += 4;						
						m_GameMain.AddTotalPlayerBet (BetAreaIndex, BetAreaAmount);
						m_GameMain.AddTempTotalPlayerBet (BetAreaIndex, BetAreaAmount);
					}
				}			
				
				// Once all players are read, each of the six areas' other-player chip display
				// takes its accumulated total.
				for(int i=0; i<6; ++i){
					m_GameMain.m_BetAreaMgr.m_OtherBetChips[i].bet = m_GameMain.GetTotalPlayerBet (i);
				}
				
				//最近17局結果
				m_GameMain.m_ResultList.removeAll ();
				int iResult = 0;
				int iRed = 0;
				int iWhite = 0;
				int iJoker = 0;
				// Each byte packs three base-6 digits read as iRed, iWhite and iJoker; a digit of
				// 5, the no-result code in ResultUnit, is not added. For example 80 gives 80 % 6 =
				// 2, 80 / 6 % 6 = 1 and 80 / 36 = 2, adding 2, 1, 2 in that order; iJoker is not
				// reduced mod 6.
				for(int i=0; i<17; ++i){
					iResult = by.readUnsignedByte ();
					iRed = iResult % 6;
					iWhite = iResult / 6 % 6;
					iJoker = iResult / 36;
					
					if(iRed != 5){
						m_GameMain.m_ResultList.add (iRed);
					}
					if(iWhite != 5){
						m_GameMain.m_ResultList.add (iWhite);
					}
					if(iJoker != 5){
						m_GameMain.m_ResultList.add (iJoker);
					}
				}
				
				//遊戲階段
				int Stage = by.readUnsignedByte ();
				// true marks this stage as coming from the initial data, unlike recvGameStage,
				// which passes false.
				m_GameMain.RecvServerStage (true,Stage);
			}
		}
		
		public override void NewGameInitialData(byte[] data){
			
		}
		
		/// <summary>
		/// Stops all music and voice before telling the game main of the exit.
		/// </summary>
		public override void backToSelector(){
			SoundMgr.m_Instance.StopAllMusic ();
			SoundMgr.m_Instance.StopVoice();
			m_GameMain.RecvExitGame ();
		}
		
		/// <summary>
		/// Each command handled here sets m_bTestRecvServer before parsing, which Update uses to
		/// restart its counter; unlisted commands are ignored and leave the flag alone.
		/// </summary>
		public override void NetworkHandle (ref byte[] Data){
			byte commandID = Data [0];
			switch (commandID) {
			case (byte)GameNetworkMgr.ENUM.CommandType.CommandType_Game_Bet_Result:
				m_bTestRecvServer = true;
				recvResult (ref Data);
				break;
			case (byte)GameNetworkMgr.ENUM.CommandType.CommandType_Game_Bet:
				m_bTestRecvServer = true;
				recvBetDouble (ref Data);
				break;
			case (byte)GameNetworkMgr.ENUM.CommandType.CommandType_Game_State:
				m_bTestRecvServer = true;
				recvGameStage (ref Data);
				break;
			case (byte)GameNetworkMgr.ENUM.CommandType.CommandType_Game_Bet_Statue_Self:
				m_bTestRecvServer = true;
				recvBetStatueSelf (ref Data);
				break;
			case (byte)GameNetworkMgr.ENUM.CommandType.CommandType_Game_Table_OtherPlayer_Enter:
				m_bTestRecvServer = true;
				recvOtherPlayerEnterTable (ref Data);
				break;
			case (byte)GameNetworkMgr.ENUM.CommandType.CommandType_Game_Table_OtherPlayer_Exit:
				m_bTestRecvServer = true;
				recvOtherPlayerExitTable (ref Data);
				break;
			case (byte)GameNetworkMgr.ENUM.CommandType.CommandType_Game_Bet_OtherPlayer:
				m_bTestRecvServer = true;
				recvOtherPlayerBet (ref Data);	//摸牌動畫
				break;
			}
		}
		
		
		/// <summary>
		/// A message is read and shown only for a failure with a nonzero length; RecvBetDouble is
		/// always called, with an empty message on success.
		/// </summary>
		private void recvBetDouble (ref byte[] Data){
			ByteArray by = new ByteArray(Data);
			by.position = 1;
			string msg = string.Empty;
			byte state = by.readUnsignedByte ();
			if(state == (byte)GameNetworkMgr.ENUM.StateType.StateType_Fail){
				int iLen = by.readInt(2);
				if(iLen != 0){
					msg = by.readString(iLen);
					UIMsgBox.Show (msg,null, null, MsgBoxType.MsgBoxType_Ok , 0.0f);
				}
			}
			
			m_GameMain.RecvBetDouble (state, msg);
		}
		
		/// <summary>
		/// Layout: command byte, result byte, then a 32-bit money amount.
		/// </summary>
		private void recvResult (ref byte[] Data){
			ByteArray by = new ByteArray (Data);
			by.position = 1;
			int Result = by.readUnsignedByte(	);
			int Money = BitConverter.ToInt32(by.ToArray (), by.position);
			by.position += 4;
			
			m_GameMain.RecvServerResult (Result, Money);
		}
		
		private void recvGameStage (ref byte[] Data){
			ByteArray by = new ByteArray(Data);
			by.position = 1;
			int iStage = by.readUnsignedByte();
			this.m_GameMain.RecvServerStage (false,iStage);
		}
		
		/// <summary>
		/// On success the area count byte is followed by area/amount pairs placed into a six-slot
		/// array, so areas not sent stay 0 and an area index of 6 or more throws
		/// IndexOutOfRangeException. A failure shows the server text and reports the failed bet
		/// instead.
		/// </summary>
		private void recvBetStatueSelf (ref byte[] Data){
			ByteArray by = new ByteArray(Data);
			by.position = 1;
			int state = by.readUnsignedByte ();
			if(state == (byte)GameNetworkMgr.ENUM.StateType.StateType_Fail ){
				int iLen = by.readInt (2);
				
				string msg = by.readString(iLen);
   				
				UIMsgBox.Show (msg,null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				
				this.m_GameMain.RecvServerBetFailed ();
			}else{
				int[] betAreaInfo = new int[6];
				
				int iBetAreaCount = by.readUnsignedByte(); //押注區數量
				
				int BetAreaIndex =0;
				int BetAreaAmount =0;
				string msg = string.Empty;
				for(int i=0; i<iBetAreaCount; ++i){					
					BetAreaIndex = by.readUnsignedByte();
					BetAreaAmount = BitConverter.ToInt32(by.ToArray (), by.position);
					betAreaInfo[BetAreaIndex] = BetAreaAmount;
					by.position += 4;				
					msg = msg + (" 押注區 【"+ BetAreaIndex + "(" + m_GameMain.m_GameData.GetBetAreaName(BetAreaIndex)) + ")】 押注額 【" + BetAreaAmount + "】, ";
				}				
				this.m_GameMain.RecvServerBetSuccess (betAreaInfo);
			}
		}
		
		#region other player
		/// <summary>
		/// Names arrive as a two-byte length followed by the text; entering and leaving players are
		/// matched by that name.
		/// </summary>
		void recvOtherPlayerEnterTable (ref byte[] Data){
			ByteArray by = new ByteArray(Data);
			by.position = 1;
			int len = by.readInt (2);
			string name = by.readString(len);
			
			m_GameMain.AddPlayerDatas (name);
		}
		
		void recvOtherPlayerExitTable (ref byte[] Data){
			ByteArray by = new ByteArray(Data);
			by.position = 1;
			int len = by.readInt(2);
			string name = by.readString(len);
			
			m_GameMain.RemovePlayerDatas (name);
		}
		/// <summary>
		/// Same pair layout as the self-bet packet, preceded by a player index byte, and the
		/// six-slot array has the same bounds.
		/// </summary>
		void recvOtherPlayerBet (ref byte[] Data){
			ByteArray by = new ByteArray(Data);
			by.position = 1;
			
			int playerIndex = by.readUnsignedByte ();
			int BetAreaCount = by.readUnsignedByte ();
			int BetAreaIndex = 0;
			int BetAreaAmount = 0;
			int[] betAreaInfo = new int[6];
			string msg = "玩家索引【" + playerIndex + "】";
			for(int i=0; i<BetAreaCount; ++i){
				BetAreaIndex = by.readUnsignedByte();
				BetAreaAmount = BitConverter.ToInt32(by.ToArray (),by.position);
				by.position += 4;
				
				betAreaInfo[BetAreaIndex] = BetAreaAmount;
				
				msg = msg + (" 押注區 【" + BetAreaIndex + "( " + m_GameMain.m_GameData.GetBetAreaName(BetAreaIndex) + ")】 押注額 【" + BetAreaAmount + " 】, ");
			}			
			
			m_GameMain.RecvOtherPlayerBet (playerIndex, betAreaInfo);
		}
		#endregion
	}
}
