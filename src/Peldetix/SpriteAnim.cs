/*
 * Flips a UISprite through numbered frames, changing the name suffix every m_TickFrame frames from
 * the start index up to m_MaxIndex. It then loops back to m_LoopStartIndex or stops, hiding the
 * sprite if auto-close was set. m_SpriteAnimEnd fires when the callback frame is shown.
 */
using UnityEngine;

#pragma warning disable 0168
#pragma warning disable 0219

namespace Peldetix
{
	public class SpriteAnim: MonoBehaviour
	{
		public delegate void m_delegate();
		//目的 動畫結束的一個callback事件
		public m_delegate m_SpriteAnimEnd=null;
		
		public UISprite m_Sprite;
		public string m_SpriteName=string.Empty;
		/// <summary>
		/// -1 means unset: StartAnim then uses m_MaxIndex, and a value set earlier through
		/// SetCallBackIndex is kept.
		/// </summary>
		private int m_CallBackIndex=-1;//此幀會call back
		public float Alpha
		{
			set
			{
				m_Sprite.alpha=value;
			}
			get
			{
				return m_Sprite.alpha;
			}
		}
			
		bool m_isLoop=false;		
		public int m_TickFrame=0;
		public int m_MaxIndex=0;		
		public int m_LoopStartIndex=0;			
		private int m_AnimIndex=0;
		
		private bool m_isPlaying=false;
		private bool m_isAutoClose=false;
		
		private int m_Tcik=0;	
	
		void Update() 
		{
			if(!m_isPlaying)
			{
				return;
			}
						
			m_Tcik++;
			if(m_Tcik>=m_TickFrame)
			{				
				m_Tcik=0;
				
				m_AnimIndex++;	
				// With name "fx", max 3 and loop start 1, it shows fx00 to fx03, then fx01. The
				// wrap frame and the start frame never fire the callback.
				if(m_AnimIndex<(m_MaxIndex+1))
				{	
					// The two-digit format pads the index, so 5 becomes "05".
					m_Sprite.spriteName=m_SpriteName+m_AnimIndex.ToString("00");
					if(m_AnimIndex==m_CallBackIndex &&m_SpriteAnimEnd!=null)
						m_SpriteAnimEnd();						
				}
				else
				{	
					if(m_isLoop)
					{
						m_AnimIndex=m_LoopStartIndex;
						m_Sprite.spriteName=m_SpriteName+m_AnimIndex.ToString("00");						
					}
					else
					{
						m_isPlaying=false;
						if(m_isAutoClose)
						{
							m_Sprite.alpha=0.0f;
						}
					}									
				}			
			}
		}
		
		public void StartAnim(bool _isLoop=true,bool _MakePixelPerfect=true,bool _isAutoClose=false,int _StartIndex=0)
		{							
			m_AnimIndex=_StartIndex;
			m_isPlaying=true;			
			m_isLoop=_isLoop;
			m_isAutoClose=_isAutoClose;
			
			m_Sprite.spriteName=m_SpriteName+m_AnimIndex.ToString("00");
			if(_MakePixelPerfect)
				m_Sprite.MakePixelPerfect();
			
			if(m_CallBackIndex==-1)
			{
				m_CallBackIndex=m_MaxIndex;
			}
		}
		
		public void SetCallBackIndex(int _CallBackIndex)
		{
			m_CallBackIndex=_CallBackIndex;
		}
		
		public void StopAnim()
		{
			m_isPlaying=false;
		}
	}
}
