/*
 * Bet control for this game, built on Public.CBasicBet. It copies the total bet label into its own
 * label, toggles a bet panel from the bet button, and tells the main game when that panel opens or
 * closes.
 */
using UnityEngine;

namespace Game29
{
	public class CBetMgr : Public.CBasicBet
	{
		public UILabel m_txtBetNum;
		public GameObject m_goBetPanel;
		public UIPanel betWidget;

		public override long value
		{
			get
			{
				return base.value;
			}
			set
			{
				base.value = value;
				m_txtBetNum.text = m_txtTotalBet.text;
			}
		}

		public override long lineBetValue
		{
			get
			{
				return base.lineBetValue;
			}
			set
			{
				base.lineBetValue = value;
				// The label is copied only when m_iLineCount is above 0.
				if (m_iLineCount > 0)
					m_txtBetNum.text = m_txtTotalBet.text;
			}
		}

		public override void Init (Public.CGameControlMgr mother, int iLineCount = 0)
		{
			m_GameControl = mother;
			gameObject.SetActive(true);
			// NGUI resolves this handler by method name, so renaming OnBtnBetClick would break the
			// button.
			m_btnBet.onClick.Add (new EventDelegate (this, "OnBtnBetClick"));
			GameRoot.instance.m_MainGame.newBetSprite.transform.parent = betWidget.transform;
			betWidget.transform.localPosition = new Vector3 (-266, 266, 0);
		}

		public override void OnBtnBetClick ()
		{
			AudioSource audio = SoundPlayer.PlaySound (m_GameControl.m_soundBtnOpenInfo);
			ShowPanel (!m_goBetPanel.activeSelf);
			GameRoot.instance.m_MainGame.onBtnBetSwitchClick (m_goBetPanel.activeSelf);
		}

		public override void ChangeGoldMode ()
		{
			Public.CGameControlMgr.CheckBtnGold (m_btnBet);
		}

		public override void ShowPanel(bool bShow)
		{
			m_goBetPanel.SetActive (bShow);
			// The total bet label shows only while the panel is hidden and the bet is above zero;
			// ChangeState gets the same flag.
			if (value > 0) {
				m_txtTotalBet.gameObject.SetActive (!bShow);
				ChangeState (!bShow);
			} else {
				m_txtTotalBet.gameObject.SetActive (false);
				ChangeState (false);
			}
		}


		void Start()
		{
		}

		void Update()
		{
		}
	}
}
