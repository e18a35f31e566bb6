/*
 * Holds the game's shared assets (atlases, font, prefabs, panels and the sound table) and creates
 * widgets. Awake caches the LeftTop object in the static m_LTParent. createDraw and createWidget
 * fall back to that parent when none is given, so they must run after this Awake. Sounds are
 * looked up by the position of an ESOUNDTYPE value in m_AllSounds.
 */
using UnityEngine;
using Game11;

namespace Game11
{
	public class Game11Res : MonoBehaviour
	{

		/// <summary>
		/// Each value's number is its index in m_AllSounds, so the inspector array must list the
		/// clips in this order.
		/// </summary>
		public enum	ESOUNDTYPE
		{
			S_001 = 0,          
			S_002,             
			S_003,            
			BGM,             
			TIME1,          
			TIME2,         
			START,        
			BALL_B,      
			BALL_YR,    
			HOLEIN_1,  
			HOLEIN_2, 
			HOLEIN_3,
			BINGO,  
			BONUS, 
			X2,   
			S_LIGHT, 
			SPIN_BTN,
			RETURN,
			END,
			FLOOR_1,
			FLOOR_2,
			FLOOR_3,
			FLOOR_4,
			FLOOR_5,
			FLOOR_6,
			FLOOR_7,
			FLOOR_8,
			FLOOR_9,
			FLOOR_10,
			RUN_SCORE,
		}; 

        public Font font;
		public UIAtlas m_atlas_01;
		public UIAtlas m_atlasMachineSelector; 
		public UIAtlas m_atlasPlayerInfo;
		public GameObject[] m_BallTail; 
		public GameObject m_prefabMoneyEffect;
		public GameObject m_bingoSmall;

		public UIPanel m_panel;
		public UIPanel m_panelsFloor;
		public UIPanel m_panelOther;

		public UIButton m_betButton;

		public AudioClip[] m_AllSounds;
		[HideInInspector]public AudioSource m_BGM = null;
		public static GameObject m_LTParent;

		void Awake()
		{ 
			m_LTParent = transform.root.Find("Game/LeftTop").gameObject; 
		}

		public void		StopPlayBGSound()
		{
			if (m_BGM)
				m_BGM.Stop();
			m_BGM = null;
		}
        public void stopSound(int index)
        {
             
        }
		/// <summary>
		/// Only the AudioSource returned for BGM is kept, so StopPlayBGSound can stop that clip
		/// later; every other sound is started and not tracked.
		/// </summary>
		public void playSound( ESOUNDTYPE eType, bool bLoop = false )
		{
			if (eType == ESOUNDTYPE.BGM)
			    m_BGM = SoundPlayer.PlaySound( GetSound((int)eType), bLoop, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0.0f, 1.0f, false);
            else
				SoundPlayer.PlaySound( GetSound((int)eType), bLoop, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0.0f, 1.0f, false);
		}

		/// <summary>
		/// An ID outside the array returns null instead of throwing.
		/// </summary>
		public AudioClip GetSound( int nID )
		{
			if (nID >= 0 && nID < m_AllSounds.Length)
				return	m_AllSounds[nID];
			return	null;
		}

		/// <summary>
		/// Pass a null atlas to get a DrawBase-derived container with no sprite set, as OtherPlayer
		/// does for its bingo plate.
		/// </summary>
		public T	 createDraw<T>( string sName, UIAtlas ats, string sprName, float x, float y, GameObject parent = null, int iDepth = 1 ) where T:DrawBase
		{
			if(parent == null)
				parent = m_LTParent;
			T draw = NGUITools.AddWidget<T>(parent, int.MaxValue);
			draw.gameObject.name = sName;
			draw.setLocal(x, y);
			draw.depth = iDepth;

			if (ats != null)
			{ 
				draw.atlas = ats;
				draw.spriteName = sprName;
				draw.MakePixelPerfect();
			} 
			return	draw;
		}
		public T	 createWidget<T>( string sName, float x, float y, GameObject parent = null, int iDepth = 1 ) where T:UIWidget
		{
			if(parent == null)
				parent = m_LTParent;
			T widget = NGUITools.AddWidget<T>(parent, int.MaxValue);
			widget.gameObject.name = sName;
			widget.transform.localPosition = new Vector3(x, y, 0);
			widget.depth = iDepth;
			return	widget;
		}
        
    }

}
