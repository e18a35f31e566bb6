/*
 * Shows a round number label. initRound finds the widgets and number display and must run before
 * showNo. showNo sets the number, places the widgets by its digit count, plays sound 37, rewinds
 * the Animator and shows everything. onOver rewinds the Animator again and hides the widgets.
 */
using UnityEngine;
using Valravik;
using Facebook.Unity;

namespace Valravik
{
	public class CRound : MonoBehaviour
	{
			public UnityEngine.Animator m_Animator;
			UIWidget m_RoundWidget;

			public UIWidget WidgetComboNo;
			public UIWidget WidgetNo;
			
			Game42NumberDisplayer round_No;
			
			public void initRound()
			{
				m_RoundWidget = gameObject.GetComponent<UIWidget>();
				round_No = WidgetComboNo.GetComponentInChildren<Game42NumberDisplayer>();
				round_No.initNumberDisplayer(WidgetNo.gameObject, "roundNo", "r_", 3, 100, 75, 1, false);
				round_No.SetNumber(300);
			}

		public void showNo(int iTime)
		{
			setPos(iTime);
			round_No.SetNumber(iTime);
			SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(37), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1.0f, false);



			m_Animator.Rebind();
			m_RoundWidget.gameObject.SetActive(true);
			WidgetComboNo.gameObject.SetActive(true);
			WidgetNo.gameObject.SetActive(true);

			m_RoundWidget.alpha = 1f;
		}

		/// <summary>
		/// Positions depend on digit count: 42 has two digits, giving -88 and 196. Four or more
		/// digits match no case and leave the positions as they were.
		/// </summary>
		void setPos(int iTime)
		{
			string str = iTime.ToString();
			if (str.Length == 1)
			{
				m_RoundWidget.transform.localPosition = new Vector3(-60,-24);
				WidgetComboNo.transform.localPosition = new Vector3(205, -24);
			}
			else if (str.Length == 2)
			{
				m_RoundWidget.transform.localPosition = new Vector3(-88, -24);
				WidgetComboNo.transform.localPosition = new Vector3(196, -24);
			}
			else if (str.Length == 3)
			{
				m_RoundWidget.transform.localPosition = new Vector3(-127, -24);
				WidgetComboNo.transform.localPosition = new Vector3(202, -24);
			}
		}
		void onOver()
		{
			m_Animator.Rebind();//重製
			m_RoundWidget.gameObject.SetActive(false);
			WidgetNo.gameObject.SetActive(false);
			WidgetComboNo.gameObject.SetActive(false);
		}
	}
}
