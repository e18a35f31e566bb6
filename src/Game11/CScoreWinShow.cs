/*
 * Displays a win banner followed by a number built from digit sprites that counts up to a final
 * score. setAddScore adds to the total, setRunScore sets it, and setScore shows it instantly. Tick
 * is called from outside and runs both the count and the fade that Close starts. Digit sprites are
 * created on demand and reused, and the banner and digits are re-aligned after each redraw.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game11
{
	public class CScoreWinShow : DrawBase
	{
		public delegate void FUNDEF_ScoreCount(int count);
		public event FUNDEF_ScoreCount m_FUNScoreCount;

		public enum EAlignment
		{
			Align_Lift,
			Align_Center,
			Align_Right,
		};

		private EAlignment m_eAlignType = EAlignment.Align_Center;

		private DrawBase m_winTip;
		private DrawBase m_numGroup;
		
		private List<DrawBase> m_listNum = new List<DrawBase> ();
		private int m_iCurrentShitPos;
		private int m_iDistance = 0;

		private int m_iTempScore = 0;
		private float m_fTempScore = 0;

		//游標終點的總數字
		private int m_iFinalScore = 0;

		private float fVelocity = 0;

		private bool m_bRun = false;
		private bool m_bFadOut = false;
		private int iSound = 0;

		public void init ()
		{
			m_winTip = Game.m_Res.createDraw<DrawBase>("winTip", Game.m_Res.m_atlas_01, "bingo_win", 0, 0, gameObject, 22);
			m_numGroup = Game.m_Res.createDraw<DrawBase>("NumGroup", null, "", 0, 0, gameObject, 23);
			m_numGroup.y = 10;
			displayerAllNum();
			alpha = 0.01f;
		}

		/// <summary>
		/// m_fTempScore is the amount still to count. It eases to zero over about 0.2 seconds, and
		/// the shown value is the final score minus that remainder. The run sound plays on every
		/// third tick, starting with the first. Fade-out lowers alpha by 0.05 per tick, then reset
		/// clears the score.
		/// </summary>
		public void Tick()
		{
			if (m_bFadOut) {
				if (alpha > 0.01f) {
					alpha -= 0.05f;
				} else {
					reset ();
				}
			}

			if (!m_bRun)
				return;

			m_fTempScore = Mathf.SmoothDamp (m_fTempScore, 0, ref fVelocity, 0.2f);
			m_iTempScore = Mathf.FloorToInt (m_fTempScore);
			setNumber (m_iFinalScore - m_iTempScore);


			if (iSound == 0) {
				Game.m_Res.playSound (Game11Res.ESOUNDTYPE.RUN_SCORE);
			}
			iSound++;
			iSound %= 3;


			if (m_iTempScore <= 0) {
				iSound = 0;
				setNumber (m_iFinalScore - m_iTempScore);
				m_bRun = false;
			}
		}

		/// <summary>
		/// Only grows the pool; surplus sprites are hidden rather than removed.
		/// </summary>
		private void setWorldCount(int iCount)
		{
			if (iCount <= m_listNum.Count)
				return;

			int iAddCount = iCount - m_listNum.Count;
			for (int i = 0; i < iAddCount; ++i) {
				DrawBase numDraw = Game.m_Res.createDraw<DrawBase>("Num", Game.m_Res.m_atlas_01, "n0", 0, 0, m_numGroup.gameObject, m_numGroup.depth);
				numDraw.visible = false;
				m_listNum.Add( numDraw );
			}
		}

		private void displayerAllNum()
		{
			for (int i = 0; i < m_listNum.Count; ++i) {
				m_listNum [i].visible = false;
			}
		}

		/// <summary>
		/// Formats with invariant "N0" grouping, so 1234567 becomes "1,234,567" and needs nine
		/// sprites, with commas drawn as "dot" at y 40. Glyphs are placed left to right starting at
		/// the banner's width. Each one advances by its own width plus m_iDistance. The banner and
		/// number group are then shifted left by the full width for right alignment, by half for
		/// center, or not at all.
		/// </summary>
		private void setNumber( int iNum )
		{
			string sTemp = iNum.ToString ("N0", System.Globalization.CultureInfo.InvariantCulture);

			if (sTemp.Length > m_listNum.Count)
				setWorldCount (sTemp.Length);


			char[] aryChar = sTemp.ToCharArray ();

			displayerAllNum ();
			m_iCurrentShitPos = m_winTip.width;

			for (int i = 0; i < aryChar.Length; i++) {
				if (aryChar [i].ToString () == ",") {
					m_listNum [i].spriteName = "dot";
					m_listNum [i].y = 40;
				} else {
					m_listNum [i].spriteName = "n"+aryChar [i].ToString ();				
					m_listNum [i].y = 0;
				}

				m_listNum [i].MakePixelPerfect ();
				m_listNum [i].x = m_iCurrentShitPos;
				m_listNum [i].visible = true;

				m_iCurrentShitPos += m_listNum [i].width + m_iDistance;
			}

			if (m_eAlignType == EAlignment.Align_Right) {
				// 避免被切圖	
				m_winTip.x = -m_iCurrentShitPos;
				m_numGroup.x = -m_iCurrentShitPos;
			} else if (m_eAlignType == EAlignment.Align_Center) {
				m_winTip.x = -m_iCurrentShitPos/2;
				m_numGroup.x = -m_iCurrentShitPos/2;
			} else {
				m_winTip.x = 0;
				m_numGroup.x = 0;
			}
				
		}

		public int getScore()
		{
			return m_iFinalScore;
		}

		/// <summary>
		/// Example: total 300 plus 200 gives a final score of 500 and a remainder of 200, so the
		/// display counts from 300 to 500. The event reports the digit count of the new total
		/// without separators, for example 3 for 500.
		/// </summary>
		public void setAddScore (int iAdd)
		{
			alpha = 1;
			m_bFadOut = false;
			int iOldScore = m_iFinalScore;
			m_iFinalScore += iAdd;

			m_fTempScore = m_iFinalScore - iOldScore;
			m_iTempScore = m_iFinalScore - iOldScore;
			fVelocity = 0;
			m_bRun = true;





			if (m_FUNScoreCount != null) {
				m_FUNScoreCount (m_iFinalScore.ToString ().Length);
			}
		}

		/// <summary>
		/// The remainder equals the score, so the display counts from 0 up to iScore.
		/// </summary>
		public void setRunScore (int iScore)
		{
			alpha = 1;
			m_bFadOut = false;			

			m_iFinalScore = iScore;
			m_fTempScore = iScore;
			m_iTempScore = iScore;
			fVelocity = 0;
			m_bRun = true;
		}


		/// <summary>
		/// Shows the score immediately, but still subtracts any remainder left from an unfinished
		/// run.
		/// </summary>
		public void setScore (int iScore)
		{
			alpha = 1;
			m_bFadOut = false;

			m_iFinalScore = iScore;
			setNumber (m_iFinalScore - m_iTempScore);
		}

		public void setAlignment (EAlignment eAlignType)
		{
			m_eAlignType = eAlignType;		

		}

		public void Close ()
		{
			m_bFadOut = true;
		}

		public void setDistance (int iTextDistance)
		{
			m_iDistance = iTextDistance;
		}

		/// <summary>
		/// Leaves the digit sprites as they are; an alpha of 0.01 keeps the widget almost
		/// invisible.
		/// </summary>
		public void reset ()
		{
			alpha = 0.01f;

			m_iFinalScore = 0;

			m_bRun = false;
		}
	}
}
