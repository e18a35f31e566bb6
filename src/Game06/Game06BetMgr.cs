/*
 * Manages the Game06 bet button: the total-bet label holds the bet, and its visibility and
 * ChangeState follow whether that value is above zero.
 */
using UnityEngine;
using Public;

namespace Game06
{
	public class Game06BetMgr : CBasicBet
	{
		public override long value
		{
			// Reads the label text, so the label must hold a valid integer or long.Parse throws.
			get{return long.Parse(m_txtTotalBet.text);}
			set
			{
				// 押し込んだ位置に決定り変更
				m_txtTotalBet.text = value.ToString();
				
				// Setting zero hides the label; a positive value stays hidden until ShowPanel
				// runs.
				if(value == 0)
				{
					m_txtTotalBet.gameObject.SetActive(false);
					ChangeState(false);
				}
			}
		}

		// 初期化
		public override void Init(CGameControlMgr mother, int iLineCount = 0)
		{
			m_GameControl = mother;
			m_iLineCount = iLineCount;
			
			// ボタンイベントを設定
			m_btnBet.onClick.Add(new EventDelegate(this, "OnBtnBetClick"));

			// パネルを非表示
			ShowPanel(false);
		}
		
		// 賭け数ボタンが押された時の処理
		public override void OnBtnBetClick()
		{
			// イベントが設定されている場合
			if(onBetEvent.Count > 0)
			{
				// イベントを実行する
				EventDelegate.Execute(onBetEvent);
			}
			
			ShowPanel(true);
		}

		// 増減ボタンパネルの表示切換
		public override void ShowPanel(bool bShow){
			// Visibility follows the stored value, not bShow.
			if(value > 0){
				m_txtTotalBet.gameObject.SetActive(true);
				ChangeState (true);
			}else{
				m_txtTotalBet.gameObject.SetActive(false);
				ChangeState (false);
			}
			
		}
		
		// 金銀モードの切換処理
		public override void ChangeGoldMode()
		{
			CGameControlMgr.CheckBtnGold(m_btnBet);
		}

	}
}
