/*
 * One row in the player list showing a name; clicking it opens the lobby's info view for the name
 * read back from the label.
 */
using UnityEngine;

namespace Game64{
public class PlayerUnit : MonoBehaviour {
	
		public UILabel m_txtPlayerName;
		public Transform m_Trans;
		
		public void Start () {
				UIEventListener.Get(gameObject).onClick = openInfo;
		}
		
		public  void setName (string playerName){
			m_txtPlayerName.text = playerName;
		}
		
		public void openInfo(GameObject go){
			XMain.instance.lobby.OpenPlayerInfo (m_txtPlayerName.text, 0, Public.TriggerSource.Unknow);
		}
	}	
}
