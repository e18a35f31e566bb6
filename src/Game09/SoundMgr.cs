using UnityEngine;

namespace Game09
{
	/// <summary>
	/// The game's clips and its looping channels. Game09Main hands the instance on its own object
	/// to _instance in Awake.
	/// </summary>
	public class SoundMgr : MonoBehaviour
	{
		public static SoundMgr _instance;
		public static SoundMgr instance
		{
			get { return _instance; }
		}

		public AudioClip soundBgm;
		public AudioClip soundStarBns;
		public AudioClip soundCoinFall;

		private AudioSource[] m_Channels = new AudioSource[4];

		public void play(AudioClip clip)
		{
			SoundPlayer.PlaySound(clip, false);
		}

		/// <summary>
		/// Loops clip on channel, replacing what played there.
		/// </summary>
		public void music(AudioClip clip, int channel)
		{
			stop(channel);
			m_Channels[channel] = SoundPlayer.PlaySound(clip, true);
		}

		public void stop(int channel)
		{
			if (m_Channels[channel] != null)
			{
				m_Channels[channel].Stop();
				m_Channels[channel] = null;
			}
		}
	}

	/// <summary>
	/// Commands of the game's packets: a spin request and its result, the history list and a
	/// history page, and the notice that the jackpot show has ended.
	/// </summary>
	public enum CMD
	{
		CS_RMCID_SYMBOL01 = 20,
		SC_RMCID_SYMBOL01 = 20,
		CS_RMCID_SYMBOL01_JACKPOT_END = 23,
		SC_RMCID_SYMBOL01_HISTORY = 183,
		SC_RMCID_SYMBOL01_HISTORY_DATA = 184,
	}

	/// <summary>
	/// NAL, ERU and LAS are the symbols whose three-of-a-kind line wins the three jackpots
	/// (textBonusPoint, 2, 3); BONUS_GRID and SEND_GRID are the two ring places that start the
	/// six-place car run and the extra grids.
	/// </summary>
	public enum FINAL_ID
	{
		LAS_GRID = 5,
		ERU_GRID = 6,
		NAL_GRID = 7,
		BONUS_GRID = 8,
		SEND_GRID = 22,
	}
}
