/*
 * Help page switcher: each button opens one content object and hides the rest, and a button sound
 * plays on every click.
 */
using UnityEngine;

namespace Game64
{
	public class Game64HelpBetArea : MonoBehaviour {
		
		public GameObject[] m_goContents = new GameObject[6];

		public GameObject[] m_goButtons = new GameObject[6];

		// Use this for initialization
		void Start () {

			for (int i = 0; i < m_goButtons.Length; i++) {
				UIEventListener.Get (m_goButtons[i]).onClick = onButtonsClick;
			}
			
			// The first content is shown at start, so one page is always visible.
			openContent(0);
		}
		
		void onButtonsClick(GameObject go)
		{
			if (go.name == "button1") {
				openContent (0);
			}else if(go.name == "button2")
			{
				openContent(1);
			}else if(go.name == "button3")
			{
				openContent(2);
			}else if(go.name == "button4")
			{
				openContent(3);
			}else if(go.name == "button5")
			{
				openContent(4);
			}else if(go.name == "button6")
			{
				// Names up to "button8" map to indexes up to 7; any index past the end of
				// m_goContents is ignored by openContent's bounds check.
				openContent(5);
			}else if(go.name == "button7")
			{
				openContent(6);
			}else if(go.name == "button8")
			{
				openContent(7);
			}
			
			SoundMgr.m_Instance.PlaySound(GameRoot.instance.m_GameMain.m_GameControlMgr.m_soundBtnOpenInfo);
		}
		
		void openContent(int index)
		{
			// Out-of-range indexes return before any content is hidden, so the current page stays
			// open.
			if (index < 0 || index >= m_goContents.Length) {
				return;
			}
			for (int i = 0; i < m_goContents.Length; i++) {
				m_goContents[i].SetActive(false);
			}
			m_goContents [index].SetActive (true);
			
			
		}
	}
}
