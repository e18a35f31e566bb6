/*
 * Plays a sprite-frame animation on a UI2DSprite, advancing one frame every second Update. Setting
 * bPlay starts playback in LateUpdate from wherever nNowIndex stands, while ReSet rewinds to
 * nStartIndex and shows that frame. With bEndStop, playback stops on the last frame. Otherwise it
 * loops back to nCycleStartIndex, or to nStartIndex when nCycleStartIndex is -1.
 */
using UnityEngine;

namespace Game35{
	[ExecuteInEditMode]
	public class TextureAnimMgr : MonoBehaviour {
		
		public int 			m_iTick;
		public static int 	WAIT_TICK;
		public int 			nStartIndex = 0;
		public int	 		nCycleStartIndex = -1;
		
		public bool 		bPlay = false;
		public bool 		bEndStop = true;
		
		public Sprite[] 	AniTexture;
		public int			nCycleEndIndex = -1;
		public bool			bAtuoFindAll = false;
		
		
		
		private int nNowIndex 		= 0;
		private int nNowEndIndex	= 0;
		public bool _bStart;
		
		
		
		UI2DSprite _Texture;
		
		void Awake()
		{
			_Texture = GetComponent<UI2DSprite>();
			// An nCycleEndIndex of -1 means play to the end of AniTexture.
			nNowEndIndex = nCycleEndIndex;
			if (nCycleEndIndex == -1)
			{
				nNowEndIndex = AniTexture.Length;
			}
		}
		// Use this for initialization
		void Start () 
		{
			nNowIndex = nStartIndex;
		}
		
		// Update is called once per frame
		void Update () 
		{
			m_iTick ++;
			if (_bStart)
			{
				
				if (m_iTick >= 2)
				{
					m_iTick = 0;
					// The index is increased before drawing, so the start frame itself is shown
					// only by ReSet.
					nNowIndex ++;
					
					if (nNowIndex < nNowEndIndex)
					{
						_Texture.sprite2D = AniTexture [nNowIndex];
					}
					else if (bEndStop)
					{
						// With bEndStop, reaching a shorter end index extends it to the full array
						// and playback continues. With 10 frames and nCycleEndIndex 6, frames 1 to
						// 5 play, then frames 6 to 9, and at index 10 playback stops holding frame
						// 9.
						if (nNowEndIndex != AniTexture.Length)
						{
							nNowEndIndex = AniTexture.Length;	
							if (nNowIndex < nNowEndIndex)
							{
								_Texture.sprite2D = AniTexture [nNowIndex];
							}
						}
						else
						{
							_bStart = false;
							nNowIndex = AniTexture.Length - 1;
						}
					}
					else
					{
						if (nCycleStartIndex == -1)
						{
							nNowIndex = nStartIndex;
						}
						else
						{
							nNowIndex = nCycleStartIndex;
						}
						_Texture.sprite2D = AniTexture [nNowIndex];
					}
				}
			}
			
		}
		
		
		void LateUpdate()
		{
			if (bPlay)
			{
				bPlay = false;
				nNowEndIndex = nCycleEndIndex;
				if (nCycleEndIndex == -1)
				{
					nNowEndIndex = AniTexture.Length;
				}
				
				_bStart = true;
				m_iTick = 0;	
			}
		}
		
		
		public void ReSet()
		{
			nNowIndex = nStartIndex;
			
			nNowEndIndex = nCycleEndIndex;
			if (nCycleEndIndex == -1)
			{
				nNowEndIndex = AniTexture.Length;
			}
			
			_Texture.sprite2D = AniTexture [nNowIndex];
		}
		
		
		public bool IsEnd()
		{
			// A looping animation (bEndStop false) always counts as ended. A stopping one counts
			// as ended only once it has stopped and no new play is pending.
			if (bEndStop && !_bStart && !bPlay)
				return true;
			
			if (!bEndStop)
				return true;
			
			return false;
		}
		
		public int getCurrentIdx() {
			return nNowIndex;
		}

	}
}
