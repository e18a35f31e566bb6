/*
 * Drives the game's bet, exit, help and combined play/stop buttons through CGame37Main's control
 * manager. Play and stop share one button whose picture is swapped, and m_currentType records
 * which role it has. PlayBtnEnabled and StopBtnEnabled use that role to act only on the one that
 * is showing. setButton is the main entry point, and reset disables everything and returns the
 * shared button to its play role.
 */
using UnityEngine;

namespace Selnoto
{
    public class CButtonManager
    {
        private CGame37Main m_game37Main;

        /// <summary>
        /// Current role of the shared play/stop button; written by reset and setButton, read by the
        /// two enabled properties.
        /// </summary>
        private Public.BtnPlayType m_currentType;

        private UIButton m_btnHelp = null;
        /// <summary>
        /// Finds the btnInfo child under the control manager's transform on first use and caches it
        /// for later calls.
        /// </summary>
        private UIButton HelpBtn
        {
            get
            {
                if (m_btnHelp == null)
                    m_btnHelp = m_game37Main.m_gameControlMgr.transform.Find("btnInfo").gameObject.GetComponent<UIButton>();
                return m_btnHelp;
            }
        }

        public CButtonManager(CGame37Main _mother)
        {
            m_game37Main = _mother;
        }

        public void reset()
        {
            setButton(false, false, false, false, false);

            // Forced here because setButton with both play and stop false keeps whatever role was
            // set before.
            m_currentType = Public.BtnPlayType.BtnPlayType_Play;
            m_game37Main.m_gameControlMgr.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Play);
            m_game37Main.m_gameControlMgr.setBtnPlayEnabled(false);
        }

        /// <summary>
        /// playEnable wins over stopEnable: with both true the play picture is shown enabled. With
        /// play false and stop true the button switches to the stop role. With both false the
        /// button is disabled but m_currentType keeps its previous role.
        /// </summary>
        public void setButton(bool betEnable, bool playEnable, bool exitEnable, bool helpEnable, bool stopEnable)
        {
            Public.CGameControlMgr controlMgr = m_game37Main.m_gameControlMgr;
            controlMgr.setBtnBetEnabled(betEnable);
            controlMgr.setBtnExitEnabled(exitEnable);
            HelpBtn.isEnabled = helpEnable;

            if (playEnable)
            {
                m_currentType = Public.BtnPlayType.BtnPlayType_Play;
                controlMgr.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Play);
                controlMgr.setBtnPlayEnabled(true);
            }
            else
            {
                if (stopEnable)
                {
                    m_currentType = Public.BtnPlayType.BtnPlayType_Stop;
                    controlMgr.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Stop);
                    controlMgr.setBtnPlayEnabled(true);
                }
                else
                    controlMgr.setBtnPlayEnabled(false);
            }
        }

        public bool PlayBtnEnabled
        {
            get { return m_currentType == Public.BtnPlayType.BtnPlayType_Play; }
            // Only changes the button while it is in the play role; in the stop role the value is
            // ignored. StopBtnEnabled mirrors this for the stop role.
            set
            {
                if (m_currentType == Public.BtnPlayType.BtnPlayType_Play)
                    m_game37Main.m_gameControlMgr.setBtnPlayEnabled(value);
            }
        }

        public bool StopBtnEnabled
        {
            get { return m_currentType == Public.BtnPlayType.BtnPlayType_Stop; }
            set
            {
                if (m_currentType == Public.BtnPlayType.BtnPlayType_Stop)
                    m_game37Main.m_gameControlMgr.setBtnPlayEnabled(value);
            }
        }
    }
}
