/*
 * Counts a win score up on screen. ShowScoreAnim sets the target and zero scale, then Update steps
 * a small state machine from RunScore_SlotGame to RunScoreDelay to Idle. While running, the digits
 * scale and fade in over ten frames as a SmoothDamp value approaches the total and is drawn as
 * centred digit sprites. With the RG flag set, GameControl.scoreValue also rises live from the
 * value recorded at the start. Near the total, the value snaps to it, waits 50 frames, hides,
 * stops the win music, ends the icon win and reports the total through m_ScoreMgrEnd.
 */
using UnityEngine;

namespace Game67{
	public class ScoreMgr : MonoBehaviour
	{
		#region Property
		//回調 Delegate
		public delegate void m_delegate(int _ScoreNum);
		public m_delegate m_ScoreMgrEnd;

		public enum enumScoreAnim{
			Idle = 0,
			RunScore_SlotGame,
			RunScoreDelay
		}
		public enumScoreAnim m_eScoreAnim;
		public Transform m_tranScore;
		public UIWidget m_widgetScore;
		public UISprite[] m_ScoreNum;
		public string m_ScoreSprName = string.Empty;
		public int m_ScoreWidth;

        private int m_TotalScore;
        private bool m_haveRGandLessThan49;
		/// <summary>
		/// The value 0 means no fade.
		/// </summary>
		private int m_ScoreAnimFadeType; //0:display 1:fade in 2:fade out
		private int m_RecordSocre; //從slot拿走原本的金額
		private string m_strScore = string.Empty;
        private float m_tempScore;
        private float fVelocity;
        private int m_Tick;
		private int m_TickAnim;
		/// <summary>
		/// This is the SmoothDamp smooth time in seconds, so counting speed follows frame time
		/// rather than frame count.
		/// </summary>
		private float m_RunSpeed = 0.2f;
		private Vector3 SetPos = new Vector3(0,0,0);
		private Vector3 SetScale = new Vector3(0,0,0);
		private int index_x;
		#endregion



		#region Unity function
		private void Update(){
			//ScoreAnim狀態
			switch(m_eScoreAnim){
				case enumScoreAnim.RunScore_SlotGame:{
					RunScore_SlotGame();
				}break;
				case enumScoreAnim.RunScoreDelay:{
					RunScoreDelay();
				}break;
			}
		}
		#endregion



		#region Public function
		//播分數動畫
		public void ShowScoreAnim(int _scoreNum, bool _haveRG){
			//ICON WIN動畫
			GameMain.GetInstance.m_SlotMgr.ShowIconWin(true);

			//回傳設定，分數動畫
			m_TotalScore = _scoreNum;
			m_haveRGandLessThan49 = _haveRG;
			fVelocity = 0;
			// The score is truncated to int; RG-mode progress is added to this base.
			m_RecordSocre = (int)GameMain.GetInstance.m_GameControl.scoreValue;
			m_tempScore = 0;
			SetScale.x = 0.0f;
			SetScale.y = 0.0f;
			SetScale.z = 0.0f;
			m_tranScore.localScale = SetScale;
            m_eScoreAnim = enumScoreAnim.RunScore_SlotGame;

			if(m_haveRGandLessThan49){
				//疊加音樂BIGWIN
				GameMain.GetInstance.m_SoundMgr.PlayMusic(SoundMgr.eMusicName.BigWinRG,SoundMgr.eMusicNum.BigWin,false);
			}else{
				//疊加音樂WIN
				GameMain.GetInstance.m_SoundMgr.PlayMusic(SoundMgr.eMusicName.WildWinLoop,SoundMgr.eMusicNum.WildWinLoop, false);
			}

			m_Tick = 0;
			m_ScoreAnimFadeType = 1;
			// Digits start hidden; m_ScoreAnimFadeType 1 makes the fade-in branch scale and fade
			// them in from this call.
			m_widgetScore.alpha = 0;
			m_TickAnim = 0;
		}

		//顯示分數
		private void SetScoreNum(int _ScoreNum){
			//Align center
			m_strScore = _ScoreNum.ToString();
			int _Adjust = GetScoreAdjust(m_strScore.Length);
			for(index_x = 0;index_x < m_strScore.Length; index_x++){	
				// With width W and 3 digits, GetScoreCount is 1 and the adjust is 0, so x = -W, 0,
				// W. With 4 digits, the adjust is W/2, so x = -1.5W, -0.5W, 0.5W, 1.5W.
				SetPos.x = GetScoreCount(m_strScore.Length)*-1*m_ScoreWidth-_Adjust+index_x*m_ScoreWidth;
				m_ScoreNum[index_x].transform.localPosition = SetPos;
				m_ScoreNum[index_x].spriteName = m_ScoreSprName+m_strScore[index_x];
				m_ScoreNum[index_x].alpha = 1;
			}
			// Unused digit sprites are hidden; m_ScoreNum needs at least as many entries as the
			// score has digits.
			for(index_x = m_strScore.Length;index_x < m_ScoreNum.Length; index_x++){
				m_ScoreNum[index_x].alpha = 0;
			}
		}
		private void RunScore_SlotGame(){	
			//分數動畫
			if(m_ScoreAnimFadeType == 1){
				m_TickAnim++;
				// Frames 1 to 9 each add 0.1, reaching 0.9, and frame 10 snaps to 1 and ends the
				// fade.
				if(m_TickAnim < 10){
					SetScale.x += 0.1f;
					SetScale.y += 0.1f;
					SetScale.z += 0.1f;
					m_tranScore.localScale = SetScale;
					m_widgetScore.alpha += 0.1f;
				}else{
					SetScale.x = 1f;
					SetScale.y = 1f;
					SetScale.z = 1f;
					m_tranScore.localScale = SetScale;
					m_widgetScore.alpha = 1;
					m_TickAnim = 0;
					m_ScoreAnimFadeType = 0;
				}
			}			

			//分數跑
			m_tempScore = Mathf.SmoothDamp(m_tempScore,m_TotalScore,ref fVelocity,m_RunSpeed);
			SetScoreNum((int)m_tempScore);
			if(m_haveRGandLessThan49){
				GameMain.GetInstance.m_GameControl.scoreValue = m_RecordSocre + (int)m_tempScore;
			}

			//金額到區間要停下，因為尾數不停另外跑
			if((m_TotalScore - (int)m_tempScore) <= GetScoreArea(m_TotalScore)){
				//讓金額做最後的歸位
				SetScoreNum(m_TotalScore);
				// Reached once the gap is within GetScoreArea's band. For example, a total of 1500
				// uses a band of 30 and snaps when the counter reaches 1470; a total of 5 snaps at
				// 4.
				if(m_haveRGandLessThan49){
					GameMain.GetInstance.m_GameControl.scoreValue = m_RecordSocre + m_TotalScore;
					GameMain.GetInstance.m_SoundMgr.StopMusic(SoundMgr.eMusicNum.BigWin, false);
					GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.eSoundName.RGBigWin_Scoring_End);//BIGWIN SCORING結束音效
				}

				//換狀態
				m_Tick = 0;
				m_eScoreAnim = enumScoreAnim.RunScoreDelay;

				//是否要壓background動畫
				GameMain.GetInstance.CheckWinShowBGMState(true);
			}
		}
		//分數停了狀態
		private void RunScoreDelay() {
			//分數動畫
			if(m_ScoreAnimFadeType == 2){
				// Mirrors the fade-in but shrinks and fades out; it runs only while the fade type
				// is 2.
				m_TickAnim++;
				if(m_TickAnim < 10){
					SetScale.x -= 0.1f;
					SetScale.y -= 0.1f;
					SetScale.z -= 0.1f;
					m_tranScore.localScale = SetScale;
					m_widgetScore.alpha -= 0.1f;
				}else{
					SetScale.x = 0f;
					SetScale.y = 0f;
					SetScale.z = 0f;
					m_tranScore.localScale = SetScale;
					m_widgetScore.alpha = 0;
					m_TickAnim = 0;
					m_ScoreAnimFadeType = 0;
				}
			}

			m_Tick++;
			// At frame 40 the digits return to full alpha and any fade stops; ten frames later the
			// score closes.
			if(m_Tick == 40){
				//分數WIN-fade回來
				m_ScoreAnimFadeType = 0;
				m_widgetScore.alpha = 1;
				m_TickAnim = 0;
			}else if(m_Tick == 50){
				//結束
				m_Tick = 0;
				// Idle makes Update do nothing until the next ShowScoreAnim.
				m_eScoreAnim = enumScoreAnim.Idle;

				ResetScoreAnim();
				GameMain.GetInstance.m_SoundMgr.StopMusic(SoundMgr.eMusicNum.WildWinLoop, true);//中斷Win音樂

				//ICON WIN結束
				GameMain.GetInstance.m_SlotMgr.ShowIconWin(false);

				//CallBack
				if(m_ScoreMgrEnd != null)
					m_ScoreMgrEnd(m_TotalScore);
			}
		}
		#endregion



		#region local function
		//SCore動畫重設
		public void ResetScoreAnim(){
			// Only counters and alpha are cleared; scale and state are left as they are.
			m_Tick = 0;
			m_TickAnim = 0;
			m_widgetScore.alpha = 0;
			for(index_x = 0;index_x < m_ScoreNum.Length; index_x++){
				m_ScoreNum[index_x].alpha = 0;
			}
		}

		//回傳分數修正
		private int GetScoreCount(int _ScoreLength){
			// Gives how many digit widths start left of centre: 1 for 3 or 4 digits, and 2 for 5
			// or 6.
			if(_ScoreLength%2 == 0)//偶數0補5
				return _ScoreLength/2 -1;
			else //奇數1補6
				return _ScoreLength/2;
		}
		//回傳分數偏左補正
		private int GetScoreAdjust(int _ScoreLength){
			if(_ScoreLength%2 == 0)//偶數0補5
				return m_ScoreWidth/2;
			else //奇數1補6
				return 0;
		}
		//回傳分數區間
		private int GetScoreArea(int _ScoreNum){
			// The snap band grows with the total, from 1 below 10 up to 60 at 100000000 and above.
			if(_ScoreNum >= 100000000){
				return 60;
			}else if(_ScoreNum >= 100000){
				return 50;
			}else if(_ScoreNum >= 10000){
				return 40;
			}else if(_ScoreNum >= 1000){
				return 30;
			}else if(_ScoreNum >= 100){
				return 20;
			}else if(_ScoreNum >= 10){
				return 2;
			}else{
				return 1;
			}
		}
		#endregion
	}
}
