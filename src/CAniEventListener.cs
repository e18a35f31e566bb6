/*
 * Relays animation-event strings from onAniEvent to m_funAniEvent subscribers, doing nothing when
 * there are none.
 */
using UnityEngine;

public class CAniEventListener : MonoBehaviour
{
	public	delegate	void	FUNDEF_AniEvent(string str) ;
	public event FUNDEF_AniEvent m_funAniEvent;
	public	void	onAniEvent(string str)
	{
		if (m_funAniEvent != null) {
			m_funAniEvent(str);
		}
	}
}
