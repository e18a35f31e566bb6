/*
 * One result row: a two-digit round label, a result label and four sprites set to red or white.
 * setUI maps result codes 0 to 5 to a sprite pattern plus a text and colour read from the game's
 * ResultList, so it needs GameRoot.instance to be available.
 */
using UnityEngine;

namespace Game64{
	public class ResultUnit : MonoBehaviour {
		
		public UILabel m_txtRound;
		public UILabel m_txtResult;
		
		public UISprite[] m_sprSi = new UISprite[4];//sprite left to right, 0 1 2 3
		
		public void setRound(int round){
			m_txtRound.text = round.ToString("D2");
		}
		
		/// <summary>
		/// A round of 0 or less keeps the current round text, and 7 shows as "07". Code 0 is two
		/// red and two white, 1 four red, 2 four white, 3 three red and one white, 4 three white
		/// and one red; 0 to 2 use the m_sEvenNum text and colour, 3 and 4 use m_sOddNum. Code 5
		/// clears the sprites and shows the no-result text. A negative code only clears the text,
		/// and codes above 5 change nothing.
		/// </summary>
		public void setUI(int round,int result){
			if(round > 0)
				m_txtRound.text = round.ToString ("D2");
			if(result < 0)
				m_txtResult.text = string.Empty;
			if(result == 5){
				m_sprSi[0].spriteName = GetSpriteName(-1);
				m_sprSi[1].spriteName = GetSpriteName(-1);
				m_sprSi[2].spriteName = GetSpriteName(-1);
				m_sprSi[3].spriteName = GetSpriteName(-1);
				m_txtResult.text = GameRoot.instance.m_GameMain.m_ResultList.m_sNoResult;
				m_txtResult.color = GameRoot.instance.m_GameMain.m_ResultList.m_colorNoResult;
			}else if(result == 4){
				m_sprSi[0].spriteName = GetSpriteName(1);
				m_sprSi[1].spriteName = GetSpriteName(1);
				m_sprSi[2].spriteName = GetSpriteName(1);
				m_sprSi[3].spriteName = GetSpriteName(0);
				m_txtResult.text = GameRoot.instance.m_GameMain.m_ResultList.m_sOddNum;
				m_txtResult.color = GameRoot.instance.m_GameMain.m_ResultList.m_colorOddNum;
			}else if(result == 3){
				m_sprSi[0].spriteName = GetSpriteName(0);
				m_sprSi[1].spriteName = GetSpriteName(0);
				m_sprSi[2].spriteName = GetSpriteName(0);
				m_sprSi[3].spriteName = GetSpriteName(1);
				m_txtResult.text = GameRoot.instance.m_GameMain.m_ResultList.m_sOddNum;
				m_txtResult.color = GameRoot.instance.m_GameMain.m_ResultList.m_colorOddNum;
			}else if(result == 2){
				m_sprSi[0].spriteName = GetSpriteName(1);
				m_sprSi[1].spriteName = GetSpriteName(1);
				m_sprSi[2].spriteName = GetSpriteName(1);
				m_sprSi[3].spriteName = GetSpriteName(1);
				m_txtResult.text = GameRoot.instance.m_GameMain.m_ResultList.m_sEvenNum;
				m_txtResult.color = GameRoot.instance.m_GameMain.m_ResultList.m_colorEvenNum;
			}else if(result == 1){
				m_sprSi[0].spriteName = GetSpriteName(0);
				m_sprSi[1].spriteName = GetSpriteName(0);
				m_sprSi[2].spriteName = GetSpriteName(0);
				m_sprSi[3].spriteName = GetSpriteName(0);
				m_txtResult.text = GameRoot.instance.m_GameMain.m_ResultList.m_sEvenNum;
				m_txtResult.color = GameRoot.instance.m_GameMain.m_ResultList.m_colorEvenNum;
			}else if(result == 0){
				m_sprSi[0].spriteName = GetSpriteName(0); 
				m_sprSi[1].spriteName = GetSpriteName(0);
				m_sprSi[2].spriteName = GetSpriteName(1);
				m_sprSi[3].spriteName = GetSpriteName(1);
				m_txtResult.text = GameRoot.instance.m_GameMain.m_ResultList.m_sEvenNum;
				m_txtResult.color = GameRoot.instance.m_GameMain.m_ResultList.m_colorEvenNum;
			}
		}
		/// <summary>
		/// 0 gives the red sprite name, 1 the white one, and any other value an empty name.
		/// </summary>
		private string GetSpriteName(int type){
			if(type == 0){
				return "Buttons_Red";
			}else if(type == 1){
				return "Buttons_White";
			}
			return string.Empty;
		}
	}
}
