/*
 * Shows the revive confirmation box. Its buttons play sound 10 and raise OnClickOk or
 * OnClickCancel. SetBigMode swaps between the layouts in m_Units[0] and m_Units[1] and moves
 * m_Units[2] to match, so m_Units needs at least three entries.
 */
using UnityEngine;

public class ReviveMgr : MonoBehaviour {
	#region Delegate
	public delegate void VoidDelegate();
	#endregion

	#region Public Member
	public GameObject[] m_Units;

	public VoidDelegate OnClickOk;
	public VoidDelegate OnClickCancel;
	#endregion

	#region Private Member
	/// <summary>
	/// The starting -82 matches the big-mode position set in SetBigMode.
	/// </summary>
	private Vector2 m_BtnPos = new Vector2(0, -82);
	#endregion

	#region Public Function
	public void ClickOk()
	{
		LotteryPokerSound.m_Instance.PlaySound(10);
		OnClickOk?.Invoke();
	}

	public void ClickCancel()
	{
		LotteryPokerSound.m_Instance.PlaySound(10);
		OnClickCancel?.Invoke();
	}

	public void ShowMsgBox(float e_fDuration = 5f)
	{
		gameObject.SetActive(true);
	}

	public void CloseMsgBox()
	{
		gameObject.SetActive(false);
	}

	public void SetBigMode(bool e_bBig)
	{
		if (e_bBig)
		{
			m_Units[0].SetActive(false);
			m_Units[1].SetActive(true);
		}
		else
		{
			m_Units[0].SetActive(true);
			m_Units[1].SetActive(false);
		}
		// -82 places the buttons for the big layout and -46 for the small one.
		m_BtnPos.y = e_bBig ? -82 : -46;
		m_Units[2].transform.localPosition = m_BtnPos;
	}
	#endregion
}
