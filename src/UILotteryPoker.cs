/*
 * Drives one card-guessing round on a draggable Unity panel. Calls such as InitHistory, StartGame,
 * SetTargetCard, SetSuccess, SetRevive, GameEnd and WinMoney set m_enuType and then call
 * SetGameRoot, which shows the matching tip, plate and small-view text. Player input goes the
 * other way through LotteryPokerMgr: a plate selection sends the guess, abandoning sends 9, and
 * accepting a revive calls SendRevive. Update runs three frame-counted effects: the slide to a
 * docked side after a drag, a 15-frame crossfade from the revealed card to the history, and a
 * 60-frame wait before the bet tip appears. The crossfade and the bet-tip wait share m_iTimer.
 * Start wires the callbacks and ends with Close, which hides the object until a call shows it
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILotteryPoker : MonoBehaviour
{
    /// <summary>
    /// The order of these values matters because SetGameRoot uses each value as an index into
    /// m_Tips, and SetClock passes the value to m_Plate.Stop. Small is 0 and Big is 1, which sit
    /// below the loop start of 2, so they never switch a tip on.
    /// </summary>
    public enum enuType : int { Small, Big, Walk, Look, Result, YouWin, Wait, GameOver, BigWin, Pass, Revive }
    /// <summary>
    /// Current phase. Look and Walk make ShowResult, SetClock and parts of PlayTargetCard return
    /// early, and Look also blocks SetSuccess.
    /// </summary>
    enuType m_enuType = enuType.Look;

    readonly Vector3 m_posRight = new Vector3(+410.0f, 362.0f, 0.0f);
    readonly Vector3 m_posLeft = new Vector3(-410.0f, 362.0f, 0.0f);
    /// <summary>
    /// This is the fraction of the remaining distance covered each frame, so the slide speed
    /// depends on the frame rate.
    /// </summary>
    readonly float m_fSpeed = 0.6f;
    public Transform m_trans = null;

    public GameObject m_Clock = null;
    public LotteryPokerNumber m_Level = null;
    public LotteryPokerNumber m_Money = null;
    public LotteryPokerNumber m_People = null;
    public LotteryPokerNumber m_Win = null;

    public LotteryPokerPlate m_Plate = null;
    public LotteryPokerHistory m_History = null;
    public GameObject m_GameRoot = null;

    public GameObject m_Init = null;
    public GameObject[] m_Tips = null;

    public GameObject m_BetTip = null;
    public UIButton m_BtnAbandon = null;

    public UISprite m_Result = null;

    public GameObject m_TargetBack = null;
    public UISprite m_TargetCard = null;
    public GameObject m_Card = null;

    public GameObject m_Info = null;
    public UIButton[] m_InfoBtns = null;

    public UIButton m_ZoomBtn = null;

    public GameObject m_GameEnd = null;

    /// <summary>
    /// A shared loop counter that SetGameRoot, SetTargetCard, GameEnd and Close reuse.
    /// </summary>
    int i = 0;
    int m_iLevel = 1;
    int m_iTargetCard = 0;
    int m_iResult = -1;

    Vector3 m_posTarget = Vector3.zero;
    Vector2 m_v2Temp = Vector2.zero;

    bool m_bMove = false;
    int m_iWinMoney = 0;

    readonly int m_iWalkCard = 7; //客戶端特出牌,方便判斷用

    bool m_bInit = false;
    /// <summary>
    /// Frame counter shared by the crossfade (m_bInit) and the bet-tip delay (m_bShowBetTip).
    /// </summary>
    int m_iTimer = 0;

    public LotteryPokerSmall m_LotteryPokerSmall = null;

    public BoxCollider m_BoxCollider = null;

    bool m_bShowBetTip = false;

    private void Awake()
    {
        // Any loss of the connection or of the lottery service closes the panel. OnDestroy removes
        // these handlers.
        if (XMain.instance != null)
        {
            XMain.instance.OnReconnecting += OnNetWorkReConnect;
            XMain.instance.OnDisconnectied += OnNetWorkReConnect;

            XMain.instance.MultiServiceDisconnectingEvent += OnServiceDisconnect;
            XMain.instance.MultiServiceDisconnectedEvent += OnServiceDisconnect;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        m_Plate.OnSelect = OnPlateSelect;
        m_Plate.OnClick = OnPlateClick;

        // m_ReviveMgr is assigned in the inspector but its field is declared further down.
        m_ReviveMgr.OnClickOk = OnReviveOkClick;
        m_ReviveMgr.OnClickCancel = OnReviveCancelClick;

        UIEventListener.Get(gameObject).onDragEnd += onDragEnd;
        m_posTarget = m_posRight;
        m_trans.localPosition = m_posTarget;
        m_History.SetRightSide(true, m_posTarget);
        // The card animation's end event calls ShowResult.
        m_Card.GetComponent<LotteryPokerCallback>().onAniEnd = ShowResult;
        Close();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bMove)
        {
            // Each frame moves 60% of the remaining gap, so the panel approaches the target
            // without reaching it. The 0.1 check below snaps it into place.
            m_trans.localPosition = Vector3.Lerp(m_trans.localPosition, m_posTarget, m_fSpeed);

            if (Vector3.Distance(m_trans.localPosition, m_posTarget) <= 0.1f)
            {
                m_trans.localPosition = m_posTarget;
                // Tells the history which side it is docked on, so it can lay itself out to match.
                m_History.SetRightSide(m_posTarget == m_posRight, m_posTarget);
                m_bMove = false;
            }
        }

        if (m_bInit)
        {
            m_iTimer++;

            // On frames 1 to 14 the card fades out while the history fades in. For example, at
            // frame 6 the card alpha is 0.6 and the history alpha is 0.4.
            if (m_iTimer < 15)
            {
                m_TargetCard.alpha = Mathf.Lerp(1.0f, 0.0f, m_iTimer / 15.0f);
                m_History.SetAlpha(Mathf.Lerp(0.0f, 1.0f, m_iTimer / 15.0f));
            }
            else if (m_iTimer == 15)
            {
                m_TargetCard.alpha = 0.0f;
                m_History.SetAlpha(1.0f);
                m_TargetBack.SetActive(true);
                m_Card.SetActive(false);
                m_bInit = false;
            }
        }
        else if (m_bShowBetTip)
        {
            m_iTimer++;

            if (m_iTimer == 60)
            {
                m_BetTip.SetActive(true);
                m_iTimer = 0;
                m_bShowBetTip = false;
            }
        }
    }

    private void OnDestroy()
    {
        if (XMain.instance != null)
        {
            XMain.instance.OnReconnecting -= OnNetWorkReConnect;
            XMain.instance.OnDisconnectied -= OnNetWorkReConnect;

            XMain.instance.MultiServiceDisconnectingEvent -= OnServiceDisconnect;
            XMain.instance.MultiServiceDisconnectedEvent -= OnServiceDisconnect;
        }
    }

    /// <summary>
    /// Docks to the side where the panel's centre lies after the drag. An x of exactly 0 docks
    /// right.
    /// </summary>
    void onDragEnd(GameObject go)
    {
        float fX = m_trans.localPosition.x;

        if (fX >= 0)
        {
            m_bMove = true;
            m_posTarget = m_posRight;
        }
        else
        {
            m_bMove = true;
            m_posTarget = m_posLeft;
        }
    }

    /// <summary>
    /// The tip chosen for the small view is overwritten in turn: first the enum name, then "Select"
    /// for Small or Big, or the result sprite name for Result.
    /// </summary>
    public void SetGameRoot(enuType e_enuType)
    {
        // Indices 0 and 1 are never touched here.
        for (i = 2; i < m_Tips.Length; i++)
        {
            if (i == (int)e_enuType)
            {
                m_Tips[i].SetActive(true);
            }
            else
            {
                m_Tips[i].SetActive(false);
            }
        }

        m_LotteryPokerSmall.UpdateTip(e_enuType.ToString());

        if (e_enuType == enuType.Small || e_enuType == enuType.Big)
        {
            m_Plate.gameObject.SetActive(true);
            m_Plate.Show();
            m_LotteryPokerSmall.UpdateTip("Select");
        }
        else if (e_enuType == enuType.Look || e_enuType == enuType.Walk)
        {
            m_Plate.Reset();
            m_Plate.gameObject.SetActive(false);
        }
        else if (e_enuType == enuType.Result)
        {
            m_LotteryPokerSmall.UpdateTip(m_Result.spriteName);
        }

        m_GameRoot.SetActive(true);
    }

    private void Reset()
    {
        // Returns the controls to an idle state: no abandon, clock or plate, and no pending bet
        // tip or revive prompt.
        m_BtnAbandon.isEnabled = false;
        m_Plate.Reset();
        Clock(false);
        m_Plate.gameObject.SetActive(false);
        m_BetTip.SetActive(false);

        m_bShowBetTip = false;
        m_iTimer = 0;

        if (m_ReviveMgr.gameObject.activeSelf)
        {
            m_ReviveMgr.CloseMsgBox();
        }

        m_ReviveEffect.SetActive(false);
    }

    private void ShowResult()
    {
        // These phases show no result tip after the reveal animation.
        if (m_enuType == enuType.Walk) return;
        if (m_enuType == enuType.Look) return;

        LotteryPokerSound.m_Instance.PlaySound(4);
        m_enuType = enuType.Result;
        SetGameRoot(m_enuType);
    }

    private void OnPlateClick()
    {
        // Once the player clicks the plate, abandoning and the countdown both end.
        m_BtnAbandon.isEnabled = false;
        Clock(false);
    }

    private void OnPlateSelect(int e_iSelect)
    {
        LotteryPokerMgr.Send(e_iSelect);
        // Arms the 60-frame delay in Update. If BetReturn arrives first, it cancels the tip.
        m_bShowBetTip = true;
        m_iTimer = 0;
    }

    private void PlayTargetCard(int e_iTargetCard)
    {
        m_iTargetCard = e_iTargetCard;
        m_TargetCard.spriteName = m_iTargetCard.ToString();
        m_TargetCard.alpha = 1.0f;

        m_TargetBack.SetActive(false);
        m_Card.SetActive(true);

        LotteryPokerSound.m_Instance.PlaySound(3);

        // In Walk the card is shown with sound only, and no small/big result is set.
        if (m_enuType == enuType.Walk) return;

        m_LotteryPokerSmall.UpdateTip(m_iTargetCard);

        // Card index to rank: (card - card%4)/4 + 1, so four cards share each rank. For example,
        // card 26 gives 24/4+1 = 7 (Pass), card 5 gives 2 (Small), and card 30 gives 8 (Big).
        m_iResult = (m_iTargetCard - m_iTargetCard % 4) / 4 + 1;

        if (m_iResult < m_iWalkCard)
        {
            m_Result.spriteName = "Select_Small";
        }
        else if (m_iResult == m_iWalkCard)
        {
            m_Result.spriteName = "Select_Pass";
        }
        else
        {
            m_Result.spriteName = "Select_Big";
        }

        m_Result.MakePixelPerfect();
    }

    void OnSendAbandon(GameObject Sender)
    {
        // The message box can be confirmed after a plate click or a timeout has already disabled
        // the button, so the send is skipped then.
        if (!m_BtnAbandon.isEnabled) return;

        LotteryPokerMgr.Send(9);
        m_BtnAbandon.isEnabled = false;
        Clock(false);

        m_enuType = enuType.Look;
        SetGameRoot(m_enuType);

        LotteryPokerSound.m_Instance.StopMusic(0);
    }

    /// <summary>
    /// Only shows a confirmation. The abandon is sent from OnSendAbandon when OK is pressed.
    /// </summary>
    public void OnClickAbandon()
    {
        LotteryPokerSound.m_Instance.PlaySound(10);

        string str = "確定離開競猜活動?\n(僅能獲得部分獎金)";

        UIMsgBox.Show(str, OnSendAbandon, null, MsgBoxType.MsgBoxType_OkCancel, 0);
    }

    public void ShowInitAni()
    {
        gameObject.SetActive(true);

        PlayInitAni(true);

        m_GameRoot.SetActive(false);

        // A value of -1 marks that no card has been revealed yet, so InitHistory skips the
        // crossfade.
        m_iTargetCard = -1;

        LotteryPokerSound.m_Instance.PlaySound(0);
    }

    public void InitHistory(List<int> e_History, int e_iPeople)
    {
        gameObject.SetActive(true);

        Reset();

        // The level is one past the rounds already played. For example, 3 history entries give
        // level 4.
        m_iLevel = e_History.Count + 1;

        m_History.SetData(e_History);

        if (e_History.Count > 0)
        {
            if (m_iTargetCard >= 0)
            {
                m_bInit = true;
                m_iTimer = 0;
                m_History.SetAlpha(0.0f);
            }
        }

        m_Level.Show(m_iLevel);
        m_People.Show(e_iPeople);

        if (m_Init.activeSelf)
        {
            PlayInitAni(false);
        }

        // A spectator, a player whose game is over, or anyone at level 1 stays in Look. Anyone
        // else waits for the next round.
        if (m_enuType == enuType.Look || m_enuType == enuType.GameOver || m_iLevel == 1)
        {
            m_enuType = enuType.Look;
        }
        else
        {
            m_enuType = enuType.Wait;
        }

        SetGameRoot(m_enuType);
    }

    public void StartGame(int e_iType, int e_iMoney, bool e_bCanGetBack)
    {
        // The server sends amounts in units of 100, and every display and message multiplies them
        // by 100.
        m_Money.Show(e_iMoney * 100);

        // Type 0 starts a guess, with abandon allowed only when e_bCanGetBack is set. Any other
        // type is an automatic Walk.
        if (e_iType == 0)
        {
            m_enuType = enuType.Small;
            m_BtnAbandon.isEnabled = e_bCanGetBack;
        }
        else
        {
            m_enuType = enuType.Walk;
            LotteryPokerSound.m_Instance.PlaySound(11);
        }

        SetGameRoot(m_enuType);
    }

    /// <summary>
    /// A clock value of 0 starts the countdown. Any other value means time is up: a spinning plate
    /// is stopped with the current phase index, and a waiting plate shows a timeout.
    /// </summary>
    public void SetClock(int e_iClock)
    {
        if (m_enuType == enuType.Walk) return;
        if (m_enuType == enuType.Look) return;

        if (e_iClock == 0)
        {
            if (m_Plate.m_Status == LotteryPokerPlate.PlateStatus.Rotate || m_Plate.m_Status == LotteryPokerPlate.PlateStatus.Wait)
            {
                Clock(true);
            }
        }
        else
        {
            if (m_Plate.m_Status == LotteryPokerPlate.PlateStatus.Rotate)
            {
                m_Plate.Stop((int)m_enuType);
            }
            else if (m_Plate.m_Status == LotteryPokerPlate.PlateStatus.Wait)
            {
                m_Plate.ShowTimeOut();
            }

            m_BtnAbandon.isEnabled = false;
            Clock(false);
        }
    }

    private void Clock(bool e_bOpen)
    {
        m_Clock.SetActive(e_bOpen);

        if (e_bOpen)
        {
            LotteryPokerSound.m_Instance.PlayMusic(2, 1, false);
        }
        else
        {
            LotteryPokerSound.m_Instance.StopMusic(1);
        }
    }

    /// <summary>
    /// The last list entry is the revealed card and the earlier entries are the history. The full
    /// rebuild runs only when the panel was hidden or still playing its intro. Otherwise only the
    /// card is revealed.
    /// </summary>
    public void SetTargetCard(List<int> e_History)
    {
        if (!gameObject.activeSelf)
        {
            //先處理收到card才收到init的問題
            gameObject.SetActive(true);
        }
        else if (m_Init.activeSelf)
        {
            //正常init前直接收到card
            gameObject.SetActive(true);
        }
        else
        {
            PlayTargetCard(e_History[e_History.Count - 1]);
            return;
        }

        m_enuType = enuType.Look;
        SetGameRoot(m_enuType);

        List<int> History = new List<int>();
        for (i = 0; i < e_History.Count - 1; i++)
        {
            History.Add(e_History[i]);
        }

        m_History.SetData(History);

        m_iLevel = History.Count + 1;

        m_Level.Show(m_iLevel);

        PlayTargetCard(e_History[e_History.Count - 1]);
    }

    public void SetSuccess(bool e_bSuccess, bool e_bReviveUse)
    {
        if (m_enuType == enuType.Look) return;

        // A Walk round always passes, whatever e_bSuccess says.
        if (e_bSuccess || m_enuType == enuType.Walk)
        {
            //競猜成功
            LotteryPokerSound.m_Instance.PlaySound(5);

            m_enuType = enuType.Pass;
            SetGameRoot(m_enuType);
        }
        else
        {
            //競猜失敗
            CheckGameOver(e_bReviveUse);
        }
    }

    void CheckGameOver(bool e_bReviveUse)
    {
        // A revive is offered only when the server allows it and the player holds at least one
        // revive card. The prompt runs for 5 seconds.
        if (Lobby.ItemPanel.getItemNumber(LotteryPokerMgr.m_iReviveCardID) > 0 && e_bReviveUse)
        {
            m_LotteryPokerSmall.UpdateTip(string.Empty);
            m_ReviveMgr.ShowMsgBox(5.0f);
        }
        else
        {
            //遊戲結束
            SetGameOver();
        }
    }

    void OnReviveOkClick()
    {
        // The activeSelf checks mean a prompt that has already closed cannot send a revive or end
        // the game twice.
        if (m_ReviveMgr.gameObject.activeSelf)
        {
            LotteryPokerMgr.SendRevive();
            m_ReviveMgr.CloseMsgBox();
        }
    }

    void OnReviveCancelClick()
    {
        if (m_ReviveMgr.gameObject.activeSelf)
        {
            SetGameOver();
            m_ReviveMgr.CloseMsgBox();
        }
    }

    void SetGameOver()
    {
        LotteryPokerSound.m_Instance.PlaySound(6);

        m_enuType = enuType.GameOver;
        SetGameRoot(m_enuType);
        m_Money.Reset();
    }

    public void SetRevive(bool e_bSuccess)
    {
        if (e_bSuccess)
        {
            LotteryPokerSound.m_Instance.PlaySound(12);

            m_ReviveEffect.SetActive(true);

            m_enuType = enuType.Revive;
            SetGameRoot(m_enuType);
        }
        else
        {
            //遊戲結束
            SetGameOver();
        }
    }

    /// <summary>
    /// Closing the prompt from outside counts as a cancel, so the game ends if the prompt was still
    /// open.
    /// </summary>
    public void CloseReviveMsgBox()
    {
        OnReviveCancelClick();
    }

    public void GameEnd(int e_iPeople, int e_iMoney)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (m_ReviveMgr.gameObject.activeSelf)
        {
            m_ReviveMgr.CloseMsgBox();
        }

        m_People.Show(e_iPeople);

        // A player still in the game gets the win screen, is forced into big mode, and can no
        // longer zoom. Spectators and players who are out only see the GameEnd tip.
        if (m_enuType != enuType.Look && m_enuType != enuType.GameOver)
        {
            m_Money.Show(e_iMoney * 100);

            LotteryPokerSound.m_Instance.PlaySound(7);

            m_enuType = enuType.YouWin;
            SetGameRoot(m_enuType);

            if (m_LotteryPokerSmall.gameObject.activeSelf)
            {
                // When the small view is showing, OnClickZoom switches the panel to big mode.
                OnClickZoom();
            }

            m_ZoomBtn.isEnabled = false;
        }
        else
        {
            for (i = 2; i < m_Tips.Length; i++)
            {
                m_Tips[i].SetActive(false);
            }

            m_GameEnd.SetActive(true);
            m_LotteryPokerSmall.UpdateTip("GameEnd");
        }
    }

    /// <summary>
    /// Start and any network loss use this method to return everything to defaults, including big
    /// mode, before hiding the object.
    /// </summary>
    public void Close()
    {
        Reset();

        m_Money.Reset();

        for (i = 2; i < m_Tips.Length; i++)
        {
            m_Tips[i].SetActive(false);
        }

        m_TargetBack.SetActive(true);
        m_Card.SetActive(false);

        m_bInit = false;

        m_GameEnd.SetActive(false);

        SetBigMode(true);

        m_ZoomBtn.isEnabled = true;

        m_GameRoot.SetActive(false);

        m_History.OpenHistory(false, false);
        CloseInfo();
        gameObject.SetActive(false);
    }

    public void WinMoney(int e_iMoney)
    {
        m_enuType = enuType.BigWin;
        LotteryPokerSound.m_Instance.PlaySound(8);
        SetGameRoot(m_enuType);

        m_Win.Show(e_iMoney * 100);
        m_iWinMoney = e_iMoney;
        // The message with the prize appears 10 seconds after the BigWin screen.
        Invoke("DelayWinMoneyMsg", 10.0f);
    }

    public void BetReturn(int e_iReturn)
    {
        m_BetTip.SetActive(false);
        m_Plate.CheckResult(e_iReturn);

        // A return value of 0 means the bet was on small, and any other value means big.
        m_LotteryPokerSmall.UpdateTip(e_iReturn == 0 ? "SelectSmall" : "SelectBig");

        m_bShowBetTip = false;
        m_iTimer = 0;
    }

    void DelayWinMoneyMsg()
    {
        UIMsgBox.Show("恭喜您獲得獎金" + (m_iWinMoney * 100).ToString() + "銀幣\n獎金已轉為" + (m_iWinMoney).ToString() + "回饋金，請至回饋金查收", null, null, MsgBoxType.MsgBoxType_Ok, 0);
        CancelInvoke("DelayWinMoneyMsg");
    }

    public void GetBack(int e_iMoney)
    {
        UIMsgBox.Show("獲得" + (e_iMoney * 100).ToString() + "銀幣\n獎金已轉為" + e_iMoney.ToString() + "回饋金，請至回饋金查收", null, null, MsgBoxType.MsgBoxType_Ok, 0);

        m_Money.Reset();

        m_enuType = enuType.Look;
        SetGameRoot(m_enuType);
    }

    public void CloseInfo()
    {
        LotteryPokerSound.m_Instance.PlaySound(10);

        m_Info.SetActive(false);

        for (int i = 0; i < m_InfoBtns.Length; i++)
        {
            m_InfoBtns[i].isEnabled = true;
        }
    }

    public void OpenInfo()
    {
        LotteryPokerSound.m_Instance.PlaySound(10);

        m_Info.SetActive(true);

        for (int i = 0; i < m_InfoBtns.Length; i++)
        {
            m_InfoBtns[i].isEnabled = false;
        }
    }

    private void PlayInitAni(bool e_bPlay)
    {
        m_Init.SetActive(e_bPlay);

        // The drag collider covers the intro animation (200x180) while it plays, and otherwise
        // returns to the big-mode size of 467x108.
        m_v2Temp.x = e_bPlay ? 200 : 467;
        m_v2Temp.y = e_bPlay ? 180 : 108;

        m_BoxCollider.size = m_v2Temp;
    }

    public void OnClickZoom()
    {
        LotteryPokerSound.m_Instance.PlaySound(10);

        // Toggles the view: if the small view is active, the panel goes to big mode, and otherwise
        // to small.
        SetBigMode(m_LotteryPokerSmall.gameObject.activeSelf);
    }

    public ReviveMgr m_ReviveMgr = null;
    public GameObject m_ReviveEffect = null;

    private void SetBigMode(bool e_bBig)
    {
        m_v2Temp = m_GameRoot.transform.localPosition;
        // In small mode the game root and plate are moved 10000 units away rather than
        // deactivated, so their active state is kept. The collider is shrunk to fit the small
        // view.
        m_v2Temp.y = e_bBig ? 0 : 10000;
        m_GameRoot.transform.localPosition = m_v2Temp;

        m_v2Temp = m_Plate.transform.localPosition;
        m_v2Temp.y = e_bBig ? -14 : -10014;
        m_Plate.transform.localPosition = m_v2Temp;

        m_v2Temp.x = 0;
        m_v2Temp.y = e_bBig ? -54 : -20;

        m_BoxCollider.center = m_v2Temp;

        m_v2Temp.x = e_bBig ? 467 : 270;
        m_v2Temp.y = e_bBig ? 108 : 34;

        m_BoxCollider.size = m_v2Temp;

        // The history is closed when the panel shrinks.
        if(!e_bBig)
            m_History.OpenHistory(false, false);

        m_LotteryPokerSmall.SetBigMode(e_bBig);
        m_ReviveMgr.SetBigMode(e_bBig);
    }

    void OnServiceDisconnect(int ServiceID)
    {
        // Only a disconnect of the lottery service closes the panel.
        if(ServiceID == (int)MultiServer.Lottery)
        {
            OnNetWorkReConnect();
        }
    }

    void OnNetWorkReConnect()
    {
        // A hidden panel has nothing to reset.
        if (!gameObject.activeSelf) return;

        Close();
    }
}
