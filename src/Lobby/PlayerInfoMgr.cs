/*
 * Drives the lobby panel that shows a player's profile and adapts it to whether the profile is the
 * local player's own or another player's. Open picks the tab set, builds the profile widget
 * through setPlayerBaseInfo, and gives it a callback that runs UpdateBtnStatus. UpdateBtnStatus
 * then sets the action buttons from friend, block, follow, online and report-cooldown state.
 * Friend, block and remove actions subscribe a handler to the relationship-changed event before
 * sending their request, and each handler refreshes the buttons and then unsubscribes itself. The
 * report cooldown time and the gold-pig tip date are kept in PlayerPrefs.
 */
using GoldPig;
using System;
using System.Collections.Generic;
using UnityEngine;
using Utility;

namespace Lobby
{
    /// <summary>
    /// setPlayerBaseInfo builds the profile widget only while m_PlayerBaseInfo is null, so a later
    /// Open call on the same instance reuses whichever self or other variant was built first.
    /// </summary>
    public class PlayerInfoMgr : MonoBehaviour
    {
        /// <summary>
        /// Prefab for another player's profile; p_PlayerBaseInfo_Self is the local player's
        /// variant, and setPlayerBaseInfo instantiates one of them under this object.
        /// </summary>
        public GameObject p_PlayerBaseInfo;
        public GameObject p_PlayerBaseInfo_Self;
        public UIActiveRatio m_ActRatio;
        public PanelAchievement m_Achievement;
        public GameObject m_MenuItemPage;
        public GameObject m_CardItemPage;

        public UIButton m_WatchBtn;
        public UIButton m_WhisperBtn;
        public UIButton m_AddBlackBtn;
        public UIButton m_AddFriendBtn;
        public UIButton m_ReportScamBtn;
        public UIButton m_UseCardBtn;
        public UIButton m_CancelBtn;
        public UIButton m_DelBlackBtn;
        public UIButton m_DelFriendBtn;
        public UIButton m_StopWatchBtn;
        public UISprite m_CloseBG;
        /// <summary>
        /// Radial cooldown overlay for the report button: fillAmount is 1 right after a report and
        /// falls to 0 over 30 minutes, and its BoxCollider is enabled only while the fill is above
        /// 0.
        /// </summary>
        public UITexture m_CDImg;
        BoxCollider m_CDImgCollider;
        public UILabel m_BtnInfoName;
        
        /// <summary>
        /// Follow entry for the shown player, looked up in UpdateBtnStatus; it is null when the
        /// player is not followed, which makes onClickStopFollow do nothing.
        /// </summary>
        FollowUnit m_WatchUnit;
        /// <summary>
        /// Server time of the local player's last report; it stays MinValue until it is loaded from
        /// PlayerPrefs or set by onReportScamSuccess.
        /// </summary>
        DateTime m_DateTime = DateTime.MinValue;
        static float m_bilkTime = 0;
        public UIPlayerBaseInfo m_PlayerBaseInfo = null;
        /// <summary>
        /// True when the shown profile is the local player's. Open sets it before setPlayerBaseInfo
        /// runs, and that method chooses the prefab and tab set from it.
        /// </summary>
        public bool m_bSelf = false;
        public TabSelector TabSelf;
        public TabSelector TabSelfForIOS;
        public TabSelector TabOthers;
        public UIScoreOutcome m_scoreOutcome;
		public UIGoldPig m_UIGoldPig;
        /// <summary>
        /// The values double as indices: Self (0) indexes TabSelf.tabPages and m_GoldPigTips, and
        /// Other (2) indexes m_GoldPigTips, so that array needs at least three entries.
        /// </summary>
        private enum InfoType
        {
            Self,
            Self_IOS,
            Other
        }

        public GameObject m_GoldPigHandTip;
        public GameObject[] m_GoldPigTips;
        [SerializeField]
        private bool shouldLimitGoldPigPage = false;
        [SerializeField]
        private GameObject goldPigPageBarrier;
        /// <summary>
        /// Tip chosen by Open from m_GoldPigTips; ShowShinyTip toggles this one.
        /// </summary>
        private GameObject m_ActiveGoldPigTip;
        /// <summary>
        /// Tab index requested by Open. setPlayerBaseInfo jumps the self tab set to it, and a value
        /// of 5 keeps the hand tip hidden in ShowShinyTip.
        /// </summary>
        private int mTargetPage;

        public CardItemPage m_CardItemPageMgr;
        /// <summary>
        /// Card-page callback. The clicked object's name is parsed as the card number, so a
        /// non-numeric name is ignored without a message; the card goes to the player named on the
        /// profile.
        /// </summary>
        private void onClickUseStageCard(GameObject sender)
        {
            if (m_PlayerBaseInfo == null)
                return;

            string name = m_PlayerBaseInfo.m_PlayerName.text;
            int cardNumber = 0;
            if(int.TryParse(sender.name, out cardNumber))
            {
                ItemPanel.useCard2Player(name, cardNumber);
            }
        }

        /// <summary>
        /// Same naming rule as onClickUseStageCard, but this opens the gift dialog for that card
        /// and player instead of using the card directly.
        /// </summary>
        private void onClickUseGiftCard(GameObject sender)
        {
            if (m_PlayerBaseInfo == null)
                return;

            string name = m_PlayerBaseInfo.m_PlayerName.text;
            int cardNumber = 0;
            if (int.TryParse(sender.name, out cardNumber))
            {
                GiftMsgBox.Show(cardNumber, name);
            }
        }

        /// <summary>
        /// All action buttons share OnItemBtnClick, which tells them apart by sender; a click on
        /// the barrier only shows a system message. The collider cached here is read by
        /// updateCountDown, onReportScamSuccess and UpdateBtnStatus.
        /// </summary>
        void Start()
        {
            UIEventListener.Get(m_WatchBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_WhisperBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_AddBlackBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_AddFriendBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_ReportScamBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_DelBlackBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_DelFriendBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_StopWatchBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_UseCardBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(m_CancelBtn.gameObject).onClick = OnItemBtnClick;
            UIEventListener.Get(goldPigPageBarrier).onClick += (go) =>
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(50100));
            };

            m_CDImgCollider = m_CDImg.GetComponent<BoxCollider>();            

            // The card page reports its clicks back here so the card targets the player this panel
            // shows.
            m_CardItemPageMgr.m_onClickUseStageCard = onClickUseStageCard;
            m_CardItemPageMgr.m_onClickUseGiftCard = onClickUseGiftCard;
        }

        /// <summary>
        /// Drops the message-box callbacks that point at this object. The countdown unsubscribe is
        /// skipped when XMain.isDestroy is set.
        /// </summary>
        private void OnDestroy()
        {
            m_WatchUnit = null;
            UIMsgBox.ClearEvent(onClickStopFollow);
            UIMsgBox.ClearEvent(OnClickRemovePlayer);

            if (!XMain.isDestroy)
                XMain.instance.onGraphicUpdate -= updateCountDown;
        }


        /// <summary>
        /// Per-frame handler on onGraphicUpdate while a report cooldown runs; totalSecond holds
        /// elapsed minutes since m_DateTime. For example, 12 minutes elapsed gives fillAmount 1 -
        /// 12/30 = 0.6. At 30 minutes or more the handler unsubscribes itself, clears the fill and
        /// re-enables the report button.
        /// </summary>
        private void updateCountDown(bool a_isLoadingScene)
        {
            double totalSecond = (XMain.instance.lobby.ServerDateTime - m_DateTime).TotalMinutes;
            if (totalSecond >= 30)
            {
                if (!XMain.isDestroy)
                    XMain.instance.onGraphicUpdate -= updateCountDown;

                m_CDImg.fillAmount = 0f;
                m_ReportScamBtn.isEnabled = true;
                m_CDImgCollider.enabled = false;
            }
            else
            {
                // A server time earlier than m_DateTime gives a negative span, which is clamped to
                // a full overlay.
                m_CDImg.fillAmount = totalSecond <= 0 ? 1f : 1f - (float)totalSecond / 30;
            }
        }

        /// <summary>
        /// Self is detected by comparing the data's name with BasicInfo.playerName. Returns false
        /// when the instantiated prefab has no UIPlayerBaseInfo; otherwise it fills the profile,
        /// activity ratio and achievements and shows the panel.
        /// </summary>
        public bool Open(PlayerBaseInfo Data, List<int> ActiveRatio, List<int> Achievement, int targetPage = 0, Public.TriggerSource triggerSource = Public.TriggerSource.Unknow)
        {

            m_bSelf = BasicInfo.playerName.Equals(Data.PlayerName);
            // Stored before setPlayerBaseInfo runs, because that method reads it.
            mTargetPage = targetPage;      

            if (m_bSelf)
            {
                TabSelfForIOS.gameObject.SetActive(false);
                TabSelf.gameObject.SetActive(true);
                TabOthers.gameObject.SetActive(false);
                // The close background is opaque for the local player and transparent for others.
                m_CloseBG.alpha = 1;
                m_ActiveGoldPigTip = m_GoldPigTips[(int)InfoType.Self];
                NGUITools.SetActive(goldPigPageBarrier, false);
            }
            else
            {
                TabSelfForIOS.gameObject.SetActive(false);
                TabSelf.gameObject.SetActive(false);
                TabOthers.gameObject.SetActive(true);
                m_CloseBG.alpha = 0;
                m_ActiveGoldPigTip = m_GoldPigTips[(int)InfoType.Other];
                // The barrier shows only for other players, only with the limit flag on, and only
                // when opened from the all-channel chat; any other source hides it.
                bool shouldShowBarrier = shouldLimitGoldPigPage && triggerSource == Public.TriggerSource.ChatRoomAllChannel;
                NGUITools.SetActive(goldPigPageBarrier, shouldShowBarrier);
                // Fixed hand-tip position for the other-player layout; the self layout leaves the
                // tip where it is.
                m_GoldPigHandTip.transform.localPosition = new Vector2(1016.0f, -58);
            }

            if (m_bSelf)
            {
                m_BtnInfoName.text = "基本資訊";
                SetSelfUI();
                // The profile tutorial starts only when TeachMgr.isTeach returns true for it.
                if (TeachMgr.isTeach((Int32)TEACH_MODE.TEACH_PALYERINFO))
                {
                    TeachMgr.LoadTeach((Int32)TEACH_MODE.TEACH_PALYERINFO);
                }
                // The self view starts with neither the menu nor the card page, while other
                // players' views open on the menu.
                NGUITools.SetActive(m_MenuItemPage.gameObject, false);
                NGUITools.SetActive(m_CardItemPage.gameObject, false);
            }
            else
            {
                m_BtnInfoName.text = "基本資訊";
                NGUITools.SetActive(m_MenuItemPage.gameObject, true);
                NGUITools.SetActive(m_CardItemPage.gameObject, false);
            }

            // Builds the profile widget only on the first Open; it depends on m_bSelf and
            // mTargetPage being set above.
            setPlayerBaseInfo();

            if (m_PlayerBaseInfo == null)
                return false;

            // The callback is attached before the data is passed in, so
            // onPlayerBaseInfoInitialized can refresh the buttons for this profile.
            m_PlayerBaseInfo.m_OnInitialized = onPlayerBaseInfoInitialized;

            m_PlayerBaseInfo.SetPlayerBaseInfo(ref Data);
            m_ActRatio.SetActiveRatio(ref ActiveRatio);

            m_Achievement.initAchieveData(Achievement);

            NGUITools.SetActive(gameObject, true);
            return true;
        } 

        private void onPlayerBaseInfoInitialized()
        {
            if (m_PlayerBaseInfo != null)
                UpdateBtnStatus(m_PlayerBaseInfo.m_PlayerName.text);
        }

        /// <summary>
        /// Called by PanelBilkReport after a report goes through. The server time is stored under
        /// the local player's name, so the 30-minute cooldown is reloaded by UpdateBtnStatus the
        /// next time the panel opens.
        /// </summary>
        private void onReportScamSuccess()
        {
            PlayerPrefs.SetString(BasicInfo.playerName, XMain.instance.lobby.ServerDateTime.ToString());

            if(!XMain.isDestroy)
                XMain.instance.onGraphicUpdate += updateCountDown;
            m_DateTime = XMain.instance.lobby.ServerDateTime;
            m_CDImgCollider.enabled = true;
        }       

        /// <summary>
        /// Dispatches by comparing the sender with each button's GameObject. The target is always
        /// the name on the profile widget, and nothing happens before that widget exists.
        /// </summary>
        void OnItemBtnClick(GameObject Sender)
        {
            if(m_PlayerBaseInfo == null)
               return;

            string playerName = m_PlayerBaseInfo.m_PlayerName.text;
            if (Sender.Equals(m_ReportScamBtn.gameObject))
            {
                if (XMain.instance != null)
                    PanelBilkReport.Open(m_PlayerBaseInfo.m_PlayerName.text, onReportScamSuccess);
            }
            else if (Sender.Equals(m_AddFriendBtn.gameObject))
            {
                AddFriend(playerName);
            }
            else if (Sender.Equals(m_DelFriendBtn.gameObject) || Sender.Equals(m_DelBlackBtn.gameObject))
            {
                // Delete-friend and delete-block share one confirmation, and OnClickRemovePlayer
                // decides which relation to remove.
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30005) + playerName + "?", OnClickRemovePlayer, null, MsgBoxType.MsgBoxType_OkCancel);
            }
            else if (Sender.Equals(m_AddBlackBtn.gameObject))
            {
                AddBlack(playerName);
            }
            else if (Sender.Equals(m_WhisperBtn.gameObject))
            {
                XMain.instance.lobby.ChatRoom.OpenPlayerChatRecord(playerName);
                // After opening the chat record, whisper closes this panel, which destroys it.
                OnCloseBtnClick();

            }
            else if (Sender.Equals(m_WatchBtn.gameObject))
            {
                if (XMain.instance.lobby.followPanel.addFollowPlayer(playerName))
                {
                    // The button is disabled only when the follow panel accepts the player;
                    // UpdateBtnStatus recomputes it on the next refresh.
                    m_WatchBtn.isEnabled = false;
                }
            }
            else if (Sender.Equals(m_StopWatchBtn.gameObject))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21154), onClickStopFollow, null, MsgBoxType.MsgBoxType_OkCancel);
            }
            else if (Sender.Equals(m_UseCardBtn.gameObject))
            {
                ToggleItemPage(true);
            }
            else if (Sender.Equals(m_CancelBtn.gameObject))
            {
                ToggleItemPage(false);
            }
            
        }

        /// <summary>
        /// Swaps between the action menu and the card page. For other players, the platform,
        /// position and divider parts of the profile are hidden while cards show, and the card page
        /// is re-initialized each time it opens.
        /// </summary>
        void ToggleItemPage(bool active)
        {
            NGUITools.SetActive(m_MenuItemPage.gameObject, !active);
            NGUITools.SetActive(m_CardItemPage.gameObject, active);
            if (m_PlayerBaseInfo != null)
            {
                if (!m_bSelf)
                {
                    NGUITools.SetActive(m_PlayerBaseInfo.m_goPlatform, !active);
                    NGUITools.SetActive(m_PlayerBaseInfo.m_goPosform, !active);
                    NGUITools.SetActive(m_PlayerBaseInfo.m_godivide2, !active);
                }

                if(active)
                {
                    m_CardItemPageMgr.Init();
                }
            }
        }

        /// <summary>
        /// If the player is already a friend, a message shows and nothing is sent. Otherwise the
        /// loading overlay stays up until OnRecvAddFriendResponse, which is subscribed before the
        /// request is sent.
        /// </summary>
        void AddFriend(string playerName)
        {
            if (XMain.isDestroy)
                return;

            if (XMain.instance == null) return;
            if (XMain.instance.lobby == null) return;
            if (XMain.instance.lobby.ChatRoom == null) return;

            if (XMain.instance.lobby.IsFriendPlayer(playerName))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30007));
                return;
            }

            XMain.instance.ShowLoading();
            XMain.instance.lobby.ChatRoom.PlayerDataCenter.OnPlayerRelationshipChanged += OnRecvAddFriendResponse;
            XMain.instance.lobby.ChatRoom.PlayerDataCenter.SendAddFriend(playerName);
        }

        /// <summary>
        /// Refreshes the buttons and hides loading before the lobby checks, so those two steps run
        /// even when the handler cannot reach PlayerDataCenter to unsubscribe. Message priority:
        /// server error text first, then the success text if the player is now a friend, otherwise
        /// a generic system message.
        /// </summary>
        void OnRecvAddFriendResponse(string playerName, PlayerRelationship oldRelationship, PlayerRelationship newRelationship, string error)
        {
            if (XMain.isDestroy)
                return;

            UpdateBtnStatus(playerName);
            XMain.instance.DestroyLoading();

            if (XMain.instance.lobby == null) return;
            if (XMain.instance.lobby.ChatRoom == null) return;

            XMain.instance.lobby.ChatRoom.PlayerDataCenter.OnPlayerRelationshipChanged -= OnRecvAddFriendResponse;

            string msg = string.Empty;

            if (!string.IsNullOrEmpty(error))
            {
                msg = error;
            }
            else if (newRelationship.IsFriend())
            {
                msg = string.Format(RentetiaUtility.GetSystemMsg(50089), playerName);
            }
            else
            {
                msg = RentetiaUtility.GetSystemMsg(346);
            }

            UIMsgBox.Show(msg);
        }

        /// <summary>
        /// Mirrors AddFriend for the block list, with its own already-blocked message and response
        /// handler.
        /// </summary>
        void AddBlack(string playerName)
        {
            if (XMain.isDestroy)
                return;

            if (XMain.instance == null) return;
            if (XMain.instance.lobby == null) return;
            if (XMain.instance.lobby.ChatRoom == null) return;

            if (XMain.instance.lobby.IsBlockPlayer(playerName))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30008));
                return;
            }

            XMain.instance.ShowLoading();
            XMain.instance.lobby.ChatRoom.PlayerDataCenter.OnPlayerRelationshipChanged += OnRecvAddBlackResponse;
            XMain.instance.lobby.ChatRoom.PlayerDataCenter.SendAddBlack(playerName);
        }

        /// <summary>
        /// Same order as OnRecvAddFriendResponse; success means the new relationship is a block.
        /// </summary>
        void OnRecvAddBlackResponse(string playerName, PlayerRelationship oldRelationship, PlayerRelationship newRelationship, string error)
        {
            if (XMain.isDestroy)
                return;

            UpdateBtnStatus(playerName);
            XMain.instance.DestroyLoading();

            if (XMain.instance.lobby == null) return;
            if (XMain.instance.lobby.ChatRoom == null) return;

            XMain.instance.lobby.ChatRoom.PlayerDataCenter.OnPlayerRelationshipChanged -= OnRecvAddBlackResponse;

            string msg = string.Empty;

            if (!string.IsNullOrEmpty(error))
            {
                msg = error;
            }
            else if (newRelationship.IsBlack())
            {
                msg = string.Format(RentetiaUtility.GetSystemMsg(50091), playerName);
            }
            else
            {
                msg = RentetiaUtility.GetSystemMsg(346);
            }

            UIMsgBox.Show(msg);
        }

        /// <summary>
        /// Runs on OK in the remove confirmation. If the player is in neither list, only a message
        /// shows; otherwise one remove request is sent for either relation.
        /// </summary>
        void OnClickRemovePlayer(GameObject Sender)
        {
            if (XMain.isDestroy)
                return;

            if (XMain.instance == null) return;
            if (XMain.instance.lobby == null) return;
            if (XMain.instance.lobby.ChatRoom == null) return;
            if (m_PlayerBaseInfo == null) return;

            string playerName = m_PlayerBaseInfo.m_PlayerName.text;
            bool isFriendPlayer = XMain.instance.lobby.IsFriendPlayer(playerName);
            bool isBlockPlayer = XMain.instance.lobby.IsBlockPlayer(playerName);

            if (!isFriendPlayer && !isBlockPlayer)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30006));
            }
            else
            {
                XMain.instance.ShowLoading();
                XMain.instance.lobby.ChatRoom.PlayerDataCenter.OnPlayerRelationshipChanged += OnRecvRemovePlayeerResponse;
                XMain.instance.lobby.ChatRoom.PlayerDataCenter.SendRemovePlayer(playerName);
            }
        }

        /// <summary>
        /// The old and new relationships decide the message. An error string comes first, then a
        /// friend removal, then a block removal, and any other change gets the generic message.
        /// </summary>
        void OnRecvRemovePlayeerResponse(string playerName, PlayerRelationship oldRelationship, PlayerRelationship newRelationship, string error)
        {
            if (XMain.isDestroy)
                return;

            UpdateBtnStatus(playerName);
            XMain.instance.DestroyLoading();

            if (XMain.instance.lobby == null) return;
            if (XMain.instance.lobby.ChatRoom == null) return;

            XMain.instance.lobby.ChatRoom.PlayerDataCenter.OnPlayerRelationshipChanged -= OnRecvRemovePlayeerResponse;

            string msg = string.Empty;

            if (!string.IsNullOrEmpty(error))
            {
                msg = error;
            }
            else if (oldRelationship.IsFriend() && !newRelationship.IsFriend())
            {
                msg = string.Format(RentetiaUtility.GetSystemMsg(50090), playerName);
            }
            else if (oldRelationship.IsBlack() && !newRelationship.IsBlack())
            {
                msg = string.Format(RentetiaUtility.GetSystemMsg(50092), playerName);
            }
            else
            {
                msg = RentetiaUtility.GetSystemMsg(346);
            }

            UIMsgBox.Show(msg);
        }

        /// <summary>
        /// With no follow entry this leaves the buttons untouched.
        /// </summary>
        public void onClickStopFollow(GameObject Sender)
        {
            if (m_WatchUnit != null)
            {
                //删除观察列表
                m_WatchUnit.stopFollow();
                m_WatchBtn.gameObject.SetActive(true);
                m_WatchBtn.isEnabled = true;
                m_StopWatchBtn.gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// Clears the lobby's reference before destroying the panel, so the lobby is not left
        /// pointing at it.
        /// </summary>
        public void OnCloseBtnClick()
        {
            XMain.instance.lobby.m_UIPlayerInfo = null;
            Destroy(gameObject);
        }

        /// <summary>
        /// Ignores names other than the displayed player, so the relationship handlers can pass
        /// their name straight through. It first stops the countdown and resets the report state,
        /// so repeated calls of this method do not stack subscriptions. It then either hides every
        /// action for the local player or rebuilds the actions for others.
        /// </summary>
        public void UpdateBtnStatus(string PlayerName)
        {
            if (m_PlayerBaseInfo == null)
                return;

            if (!PlayerName.Equals(m_PlayerBaseInfo.m_PlayerName.text))
                return;

            if (!XMain.isDestroy)
                XMain.instance.onGraphicUpdate -= updateCountDown;
            m_CDImg.fillAmount = 0f;
            m_ReportScamBtn.isEnabled = false;
            if(PlayerName.Equals(BasicInfo.playerName))
            {
                m_WatchBtn.gameObject.SetActive(false);
                m_WhisperBtn.gameObject.SetActive(false);
                m_AddBlackBtn.gameObject.SetActive(false);
                m_AddFriendBtn.gameObject.SetActive(false);
                m_DelBlackBtn.gameObject.SetActive(false);
                m_DelFriendBtn.gameObject.SetActive(false);
                m_StopWatchBtn.gameObject.SetActive(false);
                m_ReportScamBtn.gameObject.SetActive(false);
                m_UseCardBtn.gameObject.SetActive(false);

                // The fill was just reset to 0, so this turns the collider off.
                m_CDImgCollider.enabled = m_CDImg.fillAmount > 0f;
                return;
            }
            bool bBlock = XMain.instance.lobby.IsBlockPlayer(PlayerName);
            bool bFriend = XMain.instance.lobby.IsFriendPlayer(PlayerName);
            //检舉
            #region 检举 
            if (BasicInfo.Level > 0)
            {
                // Reporting needs both players above level 0; int.Parse throws if the level label
                // is not a whole number.
                if (int.Parse(m_PlayerBaseInfo.m_Lv.text) > 0)
                {
                    m_ReportScamBtn.isEnabled = true;
                    // The key is the local player's name, not the target's, so one cooldown covers
                    // reports against any player. If fewer than 30 minutes have passed, the
                    // countdown restarts with the matching fill; for example, 20 minutes elapsed
                    // gives 1 - 20/30 ≈ 0.33.
                    string pfs = PlayerPrefs.GetString(BasicInfo.playerName, string.Empty);
                    if (!string.IsNullOrEmpty(pfs))
                    {
                        m_DateTime = Convert.ToDateTime(pfs);
                        double totalSecond = (XMain.instance.lobby.ServerDateTime - m_DateTime).TotalMinutes;
                        if (totalSecond < 30)
                        {
                            if (!XMain.isDestroy)
                                XMain.instance.onGraphicUpdate += updateCountDown;
                            m_CDImg.fillAmount = totalSecond <= 0 ? 1f : 1f - (float)totalSecond / 30;
                        }
                    }


                }
            }
            #endregion

            //UI状态
            if (bFriend)
            {
                // Friend is checked before block. While the player is a friend, add-block shows
                // but is disabled; while blocked, add-friend shows but is disabled.
                m_AddFriendBtn.gameObject.SetActive(false);
                m_DelFriendBtn.gameObject.SetActive(true);
                m_DelFriendBtn.isEnabled = true;
                m_DelBlackBtn.gameObject.SetActive(false);
                m_AddBlackBtn.gameObject.SetActive(true);
                m_AddBlackBtn.isEnabled = false;

            }
            else if (bBlock)
            {
                m_AddBlackBtn.gameObject.SetActive(false);
                m_DelBlackBtn.gameObject.SetActive(true);
                m_DelBlackBtn.isEnabled = true;
                m_DelFriendBtn.gameObject.SetActive(false);
                m_AddFriendBtn.gameObject.SetActive(true);
                m_AddFriendBtn.isEnabled = false;

            }
            else
            {
                m_DelBlackBtn.gameObject.SetActive(false);
                m_DelFriendBtn.gameObject.SetActive(false);
                m_AddBlackBtn.gameObject.SetActive(true);
                m_AddFriendBtn.gameObject.SetActive(true);
                m_AddBlackBtn.isEnabled = true;
                m_AddFriendBtn.isEnabled = true;
            }


            // A blocked player who is still followed is unfollowed here with a notice, and the
            // watch button stays disabled.
            m_WatchUnit = XMain.instance.lobby.followPanel.isFollowPlayerExist(m_PlayerBaseInfo.m_PlayerName.text);
            m_WatchBtn.gameObject.SetActive(m_WatchUnit == null);
            m_StopWatchBtn.gameObject.SetActive(m_WatchUnit != null);
            if (m_WatchUnit != null)
            {
                //判断是否为黑名单
                if (bBlock)
                {
                    m_WatchUnit.stopFollow();

                    if (m_PlayerBaseInfo != null)
                        UIMsgBox.Show(string.Format(RentetiaUtility.GetSystemMsg(21199), m_PlayerBaseInfo.m_PlayerName.text));
                    m_WatchBtn.gameObject.SetActive(true);
                    m_WatchBtn.isEnabled = false;
                    m_StopWatchBtn.gameObject.SetActive(false);
                }
                else
                {
                    m_WatchBtn.gameObject.SetActive(false);
                    m_StopWatchBtn.gameObject.SetActive(true);
                }
            }
            else
            {
                m_WatchBtn.gameObject.SetActive(true);
                m_WatchBtn.isEnabled = !bBlock;
                m_StopWatchBtn.gameObject.SetActive(false);
            }
            // Offline overrides the watch state set above: the whisper, watch and card buttons
            // show but are disabled. When the player is online, the card button is left as it was.
            if (m_PlayerBaseInfo.bOffline)
            {
                m_WhisperBtn.gameObject.SetActive(true);
                m_WhisperBtn.isEnabled = false;

                m_WatchBtn.gameObject.SetActive(true);
                m_WatchBtn.isEnabled = false;
                m_StopWatchBtn.gameObject.SetActive(false);

                m_UseCardBtn.gameObject.SetActive(true);
                m_UseCardBtn.isEnabled = false;
            }
            else
            {
                m_WhisperBtn.gameObject.SetActive(true);
                m_WhisperBtn.isEnabled = !bBlock;
            }
            #region 0506遊戲中與上次在線時間
            m_PlayerBaseInfo.UpdateTip();
            #endregion

            // The final collider state follows whatever fill the cooldown logic above left.
            m_CDImgCollider.enabled = m_CDImg.fillAmount > 0f;
        }

        void SetSelfUI()
        {
            m_ActRatio.SetSelfUI();
            m_Achievement.SetSelfUI(); //無法修改成別人
        }

        /// <summary>
        /// Tab callback for the other-player tab set. Tab "Btn1" brings back the menu page; any
        /// other tab closes the card page and hides the menu.
        /// </summary>
        void onClickTab(GameObject go)
        {
            if(go.name == "Btn1")
            {
                if (!m_bSelf)
                    NGUITools.SetActive(m_MenuItemPage.gameObject, true);
            }
            else
            {
                ToggleItemPage(false);
                NGUITools.SetActive(m_MenuItemPage.gameObject, false);
            }
        }

        /// <summary>
        /// Finds the first direct child named "Bg" to anchor against, then instantiates the self or
        /// other prefab and registers it as a tab page. The widget is anchored 7 units in from each
        /// side, 8 from the bottom and 62 from the top of Bg. Without a Bg child, the widget keeps
        /// its prefab layout.
        /// </summary>
        void setPlayerBaseInfo()
        {
            if (m_PlayerBaseInfo == null)
            {
                Transform bgTransform = null;
                for (int i = 0; i < gameObject.transform.childCount; ++i)
                {
                    if (gameObject.transform.GetChild(i).name.Equals("Bg"))
                    {
                        bgTransform = gameObject.transform.GetChild(i).transform;
                        break;
                    }
                }


                if (m_bSelf)
                {
                    GameObject PlayerBase = NGUITools.AddChild(gameObject, p_PlayerBaseInfo_Self);

                    if (PlayerBase != null)
                    {
                        TabSelector tabSelector = TabSelf;
                        if (tabSelector != null)
                        {
                            tabSelector.tabPages[(Int32)InfoType.Self] = PlayerBase;
                            // 教學點：一次導到倉庫
                            if (tabSelector.buttons.Length > mTargetPage)
                            {
                                // Jumps to the requested tab when it exists and hides the hand
                                // tip; an out-of-range mTargetPage leaves the default tab.
                                tabSelector.onClickTab(tabSelector.buttons[mTargetPage]);
                                NGUITools.SetActive(m_GoldPigHandTip, false);
                            }
                        }

                        m_PlayerBaseInfo = PlayerBase.GetComponent<UIPlayerBaseInfo>();
                        if (m_PlayerBaseInfo != null)
                        {
                            UIWidget widget = m_PlayerBaseInfo.GetComponent<UIWidget>();
                            if (widget != null)
                            {
                                if (bgTransform != null)
                                {
                                    widget.leftAnchor.Set(0f, 7);
                                    widget.rightAnchor.Set(1f, -7);
                                    widget.bottomAnchor.Set(0f, 8);
                                    widget.topAnchor.Set(1f, -62);
                                    widget.SetAnchor(bgTransform);
                                }
                            }
                        }

                    }
                }
                else
                {
                    GameObject PlayerBase = NGUITools.AddChild(gameObject, p_PlayerBaseInfo);

                    if (PlayerBase != null)
                    {
                        TabSelector tabSelector = TabOthers;
                        if (tabSelector != null)
                        {
                            // In the other-player tab set the widget is page 0, which is selected
                            // at once, and later tab clicks go to onClickTab.
                            tabSelector.tabPages[0] = PlayerBase;
                            tabSelector.onClickTab(tabSelector.buttons[0]);
                            tabSelector.m_onClickTab = onClickTab;
                        }


                        m_PlayerBaseInfo = PlayerBase.GetComponent<UIPlayerBaseInfo>();
                        if (m_PlayerBaseInfo != null)
                        {
                            UIWidget widget = m_PlayerBaseInfo.GetComponent<UIWidget>();
                            if (widget != null)
                            {
                                if (bgTransform != null)
                                {
                                    widget.leftAnchor.Set(0f, 7);
                                    widget.rightAnchor.Set(1f, -7);
                                    widget.bottomAnchor.Set(0f, 8);
                                    widget.topAnchor.Set(1f, -62);
                                    widget.SetAnchor(bgTransform);
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// For the local player, a true argument forces the tip on and false falls back to the
        /// once-a-day check. For other players the argument is ignored: an active barrier under the
        /// limit flag hides the tip, and otherwise the daily check decides.
        /// </summary>
        public void ShowShinyTip(bool bShow)
        {
            if (m_bSelf)
            {
                if (!bShow)
                {
                    bShow = IsShowGoldPigTip();
                }
            }
            else
            {
                if (shouldLimitGoldPigPage && goldPigPageBarrier.activeSelf)
                {
                    bShow = false;
                }
                else
                {
                    bShow = IsShowGoldPigTip();
                }
            }

            if (bShow)
            {
                // Saves today's local date when the tip shows, so IsShowGoldPigTip returns false
                // until the next calendar day.
                DateTime dt = DateTime.Now;
                PlayerPrefs.SetString(BasicInfo.playerName + "_GoldPigTime", string.Format("{0}/{1:D2}/{2:D2}", dt.Year.ToString(), dt.Month, dt.Day));
            }

            NGUITools.SetActive(m_ActiveGoldPigTip, bShow);
            // Target page 5 keeps the hand tip off even when the tip itself shows.
            if (mTargetPage == 5)
            {
                NGUITools.SetActive(m_GoldPigHandTip, false);
            }
            else
            {
                NGUITools.SetActive(m_GoldPigHandTip, bShow);
            }
        }

        /// <summary>
        /// Returns true when no date is stored, or when the stored date is at least one day before
        /// today. A date saved yesterday gives yesterday &gt;= yesterday, which is true; one saved
        /// today gives false. The stored text must match the "yyyy/MM/dd" shape that ShowShinyTip
        /// writes, or ParseExact throws.
        /// </summary>
        private bool IsShowGoldPigTip()
        {
            string key = BasicInfo.playerName + "_GoldPigTime";
            string preTime = PlayerPrefs.GetString(key, string.Empty);
            if (string.IsNullOrEmpty(preTime))
            {
                return true;
            }

            DateTime dt = DateTime.ParseExact(preTime, "yyyy/MM/dd", new System.Globalization.CultureInfo("zh-TW", true));
            return (DateTime.Now.AddDays(-1).Date >= dt.Date);
        }
    }
}
