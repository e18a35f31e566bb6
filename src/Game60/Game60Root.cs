using UnityEngine;

namespace Game60
{
	/// <summary>
	/// Root of the animal slot scene that GameFramework drives: reads the seat answer (machine number and the reels'
	/// first icons), routes the game's packets by their first byte to Game60Main and owns the background music.
	/// </summary>
	public class Game60Root : GameInstance
	{
		public Game60Main m_game60Main;
		int[] initIcons = new int[24];

		public override void gameInitialData(byte[] data)
		{
		}

		/// <summary>
		/// After the type byte: history type (1), machine number (4, as on every mixed group), icon count (2), then one byte per icon, 15 for
		/// the 3X5 reels and 9 for the 3X3 board; the history follows.
		/// </summary>
		public override void NewGameInitialData(byte[] data)
		{
			MusicPlayer.Mute();
			ByteArray buffer = new ByteArray(data);
			buffer.position = 1;
			int historyType = buffer.readUnsignedByte();
			int machineNo = ByteArray.readInt(buffer, 4);
			int iconLength = ByteArray.readInt(buffer, 2);
			m_game60Main.m_gameControlMgr.machineNo = machineNo;
			for (int i = 0; i < iconLength; i++)
			{
				initIcons[i] = buffer.readUnsignedByte();
			}
			m_game60Main.Init();
			m_game60Main.SetInitIcon(initIcons);
			SoundManager.GetInstance.BackMusicChange(ESound.BackMusicType_None);
			m_game60Main.SetNewHistoricalInfo(machineNo, historyType, ref buffer);
		}

		public override void backToSelector()
		{
			m_game60Main.Reset();
			SoundManager.GetInstance.BackMusicStop();
		}

		public override void NetworkHandle(ref byte[] Data)
		{
			switch (Data[0])
			{
				case 20:
					ByteArray buffer = new ByteArray(Data);
					buffer.position = 1;
					m_game60Main.ClientStart(buffer);
					break;
				case 184:
					m_game60Main.SetNextDayHistoryData(ref Data);
					break;
			}
		}

		void OnDestroy()
		{
			SoundManager.GetInstance.BackMusicStop();
		}
	}
}
