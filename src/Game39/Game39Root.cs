/*
 * Acts as the scene-level entry point for game 39. It holds the singleton reference, receives
 * server packets and hands them to Game39Main, and manages the background music AudioSource.
 * NewGameInitialData parses the starting icon layout and adjusts it. It then rebuilds the three
 * initial frames and passes the rest of the same buffer on as history data. NetworkHandle routes
 * later packets by their first byte.
 */
namespace Game39
{
	using UnityEngine;

	public class Game39Root : GameInstance 
	{
		public bool isReceiveResult;

		public Public.CGameControlMgr	gameControlMgr;
		public Game39Main game39Main;
		public AudioSource bgMusic;
		/// <summary>
		/// Starting icon for each reel cell, filled by NewGameInitialData. The array holds 20
		/// entries, so the packet's icon count must not exceed 20.
		/// </summary>
		long[] initIcons = new long[20];
		#region singleton 
	private static Game39Root instance = null;
	/// <summary>
	/// Falls back to a scene search when Awake has not yet run or OnDestroy has cleared the field.
	/// Returns null if no Game39Root exists.
	/// </summary>
	public static Game39Root GetInstance {
		get {
			if (instance==null)
			{
				Game39Root found = GameObject.FindObjectOfType(typeof(Game39Root)) as Game39Root;

				if(found != null)
				{
					instance = found;
				}
			}
				
			return instance;
		}
	}
	#endregion

		/// <summary>
		/// Sound IDs chosen by the sound argument of the music methods. Valid arguments are 0 to 2;
		/// for example, 1 plays ID 4.
		/// </summary>
		int[] pageBackSountID = new int[] {5,4,52};


		void Awake()
		{	
			instance = this;
			gameControlMgr.offlineMode = false;
			if(gameControlMgr.offlineMode == true){
				MusicPlayer.Mute();
			}
			
		}


		void Start()
		{
			if(gameControlMgr.offlineMode == true){
				game39Main.Init ();
				game39Main.SetInitialFrame0 (initIcons);
				game39Main.SetInitialFrame1 ();
				game39Main.SetInitialFrame2 ();

			}
		}
		public void ChangeBackMusic(int sound)
		{
			bgMusic = SoundManager.GetInstance.BGLoop (instance.pageBackSountID [sound]);
		}
		
		public void BackMusicFadeIn(int sound)
		{
			// Fades the current track out over one second, then starts the replacement with
			// FadeType.In.
			SoundPlayer.PlaySoundFadeOut (bgMusic, 1f);
			bgMusic = SoundPlayer.PlaySound (SoundManager.GetInstance.GetSound (instance.pageBackSountID [sound]), true, SoundPlayer.FadeType.In, SoundPlayer.SoundType.Sound, 0f, 1f);
		}
		
		public void BackSoundStop()
		{
			// In offline mode, bgMusic is left untouched.
			if(gameControlMgr.offlineMode == true)
			{
				return;
			}
			if(bgMusic != null)
			{
				bgMusic.Stop();
			}
			
			bgMusic = null;
		}
		

		void closeHelp()
		{
			Game39Help game39Help=null;
			try
			{
				// If the help panel is absent, Find returns null and the .gameObject access
				// throws. The empty catch turns that into a null result, so the method returns
				// early.
				game39Help = transform.Find("GameControlPanel/Game39Help(Clone)").gameObject.GetComponent<Game39Help>();
			}catch{}; 
			if(game39Help==null)return;
			Destroy(game39Help.gameObject);
			game39Help=null;
		}


		public override void gameInitialData(byte[] data)
		{
		}
		
		public override void NewGameInitialData (byte[] data)
		{
			MusicPlayer.Mute();
			ByteArray buffer= new ByteArray(data);
			// Skips the first byte. The reads below consume the buffer in order, so their sequence
			// must match the packet layout.
			buffer.position=1;
	
			int historyType = buffer.readUnsignedByte();
			int machineNo = ByteArray.readInt(buffer,3);
			int iconLengh = ByteArray.readInt(buffer,2);
			game39Main.gameControlMgr.machineNo = machineNo;
			for(int i=0;i<iconLengh;i++)
			{
				int data2 = buffer.readUnsignedByte();
				initIcons[i] = data2;
			}
			// After remapping, indexes 8 to 14 must exist. If any of cells 8, 9, 10 or 14 holds
			// 22, every 9 becomes 92. Otherwise, if cells 9 and 14 both hold 21, every 9 becomes
			// 91.
			initIcons = game39Main.ArrayChageIconIndex(initIcons);

			if(initIcons[8] == 22 || initIcons[9] == 22 || initIcons[10] == 22 || initIcons[14] == 22) {
				for (int i = 0; i < initIcons.Length; i++) {
					if(initIcons[i] == 9) {
						initIcons[i] = 92;
					}
				}
			} else if (initIcons [9] == 21 && initIcons [14] == 21) {
				for (int i = 0; i < initIcons.Length; i++) {
					if(initIcons[i] == 9) {
						initIcons[i] = 91;
					}
				}
			}

			closeHelp ();
			game39Main.slotMachine.SpecialSlotShow ();
			game39Main.Init ();
			game39Main.SetInitialFrame0 (initIcons);
			game39Main.SetInitialFrame1 ();
			game39Main.SetInitialFrame2 ();
			// The buffer is passed by ref, so history parsing continues right after the last icon
			// byte.
			handleSetNewHistoricalInfo (machineNo,historyType,ref buffer);
		}

		public override void backToSelector()
		{
			CoroutineMgr.GetInstance.StopAllCoroutines ();
			game39Main.Reset ();
			BackSoundStop();
		}
		
		
		public override void NetworkHandle(ref byte[] Data)
		{
			// Type bytes other than 20 and 184 are ignored.
			switch (Data[0]) {
				case 20:
					handleOnGameRun(ref Data);
					break;
				case 184:
					handleOnUpdateHistoryData(ref Data);
					break;
			}
		}
		
		bool handleOnGameRun(ref byte[] data)
		{
			ByteArray buffer= new ByteArray(data);
			buffer.position=1;
			game39Main.ClientStart(buffer);
			return true;
		}

		void handleOnInitHistoryData(ref byte[] Data)
		{
			game39Main.SetInitHistoryData(ref Data);
		}

		void handleSetNewHistoricalInfo(int no,int type,ref ByteArray Data)
		{
			game39Main.SetNewHistoricalInfo(no,type,ref Data);
		}

		void handleOnUpdateHistoryData(ref byte[] Data)
		{
			game39Main.SetNextDayHistoryData(ref Data);
		}
		
		void OnDestroy()
		{
		// Cleared first so that GetInstance searches the scene again instead of returning this
		// destroyed object.
		instance = null;
		BackSoundStop ();
		}
	}
}
