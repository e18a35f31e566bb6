/*
 * Animates a lever pull through the fixed sprite sequence pull_1, pull_2, pull_3, pull_2, pull_1
 * and starts a game round through GameMain. PullLever treats a null object as an automatic pull. A
 * pull is ignored while the total bet is zero. While the lever is still moving, only an automatic
 * pull starts another round. Update advances one sprite every m_TickFrame frames.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Game67{
	public class LeverAnim : MonoBehaviour
	{
		#region Property
		public UISprite m_Lever;
		public int m_TickFrame; //多久換一張圖


		private string[] m_arySprteName = { "pull_1", "pull_2", "pull_3", "pull_2", "pull_1" };
		private bool m_isPlaying;

		private int m_AnimIndex; //目前播的編號
		private int m_Tick;

		#endregion



		#region Unity function
		private void PlayAnim(bool _isAuto){
			if(GameMain.GetInstance.m_GameControl.totalBetValue == 0)
				return;
			
			if(m_isPlaying){
				if(_isAuto)
					GameMain.GetInstance.onClickPlayGame();

				return;
			}

			//開始
			GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.eSoundName.Click);//拉霸音效

			m_AnimIndex = 0;
			m_isPlaying = true;
			m_Lever.spriteName = m_arySprteName[m_AnimIndex];

			//開始玩遊戲
			GameMain.GetInstance.onClickPlayGame();
		}
		private void Update(){
			if(!m_isPlaying)
				return;
			
			m_Tick++;
			if(m_Tick >= m_TickFrame){
				m_Tick = 0;

				m_AnimIndex++;
				// After the fifth sprite, the animation stops with the lever resting on pull_1.
				if(m_AnimIndex < m_arySprteName.Length)
					m_Lever.spriteName = m_arySprteName[m_AnimIndex];
				else
					m_isPlaying = false;
			}
		}
		#endregion



		#region Public function
		public void PullLever(GameObject _obj){
			if(_obj == null){ 
				PlayAnim(true);
			}else{
				PlayAnim(false);
			}
		}
		/// <summary>
		/// Skips the bet check and starts a round only when GameMain is not already playing, then
		/// animates only if the lever is idle.
		/// </summary>
		public void ForTestStart(){
			if(!GameMain.GetInstance.isPlaying){
				GameMain.GetInstance.onClickPlayGame();
			}

			if(m_isPlaying)
				return;

			GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.eSoundName.Click);

			//開始
			m_AnimIndex = 0;
			m_isPlaying = true;
			m_Lever.spriteName = m_arySprteName[m_AnimIndex];
		}
		#endregion
	}
}
