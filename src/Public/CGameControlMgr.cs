/*
 * Runs the shared control bar of a slot-style game: it builds the auto-bet, bet and score panels
 * from prefabs in Awake, wires their buttons back to its own handlers, and sits between those
 * panels and the lobby balance. A bet click goes through onBtnBetClick into SetBetNumber, or a
 * game-specific handler, which clamps the new total against the table maximum, the player level
 * and the balance before storing it on the bet panel and enabling or disabling Play. Holding the
 * bet button repeats the click from Update. The visual theme (normal, silver or unlimited-bet
 * gold) is applied by ChangeGoldMode, which loads the themed atlas bundle on first use and runs
 * again from the load callback.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

namespace Public
{
    public class CGameControlMgr : MonoBehaviour
    {              
        /// <summary>
        /// Suffix added to or stripped from sprite names by CheckBtnGold and CheckSpriteGold when
        /// unlimited-bet mode is on or off.
        /// </summary>
        public static string STR_GOLD = "_gold";

        [HideInInspector]
        public BetEventType m_BetEventType = BetEventType.BetEventType_Default;

        [HideInInspector]
        public System.Collections.Generic.List<EventDelegate> onBtnPlayEvent = new System.Collections.Generic.List<EventDelegate>();

        [HideInInspector]
        public System.Collections.Generic.List<EventDelegate> onRunScoreEnd = new System.Collections.Generic.List<EventDelegate>();

        [HideInInspector]
        public System.Collections.Generic.List<EventDelegate> onFlashScoreEnd = new System.Collections.Generic.List<EventDelegate>();

        [HideInInspector]
        public System.Collections.Generic.List<EventDelegate> onAddScoreEnd = new System.Collections.Generic.List<EventDelegate>();

        /// <summary>
        /// Static, so every instance shares it; while true, tickBtnBet repeats bet clicks, and
        /// every path that ends a bet attempt early clears it.
        /// </summary>
        public static bool m_bBtnBetPress;

        [HideInInspector]
        public int GameID;

        [HideInInspector]
        public TextBetType m_TextBetType;

        /// <summary>
        /// Bet units added per bet click: positive raises the total, negative lowers it (the caps
        /// are skipped and the result is floored at 0), and 0 jumps straight to the allowed
        /// maximum.
        /// </summary>
        [HideInInspector]
        public int m_iAddBet = 1;

        [HideInInspector]
        public System.Collections.Generic.List<EventDelegate> onBtnBetEvent = new System.Collections.Generic.List<EventDelegate>();

        [SerializeField]
        [HideInInspector]
        private int m_iMaxBet_Unlimit = 5000;

        [HideInInspector]
        public CHistoricalInfo m_HistoricalInfo;

        public UIEventListener.VoidDelegate onInfoBtnClick;

        [HideInInspector]
        public System.Collections.Generic.List<SBigWinDelayInfo> m_listBigWinInfo = new System.Collections.Generic.List<SBigWinDelayInfo>();

        public AudioClip m_soundScore;

        public AudioClip m_soundBtnPlay;

        public AudioClip m_soundBtnBet;

        public AudioClip m_soundBtnExit;
        public AudioClip m_soundBtnOpenInfo;

        public AudioClip m_soundBtnCloseInfo;

        public AudioClip m_soundStop;

        /// <summary> 目前押注數 </summary>
        private long iTotalBet;

        [SerializeField]
        private UIButton m_btnPlay;

        [SerializeField]
        private UIButton m_btnInfo;

      
        [SerializeField]
        private UIButton m_btnHistory;

        [SerializeField]
        private UILabel m_txtMachineNo;

        [SerializeField]
        private GameObject p_AutoBet;

        [SerializeField]
        private GameObject p_BetMgr;

        [SerializeField]
        private GameObject p_Score;

        /// <summary>
        /// Backing field for m_AutoBet; always reach it through the property, which creates it on
        /// first use.
        /// </summary>
        private AutoBet mAutoBet;
        private CBasicBet m_BetMgr;

        private CScoreMgr m_Score;

        private GameHelp m_helpObj;

        private bool m_bOfflineMode;

        [SerializeField]
        [HideInInspector]
        private int m_iBetUnit;

        [HideInInspector]
        [SerializeField]
        private int m_iMaxBet;

        [HideInInspector]
        [SerializeField]
        private int m_iLevelBet;

        [HideInInspector]
        [SerializeField]
        private int m_iLineCount;

        private bool m_bClick;

        private float m_fPressTime;

        private float m_fActionTime;

        private bool m_bReBet;

        private BtnPlayType m_eBtnPlayType;

        [SerializeField]
        [HideInInspector]
        private bool m_bShowTurbo;   

        [HideInInspector]
        [SerializeField]
        private bool m_bBigWinDelay;

        private float iCheckTime;

        public FUNDEF_OnLoaded OnResourceLoadingEnd;
        private GoldModeResource m_GoldModeResource;
        private SilverModeResource m_SilverModeResource;
        [SerializeField]
        private UITexture m_texBG;

        private Texture2D m_tex2DBasic;
        /// <summary>
        /// Atlas of the Play button as found in Awake; ChangeGoldMode restores it when returning to
        /// the normal theme.
        /// </summary>
        private UIAtlas m_atlasBasic;
        /// <summary>
        /// Theme currently applied; starts at Normal, the enum's default, so a first ChangeGoldMode
        /// in normal mode changes nothing.
        /// </summary>
        private AtlasType m_eAtlasType;

        [HideInInspector]
        public BigWinType m_eBigWinType;

        /// <summary>
        /// Instantiates the auto-bet prefab as a child the first time it is read, so any access,
        /// Awake's included, creates the panel.
        /// </summary>
        public AutoBet m_AutoBet
        {
            get
            {
                if (mAutoBet == null)
                {
                    mAutoBet = NGUITools.AddChild(gameObject, p_AutoBet).GetComponent<AutoBet>();
                }
                return mAutoBet;
            }
        }

        public bool offlineMode
        {
            get
            {
                return false;
            }
            set
            {
                m_bOfflineMode = value;

                if (m_Score != null)
                    m_Score.offlineMode = value;
            }
        }

        /// <summary>
        /// Reads false and ignores writes until the score panel exists, which is after Awake.
        /// </summary>
        public bool EnabledScreenshot
        {
            get
            {
                if (m_Score != null)
                    return m_Score.EnabledScreenshot;

                return false;
            }
            set
            {
                if (m_Score != null)
                    m_Score.EnabledScreenshot = value;
            }
        }


        /// <summary>
        /// Parses the label text, so a label that is not an integer makes int.Parse throw
        /// FormatException.
        /// </summary>
        public int machineNo
        {
            get
            {
                return int.Parse(m_txtMachineNo.text);
            }
            set
            {
                m_txtMachineNo.text = value.ToString();
            }
        }

        /// <summary>
        /// Total bet as stored on the bet panel; only valid after Awake has created m_BetMgr.
        /// </summary>
        public long totalBetValue
        {
            get
            {
                return m_BetMgr.value;
            }
            set
            {
                m_BetMgr.value = value;
            }
        }

        /// <summary> 押注每線數量 </summary>
        public long lineBetValue
        {
            get
            {
                return m_BetMgr.lineBetValue;
            }
            set
            {
                m_BetMgr.lineBetValue = value;
            }
        }

        public long scoreValue
        {
            get
            {
                return m_Score.value;
            }
            set
            {
                m_Score.value = value;
            }
        }

        public long scoreEndValue
        {
            get
            {
                return m_Score.endValue;
            }
        }

        public List<EventDelegate> OnBeforeScoreEnd
        {
            get
            {
                return m_Score.OnBeforeScoreEnd;
            }
            set
            {
                m_Score.OnBeforeScoreEnd = value;
            }
        }


        public void ShowScore(bool bShow)
        {
            m_Score.Show(bShow);
        }

        public void FlashScore(int iTimes = 3, int iDuration = 15, bool bAlwaysFlash = false)
        {
            m_Score.FlashScore(iTimes, iDuration, bAlwaysFlash);
        }

        /// <summary>
        /// The big-win check runs after the score run starts, so it reads the score value as set at
        /// that moment and adjusts the score panel's delay and the big-win type.
        /// </summary>
        public void RunScore(bool bNoRun = true)
        {
            m_Score.RunScore(bNoRun);
            CheckBigWinDelay();
        }

        public void RunScoreAfterFlash(bool bAlwaysFlash = false)
        {
            m_Score.RunScoreAfterFlash(bAlwaysFlash);
            CheckBigWinDelay();
        }

        public void AddScore(long iAddScore)
        {
            m_Score.AddScore(iAddScore);
        }

        /// <summary>
        /// Puts the bar back to its idle state: Play disabled, Bet enabled, bet and score cleared,
        /// panels and help closed, then reapplies the theme in case the bet or silver mode changed.
        /// </summary>
        public void reset()
        {
            setBtnPlayEnabled(false);
            setBtnBetEnabled(true);
            totalBetValue = 0;
            scoreValue = 0;
            m_iAddBet = 1;
            m_BetMgr.ShowPanel(false);
            setInfoBg(false);
            m_AutoBet.SetBetValue(0, true);
            m_AutoBet.ResetTurboState();

            if (m_HistoricalInfo != null)
            {
                m_HistoricalInfo._bShow = false;
            }
            ChangeGoldMode();
        }

        public void setReBet()
        {
            m_bReBet = true;
        }
        public void setTxtWays(string sTitle, string sWays)
        {   
        }

        /// <summary>
        /// Stop uses fixed sprite names with its own 2/3 variants; every other type goes through
        /// the string overload, which adds the 1/2/3 suffixes, and all end in CheckBtnGold so the
        /// gold suffix matches the current mode.
        /// </summary>
        public void setBtnPlayPic(BtnPlayType eType)
        {
            m_eBtnPlayType = eType;

            switch (m_eBtnPlayType)
            {
                case BtnPlayType.BtnPlayType_Spin:
                    setBtnPlayPic("btn_spin");
                    break;
                case BtnPlayType.BtnPlayType_Play:
                    setBtnPlayPic("btn_play");
                    break;
                case BtnPlayType.BtnPlayType_Power:
                    setBtnPlayPic("btn_power");
                    break;
                case BtnPlayType.BtnPlayType_Deal:
                    setBtnPlayPic("btn_deal");
                    break;
                case BtnPlayType.BtnPlayType_StopAll:
                    setBtnPlayPic("btn_stopall");
                    break;
                case BtnPlayType.BtnPlayType_Stop:
                    m_btnPlay.normalSprite = "btn_stop";
                    m_btnPlay.hoverSprite = "btn_stop";
                    m_btnPlay.pressedSprite = "btn_stop2";
                    m_btnPlay.disabledSprite = "btn_stop3";
                    break;
            }
            CheckBtnGold(m_btnPlay);
        }

        /// <summary>
        /// In offline mode the lobby back button is left as it is.
        /// </summary>
        public void setBtnExitEnabled(bool bEnable)
        {
            if (!m_bOfflineMode)
                Lobby.BasicInfo.BackEnabled = bEnable;
        }

        public void setBtnPlayEnabled(bool b)
        {
            m_btnPlay.isEnabled = b;
        }

        /// <summary>
        /// Turning bet off also closes the bet panel so it cannot be changed while disabled.
        /// </summary>
        public void setBtnBetEnabled(bool b)
        {
            if (m_BetMgr.m_btnBet != null)
                m_BetMgr.m_btnBet.isEnabled = b;

            if (!b)
                m_BetMgr.ShowPanel(false);
        }

        public void setBtnHistoryEnabled(bool b)
        {
            m_btnHistory.isEnabled = b;
        }

        public bool IsAutoBet(bool bMinus = true)
        {
            return m_AutoBet.IsAutoBet(bMinus);
        }

        public bool IsTurbo()
        {
            return m_AutoBet.IsTurbo();
        }

        /// <summary>
        /// Loads the help bundle only when none is open; its name is "Game" plus GameID padded to
        /// two digits plus "Help", so GameID 7 gives "Game07Help". Closing goes through the help
        /// object's own close handler, then drops the reference.
        /// </summary>
        public void setInfoBg(bool b)
        {
            if (b)
            {
                if (m_helpObj == null)
                {
                    BundleLoader.Create("Game" + GameID.ToString("D2") + "Help", onHelpLoaded, true, true);
                }
            }
            else
            {
                if (m_helpObj != null)
                {
                    m_helpObj.clickClose(m_helpObj.gameObject);
                    m_helpObj = null;
                }
            }
        }

        public void setMachineNo(string s)
        {
            m_txtMachineNo.text = s;
        }

        public void setMaxBet(int num)
        {
            m_iMaxBet = num;
        }

        public void onBtnHistoryClick()
        {
            if (m_HistoricalInfo._bShow)
            {
                SoundPlayer.PlaySound(m_soundBtnCloseInfo);
                m_HistoricalInfo._bShow = false;
            }
            else
            {
                SoundPlayer.PlaySound(m_soundBtnOpenInfo);
                m_HistoricalInfo._bShow = true;
            }
        }

        /// <summary>
        /// Toggles help: opens when no help object is held, closes otherwise.
        /// </summary>
        public void onBtnInfoClick()
        {

            SoundPlayer.PlaySound(m_soundBtnOpenInfo);
            setInfoBg(m_helpObj == null);
        }

        /// <summary>
        /// Stop and StopAll only play the stop sound; any other Play type marks a re-bet so the
        /// next bet change checks the existing total against the balance. Hold-repeat is cancelled
        /// either way, before the listeners run.
        /// </summary>
        public void onBtnPlayClick()
        {
            if (m_eBtnPlayType == BtnPlayType.BtnPlayType_Stop || m_eBtnPlayType == BtnPlayType.BtnPlayType_StopAll)
                SoundPlayer.PlaySound(m_soundStop);
            else
            {
                SoundPlayer.PlaySound(m_soundBtnPlay);
                setReBet();
            }
            m_bBtnBetPress = false;

            if (onBtnPlayEvent.Count != 0)
                EventDelegate.Execute(onBtnPlayEvent);
        }

        /// <summary>
        /// Called by the bet panel's own bet event and repeatedly by tickBtnBet while held. A
        /// listener in onBtnBetEvent (Game15's handler from Awake) replaces SetBetNumber entirely.
        /// </summary>
        public void onBtnBetClick()
        {
            if (GameID == 04)
                SoundPlayer.PlaySound(m_soundBtnOpenInfo);
            else
                SoundPlayer.PlaySound(m_soundBtnBet);

            if (m_BetEventType == BetEventType.BetEventType_Default)
            {
                return;
            }

            if (onBtnBetEvent.Count != 0)
                EventDelegate.Execute(onBtnBetEvent);
            else
                SetBetNumber();
        }

        /// <summary>
        /// Starting a press records the time and arms the initial delay; releasing only clears the
        /// flag, which stops tickBtnBet.
        /// </summary>
        public void onBtnBetPress(GameObject go, bool bPress)
        {
            if (m_BetEventType == BetEventType.BetEventType_Default)
                return;

            m_bBtnBetPress = bPress;
            if (bPress)
            {
                m_bClick = true;
                m_fPressTime = Time.time;
            }
        }

        /// <summary>
        /// Gets every help-page click: the external listener is called first, then the button name
        /// picks the sound. BtnClose drops the reference so the next info click loads the help
        /// again.
        /// </summary>
        void OnBtnHelpClick(GameObject obj)
        {
            if (onInfoBtnClick != null)
                onInfoBtnClick(obj);

            switch (obj.name)
            {
                case "BtnClose":
                    PlaySoundCloseInfo();
                    m_helpObj = null;
                    break;
                case "BtnLeft":
                case "BtnRight":
                    PlaySoundOpenInfo();
                    break;
            }
        }

        public void PlaySoundOpenInfo()
        {
            SoundPlayer.PlaySound(m_soundBtnCloseInfo);
        }

        public void PlaySoundCloseInfo()
        {
            SoundPlayer.PlaySound(m_soundBtnCloseInfo);
        }

        /// <summary>
        /// Receives the sender bound in Awake. Opening auto-bet hides the bet panel; opening the
        /// bet panel closes auto-bet if it is showing, and, after a Play, clears a stored bet the
        /// balance can no longer cover.
        /// </summary>
        public void SwitchPanel(GameObject sender)
        {
            if (sender == m_AutoBet.gameObject)
            {
                m_BetMgr.ShowPanel(false);
            }
            else if (sender == m_BetMgr.gameObject)
            {
                if (m_AutoBet.panelAutoBet.activeSelf)
                    m_AutoBet.onClickAutoBet();

                if (m_BetEventType == BetEventType.BetEventType_Default || m_bOfflineMode)
                    return;

                var balance = MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;
                if (m_bReBet && balance < totalBetValue)
                {
                    totalBetValue = 0;
                    setBtnPlayEnabled(false);
                }
                m_bReBet = false;
            }
        }

        /// <summary>
        /// Stages: reject when already at the table maximum, work out the level cap, clamp to it,
        /// apply the step, then check the balance. Example without unlimited bet: unit 100, max
        /// 200, level bet 10, player level 5, step 1, total 300. 300 &lt; 20000 passes, level 5 is
        /// not above 200/10 = 20 so the cap is 50 units, 300 &lt; 5000 passes, the total becomes
        /// 400 and is stored if the balance is at least 400.
        /// </summary>
        public void SetBetNumber()
        {
            iTotalBet = totalBetValue;
            // Only increases are stopped at the table maximum; a negative step can still lower a
            // full bet.
            if (m_iAddBet >= 0 &&
                ((GameFramework.isUnlimitBet &&
                iTotalBet >= m_iMaxBet_Unlimit) ||
                (!GameFramework.isUnlimitBet &&
                iTotalBet >= m_iMaxBet * m_iBetUnit)))
            {
                if (!m_bOfflineMode)
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(999));
                m_bBtnBetPress = false;
                return;
            }

            // Offline play uses 999 as the level, so the level cap is effectively the table
            // maximum; level 0 counts as 1.
            int iLevel = m_bOfflineMode ? 999 : Lobby.BasicInfo.Level;
            if (iLevel == 0)
                iLevel = 1;
            // The cap comes out in bet units. Unlimited, with 5000 maximum, unit 100 and level bet
            // 10: level 6 is above 5000/100/10 = 5, so it becomes 5000/100 = 50 units; level 3
            // gives 30 units. Otherwise any level above m_iMaxBet / m_iLevelBet is capped at
            // m_iMaxBet units.
            if (GameFramework.isUnlimitBet)
            {
                if (iLevel > m_iMaxBet_Unlimit / m_iBetUnit / m_iLevelBet)
                    iLevel = m_iMaxBet_Unlimit / m_iBetUnit;
                else
                    iLevel *= m_iLevelBet;
            }
            else
            {
                if (iLevel > m_iMaxBet / m_iLevelBet)
                    iLevel = m_iMaxBet;
                else
                    iLevel *= m_iLevelBet;
            }

            // Silver mode is exempt from the level cap. When an increase would pass the cap, the
            // total is set to the cap exactly and the message shows that amount.
            if (m_iAddBet >= 0 && !MachineSelector.isSilverMode && iTotalBet >= iLevel * m_iBetUnit)
            {
                totalBetValue = iLevel * m_iBetUnit;
                if (!m_bOfflineMode)
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + totalBetValue);
                m_bBtnBetPress = false;
                return;
            }

            // Step 0 jumps to the maximum: the table maximum in silver mode, the level cap
            // otherwise.
            if (m_iAddBet != 0)
                iTotalBet += m_iBetUnit * m_iAddBet;
            else if (MachineSelector.isSilverMode)
                iTotalBet = m_iMaxBet * m_iBetUnit;
            else
                iTotalBet = iLevel * m_iBetUnit;

            if (iTotalBet < 0)
            {
                iTotalBet = 0;
            }            

            if (!m_bOfflineMode)
            {
                // Silver mode is checked against the silver balance, every other mode against
                // money.
                var balance = MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;
                if (balance >= iTotalBet)
                {
                    setBtnPlayEnabled(iTotalBet != 0);
                    if (iTotalBet == 0)
                    {
                        m_bBtnBetPress = false;
                    }
                    m_bReBet = false;
                }
                else
                {
                    // Not enough balance: a re-bet clears the stored total; a jump to maximum is
                    // stepped down one unit at a time until it fits (5000 against a balance of
                    // 1250 with unit 100 gives 1200); a normal step leaves the stored total as it
                    // was.
                    if (m_bReBet)
                    {
                        totalBetValue = 0;
                        m_bReBet = false;
                    }
                    else if (m_iAddBet == 0)
                    {
                        while (balance < iTotalBet)
                        {
                            iTotalBet -= m_iBetUnit;
                        }
                        totalBetValue = iTotalBet;
                    }
                    // In silver mode the currency word in the message is replaced by the silver
                    // one.
                    string szInfo = RentetiaUtility.GetSystemMsg(32);
                    if (MachineSelector.isSilverMode)
                        szInfo = szInfo.Replace("星幣", "銀幣");
                    UIMsgBox.Show(szInfo);
                    // Play follows what is now stored on the panel, not the requested total.
                    if (balance < totalBetValue || totalBetValue == 0)
                    {
                        setBtnPlayEnabled(false);
                    }
                    else
                    {
                        setBtnPlayEnabled(true);
                    }
                    m_bBtnBetPress = false;
                    return;
                }
            }
            else
                setBtnPlayEnabled(true);

            totalBetValue = iTotalBet;
        }

        /// <summary>
        /// 取得主選單帶入的押注額度，並且設定到押注區上
        /// </summary>
        public void InitBetPanel(int e_iBet)
        {
            if (e_iBet > 0)
            {
                totalBetValue = e_iBet;
                m_BetMgr.ShowPanel(false);
                setBtnPlayEnabled(true);
            }
        }

        /// <summary>
        /// Order matters: the auto-bet panel exists first through the property, Game15 settings are
        /// in place before the bet panel's Init, SwitchPanel is bound to each button with its
        /// sender, and the basic background and atlas are recorded before any theme change can
        /// replace them.
        /// </summary>
        void Awake()
        {
            m_AutoBet.transform.localPosition = p_AutoBet.transform.localPosition;
            m_AutoBet.ShowTurbo(m_bShowTurbo);

            if (m_TextBetType != TextBetType.TextBetType_LineTotalBet)
                m_iLineCount = 0;

            switch (m_BetEventType)
            {
                case BetEventType.BetEventType_Default:
                    break;

                case BetEventType.BetEventType_Game15:
                    onBtnBetEvent.Add(new EventDelegate(this, "OnBtnBetClick_Game15"));
                    // Game15 uses fixed unit and maximum values here, whatever the serialized
                    // values are.
                    m_iBetUnit = 100;
                    m_iMaxBet = 200;
                    break;
                default:
                    break;
            }

            m_BetMgr = NGUITools.AddChild(gameObject, p_BetMgr).GetComponent<CBasicBet>();
            m_BetMgr.transform.localPosition = p_BetMgr.transform.localPosition;

            m_BetMgr.Init(this, m_iLineCount);
            totalBetValue = 0;

            EventDelegate evPanelAuto = new EventDelegate(this, "SwitchPanel");
            evPanelAuto.parameters[0] = new EventDelegate.Parameter(m_AutoBet.gameObject);
            m_AutoBet.btnAutoBet.onClick.Add(evPanelAuto);

            if (m_BetMgr.m_btnBet != null)
            {
                EventDelegate evPanelBet = new EventDelegate(this, "SwitchPanel");
                evPanelBet.parameters[0] = new EventDelegate.Parameter(m_BetMgr.gameObject);
                m_BetMgr.m_btnBet.onClick.Add(evPanelBet);
            }

            // Bet-panel bet events go through onBtnBetClick, so sounds and the BetEventType check
            // always apply.
            m_BetMgr.onBetEvent.Add(new EventDelegate(onBtnBetClick));

            m_Score = NGUITools.AddChild(gameObject, p_Score).GetComponent<CScoreMgr>();
            m_Score.transform.localPosition = p_Score.transform.localPosition;
            // The score panel gets this object's end-event lists, so listeners added to them later
            // still fire.
            m_Score.Init(m_bOfflineMode, onRunScoreEnd, onFlashScoreEnd, onAddScoreEnd);
            m_Score.ShowCoin(true);

            m_btnPlay.onClick.Add(new EventDelegate(this, "onBtnPlayClick"));
            m_btnInfo.onClick.Add(new EventDelegate(this, "onBtnInfoClick"));

            if (m_btnHistory != null)
                m_btnHistory.onClick.Add(new EventDelegate(this, "onBtnHistoryClick"));

            if (m_HistoricalInfo != null)
            {
                m_HistoricalInfo.m_btnClose.onClick.Add(new EventDelegate(this, "onBtnHistoryClick")); 
                m_HistoricalInfo.SetGameName(GameID); 
            }

            if (m_texBG != null)
                m_tex2DBasic = m_texBG.mainTexture as Texture2D;
            m_atlasBasic = m_btnPlay.GetComponent<UISprite>().atlas;

            InitBigWinDelay();
        }

        void Update()
        {
            tickBtnBet();
        }

        /// <summary>
        /// Hold-to-repeat: nothing for the first 0.5 s after the press, then one bet click every
        /// 0.1 s for 2 s, then every 0.05 s until release. For example, held 3 s, clicks start at
        /// 0.5 s, fire about every 0.1 s up to 2.5 s, and about every 0.05 s after that. An open
        /// message box stops the repeat.
        /// </summary>
        void tickBtnBet()
        {
            if (m_bBtnBetPress)
            {
                if (m_bClick)
                {
                    if (Time.time - m_fPressTime < 0.5f)
                        return;

                    m_bClick = false;
                    m_fActionTime = Time.time;
                }

                if (offlineMode == false)
                {
                    if (UIMsgBox.IsShow())
                    {
                        m_bBtnBetPress = false;
                        return;
                    }
                }

                if (Time.time - m_fActionTime < 2f)
                    iCheckTime = 0.1f;
                else
                    iCheckTime = 0.05f;


                if (Time.time - m_fPressTime >= iCheckTime)
                {
                    onBtnBetClick();
                    m_fPressTime = Time.time;
                }
            }
        }

        /// <summary>
        /// Null results are ignored. The loaded object is parented under this bar; if it has no
        /// GameHelp the object stays and nothing is wired, and if any step throws, the object is
        /// destroyed.
        /// </summary>
        void onHelpLoaded(GameObject go)
        {
            if (go == null)
                return;
            try
            {
                go.transform.parent = gameObject.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                m_helpObj = go.GetComponent<GameHelp>();
                if (m_helpObj == null)
                    return;

                m_helpObj.onClickLeft = new UIEventListener.VoidDelegate(OnBtnHelpClick); ;
                m_helpObj.onClickRight = new UIEventListener.VoidDelegate(OnBtnHelpClick); ;
                m_helpObj.onClickClose = new UIEventListener.VoidDelegate(OnBtnHelpClick);
            }
            catch
            {
                Destroy(go);
            }
        }

        /// <summary>
        /// Unregisters the two theme-load callbacks from BundleLoader.
        /// </summary>
        private void OnDestroy()
        {
            m_helpObj = null;
            BundleLoader.ClearCallback(OnGoldModeResourceLoaded);
            BundleLoader.ClearCallback(OnSilverModeResourceLoaded);
        }

        /// <summary>
        /// Builds sprite names by suffix: 1 for normal and hover, 2 for pressed, 3 for disabled;
        /// SetState with true reapplies the sprite for the current state.
        /// </summary>
        void setBtnPlayPic(string sType)
        {
            m_btnPlay.normalSprite = sType + "1";
            m_btnPlay.hoverSprite = sType + "1";
            m_btnPlay.pressedSprite = sType + "2";
            m_btnPlay.disabledSprite = sType + "3";
            m_btnPlay.SetState(m_btnPlay.state, true);
        }

        /// <summary>
        /// Game15 version of SetBetNumber. It ignores unlimited-bet mode and m_iLevelBet: the cap
        /// is the player level in units, and any level above 19 gets the table maximum. With unit
        /// 100 and maximum 200: level 5 caps at 500, level 25 at 20000. Silver mode gets no
        /// exemption from this cap.
        /// </summary>
        void OnBtnBetClick_Game15()
        {
            iTotalBet = totalBetValue;
            if (m_iAddBet >= 0 && iTotalBet >= m_iMaxBet * m_iBetUnit)
            {
                if (!m_bOfflineMode)
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(999));
                m_bBtnBetPress = false;
                return;
            }

            int iLevel = m_bOfflineMode ? 999 : Lobby.BasicInfo.Level;

            if (iLevel > 19)
                iLevel = m_iMaxBet;
            else if (iLevel == 0)
                iLevel = 1;

            if (m_iAddBet >= 0 && iTotalBet >= iLevel * m_iBetUnit)
            {
                totalBetValue = iLevel * m_iBetUnit;
                if (!m_bOfflineMode)
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + totalBetValue);
                m_bBtnBetPress = false;
                return;
            }

            if (m_iAddBet != 0)
                iTotalBet += m_iBetUnit * m_iAddBet;
            else
                iTotalBet = iLevel * m_iBetUnit;

            if (iTotalBet < 0)
                iTotalBet = 0;

            // Play stays disabled for a zero total when the balance covers it.
            bool disabled = iTotalBet <= 0;

            if (!m_bOfflineMode)
            {
                var balance = MachineSelector.isSilverMode ? Lobby.BasicInfo.Silver : Lobby.BasicInfo.Money;
                if (balance >= iTotalBet)
                {
                    setBtnPlayEnabled(!disabled);
                    m_bReBet = false;
                }
                else
                {
                    if (m_bReBet)
                    {
                        totalBetValue = 0;
                        m_bReBet = false;
                    }
                    else if (m_iAddBet == 0)
                    {
                        while (balance < iTotalBet)
                        {
                            iTotalBet -= m_iBetUnit;
                        }
                        totalBetValue = iTotalBet;
                    }
                    string szInfo = RentetiaUtility.GetSystemMsg(32);
                    if (MachineSelector.isSilverMode)
                        szInfo = szInfo.Replace("星幣", "銀幣");
                    UIMsgBox.Show(szInfo);
                    // Like SetBetNumber, this decides Play from the value stored on the panel
                    // rather than iTotalBet, the requested amount.
                    if (balance < totalBetValue || totalBetValue == 0)
                    {
                        setBtnPlayEnabled(false);
                    }
                    else
                    {
                        setBtnPlayEnabled(true);
                    }
                    m_bBtnBetPress = false;
                    return;
                }
            }
            else
                setBtnPlayEnabled(true);


            totalBetValue = iTotalBet;
        }

        /// <summary>
        /// Theme last applied by ChangeGoldMode; CheckBGGold uses it to pick the background.
        /// </summary>
        public enum AtlasType
        {
            /// <summary>
            /// Normal
            /// </summary>
            Normal,
            /// <summary>
            /// The silver mode
            /// </summary>
            SilverMode,
            /// <summary>
            /// The gold mode
            /// </summary>
            GoldMode
        }
        public delegate void FUNDEF_OnLoaded();
        /// <summary>
        /// 依無限押注模式替按鈕的各狀態sprite加上或移除_gold。
        /// </summary>
        public static void CheckBtnGold(UIButton btn)
        {
            if (btn == null)
                return;

            if (GameFramework.isUnlimitBet)
            {
                if (btn.normalSprite.Contains(STR_GOLD))
                    return;

                btn.normalSprite += STR_GOLD;
                btn.hoverSprite += STR_GOLD;
                btn.pressedSprite += STR_GOLD;
                btn.disabledSprite += STR_GOLD;
            }
            else
            {
                btn.normalSprite = btn.normalSprite.Replace(STR_GOLD, string.Empty);
                btn.hoverSprite = btn.hoverSprite.Replace(STR_GOLD, string.Empty);
                btn.pressedSprite = btn.pressedSprite.Replace(STR_GOLD, string.Empty);
                btn.disabledSprite = btn.disabledSprite.Replace(STR_GOLD, string.Empty);
            }
            btn.SetState(btn.state, true);
        }
        /// <summary>
        /// 依無限押注模式替Sprite加上或移除_gold。
        /// </summary>
        public static void CheckSpriteGold(UISprite sp)
        {
            if (GameFramework.isUnlimitBet)
            {
                if (sp.spriteName.Contains(STR_GOLD))
                    return;

                sp.spriteName += STR_GOLD;
            }
            else
            {
                sp.spriteName = sp.spriteName.Replace(STR_GOLD, string.Empty);
            }
        }
        /// <summary>
        /// 切換金沙銀沙
        /// </summary>
        public void ChangeGoldMode()
        {
            // The coin display follows silver mode before any early return, so it updates even
            // while a theme is loading or unchanged.
            m_Score.SetCoin(MachineSelector.isSilverMode);

            if (GameFramework.isUnlimitBet)
            {
                if (m_GoldModeResource == null)
                {
                    XMain.instance.ShowLoading();
                    BundleLoader.Create("GoldModePrefab", OnGoldModeResourceLoaded, false);
                    GameFramework.isGoldModeResourceLoading = true;
                    return;
                }
                if (m_eAtlasType == AtlasType.GoldMode)
                    return;

                m_eAtlasType = AtlasType.GoldMode;
                SetAtlas(m_GoldModeResource.spriteAtlas);
            }
            else if (MachineSelector.isSilverMode)
            {
                if (m_SilverModeResource == null)
                {
                    XMain.instance.ShowLoading();
                    BundleLoader.Create("SilverModePrefab", OnSilverModeResourceLoaded, false);
                    // Silver loading uses the same global flag as gold loading.
                    GameFramework.isGoldModeResourceLoading = true;
                    return;
                }
                if (m_eAtlasType == AtlasType.SilverMode)
                    return;

                m_eAtlasType = AtlasType.SilverMode;
                SetAtlas(m_SilverModeResource.spriteAtlas);
            }
            else
            {
                if (m_eAtlasType == AtlasType.Normal)
                    return;
                m_eAtlasType = AtlasType.Normal;
                SetAtlas(m_atlasBasic);
            }

            CheckBtnGold(m_btnPlay);
            if (m_btnHistory != null)
                CheckBtnGold(m_btnHistory);
            CheckBtnGold(m_btnInfo);
            CheckBGGold();

            m_AutoBet.ChangeGoldMode();
            m_BetMgr.ChangeGoldMode();
        }

        /// <summary>
        /// Swaps the atlas on this bar's three buttons and passes it to the auto-bet and bet
        /// panels; sprite names are fixed separately by CheckBtnGold.
        /// </summary>
        public void SetAtlas(UIAtlas atlas)
        {
            m_btnPlay.GetComponent<UISprite>().atlas = atlas;
            if (m_btnHistory != null)
                m_btnHistory.GetComponent<UISprite>().atlas = atlas;
            m_btnInfo.GetComponent<UISprite>().atlas = atlas;
            m_AutoBet.SetAtlas(atlas);
            m_BetMgr.SetAtlas(atlas);
        }

        /// <summary>
        /// The silver and gold backgrounds come from the loaded resources, so this only runs after
        /// ChangeGoldMode has stored them and set m_eAtlasType.
        /// </summary>
        private void CheckBGGold()
        {
            if (m_texBG == null)
                return;
            if (m_eAtlasType == AtlasType.Normal)
                m_texBG.mainTexture = m_tex2DBasic;
            else if (m_eAtlasType == AtlasType.SilverMode)
                m_texBG.mainTexture = m_SilverModeResource.bg;
            else if (m_eAtlasType == AtlasType.GoldMode)
                m_texBG.mainTexture = m_GoldModeResource.bg;
        }

        /// <summary>
        /// The load is discarded if the main object is being destroyed or no lobby exists.
        /// Otherwise the resource is kept as a child and ChangeGoldMode runs again to apply it,
        /// after which the loading flag is cleared and OnResourceLoadingEnd is raised.
        /// </summary>
        private void OnGoldModeResourceLoaded(GameObject go)
        {
            if (go == null)
                return;
            if (XMain.isDestroy)
            {
                Destroy(go);
                return;
            }
            if (XMain.instance.lobby == null)
            {
                Destroy(go);
                return;
            }
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(-640, 360, 0);
            go.gameObject.SetActive(true);

            m_GoldModeResource = go.GetComponent<GoldModeResource>();
            if (m_GoldModeResource == null)
            {
                Destroy(go);
                return;
            }

            ChangeGoldMode();
            GameFramework.isGoldModeResourceLoading = false;
            if (OnResourceLoadingEnd != null)
                OnResourceLoadingEnd();
        }

        /// <summary>
        /// Same steps as the gold callback, with any exception destroying the loaded object.
        /// </summary>
        private void OnSilverModeResourceLoaded(GameObject go)
        {
            if (go == null)
                return;
            try
            {
                if (XMain.isDestroy)
                {
                    Destroy(go);
                    return;
                }
                if (XMain.instance.lobby == null)
                {
                    Destroy(go);
                    return;
                }
                go.transform.parent = transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(-640, 360, 0);
                go.gameObject.SetActive(true);

                m_SilverModeResource = go.GetComponent<SilverModeResource>();
                if (m_SilverModeResource == null)
                {
                    Destroy(go);
                    return;
                }

                ChangeGoldMode();
                GameFramework.isGoldModeResourceLoading = false;
                if (OnResourceLoadingEnd != null)
                    OnResourceLoadingEnd();
            }
            catch
            {
                Destroy(go);
            }
        }

        [System.Serializable]
        public struct SBigWinDelayInfo
        {
            public int iBet;

            public int iDelayTick;
        }

        /// <summary>
        /// Sorting ascending by iBet lets CheckBigWinDelay walk thresholds from smallest to
        /// largest.
        /// </summary>
        private void InitBigWinDelay()
        {
            m_listBigWinInfo.Sort(delegate (SBigWinDelayInfo s1, SBigWinDelayInfo s2)
            {
                return s1.iBet.CompareTo(s2.iBet);
            });
        }

        // bigwin score
        private void CheckBigWinDelay()
        {
            if (m_bBigWinDelay == false)
                return;

            // A zero bet returns before the division.
            if (totalBetValue == 0)
                return;

            m_Score.delayTime = 15;
            m_eBigWinType = BigWinType.None;
            long iBigWinBet = scoreValue / totalBetValue;

            for (int i = 0; i < m_listBigWinInfo.Count; i++)
            {
                if (m_listBigWinInfo[i].iBet < iBigWinBet)
                {
                    m_Score.delayTime = m_listBigWinInfo[i].iDelayTick;

                    if (m_eBigWinType != BigWinType.SuperWin)
                        m_eBigWinType = ((BigWinType)(m_eBigWinType + 1));

                    // A screenshot is requested only when screenshots are enabled and the win is
                    // at least 100000.
                    if (m_Score.EnabledScreenshot)
                    {
                        if (scoreValue >= 100000)
                            m_Score.ShouldScreenshot = true;
                    }
                }
                else
                    break;
            }
        }
    }
}
