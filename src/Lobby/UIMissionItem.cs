/*
 * Renders one mission slot and handles its button. UpdateData copies the game number and mission
 * ID, picks a logo and fills the texts, then UpdateStauts chooses the button label and sprites
 * from the status. OnBtnClick acts on the same stored status and game number.
 */
using UnityEngine;

namespace Lobby
{
    public class UIMissionItem : MonoBehaviour
    {
        public UISprite m_Logo;
        public UIButton m_Btn;
        public UILabel m_Caption;
        public UILabel m_Content;
        public UILabel m_BtnCaption;

        private int m_GameNo;
        private int m_MissionID;
        private int m_ExpireTime;
        private MissionAchieveNetwork.MissionStatus m_Status;

        public void UpdateData(ref MissionAchieveNetwork.MissionInfo Info)
        {
            //讀取遊戲logo
            m_GameNo = Info.GameNo;
            m_MissionID = Info.ID;
            // GameNo 7 gives "logo_game07". A name that is not in the atlas falls back to
            // "logo_dorlenex".
            string SpriteName = string.Format("logo_game{0:D2}", m_GameNo);
            int i = m_Logo.atlas.spriteList.FindIndex(delegate(UISpriteData x) { return x.name.Equals(SpriteName); });
            if (i == -1)
            {
                m_Logo.spriteName = "logo_dorlenex";
            }
            else
            {
                m_Logo.spriteName = SpriteName;
            }
            m_Caption.text = Utility.RentetiaUtility.ConvertToColorString(Info.Caption);
            // Each '#' in the content becomes a line break before color conversion.
            m_Content.text = Utility.RentetiaUtility.ConvertToColorString(Info.Content.Replace("#", "\n"));
            UpdateStauts(Info.Status);
        }

        public void UpdateStauts(MissionAchieveNetwork.MissionStatus Status)
        {
            m_Status = Status;
            int CurrGameIndex = XMain.instance.getCurrentGameIndex();
            // Acceptable shows a green accept ("接取") button. Otherwise a mission for the current
            // game index gets a red abandon ("放棄") button, and any other mission a purple go-to
            // ("前往") button.
            if (m_Status == MissionAchieveNetwork.MissionStatus.Acceptable)
            {
                m_BtnCaption.text = "接取";
                m_Btn.normalSprite = "btn_green";
                m_Btn.pressedSprite = "btn_green2";
            }
            else if (CurrGameIndex == m_GameNo)    
            {
                m_BtnCaption.text = "放棄";
                m_Btn.normalSprite = "btn_red";
                m_Btn.pressedSprite = "btn_red2";                
            }
            else
            {
                m_BtnCaption.text = "前往";
                m_Btn.normalSprite = "btn_purpleN";
                m_Btn.pressedSprite = "btn_purpleN2";                                
            }
            UIButtonColor.State BtnState = m_Btn.state;
            // Switching to a different state and straight back, with instant set to true, makes
            // the button apply the new sprites while it ends in its previous state.
            m_Btn.SetState(BtnState == UIButtonColor.State.Normal ? UIButtonColor.State.Hover : UIButtonColor.State.Normal, true);
            m_Btn.SetState(BtnState, true);
        }

        public void OnBtnClick()
        {
            // Accepting sends OnSendeMission with 0. While the player is in the mission's game,
            // the click asks for confirmation and OnAbortMissionSure sends 1. Otherwise the game
            // is switched, and on success the mission panel is closed.
            if (m_Status.Equals(MissionAchieveNetwork.MissionStatus.Acceptable))
            {
                MissionAchieveNetwork.OnSendeMission(0, m_MissionID);
            }
            else
            {                
                if (XMain.instance.isInGame(m_GameNo))
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21198), OnAbortMissionSure, null, MsgBoxType.MsgBoxType_OkCancel);
                    return;
                }
                if (XMain.instance.switchToGame(m_GameNo))
                {
                    XMain.instance.lobby.launchBar.SwitchMission(null);
                }
            }
        }

        private void OnAbortMissionSure(GameObject Sender)
        {
            MissionAchieveNetwork.OnSendeMission(1, m_MissionID);
        }

    }
}
