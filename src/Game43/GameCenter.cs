/*
 * Acts as the scene's hub: a lazily found singleton that connects the game service to the
 * table-list and game panels, switches between table selection, in-game and exit stages, and plays
 * sounds. Start registers the service under the game's id and routes incoming message codes either
 * to its own table handlers or to GamePanel. Logging in to or out of a table swaps which panel is
 * active and re-hooks the lobby back button. Back either asks the server to leave the table or,
 * outside a table, drops the service and loads the lobby scene.
 */
using UnityEngine;

namespace Game43
{
	public class GameCenter : MonoBehaviour
	{
		public enum MachineStatus
		{
			MSEmpty,
			MSOwner,
			MSKeep
		};

		/// <summary>
		/// Cache for instance. It is cleared in Start, in OnDestroy and on leaving to the lobby,
		/// after which the next access searches the scene again.
		/// </summary>
		static private GameCenter _m_instance;

		public TablePanel tablePanel;
		public GamePanel gamePanel;
		public Public.SoundsLoader Sounds;
		public Voices voices;
		public FlowControl flowControl;

		public AnimPeepCard animPeepCard;
		public AnimPeepThirdCard animPeepThirdCard;
		public AnimOpenCard animOpenPlayerCard;
		public AnimOpenCard animOpenBankerCard;

		public enum Stage { GameTable, GameInside, GameLogin };
		private Stage stage = Stage.GameLogin;
		/// <summary>
		/// Awake sets this to false, so Start registers the service unless it is turned on again
		/// before Start runs. When true, the play methods return without sound.
		/// </summary>
		[HideInInspector]
		public bool m_bOfflineMode = true;
		/// <summary>
		/// Number of tables read from each table-list message.
		/// </summary>
		private static int maxTable = 4;

		private AudioSource m_soundBg;
		private AudioSource m_soundDealer;
		private AudioSource m_soundRunScore;

		public GameService service;

		[HideInInspector]
		public byte playerCode;

		public static GameCenter instance
		{
			get
			{
				if (_m_instance == null)
				{
					_m_instance = FindObjectOfType(typeof(GameCenter)) as GameCenter;
				}
				return _m_instance;
			}
		}

		private void Awake()
		{
			m_bOfflineMode = false;
		}

		void Start()
		{
			// Clearing the cache makes the next instance access look the object up anew.
			_m_instance = null;

			if (!m_bOfflineMode)
			{
				service = new GameService();
				XMain.instance.addService(service, Protocol.GameIdBase + 43);
				// Codes 1, 10 to 14 and 100 drive table selection here; the rest go to gamePanel,
				// including 150, which FlowControl also sends for step reports.
				service.recvHandlers.Add(1, recvTableList);
				service.recvHandlers.Add(10, recvLoginTableFailed);
				service.recvHandlers.Add(11, recvLoginTableSuccess);
				service.recvHandlers.Add(12, recvLogoutTableSuccess);
				service.recvHandlers.Add(13, recvLoginSinglePlayer);
				service.recvHandlers.Add(14, recvLogoutSinglePlayerNotKeep);
				service.recvHandlers.Add(100, recvExit);

				service.recvHandlers.Add(21, gamePanel.recvBetStatus);
				service.recvHandlers.Add(22, gamePanel.recvBetStatusSelf);
				service.recvHandlers.Add(31, gamePanel.recvBetFailed);
				service.recvHandlers.Add(80, gamePanel.recvForceUpdate);
				service.recvHandlers.Add(81, gamePanel.recvInitBet);
				service.recvHandlers.Add(90, gamePanel.recvPlayerIn);
				service.recvHandlers.Add(91, gamePanel.recvPlayerOut);
				service.recvHandlers.Add(150, gamePanel.recvNormalStep);
				service.recvHandlers.Add(160, gamePanel.recvRoadsEnterGame);
				service.recvHandlers.Add(161, gamePanel.recvRoadsInGame);
				service.recvHandlers.Add(200, gamePanel.recvCountDown);

				tablePanel.gameObject.SetActive(true);
				gamePanel.gameObject.SetActive(false);

				initOnBack();

                tablePanel.setTitle("百家樂", 2);

				// Cancelling first keeps GraphicUpdate from being scheduled twice; it then runs
				// every 0.1 seconds.
				CancelInvoke("GraphicUpdate");
				InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);
			}
		}

		void GraphicUpdate()
		{
			// Copies gamePanel.isTotallyDelay into the service's stopReceive flag on each run.
			if (service != null)
				service.stopReceive = gamePanel.isTotallyDelay;
		}

		private void OnDestroy()
		{
			service = null;
			_m_instance = null;
			stopAllSound();
		}

		void initOnBack()
		{
			if (XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
			{
				XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, onClickBack);
			}
		}

		bool recvTableList(ref byte[] data)
		{
			stage = Stage.GameTable;
			tablePanel.gameObject.SetActive(true);
			for (int i = 0; i < maxTable; ++i)
			{
				// Byte i+1 describes table i: the top bit is the keep flag and the low seven bits
				// are the number, so 0x85 gives keep true and 5. Byte 0 is skipped, and data must
				// hold at least maxTable + 1 bytes.
				bool keep = (data[i + 1] & 0x80) > 0;
				int number = data[i + 1] & 0x7f;
				tablePanel.addTable(i, keep, number);
			}
			tablePanel.grid.Reposition();
			tablePanel.RecvTableList();
			return true;
		}

		bool recvLoginTableFailed(ref byte[] data)
		{
			// Bytes 1 and 2 form a big-endian message id (1 and 2 give 258); the bytes from 3 on
			// are appended as UTF-16 text.
			string msg = Utility.RentetiaUtility.GetSystemMsg(data[1] * 256 + data[2]);
			msg += Public.TextTool.safeGetUTF16String(data, 3, data.Length - 3);
			UIMsgBox.Show(msg, null, null, MsgBoxType.MsgBoxType_Ok);
			tablePanel.RecvLoginTableFailed();
			return true;
		}

		bool recvLoginTableSuccess(ref byte[] data)
		{
			MusicPlayer.Mute();
			tablePanel.gameObject.SetActive(false);
			gamePanel.gameObject.SetActive(true);
			gamePanel.init(ref data);
			stage = Stage.GameInside;
			initOnBack();
			return true;
		}

		bool recvLogoutTableSuccess(ref byte[] data)
		{
			MusicPlayer.Unmute();
			stage = Stage.GameTable;
			// Resets flow timing and voices so nothing from the table just left keeps running,
			// then returns to the table list.
			flowControl.reset();
			voices.reset();
			gamePanel.setCurrentMoneyData();
			tablePanel.gameObject.SetActive(true);
			gamePanel.gameObject.SetActive(false);
			stopAllSound();
			initOnBack();
			return true;
		}

		bool recvLoginSinglePlayer(ref byte[] data)
		{
			// Big-endian table number minus one, so bytes 0 and 1 give index 0.
			int number = data[1] * 256 + data[2] - 1;
			tablePanel.increaseTableNumber(number);
			return true;
		}

		bool recvLogoutSinglePlayerNotKeep(ref byte[] data)
		{
			int number = data[1] * 256 + data[2] - 1;
			tablePanel.decreaseTableNumber(number);
			return true;
		}

		bool recvExit(ref byte[] data)
		{
			// Leaving GameInside makes onClickBack take the lobby branch instead of asking to
			// leave the table.
			stage = Stage.GameLogin;
			onClickBack();
			return true;
		}

		public void onClickLeaveGame(GameObject go)
		{
			if (service == null) return;
			// Sends code 12 with this player's code; incoming code 12 is handled by
			// recvLogoutTableSuccess.
			service.Transmit(new byte[] { 12, playerCode });
		}

		void onClickCancelLeave(GameObject go)
		{
			// Registers onClickBack with the lobby back event again, as each stage change does.
			initOnBack();
		}

		public void onClickBack()
		{
			// Inside a table, a nonzero gotoGame leaves without asking. Otherwise a confirm box
			// offers leave or cancel, and it is also shown when the lobby info is missing.
			if (stage == Stage.GameInside)
			{
				if (XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
				{
					if (XMain.instance.lobby.basicInfo.gotoGame != 0)
					{
						onClickLeaveGame(null);
						return;
					}
					else
					{
						UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(143001), onClickLeaveGame, onClickCancelLeave, MsgBoxType.MsgBoxType_OkCancel);
					}
					return;
				}
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(143001), onClickLeaveGame, onClickCancelLeave, MsgBoxType.MsgBoxType_OkCancel);
			}
			else
			{
				// Outside a table, the service is unregistered and both references are dropped
				// before the lobby scene loads.
				XMain.instance.removeService(Protocol.GameIdBase + 43);
				service = null;
				_m_instance = null;
				XMain.instance.LoadSceneWithLoading("Lobby");
			}
		}

		public void playOnceSound(string soundName)
		{
			if (m_bOfflineMode) return;
			SoundPlayer.PlaySound(getAudioClip(soundName), false);
		}

		public void playDealerSound(string soundName)
		{
			if (m_bOfflineMode) return;
			// The dealer, background and run-score sources are kept so their stop methods can end
			// them.
			m_soundDealer = SoundPlayer.PlaySound(getAudioClip(soundName), false);
		}

		public void stopDealerSound()
		{
			// Unity's object test is false for null or destroyed sources; the field is cleared
			// after stopping.
			if (m_soundDealer)
			{
				m_soundDealer.Stop();
				m_soundDealer = null;
			}
		}

		public void playBGSound()
		{
			if (m_bOfflineMode) return;
			m_soundBg = SoundPlayer.PlaySound(getAudioClip("backgroung"), true);
		}

		public void stopBGSound()
		{
			if (m_soundBg)
			{
				m_soundBg.Stop();
				m_soundBg = null;
			}
		}

		public void playRunScoreSound()
		{
			if (m_bOfflineMode) return;
			m_soundRunScore = SoundPlayer.PlaySound(getAudioClip("collect"), true);
		}

		public void stopRunScoreSound()
		{
			if (m_soundRunScore)
			{
				m_soundRunScore.Stop();
				m_soundRunScore = null;
			}
		}

		public AudioClip getAudioClip(string soundName)
		{
			// Looks the name up in Name2Index and uses that index into AllSounds.
			return Sounds.AllSounds[Sounds.Name2Index[soundName]];
		}

		void stopAllSound()
		{
			stopBGSound();
			stopDealerSound();
			stopRunScoreSound();
		}
	}
}
