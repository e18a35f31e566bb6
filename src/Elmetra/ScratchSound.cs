/*
 * Plays the scratch sound on each frame when the ScratchPage allows scratching, the cursor is over
 * this item's texture rectangle, the mouse is held and it moved on either axis.
 */
using UnityEngine;

namespace Elmetra{
public class ScratchSound : MonoBehaviour {
	public ScratchPage m_scratchPage;
	private Transform m_Trans;

	private UITexture m_ItemTexture;

	void Start () {
		m_Trans = gameObject.transform;
		m_ItemTexture = m_Trans.GetComponent<UITexture>();
		// Expects the ScratchPage on the ancestor five levels up.
		m_scratchPage = 
			gameObject.transform.parent.parent.parent.parent.parent.GetComponent<ScratchPage> ();
	}
	
	private void Update(){
		if(m_scratchPage.CheckScratchTrigger())
			if(IsMouseHover()){ //false 刮刮樂區域內沒有刮到
				StartScratch ();
			}
	}

	private bool IsMouseHover(){
		Vector3 MousePos = UICursor.instance.transform.localPosition;
		// The rectangle is centred on this object's local position and compared with the
		// UICursor's local position.
		if ((MousePos.x >= this.gameObject.transform.localPosition.x - m_ItemTexture.width / 2) &&
			(MousePos.x <= this.gameObject.transform.localPosition.x + m_ItemTexture.width / 2) &&
			(MousePos.y >= this.gameObject.transform.localPosition.y - m_ItemTexture.height / 2) &&
			(MousePos.y <= this.gameObject.transform.localPosition.y + m_ItemTexture.height / 2)) {
			return true;
		} else {
			return false;
		}
	}

	private void StartScratch(){
			OnScratch();
	}

		private void OnScratch(){
			if(Input.GetMouseButton(0)) {
				// A frame with no movement on both axes plays nothing.
				if (Input.GetAxis ("Mouse X") == 0 && Input.GetAxis ("Mouse Y") == 0) {
				} else {
					SoundManager.GetInstance.ScratchSoundPlay(true);
				}
			}
		}
}
}
