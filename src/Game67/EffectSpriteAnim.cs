/*
 * Plays a frame-by-frame sprite animation by setting the UISprite name to m_SpriteName followed by
 * a two-digit index, advancing one frame every m_TickFrame Update calls. It runs from 00 to
 * m_MaxIndex, then loops back to m_LoopStartIndex or stops. Enabling the object starts it when
 * auto-start is set, and disabling it stops it.
 */
using UnityEngine;


namespace Game67{
	public class EffectSpriteAnim : MonoBehaviour
	{
		#region Property
		public UISprite m_Sprite;
		public string m_SpriteName = string.Empty;
		public bool m_isLoop;
		public bool m_isAutoStart;
		public bool m_isAutoClose;
		private bool m_isPlaying;
		public int m_TickFrame; //多久換一張圖
		public int m_MaxIndex; //最大張數
		public int m_LoopStartIndex; //迴圈從第幾張開始    0為從頭開始播

		private int m_AnimIndex; //目前播的編號
		private int m_Tick;

		#endregion



		#region Unity function
		private void Update(){
			if(!m_isPlaying)
				return;
			
			m_Tick++;
			if(m_Tick >= m_TickFrame){
				m_Tick = 0;

				m_AnimIndex++;
				// With m_MaxIndex 5, frames 00 to 05 are shown; index 6 takes the loop-or-stop
				// branch.
				if(m_AnimIndex < m_MaxIndex+1){
					m_Sprite.spriteName = m_SpriteName + m_AnimIndex.ToString("00");
				}else{
					if(m_isLoop){
						m_AnimIndex = m_LoopStartIndex;
						m_Sprite.spriteName = m_SpriteName + m_AnimIndex.ToString("00");
					}else{
						m_isPlaying = false;

						//動畫結束
						if(m_isAutoClose){
						}
					}
				}
			}
		}
		#endregion



		#region Public function
		 
		public void StartAnim(bool _MakePixelPerfect = true){
			// m_Tick is not cleared here, so the first frame change can come sooner than
			// m_TickFrame after a restart.
			m_AnimIndex = 0;
			m_isPlaying = true;
			m_Sprite.spriteName = m_SpriteName + m_AnimIndex.ToString("00");
			if(_MakePixelPerfect)
				m_Sprite.MakePixelPerfect();
		}
		public void StopAnim(){
			m_isPlaying = false;
		}
		#endregion



		#region local function 

		private void OnEnable(){
			if(m_isAutoStart)
				StartAnim();
		}
		private void OnDisable(){
			StopAnim();
		}
		#endregion
	}
}
