/*
 * Runs one slot-machine game screen. Start builds the reel, animation, score and background
 * widgets through CRes.createDraw, wires the shared control panel's events, then resets
 * everything. Each frame Update ticks the widgets and then the state controller, while the play
 * button forwards start or stop clicks to that controller. Spins go out from SendStartSpin, and
 * NetworkHandle routes replies by their first byte. recvBetReturn unpacks base-8 reel results into
 * one byte stream for the analysis object, while CRes finds resources and creates widgets and
 * DrawBase keeps a y-down position and negated rotations.
 */
namespace Selnoto{
    public class CGame37Main :GameInstance
{
    public bool firstTouch = false;
    public Public.CGameControlMgr m_gameControlMgr;
    public Public.CHistoricalInfo m_historyInfo;
    public CLineItemManager lineItemManager;
    public CGameRoll gameRoll;
    public CButtonManager buttonManager;
    public CWinItemDisplayer winItemDisplayer;

    public CBonusRoll bonusRoll;
    public CBonusAnimation bonusAnimation;
    public CFlyingAnimation flyingAnimation;
    public CRoundAnimation roundAnimation;
    public CEnergyBar energyBar;//充能條
    public CGameAnalysis gameAnalysier;
    public CGameStateControler gameStateControler;
    /// <summary>
    /// Counter and period for updateLightning; with a period of 1 the counter resets to 0 on every
    /// call.
    /// </summary>
    private int m_iLightningFrameCount = 0;
    private int m_iUpdateFrame = 1;
    //--------------------------------------
    public int m_iBetUpLimit = 0;
    public int finalWin = 0;
    public int finalMoney = 0;

    public DrawBase rollBg;
    public DrawBase rollBgShadow;
    public DrawBase bonusBg;
    public DrawBase bonusRollbgShadow;

    /// <summary>
    /// Set by the control panel's flash-end and run-end callbacks and cleared by reset.
    /// </summary>
    public bool m_bFlashEnd = false;
    public bool m_bScoreRunEnd = false;
    /// <summary>
    /// Credit taken from the latest bet reply; it reaches the lobby balance only when the score run
    /// ends, in onRunEnd.
    /// </summary>
    public int m_iLastCredit = 0;

    /// <summary>
    /// Static offline switch: when true, lobby money is neither checked nor written and
    /// CRes.playSound plays nothing.
    /// </summary>
    public static bool m_bTestMod = false;

    public CScoreMgr m_scoreMgr;

    // Use this for initialization
    void Start()
    {
        // The control panel is found first because reset calls into it; reset also needs every
        // manager created below, so it runs last.
        btnInit();

        // Each createDraw call names the widget, places it with y measured downward and sets its
        // depth; a null parent puts it under CRes.m_LTParent.
        lineItemManager = CRes._Res.createDraw<CLineItemManager>("lineItemManager", null, string.Empty, 636, 0, null, 0, UIWidget.Pivot.TopLeft);
        lineItemManager.init(this);

        gameRoll = CRes._Res.createDraw<CGameRoll>("gameRoll", null, string.Empty, 0, 0, null, 1, UIWidget.Pivot.TopLeft);
        gameRoll.init(this);

        bonusRoll = CRes._Res.createDraw<CBonusRoll>("bonusRoll", null, string.Empty, 3f, -4f, null, 1, UIWidget.Pivot.TopLeft);
        bonusRoll.init(this);

        // The bonus, flying and round animations are parented to this panel instead of the default
        // parent.
        UnityEngine.GameObject objectParent = transform.Find("LeftTop/Panel").GetComponent<UIPanel>().gameObject;

        bonusAnimation = CRes._Res.createDraw<CBonusAnimation>("bonusAnimation", null, string.Empty, 0, 0, objectParent.gameObject, 4, UIWidget.Pivot.TopLeft);
        bonusAnimation.init(this);

        flyingAnimation = CRes._Res.createDraw<CFlyingAnimation>("flyingAnimation", CRes._Res.Atlas_4, "bonus_3", 300, 186, objectParent.gameObject, 0, UIWidget.Pivot.TopLeft);
        flyingAnimation.init(this);

        roundAnimation = CRes._Res.createDraw<CRoundAnimation>("roundAnimation", CRes._Res.Atlas_4, "bonus_0", 390, -316, objectParent.gameObject, 7, UIWidget.Pivot.TopLeft);
        roundAnimation.init(this);

        energyBar = CRes._Res.createDraw<CEnergyBar>("energyBar", null, string.Empty, 0, 0, null, 6, UIWidget.Pivot.TopLeft);
        energyBar.init(this);

        winItemDisplayer = CRes._Res.createDraw<CWinItemDisplayer>("winItemDisplayer", null, string.Empty, 636, 607, null, 8, UIWidget.Pivot.TopLeft);
        winItemDisplayer.init(this);

        //创建按钮管理类
        buttonManager = new CButtonManager(this);

        //创建游戏状态控制器
        gameStateControler = new CGameStateControler(this);

        //统计数据
        gameAnalysier = new CGameAnalysis(this);

        //游戏底
        rollBg = CRes._Res.createDraw<DrawBase>("rollBg", CRes._Res.Atlas_4, "gamebg7", 642, 368, null, 20, UIWidget.Pivot.Center);

        //slot轉輪陰影
        rollBgShadow = CRes._Res.createDraw<DrawBase>("rollBgShadow", CRes._Res.Atlas_1, "gamebg8", 642, 368, null, 2, UIWidget.Pivot.Center);


        // The bonus background and frame start hidden and fully transparent, so they stay out of
        // view until their alpha is raised and they are shown.
        bonusBg = CRes._Res.createDraw<DrawBase>("bonusBg", CRes._Res.Atlas_4, "bonus_7", 642, 368, null, 21, UIWidget.Pivot.Center);
        bonusBg.MakePixelPerfect();
        bonusBg.alpha = 0;
        bonusBg.visible = false;

        //轉輪陰影加框
        bonusRollbgShadow = CRes._Res.createDraw<DrawBase>("bonusRollFrame", CRes._Res.Atlas_1, "bonus_8", 642, 368, null, 2, UIWidget.Pivot.Center);
        bonusRollbgShadow.MakePixelPerfect();
        bonusRollbgShadow.alpha = 0;
        bonusRollbgShadow.visible = false;

        m_scoreMgr = CRes._Res.createDraw<CScoreMgr>("scoreMgr", null, "", 0f, 0f, null, 25, UIWidget.Pivot.TopLeft);
        m_scoreMgr.name = "scoreMgr";
        m_scoreMgr.init(this);

        reset();

        
    }

    void onFlashEnd()
    {
        m_bFlashEnd = true;
    }

    /// <summary>
    /// Because m_iLastCredit comes from the latest recvBetReturn, the lobby balance changes only
    /// once the score count-up has finished.
    /// </summary>
    void onRunEnd()
    {
        m_gameControlMgr.scoreValue = 0;
        m_bScoreRunEnd = true;
        if (!m_bTestMod)
            Lobby.BasicInfo.Money = m_iLastCredit;
    }

    /// <summary>
    /// Links the panel's flash-end, run-end and play events to this game and passes the test-mode
    /// flag on as its offline mode.
    /// </summary>
    void btnInit()
    {
        m_gameControlMgr = transform.Find("GameControlPanel").GetComponent<Public.CGameControlMgr>();
        m_gameControlMgr.offlineMode = CGame37Main.m_bTestMod;
        m_gameControlMgr.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Play);
        m_gameControlMgr.onFlashScoreEnd.Add(new EventDelegate(onFlashEnd));
        m_gameControlMgr.onRunScoreEnd.Add(new EventDelegate(onRunEnd));
        EventDelegate.Add(m_gameControlMgr.onFlashScoreEnd, onFlashEnd);
        EventDelegate.Add(m_gameControlMgr.onRunScoreEnd, onRunEnd);
        EventDelegate.Add(m_gameControlMgr.onBtnPlayEvent, OnBtnPlayClick);
    }

    /// <summary>
    /// The bet total lives only on the control panel; reset sets it to 0 and SendStartSpin reads
    /// it.
    /// </summary>
    public long _Bet
    {
        get { return m_gameControlMgr.totalBetValue; }
        set { m_gameControlMgr.totalBetValue = value; }
    }

    /// <summary>
    /// Returns true only when an auto-bet round may start. With a remaining count below 1 the count
    /// is pinned to 0 and false is returned. A bet of 0 shows a message and returns false.
    /// </summary>
    public bool AutoStartGame()
    {
        if (m_gameControlMgr.m_AutoBet.GetBetValue() < 1)
            m_gameControlMgr.m_AutoBet.SetBetValue(0);
        else if (_Bet > 0)
        {
            // The balance check runs only online and when a lobby exists; a shortfall shows a
            // message and leaves the auto count unchanged.
            if (!m_bTestMod)
            {
                if (XMain.instance.lobby != null)
                {
                    if (Lobby.BasicInfo.Money < _Bet)
                    {
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
                        return false;
                    }
                }
            }
            // On success the remaining auto count drops by one, so 3 becomes 2.
            if (m_gameControlMgr.m_AutoBet.GetBetValue() > 0)
                m_gameControlMgr.m_AutoBet.SetBetValue(m_gameControlMgr.m_AutoBet.GetBetValue() - 1, false);
            return true;
        }
        else
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(676), null, null, MsgBoxType.MsgBoxType_Ok);
        return false;
    }

    /// <summary>
    /// Clears every component, the bet, the score, the end flags and firstTouch; it uses all
    /// managers, so it is valid only after Start has created them.
    /// </summary>
    public void reset()
    {
        m_gameControlMgr.reset();
        gameRoll.reset();
        m_scoreMgr.reset();
        winItemDisplayer.reset();

        bonusRoll.reset();
        bonusAnimation.reset();

        _Bet = 0;
        m_gameControlMgr.scoreValue = 0;

        roundAnimation.reset();
        buttonManager.reset();
        energyBar.reset();
        gameStateControler.reset();

        m_bFlashEnd = false;
        m_bScoreRunEnd = false;
        
        firstTouch = false;
    }

    /// <summary>
    /// Runs once per frame; the state controller ticks after all widgets within the same frame.
    /// </summary>
    private void Update()
    {
        gameRoll.tick();
        bonusRoll.tick();
        winItemDisplayer.tick();
        flyingAnimation.tick();
        m_scoreMgr.tick();
        energyBar.tick();
        gameStateControler.tick();
    }

    private void updateLightning()
    {
        m_iLightningFrameCount++;
        if (m_iLightningFrameCount < m_iUpdateFrame)
            return;
        m_iLightningFrameCount = 0;
    }

    /// <summary>
    /// The play branch wins when both buttons are enabled. Each branch disables its button before
    /// forwarding, so a repeat click falls through to the other branch or does nothing.
    /// </summary>
    void OnBtnPlayClick()
    {
        if (buttonManager.PlayBtnEnabled)
        {
            buttonManager.PlayBtnEnabled = false;
            gameStateControler.startClick("A");
        }
        else if (buttonManager.StopBtnEnabled)
        {
            SoundPlayer.PlaySound(m_gameControlMgr.m_soundStop);
            buttonManager.StopBtnEnabled = false;
            gameStateControler.stopClick();
        }
    }


    /// <summary>
    /// 判断是否中轮
    /// </summary>
    public int[] getNormalRound(uint v1, uint v2)
    {
        // Unpacks v1 into reel ids 0-9 and v2 into 10-19 as ten base-8 digits each, most
        // significant first; higher digits are dropped. For example v1 = 9 gives 1 at index 8 and
        // 1 at index 9, the rest 0.
        int[] rids = new int[20];
        int t = (int)v1;
        for (int i = 9; i >= 0; i--)
        {
            rids[i] = t % 8;
            t /= 8;
        }

        t = (int)v2;
        for (int i = 19; i >= 10; i--)
        {
            rids[i] = t % 8;
            t /= 8;
        }

        return rids;
    }

    /// <summary>
    /// 判断Bonus游戏中轮
    /// </summary>
    public int[] getBonusRound(uint v1, uint v2, uint v3)
    {
        // Same packing as getNormalRound, with v3 adding five more base-8 digits at indexes 20-24,
        // so v3 = 8 yields 1 at index 23 and 0 at 24.
        int[] rids = new int[25];
        int t = (int)v1;
        for (int i = 9; i >= 0; i--)
        {
            rids[i] = t % 8;
            t /= 8;
        }

        t = (int)v2;
        for (int i = 19; i >= 10; i--)
        {
            rids[i] = t % 8;
            t /= 8;
        }

        t = (int)v3;
        for (int i = 24; i >= 20; i--)
        {
            rids[i] = t % 8;
            t /= 8;
        }
        return rids;
    }

    public override void gameInitialData(byte[] data)
    {
        recvMachineSucessInfo(ref data);
    }

    public override void backToSelector()
    {
        SoundManager.stopAll();
    }

    /// <summary>
    /// The command is the packet's first byte and any value not listed is ignored; each handler
    /// skips that byte by starting its reader at position 1.
    /// </summary>
    public override void NetworkHandle(ref byte[] Data)
    {
        byte Command = Data[0];
        switch (Command)
        {
            case 21:
                {
                    recvBetReturn(ref Data);
                    break;
                }
            case 22:
                {
                    recvBonusHistory(ref Data);
                    break;
                }
            case 23:
                {
                    recvPayHistory(ref Data);
                    break;
                }
            case 183:
                {
                    recvHistoryInfo(ref Data);
                    break;
                }
            case 184:
                {
                    recvNextDayHistoryInfo(ref Data);
                    break;
                }
        }
    }

    public void SendStartSpin()
    {
        byte[] nkdata = new byte[2];
        // The bet is sent as one byte in units of 100, truncated, so a bet of 550 goes out as 5.
        byte totalBet = (byte)(_Bet / 100);

        nkdata[0] = 21;
        nkdata[1] = totalBet;
        Lobby.ItemPanel.UseDockCard(ref nkdata);

        GameNetworkMgr.Current.Transmit(nkdata);
    }

    public void sendGetBonusHistory()
    {
        byte[] nkdata = new byte[1];
        nkdata[0] = 22;
        GameNetworkMgr.Current.Transmit(nkdata);
    }

    public void recvMachineSucessInfo(ref byte[] data)
    {
        ByteArray barr = new ByteArray(data);
        barr.position = 1;

        // The auto-bet count is cleared and everything reset before the two-byte machine number
        // and the bonus history are read.
        m_gameControlMgr.m_AutoBet.SetBetValue(0);
        reset();

        m_gameControlMgr.machineNo = ByteArray.readInt(barr, 2);
        m_historyInfo.setNoBonusRounds(ref barr, 2);
    }

    private bool recvBetFailed(ref byte[] data)
    {

        buttonManager.setButton(false, false, true, true, false);
        return true;
    }

    public bool recvBetReturn(ref byte[] data)
    {
        // Reply layout after the command byte: 4-byte credit, 4-byte win, two 4-byte words for the
        // normal reels, then zero or more 10-byte bonus blocks read as 4, 4 and 2 bytes.
        ByteArray barr = new ByteArray(data);
        barr.position = 1;
        m_iLastCredit = ByteArray.readInt(barr, 4);
        int iWinCoin = ByteArray.readInt(barr, 4);

        // dataItem collects bytes 0-10 of the raw packet, then 20 normal reel ids, then 25 ids per
        // bonus block; with two bonus blocks it holds 11 + 20 + 50 = 81 bytes.
        ByteArray dataItem = new ByteArray();

        for (var i = 0; i < 11; ++i)
        {
            dataItem.writeByte(barr[i]);
        }
        uint v1 = ByteArray.readUInt(barr, 4);
        uint v2 = ByteArray.readUInt(barr, 4);
        int[] rids = getNormalRound(v1, v2); //服务器给你结果了..
        for (var i = 0; i < 20; ++i)
        {
            dataItem.writeByte((byte)rids[i]);
        }

        int[] rBonids = new int[25];
        // A trailing block shorter than 10 bytes makes the method return false before the analysis
        // call, so nothing is passed on for that reply.
        while (barr.position < barr.Count)
        {
            if (barr.position + 10 > barr.Count)
            {
                return false;
            }
            v1 = ByteArray.readUInt(barr, 4);
            v2 = ByteArray.readUInt(barr, 4);
            uint v3 = ByteArray.readUInt(barr, 2);
            rBonids = getBonusRound(v1, v2, v3);


            for (var i = 0; i < 25; ++i)
            {
                dataItem.writeByte((byte)rBonids[i]);
            }
        }

        //刷新方块
        gameAnalysier.analysisData(m_iLastCredit, iWinCoin, dataItem, _Bet);
        return true;
    }

    private bool recvBonusHistory(ref byte[] data)
    {
        // Same bonus-history read as recvMachineSucessInfo, without the machine number.
        ByteArray barr = new ByteArray(data);
        barr.position = 1;

        m_historyInfo.setNoBonusRounds(ref barr, 2);
        return true;
    }

    private bool recvPayHistory(ref byte[] data)
    {

        return true;
    }

    private bool recvHistoryInfo(ref byte[] data)
    {
        ByteArray barr = new ByteArray(data);
        barr.position = 1;
        m_historyInfo.setHistoricalData(barr);

        return true;
    }

    private bool recvNextDayHistoryInfo(ref byte[] data)
    {
        ByteArray barr = new ByteArray(data);
        barr.position = 1;
        m_historyInfo.recvHistoricalData(barr);
        return true;
    }


}

/// <summary>
/// Holds atlases and sound clips assigned on the scene object and creates widgets for the game.
/// createDraw and createWidget default their parent to m_LTParent, which Awake sets, so Awake must
/// run before any call made without a parent.
/// </summary>
public class CRes : UnityEngine.MonoBehaviour
{
    public UIAtlas Atlas_1;
    public UIAtlas Atlas_2;
    public UIAtlas Atlas_4;
    public UnityEngine.AudioClip[] m_aryAudioClip;

    private static CRes m_res;

    public static UnityEngine.GameObject m_LTParent = null; //请勿直接使用它！
    public static CRes _Res
    {
        get
        {
            // The instance is looked up lazily on first use from a GameObject named "Selnoto".
            // Setting the property overrides that lookup.
            if (m_res == null)
            {
                m_res = UnityEngine.GameObject.Find("Selnoto").GetComponent<CRes>();
            }
            return m_res;
        }
        set { m_res = value; }
    }
    /// <summary>
    /// Looks up LeftTop under Game37Main below this hierarchy's root object.
    /// </summary>
    private void Awake()
    {
        m_LTParent = transform.root.transform.Find("Game37Main/LeftTop").gameObject;
    }

    public void stopSound(int index)
    {
    }

    public void playSound(int index)
    {
        if (CGame37Main.m_bTestMod)
            return;

        SoundPlayer.PlaySound(GetSound(index));
    }

    /// <summary>
    /// Returns null when no clip array is set or the index is not below its length.
    /// </summary>
    public UnityEngine.AudioClip GetSound(int soundType)
    {
        if(m_aryAudioClip != null)
        {
            if(soundType < m_aryAudioClip.Length)
            {
                return m_aryAudioClip[soundType];
            }
        }

        return null;
    }

    /// <summary>
    /// 创建游戏包内使用的特效，
    /// </summary>
    public T createDraw<T>(string sName, UIAtlas ats, string sprName, float x, float y, UnityEngine.GameObject parent = null, int iDepth = 1, UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft) where T : DrawBase
    {
        if (parent == null)
        {
            parent = m_LTParent;
        }
        T pDraw = NGUITools.AddWidget<T>(parent, int.MaxValue);
        pDraw.name = sName;
        pDraw.pivot = pivot;
        // setLocal flips y, so createDraw's y grows downward: y = -316 places the widget at local
        // y 316.
        pDraw.setLocal(x, y);
        pDraw.depth = iDepth;

        // Without an atlas the sprite name is ignored and no pixel-perfect sizing is done.
        if (ats != null)
        {
            pDraw.atlas = ats;
            pDraw.spriteName = sprName;
            pDraw.MakePixelPerfect();
        }
        return pDraw;
    }

    public T createWidget<T>(string sName, float x, float y, UnityEngine.GameObject parent = null, int iDepth = 1) where T : UIWidget
    {
        if (parent == null)
        {
            parent = m_LTParent;
        }
        T pDraw = NGUITools.AddWidget<T>(parent, int.MaxValue);
        pDraw.name = sName;
        // Unlike createDraw, the position is set directly with no y flip, and the pivot is left as
        // it is.
        pDraw.transform.localPosition = new UnityEngine.Vector3(x, y);
        pDraw.depth = iDepth;
        return pDraw;
    }
}

/// <summary>
/// Sprite base for the game's widgets. It caches its local position in m_vecBallPos with y stored
/// negated, and stores rotations negated, so its getters and setters use the opposite sign of
/// Unity's angles.
/// </summary>
public class DrawBase : UISprite
{
    float m_fRototion;
    float m_fRototionY;
    protected UnityEngine.Vector3 m_vecBallPos = UnityEngine.Vector3.zero;

    protected override void Awake()
    {
        base.Awake();
        // Sets the pivot field directly; createDraw later assigns its own pivot through the
        // property.
        setPovit(Pivot.TopLeft);
    }

    /// <summary>
    /// Setting activates or deactivates the whole GameObject, while reading reports the widget's
    /// isVisible.
    /// </summary>
    public virtual bool visible
    {
        get { return isVisible; }
        set { this.gameObject.SetActive(value); }
    }

    public void setPovit(Pivot p)
    {
        mPivot = p;
    }

    /// <summary>
    /// x is stored as given, while y reads and writes the negated stored value, so y = 100 puts the
    /// object at local y -100.
    /// </summary>
    public float x
    {
        get { return m_vecBallPos.x; }
        set { setLocation(value, m_vecBallPos.y); }
    }

    public virtual float y
    {
        get { return -m_vecBallPos.y; }
        set { setLocation(m_vecBallPos.x, -value); }
    }

    public void setLocal(float x, float y)
    {
        setLocation(x, -y);
    }

    protected void setLocation(float x, float y)
    {
        m_vecBallPos.x = x;
        m_vecBallPos.y = y;
        this.gameObject.transform.localPosition = m_vecBallPos;
    }

    /// <summary>
    /// The value is negated, then reduced by %, which keeps the sign, so it stays within (-360,
    /// 360): setting 370 stores -10 and reads back 10.
    /// </summary>
    public float rotation
    {
        get { return -this.m_fRototion; }
        set
        {
            this.m_fRototion = -value;
            m_fRototion = m_fRototion % 360;
            this.transform.localEulerAngles = new UnityEngine.Vector3(this.transform.localEulerAngles.x, this.transform.localEulerAngles.y, m_fRototion);
        }
    }

    public float rotationY
    {
        get { return -this.m_fRototionY; }
        set
        {
            this.m_fRototionY = -value;
            m_fRototionY %= 360;
            this.transform.localEulerAngles = new UnityEngine.Vector3(this.transform.localEulerAngles.x, m_fRototionY, this.transform.localEulerAngles.z);
        }
    }

    /// <summary>
    /// Evaluates a cubic Bezier curve in polynomial form from the four control points in aryPos,
    /// which needs at least four entries; t = 0 returns aryPos[0] and t = 1 returns aryPos[3].
    /// </summary>
    public static UnityEngine.Vector2 getPointBezier(ref UnityEngine.Vector2[] aryPos, float t)
    {
        float ax, bx, cx;
        float ay, by, cy;
        float tSquard, tCubed;
        UnityEngine.Vector2 result;

        // c, b and a are the t, t² and t³ coefficients; for x values 0, 1, 2, 3 they are 3, 0 and
        // 0, so the curve reduces to x = 3t.
        cx = 3 * (aryPos[1].x - aryPos[0].x);
        bx = 3 * (aryPos[2].x - aryPos[1].x) - cx;
        ax = aryPos[3].x - aryPos[0].x - cx - bx;
        cy = 3 * (aryPos[1].y - aryPos[0].y);
        by = 3 * (aryPos[2].y - aryPos[1].y) - cy;
        ay = aryPos[3].y - aryPos[0].y - cy - by;

        tSquard = t * t;
        tCubed = tSquard * t;
        result.x = (ax * tCubed) + (bx * tSquard) + (cx * t) + aryPos[0].x;
        result.y = (ay * tCubed) + (by * tSquard) + (cy * t) + aryPos[0].y;

        return result;
    }
}
}
