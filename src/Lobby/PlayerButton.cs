/*
 * A list-row action button for one player that shows and toggles one relationship (friend,
 * blacklist or follow) or opens a whisper chat. SetPlayer runs Init lazily once, then sets the
 * sprite and enabled state from the relationship flags. Clicks on friend, blacklist and
 * stop-follow open an OK/Cancel box in a coroutine; on OK the button shows a loading indicator and
 * sends the request. For friend and blacklist it also listens for the relationship change, and
 * that handler unsubscribes, clears the loading indicator and reports the result. Sprites go to
 * m_spIcon when it is assigned, otherwise to the button's own state sprites through SetBtnSprite.
 */
using System.Collections;
using UnityEngine;
using Public;
using Utility;

namespace Lobby
{
	//所有好友需以此PlayerButton做基本資料的管理、UI expand時的基本按鈕
	[ExecuteInEditMode]
	public class PlayerButton : MonoBehaviour
	{
		/// <summary>
		/// Click target, and also the widget whose state sprites show the relationship when
		/// m_spIcon is not assigned; its isEnabled reflects conflicts such as friend versus
		/// blacklist.
		/// </summary>
		[SerializeField]
		private UIButton m_btn;

		[SerializeField]
		private UISprite m_spIcon;

		/// <summary>
		/// Chooses which relationship this instance shows and acts on; it is set in the inspector
		/// and read by every switch below.
		/// </summary>
		[SerializeField]
		private PlayerBtnType m_BtnType;

		public enum PlayerBtnType
		{
			Friend,
			Black,
			Whisper,
			Follow,
		}


		private string m_PlayerName;
		/// <summary>
		/// Stays true until Init has run, so the click handler and event subscriptions are added
		/// only on the first SetPlayer call.
		/// </summary>
		private bool m_bInit = true;

		/// <summary>
		/// Follow buttons subscribe to follow-panel changes, if that panel exists, and to player
		/// status changes; every type registers OnBtnClick on the button.
		/// </summary>
		public void Init()
		{
			if (m_BtnType == PlayerBtnType.Follow)
			{
				FollowPanel followPanel = XMain.instance.lobby.followPanel;
				if (followPanel != null)
				{
					followPanel.OnFollowChanged += OnFollowChanged;
				}

				ChatRoom.GetPlayerDataCenter().OnPlayerStatusChanged += OnPlayerStatusChanged;
			}

			EventDelegate.Add(m_btn.onClick, OnBtnClick);

			m_bInit = false;
		}

		/// <summary>
		/// Binds the button to a player name and refreshes it; for the local player's own name the
		/// button is disabled and the relationship is not applied.
		/// </summary>
		public void SetPlayer(string sName, PlayerRelationship relationship)
		{
			//在update外面把init做掉，避免function call in function call
			if (m_bInit)
			{
				Init();
			}

			m_PlayerName = sName;

			if (BasicInfo.playerName == m_PlayerName)
			{
				m_btn.isEnabled = false;
				return;
			}

			SetRelationship(relationship);
		}

		private void SetType(PlayerBtnType eType)
		{
			if (m_spIcon == null)
            {
				return;
            }

			switch (eType)
			{
				case PlayerBtnType.Friend:
					m_spIcon.spriteName = "Icon_Friend1";
					break;

				case PlayerBtnType.Black:
					m_spIcon.spriteName = "Icon_Black1";
					break;

				case PlayerBtnType.Whisper:
					m_spIcon.spriteName = "Icon_SecretChat";
					break;

				case PlayerBtnType.Follow:
					m_spIcon.spriteName = "Icon_Follow1";
					break;
			}
		}

		/// <summary>
		/// Flags are tested with bitwise AND, so one value can carry Friend and Black at once.
		/// Friend and Black disable each other: a value with Black set disables the Friend button,
		/// and Friend set disables the Black button, while Whisper is disabled only by Black.
		/// </summary>
		private void SetRelationship(PlayerRelationship value)
		{
			switch (m_BtnType)
			{
				case PlayerBtnType.Friend:
					if (m_spIcon != null)
                    {
						if ((value & PlayerRelationship.Friend) > 0)
						{
							m_spIcon.spriteName = "Icon_Friend2";
						}
						else
						{
							m_spIcon.spriteName = "Icon_Friend1";
						}
					}
					else
                    {
						if ((value & PlayerRelationship.Friend) > 0)
							SetBtnSprite("Btn_ListDelF");
						else
							SetBtnSprite("Btn_ListAddF");
					}
					m_btn.isEnabled = (value & PlayerRelationship.Black) <= 0;
					break;

				case PlayerBtnType.Black:
					if (m_spIcon != null) {
						if ((value & PlayerRelationship.Black) > 0)
						{
							m_spIcon.spriteName = "Icon_Black2";
						}
						else
						{
							m_spIcon.spriteName = "Icon_Black1";
						}
					}
					else
                    {
						if ((value & PlayerRelationship.Black) > 0)
							SetBtnSprite("Btn_ListDelBlack");
						else
							SetBtnSprite("Btn_ListAddBlack");
					}
					m_btn.isEnabled = (value & PlayerRelationship.Friend) <= 0;
					break;

				case PlayerBtnType.Whisper:
					m_btn.isEnabled = (value & PlayerRelationship.Black) <= 0;
					break;

				case PlayerBtnType.Follow:
					bool bOffLine = false;
					// If the data center does not know the player, the player is treated as
					// online.
					Player player = ChatRoom.GetPlayerDataCenter().GetPlayer(m_PlayerName);
					if (player != null)
                    {
						bOffLine = player.Status.Value == PlayerStatus.Offline;
					}
					UpdateUI_Follow(bOffLine, (value & PlayerRelationship.Black) > 0);
					break;
			}
		}

		/// <summary>
		/// Fires for any player's follow change; only a Follow button bound to the same name
		/// reacts, clearing the loading indicator and showing the followed or unfollowed look.
		/// </summary>
		private void OnFollowChanged(string sPlayerName)
		{
			if (m_BtnType != PlayerBtnType.Follow)
            {
				return;
			}

			if (sPlayerName != m_PlayerName)
            {
				return;
			}

			XMain.instance.DestroyLoading();

			FollowUnit followUnit = XMain.instance.lobby.followPanel.isFollowPlayerExist(m_PlayerName);
			if (m_spIcon != null)
			{
				m_spIcon.spriteName = followUnit != null ? "Icon_Follow1" : "Icon_Follow2";
			}
            else
            {
				SetBtnSprite(followUnit != null ? "Btn_ListFollow" : "Btn_ListUnfollow");
			}
		}

		/// <summary>
		/// Reads the current flags from the data center rather than the value passed to SetPlayer,
		/// so clicks act on the latest state; an unknown player counts as having no relationship.
		/// </summary>
		private bool HasRelationship(PlayerRelationship relationship)
		{
			Player player = ChatRoom.GetPlayerDataCenter().GetPlayer(m_PlayerName);
			if (player != null)
			{
				return player.HasRelationship(relationship);
			}
			return false;
		}

		private void OnPlayerStatusChanged(string playerName, PlayerStatus oldStatus, PlayerStatus newStatus)
		{
			if (playerName != m_PlayerName)
			{
				return;
			}

			// Blacklist state is read again here because the status event carries no relationship.
			UpdateUI_Follow(newStatus == PlayerStatus.Offline, HasRelationship(PlayerRelationship.Black));
		}

		/// <summary>
		/// Offline players get the Icon_Follow1 / Btn_ListFollow look and a disabled button. Online
		/// players get the look chosen by the follow-panel lookup and are disabled only when
		/// blacklisted.
		/// </summary>
		private void UpdateUI_Follow(bool isOffline, bool isBlack)
        {
			if (isOffline)
			{
				if (m_spIcon != null)
				{
					m_spIcon.spriteName = "Icon_Follow1";
				}
                else
                {
					SetBtnSprite("Btn_ListFollow");
				}
				m_btn.isEnabled = false;
			}
			else
			{
				FollowUnit followUnit = XMain.instance.lobby.followPanel.isFollowPlayerExist(m_PlayerName);
				if (m_spIcon != null)
				{
					m_spIcon.spriteName = followUnit != null ? "Icon_Follow1" : "Icon_Follow2";
				}
                else
                {
					SetBtnSprite(followUnit != null ? "Btn_ListFollow" : "Btn_ListUnfollow");
				}
				m_btn.isEnabled = !isBlack;
			}

		}
		/// <summary>
		/// Friend and Black toggle: an existing flag opens the remove dialog, otherwise the add
		/// dialog opens. Follow adds at once with no dialog and shows loading only when
		/// addFollowPlayer returns true; stopping a follow asks first.
		/// </summary>
		private void OnBtnClick()
		{
			switch (this.m_BtnType)
			{
				case PlayerBtnType.Friend:
					if (HasRelationship(PlayerRelationship.Friend))
                    {
						StartCoroutine(this.OpenRemovePlayer());
					}
					else
                    {
						StartCoroutine(this.OpenAddPlayer(m_BtnType));
					}
					break;

				case PlayerBtnType.Black:
					if (HasRelationship(PlayerRelationship.Black))
                    {
						StartCoroutine(this.OpenRemovePlayer());
					}
					else
					{
						StartCoroutine(this.OpenAddPlayer(m_BtnType));
					}
					break;

				case PlayerBtnType.Follow:
					FollowUnit clickFollowUnit = XMain.instance.lobby.followPanel.isFollowPlayerExist(m_PlayerName);
					if (clickFollowUnit == null)
					{
						if (XMain.instance.lobby.followPanel.addFollowPlayer(m_PlayerName))
						{
							XMain.instance.ShowLoading(null, 5, true);
						}
					}
                    else
                    {
						StartCoroutine(this.OpenStopFollow(clickFollowUnit));
                    }
					break;

				case PlayerBtnType.Whisper:
					XMain.instance.lobby.ChatRoom.OpenPlayerChatRecord(m_PlayerName);
					break;
			}
		}

		private WaitUIMsgBox ShowStopFollowMsgBox()
		{
			return new WaitUIMsgBox(RentetiaUtility.GetSystemMsg(21154), MsgBoxType.MsgBoxType_OkCancel);
		}

		/// <summary>
		/// Cancel ends the coroutine with nothing sent. On OK, loading is shown before stopFollow,
		/// and OnFollowChanged clears it later.
		/// </summary>
		private IEnumerator OpenStopFollow(FollowUnit followUnit)
		{
			{
				WaitUIMsgBox msgBox = this.ShowStopFollowMsgBox();
				yield return msgBox;
				if (!msgBox.IsOk)
				{
					yield break;
				}
				XMain.instance.ShowLoading(null, 5, true);
				followUnit.stopFollow();
			}
			yield break;
		}

		private WaitUIMsgBox ShowRemovePlayerMsgBox()
		{
			return new WaitUIMsgBox(RentetiaUtility.GetSystemMsg(30005) + this.m_PlayerName + "?", MsgBoxType.MsgBoxType_OkCancel);
		}

		/// <summary>
		/// Subscribes to relationship changes before sending the request, so the reply handler can
		/// clear the loading indicator and report the outcome.
		/// </summary>
		private IEnumerator OpenRemovePlayer()
		{
            {
                WaitUIMsgBox msgBox = this.ShowRemovePlayerMsgBox();
                yield return msgBox;
                if (!msgBox.IsOk)
                {
                    yield break;
                }
                ChatRoom.GetPlayerDataCenter().OnPlayerRelationshipChanged += this.OnPlayerRelationshipChanged;
                XMain.instance.ShowLoading(null, 5, true);
                ChatRoom.GetPlayerDataCenter().SendRemovePlayer(this.m_PlayerName);
            }
			yield break;
		}
		/// <summary>
		/// For a type other than Friend or Black, the message text stays empty.
		/// </summary>
		private WaitUIMsgBox ShowAddPlayerMsgBox(PlayerBtnType type)
		{
			string text = string.Empty;
			if (type == PlayerBtnType.Friend)
			{
				text = string.Format(RentetiaUtility.GetSystemMsg(30031), this.m_PlayerName);
			}
            else 
			if (type == PlayerBtnType.Black)
			{
				text = string.Format(RentetiaUtility.GetSystemMsg(30032), this.m_PlayerName);
			}
			return new WaitUIMsgBox(text, MsgBoxType.MsgBoxType_OkCancel);
		}

		private IEnumerator OpenAddPlayer(PlayerBtnType type)
		{
            {
                WaitUIMsgBox msgBox = this.ShowAddPlayerMsgBox(type);
                yield return msgBox;
                if (!msgBox.IsOk)
                {
                    yield break;
                }

                ChatRoom.GetPlayerDataCenter().OnPlayerRelationshipChanged += this.OnPlayerRelationshipChanged;
                XMain.instance.ShowLoading(null, 5, true);
                if (type == PlayerBtnType.Friend)
                {
                    ChatRoom.GetPlayerDataCenter().SendAddFriend(this.m_PlayerName);
                }
                else
                {
                    ChatRoom.GetPlayerDataCenter().SendAddBlack(this.m_PlayerName);
                }
            }
			yield break;
		}

		/// <summary>
		/// On an error message the handler shows it and unsubscribes, whatever player the error
		/// concerns. A success for another name is ignored and keeps the subscription. The text
		/// shown depends on whether the relevant flag is set in newValue, so one handler reports
		/// both adding and removing.
		/// </summary>
		private void OnPlayerRelationshipChanged(string playerName, PlayerRelationship oldValue, PlayerRelationship newValue, string errorMessage)
		{
			if (!string.IsNullOrEmpty(errorMessage))
			{
				UIMsgBox.Show(errorMessage, null, null, MsgBoxType.MsgBoxType_Ok, 0f);

				ChatRoom.GetPlayerDataCenter().OnPlayerRelationshipChanged -= this.OnPlayerRelationshipChanged;
				XMain.instance.DestroyLoading();

				return;
			}
			if (playerName != this.m_PlayerName)
			{
				return;
			}
			ChatRoom.GetPlayerDataCenter().OnPlayerRelationshipChanged -= this.OnPlayerRelationshipChanged;
			XMain.instance.DestroyLoading();
            if (m_BtnType == PlayerBtnType.Friend)
            {
				if ((newValue & PlayerRelationship.Friend) > 0)
				{
					UIMsgBox.Show("新增【" + playerName + "】至好友列表成功", null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				}
				else
				{
					UIMsgBox.Show("【" + playerName + "】已成功自好友列表中刪除", null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				}
			}
			else 
            if (m_BtnType == PlayerBtnType.Black)
            {
				if ((newValue & PlayerRelationship.Black) > 0)
				{
					UIMsgBox.Show("新增【" + playerName + "】至黑名單成功", null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				}
				else
				{
					UIMsgBox.Show("【" + playerName + "】已成功自黑名單中刪除", null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				}
			}
		}


		/// <summary>
		/// Builds the state sprite names by suffix: for example, Btn_ListAddF gives Btn_ListAddF1
		/// for normal and hover, Btn_ListAddF3 for pressed and Btn_ListAddF4 for disabled. SetState
		/// with the current state applies the change at once.
		/// </summary>
		private void SetBtnSprite(string spriteName)
        {
			//Caution: pressedSprite shall be the third image !
			m_btn.normalSprite = spriteName + "1";
			m_btn.hoverSprite = spriteName + "1";
			m_btn.pressedSprite = spriteName + "3";
			m_btn.disabledSprite = spriteName + "4";
			m_btn.SetState(m_btn.state, true);
		}
	}
}
