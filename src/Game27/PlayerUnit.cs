/*
 * Shows one player's name. Once Start has registered the click listener, clicking it asks the
 * lobby to open that player's info using the label text.
 */
using UnityEngine;

namespace Game27
{
    public class PlayerUnit : MonoBehaviour
    {
        public UILabel m_txtPlayerName;
        public Transform m_Trans;

        public void Start() => UIEventListener.Get(this.gameObject).onClick = new UIEventListener.VoidDelegate(this.openInfo);

        public void setName(string playerName) => this.m_txtPlayerName.text = playerName;

        public void openInfo(GameObject go) => XMain.instance.lobby.OpenPlayerInfo(this.m_txtPlayerName.text, 0, Public.TriggerSource.Unknow);
    }
}
