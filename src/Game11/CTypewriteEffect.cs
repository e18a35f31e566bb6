/*
 * Renders a short text as a row of sprites, one per known character, with an optional typewriter
 * reveal. init creates a fixed pool of glyph sprites plus a cursor sprite. setText returns every
 * glyph to the pool, maps each character to a sprite name and lays the row out by the current
 * alignment. With the effect on, the glyphs start hidden. tick is called from outside; it blinks
 * the cursor and, after each full blink cycle, reveals the next glyph and moves the cursor past
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game11
{
	public class CTypewriteEffect : UIWidget
	{
		public enum Align
		{
			Left,
			Center,
			Right,
		}

		Align m_align = Align.Center;
		int m_iShineTimes = 2;
		int m_iWaitCount = 2;

		const int WAIT_COUNT = 2;
		const int SHINE_TIMES = 2;
		List<DrawBase> m_arySpr;
		DrawBase m_lable;
		int m_iLen;
		List<DrawBase> m_aryReadyDraw = new List<DrawBase> ();
		List<DrawBase> m_aryWord = new List<DrawBase> ();

		float m_fShitPos = 0f;
		int m_iCurrentNum = 0;

		bool m_bTypewriteEffect = false;

		/// <summary>
		/// Unmapped characters return null, and setWord skips them. Digits use "ball_n" sprites
		/// when bUseBallNum is set and "word_num" sprites otherwise.
		/// </summary>
		private string getWordSpriteName (string str , bool bUseBallNum = false)
		{
			string result = null;
			switch (str)
			{
			case "押":
				result = "word1";
				break;
			case "注":
				result = "word2";
				break;
			case "倒":
				result = "word3";
				break;
			case "數":
				result = "word4";
				break;
			case "秒":
				result = "word5";
				break;
			case "開":
				result = "word6";
				break;
			case "出":
				result = "word7";
				break;
			case "第":
				result = "word8";
				break;
			case "球":
				result = "word9";
				break;
			case "號":
				result = "word10";
				break;
			case "入":
				result = "word11";
				break;
			case "洞":
				result = "word12";
				break;
			case "加":
				result = "word13";
				break;
			case "洗":
				result = "word14";
				break;
			case "袋":
				result = "word15";
				break;
			case "旋":
				result = "word16";
				break;
			case "轉":
				result = "word17";
				break;
			case "W":
				result = "word18";
				break;
			case "I":
				result = "word19";
				break;
			case "N":
				result = "word20";
				break;
			case "下":
				result = "word21";
				break;
			case "前":
				result = "word22";
				break;
			case "資":
				result = "word23";
				break;
			case "訊":
				result = "word24";
				break;
			case "讀":
				result = "word25";
				break;
			case "取":
				result = "word26";
				break;
			case "中":
				result = "word27";
				break;
			case ".":
				result = "word28";
				break;
			case "0":
			case "1":
			case "2":
			case "3":
			case "4":
			case "5":
			case "6":
			case "7":
			case "8":
			case "9":
				if (bUseBallNum)
					result = "ball_n" + str;
				else
					result = "word_num" + str;
				break;
			}
			return result;
		}

		/// <summary>
		/// iImgLen caps how many glyphs one text can show, and characters beyond the pool are
		/// dropped.
		/// </summary>
		public void init (int iImgLen)
		{
			m_iLen = iImgLen;
			m_arySpr = new List<DrawBase> ();
			for (int i = 0; i < m_iLen; i++) {
				DrawBase spr = Game.m_Res.createDraw<DrawBase>("spr", Game.m_Res.m_atlas_01, "word" + (i + 1), 0, 0, gameObject, depth + 1);
				spr.visible = false;
				m_arySpr.Add (spr);
			}

			m_lable = Game.m_Res.createDraw<DrawBase>("spr", Game.m_Res.m_atlas_01, "word0", 0, 0, gameObject, depth + 2);
			m_lable.visible = false;
		}

		public void setText (string s, bool bEffect = false)
		{
			m_bTypewriteEffect = bEffect;
			m_lable.visible = m_bTypewriteEffect;
			ClearWord ();
			setWord (s);
			wordSort();
		}

		void ClearWord()
		{
			m_aryWord.Clear ();
			m_aryReadyDraw.Clear ();
			for(int i=0 ; i<m_arySpr.Count ; ++i)
			{
				m_arySpr [i].visible = false;
				m_aryReadyDraw.Add (m_arySpr [i]);
			}
		}

		void setWord( string s )
		{
			bool useBallNum = false;
		
			// Texts that start with "開出" or "第" draw their digits with the ball-number sprites.
			if( s.StartsWith("開出") || s.StartsWith("第"))
				useBallNum = true;
			
			ClearWord ();
			for( int i=0 ; i < s.Length ; ++i )
			{
				string spritW = getWordSpriteName(s.Substring(i,1) , useBallNum);
				if( spritW == null )
					continue;
                // Each glyph takes the first free pooled sprite and is resized to it, so layout
                // can read its width.
                if (m_aryReadyDraw.Count > 0)
                {
                    m_aryReadyDraw[0].spriteName = spritW;
                    m_aryReadyDraw[0].MakePixelPerfect();
                    m_aryWord.Add(m_aryReadyDraw[0]);
                    m_aryReadyDraw.RemoveAt(0);
                }
			}
			wordSort();
		}

		/// <summary>
		/// Sums the glyph widths, then places each glyph at a running offset. Example: widths 20,
		/// 30 and 10 centered give a total of 60 and x values of -30, -10 and 20. Digits sit at y
		/// 1, "word28" at y 15 and the rest at y 0. Glyphs stay hidden while the typewriter effect
		/// is on, and the cursor starts at the first glyph's x.
		/// </summary>
		private void wordSort()
		{
			m_iCurrentNum = 0;
			m_fShitPos = 0;

			if (m_aryWord.Count <= 0)
				return;
				

			int iTotalWidth = 0;
			for (int i = 0; i < m_aryWord.Count; ++i) {
				iTotalWidth += m_aryWord [i].width;
			}

			for (int i = 0; i < m_aryWord.Count; ++i) {
				switch( m_align )
				{
				case Align.Left:
					m_aryWord [i].x = m_fShitPos;
					break;
				case Align.Center:
					m_aryWord [i].x = -iTotalWidth /2 + m_fShitPos;
					break;
				case Align.Right:
					// Right alignment places glyphs in order so the last one ends at the origin.
					m_aryWord [i].x = -iTotalWidth + m_fShitPos;
					break;
				}
				m_aryWord [i].visible = !m_bTypewriteEffect;
				if (m_aryWord [i].spriteName.StartsWith ("word_num") || m_aryWord [i].spriteName.StartsWith ("ball_n"))
					m_aryWord [i].y = 1;
				else if(m_aryWord [i].spriteName.StartsWith ("word28"))
                    m_aryWord[i].y = 15;
				else
					m_aryWord [i].y = 0;
				
				m_fShitPos += m_aryWord [i].width;
			}

			m_lable.x = m_aryWord [0].x;
			m_fShitPos = 0;
		}

		/// <summary>
		/// The cursor toggles every second tick, and a glyph is revealed each second time the
		/// cursor hides. A new glyph therefore appears every 8 ticks once the effect is running.
		/// setText does not reset these counters, so the timing of the first glyph depends on where
		/// they stood.
		/// </summary>
		public void tick( )
		{
			if (!m_bTypewriteEffect)
				return;

			m_iWaitCount--;

			if (m_iWaitCount <= 0)
			{
				m_iWaitCount = WAIT_COUNT;
				m_lable.visible = !m_lable.visible;

				if( !m_lable.visible )
				{
					--m_iShineTimes;

					if(m_iShineTimes <= 0)
					{
						m_iShineTimes = SHINE_TIMES;
						nextShow ();
					}
				}
			}
		}

		/// <summary>
		/// Reveals the glyph at m_iCurrentNum and places the cursor at its right edge. After the
		/// last glyph the effect stops, and the cursor stays hidden because nextShow runs only
		/// while the cursor is off.
		/// </summary>
		private void nextShow ()
		{
			if (m_iCurrentNum >= m_aryWord.Count) {
				m_bTypewriteEffect = false;
				return;
			}

			m_aryWord [m_iCurrentNum].visible = true;
			m_fShitPos += m_aryWord [m_iCurrentNum].width;

			m_lable.x = m_aryWord [m_iCurrentNum].x + m_aryWord [m_iCurrentNum].width;

			m_iCurrentNum++;
			if (m_iCurrentNum >= m_aryWord.Count) {				
				m_bTypewriteEffect = false;
			}
		}

		/// <summary>
		/// Takes effect at the next setText, since layout happens there.
		/// </summary>
		public void setPivot (CTypewriteEffect.Align align)
		{
			m_align = align;
		}

	}
}
