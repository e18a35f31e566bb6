/*
 * Runs the control panel of a game screen: the bet labels, the start and bet buttons, the score
 * label's animations and a help panel loaded on demand. The score animations are a small state
 * machine in m_eScoreStep that Update advances once per frame. runScore drains the displayed score
 * into Lobby.BasicInfo.Money, addScore counts pending winnings up into the label, and flashScore
 * blinks the label and can chain into runScore. Holding the bet button is tracked by onBtnBetPress
 * and repeated by tickBtnBet through playSoundBet, which calls a custom onBtnBet handler or the
 * built-in addBetNumber. Score and bets live as label text and are parsed back by the getters, and
 * Awake must run first because it caches the labels and buttons.
 */
using System.IO;
using UnityEngine;
using Public;
using Utility;


namespace Game31
{
    public class Game31CGameControlMgr : MonoBehaviour
    {
        /// <summary>
        /// Signature of the completion callbacks onRunEnd, onFlashEnd and onAddEnd.
        /// </summary>
        public delegate void VoidDelegate();
        /// <summary>
        /// Signature of a custom bet handler; a false result makes playSoundBet stop the
        /// hold-repeat.
        /// </summary>
        public delegate bool boolDelegate();

        /// <summary>
        /// States of the score label animation; Update runs the per-frame routine for the current
        /// state, so only one animation is active at a time.
        /// </summary>
        private enum enuScoreStep
        {
            Idle,
            RunScore,
            Flash,
            AddScore,
        }

        /// <summary>
        /// Stays false until an initBtnBet overload or initBtnBet_Game15 runs; until then
        /// playSoundBet only plays its sound and onBtnBetPress ignores presses, so holding the
        /// button repeats nothing.
        /// </summary>
        private bool m_IsUseNewBtnBetEvent = false;
        /// <summary>
        /// When set, playSoundBet calls this instead of addBetNumber. Handlers are added with +=,
        /// so repeated init calls stack them, and a multicast delegate returns the last handler's
        /// result.
        /// </summary>
        public boolDelegate onBtnBet = null;
        /// <summary>
        /// Raised when updateRunScore drains the score to zero, or right away by runScore when
        /// there is nothing to drain.
        /// </summary>
        public VoidDelegate onRunEnd = null;
        /// <summary>
        /// Raised by updateFlashScore after the blinking and the five-frame hold that follows it.
        /// </summary>
        public VoidDelegate onFlashEnd = null;
        /// <summary>
        /// Raised when an add animation ends on its own or is cut short by goEndAddScore, and by
        /// addScore(0) when no add is running.
        /// </summary>
        public VoidDelegate onAddEnd = null;
        /// <summary>
        /// Receives every help panel button click before OnBtnClick applies its own sound and state
        /// handling.
        /// </summary>
        public UIEventListener.VoidDelegate onBtnClick = null;
        
        
        /// <summary>
        /// Two-digit, zero-padded game number set by init, for example 5 becomes "05"; setInfoBg
        /// builds the help bundle name "Game05Help" from it.
        /// </summary>
        public string m_sGameID;
		
		/// <summary>
		/// Shown and hidden by onBtnHistoryClick; reset hides it.
		/// </summary>
		public GameObject m_objHistoricalInfo;
        public AudioClip m_soundScore;
        public AudioClip m_soundBtnPlay;
        public AudioClip m_soundBtnBet;
        public AudioClip m_soundBtnExit;
        public AudioClip m_soundBtnOpenInfo;
        public AudioClip m_soundBtnCloseInfo;
        public AudioClip m_soundStop;
        /// <summary>
        /// Template that initTextBet clones for each title and value label it creates.
        /// </summary>
        public GameObject m_objLabelBet;
        [HideInInspector]
        public UILabel m_txtScore;
        [HideInInspector]
        public UILabel m_txtMachineNo;
        [HideInInspector]
        public UILabel m_txtLineBet;
        private UILabel m_txtTotalBet;
        /// <summary>
        /// Lazy lookup that searches the whole scene for an object named "txtTotalBet", the same
        /// name initTextBet gives the label it creates, so it finds the label whether it was
        /// created here or placed in the scene. Returns null while no such object exists.
        /// </summary>
        public UILabel _txtTotalBet
        {
            get
            {
                if (m_txtTotalBet == null)
                {
                    GameObject go = GameObject.Find("txtTotalBet");
                    if (go != null)
                    {
                        m_txtTotalBet = go.GetComponent<UILabel>();
                    }
                }
                return m_txtTotalBet;
            }
        }
        /// <summary>
        /// Set when initTextBet creates the title; otherwise setTotalBetEnabled looks it up by
        /// name.
        /// </summary>
        private UILabel m_txtTotalBetTitle;
        private UILabel m_txtWayTitle;
        private UILabel m_txtWay;
        /// <summary>
        /// Cached by Awake and by the _AutoBet getter; holds the number of remaining automatic
        /// plays that IsAutoBet reads and counts down.
        /// </summary>
        private AutoBet m_autoBet;
        /// <summary>
        /// Non-null while a help panel loaded by setInfoBg is open; cleared by setInfoBg(false), by
        /// the panel's close button and by OnDestroy.
        /// </summary>
        private GameHelp m_helpObj;
        private UIButton m_btnStart;
        private UIButton m_btnBet;
        /// <summary>
        /// In test mode the lobby, money, level, message boxes and mission checks are skipped, and
        /// the player level is treated as 999.
        /// </summary>
        private bool m_bTestMode = false;
        private enuScoreStep m_eScoreStep = enuScoreStep.Idle;
        /// <summary>
        /// Last picture chosen by setBtnStartPic; playSoundSpin reads it to pick the stop sound or
        /// the play sound.
        /// </summary>
        private BtnPlayType m_eBtnPlayType;
        /// <summary>
        /// Score shown during RunScore and AddScore; the label text is rewritten from it every
        /// frame.
        /// </summary>
        private int m_iTotalScore;
        /// <summary>
        /// Line count that setTotalBet divides the total bet by; -1 means none, and then
        /// setTotalBet leaves the line bet label alone.
        /// </summary>
        private int m_iLineBet = -1;
        /// <summary>
        /// During AddScore this is the amount still to be added; during RunScore it holds the
        /// previous frame's score.
        /// </summary>
        private int iTempScore;
        /// <summary>
        /// Smoothed value that SmoothDamp moves toward zero; each frame it is floored to the
        /// integer score.
        /// </summary>
        private float fTempScore;
        /// <summary>
        /// Velocity state that SmoothDamp carries from frame to frame; runScore resets it to 0.
        /// </summary>
        private float fVelocity;
        /// <summary>
        /// Looping score sound. The null check keeps a single loop even when addScore is called
        /// repeatedly, and the loop is stopped and cleared when an animation ends.
        /// </summary>
        private AudioSource m_sound;

        /// <summary>
        /// Set by runScoreAfterFlash so the end of the flash starts runScore; flashScore clears it
        /// if the flash cannot start.
        /// </summary>
        private bool m_bAutoRunScore = false;

        /// <summary>
        /// Flash progress in frames; starts at 0, or at the duration when the score is zero, which
        /// skips the blinking.
        /// </summary>
        private int m_iTickTime;
        private int m_iDuration;
        /// <summary>
        /// Frames per blink cycle, and iDarkTick is the frame within a cycle at which the label
        /// dims.
        /// </summary>
        private int iPhaseTick;
        private int iDarkTick = 1;
        

        /// <summary>
        /// Bet step, maximum number of steps and per-level number of steps used by addBetNumber.
        /// </summary>
        private int m_iBetUnit = 0;
        private int m_iMaxBet = 0;
        private int m_iLevelBet = 0;
        /// <summary>
        /// True while the bet button is held and repeating is allowed; cleared on release, when
        /// start is pressed and whenever a bet step is refused.
        /// </summary>
        private bool m_bBtnBetPress = false;
        /// <summary>
        /// True between the press and the first repeat; in this phase tickBtnBet waits 0.5 s.
        /// </summary>
        private bool m_bClick = false;
        /// <summary>
        /// Time of the press, then the time of the last repeat.
        /// </summary>
        private float m_fPressTime = 0;
        /// <summary>
        /// Time the repeating began; after 2 s of repeating the interval gets shorter.
        /// </summary>
        private float m_fActionTime = 0;
        /// <summary>
        /// Set when play is pressed, so the next bet step restarts the total from 0 instead of
        /// adding to the previous round's bet.
        /// </summary>
        private bool m_bReBet = false;

        

        //----------------------------------------------------------------------------
        public void init(int iGameNo, TextBetType type, bool bTestMode)
        {
            // Goes through the _bTestMode setter, which also pushes the flag into the AutoBet
            // child.
            this._bTestMode = bTestMode;
            initTextBet(type);

            m_sGameID = iGameNo.ToString("D2");
        }

        //----------------------------------------------------------------------------
        public void initBtnBet(boolDelegate onBtnBetEvent)
        {
            // Adds a custom bet handler and enables the bet button logic; calling it again stacks
            // another handler.
            onBtnBet += onBtnBetEvent;

            m_IsUseNewBtnBetEvent = true;
        }

        //----------------------------------------------------------------------------
        public void initBtnBet(int iBetUnit, int iMaxBet, int iLevelBet, int iLineCount = -1)
        {
            // Sets up the built-in addBetNumber path; its hard cap is iMaxBet * iBetUnit, for
            // example 50 * 10 = 500. The default line count of -1 turns off the line bet
            // calculation in setTotalBet.
            m_iBetUnit = iBetUnit;
            m_iMaxBet = iMaxBet;
            m_iLevelBet = iLevelBet;
            m_iLineBet = iLineCount;

            m_IsUseNewBtnBetEvent = true;
        }

        //----------------------------------------------------------------------------
        public void initBtnBet_Game15()
        {
            m_iBetUnit = 100;
            m_iMaxBet = 200;
            
            // With a handler attached, playSoundBet never reaches addBetNumber for this game.
            onBtnBet += OnBtnBetClick_Game15;

            m_IsUseNewBtnBetEvent = true;
        }
        
        //----------------------------------------------------------------------------
        public void setReBet()
        {
            // Read and cleared by the next bet step, which then starts again from zero.
            m_bReBet = true;
        }
        
        //----------------------------------------------------------------------------
        public void initTextBet(TextBetType type = TextBetType.TextBetType_TotalBet)
        {
            // Line-only layouts need no labels built here.
            if (type == TextBetType.TextBetType_Line) return;
            // Throws if there is no LabelSet child; every created label is parented under it.
            GameObject go = transform.Find("LabelSet").gameObject;
            // Colour applied to the value labels this method creates.
            Color color = new Color(0xFE / 255.0f, 0xFE / 255.0f, 0x00);
            UILabel uiLabel;

            if (type == TextBetType.TextBetType_TotalBet)
            {
                // The early return stops repeated calls from creating duplicate labels.
                if (_txtTotalBet != null) return;

                uiLabel = NGUITools.AddChild(go, m_objLabelBet).GetComponent<UILabel>();
                uiLabel.text = "Total Bet:";
                uiLabel.name = "txtTotalBetTitle";
                uiLabel.transform.localPosition = new Vector2(-100, -26);
                m_txtTotalBetTitle = uiLabel;

                m_txtTotalBet = NGUITools.AddChild(go, m_objLabelBet).GetComponent<UILabel>();
                m_txtTotalBet.text = "0";
                m_txtTotalBet.name = "txtTotalBet";
                m_txtTotalBet.transform.localPosition = new Vector2(40, -26);
                m_txtTotalBet.color = color;
            }
            else if (type == TextBetType.TextBetType_LineTotalBet)
            {
                // The search covers the whole scene, so an existing line bet label anywhere is
                // adopted instead of a new one being made.
                GameObject objTemp = GameObject.Find("txtLineBet");
                if (objTemp != null)
                {
                    m_txtLineBet = objTemp.GetComponent<UILabel>();
                }
                else
                {
                    uiLabel = NGUITools.AddChild(go, m_objLabelBet).GetComponent<UILabel>();
                    uiLabel.text = "Line Bet:";
                    uiLabel.name = "txtLineBetTitle";
                    uiLabel.transform.localPosition = new Vector2(-103, -26);

                    m_txtLineBet = NGUITools.AddChild(go, m_objLabelBet).GetComponent<UILabel>();
                    m_txtLineBet.text = "0";
                    m_txtLineBet.name = "txtLineBet";
                    m_txtLineBet.transform.localPosition = new Vector2(-30, -26);
                    m_txtLineBet.color = color;
                }

                // The labels are created without a position; the steps after this branch position
                // both new and existing ones.
                if (_txtTotalBet == null)
                {
                    uiLabel = NGUITools.AddChild(go, m_objLabelBet).GetComponent<UILabel>();
                    uiLabel.text = "Total Bet:";
                    uiLabel.name = "txtTotalBetTitle";
                    m_txtTotalBetTitle = uiLabel;

                    m_txtTotalBet = NGUITools.AddChild(go, m_objLabelBet).GetComponent<UILabel>();
                    m_txtTotalBet.text = "0";
                    m_txtTotalBet.name = "txtTotalBet";
                    m_txtTotalBet.color = color;
                }
                else
                {
                    // uiLabel becomes the existing title if one is found and null otherwise, so
                    // only the value label is moved when there is no title.
                    objTemp = GameObject.Find("txtTotalBetTitle");
                    uiLabel = objTemp == null ? null : objTemp.GetComponent<UILabel>();
                }

                if (uiLabel != null)
                {
                    uiLabel.transform.localPosition = new Vector2(47, -26);
                }
                // m_txtTotalBet is non-null here, either cached by the _txtTotalBet getter above
                // or created in the branch.
                m_txtTotalBet.transform.localPosition = new Vector2(123, -26);
            }
        }

        //----------------------------------------------------------------------------
        public bool _bTestMode
        {
            // Write-only; the flag is also copied into AutoBet, so the AutoBet child has to exist
            // when this is set.
            set
            {
                m_bTestMode = value;
                _AutoBet.m_bTestMode = m_bTestMode;
            }
        }

        //----------------------------------------------------------------------------
        public AutoBet _AutoBet
        {
            // Finds the AutoBet child once and caches it, so it works even before Awake.
            get
            {
                if (m_autoBet == null)
                {
                    m_autoBet = transform.Find("AutoBet").GetComponent<AutoBet>();
                }
                return m_autoBet;
            }
        }
        //----------------------------------------------------------------------------
        public void reset()
        {
            // Returns the panel to its starting state. setTotalBet(0) also sets the line bet to 0
            // when a line count is set, and setInfoBg(false) closes any open help panel. m_autoBet
            // is used directly, so Awake must have run.
            setBtnStartEnabled(false);
            setBtnBetEnabled(true);
            setLineBet(0);
            setTotalBet(0);
            setScore(0, true);
            setInfoBg(false);
            m_autoBet.SetBetValue(0, true);
            m_objHistoricalInfo.SetActive(false);
        }
        //----------------------------------------------------------------------------
        public void setTxtWays(string sTitle, string sWays)
        {
            // Needs the txtWayTitle and txtWay labels found in Awake.
            m_txtWayTitle.text = sTitle;
            m_txtWay.text = sWays;
        }
        //----------------------------------------------------------------------------
        public void setBtnPlayPic(BtnPlayType eType)
        {
            setBtnStartPic(eType);
        }
        //----------------------------------------------------------------------------
        public void setBtnStartPic(BtnPlayType eType)
        {
            // The type is stored first because playSoundSpin reads it. Sprites follow the pattern
            // base+"1" for normal and hover, "2" for pressed and "3" for disabled; Stop uses its
            // own names instead of the pattern.
            m_eBtnPlayType = eType;
            switch (m_eBtnPlayType)
            {
                case BtnPlayType.BtnPlayType_Spin:
                    setBtnStartPic("btn_spin");
                    break;
                case BtnPlayType.BtnPlayType_Play:
                    setBtnStartPic("btn_play");
                    break;
                case BtnPlayType.BtnPlayType_Power:
                    setBtnStartPic("btn_power");
                    break;
                case BtnPlayType.BtnPlayType_Deal:
                    setBtnStartPic("btn_deal");
                    break;
                case BtnPlayType.BtnPlayType_StopAll:
                    setBtnStartPic("btn_stopall");
                    break;
                case BtnPlayType.BtnPlayType_Stop:
                    m_btnStart.normalSprite = "btn_stop";
                    m_btnStart.hoverSprite = "btn_stop";
                    m_btnStart.pressedSprite = "btn_stop2";
                    m_btnStart.disabledSprite = "btn_stop3";
                    break;
            }
        }
        
        //----------------------------------------------------------------------------
        public void setMachineNo(int iNo)
        {
            m_txtMachineNo.text = iNo.ToString();
        }
        //----------------------------------------------------------------------------
        public void setScore(int iScore, bool bShow = true)
        {
            // Hidden means nearly transparent, not disabled; the text is still written, so
            // getScore keeps working.
            m_txtScore.alpha = bShow ? 1f : 0.01f;
            m_txtScore.text = iScore.ToString();
        }
        //----------------------------------------------------------------------------
        public void addScore(int iAddScore)
        {
            // A count-up is only started or extended when idle or already adding; RunScore and
            // Flash ignore the call.
            if (m_eScoreStep != enuScoreStep.Idle && m_eScoreStep != enuScoreStep.AddScore)
            {
                return;
            }
            // A zero amount does not start an animation; it raises onAddEnd only when no add is in
            // progress, and during an add it does nothing.
            if (iAddScore == 0)
            {
                if (m_eScoreStep != enuScoreStep.AddScore && onAddEnd != null)
                {
                    onAddEnd();
                }
                return;
            }
            // Extends a running add: for example 30 still pending plus 20 gives 50 pending, and
            // the base below is re-read from the label so the part already counted is kept.
            if (m_eScoreStep == enuScoreStep.AddScore)
            {
                iTempScore += iAddScore;
            }
            else
            {
                iTempScore = iAddScore;
            }
            // The label text is the source of truth for the current score.
            m_iTotalScore = int.Parse(m_txtScore.text);
            // The smoothed value restarts from the full pending amount; updateAddScore brings it
            // down to 0 and adds each drop to the total.
            fTempScore = iTempScore;
            m_txtScore.alpha = 1.0f;
            m_eScoreStep = enuScoreStep.AddScore;
            if (m_sound == null)
            {
                m_sound = SoundPlayer.PlaySound(m_soundScore, true);
            }
        }
        //----------------------------------------------------------------------------
        public void runScore()
        {
            // A running add is finished at once so its whole amount is included in what gets
            // drained.
            if (m_eScoreStep == enuScoreStep.AddScore)
            {
                goEndAddScore();
            }
            if (m_eScoreStep != enuScoreStep.Idle)
            {
                return;
            }
            // Nothing to collect: the lobby buff is cleared and the end callback and mission check
            // run at once, with no animation.
            if (getScore() == 0)
            {
                if (!m_bTestMode && !XMain.isDestroy)
                {
                    if (XMain.instance.lobby != null)
                    {
                        XMain.instance.lobby.DeleteUpCardBuff();
                    }
                }
                if (onRunEnd != null)
                {
                    onRunEnd();
                }
                if (!m_bTestMode && XMain.instance != null)
                {
                    MissionAchieveNetwork.CheckEventStatus();
                }
                return;
            }
            m_iTotalScore = int.Parse(m_txtScore.text);
            m_txtScore.alpha = 1.0f;
            m_eScoreStep = enuScoreStep.RunScore;
            // updateRunScore then damps this from the full score down to zero.
            fTempScore = m_iTotalScore;
            fVelocity = 0;
            if (m_sound == null)
            {
                m_sound = SoundPlayer.PlaySound(m_soundScore, true);
            }
            if (!m_bTestMode && !XMain.isDestroy)
            {
                if (XMain.instance.lobby != null)
                {
                    XMain.instance.lobby.PlayUpCardAnim();
                }
            }
        }
        //----------------------------------------------------------------------------
        public void runScoreAfterFlash(bool bAlwaysFlash = false)
        {
            // Blinks, then collects; if the flash is refused because RunScore or Flash is active,
            // flashScore clears this flag again.
            m_bAutoRunScore = true;
            flashScore(3, 15, bAlwaysFlash);
        }
        //----------------------------------------------------------------------------
        public void flashScore(int iTimes = 3, int iDuration = 15, bool bAlwaysFlash = false)
        {
            // Blinks the label iTimes over iDuration frames, then holds it for five more frames. A
            // running add is finished first, and RunScore or Flash blocks the call.
            if (m_eScoreStep == enuScoreStep.AddScore)
            {
                goEndAddScore();
            }
            if (m_eScoreStep != enuScoreStep.Idle)
            {
                m_bAutoRunScore = false;
                return;
            }

            if (bAlwaysFlash)
            {
                m_iTickTime = 0;
            }
            else
            {
                // A zero score starts at the end, so there is no blinking but the hold and the
                // callbacks still happen.
                m_iTickTime = getScore() == 0 ? iDuration : 0;
            }
            m_iDuration = iDuration;
            // Example with the defaults 3 and 15: a phase is 5 frames and the dark frame is 2, so
            // the label is bright at frames 0, 5, 10 and 15 and dims at 2, 7 and 12.
            iPhaseTick = m_iDuration / iTimes;
            iDarkTick = iPhaseTick / 2;
            m_eScoreStep = enuScoreStep.Flash;
        }
        //----------------------------------------------------------------------------
        public void setLineBet(int iLineBet)
        {
            if (m_txtLineBet != null)
            {
                m_txtLineBet.text = iLineBet.ToString();
            }
        }
        //----------------------------------------------------------------------------
        public void setTotalBet(int iTotalBet)
        {
            // With a line count set, the line bet is the total divided with integer division: 250
            // over 5 lines gives 50, and 253 also gives 50.
            _txtTotalBet.text = iTotalBet.ToString();
            if (m_iLineBet != -1)
            {
                setLineBet(iTotalBet / m_iLineBet);
            }
        }
        //----------------------------------------------------------------------------
        public void setTotalBetEnabled(bool bEnabled)
        {
            // Finds the title by name when it was not created here. m_txtTotalBet is used without
            // a lookup, so initTextBet must have created or cached it.
            if (m_txtTotalBetTitle == null)
            {
                GameObject objTitle = GameObject.Find("txtTotalBetTitle");
                if (objTitle != null)
                {
                    m_txtTotalBetTitle = objTitle.GetComponent<UILabel>();
                }
            }
            if (m_txtTotalBetTitle != null)
            {
                m_txtTotalBetTitle.enabled = bEnabled;
            }
            m_txtTotalBet.enabled = bEnabled;
        }
        //----------------------------------------------------------------------------
        public void setTotalBeTitletText(string sText)
        {
            if (m_txtTotalBetTitle != null)
            {
                m_txtTotalBetTitle.text = sText;
            }
        }
        //----------------------------------------------------------------------------
        public int getTotalBet()
        {
            // Bet state is kept only as label text, so every getter parses the label.
            return int.Parse(_txtTotalBet.text);
        }
        //----------------------------------------------------------------------------
        public int getLineBet()
        {
            // Layouts without a line bet label report 0.
            if (m_txtLineBet != null)
            {
                return int.Parse(m_txtLineBet.text);
            }
            return 0;
        }
        //----------------------------------------------------------------------------
        public int getScore()
        {
            return int.Parse(m_txtScore.text);
        }
        //----------------------------------------------------------------------------
        public void setInfoBg(bool b)
        {
            // Opening starts an asynchronous bundle load, and onHelpLoaded sets m_helpObj when it
            // arrives. Closing asks the panel to close itself and then drops the reference.
            if (b)
            {
                if (m_helpObj == null)
                {
                    BundleLoader.Create("Game" + m_sGameID + "Help", onHelpLoaded, true, true);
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
        //----------------------------------------------------------------------------
        public void setBtnExitEnabled(bool bEnable)
        {
            // No effect in test mode; otherwise controls the lobby's back button.
            if (!m_bTestMode)
            {
                Lobby.BasicInfo.BackEnabled = bEnable;
            }
        }
        //----------------------------------------------------------------------------
        public void setBtnPlayEnabled(bool b)
        {
            setBtnStartEnabled(b);
        }
        //----------------------------------------------------------------------------
        public void setBtnStartEnabled(bool b)
        {
            m_btnStart.isEnabled = b;
        }
        //----------------------------------------------------------------------------
        public void setBtnBetEnabled(bool b)
        {
            m_btnBet.isEnabled = b;
        }
        //----------------------------------------------------------------------------
        public bool IsAutoBet(bool bMinus = true)
        {
            // Uses up one automatic play if any are left, unless bMinus is false, which only
            // checks. For example 3 left becomes 2 and returns true. With none left, the count is
            // set to 0 and bMinus is passed on to SetBetValue.
            if (m_autoBet.GetBetValue() > 0)
            {
                if (bMinus)
                {
                    m_autoBet.SetBetValue(m_autoBet.GetBetValue() - 1, false);
                }
                return true;
            }
            else
            {
                m_autoBet.SetBetValue(0, bMinus);
                return false;
            }
        }

        //----------------------------------------------------------------------------
        public void onBtnHistoryClick()
        {
            // Toggles the history panel and plays the matching open or close sound.
            if (m_objHistoricalInfo.activeSelf)
            {
                SoundPlayer.PlaySound(m_soundBtnCloseInfo);
                m_objHistoricalInfo.SetActive(false);
            }
            else
            {
                SoundPlayer.PlaySound(m_soundBtnOpenInfo);
                m_objHistoricalInfo.SetActive(true);
            }
        }

        //----------------------------------------------------------------------------
        public void onBtnInfoClick()
        {
            SoundPlayer.PlaySound(m_soundBtnOpenInfo);
            // Opens the help panel when none is open and closes it otherwise.
            this.setInfoBg(m_helpObj == null);
        }
        //----------------------------------------------------------------------------
        public void playSoundCloseInfo()
        {
            SoundPlayer.PlaySound(m_soundBtnCloseInfo);
        }
        //----------------------------------------------------------------------------
        public void playSoundBet()
        {
            // Bet button action, also repeated by tickBtnBet while the button is held. Before the
            // bet logic is enabled it only plays the sound.
            SoundPlayer.PlaySound(m_soundBtnBet);

            if (!m_IsUseNewBtnBetEvent)
            {
                return;
            }

            if (onBtnBet != null)
            {
                // A custom handler that refuses the step stops the hold-repeat.
                if (onBtnBet() == false)
                {
                    m_bBtnBetPress = false;
                }
            }
            else
            {
                addBetNumber();
            }
        }
        //----------------------------------------------------------------------------
        public void playSoundSpin()
        {
            // A stop picture means this press stops play; any other picture starts a round and
            // marks the next bet to start from zero. Every press stops a held bet from repeating.
            if (m_eBtnPlayType == BtnPlayType.BtnPlayType_Stop || m_eBtnPlayType == BtnPlayType.BtnPlayType_StopAll)
            {
                SoundPlayer.PlaySound(m_soundStop);
            }
            else
            {
                SoundPlayer.PlaySound(m_soundBtnPlay);
                setReBet();
            }
            m_bBtnBetPress = false;
        }

        //----------------------------------------------------------------------------
        public void onBtnBetPress(GameObject go, bool bPress)
        {
            // Subscribed in Awake to the bet button's press event. A press records the time and
            // enters the initial delay, and a release stops tickBtnBet.
            if (!m_IsUseNewBtnBetEvent)
            {
                return;
            }

            m_bBtnBetPress = bPress;
            if (bPress)
            {
                m_bClick = true;
                m_fPressTime = Time.time;
            }
        }

        //----------------------------------------------------------------------------
        #region MonoBehaviour

        //----------------------------------------------------------------------------
        void Awake()
        {
            // Caches child components by fixed paths; a missing child throws here, and every other
            // method relies on these references.
            m_txtScore = transform.Find("LabelSet/txtScore").GetComponent<UILabel>();
            m_txtMachineNo = transform.Find("LabelSet/txtMachine").GetComponent<UILabel>();
            m_autoBet = transform.Find("AutoBet").GetComponent<AutoBet>();
            m_txtWayTitle = transform.Find("LabelSet/txtWayTitle").GetComponent<UILabel>();
            m_txtWay = transform.Find("LabelSet/txtWay").GetComponent<UILabel>();
            m_btnStart = transform.Find("BtnStart").GetComponent<UIButton>();
            m_btnBet = transform.Find("BtnBet").GetComponent<UIButton>();
            UIEventListener.Get(m_btnBet.gameObject).onPress += onBtnBetPress;
        }
        //----------------------------------------------------------------------------
        // Update is called once per frame
        void Update()
        {
            // Runs the current score animation step and then the bet-hold repeat, both once per
            // frame.
            switch (m_eScoreStep)
            {
                case enuScoreStep.RunScore:
                    updateRunScore();
                    break;
                case enuScoreStep.Flash:
                    updateFlashScore();
                    break;
                case enuScoreStep.AddScore:
                    updateAddScore();
                    break;
            }

            tickBtnBet();
        }

        //----------------------------------------------------------------------------
        private void updateRunScore()
        {
            // Each frame the smoothed score moves toward 0 with a 0.15 s smoothing time, and the
            // drop in the integer score is credited to Money, so the total credit equals the
            // starting score. For example going from 100 to 73 credits 27.
            iTempScore = m_iTotalScore;
            fTempScore = Mathf.SmoothDamp(fTempScore, 0, ref fVelocity, 0.15f);
            m_iTotalScore = Mathf.FloorToInt(fTempScore);
            if (!m_bTestMode)
            {
                if (iTempScore > m_iTotalScore)
                {
                    Lobby.BasicInfo.Money += (iTempScore - m_iTotalScore);
                }
            }
            if (m_txtScore != null)
            {
                m_txtScore.text = m_iTotalScore.ToString();
            }
            // The drain ends only when the floored score reaches exactly 0, which stops the sound
            // and raises the end callbacks.
            if (m_iTotalScore == 0)
            {
                m_eScoreStep = enuScoreStep.Idle;
                if (m_sound != null)
                {
                    m_sound.Stop();
                    m_sound = null;
                }
                if (onRunEnd != null)
                {
                    onRunEnd();
                }
                if (!m_bTestMode && XMain.instance != null)
                {
                    MissionAchieveNetwork.CheckEventStatus();
                }
            }
        }
        //----------------------------------------------------------------------------
        private void updateFlashScore()
        {
            // Counts frames, not seconds, so the flash length depends on the frame rate. Up to the
            // duration, alpha switches at phase boundaries; after that the counter keeps running
            // until duration+5, then full alpha is restored and the state goes idle.
            if (m_iTickTime <= m_iDuration)
            {
                int iTemp = m_iTickTime % iPhaseTick;
                if (iTemp == 0)
                {
                    m_txtScore.alpha = 1.0f;
                }
                else if (iTemp == iDarkTick)
                {
                    m_txtScore.alpha = 0.01f;
                }
                m_iTickTime++;
            }
            else if (m_iTickTime >= m_iDuration + 5)
            {
                m_txtScore.alpha = 1.0f;
                m_eScoreStep = enuScoreStep.Idle;
                if (onFlashEnd != null)
                {
                    onFlashEnd();
                }
                // runScore is called after the state is set to Idle, so it is not rejected.
                if (m_bAutoRunScore)
                {
                    m_bAutoRunScore = false;
                    runScore();
                }
            }
            else
            {
                m_iTickTime++;
            }
        }
        //----------------------------------------------------------------------------
        private void updateAddScore()
        {
            // Works like updateRunScore in reverse: the pending amount decays to 0 and each
            // frame's drop is added to the displayed total. Money is not changed here.
            int iTemp = iTempScore;
            fTempScore = Mathf.SmoothDamp(fTempScore, 0, ref fVelocity, 0.15f);
            iTempScore = Mathf.FloorToInt(fTempScore);
            if (iTemp > iTempScore)
            {
                m_iTotalScore += (iTemp - iTempScore);
            }
            m_txtScore.text = m_iTotalScore.ToString();
            if (iTempScore == 0)
            {
                m_eScoreStep = enuScoreStep.Idle;
                if (m_sound != null)
                {
                    m_sound.Stop();
                    m_sound = null;
                }
                if (onAddEnd != null)
                {
                    onAddEnd();
                }
            }
        }
        //----------------------------------------------------------------------------
        private void goEndAddScore()
        {
            // Finishes an add at once by adding the whole remaining amount; used when runScore or
            // flashScore interrupts an add, and it still raises onAddEnd.
            m_eScoreStep = enuScoreStep.Idle;
            m_iTotalScore += iTempScore;
            m_txtScore.text = m_iTotalScore.ToString();
            if (m_sound != null)
            {
                m_sound.Stop();
                m_sound = null;
            }
            if (onAddEnd != null)
            {
                onAddEnd();
            }
        }
        //----------------------------------------------------------------------------
        void tickBtnBet()
        {
            // Hold-repeat: nothing happens for 0.5 s after the press, then playSoundBet fires
            // every 0.1 s, and after 2 s of repeating every 0.05 s. Since it runs once per frame,
            // there is at most one step per frame.
            if (!m_bBtnBetPress)
            {
                return;
            }
            if (m_bClick)
            {
                if (Time.time - m_fPressTime < 0.5f)
                {
                    return;
                }
                m_bClick = false;
                m_fActionTime = Time.time;
            }

            float iCheckTime;
            if (Time.time - m_fActionTime < 2f)
            {
                iCheckTime = 0.1f;
            }
            else
            {
                iCheckTime = 0.05f;
            }
            if (Time.time - m_fPressTime >= iCheckTime)
            {
                playSoundBet();
                m_fPressTime = Time.time;
            }
        }

        //----------------------------------------------------------------------------
        private void onHelpLoaded(GameObject go)
        {
            // Callback from BundleLoader. The panel is parented under this object and its buttons
            // are wired up; if setup throws, the loaded object is destroyed. Without a GameHelp
            // component m_helpObj stays null.
            if (go == null)
            {
                return;
            }

            try
            {
                go.transform.parent = gameObject.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                m_helpObj = go.GetComponent<GameHelp>();
                if (m_helpObj == null)
                {
                    return;
                }
                m_helpObj.onClickLeft = OnBtnClick;
                m_helpObj.onClickRight = OnBtnClick;
                m_helpObj.onClickClose = OnBtnClick;
            }
            catch
            {
                GameObject.Destroy(go);
            }
        }
        //----------------------------------------------------------------------------
        private void OnBtnClick(GameObject obj)
        {
            if (onBtnClick != null)
            {
                onBtnClick(obj);
            }
            
            string sName = obj.name;
            switch (sName)
            {
                // Dropping the reference lets the next info click load a fresh panel.
                case "BtnClose":
                    SoundPlayer.PlaySound(m_soundBtnCloseInfo);
                    m_helpObj = null;
                    break;
                case "BtnLeft":
                case "BtnRight":
                    SoundPlayer.PlaySound(m_soundBtnOpenInfo);
                    break;
            }
        }
        //----------------------------------------------------------------------------
        private void OnDestroy()
        {
            m_helpObj = null;
        }
        //----------------------------------------------------------------------------
        private void setBtnStartPic(string sType)
        {
            // Builds the sprite names from a base name using the 1, 2 and 3 suffixes.
            m_btnStart.normalSprite = sType + "1";
            m_btnStart.hoverSprite = sType + "1";
            m_btnStart.pressedSprite = sType + "2";
            m_btnStart.disabledSprite = sType + "3";
        }
        //----------------------------------------------------------------------------
        int iTotalBet;
        /// <summary>
        /// Built-in bet step, checked in order: the hard cap m_iMaxBet * m_iBetUnit, then the level
        /// cap, then money. Any refusal stops the hold-repeat. Example: unit 10, level bet 5 and
        /// level 3 give a level cap of 150; from 140 the total becomes 150, and the next press
        /// clamps it to 150 and shows the message.
        /// </summary>
        private void addBetNumber()
        {
            if (m_bReBet)
            {
                _txtTotalBet.text = "0";
                m_bReBet = false;
            }
            iTotalBet = int.Parse(_txtTotalBet.text);
            if (iTotalBet >= m_iMaxBet * m_iBetUnit)
            {
                if (!m_bTestMode)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(999));
                }
                m_bBtnBetPress = false;
                return;
            }

            int iLevel;
            if (m_bTestMode)
            {
                iLevel = 999;
            }
            else
            {
                iLevel = Lobby.BasicInfo.Level;
            }
            int iLimitLevel = iLevel;
            // Level 0 is treated as 1 so the level cap never becomes zero.
            if (iLimitLevel == 0)
            {
                iLimitLevel = 1;
            }
            if (iTotalBet >= iLimitLevel * m_iBetUnit * m_iLevelBet)
            {
                setTotalBet(iLimitLevel * m_iBetUnit * m_iLevelBet);
                if (!m_bTestMode)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + _txtTotalBet.text);
                }
                m_bBtnBetPress = false;
                return;
            }

            iTotalBet += m_iBetUnit;
            if (!m_bTestMode)
            {
                if (Lobby.BasicInfo.Money >= iTotalBet)
                {
                    setBtnStartEnabled(true);
                }
                else
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32));

                    // Start is disabled only when even the previous total can no longer be paid,
                    // or this would have been the first step.
                    if (Lobby.BasicInfo.Money < iTotalBet - m_iBetUnit || iTotalBet == m_iBetUnit)
                    {
                        setBtnStartEnabled(false);
                    }
                    m_bBtnBetPress = false;
                    return;
                }
            }
            else
            {
                setBtnStartEnabled(true);
            }
            setTotalBet(iTotalBet);
        }
        
        //----------------------------------------------------------------------------
        private bool OnBtnBetClick_Game15()
        {
            if (m_bReBet)
            {
                m_txtTotalBet.text = "0";
                m_bReBet = false;
            }
            iTotalBet = int.Parse(m_txtTotalBet.text);
            if (iTotalBet >= m_iMaxBet * m_iBetUnit)
            {
                if (!m_bTestMode)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(999));
                }
                m_bBtnBetPress = false;
                return false;
            }


            int iLevel;
            if (m_bTestMode)
            {
                iLevel = 999;
            }
            else
            {
                iLevel = Lobby.BasicInfo.Level;
            }
            // For example level 19 gives 10 * 100 = 1000, and level 20 gives 200 * 100 = 20000,
            // the same as the hard cap, so the hard cap check above is reached first.
            int iLimitLevel = iLevel > 19 ? m_iMaxBet : 10;
            if (iTotalBet >= iLimitLevel * m_iBetUnit)
            {
                setTotalBet(iLimitLevel * m_iBetUnit);
                if (!m_bTestMode)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + m_txtTotalBet.text);
                }
                m_bBtnBetPress = false;
                return false;
            }

            iTotalBet += m_iBetUnit;
            if (!m_bTestMode)
            {
                if (Lobby.BasicInfo.Money >= iTotalBet)
                {
                    setBtnPlayEnabled(true);
                }
                else
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32));

                    if (Lobby.BasicInfo.Money < iTotalBet - m_iBetUnit || iTotalBet == m_iBetUnit)
                    {
                        setBtnPlayEnabled(false);
                    }
                    m_bBtnBetPress = false;
                    return false;
                }
            }
            else
            {
                setBtnPlayEnabled(true);
            }
            // The total is written only after every check has passed.
            setTotalBet(iTotalBet);

            return true;
        }


        #endregion
    }
}
