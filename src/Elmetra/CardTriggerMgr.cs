/*
 * While the mouse is held and the ScratchPage allows scratching, SetUpdate hides an object named
 * "Trigger" and stops the prompt animation. When more than one card was bought, it also clears the
 * selected card's use flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Elmetra;

namespace Elmetra{
public class CardTriggerMgr : MonoBehaviour {
	private ScratchPage m_scratchPage;
	public void Init(ScratchPage scratchPage){
		m_scratchPage = scratchPage;
	}

	public void SetUpdate(GameObject obj){
		if (Input.GetMouseButton(0))
		{
			if (m_scratchPage.CheckScratchTrigger () == true) { //false 未達刮刮樂區域，該程序則阻擋
				if (obj.name == "Trigger")
				{
					obj.gameObject.SetActive (false);
					m_scratchPage.PromptAniIsPlay (false);
					if (m_scratchPage.m_game79Main.GetBuyCardCount() > 1) {
						m_scratchPage.m_selectScratchCard.SetCardUse (false);
					}
				}
			}
		}
	}

	public void Exchange(){
		gameObject.SetActive (false);
	}

}
}
