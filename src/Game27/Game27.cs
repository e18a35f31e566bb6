/*
 * Hosts the game's connection and switches between the table list and the in-game view. Awake
 * registers a handler for each incoming message code on GameService, initialises Game27Main and
 * the table panel, and starts on the table view. Login results, table player counts and money
 * updates are handled here, while bet, countdown and result messages go straight to Game27Main.
 * Leaving a game sends message 34 and sets m_bClickBackInGame. The next message 120 sees that flag
 * and returns to the table view with the lobby music restored.
 */
using UnityEngine;
using A;
namespace Game27
{
	public class Game27 : MonoBehaviour 
	{
		public enum eState
		{
			eTable = 0,
			eInside = 1,
			eLogin = 2
		}
		private int m_nGameNo = 27;
		/// <summary>
		/// onExitClick acts differently for eTable and eInside.
		/// </summary>
		public eState m_GameState = eState.eLogin;
		[HideInInspector]
		public bool m_bOfflineMode;
		public GameService m_Service;
		public TablePanel m_TablePanel;
		public GameObject m_goMain;
		public Game27Main m_Main;
		public Public.SoundsLoader m_SoundsLoader;
		private AudioSource m_soundBG;
		private AudioSource m_soundRunScore;
		[HideInInspector]
		public bool m_bClickBackInGame;
		private enum GAME_PROCESS
		{
			PROCESS_GAME,
			PROCESS_MACHINE
		}
		void Awake()
		{
			m_bOfflineMode = false;
			if(!m_bOfflineMode)
			{
				m_Service = new GameService(m_nGameNo);
				m_Service.recvHandlers.Add(10,recvLoginMachineFailed);
				m_Service.recvHandlers.Add(11,recvLoginTableSuccess);
				m_Service.recvHandlers.Add(12,recvLoginTableFailed);
				m_Service.recvHandlers.Add(21,recvSetPlayerName);
				m_Service.recvHandlers.Add(24,m_TablePanel.recvPlayerOutTable);
				m_Service.recvHandlers.Add(25,m_TablePanel.recvPlayerInTable);
				m_Service.recvHandlers.Add(32,recvFinalMoney);
				m_Service.recvHandlers.Add(120,recvTablePlayerNumber);
				m_Service.recvHandlers.Add(22,m_Main.recvOtherPlayerBet);
				m_Service.recvHandlers.Add(23,m_Main.recvBetFail);
				m_Service.recvHandlers.Add(26,m_Main.recvCountDown);
				m_Service.recvHandlers.Add(27,m_Main.recvReadyOpen);
				m_Service.recvHandlers.Add(28,m_Main.recvResult);
				m_Service.recvHandlers.Add(30,m_Main.recvPlayerInTable);
				m_Service.recvHandlers.Add(31,m_Main.recvPlayerOutTable);
				m_Service.recvHandlers.Add(33,m_Main.recvBetSuccess);

				m_Main.init();
				m_TablePanel.init();
				m_TablePanel.setTitle("星城骰寶",2);
				SwitchProcess(GAME_PROCESS.PROCESS_MACHINE);
			}
			else
			{
				m_Main.init();
			}

		}
		private void OnDestroy()
		{
			// Stops both sounds started by this class when the object is destroyed.
			stopSoundRunScore();
			stopSoundBG();
		}
		private void initOnBack()
		{
			if(XMain.instance.lobby != null)
			{
				if (XMain.instance.lobby.basicInfo != null) 
				{
					XMain.instance.lobby.basicInfo.addBackEvent (XMain.instance.currentGame, onExitClick);
				}
			}
		}
		public void SendMsg(byte[] _byte)
		{
			m_Service.send (_byte);
		}
		public void exitGame()
		{
			sendLeaveGame();

		}
		private bool recvLoginMachineFailed(ref byte[] data)
		{
			// Bytes 1 and 2 form a big-endian code; for example, 1 and 70 give 326. The bytes from
			// index 3 on are decoded as UTF-16 and appended to the system message. Code 326 keeps
			// the current view, and any other code returns to the table list.
			int _Code = ((int)data [1]) * 256 + ((int)data [2]);
			string _Str = System.Text.Encoding.Unicode.GetString(ByteUtil.arrayCopyOf(data, 3, data.Length - 3));
			string strMsg = Utility.RentetiaUtility.GetSystemMsg (_Code);

			if (_Code != 326) 
			{
				SwitchProcess (GAME_PROCESS.PROCESS_MACHINE);
			}
			strMsg += _Str;
			UIMsgBox.Show(strMsg,null,null,MsgBoxType.MsgBoxType_Ok,0f);

			m_GameState = eState.eTable;
			return true;
		}
		private bool recvLoginTableSuccess(ref byte[] data)
		{
			MusicPlayer.Mute ();
			playSoundBG ();
			m_GameState = eState.eInside;
			m_bClickBackInGame = false;
			SwitchProcess (GAME_PROCESS.PROCESS_GAME);
			m_Main.enterGame (data);
			return true;
		}
		private bool recvLoginTableFailed(ref byte[] data)
		{
			UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(685),null,null,MsgBoxType.MsgBoxType_Ok,0f);
			SwitchProcess (GAME_PROCESS.PROCESS_MACHINE);
			m_GameState = eState.eTable;
			return true;
		}
		private bool recvSetPlayerName(ref byte[] data)
		{
			return true;
		}
		private bool recvFinalMoney(ref byte[] data)
		{
			ByteArray ba = new ByteArray (data);
			// Skips the first byte and reads a 4-byte integer as the new balance.
			ba.position = 1;
			Lobby.BasicInfo.Money = ba.readInt (4);
			return true;
		}
		private bool recvTablePlayerNumber(ref byte[] data)
		{
			// Only sendLeaveGame sets this flag, so this branch completes a leave requested from
			// inside a game. Ordinary player-count updates skip it.
			if(m_bClickBackInGame)
			{
				MusicPlayer.Unmute();
				stopSoundBG();
				m_bClickBackInGame = false;
				m_Main.bExitGame = false;
				this.SwitchProcess(GAME_PROCESS.PROCESS_MACHINE);
			}
			m_TablePanel.recvTablePlayerNumber (data);
			m_GameState = eState.eTable;
			return true;
		}
		public void onExitClick()
		{
			// At the table list, the service is removed and the lobby scene is loaded. Inside a
			// game, the player must confirm first, unless the lobby has a nonzero gotoGame, in
			// which case the game is left at once.
			if (m_GameState == eState.eTable) {
				if (XMain.instance != null) {
					XMain.instance.removeService (XConst.GAME_SERVICE_KEY + m_nGameNo);
				}
				m_Service = null;
				m_GameState = eState.eLogin;
				XMain.instance.LoadSceneWithLoading ("Lobby");

			} else if (m_GameState == eState.eInside) {
				if (XMain.instance.lobby != null) {
					if (XMain.instance.lobby.basicInfo != null && XMain.instance.lobby.basicInfo.gotoGame != 0) {
						onClickLeaveGame (null);
						return;
					}
				}
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(143001),new UIMsgBox.OnClickEvent(onClickLeaveGame),new UIMsgBox.OnClickEvent(onClickCancelLeave),MsgBoxType.MsgBoxType_OkCancel,0f);
			}
		}
		private void onClickLeaveGame(GameObject go)
		{
			exitGame ();
		}
		private void onClickCancelLeave(GameObject go)
		{
			// Registers onExitClick again as the back handler after the player cancels.
			initOnBack ();
		}
		private void sendLeaveGame()
		{
			// The flag is set before the null check, so it stays on even when no leave message can
			// be sent.
			m_bClickBackInGame = true;
			if (m_Service == null)
			{
				return;
			}
			byte[] data = new byte[1];
			data[0] = 34;
			SendMsg(data);

		}
		private void SwitchProcess(GAME_PROCESS tProcess)
		{
			switch(tProcess)
			{
			case GAME_PROCESS.PROCESS_MACHINE:
				m_TablePanel.gameObject.SetActive(true);
				m_goMain.SetActive(false);
				// Each return to the table list registers the back handler again.
				initOnBack();
				break;
			case GAME_PROCESS.PROCESS_GAME:
				m_TablePanel.gameObject.SetActive(false);
				m_goMain.SetActive(true);
				break;
			}
		}
		public void playSound(string str,bool avoidRepeat = false)
		{
			if(!m_bOfflineMode)
			{
				m_SoundsLoader.Play(str,avoidRepeat);
			}
		}
		public AudioClip getAudioClip(string str)
		{
			if(m_bOfflineMode)
			{
				return null;
			}
			return m_SoundsLoader.AllSounds[m_SoundsLoader.Name2Index[str]];
		}
		public void playSoundRunScore()
		{
			if(!m_bOfflineMode)
			{
				m_soundRunScore = SoundPlayer.PlaySound(this.getAudioClip("collect"),true,SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
			}
		}
		public void stopSoundRunScore()
		{
			if(!m_bOfflineMode)
			{
				// Unity's bool conversion treats a destroyed AudioSource as false, so a source
				// that has already been destroyed is skipped.
				if(m_soundRunScore)
				{
					m_soundRunScore.Stop();
					m_soundRunScore = null;
				}
			}
		}
		public void playSoundBG()
		{
			if(!m_bOfflineMode)
			{
				m_soundBG = SoundPlayer.PlaySound(this.getAudioClip("bmg1"),true,SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
			}
		}
		public void stopSoundBG()
		{
			if(!m_bOfflineMode)
			{
				if(m_soundBG)
				{
					m_soundBG.Stop();
					m_soundBG = null;
				}
			}
		}
	}
}
