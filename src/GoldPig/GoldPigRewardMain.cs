/*
 * Runs a timed pick-an-envelope reward screen: once SetResult supplies the outcome, Update steps a
 * frame-counted state machine from a fading door, through a countdown in which the player (or a
 * random pick on timeout) chooses one of a grid of envelopes, to an opening effect and a result
 * popup. SetStep resets the shared tick counter and does each state's entry work. Closing the
 * popup moves to End, which fills the other envelopes and shows the final reward. The share
 * buttons capture the screen and post it to chat or another app, with mShareScreenShotTask
 * blocking overlapping shares and closing.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Lobby;
using Utility;

namespace GoldPig
{
  public class GoldPigRewardMain : MonoBehaviour
  {
    /// <summary>
    /// Used both when capturing and when building the path under Application.persistentDataPath, so
    /// the two file lookups must agree.
    /// </summary>
    private static readonly string ScreenShotFileName = "ScreenShot_GoldPig.png";

    #region enum
    /// <summary>
    /// Update handles only OpenDoor, ChosenPack and OpenPack; Idle waits for SetResult, Result
    /// waits for the popup's close button, and End waits for nothing further.
    /// </summary>
    private enum enuStep
    {
      Idle = 0,
      OpenDoor,
      ChosenPack,
      OpenPack,
      Result,
      End,
    }
    #endregion enum

    #region var
    private enuStep m_eStep = enuStep.Idle;
    /// <summary>
    /// Set by SetResult and read in Result, End and the share callbacks, so those steps need it
    /// assigned first.
    /// </summary>
    private GoldPigResult m_ResultInfo = null;
    /// <summary>
    /// Index into m_AllEnvelopes of the chosen envelope; it also places the open effect and is
    /// excluded when the other envelopes are filled.
    /// </summary>
    private int m_ClickIndex = 0;
    /// <summary>
    /// Counts Update calls since the last SetStep, so every duration below is in frames and not
    /// seconds.
    /// </summary>
    private int m_iTickTime = 0;

    private List<GoldPigEnvelope> m_AllEnvelopes = new List<GoldPigEnvelope>();
    /// <summary>
    /// Filler money values used only when AllNoGoal is empty: BigWins rarely, SmallWins for two to
    /// four envelopes.
    /// </summary>
    private int[] BigWins = new int[] { 10000, 1000, 100 };
    private int[] SmallWins = new int[] { 10, 20, 30, 40, 50 };
    #endregion var

    #region prop
    /// <summary>
    /// Indexed both by GoldPigRewardType cast to int and by m_ResultInfo.iType, so the array order
    /// must match those values.
    /// </summary>
    public GoldPigReward[] m_Rewards = null;
    public UIPanel m_Panel = null;
    public GameObject m_goDoor = null;
    public GameObject m_goEnvelopeLayer = null;
    public GameObject m_goOpenEffect = null;
    public GameObject p_pfbEnvelope = null;

    public UIButton m_btnClose = null;
    public UILabel m_txtCount = null;
    public UILabel m_txtReward_Card = null;
    public UILabel m_txtReward_Coin = null;
    #endregion prop

    /// <summary>
    /// Goes straight to OpenDoor without passing through Idle, so the Idle reset of envelopes and
    /// labels happens only via Awake here.
    /// </summary>
    public void SetResult(ref GoldPigResult result)
    {
      m_ResultInfo = result;
      SetStep(enuStep.OpenDoor);
    }

    void Awake()
    {
      m_AllEnvelopes.Clear();
      // Builds 3 rows of 10 at x = j*104, y = i*-136; row 1, column 2 sits at (208, -136) and is
      // named "12", matching its list index because envelopes are added in row-major order.
      for (int i = 0; i < 3; ++i)
      {
        for (int j = 0; j < 10; ++j)
        {
          GameObject envelopeObject = NGUITools.AddChild(m_goEnvelopeLayer, p_pfbEnvelope);
          if (envelopeObject != null)
          {
            envelopeObject.transform.localPosition = new Vector2(j * 104, i * -136);
            envelopeObject.name = (j + i * 10).ToString();
            GoldPigEnvelope envelope = envelopeObject.GetComponent<GoldPigEnvelope>();
            // Every envelope's click goes to OnEnvelopeClick, which treats the int it receives as
            // the index into m_AllEnvelopes.
            envelope.OnBtnClick += OnEnvelopeClick;
            m_AllEnvelopes.Add(envelope);
          }
        }
      }

      // Both popups share the same handlers; the close handler gets the type so it hides the right
      // popup.
      EventDelegate.Add(m_Rewards[(int)GoldPigRewardType.Card].btnClose.onClick, () => OnResultBtnCloseClick((int)GoldPigRewardType.Card));
      EventDelegate.Add(m_Rewards[(int)GoldPigRewardType.Coin].btnClose.onClick, () => OnResultBtnCloseClick((int)GoldPigRewardType.Coin));

      EventDelegate.Add(m_Rewards[(int)GoldPigRewardType.Card].btnShare.onClick, () => OnBtnShareOther());
      EventDelegate.Add(m_Rewards[(int)GoldPigRewardType.Coin].btnShare.onClick, () => OnBtnShareOther());

      EventDelegate.Add(m_Rewards[(int)GoldPigRewardType.Card].btnChat.onClick, () => OnBtnShareChat());
      EventDelegate.Add(m_Rewards[(int)GoldPigRewardType.Coin].btnChat.onClick, () => OnBtnShareChat());

      SetStep(enuStep.Idle);
    }
    void Update()
    {
      switch (m_eStep)
      {
        case enuStep.OpenDoor:
          {
            // Ticks 0–10 fade the panel in as tick/10 (tick 5 gives 0.5), ticks 11–59 hold, and at
            // tick 60 the door is hidden and choosing begins.
            if (m_iTickTime <= 10)
            {
              m_Panel.alpha = m_iTickTime / 10f;
            }
            else if (m_iTickTime >= 60)
            {
              NGUITools.SetActive(m_goDoor, false);
              SetStep(enuStep.ChosenPack);
              return;
            }
            ++m_iTickTime;
          }
          break;
        case enuStep.ChosenPack:
          {
            // With no click after 330 ticks, a random index in [0, Count) is chosen as though the
            // player clicked it.
            if (m_iTickTime >= 330)
            {
              OnEnvelopeClick(UnityEngine.Random.Range(0, m_AllEnvelopes.Count));
              return;
            }

            // Every 30 ticks the label shows 10 - tick/30: tick 0 gives 10, tick 150 gives 5, tick
            // 300 gives 0; the auto-pick at 330 returns before a -1 could show.
            if (m_iTickTime % 30 == 0)
            {
              m_txtCount.text = (10 - m_iTickTime / 30).ToString();
            }

            // Plays once, at tick 150, when the label reads 5.
            if (m_iTickTime == 150)
            {
              GoldPigSoundMgr.Instance.PlaySound(17);
            }

            ++m_iTickTime;
          }
          break;
        case enuStep.OpenPack:
          {
            // Gives the open effect 60 ticks before the result appears.
            if (m_iTickTime >= 60)
            {
              SetStep(enuStep.Result);
              return;
            }
            ++m_iTickTime;
          }
          break;
      }
    }

    private void SetStep(enuStep eStep)
    {
      m_eStep = eStep;
      // Each state's timing in Update assumes the counter restarts at zero here.
      m_iTickTime = 0;
      switch (m_eStep)
      {
        case enuStep.Idle:
          {
            m_ClickIndex = 0;
            for (int i = 0; i < m_AllEnvelopes.Count; ++i)
            {
              m_AllEnvelopes[i].Idle();
            }
            NGUITools.SetActive(m_goOpenEffect, false);
            NGUITools.SetActive(m_txtCount.gameObject, false);
            NGUITools.SetActive(m_txtReward_Card.gameObject, false);
            NGUITools.SetActive(m_txtReward_Coin.gameObject, false);
            // The main close button stays disabled until End enables it.
            m_btnClose.isEnabled = false;
          }
          break;
        case enuStep.OpenDoor:
          {
            m_Panel.alpha = 0;
            NGUITools.SetActive(m_goDoor, true);
            GoldPigSoundMgr.Instance.PlaySound(7);
            // The looping sound and muting of MusicPlayer happen only while
            // GameFramework.isChangedToGame is false.
            if (!GameFramework.isChangedToGame)
            {
              GoldPigSoundMgr.Instance.PlayLoop(0, 0, true);
              MusicPlayer.Mute();
            }
          }
          break;
        case enuStep.ChosenPack:
          {
            // Envelopes become clickable only in this state; OnEnvelopeClick disables them all
            // again.
            for (int i = 0; i < m_AllEnvelopes.Count; ++i)
            {
              m_AllEnvelopes[i].BtnEnabled = true;
            }
            NGUITools.SetActive(m_txtCount.gameObject, true);
            m_txtCount.text = "10";
          }
          break;
        case enuStep.OpenPack:
          {
            // Places the effect over the chosen envelope, using the local positions set in Awake.
            m_goOpenEffect.transform.localPosition = m_AllEnvelopes[m_ClickIndex].transform.localPosition;
            NGUITools.SetActive(m_goOpenEffect, true);
            GoldPigSoundMgr.Instance.PlaySound(11);
          }
          break;
        case enuStep.Result:
          {
            m_AllEnvelopes[m_ClickIndex].Open();
            NGUITools.SetActive(m_goOpenEffect, false);

            // The popup buttons stay disabled until the animator callback SetBtnEnabled runs, so
            // sharing or closing can't start mid-animation.
            m_Rewards[m_ResultInfo.iType].btnClose.isEnabled = false;
            m_Rewards[m_ResultInfo.iType].btnShare.isEnabled = false;
            m_Rewards[m_ResultInfo.iType].btnChat.isEnabled = false;

            // Card results show the name from ItemInfo.GetCardName; others put iResult into the
            // format string.
            m_Rewards[m_ResultInfo.iType].txtReward.text
              = m_ResultInfo.iType == (int)GoldPigRewardType.Card ?
              ItemInfo.GetCardName(m_ResultInfo.iResult) :
              string.Format("{0}萬銀幣", m_ResultInfo.iResult);
            NGUITools.SetActive(m_Rewards[m_ResultInfo.iType].go, true);
            NGUITools.SetActive(m_txtCount.gameObject, false);

            if (m_ResultInfo.iType == (int)GoldPigRewardType.Card)
            {
              // Two callbacks on the named state, at 0.08 and 0.8: OpenResult writes the reward
              // into the chosen envelope, and SetBtnEnabled unlocks the popup buttons.
              Utility.StateMachineListener.Get(m_Rewards[(int)GoldPigRewardType.Card].animator).OnUpdate("Base Layer", "Ani_Redbag_Card", 0.08f, OpenResult);
              Utility.StateMachineListener.Get(m_Rewards[(int)GoldPigRewardType.Card].animator).OnUpdate("Base Layer", "Ani_Redbag_Card", 0.8f, SetBtnEnabled);
            }
            else
            {
              Utility.StateMachineListener.Get(m_Rewards[(int)GoldPigRewardType.Coin].animator).OnUpdate("Base Layer", "Ani_Redbag_Card", 0.08f, OpenResult);
              Utility.StateMachineListener.Get(m_Rewards[(int)GoldPigRewardType.Coin].animator).OnUpdate("Base Layer", "Ani_Redbag_Card", 0.8f, SetBtnEnabled);
            }

            GoldPigSoundMgr.Instance.PlaySound(12);
          }
          break;
        case enuStep.End:
          {
            // Fills the non-chosen envelopes before the final reward text is shown.
            SetAllResult();
            if (m_ResultInfo.iType == (int)GoldPigRewardType.Card)
            {
              m_txtReward_Card.text = ItemInfo.GetCardName(m_ResultInfo.iResult);
              NGUITools.SetActive(m_txtReward_Card.gameObject, true);
            }
            else
            {
              // Multiplies by 10000 and formats with group separators, so iResult 5 shows as
              // 50,000 under a comma-grouping culture.
              m_txtReward_Coin.text = (m_ResultInfo.iResult * 10000).ToString("N0");
              NGUITools.SetActive(m_txtReward_Coin.gameObject, true);
            }
            m_btnClose.isEnabled = true;
          }
          break;
      }
    }

    private void OpenResult()
    {
      if (m_ResultInfo.iType == (int)GoldPigRewardType.Card)
        m_AllEnvelopes[m_ClickIndex].SetCard(m_ResultInfo.iResult);
      else
        m_AllEnvelopes[m_ClickIndex].SetMoney(m_ResultInfo.iResult);
    }
    private void SetBtnEnabled()
    {
      int iType = m_ResultInfo.iType;

      // Clearing the flag makes the first share for this result take a fresh capture; later shares
      // reuse the saved file.
      mTakenScreenShot = false;
      m_Rewards[iType].btnClose.isEnabled = true;
      m_Rewards[iType].btnChat.isEnabled = true;
      m_Rewards[iType].btnShare.isEnabled = true;
    }

    private void SetAllResult()
    {
      int index = 0, iItem = 0;

      List<int> iIndexList = new List<int>();
      for (int i = 0; i < m_AllEnvelopes.Count; ++i)
      {
        if (m_ClickIndex != i)
        {
          iIndexList.Add(i);
        }
      }

      // Each AllNoGoal value goes to a random remaining envelope; values of 60000 or more are set
      // as cards and the rest as money, and entries beyond the free envelopes are ignored.
      for (int i = 0; i < m_ResultInfo.AllNoGoal.Count; ++i)
      {
        if (iIndexList.Count == 0)
          break;

        index = UnityEngine.Random.Range(0, iIndexList.Count);
        iItem = m_ResultInfo.AllNoGoal[i];
        if (iItem >= 60000)//卡片
        {
          m_AllEnvelopes[iIndexList[index]].SetCard(iItem);
        }
        else//錢
        {
          m_AllEnvelopes[iIndexList[index]].SetMoney(iItem);
        }
        iIndexList.RemoveAt(index);
      }

      // Filler values are generated only when the result supplied no AllNoGoal entries.
      if (m_ResultInfo.AllNoGoal.Count == 0)
      {
        if (iIndexList.Count > 0)
        {
          // A big value is placed only when iResult is above 10000 or below 100, and then with a 1
          // in 10 chance, since the int Range(0, 10) yields 0 to 9.
          if (m_ResultInfo.iResult > 10000 || m_ResultInfo.iResult < 100)
          {
            if (UnityEngine.Random.Range(0, 10) == 1)
            {
              index = UnityEngine.Random.Range(0, iIndexList.Count);
              iItem = UnityEngine.Random.Range(0, BigWins.Length);
              m_AllEnvelopes[iIndexList[index]].SetMoney(BigWins[iItem]);
              iIndexList.RemoveAt(index);
            }
          }
        }

        // The int overload excludes the maximum, so this gives 2, 3 or 4, then is capped by the
        // envelopes left.
        int iCount = UnityEngine.Random.Range(2, 5);
        if (iCount > iIndexList.Count)
          iCount = iIndexList.Count;
        for (int i = 0; i < iCount; ++i)
        {
          index = UnityEngine.Random.Range(0, iIndexList.Count);
          iItem = UnityEngine.Random.Range(0, SmallWins.Length);
          m_AllEnvelopes[iIndexList[index]].SetMoney(SmallWins[iItem]);
          iIndexList.RemoveAt(index);
        }
      }

      // Any envelope still unassigned gets money 1, so every non-chosen envelope ends with a
      // value.
      for (int i = 0; i < iIndexList.Count; ++i)
      {
        m_AllEnvelopes[iIndexList[i]].SetMoney(1);
      }
    }

    /// <summary>
    /// Called from a click or the timeout; disabling all buttons first stops a second click from
    /// changing m_ClickIndex during OpenPack.
    /// </summary>
    private void OnEnvelopeClick(int index)
    {
      for (int i = 0; i < m_AllEnvelopes.Count; ++i)
      {
        m_AllEnvelopes[i].BtnEnabled = false;
      }
      m_ClickIndex = index;
      SetStep(enuStep.OpenPack);
    }
    private void OnResultBtnCloseClick(int type)
    {
      // Closing is ignored while a share coroutine is running, so the screen can't move to End
      // mid-share.
      if (mShareScreenShotTask != null) return;
      NGUITools.SetActive(m_Rewards[type].go, false);
      SetStep(enuStep.End);
    }

    #region screen shot

    private enum SharedTarget
    {
      ChatRoom,
      Facebook,
      OtherApp
    }

    private void OnBtnShareOther()
    {
      if (mShareScreenShotTask != null) return;
      ShareScreenShot(SharedTarget.OtherApp);
    }

    private void OnBtnShareChat()
    {
      if (mShareScreenShotTask != null) return;
      ShareScreenShot(SharedTarget.ChatRoom);
    }

    void ShareScreenShot(SharedTarget target)
    {
      // When XMain.isDestroy is set no coroutine starts and the handle stays null.
      if (XMain.isDestroy) return;
      // The share and close guards check this handle; the coroutine sets it back to null when a
      // share finishes or fails.
      mShareScreenShotTask = StartCoroutine(DoSharegScreenShot(target));
    }

    private bool mTakenScreenShot = false;
    private Coroutine mShareScreenShotTask = null;
    private IDisposable mUploadImageSubs = null;

    IEnumerator DoSharegScreenShot(SharedTarget target)
    {
      // Captures at most once per result, waiting for the capture coroutine and keeping its
      // success flag.
      if (!mTakenScreenShot)
      {
        var result = new CoroutineResult<bool>();
        yield return StartCoroutine(RentetiaUtility.StartCaptureScreen(ScreenShotFileName, result));
        mTakenScreenShot = result.Value;
      }
      XMain.instance.ShowLoading(null, 0, true);
      string screenShotPath = Path.Combine(Application.persistentDataPath, ScreenShotFileName);
      // A failed capture or missing file shows a message and ends the share here.
      if (!mTakenScreenShot || !File.Exists(screenShotPath))
      {
        mShareScreenShotTask = null;
        XMain.instance.DestroyLoading();
        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(50024));
        yield break;
      }
      switch (target)
      {
        case SharedTarget.ChatRoom:
          // The do/while(false) lets break leave the chat branch early without starting an upload.
          do
          {
            var texture = ReadTextureFromFile(screenShotPath);
            if (texture == null)
            {
              XMain.instance.DestroyLoading();
              UIMsgBox.Show(RentetiaUtility.GetSystemMsg(50024));
              // Wait one frame so that StartCoroutine has stored its handle before it is cleared.
              yield return null;
              mShareScreenShotTask = null;
              break;
            }
            // An upload still in flight blocks starting another.
            if (mUploadImageSubs != null) break;
            // Scales the texture to a size computed within 800 by 450 before encoding it as PNG
            // for upload.
            int[] imagSize = TextureScale.getPicWidthAndHeigth(texture.width, texture.height, 800, 450);
            TextureScale.Bilinear(texture, imagSize[0], imagSize[1]);
            var originalName = BasicInfo.playerName;
            // onNext posts the sticker when a chat target is available and disables the chat
            // button against resending; onError and onCompleted each clear both handles, destroy
            // the texture and remove the loading view.
            mUploadImageSubs = StickerUtils.UploadImage(originalName, 8, texture, texture.EncodeToPNG()).Subscribe(x =>
            {
              try
              {
                // 秀出 sticker
                var msgSender = ChatRoom.GetMessageSender<CustomStickerMessageSender>();
                var stickerName = StickerUtils.TryRemoveFileExtension(x.fileName);
                if (msgSender.IsTargetAvailable())
                {
                  msgSender.SendCustomSticker(stickerName);
                  UIMsgBox.Show(RentetiaUtility.GetSystemMsg(50023));
                  m_Rewards[m_ResultInfo.iType].btnChat.isEnabled = false;
                }
                else
                {
                  UIMsgBox.Show(RentetiaUtility.GetSystemMsg(50024));
                }
              }
              catch (Exception)
              {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(50024));
              }
            }, e =>
            {
              UIMsgBox.Show(RentetiaUtility.GetSystemMsg(50024));
              mUploadImageSubs = null;
              mShareScreenShotTask = null;
              Destroy(texture); // 清掉記憶體
              XMain.instance.DestroyLoading();
            }, () =>
            {
              mUploadImageSubs = null;
              mShareScreenShotTask = null;
              Destroy(texture); // 清掉記憶體
              XMain.instance.DestroyLoading();
            });
          } while (false);
          break;
        case SharedTarget.OtherApp:
          {
            // Hands the saved file to another app, then clears the handle and loading view at
            // once.
            RentetiaUtility.ShareImageToApp(RentetiaUtility.GetSystemMsg(50095), screenShotPath);
            mShareScreenShotTask = null;
            XMain.instance.DestroyLoading();
          }
          break;
      }
    }

    /// <summary>
    /// If reading or decoding throws, the partly made texture is destroyed and null is returned, so
    /// the caller gets either a texture to own or null.
    /// </summary>
    Texture2D ReadTextureFromFile(string filePath)
    {
      Texture2D texture = null;
      byte[] screenShot = null;
      try
      {
        // texture size 會被 LoadImage 自動變更
        texture = new Texture2D(2, 2);
        screenShot = File.ReadAllBytes(filePath);
        texture.LoadImage(screenShot);
      }
      catch
      {
        if (texture != null)
        {
          Destroy(texture); // 清掉記憶體
          texture = null;
        }
      }
      // The caller must Destroy the returned texture; the chat branch does so in the upload
      // callbacks.
      return texture;
    }
    #endregion screen shot
  }
}
