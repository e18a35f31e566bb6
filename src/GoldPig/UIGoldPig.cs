/*
 * Drives the gold pig panel in the player info view, for either the local player's pig or another
 * player's. Init waits for pig info to load; then OnLoadingEnd or OnEnable calls BindInfo, which
 * subscribes to stamina and heart count, and UpdateHeart chooses the pig state, dialog and
 * buttons. Playing the pig subscribes to OnResult before sending the request; this is the game
 * button for one's own pig, or a click on another's. HandleResult then starts a frame-counted
 * sequence in Update that ends in a reward popup or a rebind. UnBindInfo disposes the
 * subscriptions and resets the sequence.
 */
using System;
using UnityEngine;
using UniRx;

namespace GoldPig
{
	public class UIGoldPig : MonoBehaviour
	{
		public GoldPigSoundMgr m_SoundMgr;

		public GoldPigHP m_HPFrame;

		public GoldPig m_Pig;

		public GoldPigInfoPage m_InfoPage;

		public UIButton m_btnGame;

		public UIButton m_btnHelp;

		public UISprite m_spBG;

		public UISprite m_spBrand;

		public UISprite m_spBottomFrame;

		public GameObject m_goHelpTitle;

		public GameObject m_goAlreadyHelp;

		public GameObject m_goHeartEffect;

		public GameObject p_pfbRewardMain;

		public GameObject m_goMask;

		public Public.UITextureWithUserPhoto m_HeadShot;

		public UILabel m_txtName;

		public UILabel m_txtNumber;

		/// <summary>
		/// This is the bound info, or null while unbound. Its m_bSelf flag selects the own-pig or
		/// other-player branch in every handler below.
		/// </summary>
		private GoldPigInfo m_PigInfo;

		private IDisposable m_HeartSubscription;

		private IDisposable m_StaminaSubSubscription;

		/// <summary>
		/// Holds the pending OnResult subscription; it is non-null while a play request awaits its
		/// answer, and UpdateHeart is blocked meanwhile.
		/// </summary>
		private IDisposable m_ResultListening;

		/// <summary>
		/// Created by Init and kept through OnDisable, so loading can finish while the panel is
		/// hidden; it is disposed only on re-Init or OnDestroy.
		/// </summary>
		private IDisposable m_LoadingListening;

		private Lobby.PlayerBaseInfo p_BaseInfo;

		/// <summary>
		/// Keeps the result between HandleResult and the Update step that builds the reward popup.
		/// </summary>
		private GoldPigResult m_ResultInfo;

		/// <summary>
		/// True from Init until the first OnLoadingEnd; while set, OnEnable shows the loading
		/// indicator instead of binding.
		/// </summary>
		private bool m_bLoading;

		/// <summary>
		/// Selects the sequence run by Update: 0 is none, 1 is the own-pig reward popup, and 2 is
		/// the other-pig help reaction.
		/// </summary>
		private int m_iAniStep;

		/// <summary>
		/// Counts Update calls within the current sequence; it is reset to 0 only by UnBindInfo.
		/// </summary>
		private int m_iTickTime;

		/// <summary>
		/// Call this before the panel is enabled. Any earlier loading subscription is replaced, so
		/// only one OnLoadingEnd listener exists.
		/// </summary>
		public void Init(ref Lobby.PlayerBaseInfo BaseInfo)
		{
			this.p_BaseInfo = BaseInfo;
			this.m_bLoading = true;
			if (this.m_LoadingListening != null)
			{
				this.m_LoadingListening.Dispose();
				this.m_LoadingListening = null;
			}
			this.m_LoadingListening = XMain.instance.lobby.GoldPigMgr.OnPigInfoChanged.Subscribe(delegate(GoldPigInfo Info)
			{
				this.OnLoadingEnd(Info);
			});
		}

		public void OnLoadingEnd(GoldPigInfo Info)
		{
			// Acts only on the first notification after Init. The passed Info is then replaced by
			// the self or other info, chosen by the player info view's m_bSelf.
			if (this.m_bLoading)
			{
				XMain.instance.DestroyLoading();
				this.m_bLoading = false;
				// While the panel is hidden nothing is bound here; OnEnable binds later, once
				// m_bLoading is false.
				if (base.transform.parent.gameObject.activeSelf)
				{
					if (XMain.instance.lobby.m_UIPlayerInfo.m_bSelf)
					{
						Info = XMain.instance.lobby.GoldPigMgr.m_SelfInfo;
					}
					else
					{
						Info = XMain.instance.lobby.GoldPigMgr.m_OtherInfo;
					}
					this.BindInfo(Info);
				}
			}
		}

		public void BindInfo(GoldPigInfo Info)
		{
			// UnBindInfo disposes older subscriptions and zeroes m_iAniStep and m_iTickTime.
			// Rebinding the same info is therefore how sequences restore the normal display.
			this.UnBindInfo();
			this.m_PigInfo = Info;
			this.m_Pig.ShowHand = !this.m_PigInfo.m_bSelf;
			// UpdateHeart's other-player branch reads m_goAlreadyHelp and m_txtNumber, which
			// UpdateStamina writes, so the stamina subscription is set up first.
			this.m_StaminaSubSubscription = XMain.instance.lobby.GoldPigMgr.Stamina.Subscribe(delegate(int x)
			{
				this.UpdateStamina(x);
			});
			this.m_HeartSubscription = this.m_PigInfo.HeartNum.Subscribe(delegate(int x)
			{
				this.UpdateHeart();
			});
			this.m_txtName.text = this.m_PigInfo.m_sPlayerName;
			this.m_HeadShot.LoadPhotoWithCache(this.m_PigInfo.m_sPlayerName);
			this.m_spBG.spriteName = this.m_PigInfo.m_bSelf ? "bg" : "bg_2";
		}

		/// <summary>
		/// Leaves the pig idle and unclickable, with no info and an empty name and photo.
		/// </summary>
		public void UnBindInfo()
		{
			if (this.m_HeartSubscription != null)
			{
				this.m_HeartSubscription.Dispose();
				this.m_HeartSubscription = null;
			}
			if (this.m_StaminaSubSubscription != null)
			{
				this.m_StaminaSubSubscription.Dispose();
				this.m_StaminaSubSubscription = null;
			}
			if (this.m_ResultListening != null)
			{
				this.m_ResultListening.Dispose();
				this.m_ResultListening = null;
			}
			this.m_PigInfo = null;
			this.m_HeadShot.Reset();
			this.m_txtName.text = string.Empty;
			this.m_Pig.BtnEnabled = false;
			this.m_Pig.SetStatus(GoldPig.PigStatus.Idle);
			this.m_iAniStep = 0;
			this.m_iTickTime = 0;
			NGUITools.SetActive(this.m_goHeartEffect, false);
		}

		/// <summary>
		/// Handlers are wired once here, not in OnEnable, so enable and disable cycles add no
		/// duplicate callbacks.
		/// </summary>
		private void Awake()
		{
			this.m_Pig.OnPigClick += new Action(this.OnPigClick);
			this.m_Pig.OnChangeGoldEnd += new Action(this.OnChangeGoldEnd);
			EventDelegate.Add(this.m_btnGame.onClick, new EventDelegate.Callback(this.OnBtnGameClick));
			EventDelegate.Add(this.m_btnHelp.onClick, new EventDelegate.Callback(this.OnBtnHelpClick));
			NGUITools.SetActive(this.m_goMask, false);
			this.m_SoundMgr.Init();
		}

		private void OnEnable()
		{
			this.m_InfoPage.Hide();
			// Without a player info view there is no self or other choice, so nothing is bound.
			if (XMain.instance.lobby.m_UIPlayerInfo == null)
			{
				return;
			}
			NGUITools.SetActive(XMain.instance.lobby.m_UIPlayerInfo.m_GoldPigHandTip, false);
			// Still loading: show the indicator and leave binding to OnLoadingEnd.
			if (this.m_bLoading)
			{
				XMain.instance.ShowLoading(null, 0, true);
				return;
			}
			GoldPigInfo info;
			if (XMain.instance.lobby.m_UIPlayerInfo.m_bSelf)
			{
				info = XMain.instance.lobby.GoldPigMgr.m_SelfInfo;
			}
			else
			{
				info = XMain.instance.lobby.GoldPigMgr.m_OtherInfo;
			}
			this.BindInfo(info);
		}

		private void OnDisable()
		{
			this.UnBindInfo();
			// Channel 0 is stopped separately, when the reward popup closes.
			GoldPigSoundMgr.Instance.StopChannel(1);
			GoldPigSoundMgr.Instance.StopChannel(2);
		}

		/// <summary>
		/// Counts frames, not seconds. Step 1 waits until the counter reaches 60, then hides the
		/// info page and adds the reward popup once. Step 2 shows dialog 8 at 120 and rebinds at
		/// 270, which resets both the step and the counter through UnBindInfo.
		/// </summary>
		private void Update()
		{
			if (this.m_iAniStep == 1)
			{
				if (this.m_iTickTime >= 60)
				{
					this.m_InfoPage.Hide();
					GameObject rewardObject = NGUITools.AddChild(base.gameObject, this.p_pfbRewardMain);
					// Copies the prefab's own local position onto the instance, so it sits where
					// the prefab was laid out.
					rewardObject.transform.localPosition = this.p_pfbRewardMain.transform.localPosition;
					GoldPigRewardMain rewardMain = rewardObject.GetComponent<GoldPigRewardMain>();
					rewardMain.SetResult(ref this.m_ResultInfo);
					// The handler captures this instance, so the close button destroys this popup.
					EventDelegate.Add(rewardMain.m_btnClose.onClick, delegate
					{
						this.OnRewardBtnCloseClick(rewardObject);
					});
					// Clearing the step prevents a second popup; the counter keeps its value until
					// the next bind.
					this.m_iAniStep = 0;
				}
				this.m_iTickTime++;
			}
			else if (this.m_iAniStep == 2)
			{
				if (this.m_iTickTime == 120)
				{
					this.m_Pig.SetDialog(8, true);
					this.m_Pig.SetStatus(GoldPig.PigStatus.Speak);
				}
				else if (this.m_iTickTime == 270)
				{
					this.BindInfo(this.m_PigInfo);
					// Returning skips the increment, since BindInfo has already reset the counter.
					return;
				}
				this.m_iTickTime++;
			}
		}

		private void UpdateHeart()
		{
			// Skipped while a request is pending or a sequence runs, so heart changes caused by
			// the result do not override the Happy animation. The rebind that follows refreshes
			// the display.
			if (this.m_ResultListening != null || this.m_iAniStep != 0)
			{
				return;
			}
			if (this.m_PigInfo.m_bSelf)
			{
				NGUITools.SetActive(this.m_spBrand.gameObject, false);
				NGUITools.SetActive(this.m_Pig.gameObject, true);
				// Own pig, checked in order: level below 30 is locked; a negative heart count is
				// sleeping; fewer than GoldHeartCount hearts is clickable with the HP frame;
				// otherwise ChangeGold. Example: level 40 with 0 hearts takes the third branch
				// whenever GoldHeartCount is positive.
				bool showBottomFrame = false;
				if (this.p_BaseInfo.Lv < 30)
				{
					this.m_Pig.SetType(GoldPig.PigType.Normal);
					this.m_Pig.SetDialog(5, false);
					this.m_Pig.SetStatus(GoldPig.PigStatus.Walk);
					this.m_Pig.BtnEnabled = false;
					NGUITools.SetActive(this.m_HPFrame.gameObject, false);
					NGUITools.SetActive(this.m_btnGame.gameObject, false);
					this.m_spBottomFrame.spriteName = "lock";
					this.m_spBottomFrame.MakePixelPerfect();
					showBottomFrame = true;
				}
				else if (this.m_PigInfo.HeartNum.Value < 0)
				{
					this.m_Pig.SetStatus(GoldPig.PigStatus.Sleep);
					this.m_Pig.BtnEnabled = false;
					NGUITools.SetActive(this.m_HPFrame.gameObject, false);
					NGUITools.SetActive(this.m_btnGame.gameObject, false);
					this.m_spBottomFrame.spriteName = "already";
					this.m_spBottomFrame.MakePixelPerfect();
					showBottomFrame = true;
				}
				else if (this.m_PigInfo.HeartNum.Value < GoldPigInfo.GoldHeartCount)
				{
					this.m_Pig.SetType(GoldPig.PigType.Normal);
					this.m_Pig.SetDialog(1, true);
					this.m_Pig.SetStatus(GoldPig.PigStatus.Speak);
					this.m_Pig.BtnEnabled = true;
					NGUITools.SetActive(this.m_HPFrame.gameObject, true);
					NGUITools.SetActive(this.m_btnGame.gameObject, false);
					this.m_HPFrame.SetHeart(this.m_PigInfo.HeartNum.Value);
				}
				else
				{
					this.m_Pig.SetStatus(GoldPig.PigStatus.ChangeGold);
					this.m_Pig.BtnEnabled = false;
					NGUITools.SetActive(this.m_HPFrame.gameObject, false);
					NGUITools.SetActive(this.m_btnGame.gameObject, true);
					// The game button is shown disabled; OnChangeGoldEnd enables it when the
					// ChangeGold animation ends.
					this.m_btnGame.isEnabled = false;
				}
				NGUITools.SetActive(this.m_spBottomFrame.gameObject, showBottomFrame);
			}
			else
			{
				// Other player's pig: Platform 255, a level below 30 and a negative heart count
				// each show a brand sprite instead of the pig, checked in that order.
				if (this.p_BaseInfo.Platform == 255)
				{
					this.m_spBrand.spriteName = "brand_2";
					NGUITools.SetActive(this.m_spBrand.gameObject, true);
					NGUITools.SetActive(this.m_Pig.gameObject, false);
					NGUITools.SetActive(this.m_HPFrame.gameObject, false);
				}
				else if (this.p_BaseInfo.Lv < 30)
				{
					this.m_spBrand.spriteName = "brand_3";
					NGUITools.SetActive(this.m_spBrand.gameObject, true);
					NGUITools.SetActive(this.m_Pig.gameObject, false);
					NGUITools.SetActive(this.m_HPFrame.gameObject, false);
				}
				else if (this.m_PigInfo.HeartNum.Value < 0)
				{
					this.m_spBrand.spriteName = "brand_1";
					NGUITools.SetActive(this.m_spBrand.gameObject, true);
					NGUITools.SetActive(this.m_Pig.gameObject, false);
					NGUITools.SetActive(this.m_HPFrame.gameObject, false);
				}
				else if (this.m_PigInfo.HeartNum.Value < GoldPigInfo.GoldHeartCount)
				{
					NGUITools.SetActive(this.m_spBrand.gameObject, false);
					NGUITools.SetActive(this.m_Pig.gameObject, true);
					this.m_Pig.SetType(GoldPig.PigType.Normal);
					// This check uses the local player's level, not p_BaseInfo.
					if (Lobby.BasicInfo.Level < 30)
					{
						this.m_Pig.SetDialog(7, false);
						this.m_Pig.SetStatus(GoldPig.PigStatus.Question);
						this.m_Pig.BtnEnabled = false;
					}
					else if (this.m_goAlreadyHelp.activeSelf || this.m_txtNumber.text == "0")
					{
						this.m_Pig.SetDialog(4, false);
						this.m_Pig.SetStatus(GoldPig.PigStatus.Question);
						this.m_Pig.BtnEnabled = false;
					}
					else
					{
						this.m_Pig.SetDialog(6, true);
						this.m_Pig.SetStatus(GoldPig.PigStatus.Speak);
						this.m_Pig.BtnEnabled = true;
					}
					NGUITools.SetActive(this.m_HPFrame.gameObject, true);
					this.m_HPFrame.SetHeart(this.m_PigInfo.HeartNum.Value);
				}
				else
				{
					NGUITools.SetActive(this.m_spBrand.gameObject, false);
					NGUITools.SetActive(this.m_Pig.gameObject, true);
					this.m_Pig.SetStatus(GoldPig.PigStatus.ChangeGold);
					this.m_Pig.BtnEnabled = false;
					NGUITools.SetActive(this.m_HPFrame.gameObject, false);
				}
				NGUITools.SetActive(this.m_btnGame.gameObject, false);
				NGUITools.SetActive(this.m_spBottomFrame.gameObject, false);
			}
		}

		/// <summary>
		/// For another's pig, once the local player's name is in m_Helpers, the number is left
		/// unchanged and the already-helped marker replaces the help title.
		/// </summary>
		private void UpdateStamina(int Stamina)
		{
			if (this.m_PigInfo.m_bSelf)
			{
				this.m_txtNumber.text = Stamina.ToString();
				NGUITools.SetActive(this.m_goHelpTitle, true);
				NGUITools.SetActive(this.m_goAlreadyHelp, false);
				return;
			}
			if (!this.m_PigInfo.m_Helpers.Contains(Lobby.BasicInfo.playerName))
			{
				this.m_txtNumber.text = Stamina.ToString();
				NGUITools.SetActive(this.m_goHelpTitle, true);
				NGUITools.SetActive(this.m_goAlreadyHelp, false);
				return;
			}
			NGUITools.SetActive(this.m_goHelpTitle, false);
			NGUITools.SetActive(this.m_goAlreadyHelp, true);
		}

		/// <summary>
		/// Only the loading subscription outlives OnDisable, so it is the only one released here.
		/// </summary>
		private void OnDestroy()
		{
			if (this.m_LoadingListening != null)
			{
				this.m_LoadingListening.Dispose();
				this.m_LoadingListening = null;
			}
		}

		private void HandleResult(GoldPigResult result)
		{
			// Disposing first means each request handles a single result.
			if (this.m_ResultListening != null)
			{
				this.m_ResultListening.Dispose();
				this.m_ResultListening = null;
			}
			GoldPigSoundMgr.Instance.StopChannel(2);
			// Closes the loading indicator opened by OnBtnGameClick.
			XMain.instance.DestroyLoading();
			// Own pig: keep the result and start step 1, which shows the reward popup 60 frames
			// later. Other pig: show the heart effect and the new heart count, then step 2 rebinds
			// after 270 frames.
			if (this.m_PigInfo.m_bSelf)
			{
				this.m_ResultInfo = result;
				this.m_Pig.SetStatus(GoldPig.PigStatus.Happy);
				this.m_Pig.BtnEnabled = false;
				this.m_iAniStep = 1;
				return;
			}
			NGUITools.SetActive(this.m_goHeartEffect, true);
			this.m_Pig.SetStatus(GoldPig.PigStatus.Happy);
			this.m_HPFrame.SetHeart(this.m_PigInfo.HeartNum.Value);
			GoldPigSoundMgr.Instance.PlaySound(10);
			this.m_iAniStep = 2;
		}

		/// <summary>
		/// Raised by the pig after its ChangeGold animation; for one's own pig, this is where the
		/// game button becomes usable.
		/// </summary>
		private void OnChangeGoldEnd()
		{
			if (this.m_PigInfo.m_bSelf)
			{
				this.m_Pig.SetDialog(2, true);
				this.m_Pig.SetStatus(GoldPig.PigStatus.Speak);
				this.m_Pig.BtnEnabled = true;
				this.m_btnGame.isEnabled = true;
				return;
			}
			this.m_Pig.SetDialog(3, false);
			this.m_Pig.SetStatus(GoldPig.PigStatus.Walk);
		}

		private void OnPigClick()
		{
			// Clicking one's own pig only shows dialog 8; no request is sent.
			if (this.m_PigInfo.m_bSelf)
			{
				this.m_Pig.BtnEnabled = false;
				this.m_Pig.SetDialog(8, true);
				this.m_Pig.SetStatus(GoldPig.PigStatus.Speak);
			}
			else
			{
				this.m_Pig.BtnEnabled = false;
				if (this.m_ResultListening != null)
				{
					this.m_ResultListening.Dispose();
				}
				// The subscription is made before TxPlayPig_Other, so the answer cannot arrive
				// with no listener. The pig stays unclickable until the rebind.
				this.m_ResultListening = XMain.instance.lobby.GoldPigMgr.OnResult.Subscribe(new Action<GoldPigResult>(this.HandleResult));
				XMain.instance.lobby.GoldPigMgr.TxPlayPig_Other(this.m_PigInfo.m_sPlayerName);
			}
			GoldPigSoundMgr.Instance.PlaySound(19);
		}

		/// <summary>
		/// Inputs and the mask stay locked through the result, the 60-frame wait and the reward
		/// popup; only OnRewardBtnCloseClick hides the mask again.
		/// </summary>
		private void OnBtnGameClick()
		{
			XMain.instance.ShowLoading(null, 0, true);
			this.m_btnGame.isEnabled = false;
			this.m_Pig.BtnEnabled = false;
			NGUITools.SetActive(this.m_goMask, true);
			GoldPigSoundMgr.Instance.StopChannel(2);
			this.m_Pig.SetStatus(GoldPig.PigStatus.Idle);
			if (this.m_ResultListening != null)
			{
				this.m_ResultListening.Dispose();
			}
			this.m_ResultListening = XMain.instance.lobby.GoldPigMgr.OnResult.Subscribe(new Action<GoldPigResult>(this.HandleResult));
			XMain.instance.lobby.GoldPigMgr.TxPlayPig_Self();
			GoldPigSoundMgr.Instance.PlaySound(18);
		}

		private void OnRewardBtnCloseClick(GameObject go)
		{
			NGUITools.SetActive(this.m_goMask, false);
			NGUITools.Destroy(go);
			GoldPigSoundMgr.Instance.StopChannel(0);
			// Music is unmuted only when the game has not switched away. The rebind then refreshes
			// the panel from the current info.
			if (!GameFramework.isChangedToGame)
			{
				MusicPlayer.Unmute();
			}
			this.BindInfo(this.m_PigInfo);
		}

		private void OnBtnHelpClick()
		{
			this.m_InfoPage.Open();
		}
	}
}
