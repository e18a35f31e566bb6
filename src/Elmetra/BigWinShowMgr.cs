/*
 * Runs the big-win presentation: FadeIn shows the first big-win animator and the score frame and
 * hands m_Number a score animation whose end calls OnWinShowEnd. OnWinShowEnd starts a
 * frame-counted delay in Update that stops loop 0, reports the win once unless
 * m_game79Main.m_bTestServer is set, and then fades the coin sound, returns to Standby and invokes
 * the callback given to FadeIn. FadeOut fires exit triggers on whichever win animator is active
 * and on the score frame, while Reset hides them all at once.
 */
using UnityEngine;

namespace Elmetra {
	public class BigWinShowMgr : MonoBehaviour {

		public enum enumWinShowStep {
			Standby,
			WinShowEnd_Delay
		}

		private BigWinShowMgr.enumWinShowStep m_eWinShowStep;

		public Game79Main m_game79Main;
		public ScratchPage m_scratchPage;
		public SpriteNumber m_Number;
		public Animator[] m_bigWin;
		public Animator m_ScoreFrameAni;

		/// <summary>
		/// Callback given to FadeIn, held until the end-of-show delay finishes; it may be null.
		/// </summary>
		private SpriteNumber.m_delegate m_CallBackEvent;

		private int m_iTick;
		private int m_iWinRate;
		private bool m_bScreenshot;
		public void CheckWinShowBGM(float _Scoremulti){
			this.m_Number.ScoreMulti = _Scoremulti;
			this.m_Number.StartWinShowBGM ();
		}
		public void FadeIn(int winRate, int iDurationTick, int iScore, int iBet, SpriteNumber.m_delegate winShowEnd = null) {
			this.m_iWinRate = winRate;
			this.m_CallBackEvent = winShowEnd;
			this.m_bScreenshot = false;
			this.SetBigWinAni(true);
			this.m_bScreenshot = true;
			m_Number.ShowScoreAnim (false, iScore, iBet, new SpriteNumber.m_delegate(this.OnWinShowEnd));
		}

		public void OnWinShowEnd() {
			this.m_eWinShowStep = BigWinShowMgr.enumWinShowStep.WinShowEnd_Delay;
			this.m_iTick = 0;
		}

		public void FadeOut() {

			// An active super-win animation is closed; otherwise the big-win animation shown by
			// FadeIn is closed.
			if (this.m_bigWin[1].gameObject.activeSelf) {
				SetSuperWinAni(false);
			} else {
				SetBigWinAni(false);
			}
			this.CloseScoreFrameAni();
		}

		public void SetBigWinAni(bool isPlay) {
			if (isPlay) {
				this.m_bigWin[0].gameObject.SetActive( true );
				this.m_ScoreFrameAni.gameObject.SetActive( true );
			}
			else {
				this.m_bigWin[0].SetTrigger("tBigwinExit");
			}
		}

		public void SetSuperWinAni(bool isPlay) {
			if (isPlay) {
				this.m_bigWin[1].gameObject.SetActive( true );
			}
			else {
				this.m_bigWin[1].SetTrigger("tSuperwinExit");
				this.CloseScoreFrameAni();
			}
		}

		public void CloseScoreFrameAni() {
			SoundManager.GetInstance.PlayOnce(22);
			m_ScoreFrameAni.SetTrigger("tScoreFrameExit");
		}

		private void Update() {
			switch (m_eWinShowStep) {
                // Ticks count Update calls from OnWinShowEnd: tick 1 stops loop 0, tick 40 reports
                // the win, and tick 45 or later ends the show.
                case BigWinShowMgr.enumWinShowStep.WinShowEnd_Delay: {
                    this.m_iTick++;
                    if (this.m_iTick == 1) {
                        SoundManager.GetInstance.StopLoop(0);
                    }
                    else if (this.m_iTick == 40) {
                        // The flag limits the report to once per FadeIn.
                        if (this.m_bScreenshot) {
                            if (!this.m_game79Main.m_bTestServer) {
                                XMain.instance.lobby.basicInfo.bigWinScreenshot(XMain.instance.getCurrentGameIndex(), this.m_Number.value);
                            }
                            this.m_bScreenshot = false;
                        }
                    }
                    else if (this.m_iTick >= 45) {
                        this.m_iTick = 0;
                        this.FadeOutCoinSound();
                        this.m_eWinShowStep = BigWinShowMgr.enumWinShowStep.Standby;
                        // The step is already back to Standby when the callback runs.
                        if (this.m_CallBackEvent != null) {
                            this.m_CallBackEvent.Invoke();
                        }
                    }
                    break;
                }
            }
		}

		public void FadeOutCoinSound() {
			m_Number.FadeOutSound ();
		}

		public void StopCoinSound() {
			m_Number.StopCoinSound ();
		}

		/// <summary>
		/// Hides every win animator and the score frame at once, without the exit triggers FadeOut
		/// uses, and resets m_Number.
		/// </summary>
		public void Reset() {
			for (int index = 0; index < m_bigWin.Length; index++) {
				m_bigWin[index].gameObject.SetActive( false );
			}
			m_ScoreFrameAni.gameObject.SetActive( false );
			m_Number.Reset ();
		}
	}
}
