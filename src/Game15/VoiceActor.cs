/*
 * Returns a random clip for a game voice type from clip sets assigned in the Inspector, and
 * exposes the live component through the static instance property. Each type is found by a linear
 * search of m_ArrVoiceSetting, and one of its clips is then picked at random.
 */
using UnityEngine;

namespace Game15
{
	public class VoiceActor : MonoBehaviour
	{
		public enum eGameVoice
		{
			POWER = 0,
			REACH,
			BINGO,
			BACK_BET,
			BINGO_BIG,
			ALL_LINE,

			SLOT_GAME,
			SLOT_BINGO,
			SLOT_ALL_SEVEN,
			SLOT_ALL_SEVEN2,
		}

		[System.Serializable]
		public class VoiceSetting
		{
			public eGameVoice type;
			public AudioClip[] audio;
		}

		//=====================================================================
		// Public Inspector Settings
		//=====================================================================

		[SerializeField]
		private VoiceSetting[] m_ArrVoiceSetting;

		//=====================================================================
		// Static
		//=====================================================================
		private static VoiceActor m_VoiceActor = null;
		public static VoiceActor instance
		{
			get { return m_VoiceActor; }
			set { m_VoiceActor = value; }
		}

		/// <summary>
		/// Awake
		/// </summary>
		private void Awake()
		{
			// Registers this component as the shared instance; with several VoiceActor objects,
			// the last one to wake wins.
			m_VoiceActor = GetComponent<VoiceActor>();
		}

		/// <summary>
		/// Ondestory
		/// </summary>
		private void OnDestroy()
		{
			// Clears the shared instance when this object is destroyed, so callers of instance get
			// null afterwards.
			m_VoiceActor = null;
		}

		/// <summary>
		/// GetSound
		/// </summary>
		public AudioClip GetSound(eGameVoice _eGame15Voice)
		{
			//======================================
			// Variable
			//======================================
			int iRangeIndex = -1;
			bool bResult = false;

			int iSettingIndex = getSettingIndex(_eGame15Voice);
			if (iSettingIndex >= 0)
			{
				bResult = tryGetRangeIndex(m_ArrVoiceSetting[iSettingIndex], out iRangeIndex);
			}

			// Null when no setting has this type or its clip array is empty.
			return bResult ? m_ArrVoiceSetting[iSettingIndex].audio[iRangeIndex] : null;
		}

		/// <summary>
		/// getSettingIndex
		/// </summary>
		private int getSettingIndex(eGameVoice _eGame15Voice)
		{
			//======================================
			// Variable
			//======================================
			int iIndex = -1;

			//======================================
			// Loop
			//======================================
			for(int i = 0; i < m_ArrVoiceSetting.Length; i++)
			{
				// The first setting with a matching type wins, so later duplicates are never used.
				if (m_ArrVoiceSetting[i].type == _eGame15Voice)
				{
					iIndex = i;
					break;
				}
			}

			return iIndex;
		}

		/// <summary>
		/// tryGetRangeIndex
		/// </summary>
		private bool tryGetRangeIndex(VoiceSetting _VoiceSetting, out int iRangeIndex)
		{
			//======================================
			// Return
			//======================================
			if (_VoiceSetting.audio.Length > 0)
			{
				// Random.Range with int arguments excludes the upper bound, so the index runs from
				// 0 to Length - 1; with three clips it is 0, 1 or 2.
				iRangeIndex = Random.Range(0, _VoiceSetting.audio.Length);
				return true;
			}

			iRangeIndex = -1;
			return false;
		}
	}
}
