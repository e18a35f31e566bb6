using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// The lobby's bar of function buttons: each switch opens its panel and closes the others
    /// (checkMutex), or closes it when it is already open.
    /// </summary>
    public class LaunchBar : MonoBehaviour
    {
        public GameObject panelMission;
        public GameObject panelGuide;
        public GameObject panelPuzzle;
        /// <summary>The option panel: the sound panel Creator made for the lobby.</summary>
        public GameObject panelOption { get { var l = lobby; return l != null && l.panelSound != null ? l.panelSound.gameObject : null; } }
        public GameObject whisperTip;
        public GameObject missionTip;
        public UILabel lotteryTicketLabel;
        public UILabel customerServiceNumberLabel;
        public AudioClip m_WhisperTipSound;

        [HideInInspector] public GameObject btnGuide;
        [HideInInspector] public GameObject btnNews;
        [HideInInspector] public GameObject btnACode;
        [HideInInspector] public bool lockBag;

        private bool mEnabled = true;
        private bool mGuideShowIntroductionFeedback;

        /// <summary>
        /// While false the buttons do nothing (a page that must not be left is open).
        /// </summary>
        public bool Enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        private static Lobby lobby
        {
            get { return XMain.isDestroy ? null : XMain.instance.lobby; }
        }

        /// <summary>
        /// Closes every lobby panel but keep; null closes them all.
        /// </summary>
        public void checkMutex(GameObject keep = null)
        {
            var l = lobby;
            if (l == null)
                return;
            GameObject[] panels = { l.panelItems, l.panelLottery, l.panelRank, l.panelCustomerService, l.panelRedEnvelopeCode,
                l.panelNews, l.panelBulletin, panelMission, panelGuide, panelPuzzle, panelOption,
                l.activeCode != null ? l.activeCode.gameObject : null,
                l.ChatRoom != null ? l.ChatRoom.gameObject : null,
                l.m_ChatController != null ? l.m_ChatController.gameObject : null,
                l.m_FriendsMgr != null ? l.m_FriendsMgr.gameObject : null };
            foreach (var go in panels)
                if (go != null && go != keep && !(lockBag && l.panelItems == go))
                    go.SetActive(false);
        }

        private void Switch(GameObject panel)
        {
            if (!mEnabled || panel == null)
                return;
            bool open = !panel.activeSelf;
            checkMutex(panel);
            panel.SetActive(open);
        }

        /// <summary>
        /// Opening sets the bag up (ItemPanel.Show): no card detail left open, the bag or the card
        /// list, the rows.
        /// </summary>
        public void switchItem(GameObject go)
        {
            if (lobby == null || lobby.panelItems == null)
                return;
            bool wasOpen = lobby.panelItems.activeSelf;
            Switch(lobby.panelItems);
            if (!wasOpen && lobby.panelItems.activeSelf)
                lobby.panelItems.GetComponent<ItemPanel>().Show();
        }

        public void switchLottery(GameObject go) { if (lobby != null) Switch(lobby.panelLottery); }
        public void switchPanelRank(GameObject go) { if (lobby != null) Switch(lobby.panelRank); }
        public void switchCustomerService(GameObject go) { if (lobby != null) Switch(lobby.panelCustomerService); }

        /// <summary>
        /// Opening asks the server for the code with the button locked, until PanelActiveCode's
        /// answer releases it (enableACodeBtn).
        /// </summary>
        public void switchACode(GameObject go)
        {
            if (lobby == null || lobby.activeCode == null)
                return;
            bool wasOpen = lobby.activeCode.gameObject.activeSelf;
            Switch(lobby.activeCode.gameObject);
            if (wasOpen || !lobby.activeCode.gameObject.activeSelf)
                return;
            var collider = btnACode != null ? btnACode.GetComponent<Collider>() : null;
            if (collider != null)
                collider.enabled = false;
            XMain.instance.send(new byte[] { 0, Lobby.OP_ACTIVE_CODE });
        }

        /// <summary>
        /// Opening loads the notices (once a panel).
        /// </summary>
        public void onClickBulletin(GameObject go)
        {
            if (lobby == null || lobby.panelBulletin == null)
                return;
            bool wasOpen = lobby.panelBulletin.activeSelf;
            Switch(lobby.panelBulletin);
            if (!wasOpen && lobby.panelBulletin.activeSelf)
                lobby.panelBulletin.GetComponent<PanelBulletin>().LoadBulletin();
        }

        /// <summary>
        /// A null sender (the mission panel's own calls) only closes the panel.
        /// </summary>
        public void SwitchMission(GameObject go) { if (go != null || panelMission != null && panelMission.activeSelf) Switch(panelMission); }
        public void switchGuide(GameObject go = null) { Switch(panelGuide); }
        public void switchPuzzle(GameObject go) { Switch(panelPuzzle); }

        /// <summary>
        /// Opens the option panel by its open() and closes it by its close(), which saves the settings.
        /// </summary>
        public void onClickOption(GameObject go)
        {
            if (!mEnabled || panelOption == null)
                return;
            if (panelOption.activeSelf)
                lobby.panelSound.close();
            else
            {
                checkMutex(panelOption);
                lobby.panelSound.open();
            }
        }

        public void SwitchChat()
        {
            var l = lobby;
            if (l == null)
                return;
            if (l.m_ChatController != null)
                Switch(l.m_ChatController.gameObject);
            else if (l.ChatRoom != null)
                Switch(l.ChatRoom.gameObject);
        }

        public void SwitchFriends()
        {
            if (lobby != null && lobby.m_FriendsMgr != null)
                Switch(lobby.m_FriendsMgr.gameObject);
        }

        public void setGuideShowIntroductionFeedback(bool show = true)
        {
            mGuideShowIntroductionFeedback = show;
        }

        public void WhisperTipVisible(bool visible)
        {
            if (whisperTip != null)
                whisperTip.SetActive(visible);
        }

        public void UpdateMissionTip()
        {
            if (missionTip != null && lobby != null && lobby.m_UIMission != null)
                missionTip.SetActive(MissionAchieveNetwork.m_AllMission.Count > 0);
        }

        public void setLotteryTickets(int count)
        {
            if (lotteryTicketLabel != null)
                lotteryTicketLabel.text = count.ToString();
        }

        public void setCustomerServiceNumber(int number)
        {
            if (customerServiceNumberLabel != null)
                customerServiceNumberLabel.text = number > 0 ? number.ToString() : string.Empty;
        }

        /// <summary>
        /// Releases the activation-code button once the server has answered.
        /// </summary>
        public void enableACodeBtn()
        {
            if (btnACode != null)
            {
                var collider = btnACode.GetComponent<Collider>();
                if (collider != null)
                    collider.enabled = true;
            }
        }
    }
}
