/*
 * Runs one round of a fifteen-cell, nine-line slot machine. A spin takes the bet and, when online,
 * transmits it. The result comes back through ClientStart; offline, Reset rolls it locally.
 * Scatter and line wins are then scored, each winning line is flashed in order of match length,
 * and one of six special stages or the plain round end follows. Round state lives in instance
 * fields that Reset clears between spins. FinishedGame hands off to the ResultProcess coroutine
 * through a flag polled in Update, ResultProcess ends in JudgeSpecialStage, and every bonus flow
 * in this class reaches Stage10, whose chain ends in CheckAutoPlay, which may start the next spin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Public;
using Utility;

namespace Game05
{
    public class Game05Main : MonoBehaviour
    {
        /// <summary>
        /// Selects which page transition PageAniPlay shows and which branch BonusMoney takes.
        /// Natural is the no-bonus value that Reset sets.
        /// </summary>
        public enum PageAniState
        {
            Natural = 0,
            PKAni,
            WallAni,
            HorseAni,
        }
        public enum SlotState
        {
            uppic = 0,
            downpic,
            both
        }

        /// <summary>
        /// Cached singleton. Start assigns it directly, and the getter falls back to a scene search
        /// only while it is null, for example after OnDestroy.
        /// </summary>
        private static Game05Main instance = null;
        public static Game05Main GetInstance { get { if (instance == null) instance = FindObjectOfType(typeof(Game05Main)) as Game05Main; return instance; } }

        /// <summary>
        /// Symbol ids from the result bytes index this array, so every id must be 0 to 11. Id 8 is
        /// the symbol that JudgeScroll counts over the whole grid, and JudgeLine never scores it.
        /// </summary>
        public string[] textureNames = new string[12] { "XiangYu_0", "LiuBang_0", "YuJi_0", "seal_0", "arms_0"
            , "Shield_0", "Armor_0", "hat_0", "reel_0", "Sword_0", "Gun_0", "Horse_0" };

        /// <summary>
        /// One manager per cell. Managers are created lazily by initial or RandomSlotIcon, so they
        /// stay null until one of those runs.
        /// </summary>
        private Game05SlotManager[] slots = new Game05SlotManager[MAX_SLOT_NUM];

        /// <summary>
        /// Symbol id of each of the fifteen cells for the current spin. Online it is filled by
        /// ClientStart; offline it is rolled by RandomResult during Reset.
        /// </summary>
        private int[] mainResult = new int[MAX_SLOT_NUM];

        /// <summary>
        /// Holds 8 for each cell showing symbol 8 and -1 elsewhere, rebuilt by JudgeScroll after
        /// each spin.
        /// </summary>
        private int[] playScroll = new int[MAX_SLOT_NUM];

        private int[] slotsInit = new int[MAX_SLOT_NUM];

        /// <summary>
        /// Symbol to animate per cell, with -1 meaning none. JudgeLine writes it for every matched
        /// line, and AssignPlayAnimation reads it one line at a time.
        /// </summary>
        private int[] playAnimations = new int[MAX_SLOT_NUM];

        /// <summary>
        /// Match length per pay line: 0 for no win, otherwise 3, 4 or 5 as returned by JudgeLine.
        /// </summary>
        private int[] achieveLine = new int[MAX_LINE_NUM];

        /// <summary>
        /// Payout per pay line, accumulated with += in JudgeLine, so Reset must zero it before
        /// every spin.
        /// </summary>
        private long[] achieveScore = new long[MAX_LINE_NUM];

        /// <summary>
        /// Stake per line. The total stake taken per spin is this value times MAX_LINE_NUM, for
        /// example 10 × 9 = 90.
        /// </summary>
        public long singleLineBet = 0;

        private UISprite[] lineObjs = new UISprite[MAX_LINE_NUM];

        /// <summary>
        /// Static fields initialise in textual order. MAX_SLOT_NUM must stay declared after these
        /// two, or it would be computed from zeros.
        /// </summary>
        public static int MAX_LINE_NUM = 9;

        private static int Max_SlotRow_Num = 5;

        /// <summary>
        /// Evaluates to 5 × 9 / 3 = 15 cells, which the instance arrays above use as their size.
        /// </summary>
        public static int MAX_SLOT_NUM = Max_SlotRow_Num * MAX_LINE_NUM / 3;

        private FrameEffect mainFrameEffect;

        private Transform frameMachine;

        public SlotState currentSlotState = SlotState.downpic;

        /// <summary>
        /// Set by JudgeScroll when three or more symbol-8 cells appear; ResultProcess then plays
        /// the scatter display.
        /// </summary>
        private bool isScroll = false;

        /// <summary>
        /// Running win for the round: the scatter win from JudgeScroll plus every amount passed to
        /// AddTotalScore.
        /// </summary>
        public long winScore = 0;

        /// <summary>
        /// Match length currently being walked by ResultProcess (3 to 5, then 6 to end the walk).
        /// </summary>
        private int lineNumber = 0;

        /// <summary>
        /// Pay line index currently being walked by ResultProcess. It starts at -1 so the first
        /// increment lands on 0.
        /// </summary>
        private int judgeIndex = 0;

        private Transform stopObj;

        /// <summary>
        /// Start replaces this with a fresh five-entry array, so any inspector assignment is
        /// discarded.
        /// </summary>
        public GameObject[] btnStopSlot = new GameObject[Max_SlotRow_Num];
        [HideInInspector]
        public UISprite[] hand;

        public Public.CGameControlMgr cGameControlMgr;

        public CWinShowMgr winShow;

        private Transform noBonusRoundsInfo;

        private static int noBonusNum = 0;

        private UILabel[] txtNoBonusRound = new UILabel[7];

        private Transform outsidePanel;

        private UIWidget pageAni;

        private UIWidget bonusNumAni;

        private ChangePageAni pKAni;
        private ChangePageAni wallAni;
        private ChangePageAni horseAni;
        private BonusMoney horseBonus;
        private BonusMoney wallBonus;

        private ShowScore bonusNum;

        private ShowScore characterBonusNum;
        [HideInInspector]
        public UITexture bg2;
        [HideInInspector]
        public UISprite wallL;
        [HideInInspector]
        public UISprite wallR;

        /// <summary>
        /// Stage4, Stage5 and Stage6 set this before PageAniPlay runs, and BonusMoney reads it
        /// after the page closes. Start's call to Reset overwrites the PKAni default with Natural.
        /// </summary>
        public PageAniState currentPageAni = PageAniState.PKAni;

        private bool isTurbo = false;
        UIWidget mainMachine;
        public UIWidget bonusInfo;
        public GameObject bonusFrameMark;

        Transform bg;
        UISprite mainBG;
        UITexture pageBG;

        UIWidget wallPage;
        UIWidget horsePage;

        private WallFrameMachine wallFrameMachine;
        public HorseFrameMachine horseFrameMachine;

        private Transform bonusInfoLabel;
        UILabel[] bonusInfoTxt = new UILabel[6];

        UISprite cannonNum;
        UISprite horseNum;

        /// <summary>
        /// One entry per reel stop button: true once that button has been hidden by SetStopActive,
        /// false while it is shown.
        /// </summary>
        public List<bool> stopLineState = new List<bool>() { false, false, false, false, false };

        MainScore mainScore;

        /// <summary>
        /// Ensures Game05MainFrame.SetItemInit runs only on the first spin after Init.
        /// </summary>
        public bool isSetItemInit = false;

        /// <summary>
        /// Handoff flag: FinishedGame sets it, and the next Update starts ResultProcess once and
        /// clears it.
        /// </summary>
        private bool isResultProcess = false;

        /// <summary>
        /// Recorded in history by GameEnd. It is true only when ClientStart read a stage 1 to 3
        /// bonus amount.
        /// </summary>
        private bool isBonus = false;

        /// <summary>
        /// Decides what a BtnStart press does: true routes it to stop-all, false to a new spin.
        /// </summary>
        public bool isOpenStopAll = false;

        UIWidget page3;

        UIWidget liu5blowAni;
        UIWidget xiang5blowAni;
        UIWidget yuJi5blowAni;

        CharacterAniNGUISprite liu5blow;
        CharacterAniNGUISprite xiang5blow;
        CharacterAniNGUISprite yuJi5blow;

        UISprite page3Word;
        UISprite page3Shine;
        ParticleSystem page3Effect;
        RayAni ray;

        /// <summary>
        /// Balance reported in the result packet. onRunScoreEnd copies it into the lobby balance
        /// when the local balance differs.
        /// </summary>
        int finalCredit = 0;

        /// <summary>
        /// Special stage from the result packet: 1 to 3 open the PK, wall and horse pages, 4 to 6
        /// play the big character bonuses, and any other value means none.
        /// </summary>
        int SpecialStage = 0;
        /// <summary>
        /// Amount read for stages 1 to 3 (3 bytes). It is paid through BonusMoney when the wall or
        /// horse page closes.
        /// </summary>
        public int smallBonus = 0;

        /// <summary>
        /// Amount read for stages 4 to 6 (4 bytes). It is shown and added to the win in Stage7,
        /// Stage8 or Stage9.
        /// </summary>
        int bigBonus = 0;

        /// <summary>
        /// Stage 2 byte from ClientStart, after the same 0xDC adjustment used for the battle
        /// results.
        /// </summary>
        public int cannonResult = 0;

        /// <summary>
        /// These values come from ClientStart. GameEnd copies them onto the bonus info panel only
        /// when scoreValue is zero at round end.
        /// </summary>
        public int updateCannonTimes = 0;
        public int updateHorseTimes = 0;
        public int updateSwordBonus = 0;
        public int updateCannonBonus = 0;
        public int updateHorseBonus = 0;

        public int updateOverlordBonus = 0;
        public int updateEmperorBonus = 0;
        public int updateYuJiBonus = 0;

        AutoBet autoPlatObj;

        [HideInInspector]
        public int autoPlayNum = 0;

        /// <summary>
        /// Frame counter for the wall page wait. Update increments it once per frame while
        /// isWaitSelectWall is true.
        /// </summary>
        int time = 0;
        public bool isWaitSelectWall = false;

        /// <summary>
        /// Start looks up every scene child by path. Renaming or moving any of them makes Find
        /// return null, and the chained GetComponent then throws. Order matters: Reset needs
        /// Game05Root and Game05MainFrame, LineInit needs outsidePanel, and the offline branch
        /// needs frameMachine to exist.
        /// </summary>
        private void Start()
        {
            // Assigned first so any script calling GetInstance during this Start gets this object
            // without a scene search.
            instance = this;

            isOpenStopAll = false;

            btnStopSlot = new GameObject[Max_SlotRow_Num];
            hand = new UISprite[Max_SlotRow_Num];

            outsidePanel = transform.Find("OutsidePanel");

            frameMachine = outsidePanel.transform.Find("MainMachine/FrameMachine");

            // Seven labels txtNoBonusRound0 to txtNoBonusRound6 must exist under the history
            // panel's NoBonusRounds child.
            noBonusRoundsInfo = cGameControlMgr.m_HistoricalInfo.transform.Find("NoBonusRounds");

            for (int i = 0; i < 7; i++)
            {
                txtNoBonusRound[i] = noBonusRoundsInfo.Find(string.Format("txtNoBonusRound{0}", i)).GetComponent<UILabel>();
            }

            mainMachine = outsidePanel.transform.Find("MainMachine").GetComponent<UIWidget>();

            bg = transform.Find("BG");
            mainBG = bg.Find("mainBG").GetComponent<UISprite>();
            pageBG = bg.Find("PageBG").GetComponent<UITexture>();

            mainFrameEffect = outsidePanel.transform.Find("MainMachine/FrameEffect").GetComponent<FrameEffect>();
            pageAni = outsidePanel.transform.Find("PageAni").GetComponent<UIWidget>();
            bonusNumAni = outsidePanel.transform.Find("BonusNumAni").GetComponent<UIWidget>();

            wallL = outsidePanel.Find("wallL").GetComponent<UISprite>();
            wallR = outsidePanel.Find("wallR").GetComponent<UISprite>();
            bg2 = outsidePanel.Find("BG2").GetComponent<UITexture>();
        
            wallPage = outsidePanel.Find("WallPage").GetComponent<UIWidget>();
            horsePage = outsidePanel.Find("HorsePage").GetComponent<UIWidget>();

            wallFrameMachine = wallPage.transform.Find("FrameMachine").GetComponent<WallFrameMachine>();
            horseFrameMachine = horsePage.transform.Find("FrameMachine").GetComponent<HorseFrameMachine>();

            stopObj = outsidePanel.Find("Stop");
            // Each reel's stop button and hand sprite are fetched by index; every button starts
            // hidden and is recorded as not yet stopped.
            for (int i = 0; i < Max_SlotRow_Num; i++)
            {
                btnStopSlot[i] = stopObj.transform.Find(string.Format("StopLine{0}", i)).gameObject;
                hand[i] = stopObj.transform.Find(string.Format("hand{0}", i)).GetComponent<UISprite>();
                stopLineState[i] = false;
                btnStopSlot[i].SetActive(false);
            }
            mainScore = outsidePanel.Find("MainScore").GetComponent<MainScore>();

            pKAni = pageAni.transform.Find("PKAni").GetComponent<ChangePageAni>();
            pKAni.Init();

            wallAni = pageAni.transform.Find("WallAni").GetComponent<ChangePageAni>();
            wallAni.Init();

            horseAni = pageAni.transform.Find("HorseAni").GetComponent<ChangePageAni>();
            horseAni.Init();

            horseBonus = bonusNumAni.transform.Find("HorseBonus").GetComponent<BonusMoney>();
            horseBonus.Init();
            wallBonus = bonusNumAni.transform.Find("WallBonus").GetComponent<BonusMoney>();
            wallBonus.Init();
        
            bonusNum = bonusNumAni.transform.Find("BonusNum").GetComponent<ShowScore>();

            bonusInfoLabel = bonusInfo.transform.Find("Label");

            // The six bonus labels txt0 to txt5 start at "0". Indexes 0 to 2 hold the three big
            // bonuses, 3 the sword bonus, 4 the cannon bonus and 5 the horse bonus, as Initial and
            // GameEnd fill them.
            for (int i = 0; i < 6; i++)
            {
                bonusInfoTxt[i] = bonusInfoLabel.Find(string.Format("txt{0}", i)).GetComponent<UILabel>();
                bonusInfoTxt[i].text = "0";
            }

            cannonNum = bonusInfo.transform.Find("cannonNum").GetComponent<UISprite>();
            horseNum = bonusInfo.transform.Find("horseNum").GetComponent<UISprite>();

            // Reset clears round state and, offline, pre-rolls mainResult. LineInit then hides the
            // nine line sprites.
            Reset();
            LineInit();

            page3 = outsidePanel.Find("Page3").GetComponent<UIWidget>();
            characterBonusNum = page3.transform.Find("BonusNum").GetComponent<ShowScore>();

            liu5blowAni = page3.transform.Find("Liu5blowAni").GetComponent<UIWidget>();
            xiang5blowAni = page3.transform.Find("Xiang5blowAni").GetComponent<UIWidget>();
            yuJi5blowAni = page3.transform.Find("YuJi5blowAni").GetComponent<UIWidget>();

            liu5blow = liu5blowAni.transform.Find("Liu5blow").GetComponent<CharacterAniNGUISprite>();
            xiang5blow = xiang5blowAni.transform.Find("Xiang5blow").GetComponent<CharacterAniNGUISprite>();
            yuJi5blow = yuJi5blowAni.transform.Find("YuJi5blow").GetComponent<CharacterAniNGUISprite>();
        
            // Each character animation is initialised with its own GameObject before Stage7,
            // Stage8 or Stage9 can play it.
            liu5blow.Init(liu5blow.gameObject);
            xiang5blow.Init(xiang5blow.gameObject);
            yuJi5blow.Init(yuJi5blow.gameObject);

            page3Word = page3.transform.Find("word").GetComponent<UISprite>();
            page3Shine = page3Word.transform.Find("shine").GetComponent<UISprite>();
            page3Effect = page3.transform.Find("character_effect_01/coins").GetComponent<ParticleSystem>();
            ray = page3Effect.transform.Find("sparkle/ray").GetComponent<RayAni>();

            // The auto-bet panel starts hidden; CheckAutoPlay later reads and decrements its
            // counter.
            autoPlatObj = cGameControlMgr.m_AutoBet;
            autoPlatObj.panelAutoBet.SetActive(false);

            winShow.Init(cGameControlMgr.transform);

            

            // Offline, Init runs here and every cell gets a random icon, in place of the icons
            // that Initial sets online.
            if (Game05Root.GetInstance.OfflineMode)
            {
                Init();

                RandomSlotIcon();
            }
        }

        void LineInit()
        {
            for (int i = 0; i < MAX_LINE_NUM; i++)
            {
                lineObjs[i] = outsidePanel.Find("Lines/lin" + (i + 1).ToString()).GetComponent<UISprite>();
                lineObjs[i].alpha = 0;
            }
        }

        /// <summary>
        /// Prepares the controls for a fresh session: music starts, controls and history are reset,
        /// the play button is disabled, the auto-bet panel and win display are hidden, and the bet
        /// is cleared. Clearing isSetItemInit makes the next spin call SetItemInit again.
        /// </summary>
        public void Init()
        {
            Game05Root.GetInstance.StartMusic();

            cGameControlMgr.reset();
            cGameControlMgr.m_HistoricalInfo.init();
            cGameControlMgr.m_HistoricalInfo.gameObject.SetActive(false);

            isSetItemInit = false;
            cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            cGameControlMgr.setBtnPlayEnabled(false);

            isOpenStopAll = false;

            autoPlatObj.panelAutoBet.SetActive(false);

            singleLineBet = 0;
            winShow.SetVisible(false);
        }

        /// <summary>
        /// Applies the machine's starting state: the machine number, the bonus panel values and the
        /// fifteen starting symbols. The cannon and horse counts become sprite names, so a sprite
        /// must exist for each count. The fifteen iI values are copied into slotsInit in cell order
        /// and drawn by initial, and each must be a textureNames index from 0 to 11.
        /// </summary>
        public void Initial(int iMachineNumber, int iOverlordBonus, int iEmperorBonus, int iYuJiBonus,
                                  int iSwordBonus, int iCannonTimes, int iCannonBonus, int iHorseTimes,
                                  int iHorseBonus, int iI0, int iI1, int iI2, int iI3, int iI4,
                                  int iI5, int iI6, int iI7, int iI8, int iI9, int iI10,
                                  int iI11, int iI12, int iI13, int iI14)
        {
            cGameControlMgr.machineNo = iMachineNumber;
            bonusInfoTxt[0].text = iOverlordBonus.ToString();
            bonusInfoTxt[1].text = iEmperorBonus.ToString();
            bonusInfoTxt[2].text = iYuJiBonus.ToString();
            bonusInfoTxt[3].text = iSwordBonus.ToString();
            cannonNum.spriteName = iCannonTimes.ToString();
            bonusInfoTxt[4].text = iCannonBonus.ToString();
            horseNum.spriteName = iHorseTimes.ToString();
            bonusInfoTxt[5].text = iHorseBonus.ToString();

            slotsInit[0] = iI0;
            slotsInit[1] = iI1;
            slotsInit[2] = iI2;
            slotsInit[3] = iI3;
            slotsInit[4] = iI4;
            slotsInit[5] = iI5;
            slotsInit[6] = iI6;
            slotsInit[7] = iI7;
            slotsInit[8] = iI8;
            slotsInit[9] = iI9;
            slotsInit[10] = iI10;
            slotsInit[11] = iI11;
            slotsInit[12] = iI12;
            slotsInit[13] = iI13;
            slotsInit[14] = iI14;

            initial(slotsInit);
        }

        /// <summary>
        /// Creates each Game05SlotManager on first use from the Frame child under panel i / 5:
        /// cells 0 to 4 under Panel0, 5 to 9 under Panel1 and 10 to 14 under Panel2. It then sets
        /// each cell's still icon. Later calls reuse the managers and only change icons. oriField
        /// needs at least fifteen entries.
        /// </summary>
        public void initial(int[] oriField)
        {
            for (int i = 0; i < MAX_SLOT_NUM; i++)
            {
                if (slots[i] == null)
                {
                    int number = i / 5;
                    slots[i] = new Game05SlotManager(frameMachine.Find("Panel" + number + "/Frame" + i.ToString()).gameObject, i);
                }
                slots[i].SetIconInitSprite(textureNames[oriField[i]]);
            }
        }

        /// <summary>
        /// Integer Random.Range excludes its upper bound, so each cell gets a symbol from 0 to 11,
        /// one per texture name. Managers missing at this point are created the same way as in
        /// initial.
        /// </summary>
        void RandomSlotIcon()
        {
            for (int i = 0; i < slotsInit.Length; i++)
            {
                slotsInit[i] = Random.Range(0, 12);
                if (slots[i] == null)
                {
                    int panelIndex = i / 5;
                    slots[i] = new Game05SlotManager(frameMachine.Find("Panel" + panelIndex + "/Frame" + i.ToString()).gameObject, i);
                }
                slots[i].SetIconInitSprite(textureNames[slotsInit[i]]);
            }
        }

        /// <summary>
        /// Parses one spin result and passes the symbols to the frame machine. The fixed part in
        /// read order is: fifteen symbol bytes, one byte each for the cannon and horse counts, four
        /// 3-byte values, the 4-byte final credit and three 4-byte bonus values, 45 bytes in all.
        /// Every later field is read only if bt.Count is above its threshold.
        /// </summary>
        public void ClientStart(ByteArray bt)
        {
            int i = 0;

            for (i = 0; i < MAX_SLOT_NUM; i++)
            {
                mainResult[i] = bt.readUnsignedByte();
            }

            updateCannonTimes = bt.readUnsignedByte();
            updateHorseTimes = bt.readUnsignedByte();
            // The value is read only to move past these three bytes. Removing the read would shift
            // every later field by three bytes.
            ByteArray.readInt(bt, 3);
            updateSwordBonus = ByteArray.readInt(bt, 3);
            updateCannonBonus = ByteArray.readInt(bt, 3);
            updateHorseBonus = ByteArray.readInt(bt, 3);
            finalCredit = ByteArray.readInt(bt, 4);

            updateOverlordBonus = ByteArray.readInt(bt, 4);
            updateEmperorBonus = ByteArray.readInt(bt, 4);
            updateYuJiBonus = ByteArray.readInt(bt, 4);

            // Cleared first, so a packet without a stage 1 to 3 amount is recorded as a non-bonus
            // round.
            isBonus = false;

            // Without this byte, SpecialStage keeps the value Reset left (0), and the round ends
            // through Stage10.
            if (bt.Count > 46)
            {
                SpecialStage = bt.readUnsignedByte(); 
            }

            if (bt.Count > 47)
            {
                // Stages 1 to 3 carry a 3-byte small bonus and mark the round as a bonus; stages 4
                // to 6 carry a 4-byte big bonus. For any other stage no amount is read.
                if (SpecialStage >= 1 && SpecialStage <= 3)
                {
                    isBonus = true;
                    smallBonus = ByteArray.readInt(bt, 3);
                }
                else if (SpecialStage >= 4 && SpecialStage <= 6)
                {
                    bigBonus = ByteArray.readInt(bt, 4);
                }
            }

            if (bt.Count > 50)
            {

                if (SpecialStage == 1)
                {
                    // Up to five battle results are stored on the bonus page, each only if its own
                    // count threshold passes. A shorter packet leaves the remaining entries as
                    // they were.
                    if (bt.Count > 50)
                    {
                        int value = bt.readUnsignedByte();
                        // Bytes of 0xDC (220) or more are lowered by 199, so 220 becomes 21 and
                        // 255 becomes 56; smaller bytes pass through unchanged.
                        if (value >= 0xDC)
                        {
                            value -= 199;
                        }
                        Game05Root.GetInstance.game05BonusPage.battleResult[0] = value;
                    }
                    if (bt.Count > 51)
                    {
                        int value = bt.readUnsignedByte();
                        if (value >= 0xDC)
                        {
                            value -= 199;
                        }
                        Game05Root.GetInstance.game05BonusPage.battleResult[1] = value;
                    }
                    if (bt.Count > 52)
                    {
                        int value = bt.readUnsignedByte();
                        if (value >= 0xDC)
                        {
                            value -= 199;
                        }
                        Game05Root.GetInstance.game05BonusPage.battleResult[2] = value;
                    }
                    if (bt.Count > 53)
                    {
                        int value = bt.readUnsignedByte();
                        if (value >= 0xDC)
                        {
                            value -= 199;
                        }
                        Game05Root.GetInstance.game05BonusPage.battleResult[3] = value;
                    }
                    if (bt.Count > 54)
                    {
                        int value = bt.readUnsignedByte();
                        if (value >= 0xDC)
                        {
                            value -= 199;
                        }
                        Game05Root.GetInstance.game05BonusPage.battleResult[4] = value;
                    }
                }
                else if (SpecialStage == 2)
                {
                    cannonResult = bt.readUnsignedByte();
                    if (cannonResult >= 0xDC)
                    {
                        cannonResult -= 199;
                    }

                }
                else if(SpecialStage == 3)
                {
                    // Stage 3 reads fifteen more bytes, one per cell, into the horse machine. Only
                    // the single threshold above guards these reads.
                    for (i = 0; i < MAX_SLOT_NUM; i++)
                    {
                        horseFrameMachine.horseResult[i] = bt.readUnsignedByte();
                    }
                }
            }



            // The frame machine receives the symbols only after all optional fields are parsed, so
            // the stage data is in place before the reels stop.
            Game05MainFrame.GetInstance.SetFrameMachinaResult(mainResult);
        }

        void RandomResult()
        {
            for (int i = 0; i < mainResult.Length; i++)
            {
                mainResult[i] = Random.Range(0, 12);
            }
        }

        /// <summary>
        /// Runs every frame. The flag turns FinishedGame's request into a single ResultProcess run.
        /// The coroutine is hosted by CoroutineMgr, not by this behaviour, and the flag is cleared
        /// at once so the next frame does not start another.
        /// </summary>
        void Update()
        {
            if (isResultProcess)
            {
                CoroutineMgr.GetInstance.StartCoroutine(ResultProcess());
                isResultProcess = false;
            }

            // The wall wait counts frames, not seconds: after 150 Update calls (2.5 s at 60 frames
            // per second) the wall page is started, unless a wall was already chosen, and the wait
            // ends.
            if (isWaitSelectWall)
            {
                time++;
                
                if (time >= 150)
                {
                    CurrentPageIsWallPage();
                    isWaitSelectWall = false;
                }
            }
        }

        /// <summary>
        /// Only a button named BtnStart is handled. ChangeButton sets isOpenStopAll so the same
        /// button stops all reels during a spin, and ResetButton clears it so the button starts the
        /// next spin.
        /// </summary>
        public void OnButtonClick(GameObject _buttonName) // Event method to triger when button pressed...
        {
            switch (_buttonName.name)
            {
                case "BtnStart":
                    if (isOpenStopAll)
                    {
                        OnbtnAllStopClick();
                    }
                    else
                    {
                        OnbtnStartClick();
                    }
                    break;
            }
        }



        public bool GetIsTurbo()
        {
            return isTurbo;
        }

        /// <summary>
        /// Starts a spin. It closes the previous win display, reads turbo and bet from the
        /// controls, checks the balance online, then disables the controls and either transmits the
        /// bet (online) or feeds the pre-rolled result straight in (offline).
        /// </summary>
        public void OnbtnStartClick()
        {

            winShow.FadeOut(5);//close win

            isTurbo = cGameControlMgr.IsTurbo();

            Game05Root.GetInstance.isReceiveResult = false;

            singleLineBet = cGameControlMgr.lineBetValue;

            // A zero bet returns before any control, balance or frame state changes.
            if (singleLineBet == 0)
                return;

            // Online, the check uses the full stake. With a bet of 10 and 9 lines, a balance under
            // 90 shows the message and re-enables spin, bet and exit so the player can lower the
            // bet.
            if (!Game05Root.GetInstance.OfflineMode && (Lobby.BasicInfo.Money - (singleLineBet * MAX_LINE_NUM)) < 0)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                
                cGameControlMgr.setBtnExitEnabled(true);
                cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                cGameControlMgr.setBtnPlayEnabled(true);

                isOpenStopAll = false;
                cGameControlMgr.setBtnBetEnabled(true);
                return;
            }

            // Game05MainFrame.SetItemInit runs only on the first spin after Init, which is where
            // isSetItemInit is cleared.
            if (!isSetItemInit)
            {
                Game05MainFrame.GetInstance.SetItemInit();
                isSetItemInit = true;
            }


            cGameControlMgr.setBtnExitEnabled(false);
            cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            cGameControlMgr.setBtnPlayEnabled(false);
            cGameControlMgr.setBtnBetEnabled(false);

            isOpenStopAll = false;

            if (!Game05Root.GetInstance.OfflineMode)
            {
                if (XMain.instance.lobby != null)
                {
                    if (XMain.instance.lobby.basicInfo != null)
                    {
                        // The balance is lowered locally by the full stake at once. onRunScoreEnd
                        // later overwrites it with the packet's finalCredit if the two differ.
                        Lobby.BasicInfo.Money -= singleLineBet * MAX_LINE_NUM;
                    }
                }

                Game05MainFrame.GetInstance.start0();

                // The cast to byte keeps only the low 8 bits, so a bet of 300 would be sent as 44.
                // betData is passed to UseDockCard by ref, so Transmit sends whatever array that
                // call leaves in the variable.
                byte[] betData = new byte[2] { 20, (byte)(singleLineBet) };

                Lobby.ItemPanel.UseDockCard(ref betData);

                bool bSend = GameNetworkMgr.Current.Transmit(betData);

                cGameControlMgr.m_HistoricalInfo._bPlaying = true;
            }

            // Offline there is no packet, so the mainResult rolled in Reset goes straight to the
            // frame machine, as ClientStart does online.
            if (Game05Root.GetInstance.OfflineMode)
            {
                Game05MainFrame.GetInstance.start0();
                Game05MainFrame.GetInstance.SetFrameMachinaResult(mainResult);
            }
        }

        /// <summary>
        /// Disables the play button and asks the frame machine to stop every reel. isOpenStopAll
        /// stays true, so further BtnStart presses keep coming here until ResetButton clears it.
        /// </summary>
        public void OnbtnAllStopClick()
        {
            cGameControlMgr.setBtnPlayEnabled(false);

            isOpenStopAll = true;
            Game05MainFrame.GetInstance.stopAll();
        }

        /// <summary>
        /// Shows or hides reel stop buttons and hand sprites. Index -1 applies to all five; any
        /// other index must be 0 to 4. A hidden button is recorded as true. Once all five entries
        /// are true, for example after the fifth reel's button is hidden, the play button is
        /// disabled and further BtnStart presses route to stop-all.
        /// </summary>
        public void SetStopActive(bool isShow, int index)
        {
            if (index == -1)
            {
                for (int i = 0; i < Max_SlotRow_Num; i++)
                {
                    btnStopSlot[i].SetActive(isShow);
                    hand[i].alpha = isShow ? 1 : 0;
                    stopLineState[i] = !isShow;
                }
            }
            else
            {
                stopLineState[index] = !isShow;
                btnStopSlot[index].SetActive(isShow);
                hand[index].alpha = isShow ? 1 : 0;

                if (!stopLineState.Contains(false))
                {
                    cGameControlMgr.setBtnPlayEnabled(false);
                    isOpenStopAll = true;
                }
                    
            }
        }

        /// <summary>
        /// Only the hand sprites' alpha changes. Stop buttons and stopLineState are left as they
        /// are, unlike in SetStopActive.
        /// </summary>
        public void SetStopAni(bool isShow)
        {

            for (int i = 0; i < Max_SlotRow_Num; i++)
            {

                hand[i].alpha = isShow ? 1 : 0;

            }
         
        }

        /// <summary>
        /// Toggles all five stop buttons without touching the hands or stopLineState. SetStopActive
        /// with index -1 is the call that also resets the per-reel stop record.
        /// </summary>
        public void StartShowBtnStop(bool isShow)
        {
            for (int i = 0; i < Max_SlotRow_Num; i++)
            {
                btnStopSlot[i].SetActive(isShow);
            }
        }

        void disableAllButtons()
        {
            cGameControlMgr.setBtnPlayEnabled(false);
            isOpenStopAll = true;
            cGameControlMgr.setBtnBetEnabled(false);

            GetInstance.cGameControlMgr.setBtnExitEnabled(false);
        }

        /// <summary>
        /// JudgeScroll runs right away, so playScroll, isScroll and the scatter win are ready
        /// before the next Update starts ResultProcess. Leaving the play button disabled with
        /// isOpenStopAll set keeps any BtnStart press away from OnbtnStartClick while results play.
        /// </summary>
        public void FinishedGame() // called by MainGameFrame once all slots finished scrolling
        {
            cGameControlMgr.setBtnPlayEnabled(false);
            isOpenStopAll = true;
            isResultProcess = true;
            
            JudgeScroll();
        }

        /// <summary>
        /// Plays out a spin's results in a fixed order: the scatter display, then each paying line
        /// grouped by match length, then each matched line that paid nothing, then
        /// JudgeSpecialStage. Every wait on CheckAllAnimationEnd or mainScore.isAnimationPlay is a
        /// polling loop, so an animation that never reports its end holds the round here.
        /// </summary>
        IEnumerator ResultProcess()
        {
            yield return new WaitForSeconds(0.3f);

            // Runs only when JudgeScroll found three or more symbol-8 cells. Those cells animate,
            // and winScore, which at this point holds only the scatter win, is shown.
            if (isScroll)
            {
                int scatterCount = 0;

                //main frame scroll sounds
                for (int  i = 0;  i < Game05Main.MAX_SLOT_NUM;  i++)
                {
                    if (playScroll[i] == 8)
                    {
                        scatterCount++;
                        slots[i].IconAniPlay(8, textureNames[8]);
                        mainFrameEffect.FrameEffectPlay(i, true);
                    }
                }

                // Five or more scatter cells pick the big-win sound; three or four pick the normal
                // one.
                if (scatterCount >= 5)
                {

                    SoundManager.GetInstance.PlayOnce(19); //big scroll win

                }
                else
                {
                    SoundManager.GetInstance.PlayOnce(22);//normal win
                }

                mainScore.SetScore(winScore);

                yield return new WaitForSeconds(1.7f);

                mainScore.Ani2Play();

                while (!CheckAllAnimationEnd())
                {
                    yield return new WaitForSeconds(0.1f);
                }
                for (int i = 0; i < Game05Main.MAX_SLOT_NUM; i++)
                {
                    if (playScroll[i] == 8)
                    {
                        slots[i].IconAniEnd();
                        mainFrameEffect.FrameEffectPlay(i, false);
                    }
                }

            }
            else
            {
                // No scatter win, so the score display is cleared instead of counting.
                mainScore.Reset();
            }

            while (mainScore.isAnimationPlay)
            {
                //wait score 
                yield return new WaitForSeconds(0.01f);
            }

            // Until the line walk below adds each line through AddTotalScore, scoreValue and
            // winScore hold only the scatter win.
            cGameControlMgr.scoreValue = winScore;

            yield return new WaitForSeconds(0.2f);

            bool isEndLine = false;

            //每条中奖线的缩放动画与后步动作
            LineManager();
            while (true)
            {
                judgeIndex++;

                if (judgeIndex > MAX_LINE_NUM - 1)
                {
                    judgeIndex = 0;

                    lineNumber++;

                    if (lineNumber > Max_SlotRow_Num)
                    {
                        isEndLine = true;
                        break;
                    }
                }

                // Only lines of the current length with a nonzero payout play here. Lines that
                // matched but pay nothing, symbols 9 to 11 for which JudgeLine has no payout, wait
                // for the second pass.
                if (achieveLine[judgeIndex] != lineNumber || achieveScore[judgeIndex] == 0)
                {
                    continue;
                }

                if (lineNumber == Max_SlotRow_Num)
                {
                    SoundManager.GetInstance.PlayOnce(19); //big scroll
                }
                else
                {
                    SoundManager.GetInstance.PlayOnce(22); //normal win
                }

                // Lights the cells of this line, and only this line, before its score is shown.
                AssignPlayAnimation(judgeIndex);


                if (judgeIndex >= MAX_LINE_NUM || lineNumber > Max_SlotRow_Num || achieveLine[judgeIndex] < 3)
                {
                    continue;
                }

                // The line's own payout is shown, not the running total.
                mainScore.SetScore(achieveScore[judgeIndex]);

                // Fade in: alpha rises 0.08 per step, so thirteen steps reach 1.04, and then alpha
                // is pinned to exactly 1. Each WaitForSeconds lasts at least one frame, so the
                // fade runs at frame rate.
                while (lineObjs[judgeIndex].alpha < 1)
                {
                    lineObjs[judgeIndex].alpha += 8 / 100f;
                    yield return new WaitForSeconds(0.005f);
                }
                lineObjs[judgeIndex].alpha = 1;

                
                yield return new WaitForSeconds(1.1f);

                mainScore.Ani2Play();

                //线结束
                while (lineObjs[judgeIndex].alpha > 0)
                {
                    lineObjs[judgeIndex].alpha -= 10 / 100f;
                    yield return new WaitForSeconds(0.001f);
                }
                lineObjs[judgeIndex].alpha = 0;


                yield return new WaitForSeconds(0.1f);

                while (!CheckAllAnimationEnd())
                {
                    yield return new WaitForSeconds(0.1f);
                }

                // All fifteen cells are ended, not just this line's, so the next line starts from
                // a still grid.
                for (int i = 0; i < Game05Main.MAX_SLOT_NUM; i++)
                {
                    slots[i].IconAniEnd();
                    mainFrameEffect.FrameEffectPlay(i, false);
                }

                while (mainScore.isAnimationPlay)
                {
                    //wait score 
                    yield return new WaitForSeconds(0.01f);
                }

                // The payout joins winScore only after the line has played, so the running score
                // grows line by line.
                AddTotalScore(achieveScore[judgeIndex]);

            }

            if (isEndLine)
            {
                // Stage3 resets the cursor to lineNumber 3 and judgeIndex -1, so the second pass
                // walks the lines again in the same order.
                Stage3();
            }

            // Second pass: plays matched lines whose payout is zero, with sounds that depend on
            // SpecialStage. When the walk ends, scoreValue is set to the final winScore.
            if (isEndLine)
            {
                while (true)
                {
                    judgeIndex++;

                    if (judgeIndex > MAX_LINE_NUM - 1)
                    {
                        judgeIndex = 0;

                        lineNumber++;

                        if (lineNumber > Max_SlotRow_Num)
                        {
                            cGameControlMgr.scoreValue = winScore;
                            break;
                        }
                    }

                    if (achieveLine[judgeIndex] != lineNumber || achieveScore[judgeIndex] > 0)
                    {
                        continue;
                    }

                    AssignPlayAnimation(judgeIndex);

                    if (SpecialStage == 3)
                    {
                        SoundManager.GetInstance.PlayOnce(10);//bonus
                    }
                    else
                    {
                        SoundManager.GetInstance.PlayOnce(4);
                    }

                    // Stage 1 adds one more sound on top of the one chosen just above.
                    if (SpecialStage == 1)
                    {
                        SoundManager.GetInstance.PlayOnce(27);
                    }

                    if (judgeIndex >= MAX_LINE_NUM || lineNumber > Max_SlotRow_Num || achieveLine[judgeIndex] < 3)
                    {
                        continue;
                    }

                    while (lineObjs[judgeIndex].alpha < 1)
                    {
                        lineObjs[judgeIndex].alpha += 8 / 100f;
                        yield return new WaitForSeconds(0.005f);
                    }
                    lineObjs[judgeIndex].alpha = 1;

                    // In stage 2 the line stays on screen an extra 0.6 s before its sound plays.
                    if (SpecialStage == 2)
                    {
                        yield return new WaitForSeconds(0.6f);
                        SoundManager.GetInstance.PlayOnce(7);//bonus
                    }

                    yield return new WaitForSeconds(1.1f);

                    //线结束
                    while (lineObjs[judgeIndex].alpha > 0)
                    {
                        lineObjs[judgeIndex].alpha -= 10 / 100f;
                        yield return new WaitForSeconds(0.01f);
                    }
                    lineObjs[judgeIndex].alpha = 0;

                    yield return new WaitForSeconds(0.1f);

                    while (!CheckAllAnimationEnd())
                    {
                        yield return new WaitForSeconds(0.1f);
                    }

                    for (int i = 0; i < Game05Main.MAX_SLOT_NUM; i++)
                    {
                        slots[i].IconAniEnd();
                        mainFrameEffect.FrameEffectPlay(i, false);
                    }

                }

            }

            //in special stage..
            if (SpecialStage >= 1 && SpecialStage <= 6)
            {
                yield return new WaitForSeconds(0.1f);
            }

            JudgeSpecialStage();
        }

        /// <summary>
        /// Lights one pay line's cells from playAnimations. Because JudgeLine writes playAnimations
        /// for every matched line, this works on a local copy: cells outside the line are set to
        /// -1, and the line's fourth and fifth cells are cleared unless they equal its first cell.
        /// So a 3-cell win lights three cells even if another line wrote the later ones. The shared
        /// array itself is left unchanged.
        /// </summary>
        void AssignPlayAnimation(int line)
        {
            int i = 0;

            int[] playAnimCopy = new int[MAX_SLOT_NUM];

            for (i = 0; i < MAX_SLOT_NUM; i++)
            {
                playAnimCopy[i] = playAnimations[i];
            }

            if (line == 0)
            {
                for (i = 0; i < MAX_SLOT_NUM; i++)
                {
                    if (i != 5 && i != 6 && i != 7 && i != 8 && i != 9)
                    {
                        playAnimCopy[i] = -1;
                    }
                    else 
                    {
                        if (playAnimCopy[5] != playAnimCopy[8]) playAnimCopy[8] = -1;
                        if (playAnimCopy[5] != playAnimCopy[9]) playAnimCopy[9] = -1;
                        if (playAnimCopy[5] != playAnimCopy[8] && playAnimCopy[5] == playAnimCopy[9])
                            playAnimCopy[9] = -1;
                    }
                }
            }
            else if (line == 1)
            {
                for (i = 0; i < MAX_SLOT_NUM; i++)
                {
                    if (i != 0 && i != 1 && i != 2 && i != 3 && i != 4)
                    {
                        playAnimCopy[i] = -1;
                    }
                    else
                    {
                        if (playAnimCopy[0] != playAnimCopy[3]) playAnimCopy[3] = -1;
                        if (playAnimCopy[0] != playAnimCopy[4]) playAnimCopy[4] = -1;
                        if (playAnimCopy[0] != playAnimCopy[3] && playAnimCopy[0] == playAnimCopy[4])
                            playAnimCopy[4] = -1;
                    }
                }
            }
            else if (line == 2)
            {
                for (i = 0; i < MAX_SLOT_NUM; i++)
                {
                    if (i != 10 && i != 11 && i != 12 && i != 13 && i != 14)
                    {
                        playAnimCopy[i] = -1;
                    }
                    else
                    {
                        if (playAnimCopy[10] != playAnimCopy[13]) playAnimCopy[13] = -1;
                        if (playAnimCopy[10] != playAnimCopy[14]) playAnimCopy[14] = -1;
                        if (playAnimCopy[10] != playAnimCopy[13] && playAnimCopy[10] == playAnimCopy[14])
                            playAnimCopy[14] = -1;
                    }
                }
            }
            else if (line == 3)
            {
                for (i = 0; i < MAX_SLOT_NUM; i++)
                {
                    if (i != 0 && i != 6 && i != 12 && i != 8 && i != 4)
                    {
                        playAnimCopy[i] = -1;
                    }
                    else
                    {
                        if (playAnimCopy[0] != playAnimCopy[8]) playAnimCopy[8] = -1;
                        if (playAnimCopy[0] != playAnimCopy[4]) playAnimCopy[4] = -1;
                        if (playAnimCopy[0] != playAnimCopy[8] && playAnimCopy[0] == playAnimCopy[4])
                            playAnimCopy[4] = -1;
                    }
                }
            }
            else if (line == 4)
            {
                for (i = 0; i < MAX_SLOT_NUM; i++)
                {
                    if (i != 10 && i != 6 && i != 2 && i != 8 && i != 14)
                    {
                        playAnimCopy[i] = -1;
                    }
                    else
                    {
                        if (playAnimCopy[10] != playAnimCopy[8]) playAnimCopy[8] = -1;
                        if (playAnimCopy[10] != playAnimCopy[14]) playAnimCopy[14] = -1;
                        if (playAnimCopy[10] != playAnimCopy[8] && playAnimCopy[10] == playAnimCopy[14])
                            playAnimCopy[14] = -1;
                    }
                }
            }
            else if (line == 5)
            {
                for (i = 0; i < MAX_SLOT_NUM; i++)
                {
                    if (i != 0 && i != 1 && i != 7 && i != 13 && i != 14)
                    {
                        playAnimCopy[i] = -1;
                    }
                    else
                    {
                        if (playAnimCopy[0] != playAnimCopy[13]) playAnimCopy[13] = -1;
                        if (playAnimCopy[0] != playAnimCopy[14]) playAnimCopy[14] = -1;
                        if (playAnimCopy[0] != playAnimCopy[13] && playAnimCopy[0] == playAnimCopy[14])
                            playAnimCopy[14] = -1;
                    }
                }
            }
            else if (line == 6)
            {
                for (i = 0; i < MAX_SLOT_NUM; i++)
                {
                    if (i != 10 && i != 11 && i != 7 && i != 3 && i != 4)
                    {
                        playAnimCopy[i] = -1;
                    }
                    else
                    {
                        if (playAnimCopy[10] != playAnimCopy[3]) playAnimCopy[3] = -1;
                        if (playAnimCopy[10] != playAnimCopy[4]) playAnimCopy[4] = -1;
                        if (playAnimCopy[10] != playAnimCopy[3] && playAnimCopy[10] == playAnimCopy[4])
                            playAnimCopy[4] = -1;
                    }
                }
            }
            else if (line == 7)
            {
                for (i = 0; i < MAX_SLOT_NUM; i++)
                {
                    if (i != 5 && i != 11 && i != 7 && i != 3 && i != 9)
                    {
                        playAnimCopy[i] = -1;
                    }
                    else
                    {
                        if (playAnimCopy[5] != playAnimCopy[3]) playAnimCopy[3] = -1;
                        if (playAnimCopy[5] != playAnimCopy[9]) playAnimCopy[9] = -1;
                        if (playAnimCopy[5] != playAnimCopy[3] && playAnimCopy[5] == playAnimCopy[9])
                            playAnimCopy[9] = -1;
                    }
                }
            }
            else if (line == 8)
            {
                for (i = 0; i < MAX_SLOT_NUM; i++)
                {
                    if (i != 5 && i != 1 && i != 7 && i != 13 && i != 9)
                    {
                        playAnimCopy[i] = -1;
                    }
                    else
                    {
                        if (playAnimCopy[5] != playAnimCopy[13]) playAnimCopy[13] = -1;
                        if (playAnimCopy[5] != playAnimCopy[9]) playAnimCopy[9] = -1;
                        if (playAnimCopy[5] != playAnimCopy[13] && playAnimCopy[5] == playAnimCopy[9])
                            playAnimCopy[9] = -1;
                    }
                }
            }


            // Only values 0 to 12 play, so the -1 entries mark skipped cells.
            for (i = 0; i < Game05Main.MAX_SLOT_NUM; i++)
            {
                if (playAnimCopy[i] >= 0 && playAnimCopy[i] <= 12)
                {
                    slots[i].IconAniPlay(playAnimCopy[i], textureNames[playAnimCopy[i]]);
                    mainFrameEffect.FrameEffectPlay(i, true);
                }
            }

        }

        /// <summary>
        /// Returns false as soon as any of the fifteen cells is still animating. ResultProcess
        /// polls it every 0.1 s.
        /// </summary>
        public bool CheckAllAnimationEnd()
        {
            for (int i = 0; i < Game05Main.MAX_SLOT_NUM; i++)
            {
                if (!slots[i].IsAnimationEnd())
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Maps SpecialStage to its presentation. Stages 1 to 3 open the PK, wall and horse pages
        /// through Stage4 to Stage6, and stages 4 to 6 run the big bonus coroutines Stage7 to
        /// Stage9 on CoroutineMgr. 0 or any other value ends the round at once with Stage10.
        /// </summary>
        public void JudgeSpecialStage()
        {
            if (SpecialStage == 1)
            {
                Stage4();
            }
            else if (SpecialStage == 2)
            {
                Stage5();
            }
            else if (SpecialStage == 3)
            {
                Stage6();
            }
            else if (SpecialStage == 4)
            {
                CoroutineMgr.GetInstance.StartCoroutine(Stage7());
            }
            else if (SpecialStage == 5)
            {
                CoroutineMgr.GetInstance.StartCoroutine(Stage8());
            }
            else if (SpecialStage == 6)
            {
                CoroutineMgr.GetInstance.StartCoroutine(Stage9());
            }
            else
            {
                Stage10();
            }
        }

        /// <summary>
        /// Counts symbol 8 over all fifteen cells, wherever they sit. Three or more pay bet × 10,
        /// 30 or 100 for 3, 4 or 5 cells; for example, a bet of 20 with four such cells adds 600 to
        /// winScore. More than five would set isScroll but match no case and add nothing. It adds
        /// with +=, so Reset must have zeroed winScore first.
        /// </summary>
        public void JudgeScroll()
        {
            int i = 0;
            int scatterCount = 0;

            for (i = 0; i < Game05Main.MAX_SLOT_NUM; i++)
            {
                if (mainResult[i] == 8)
                {
                    scatterCount++;
                    playScroll[i] = 8;
                }
                else
                {
                    playScroll[i] = -1;
                }
            }

            if (scatterCount >= 3)
            {
                isScroll = true;
                switch (scatterCount)
                {
                    case 3:
                        winScore += singleLineBet * 10;
                        break;
                    case 4:
                        winScore += singleLineBet * 30;
                        break;
                    case 5:
                        winScore += singleLineBet * 100;
                        break;
                }
            }
        }

        public void LineManager()
        {
            lineNumber = 3;
            judgeIndex = -1;
            achieveLine[0] = JudgeLine(0, 5, 6, 7, 8, 9);
            achieveLine[1] = JudgeLine(1, 0, 1, 2, 3, 4);
            achieveLine[2] = JudgeLine(2, 10, 11, 12, 13, 14);
            achieveLine[3] = JudgeLine(3, 0, 6, 12, 8, 4);
            achieveLine[4] = JudgeLine(4, 10, 6, 2, 8, 14);
            achieveLine[5] = JudgeLine(5, 0, 1, 7, 13, 14);
            achieveLine[6] = JudgeLine(6, 10, 11, 7, 3, 4);
            achieveLine[7] = JudgeLine(7, 5, 11, 7, 3, 9);
            achieveLine[8] = JudgeLine(8, 5, 1, 7, 13, 9);
        }

        /// <summary>
        /// Returns 0 unless the first three cells share a symbol other than 8. Otherwise it returns
        /// 3, 4 or 5, depending on how far the run continues from the first cell without a break;
        /// symbols 2, 2, 2, 2, 5 give 4. Matched cells are recorded in playAnimations, and the
        /// payout is added to achieveScore[iLine].
        /// </summary>
        public int JudgeLine(int iLine, int iPos1, int iPos2, int iPos3, int iPos4, int iPos5)
        {
            int matchCount = 0;
            if (mainResult[iPos1] != mainResult[iPos2] || mainResult[iPos2] != mainResult[iPos3] || mainResult[iPos1] == 8)
            {
                return 0;
            }

            if (mainResult[iPos3] != mainResult[iPos4])
            {
                matchCount = 3;
            }
            else if (mainResult[iPos4] != mainResult[iPos5])
            {
                matchCount = 4;
            }
            else
            {
                matchCount = 5;
            }

            // matchCount is always at least 3 here, because the early return handles shorter matches.
            if (matchCount >= 3)
            {
                // Every matched cell records the first cell's symbol, which is also its own.
                playAnimations[iPos1] = mainResult[iPos1];
                playAnimations[iPos2] = mainResult[iPos1];
                playAnimations[iPos3] = mainResult[iPos1];
            }

            if (matchCount >= 4)
            {
                playAnimations[iPos4] = mainResult[iPos1];
            }

            if (matchCount == 5)
            {
                playAnimations[iPos5] = mainResult[iPos1];
            }

            // Payout is bet times a per-symbol multiplier, falling from symbol 0 (100, 300, 1000
            // for 3, 4, 5 cells) to symbol 7 (10, 30, 100). Example: symbol 3 over four cells with
            // a bet of 5 adds 5 × 150 = 750. Symbols 9 to 11 hit default and add nothing, but
            // their match count is still returned.
            switch (mainResult[iPos1])
            {
                case 0x00:
                    if (matchCount == 3)
                    {
                        achieveScore[iLine] += singleLineBet * 100;
                    }
                    else if (matchCount == 4)
                    {
                        achieveScore[iLine] += singleLineBet * 300;
                    }
                    else if (matchCount == 5)
                    {
                        achieveScore[iLine] += singleLineBet * 1000;
                    }
                    break;
                case 0x01:
                    if (matchCount == 3)
                    {
                        achieveScore[iLine] += singleLineBet * 85;
                    }
                    else if (matchCount == 4)
                    {
                        achieveScore[iLine] += singleLineBet * 250;
                    }
                    else if (matchCount == 5)
                    {
                        achieveScore[iLine] += singleLineBet * 800;
                    }
                    break;
                case 0x02:
                    if (matchCount == 3)
                    {
                        achieveScore[iLine] += singleLineBet * 70;
                    }
                    else if (matchCount == 4)
                    {
                        achieveScore[iLine] += singleLineBet * 200;
                    }
                    else if (matchCount == 5)
                    {
                        achieveScore[iLine] += singleLineBet * 600;
                    }
                    break;
                case 0x03:
                    if (matchCount == 3)
                    {
                        achieveScore[iLine] += singleLineBet * 50;
                    }
                    else if (matchCount == 4)
                    {
                        achieveScore[iLine] += singleLineBet * 150;
                    }
                    else if (matchCount == 5)
                    {
                        achieveScore[iLine] += singleLineBet * 500;
                    }
                    break;
                case 0x04:
                    if (matchCount == 3)
                    {
                        achieveScore[iLine] += singleLineBet * 40;
                    }
                    else if (matchCount == 4)
                    {
                        achieveScore[iLine] += singleLineBet * 120;
                    }
                    else if (matchCount == 5)
                    {
                        achieveScore[iLine] += singleLineBet * 400;
                    }
                    break;
                case 0x05:
                    if (matchCount == 3)
                    {
                        achieveScore[iLine] += singleLineBet * 30;
                    }
                    else if (matchCount == 4)
                    {
                        achieveScore[iLine] += singleLineBet * 90;
                    }
                    else if (matchCount == 5)
                    {
                        achieveScore[iLine] += singleLineBet * 300;
                    }
                    break;
                case 0x06:
                    if (matchCount == 3)
                    {
                        achieveScore[iLine] += singleLineBet * 20;
                    }
                    else if (matchCount == 4)
                    {
                        achieveScore[iLine] += singleLineBet * 60;
                    }
                    else if (matchCount == 5)
                    {
                        achieveScore[iLine] += singleLineBet * 200;
                    }
                    break;
                case 0x07:
                    if (matchCount == 3)
                    {
                        achieveScore[iLine] += singleLineBet * 10;
                    }
                    else if (matchCount == 4)
                    {
                        achieveScore[iLine] += singleLineBet * 30;
                    }
                    else if (matchCount == 5)
                    {
                        achieveScore[iLine] += singleLineBet * 100;
                    }
                    break;

                default:
                    break;
            }
            return matchCount;
        }

        /// <summary>
        /// ResultProcess uses this to restart the line walk. The values must match the start that
        /// LineManager sets.
        /// </summary>
        public void Stage3()
        {
            lineNumber = 3;
            judgeIndex = -1;
        }

        /// <summary>
        /// Stage 1 plays the PK page transition, which ends by handing control to the bonus page.
        /// </summary>
        public void Stage4()
        {
            currentPageAni = PageAniState.PKAni;
            CoroutineMgr.GetInstance.StartCoroutine(PageAniPlay());
        }

        /// <summary>
        /// A cannon count of zero shows sprite "5"; otherwise the count from ClientStart names the
        /// sprite. Then the wall transition plays.
        /// </summary>
        public void Stage5()
        {
            if (updateCannonTimes == 0)
            {
                cannonNum.spriteName = "5";
            }
            else
            {
                cannonNum.spriteName = updateCannonTimes.ToString();
            }

            currentPageAni = PageAniState.WallAni;
            CoroutineMgr.GetInstance.StartCoroutine(PageAniPlay());
        }

        /// <summary>
        /// A horse count of zero shows sprite "7"; otherwise the count from ClientStart names the
        /// sprite. Then the horse transition plays.
        /// </summary>
        public void Stage6()
        {
            if (updateHorseTimes == 0)
            {
                horseNum.spriteName = "7";
            }
            else
            {
                horseNum.spriteName = updateHorseTimes.ToString();
            }


            currentPageAni = PageAniState.HorseAni;
            CoroutineMgr.GetInstance.StartCoroutine(PageAniPlay());
        }

        /// <summary>
        /// Big bonus for stage 4. Label 0 shows bigBonus while the character animation and the
        /// score count-up play. The coroutine waits first for the count to finish, then for the
        /// character animation, then for the coins to report stopped after Stop. Only then is
        /// bigBonus added to winScore, the page reset, the background music restored and Stage10
        /// called.
        /// </summary>
        public IEnumerator Stage7()
        {
            Game05Root.GetInstance.ChangeBackSound(2); //paly bonus music

            bonusInfoTxt[0].text = bigBonus.ToString();

            page3.alpha = 1;

            SoundManager.GetInstance.PlayOnce(11);//bonus     3

            XiangBonusAniPlay(true);

            characterBonusNum.SetScore(bigBonus);

            while(!characterBonusNum.isRunScoreSuccess)
            {
                yield return new WaitForSeconds(0.01f);
            } 

            while (!xiang5blow.CheckWitchEnd())
            {
                yield return new WaitForSeconds(0.01f);
            }
            page3Effect.Stop();

            yield return new WaitForSeconds(0.6f);

            while (!page3Effect.isStopped)
            {
                yield return new WaitForSeconds(0.01f);
            }

            page3.alpha = 0;

            XiangBonusAniPlay(false);

            characterBonusNum.Reset();

            AddTotalScore(bigBonus);

            xiang5blow.Reset();

            Game05Root.GetInstance.ChangeBackSound(0);//return bg music

            Stage10();
        }

        /// <summary>
        /// Same sequence as Stage7 for stage 5, writing bonus label 1 and playing the other
        /// character animation.
        /// </summary>
        public IEnumerator Stage8()
        {
            Game05Root.GetInstance.ChangeBackSound(2); //paly bonus music

            bonusInfoTxt[1].text = bigBonus.ToString();

            SoundManager.GetInstance.PlayOnce(11);//bonus   3

            LiuBonusAniPlay(true);

            characterBonusNum.SetScore(bigBonus);

            while (!characterBonusNum.isRunScoreSuccess)
            {
                yield return new WaitForSeconds(0.01f);
            }

            while (!liu5blow.CheckWitchEnd())
            {
                yield return new WaitForSeconds(0.01f);
            }
            page3Effect.Stop();

            yield return new WaitForSeconds(0.6f);

            while (!page3Effect.isStopped)
            {
                yield return new WaitForSeconds(0.01f);
            }

            page3.alpha = 0;

            LiuBonusAniPlay(false);

            characterBonusNum.Reset();

            AddTotalScore(bigBonus);

            liu5blow.Reset();

            Game05Root.GetInstance.ChangeBackSound(0);//return bg music

            Stage10();
        }

        /// <summary>
        /// Same sequence for stage 6 with bonus label 2, plus an extra 2.5 s hold after the
        /// character animation before the coins are stopped.
        /// </summary>
        public IEnumerator Stage9()
        {
            Game05Root.GetInstance.ChangeBackSound(2); //paly bonus music

            bonusInfoTxt[2].text = bigBonus.ToString();

            SoundManager.GetInstance.PlayOnce(11);//bonus   3

            YujBonusAniPlay(true);

            characterBonusNum.SetScore(bigBonus);

            while (!characterBonusNum.isRunScoreSuccess)
            {
                yield return new WaitForSeconds(0.01f);
            }

            while (!yuJi5blow.CheckWitchEnd())
            {
                yield return new WaitForSeconds(0.01f);
            }
            yield return new WaitForSeconds(2.5f);
            page3Effect.Stop();

            yield return new WaitForSeconds(0.6f);

            while (!page3Effect.isStopped)
            {
                yield return new WaitForSeconds(0.01f);
            }

            page3.alpha = 0;

            YujBonusAniPlay(false);

            characterBonusNum.Reset();

            AddTotalScore(bigBonus);

            yuJi5blow.Reset();

            Game05Root.GetInstance.ChangeBackSound(0);//return bg music

            Stage10();
        }

        /// <summary>
        /// Ends the round. Online, the score run-down is started and onRunScoreEnd is reached once
        /// it ends. Offline, scoreValue is zeroed and the round finishes at once.
        /// </summary>
        public void Stage10()
        {
            // Online, the five-cell line report goes out before the score run-down starts. The win
            // display fades in only when there is a nonzero score to show.
            if (!Game05Root.GetInstance.OfflineMode)
            {
                checkAndSendAnimFinished();
                cGameControlMgr.RunScoreAfterFlash(false);


                if (cGameControlMgr.scoreValue > 0)
                {
                    winShow.FadeIn(5, cGameControlMgr.scoreValue, cGameControlMgr.m_eBigWinType);
                }

            }
            else
            {
                // Offline, scoreValue is zeroed before onRunScoreEnd so that GameEnd refreshes the
                // bonus panel and runs CheckAutoPlay.
                cGameControlMgr.scoreValue = 0;
                onRunScoreEnd();
            }




        }

        /// <summary>
        /// For each pay line that matched all five cells with a first-cell symbol from 0 to 5, one
        /// single-byte packet is transmitted. Two such lines send two packets; symbols 6 and above
        /// send none.
        /// </summary>
        void checkAndSendAnimFinished()
        {
            for (int i = 0; i < MAX_LINE_NUM; i++)
            {
                if (achieveLine[i] == Max_SlotRow_Num)
                {
                    if (getLineItemType(i) < 6)
                    {
                        byte[] data = new byte[1] { 45 };

                        bool bSend = GameNetworkMgr.Current.Transmit(data);
                    }
                }
            }
        }
        /// <summary>
        /// Online, the lobby balance is overwritten with the packet's finalCredit whenever it
        /// differs. That replaces the local stake deduction made at spin time with the reported
        /// value. GameEnd then runs on CoroutineMgr.
        /// </summary>
        public void onRunScoreEnd()
        {

            if (!Game05Root.GetInstance.OfflineMode)
            {
                if (!checkWinScore())
                {
                    Lobby.BasicInfo.Money = finalCredit;
                }
            }

            CoroutineMgr.GetInstance.StartCoroutine(GameEnd());
        }


        /// <summary>
        /// True only online when the lobby balance already equals finalCredit. Offline it returns
        /// false, but onRunScoreEnd only asks it online.
        /// </summary>
        bool checkWinScore()
        {
            if (!Game05Root.GetInstance.OfflineMode)
            {
                if (Lobby.BasicInfo.Money != finalCredit)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// After 0.2 s the round is recorded in history with a total stake of bet × 9. The bonus
        /// panel is refreshed and auto-play is checked only when scoreValue is zero at this point.
        /// </summary>
        IEnumerator GameEnd()
        {
            yield return new WaitForSeconds(0.2f);

            cGameControlMgr.m_HistoricalInfo.updateHistoricalData(isBonus, singleLineBet * 9, winScore, 1);

            if (cGameControlMgr.scoreValue == 0)
            {
                bonusInfoTxt[0].text = updateOverlordBonus.ToString();
                bonusInfoTxt[1].text = updateEmperorBonus.ToString();
                bonusInfoTxt[2].text = updateYuJiBonus.ToString();
                bonusInfoTxt[3].text = updateSwordBonus.ToString();
                cannonNum.spriteName = updateCannonTimes.ToString();
                bonusInfoTxt[4].text = updateCannonBonus.ToString();
                horseNum.spriteName = updateHorseTimes.ToString();
                bonusInfoTxt[5].text = updateHorseBonus.ToString();

                CheckAutoPlay();
            }

        }

        /// <summary>
        /// Takes one auto spin off the AutoBet counter and resets round state before any next spin.
        /// Trace: counter 3 becomes 2 and a spin starts; counter 1 becomes 0 and a final spin
        /// starts; counter 0 is set with the flag true and the controls are re-enabled instead.
        /// Reset runs before OnbtnStartClick, so the new spin starts from cleared fields.
        /// </summary>
        void CheckAutoPlay()
        {
            autoPlayNum = autoPlatObj.GetBetValue();

            if (autoPlatObj.GetBetValue() > 0)
            {
                autoPlatObj.SetBetValue(autoPlatObj.GetBetValue() - 1, false);
            }
            else
            {
                autoPlatObj.SetBetValue(0, true);
            }

            Reset();

            if (autoPlatObj.GetBetValue() >= 0)
            {

                if (autoPlayNum > 1)
                {
                    OnbtnStartClick();
                }
                else if (autoPlayNum == 1)
                {
                    OnbtnStartClick();
                }
                else
                {
                    ResetButton();
                }

                autoPlayNum = autoPlatObj.GetBetValue();
                
            }
            else
            {
                ResetButton();
            }

            
        }

        int getLineItemType(int lineIndex)
        {
            if (lineIndex == 0 || lineIndex == 7 || lineIndex == 8)
                return mainResult[5];
            else if (lineIndex == 1 || lineIndex == 3 || lineIndex == 5)
                return mainResult[0];
            else
                return mainResult[10];
        }

        /// <summary>
        /// Returns the controls to idle: the spin picture, with spin, bet and exit enabled.
        /// Clearing isOpenStopAll makes BtnStart start a spin again.
        /// </summary>
        void ResetButton()
        {
            cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            isOpenStopAll = false;

            cGameControlMgr.setBtnPlayEnabled(true);
            cGameControlMgr.setBtnBetEnabled(true);
            cGameControlMgr.setBtnExitEnabled(true);
        }

        /// <summary>
        /// Plays the page-turn overlay chosen by currentPageAni, waits for it to finish, switches
        /// Game05Root to the matching page and hides the overlay. Natural does nothing.
        /// </summary>
        IEnumerator PageAniPlay()
        {
            switch (currentPageAni)
            {
                case PageAniState.Natural:
                    yield break;
                // PK: the sword bonus label is copied to the bonus page before page 1 opens, and
                // StartBonus runs 0.3 s after the character's first animation starts.
                case PageAniState.PKAni:
                    pageAni.alpha = 1;

                    SoundManager.GetInstance.PlayOnce(5);//open page
                
                    yield return new WaitForSeconds(0.1f);
                    pKAni.Ani1Play();
                    while (pKAni.isAnimationPlay)
                    {
                        yield return new WaitForSeconds(0.1f);
                    }
                    yield return new WaitForSeconds(1.2f);
                    Game05Root.GetInstance.game05BonusPage.SetSwordBonusLabel(bonusInfoTxt[3].text);
                    Game05Root.GetInstance.ChangePage(1);
                    Game05Root.GetInstance.game05BonusPage.CharacterAniFirstPlay();
                    yield return new WaitForSeconds(0.3f);

                    Game05Root.GetInstance.game05BonusPage.StartBonus();
                    pKAni.Reset();
                    pageAni.alpha = 0;

                    yield break;
                // Wall: page 2 opens and bonusFrameMark is shown; the wall flow continues in
                // ChangeWallPage.
                case PageAniState.WallAni:
                    pageAni.alpha = 1;

                    SoundManager.GetInstance.PlayOnce(5);//open page

                    yield return new WaitForSeconds(0.1f);
                    wallAni.Ani1Play();
                    while (wallAni.isAnimationPlay)
                    {
                        yield return new WaitForSeconds(0.1f);
                    }
                    yield return new WaitForSeconds(0.7f);
                    Game05Root.GetInstance.ChangePage(2);
                    wallAni.Reset();
                    pageAni.alpha = 0;

                    bonusFrameMark.gameObject.SetActive(true);

                    yield break;
                // Horse: page 3 opens after a voice sound, and bonusFrameMark is shown; the horse
                // flow continues in ChangeHorsePage.
                case PageAniState.HorseAni:
                    pageAni.alpha = 1;

                    yield return new WaitForSeconds(0.1f);

                    SoundManager.GetInstance.PlayOnce(5);//open page

                    horseAni.Ani1Play();
                    while (horseAni.isAnimationPlay)
                    {
                        yield return new WaitForSeconds(0.1f);
                    }
                    yield return new WaitForSeconds(0.7f);

                    SoundManager.GetInstance.PlayOnce(8);//speak

                    Game05Root.GetInstance.ChangePage(3);
                    horseAni.Reset();
                    pageAni.alpha = 0;

                    bonusFrameMark.gameObject.SetActive(true);

                    yield break;
            }
        }

        /// <summary>
        /// In NGUI a widget with a higher depth draws over lower ones. true gives bg2 the passed
        /// depth and the side walls 7, so the 8 passed by the page switches puts bg2 over the
        /// walls. false restores bg2 to 1 and the walls to -1.
        /// </summary>
        public void ChangeBG2Depth(bool isChange, int depth = 1)
        {
            if (isChange)
            {
                bg2.depth = depth;
                wallL.depth = 7;
                wallR.depth = 7;
            }
            else
            {
                bg2.depth = 1;
                wallL.depth = -1;
                wallR.depth = -1;
            }
        }

        /// <summary>
        /// Entering the wall page shows it and starts the 150-frame wait in Update. Leaving it
        /// either pays smallBonus through BonusMoney with the card mask shown, or, with no bonus,
        /// resets the wall machine and ends the round.
        /// </summary>
        public void ChangeWallPage(bool isAdditionalPage)
        {
            ChangeBG2Depth(isAdditionalPage, 8);

            SetChangePage(isAdditionalPage);
            wallPage.alpha = isAdditionalPage ? 1 : 0;

            if (!isAdditionalPage)
            {
                if (GetInstance.smallBonus > 0)
                {
                    wallFrameMachine.ShowCardMask();
                    CoroutineMgr.GetInstance.StartCoroutine(GetInstance.BonusMoney()); 
                }
                else
                {
                    wallFrameMachine.Reset();
                    Stage10();
                }
            }
            else
            {
                time = 0;
                isWaitSelectWall = true;
                
            }
                

        }

        /// <summary>
        /// Starts the wall game only if no wall has been chosen yet, so a choice made during the
        /// wait is not restarted.
        /// </summary>
        void CurrentPageIsWallPage()
        {
            if (!wallFrameMachine.isSelectWall)
                wallFrameMachine.StartWallPage();
        }

        /// <summary>
        /// Entering the horse page starts the timed horse game. Leaving it pays smallBonus through
        /// BonusMoney, or ends the round at once when there is none.
        /// </summary>
        public void ChangeHorsePage(bool isAdditionalPage)
        {
            ChangeBG2Depth(isAdditionalPage, 8);

            SetChangePage(isAdditionalPage);
            horsePage.alpha = isAdditionalPage ? 1 : 0;

            if (isAdditionalPage)
            {
                CoroutineMgr.GetInstance.StartCoroutine(CurrentPageIsHousePage());
            }
            else
            {
                if (GetInstance.smallBonus > 0)
                {
                    CoroutineMgr.GetInstance.StartCoroutine(GetInstance.BonusMoney()); 
                }
                else
                {
                    Stage10();
                }

            }
        }

        /// <summary>
        /// The horse game starts 0.3 s after the page shows, and HorseGamePrepareStop is called
        /// 2.25 s later. The horse results were already stored by ClientStart for stage 3.
        /// </summary>
        IEnumerator CurrentPageIsHousePage()
        {
            yield return new WaitForSeconds(0.3f);

            horseFrameMachine.HorseGamePlay();

            yield return new WaitForSeconds(2.25f);

            horseFrameMachine.HorseGamePrepareStop();
        }

        /// <summary>
        /// true hides mainBG and the main machine and shows pageBG; false does the reverse.
        /// </summary>
        void SetChangePage(bool isAdditionalPage)
        {
            mainBG.alpha = isAdditionalPage ? 0 : 1;//mainBG
            pageBG.alpha = isAdditionalPage ? 1 : 0;//pageBG
            mainMachine.alpha = isAdditionalPage ? 0 : 1;
        }

        /// <summary>
        /// Pays smallBonus with the overlay that matches currentPageAni. For the wall or horse
        /// overlay, the amount counts up and joins winScore 0.5 s after the overlay animation ends.
        /// The effect stops 1.5 s later and everything resets 2.5 s after that, before Stage10.
        /// PKAni has no case here, so for it nothing is shown and Stage10 is not called from this
        /// coroutine.
        /// </summary>
        public IEnumerator BonusMoney()
        {
            yield return new WaitForSeconds(0.1f);

            switch (currentPageAni)
            {
                case PageAniState.Natural:
                    yield break;
                case PageAniState.WallAni:
                    bonusNumAni.alpha = 1;

                    SoundManager.GetInstance.PlayOnce(2);//change money

                    yield return new WaitForSeconds(0.1f);

                    wallBonus.Ani1Play();
                    bonusNum.SetScore(smallBonus);
                    while (wallBonus.isAnimationPlay)
                    {
                        yield return new WaitForSeconds(0.1f);
                    }
                    yield return new WaitForSeconds(0.5f);

                    AddTotalScore(smallBonus);
                    yield return new WaitForSeconds(1.5f);
                    wallBonus.EffectStop();

                    yield return new WaitForSeconds(2.5f);

                    wallBonus.Reset();
                    bonusNumAni.alpha = 0;
                    bonusNum.Reset();
                    wallFrameMachine.Reset();

                    Stage10();

                    yield break;
                case PageAniState.HorseAni:
                    bonusNumAni.alpha = 1;

                    SoundManager.GetInstance.PlayOnce(2);//change money

                    yield return new WaitForSeconds(0.1f);
                    horseBonus.Ani1Play();
                    bonusNum.SetScore(smallBonus);
                    while (horseBonus.isAnimationPlay)
                    {
                        yield return new WaitForSeconds(0.1f);
                    }
                    yield return new WaitForSeconds(0.5f);

                    AddTotalScore(smallBonus);
                    yield return new WaitForSeconds(1.5f);
                    horseBonus.EffectStop();

                    yield return new WaitForSeconds(2.5f);

                    horseFrameMachine.Reset();
                    horseBonus.Reset();
                    bonusNumAni.alpha = 0;
                    bonusNum.Reset();

                    Stage10();

                    yield break;
            }

        }

        /// <summary>
        /// Turning on shows page3, sets both the word and shine sprites to the same name, and
        /// starts the coins, the ray and the character. Turning off stops only the ray and hides
        /// the character, because the caller hides page3 and stops the coins itself.
        /// </summary>
        void XiangBonusAniPlay(bool isPlay)
        {
            if (isPlay)
            {
                page3.alpha = 1;
                page3Word.spriteName = "text4_1";
                page3Shine.spriteName = "text4_1";
                page3Effect.Play();
                ray.RayAniPlay(true);
                xiang5blowAni.alpha = 1;
                xiang5blow.SpriteAniPlay(2);
            }
            else
            {
                ray.RayAniPlay(false);
                xiang5blowAni.alpha = 0;
            }
        }

        /// <summary>
        /// Same as XiangBonusAniPlay, with its own word sprite and character.
        /// </summary>
        void LiuBonusAniPlay(bool isPlay)
        {
            if (isPlay)
            {
                page3.alpha = 1;
                page3Word.spriteName = "text4_2";
                page3Shine.spriteName = "text4_2";
                page3Effect.Play();
                ray.RayAniPlay(true);
                liu5blowAni.alpha = 1;
                liu5blow.SpriteAniPlay(2);
            }
            else
            {
                ray.RayAniPlay(false);
                liu5blowAni.alpha = 0;
            }
        }

        /// <summary>
        /// Same as XiangBonusAniPlay, with its own word sprite and character; the character's
        /// animation is started with 1 where the other two use 2.
        /// </summary>
        void YujBonusAniPlay(bool isPlay)
        {
            if (isPlay)
            {
                page3.alpha = 1;
                page3Word.spriteName = "text4_3";
                page3Shine.spriteName = "text4_3";
                page3Effect.Play();
                ray.RayAniPlay(true);
                yuJi5blowAni.alpha = 1;
                yuJi5blow.SpriteAniPlay(1);
            }
            else
            {
                ray.RayAniPlay(false);
                yuJi5blowAni.alpha = 0;
            }
        }

        /// <summary>
        /// The same history buffer goes by ref first to the no-bonus-rounds reader and then to the
        /// historical data reader, in that order.
        /// </summary>
        public void SetInitHistoryData(ref byte[] historyData)
        {
            cGameControlMgr.m_HistoricalInfo.setNoBonusRounds(ref historyData, 2, 1);
            cGameControlMgr.m_HistoricalInfo.setHistoricalData(ref historyData, 15);
        }

        public void SetNextDayHistoryData(ref byte[] historyData)
        {
            bool bSucess = cGameControlMgr.m_HistoricalInfo.recvHistoricalData(ref historyData);
        }

        /// <summary>
        /// Every bonus and line payout goes through here, so scoreValue always tracks winScore. The
        /// scatter win is the exception: JudgeScroll adds it to winScore directly.
        /// </summary>
        public void AddTotalScore(long score)
        {
            winScore += score;
            cGameControlMgr.scoreValue = winScore;
        }

        /// <summary>
        /// Turns the play button into stop-all and enables it, so the next BtnStart press calls
        /// OnbtnAllStopClick.
        /// </summary>
        public void ChangeButton()
        {
            cGameControlMgr.setBtnPlayPic(BtnPlayType.BtnPlayType_StopAll);
            cGameControlMgr.setBtnPlayEnabled(true);
            isOpenStopAll = true;
        }
        
        public int GetSmallBonus()
        {
            return smallBonus;
        }

        /// <summary>
        /// Label 3 is the one that PageAniPlay copies to the bonus page on the PK path.
        /// </summary>
        public void SetSwordBonusLabel()
        {
            bonusInfoTxt[3].text = smallBonus.ToString();
        }

        void Test(int page)
        {
            SpecialStage = page; 
            switch(page)
            {
                case 1:
                currentPageAni = PageAniState.PKAni;
                smallBonus = 67890;
                SetSwordBonusLabel();
                break;

                case 2:
                currentPageAni = PageAniState.WallAni;

                break;

                case 3:
                currentPageAni = PageAniState.HorseAni;
                break;

                case 4:
                bigBonus = 5577889;
                break;

                case 5:
                bigBonus = 1122334;
                break;

                case 6:
                bigBonus = 30000;
                break;
            }
        }

        /// <summary>
        /// Clears all per-round state before a spin: bonus amounts, stage, win, flags, the line
        /// cursor, the animation arrays (set to -1, meaning none) and the per-line results.
        /// Offline, it also rolls the next spin's symbols. The frame machine's stop-all trigger and
        /// state are reset here too.
        /// </summary>
        void Reset()
        {
            if (Game05Root.GetInstance.OfflineMode)
            {
                RandomResult();
            }

            cGameControlMgr.scoreValue = 0;

            smallBonus = 0;
            SpecialStage = 0;
            bigBonus = 0;
            cannonResult = 0;
            currentPageAni = PageAniState.Natural;


            winScore = 0;


            isBonus = false;
            isScroll = false;
            isResultProcess = false;
            isTurbo = false;

            lineNumber = 0;
            judgeIndex = 0;

            Game05Root.GetInstance.isReceiveResult = false;
            Game05MainFrame.GetInstance.SetSlotTriggerStopAll(false);

            Game05MainFrame.GetInstance.Reset();


            for (int i = 0; i < Game05Main.MAX_SLOT_NUM; i++)
            {
                playScroll[i] = -1;
                playAnimations[i] = -1;
            }

            for (int i = 0; i < MAX_LINE_NUM; ++i)
            {
                achieveLine[i] = 0;
                achieveScore[i] = 0;
            }
        }

        /// <summary>
        /// Clears the cached reference so the next GetInstance looks up a live object instead of
        /// returning this destroyed one.
        /// </summary>
        private void OnDestroy()
        {
            instance = null;
        }

    }
}
