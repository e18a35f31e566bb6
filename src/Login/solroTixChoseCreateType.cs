/*
 * Button handlers for choosing how a character is created: the activation-code panel, the red
 * panel, or back to character selection. Each does nothing when XMain.instance.login is null.
 */
namespace Login
{
    using UnityEngine;
	
    public class solroTixChoseCreateType : MonoBehaviour
    {
        public void onClickActiveCode()
        {
            if (XMain.instance.login != null)
            {
                XMain.instance.login.createCharPanel.ShowCreatePanel();
            }
        }

        public void onClickRed()
        {
            if (XMain.instance.login != null)
            {
                XMain.instance.login.createCharRedPanel.ShowCreatePanel();
            }
        }

        public void onClickCancel()
        {
            if (XMain.instance.login != null)
            {
                XMain.instance.login.ShowSolrotixSelectCharacterPanel();
            }
        }
    }
}
