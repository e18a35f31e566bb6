/*
 * Drives a five-row reel board of twenty positions: sixteen normal cells in listSlot, plus
 * positions 8, 9, 10 and 14, which three special strips draw, each strip with a main-game and a
 * free-game copy. Once results are loaded, Update runs a per-frame state machine: START spins rows
 * in turn, PREPARE_STOP waits, STOP or SINGLE_LINE_STOP halts the strips, and STOP_AFTER waits for
 * SetIconStopCount reports before telling Game39Main the game finished. For respins, CheckReSpin
 * locks finished cells in rowResultFinish so only unlocked ones spin and refill. Other methods fan
 * effects and fades out to the cells and count completions into flags; BothReset clears run state.
 */
using Game39;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Game39
{
    public class SlotMachine : MonoBehaviour
    {
        private static int Max_Slot_Num;
        private static int Max_Row_Num;
        private static int Max_SpecialSlot_Num;
        /// <summary>
        /// rowData[row][column] gives the listSlot index of that cell. Init replaces this array
        /// with the caller's, so its rows are expected to have the lengths in columnNum.
        /// </summary>
        private int[][] rowData = new int[5][];

        /// <summary>
        /// One flag per cell, laid out by row with row lengths 3, 4, 2, 4, 3. A value of 1 marks a
        /// cell locked by SetIconFinish: START then skips it and startReSpin leaves its icon
        /// unrefilled. Only NextIsFreeGameReset, which Reset also calls, sets every flag back to 0;
        /// ReSpinReset keeps them.
        /// </summary>
        private int[][] rowResultFinish = new int[][] { new int[] { 0, 0, 0 }, new int[] { 0, 0, 0, 0 }, new int[] { 0, 0 }, new int[] { 0, 0, 0, 0 }, new int[] { 0, 0, 0 } };
        /// <summary>
        /// CheckReSpin sets an entry to 1 when a row's bottom-most unlocked cell already had down
        /// state RANDOM before being set to it again. GetBeforeIsRandom reads it, and only
        /// NextIsFreeGameReset clears it.
        /// </summary>
        private int[][] beforeIsRandom = new int[][] { new int[] { 0, 0, 0 }, new int[] { 0, 0, 0, 0 }, new int[] { 0, 0 }, new int[] { 0, 0, 0, 0 }, new int[] { 0, 0, 0 } };
        /// <summary>
        /// Becomes true in ReSpinReset and false in NextIsFreeGameReset; GetIsCurrentReSpin exposes
        /// it.
        /// </summary>
        private bool isCurrentReSpin = false;
        /// <summary>
        /// One list per row holding the icons drawn for unlocked cells in startReSpin, appended in
        /// column order. Only FreeGameReset empties them, so icons from successive respins
        /// accumulate.
        /// </summary>
        private List<List<long>> reSpinResult = new List<List<long>> { new List<long>(), new List<long>(), new List<long>(), new List<long>(), new List<long>() };
        /// <summary>
        /// Cells per row. The five counts add up to 16, the number of positions from 0 to 19 once
        /// 8, 9, 10 and 14 are left out.
        /// </summary>
        private int[] columnNum = new int[] { 3, 4, 2, 4, 3 };

        public List<SlotUnit> listSlot = new List<SlotUnit>();
        /// <summary>
        /// Ordered like specialSlotEffectIndex, so entries 0, 1, 2 and 3 belong to positions 8, 9,
        /// 10 and 14. SetLineEffectPlay and GrayMaskShow use this same mapping in both game types.
        /// </summary>
        public List<SpecialSlotUnit> listSpecialSlot = new List<SpecialSlotUnit>();
        /// <summary>
        /// Entry 0 draws position 8, entry 1 draws 9 on its first icon and 14 on its second, and
        /// entry 2 draws 10. runSpecialSlotFG mirrors this for the free game. Init and Update
        /// address entries 0 to 2 directly.
        /// </summary>
        public RunSpecialSlotUnit[] runSpecialSlot;
        public RunSpecialSlotUnit[] runSpecialSlotFG;
        public RunHorizontalSlot runHorizontalSlot;
        public enum RunSlotUnitType { Main = 0, FreeGame }
        /// <summary>
        /// Chooses which strips are driven: runSlot/runSpecialSlot or runSlotFG/runSpecialSlotFG.
        /// Result sources and stop rules follow Game39Main's currentGameType instead.
        /// </summary>
        public RunSlotUnitType currentRunSlotUnitType;
        /// <summary>
        /// The four special positions, in the order listSpecialSlot uses.
        /// </summary>
        private int[] specialSlotEffectIndex = new int[] { 8, 9, 10, 14 };

        /// <summary>
        /// animateType holds a RunSlotUnit.AnimateType value cast to int. animateCount counts
        /// Update calls (frames) within the current state and is set back on most state changes.
        /// </summary>
        private int animateType;
        private int animateCount;
        /// <summary>
        /// Frames between successive rows starting in START. With five rows, the rows start at
        /// counts 0, 3, 6, 9 and 12.
        /// </summary>
        private int startBufferTime = 3;

        /// <summary>
        /// PrepareStop sets this, and Update leaves START for PREPARE_STOP only while it is true.
        /// Reset clears it only in the main game, so it carries across free-game spins.
        /// </summary>
        private bool isAutoStop = false;

        /// <summary>
        /// Number of SetIconStopCount calls since BothReset; STOP_AFTER compares it with the
        /// expected total.
        /// </summary>
        private int iconStopCount;

        /// <summary>
        /// With these values, SINGLE_LINE_STOP stops the row at runRowCount index k at frame 1 +
        /// 4k: 1, 5, 9, 13, ...
        /// </summary>
        private int singleLineStopInitialTime = 1;
        private int singleLineStopBufferTime = 4;

        /// <summary>
        /// Becomes true once the PREPARE_STOP wait runs out with isAutoStop set. After that, Stop
        /// does nothing until BothReset.
        /// </summary>
        private bool isPrepareEnd;
        /// <summary>
        /// The rows (0 to 4) that have at least one unlocked cell, in ascending order, filled by
        /// SetRespinRowCount. currentRunRowCount is the next index into this list for START and
        /// SINGLE_LINE_STOP.
        /// </summary>
        private List<int> runRowCount = new List<int>();
        private int currentRunRowCount;
        /// <summary>
        /// Frame count at which PREPARE_STOP hands over to STOP or SINGLE_LINE_STOP.
        /// </summary>
        private int waitStopTime = 15;
        /// <summary>
        /// Indexed by listSlot position. CheckReSpin marks the locked cells here so
        /// ReSpinEffectPlay can animate them.
        /// </summary>
        private bool[] reSpinAniPlay = new bool[20];


        public Animation treeHouseAniMG;
        public Animation treeHouseAniFG;
        private UIWidget treeHouseMGWidget;
        private UIWidget treeHouseFGWidget;
        private GSpriteAniCtrl fireflyMG;
        private GSpriteAniCtrl fireflyFG;

        /// <summary>
        /// Counts stops reported with isSpecialSlot. When it reaches 4, the blast plays once;
        /// fxBlastAniFinished guards against repeats until BothReset clears both.
        /// </summary>
        private int specialSlotStopCount = 0;
        private bool fxBlastAniFinished;
        private int bonusIconAniNum;
        public GameObject fxBlastTree;
        private bool isSound = false;

        /// <summary>
        /// One alpha group per game type. SpecialIconAlphaFadeOut fades them and BonePageReaet sets
        /// them back to 1.
        /// </summary>
        public ObjAlphaManager specialIconAlphaMgrMG;
        public ObjAlphaManager specialIconAlphaMgrFG;

        private static int boneResultTotel = 0;
        /// <summary>
        /// The counter and flag pairs below follow one pattern. A Play method zeroes its pair, each
        /// Finished call adds one, and the flag turns true when the count equals its threshold.
        /// </summary>
        private int BoneFadeInFinishedTotel;
        private bool isBoneFadeInFinished = false;

        private int BoneFadeOutFinishedTotel;
        private bool isBoneFadeOutFinished = false;

        private int iconRootFinishedFadeOutTotel;
        private bool isIconRootFinishedFadeOut = false;

        private int iconRootFinishedFadeInTotel;
        private bool isIconRootFinishedFadeIn = false;

        private int boneEffectFadeOutFinishedTotel;
        private bool isBoneEffectFadeOutFinished = false;

        private int boneRateFadeOutFinishedTotel;
        private bool isBoneRateFadeOutFinished = false;

        /// <summary>
        /// Index into specialSlotEffectIndex/listSpecialSlot of the last special cell matched by
        /// GeniusIconIsPlay; GeniusIconIsStop reads it.
        /// </summary>
        private int geniusIconIndex;
        /// <summary>
        /// Set to 0 while a genius or tree animation plays and 1 otherwise, then passed to the
        /// special strips' SetIconAlpha.
        /// </summary>
        private int iconAlphaValue;

        /// <summary>
        /// Plays the same role as geniusIconIndex for TotemIconIsPlay, TotemIconIsStop and
        /// IndianaPageReset.
        /// </summary>
        private int totemIconIndex;


        /// <summary>
        /// Stores the row map and initialises every normal cell, every special slot, and entries 0
        /// to 2 of both special strip arrays, then applies strip types. It also looks up a child
        /// named "firefly" under each tree-house widget; if that child is missing, Find returns
        /// null and the GetComponent call throws.
        /// </summary>
        public void Init(int[][] rowDataValue)
        {
            rowData = rowDataValue;

            // Positions 8, 9, 10 and 14 are skipped here and in most loops below, because the
            // special strips draw them, not listSlot.
            for (int i = 0; i < 20; ++i)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    listSlot[i].Init();
                }
                
            }
            
            for(int i = 0; i < listSpecialSlot.Count; i++)
            {
                listSpecialSlot[i].Init();
            }

            for (int i = 0; i < 3; i++)
            {
                runSpecialSlot[i].Init();
                runSpecialSlotFG[i].Init();
            }
            
            // Strip types are taken from Game39Main's game type as it stands when this runs.
            SetRunSlotType();

            treeHouseMGWidget = treeHouseAniMG.GetComponent<UIWidget>();
            treeHouseFGWidget = treeHouseAniFG.GetComponent<UIWidget>();

            fireflyMG = treeHouseMGWidget.transform.Find("firefly").GetComponent<GSpriteAniCtrl>();
            fireflyFG = treeHouseFGWidget.transform.Find("firefly").GetComponent<GSpriteAniCtrl>();
        }

        /// <summary>
        /// Puts the bottom effect behind (startSpin passes false to undo this) and shows only the
        /// special strips of the current type.
        /// </summary>
        public void SpecialSlotShow()
        {
            SetBottomEffectDepth(true);
            switch(currentRunSlotUnitType)
            {
                case RunSlotUnitType.Main:
                    for (int i = 0; i < runSpecialSlot.Length; i++)
                    {
                        runSpecialSlot[i].SpecialSlotShow();
                    }
                    break;
                case RunSlotUnitType.FreeGame:
                    for (int i = 0; i < runSpecialSlotFG.Length; i++)
                    {
                        runSpecialSlotFG[i].SpecialSlotShow();
                    }
                    break;
            }
        }

        /// <summary>
        /// 設置滾輪類型
        /// </summary>
        private void SetRunSlotType()
        {
            // The strip depends on the game type. In the main game rows 0, 2 and 4 carry the bonus
            // icon and rows 1 and 3 do not. In the free game no normal cell carries it.
            for (int i = 0; i < 20; ++i)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    // Game39Main's game type decides here rather than currentRunSlotUnitType, so
                    // each call configures only one strip set.
                    if (Game39Main.GetInstance.currentGameType == Game39Main.GameType.MAIN)
                    {
                        if (listSlot[i].row == 0 || listSlot[i].row == 2 || listSlot[i].row == 4)
                        {
                            listSlot[i].runSlot.SetRunSlotType((int)RunSlotUnit.SlotType.HANE_BONUS_ICON);
                        }
                        else
                        {
                            listSlot[i].runSlot.SetRunSlotType((int)RunSlotUnit.SlotType.NO_BONUS_ICON);
                        }
                    }                    
                    else if (Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
                    {
                        listSlot[i].runSlotFG.SetRunSlotType((int)RunSlotUnit.SlotType.NO_BONUS_ICON);
                    }                        
                }
            }
        }

        /// <summary>
        /// 設置frame0的內容
        /// </summary>
        public void SetInitialFrame0(long[] initIcons)
        {
            // Fills the first frame of every position from initIcons, indexed 0 to 19, so the
            // array needs at least 20 entries. Normal cells go through their strip's initIcon and
            // SetFrame0Init; special positions are set directly on the special strips.
            for (int i = 0; i < 20; ++i)
            {

                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    switch (currentRunSlotUnitType)
                    {
                        case RunSlotUnitType.Main:
                            // Offline in the main game, initIcon keeps its existing value and only
                            // SetFrame0Init runs.
                            if (!Game39Main.GetInstance.OfflineMode())
                            {
                                listSlot[i].runSlot.initIcon = initIcons[i];
                            }
                            listSlot[i].runSlot.SetFrame0Init();
                            break;
                        case RunSlotUnitType.FreeGame:
                            // Inside this case the second half of the test always holds, so the
                            // free-game strip takes initIcons[i] both online and offline.
                            if (!Game39Main.GetInstance.OfflineMode() || (Game39Main.GetInstance.OfflineMode() && currentRunSlotUnitType == RunSlotUnitType.FreeGame))
                            {
                                listSlot[i].runSlotFG.initIcon = initIcons[i];
                            }
                            listSlot[i].runSlotFG.SetFrame0Init();
                            break;
                    }
                }
                else
                {
                    // Online, a special position shows its value from initIcons; offline, every
                    // special position shows 28.
                    if (i == 8)
                    {
                        if(!Game39Main.GetInstance.OfflineMode())
                        {
                            if (currentRunSlotUnitType == RunSlotUnitType.Main)
                            {
                                runSpecialSlot[0].slotIconList[0].SetIcon(initIcons[i]);
                            }
                            else
                            {
                                runSpecialSlotFG[0].slotIconList[0].SetIcon(initIcons[i]);
                            }
                            
                        }                            
                        else
                        {
                            if (currentRunSlotUnitType == RunSlotUnitType.Main)
                            {
                                runSpecialSlot[0].slotIconList[0].SetIcon(28);
                            }
                            else
                            {
                                runSpecialSlotFG[0].slotIconList[0].SetIcon(28);
                            }
                        }
                        
                            
                    }
                    else if (i == 9)
                    {
                        if (!Game39Main.GetInstance.OfflineMode())
                        {
                            if (currentRunSlotUnitType == RunSlotUnitType.Main)
                            {
                                // In the main game, a value of 21 gets an extra argument: 1 on
                                // position 9 (strip 1, first icon) and 2 on position 14 below. In
                                // the free game the value is set without it.
                                if (initIcons[i] == 21)
                                {                                    
                                    runSpecialSlot[1].slotIconList[0].SetIcon(initIcons[i], 1);
                                }
                                else
                                {                                   
                                    runSpecialSlot[1].slotIconList[0].SetIcon(initIcons[i]);
                                }
                            }
                            else
                            {
                                runSpecialSlotFG[1].slotIconList[0].SetIcon(initIcons[i]);
                            }
                            
                        }
                        else
                        {
                            if (currentRunSlotUnitType == RunSlotUnitType.Main)
                            {
                                runSpecialSlot[1].slotIconList[0].SetIcon(28);
                            }
                            else
                            {
                                runSpecialSlotFG[1].slotIconList[0].SetIcon(28);
                            }
                        }
                            
                    }
                    else if (i == 10)
                    {
                        if (!Game39Main.GetInstance.OfflineMode())
                        {
                            if (currentRunSlotUnitType == RunSlotUnitType.Main)
                            {
                                runSpecialSlot[2].slotIconList[0].SetIcon(initIcons[i]);
                            }
                            else
                            {
                                runSpecialSlotFG[2].slotIconList[0].SetIcon(initIcons[i]);
                            }
                            
                        }
                        else
                        {
                            if (currentRunSlotUnitType == RunSlotUnitType.Main)
                            {
                                runSpecialSlot[2].slotIconList[0].SetIcon(28);
                            }
                            else
                            {
                                runSpecialSlotFG[2].slotIconList[0].SetIcon(28);
                            }
                        }
                            
                        
                    }
                    else if (i == 14)
                    {
                        if (!Game39Main.GetInstance.OfflineMode())
                        {
                            if (currentRunSlotUnitType == RunSlotUnitType.Main)
                            {
                                if (initIcons[i] == 21)
                                {
                                    runSpecialSlot[1].slotIconList[1].SetIcon(initIcons[i], 2);
                                }
                                else
                                {
                                    runSpecialSlot[1].slotIconList[1].SetIcon(initIcons[i]);
                                }
                            }
                            else
                            {
                                runSpecialSlotFG[1].slotIconList[1].SetIcon(initIcons[i]);
                            }
                            
                        }
                        else
                        {
                            if (currentRunSlotUnitType == RunSlotUnitType.Main)
                            {
                                runSpecialSlot[1].slotIconList[1].SetIcon(28);
                            }
                            else
                            {
                                runSpecialSlotFG[1].slotIconList[1].SetIcon(28);
                            }
                        }
                            
                    }
                        
                }
                
            }
            // Special-strip icons that no position result fills get random values. Random.Range
            // with ints excludes the upper bound, so each value is 22 to 34.
            if (currentRunSlotUnitType == RunSlotUnitType.Main)
            {
                runSpecialSlot[0].slotIconList[1].SetIcon(UnityEngine.Random.Range(22, 35));
                runSpecialSlot[0].slotIconList[2].SetIcon(UnityEngine.Random.Range(22, 35));
                runSpecialSlot[1].slotIconList[2].SetIcon(UnityEngine.Random.Range(22, 35));
                runSpecialSlot[1].slotIconList[3].SetIcon(UnityEngine.Random.Range(22, 35));
                runSpecialSlot[2].slotIconList[1].SetIcon(UnityEngine.Random.Range(22, 35));
                runSpecialSlot[2].slotIconList[2].SetIcon(UnityEngine.Random.Range(22, 35));
            }
            else if (currentRunSlotUnitType == RunSlotUnitType.FreeGame)
            {
                runSpecialSlotFG[0].slotIconList[1].SetIcon(UnityEngine.Random.Range(22, 35));
                runSpecialSlotFG[0].slotIconList[2].SetIcon(UnityEngine.Random.Range(22, 35));
                runSpecialSlotFG[1].slotIconList[2].SetIcon(UnityEngine.Random.Range(22, 35));
                runSpecialSlotFG[1].slotIconList[3].SetIcon(UnityEngine.Random.Range(22, 35));
                runSpecialSlotFG[2].slotIconList[1].SetIcon(UnityEngine.Random.Range(22, 35));
                runSpecialSlotFG[2].slotIconList[2].SetIcon(UnityEngine.Random.Range(22, 35));
            }

        }

        /// <summary>
        /// 設置frame1的內容
        /// </summary>
        public void SetInitialFrame1()
        {
            // Runs SetFrame1Init on the current strip of every normal cell; the special strips are
            // left untouched.
            for (int i = 0; i < 20; ++i)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    switch(currentRunSlotUnitType)
                    {
                        case RunSlotUnitType.Main:
                            listSlot[i].runSlot.SetFrame1Init();
                            break;
                        case RunSlotUnitType.FreeGame:
                            listSlot[i].runSlotFG.SetFrame1Init();
                            break;
                    }
                }
                    
            }
        }

        /// <summary>
        /// Same as SetInitialFrame1, for the third frame.
        /// </summary>
        public void SetInitialFrame2()
        {
            for (int i = 0; i < 20; ++i)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    switch(currentRunSlotUnitType)
                    {
                        case RunSlotUnitType.Main:
                            listSlot[i].runSlot.SetFrame2Init();
                            break;
                        case RunSlotUnitType.FreeGame:
                            listSlot[i].runSlotFG.SetFrame2Init();
                            break;
                    }
                }
                    
            }
        }
                
        /// <summary>
        /// Unity calls this every frame. First every strip advances through SlotUpdate; then
        /// exactly one branch of the animateType state machine runs, counting frames in
        /// animateCount.
        /// </summary>
        private void Update()            
        {
            #region SlotUpdate更新
            for (int i = 0; i < 20; ++i)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    // Both strip sets advance every frame, whatever currentRunSlotUnitType is.
                    listSlot[i].runSlot.SlotUpdate();
                    listSlot[i].runSlotFG.SlotUpdate();
                }
                    
            }

            for (int i = 0; i < 3; i++)
            {
                runSpecialSlot[i].SlotUpdate();
                runSpecialSlotFG[i].SlotUpdate();
            }
            #endregion

            #region Slot啟動階段
            if (animateType == (int)RunSlotUnit.AnimateType.START)
            {
                // The start window runs from frame 0 to rows × 3. With all five rows, the special
                // strips start at frame 0 (main game or free-game main round only), rows start at
                // 0, 3, 6, 9 and 12, and the window closes at 15.
                if(animateCount >= 0 && animateCount <= (runRowCount.Count) * startBufferTime)
                {
                    if (animateCount == 0)
                    {
                        if (Game39Main.GetInstance.currentGameType == Game39Main.GameType.MAIN || (Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME && Game39Main.GetInstance.currentFreeGameType == Game39Main.FreeGameType.MAIN))
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                switch (currentRunSlotUnitType)
                                {
                                    case RunSlotUnitType.Main:
                                        runSpecialSlot[i].Spin();
                                        break;
                                    case RunSlotUnitType.FreeGame:
                                        runSpecialSlotFG[i].Spin();
                                        break;
                                }
                            }
                        }
                    }                    
                    // Each row starts only once, because currentRunRowCount advances right after
                    // and the frame test then moves to the next multiple of 3.
                    if (runRowCount.Count > currentRunRowCount && animateCount == currentRunRowCount * startBufferTime)
                    {
                        for (int i = 0; i < columnNum[runRowCount[currentRunRowCount]]; i++)
                        {
                            // Locked cells are not spun.
                            if (rowResultFinish[runRowCount[currentRunRowCount]][i] == 0)
                            {
                                switch (currentRunSlotUnitType)
                                {
                                    case RunSlotUnitType.Main:
                                        listSlot[rowData[runRowCount[currentRunRowCount]][i]].runSlot.Spin();
                                        break;
                                    case RunSlotUnitType.FreeGame:
                                        listSlot[rowData[runRowCount[currentRunRowCount]][i]].runSlotFG.Spin();
                                        break;
                                }
                                
                            }                                
                        }

                        currentRunRowCount++;
                    }
                }
                else if (animateCount == (runRowCount.Count) * startBufferTime + 1 && isAutoStop)
                {
                    // This point is reached only at exactly rows × 3 + 1 (16 for five rows) with
                    // isAutoStop set. Without it the counter keeps rising, and PrepareStop makes
                    // the switch later.
                    Game39Main.GetInstance.ChangeStopButton();
                    // Set to 0 and then incremented below, so PREPARE_STOP starts counting at 1.
                    animateCount = 0;
                    animateType = (int)RunSlotUnit.AnimateType.PREPARE_STOP;
                }
                animateCount++;

            }
            //按下停止
            else if (animateType == (int)RunSlotUnit.AnimateType.STOP)
            {
                // STOP is entered with the count at 0 and incremented in that same frame, so this
                // fires on the next Update. It stops every cell of every row at once, locked or
                // not. In the main game or free-game main round, the special strips stop too. At
                // frame 6 the state moves to STOP_AFTER.
                if (animateCount == 1)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        for (int j = 0; j < columnNum[i]; j++)
                        {
                            switch (currentRunSlotUnitType)
                            {
                                case RunSlotUnitType.Main:
                                    listSlot[rowData[i][j]].runSlot.Stop();
                                    break;
                                case RunSlotUnitType.FreeGame:
                                    listSlot[rowData[i][j]].runSlotFG.Stop();
                                    break;
                            }
                        }
                    }
                    if (Game39Main.GetInstance.currentGameType == Game39Main.GameType.MAIN || (Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME && Game39Main.GetInstance.currentFreeGameType == Game39Main.FreeGameType.MAIN))
                    {
                        Game39Main.GetInstance.WaterAniStop();
                        for (int i = 0; i < 3; i++)
                        {
                            switch (currentRunSlotUnitType)
                            {
                                case RunSlotUnitType.Main:
                                    runSpecialSlot[i].Stop();
                                    break;
                                case RunSlotUnitType.FreeGame:
                                    runSpecialSlotFG[i].Stop();
                                    break;
                            }
                        }
                    }
                }                
                else if (animateCount == 6)
                {
                    animateType = (int)RunSlotUnit.AnimateType.STOP_AFTER;
                }

                animateCount++;
            }
            //按下停止，單條線停止
            else if (animateType == (int)RunSlotUnit.AnimateType.SINGLE_LINE_STOP)
            {
                // Entered at count 1, the same way as STOP. With five rows and no forecast, rows
                // at runRowCount indices 0 to 3 stop at frames 1, 5, 9 and 13. The forecast check
                // runs at 13, the special strips and row 4 stop at 17, and STOP_AFTER follows at
                // 31.
                if (animateCount >= singleLineStopInitialTime && animateCount <= singleLineStopInitialTime + (runRowCount.Count) * singleLineStopBufferTime)
                {                    
                    if (runRowCount.Count > currentRunRowCount && animateCount == singleLineStopInitialTime + currentRunRowCount * singleLineStopBufferTime)
                    {
                        // Index 4 exists only when all five rows are listed. That row is then
                        // stopped by the frame-17 block below instead, so a forecast can delay it.
                        if (currentRunRowCount != 4)
                        {
                            for (int i = 0; i < columnNum[runRowCount[currentRunRowCount]]; i++)
                            {
                                switch (currentRunSlotUnitType)
                                {
                                    case RunSlotUnitType.Main:
                                        listSlot[rowData[runRowCount[currentRunRowCount]][i]].runSlot.Stop();
                                        break;
                                    case RunSlotUnitType.FreeGame:
                                        listSlot[rowData[runRowCount[currentRunRowCount]][i]].runSlotFG.Stop();
                                        break;
                                }
                            }
                        }
                        // Runs only on a full five-row spin, at frame 13. Game39Main decides on a
                        // forecast; in the main game, a forecast speeds up the main strips of row
                        // 4 before they stop.
                        if (runRowCount.Count == 5 && animateCount == singleLineStopInitialTime + 3 * singleLineStopBufferTime)
                        {
                            Game39Main.GetInstance.CheckiIsForecast();
                            if (Game39Main.GetInstance.currentGameType == Game39Main.GameType.MAIN)
                            {                                
                                if (Game39Main.GetInstance.GetIsForecastAniPlay() == true)
                                {
                                    Game39Main.GetInstance.ForecastAni1IsPlay(true);
                                    // rowData[4] is used directly here, so this row is the board's
                                    // row 4 whatever runRowCount holds.
                                    for (int i = 0; i < rowData[4].Length; i++)
                                    {
                                        listSlot[rowData[4][i]].runSlot.IsSpeedUp(true);
                                    }
                                }
                            }
                        }
                        // At frame 17, row 4 stops unless the main game is playing a forecast. In
                        // that case it keeps spinning until frame 61.
                        if (runRowCount.Count == 5 && animateCount == singleLineStopInitialTime + 4 * singleLineStopBufferTime)
                        {
                            if (Game39Main.GetInstance.currentGameType == Game39Main.GameType.MAIN || (Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME && Game39Main.GetInstance.currentFreeGameType == Game39Main.FreeGameType.MAIN))
                            {
                                Game39Main.GetInstance.WaterAniStop();
                                for (int i = 0; i < 3; i++)
                                {
                                    switch (currentRunSlotUnitType)
                                    {
                                        case RunSlotUnitType.Main:
                                            runSpecialSlot[i].Stop();
                                            break;
                                        case RunSlotUnitType.FreeGame:
                                            runSpecialSlotFG[i].Stop();
                                            break;
                                    }
                                }
                            }
                                                        
                            if (Game39Main.GetInstance.GetIsForecastAniPlay() == false || Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
                            {
                                for (int k = 0; k < columnNum[4]; k++)
                                {
                                    switch (currentRunSlotUnitType)
                                    {
                                        case RunSlotUnitType.Main:
                                            listSlot[rowData[4][k]].runSlot.Stop();
                                            break;
                                        case RunSlotUnitType.FreeGame:
                                            listSlot[rowData[4][k]].runSlotFG.Stop();
                                            break;
                                    }
                                }
                            }                                
                        }
                        currentRunRowCount++;
                    }
                }
                else if (animateCount == (runRowCount.Count) * singleLineStopBufferTime + singleLineStopInitialTime + 10)
                {//絕招動畫，如果不存在就結束。
                    // Ends the stop at frame 31 for five rows unless a main-game forecast is
                    // playing. With fewer rows, for example three in a respin, rows stop at 1, 5
                    // and 9 and this check fires at 23.
                    if ((Game39Main.GetInstance.GetIsForecastAniPlay() == false || Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME))
                    {
                        animateType = (int)RunSlotUnit.AnimateType.STOP_AFTER;
                    }
                }
                else if (animateCount == (runRowCount.Count) * singleLineStopBufferTime + singleLineStopInitialTime + 40)
                {
                    // At frame 61 (five rows), the row 4 held back by a main-game forecast is
                    // stopped.
                    if (Game39Main.GetInstance.currentGameType == Game39Main.GameType.MAIN)
                    {
                        if (Game39Main.GetInstance.GetIsForecastAniPlay())
                        {
                            for (int k = 0; k < columnNum[4]; k++)
                            {
                                switch (currentRunSlotUnitType)
                                {
                                    case RunSlotUnitType.Main:
                                        listSlot[rowData[4][k]].runSlot.Stop();
                                        break;
                                    case RunSlotUnitType.FreeGame:
                                        listSlot[rowData[4][k]].runSlotFG.Stop();
                                        break;
                                }
                            }
                        }                        
                    }
                }
                else if (animateCount == (runRowCount.Count) * singleLineStopBufferTime + singleLineStopInitialTime + 60)
                {
                    // At frame 81 (five rows), the forecast ends, speed-up is cleared on row 4's
                    // main strips, and STOP_AFTER follows. This is reached only when the frame-31
                    // check did not already leave the state.
                    Game39Main.GetInstance.ForecastAniEnd();
                    for (int i = 0; i < rowData[4].Length; i++)
                    {
                        listSlot[rowData[4][i]].runSlot.IsSpeedUp(false);
                    }
                    animateType = (int)RunSlotUnit.AnimateType.STOP_AFTER;
                } 
                animateCount++;
            }
            //按下停止，完成後
            else if (animateType == (int)RunSlotUnit.AnimateType.STOP_AFTER)
            {
                // Counts no frames; it waits for SetIconStopCount to reach the expected total.
                // That total is 20 in the main game and the free-game main round, and the
                // mission's reSpinIconNum in a respin. Then Game39Main.FinishedGame runs and the
                // state goes IDLE.
                if (Game39Main.GetInstance.currentGameType == Game39Main.GameType.MAIN)
                {
                    if (iconStopCount == 20)
                    {
                        Game39Main.GetInstance.FinishedGame();

                        animateType = (int)RunSlotUnit.AnimateType.IDLE;
                    }
                }
                else if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
                {
                    if(Game39Main.GetInstance.currentFreeGameType == Game39Main.FreeGameType.MAIN)
                    {
                        if (iconStopCount == 20)
                        {                            
                            Game39Main.GetInstance.FinishedGame();

                            animateType = (int)RunSlotUnit.AnimateType.IDLE;
                        }
                    }
                    else if(Game39Main.GetInstance.currentFreeGameType == Game39Main.FreeGameType.RESPIN)
                    {
                        if (iconStopCount == Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.reSpinIconNum)
                        {
                            Game39Main.GetInstance.FinishedGame();

                            animateType = (int)RunSlotUnit.AnimateType.IDLE;
                        }
                    }
                }
            }
            //等待停止
            else if (animateType == (int)RunSlotUnit.AnimateType.PREPARE_STOP)
            {
                // At frame 15 with isAutoStop set, turbo jumps to STOP (all rows at once) and
                // otherwise to SINGLE_LINE_STOP (row by row). Both paths disable the play button
                // and reset the row index for the stop pass.
                if (animateCount == waitStopTime)
                {
                    // Marking isPrepareEnd turns any later Stop call into a no-op.
                    if (isAutoStop && !isPrepareEnd)
                        isPrepareEnd = true;

                    if (isAutoStop)
                    {
                        if (Game39Main.GetInstance.GetIsTurbo())
                        {
                            Game39Main.GetInstance.gameControlMgr.setBtnPlayEnabled(false);
                            animateCount = 0;
                            currentRunRowCount = 0;
                            animateType = (int)RunSlotUnit.AnimateType.STOP;
                        }
                        else
                        {
                            Game39Main.GetInstance.gameControlMgr.setBtnPlayEnabled(false);
                            animateCount = 0;
                            currentRunRowCount = 0;
                            animateType = (int)RunSlotUnit.AnimateType.SINGLE_LINE_STOP;
                        }
                    }
                }
                animateCount++;
            }
            #endregion            
        }

        /// <summary>
        /// Main game only: loads this spin's targets and final icons. runSpecialSlot[1] receives
        /// two targets, position 9 then 14, matching its first and second icon. The rate-wild array
        /// is filled in order 8, 9, 10, 14, which differs from the target order.
        /// </summary>
        public void SetMainGameResult()
        {
            //Special Slot
            if (Game39Main.GetInstance.currentGameType == Game39Main.GameType.MAIN)
            {
                // aryiTarget lists are emptied only by Reset and NextIsFreeGameReset, so each
                // spin's targets are added after one of those runs.
                runSpecialSlot[0].aryiTarget.Add(Game39Main.GetInstance.currentResultsData.mainResult[8]);
                runSpecialSlot[1].aryiTarget.Add(Game39Main.GetInstance.currentResultsData.mainResult[9]);
                runSpecialSlot[1].aryiTarget.Add(Game39Main.GetInstance.currentResultsData.mainResult[14]);
                
                runSpecialSlot[2].aryiTarget.Add(Game39Main.GetInstance.currentResultsData.mainResult[10]);

                Game39Main.GetInstance.currentResultsData.mainSpecialSlotRateWild[0] = GetRateWild(Game39Main.GetInstance.currentResultsData.mainResult[8]);
                Game39Main.GetInstance.currentResultsData.mainSpecialSlotRateWild[1] = GetRateWild(Game39Main.GetInstance.currentResultsData.mainResult[9]);
                Game39Main.GetInstance.currentResultsData.mainSpecialSlotRateWild[2] = GetRateWild(Game39Main.GetInstance.currentResultsData.mainResult[10]);
                Game39Main.GetInstance.currentResultsData.mainSpecialSlotRateWild[3] = GetRateWild(Game39Main.GetInstance.currentResultsData.mainResult[14]);

                //一般Slot
                for (int i = 0; i < 20; ++i)
                {
                    //設置newResult
                    if (i != 8 && i != 9 && i != 10 && i != 14)
                        listSlot[i].runSlot.finalIcon = Game39Main.GetInstance.currentResultsData.mainResult[i];

                    // mainResultNew receives all 20 values, special positions included, while
                    // finalIcon is set only on normal cells.
                    Game39Main.GetInstance.currentResultsData.mainResultNew[i] = Game39Main.GetInstance.currentResultsData.mainResult[i];
                }
            }
        }
        /// <summary>
        /// Maps result 24 to 1, 25 to 2 and 26 to 3, and any other value to 0. For example, a
        /// position-9 result of 25 stores 2 in entry 1 of the rate arrays.
        /// </summary>
        public int GetRateWild(long resultNum)
        {
            int number = 0;
            if (resultNum == 24)
            {
                number = 1;
            }
            else if (resultNum == 25)
            {
                number = 2;
            }
            else if (resultNum == 26)
            {
                number = 3;
            }

            return number;
        }

        /// <summary>
        /// Starts looped sounds; the loop on channel 6 ends in SetIconStopCount once four special
        /// stops are in. In the free game it then loads the mission's special targets, rate-wild
        /// values and final icons, using the same position order as SetMainGameResult. Finally it
        /// lists the rows to spin and switches to START.
        /// </summary>
        public void startSpin()
        {
            Game39Main.GetInstance.WaterAniIsPlay(true);
            SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(18), 0);
            SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(60), 6);

            if (Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
            {
                runSpecialSlotFG[0].aryiTarget.Add(Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[8]);
                runSpecialSlotFG[1].aryiTarget.Add(Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[9]);
                runSpecialSlotFG[1].aryiTarget.Add(Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[14]);
                runSpecialSlotFG[2].aryiTarget.Add(Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[10]);

                Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.specialSlotRateWild[0] = GetRateWild(Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[8]);
                Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.specialSlotRateWild[1] = GetRateWild(Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[9]);
                Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.specialSlotRateWild[2] = GetRateWild(Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[10]);
                Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.specialSlotRateWild[3] = GetRateWild(Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[14]);

                for (int i = 0; i < 20; ++i)
                {
                    if (i != 8 && i != 9 && i != 10 && i != 14)
                        listSlot[i].runSlotFG.finalIcon = Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[i];
                }
            }

            SetBottomEffectDepth(false);
            // runRowCount is emptied only by BothReset, so one of the reset methods has to run
            // between spins or rows are listed twice.
            SetRespinRowCount();
            animateType = (int)RunSlotUnit.AnimateType.START;
        }

        /// <summary>
        /// Refills only unlocked cells, walking rows 0 to 4 and columns in order and taking values
        /// from the front of the mission's tempReSpinResult. Locked cells copy changeIcon into the
        /// mission's reSpinResult when it is above -1, and their free-game result otherwise.
        /// Example: if rows 1 and 3 each have one unlocked cell, the row-1 cell gets the first
        /// value and the row-3 cell the second.
        /// </summary>
        public void startReSpin()
        {
            SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(18), 0);
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < columnNum[i]; j++)
                {
                    if (rowResultFinish[i][j] == 0)
                    {
                        // tempReSpinResult needs at least one entry per unlocked cell, because
                        // index 0 is read and removed each time.
                        listSlot[rowData[i][j]].runSlotFG.finalIcon = Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.tempReSpinResult[0];
                        Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.reSpinResult[rowData[i][j]] = listSlot[rowData[i][j]].runSlotFG.finalIcon;
                        reSpinResult[listSlot[rowData[i][j]].row].Add(listSlot[rowData[i][j]].runSlotFG.finalIcon);
                        Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.tempReSpinResult.RemoveAt(0);
                    }
                    else
                    {
                        if (Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.changeIcon[rowData[i][j]] > -1)
                        {
                            Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.reSpinResult[rowData[i][j]] = Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.changeIcon[rowData[i][j]];
                        }
                        else
                        {
                            Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.reSpinResult[rowData[i][j]] = Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[rowData[i][j]];
                        }
                    }
                }
            }

            // Special positions keep their free-game main results in a respin.
            Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.reSpinResult[8] = Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[8];
            Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.reSpinResult[9] = Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[9];
            Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.reSpinResult[10] = Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[10];
            Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.reSpinResult[14] = Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[14];

            Game39Main.GetInstance.SetIsNextReSpin(false);
            SetRespinRowCount();

            animateType = (int)RunSlotUnit.AnimateType.START;
        }

        /// <summary>
        /// 設定製作滾輪
        /// </summary>
        public void SetRespinRowCount()
        {
            // Appends every row with at least one unlocked cell. With nothing locked, this gives
            // rows 0 to 4.
            for (int i = 0; i < 5; i++)
            {
                if (GetRowData(i) > 0)
                    runRowCount.Add(i);
            }
        }

        /// <summary>
        /// A stop request from outside Update. It always sets isAutoStop. If START's window is
        /// already past (count above rows × 3 + 1, e.g. 16 for five rows), it switches to
        /// PREPARE_STOP itself, restarting the count at 1 when it was even and at 0 when odd.
        /// Inside the window, Update makes the switch at exactly rows × 3 + 1.
        /// </summary>
        public void PrepareStop()
        {
            isAutoStop = true;
            if (animateType == (int)RunSlotUnit.AnimateType.START)
            {
                if (animateCount > (runRowCount.Count) * startBufferTime + 1)
                {
                    Game39Main.GetInstance.ChangeStopButton();
                    if (animateCount % 2 == 0)
                        animateCount = 1;
                    else
                        animateCount = 0;

                    animateType = (int)RunSlotUnit.AnimateType.PREPARE_STOP;
                }
            }
        }

        /// <summary>
        /// 直接停止
        /// </summary>
        public void Stop()
        {
            // Once the PREPARE_STOP wait has ended, further Stop calls are ignored.
            if (isPrepareEnd == true)
                return;

            // Shortens the PREPARE_STOP wait. Starting from 13, the check for 15 passes on the
            // third Update; starting from 14, it passes on the second. The current count's parity
            // picks which.
            if (animateCount % 2 == 0)
                animateCount = waitStopTime - 2;
            else
                animateCount = waitStopTime - 1;
        }

        /// <summary>
        /// 取得目前滾輪要滾動幾輪
        /// </summary>
        public int GetRowData(int row)
        {
            // Counts the unlocked cells of one row; for example, row 1 with columns 0 and 2 locked
            // gives 2. SetRespinRowCount treats 0 as a row that does not spin.
            int count = 0;

            for (int j = 0; j < columnNum[row]; j++)
            {
                if (rowResultFinish[row][j] == 0)
                    count++;
            }

            return count;
        }

        /// <summary>
        /// Returns the result of the cell at row/column, read from free-game or main results
        /// according to Game39Main's game type and translated through rowData.
        /// </summary>
        public long GetIconReslt(int row, int column)
        {
            if (Game39Main.GetInstance.currentGameType == Game39Main.GameType.FREE_GAME)
                return Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[rowData[row][column]];
            else
                return Game39Main.GetInstance.currentResultsData.mainResult[rowData[row][column]];
        }

        /// <summary>
        /// Reflects the last reset path: true after ReSpinReset, false after NextIsFreeGameReset.
        /// </summary>
        public bool GetIsCurrentReSpin()
        {
            return isCurrentReSpin;
        }

        /// <summary>
        /// column counts only the unlocked cells of that row, in startReSpin order, not the board
        /// column. For example, with row 1 column 0 locked, the column-1 cell's icon sits at 0.
        /// </summary>
        public long GetIconResltReSpin(int row, int column)
        {
            return reSpinResult[row][column];
        }

        /// <summary>
        /// 設置Icon已經停止滾動了幾個
        /// </summary>
        public void SetIconStopCount(bool isSpecialSlot = false)
        {
            // Counts one stop; calls flagged as special also count toward the four special stops
            // that trigger the blast and end the channel-6 loop. BothReset clears both counters
            // and the guard.
            if (isSpecialSlot)
                specialSlotStopCount++;
            if (specialSlotStopCount == 4 && !fxBlastAniFinished)
            {
                FxBlastAniIsPlay(true);
                fxBlastAniFinished = true;
                SoundManager.GetInstance.StopLoop(6);
            }            
            iconStopCount++;
        }

        /// <summary>
        /// 檢查Respin是哪個Icon需要再次進行隨機
        /// </summary>
        public void CheckReSpin()
        {
            // Prepares a respin. It clears the animation marks and locks every normal cell the
            // mission lists in isIconFinish. In each row, the top-most unlocked cell gets up state
            // RANDOM and the bottom-most gets down state RANDOM; the other unlocked cells get
            // RELATIONAL. Example: row 1 with column 1 locked gives column 0 up RANDOM/down
            // RELATIONAL, column 2 both RELATIONAL, and column 3 up RELATIONAL/down RANDOM.
            for (int i = 0; i < reSpinAniPlay.Length; i++)
            {
                reSpinAniPlay[i] = false;
            }
            for (int i = 0; i < 20; i++)
            {
                // This only adds locks, so cells locked in an earlier respin stay locked.
                if(Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.isIconFinish[i] && i != 8 && i != 9 && i != 10 && i != 14)
                {
                    SetIconFinish(listSlot[i].row, listSlot[i].column, true);
                }
            }
            //Up
            for (int i = 0; i < 5; i++)
            {

                bool isChangRunState = false;
                for (int j = 0; j < columnNum[i]; j++)
                {
                    if (rowResultFinish[i][j] == 0)
                    {
                        if (!isChangRunState)
                        {                                                        
                            listSlot[rowData[i][j]].runSlotFG.SetUpIconRunState(RunSlotUnit.ChangeUpSlot.RANDOM);
                            isChangRunState = true;
                        }
                        else
                        {
                            listSlot[rowData[i][j]].runSlotFG.SetUpIconRunState(RunSlotUnit.ChangeUpSlot.RELATIONAL);
                        }
                    }
                    else
                    {
                        // Locked cells are marked for the respin effect.
                        reSpinAniPlay[rowData[i][j]] = true;
                    }
                }
            }
            //DOWN
            for (int i = 0; i < 5; i++)
            {
                bool isChangRunState = false;
                for (int j = columnNum[i] - 1; j >= 0; j--)
                {
                    if (rowResultFinish[i][j] == 0)
                    {
                        if (!isChangRunState)
                        {
                            // The previous down state is read before it is overwritten, so
                            // beforeIsRandom records whether this cell already held the random
                            // role.
                            if(listSlot[rowData[i][j]].runSlotFG.GetChangeDownSlotState() == RunSlotUnit.ChangeDownSlot.RANDOM)
                            {
                                beforeIsRandom[i][j] = 1;
                            }
                            listSlot[rowData[i][j]].runSlotFG.SetDownIconRunState(RunSlotUnit.ChangeDownSlot.RANDOM);
                            isChangRunState = true;
                        }
                        else
                        {
                            listSlot[rowData[i][j]].runSlotFG.SetDownIconRunState(RunSlotUnit.ChangeDownSlot.RELATIONAL);
                        }
                    }
                }
            }

            // Rebuilds first frames with the new run states and reapplies strip types.
            SetFrame0(true);
        }

        /// <summary>
        /// Plays the respin effect on the cells CheckReSpin marked as locked.
        /// </summary>
        public void ReSpinEffectPlay()
        {
            for (int i = 0; i < reSpinAniPlay.Length; i++)
            {
                if (reSpinAniPlay[i])
                    listSlot[i].ReSpinEffectPlay(true);
            }
        }

        /// <summary>
        /// Locking also sets both run states to FINISH. Unlocking only clears the flag and leaves
        /// the states for CheckReSpin to reassign.
        /// </summary>
        public void SetIconFinish(int row, int column, bool isFinish)
        {
            rowResultFinish[row][column] = isFinish ? 1 : 0;

            if (isFinish)
            {
                listSlot[rowData[row][column]].runSlotFG.SetUpIconRunState(RunSlotUnit.ChangeUpSlot.FINISH);
                listSlot[rowData[row][column]].runSlotFG.SetDownIconRunState(RunSlotUnit.ChangeDownSlot.FINISH);
            }
                
        }

        /// <summary>
        /// Copies the first-frame icon of the main strip into the third frame of the free-game
        /// strip, for cells 12 and 16 to 19.
        /// </summary>
        public void SetSpecialSlotInit()
        {
            listSlot[12].runSlotFG.SetFrame2Icon(listSlot[12].runSlot.GetFrame0Icon());
            listSlot[16].runSlotFG.SetFrame2Icon(listSlot[16].runSlot.GetFrame0Icon());
            listSlot[17].runSlotFG.SetFrame2Icon(listSlot[17].runSlot.GetFrame0Icon());
            listSlot[18].runSlotFG.SetFrame2Icon(listSlot[18].runSlot.GetFrame0Icon());
            listSlot[19].runSlotFG.SetFrame2Icon(listSlot[19].runSlot.GetFrame0Icon());
        }

        /// <summary>
        /// Copies each main special strip's icon list values to its free-game counterpart.
        /// </summary>
        public void SetFreeGameInit()
        {
            for(int i = 0; i < runSpecialSlotFG.Length; i++)
            {
                runSpecialSlotFG[i].SetIconListValue(runSpecialSlot[i].GetSlotIconListValue());
            }            
        }

        /// <summary>
        /// Main game only: toggles the bonus animation on normal cells whose main result is 10,
        /// adding to bonusIconAniNum only when starting.
        /// </summary>
        public void BonusIconAniIsPlay(bool isPlay)
        {
            if(Game39Main.GetInstance.currentGameType == Game39Main.GameType.MAIN)
            {
                for (int i = 0; i < 20; i++)
                {
                    if (i != 8  && i != 9 && i != 10 && i != 14 && Game39Main.GetInstance.currentResultsData.mainResult[i] == 10)
                    {
                        if (isPlay)
                            bonusIconAniNum++;
                        listSlot[i].BonusIconAniIsPlay(isPlay);
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes the count kept by BonusIconAniIsPlay.
        /// </summary>
        public void BonusIconReset()
        {
            bonusIconAniNum = 0;
        }

        #region creature
        /// <summary>
        /// 此列所有Icon設為高斯圖
        /// </summary>
        public void SetGeniusMode(int row)
        {
            
            // For every cell in the row, shows 92 in the second frame of the current strip and has
            // Game39Main record 9 as that cell's new final icon. rowData[row] is used as is, with
            // no special-position check.
            for (int i = 0; i < rowData[row].Length; i++)
            {   
                switch(currentRunSlotUnitType)
                {
                    case RunSlotUnitType.Main:
                        listSlot[rowData[row][i]].runSlot.SetFrame1Icon(92);
                        Game39Main.GetInstance.SetNewFinalIconMG(rowData[row][i],9);
                        break;
                    case RunSlotUnitType.FreeGame:
                        listSlot[rowData[row][i]].runSlotFG.SetFrame1Icon(92);
                        Game39Main.GetInstance.SetNewFinalIconFG(rowData[row][i], 9);
                        break;
                }                
            }
        }

        /// <summary>
        /// 將特定Icon設定為樹屋
        /// </summary>
        public void SetTreeHouseMode(int index)
        {
            // Same as SetGeniusMode for a single cell, with frame icon 91. Special positions are
            // skipped without effect.
            if(index != 8 && index != 9 && index != 10 && index != 14)
            {
                switch (currentRunSlotUnitType)
                {
                    case RunSlotUnitType.Main:
                        listSlot[index].runSlot.SetFrame1Icon(91);
                        Game39Main.GetInstance.SetNewFinalIconMG(index, 9);
                        break;
                    case RunSlotUnitType.FreeGame:
                        listSlot[index].runSlotFG.SetFrame1Icon(91);
                        Game39Main.GetInstance.SetNewFinalIconFG(index, 9);
                        break;
                }
                
            }
            
        }

        /// <summary>
        /// 將特定Icon設定為圖騰或者信
        /// </summary>
        public void SetIndianaMode(int index,int targetIconIndex)
        {
            // Like SetTreeHouseMode, except both the shown frame icon and the recorded final icon
            // are targetIconIndex.
            if (index != 8 && index != 9 && index != 10 && index != 14)
            {
                switch (currentRunSlotUnitType)
                {
                    case RunSlotUnitType.Main:
                        listSlot[index].runSlot.SetFrame1Icon(targetIconIndex);
                        Game39Main.GetInstance.SetNewFinalIconMG(index, targetIconIndex);
                        break;
                    case RunSlotUnitType.FreeGame:
                        listSlot[index].runSlotFG.SetFrame1Icon(targetIconIndex);
                        Game39Main.GetInstance.SetNewFinalIconFG(index, targetIconIndex);
                        break;
                }
                
            }
            
        }
        #endregion creature

        #region sculptor
        /// <summary>
        /// 雕刻家全部出現，雕刻家出現樹會送出震波
        /// </summary>
        public void FxBlastTreeAniIsPlay(bool isPlay)
        {
            // Shows or hides the shared fxBlastTree object.
            fxBlastTree.gameObject.SetActive(isPlay);
        }

        /// <summary>
        /// For each special slot, reads its position's result from Game39Main. Result 28 gets no
        /// effect, 21 toggles the shared fxBlastTree, and any other value toggles that slot's own
        /// blast. Sound 61 plays at most once per call, only when some result is not 28. Because
        /// specialSlotEffectIndex is indexed by listSpecialSlot's index, listSpecialSlot can hold
        /// at most four entries.
        /// </summary>
        public void FxBlastAniIsPlay(bool isPlay)
        {
            isSound = false;
            for (int i = 0; i < listSpecialSlot.Count; i++)
            {   
                if (Game39Main.GetInstance.GetIconResult(specialSlotEffectIndex[i]) != 28 && Game39Main.GetInstance.GetIconResult(specialSlotEffectIndex[i]) != 21)
                {
                    if(!isSound)
                    {

                        isSound = true;
                        SoundManager.GetInstance.PlayOnce(61);
                    }
                    

                    listSpecialSlot[i].FxBlastAniIsPlay(isPlay);
                }
                    

                if (Game39Main.GetInstance.GetIconResult(specialSlotEffectIndex[i]) == 21)
                {
                    FxBlastTreeAniIsPlay(isPlay);

                    if (!isSound)
                    {
                        isSound = true;
                        SoundManager.GetInstance.PlayOnce(61);
                    }
                }
            }
        }

        #endregion
        #region SkullLand     
        /// <summary>
        /// 怪物購買介面時，怪物相關過場動畫開始隱藏個數圖案。
        /// </summary>
        public void BoneEyeIsPlay(bool isPlay)
        {
            // For each special position whose result is 27, shows or hides the bone-eye icon on
            // the matching strip of the current type. Strip 1 also receives the position, 9 or 14,
            // to pick its icon.
            for (int i = 0; i < specialSlotEffectIndex.Length; i++)
            {
                if (Game39Main.GetInstance.GetIconResult(specialSlotEffectIndex[i]) == 27)
                {
                    switch (currentRunSlotUnitType)
                    {
                        case RunSlotUnitType.Main:
                            if (specialSlotEffectIndex[i] == 8)
                            {
                                runSpecialSlot[0].BoneEyeIconIsShow(isPlay);
                            }
                            else if (specialSlotEffectIndex[i] == 9 || specialSlotEffectIndex[i] == 14)
                            {
                                runSpecialSlot[1].BoneEyeIconIsShow(isPlay, specialSlotEffectIndex[i]);
                            }
                            else if (specialSlotEffectIndex[i] == 10)
                            {
                                runSpecialSlot[2].BoneEyeIconIsShow(isPlay);
                            }
                            break;
                        case RunSlotUnitType.FreeGame:
                            if (specialSlotEffectIndex[i] == 8)
                            {
                                runSpecialSlotFG[0].BoneEyeIconIsShow(isPlay);
                            }
                            else if (specialSlotEffectIndex[i] == 9 || specialSlotEffectIndex[i] == 14)
                            {
                                runSpecialSlotFG[1].BoneEyeIconIsShow(isPlay, specialSlotEffectIndex[i]);
                            }
                            else if (specialSlotEffectIndex[i] == 10)
                            {
                                runSpecialSlotFG[2].BoneEyeIconIsShow(isPlay);
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// 怪物購買介面時，怪物相關圖案隱藏。
        /// </summary>
        public void BoneEyeIconClose()
        {
            // Closes bone-eye icons only on the strips of the current type.
            switch(currentRunSlotUnitType)
            {
                case RunSlotUnitType.Main:
                    for (int i = 0; i < runSpecialSlot.Length; i++)
                    {
                        runSpecialSlot[i].BoneEyeIconClose();
                    }
                    break;
                case RunSlotUnitType.FreeGame:
                    for (int i = 0; i < runSpecialSlotFG.Length; i++)
                    {
                        runSpecialSlotFG[i].BoneEyeIconClose();
                    }
                    break;
            }
        }
        /// <summary>
        /// 特定Icon進行隱藏動畫
        /// </summary>
        public void SpecialIconAlphaFadeOut()
        {
            // Fades out only the current type's alpha group; BonePageReaet sets it back to 1.
            switch(currentRunSlotUnitType)
            {
                case RunSlotUnitType.Main:
                    specialIconAlphaMgrMG.FadeOutPlay(null);
                    break;
                case RunSlotUnitType.FreeGame:
                    specialIconAlphaMgrFG.FadeOutPlay(null);
                    break;
            }
        }
        /// <summary>
        /// 怪物方塊圖淡入
        /// </summary>
        public void BoneFadeInPlay()
        {
            // Zeroes the completion pair, then starts the fade-in on all 16 normal cells.
            BoneFadeInFinishedTotel = 0;
            isBoneFadeInFinished = false;
            for (int i = 0; i < 20; i++)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    listSlot[i].BoneFadeInPlay();
                }
                    
            }
        }

        /// <summary>
        /// The threshold 16 matches the cells started by BoneFadeInPlay; reports past it leave the
        /// flag true.
        /// </summary>
        public void BoneFinishedFadeIn()
        {
            BoneFadeInFinishedTotel++;
            if (BoneFadeInFinishedTotel == 16)
            {
                isBoneFadeInFinished = true;
            }
        }

        /// <summary>
        /// True once BoneFinishedFadeIn has been called 16 times since the last reset.
        /// </summary>
        public bool CheckBoneFadeInFinished()
        {
            return isBoneFadeInFinished;
        }

        /// <summary>
        /// 怪物方塊圖持續閃爍效果
        /// </summary>
        public void BoneEffectIsActive(bool isActive)
        {
            // Toggles the effect on every normal cell.
            for (int i = 0; i < 20; i++)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    listSlot[i].BoneEffectIsActive(isActive);
                }
                    
            }   
        }

        /// <summary>
        /// The position goes straight to listSlot, with no special-position check.
        /// </summary>
        public void IconSkullilandEffectIsPlay(int index, bool isActive)
        {
            listSlot[index].IconSkullilandEffectIsPlay(isActive);
        }

        /// <summary>
        /// 怪物方塊圖淡出效果
        /// </summary>
        public void BoneFadeOutPlay(long[] allBoneRate, int[] playerSelectIndex)
        {
            // The pair is reset before AssignOdds starts the fades, so the count covers only this
            // run.
            BoneFadeOutFinishedTotel = 0;
            isBoneFadeOutFinished = false;
            AssignOdds(allBoneRate, playerSelectIndex);
        }

        /// <summary>
        /// Every normal cell except the three in selectSlotIndex gets its rate from allBoneRate and
        /// starts fading out. allBoneRate is indexed by position, so it needs entries up to 19, and
        /// selectSlotIndex needs three entries. With three distinct normal cells selected, 13 cells
        /// fade.
        /// </summary>
        public void AssignOdds(long[] allBoneRate, int[] selectSlotIndex)
        {
            for (int i = 0; i < 20; i++)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14 && i != selectSlotIndex[0] && i != selectSlotIndex[1] && i != selectSlotIndex[2])
                {
                    listSlot[i].SetBoneIconRate(allBoneRate[i], true);
                    listSlot[i].BoneFadeOutPlay();
                }                
            }
        }

        /// <summary>
        /// 13 is the 16 normal cells minus the three selected ones that AssignOdds skips.
        /// </summary>
        public void BoneFinishedFadeOut()
        {
            BoneFadeOutFinishedTotel++;
            if (BoneFadeOutFinishedTotel == 13)
            {
                isBoneFadeOutFinished = true;
            }
        }

        public bool CheckBoneFadeOutFinished()
        {
            return isBoneFadeOutFinished;
        }

        /// <summary>
        /// 方塊根節點進行淡入淡出
        /// </summary>
        public void IconRootFadeOutPlay()
        {
            // Starts the root fade-out on the 16 normal cells and on every special strip of both
            // types. IconRootFinishedFadeOut sets its flag on the 20th report.
            isIconRootFinishedFadeOut = false;
            iconRootFinishedFadeOutTotel = 0;
            for (int i = 0; i < 20; i++)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    listSlot[i].IconRootFadeOutPlay();
                }
                    
            }
            for(int i = 0; i < runSpecialSlot.Length; i++)
            {
                runSpecialSlot[i].IconRootFadeOutPlay();
            }
            for (int i = 0; i < runSpecialSlotFG.Length; i++)
            {
                runSpecialSlotFG[i].IconRootFadeOutPlay();
            }
        }

        /// <summary>
        /// The flag turns true at exactly 20 reports.
        /// </summary>
        public void IconRootFinishedFadeOut()
        {
            iconRootFinishedFadeOutTotel++;
            if (iconRootFinishedFadeOutTotel == 20)
            {
                isIconRootFinishedFadeOut = true;
            }
        }

        public bool CheckIconRootFadeOutFinished()
        {
            return isIconRootFinishedFadeOut;
        }

        /// <summary>
        /// Same fan-out as IconRootFadeOutPlay; here the flag turns true after 16 reports.
        /// </summary>
        public void IconRootFadeInPlay()
        {
            isIconRootFinishedFadeIn = false;
            iconRootFinishedFadeInTotel = 0;
            for (int i = 0; i < 20; i++)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    listSlot[i].IconRootFadeInPlay();
                }
                    
            }
            for (int i = 0; i < runSpecialSlot.Length; i++)
            {
                runSpecialSlot[i].IconRootFadeInPlay();
            }
            for (int i = 0; i < runSpecialSlotFG.Length; i++)
            {
                runSpecialSlotFG[i].IconRootFadeInPlay();
            }
        }

        /// <summary>
        /// The threshold here is 16, not the 20 used for fade-out.
        /// </summary>
        public void IconRootFinishedFadeIn()
        {
            iconRootFinishedFadeInTotel++;
            if (iconRootFinishedFadeInTotel == 16)
            {
                isIconRootFinishedFadeIn = true;
            }
        }

        public bool CheckIconRootFadeInFinished()
        {
            return isIconRootFinishedFadeIn;
        }

        /// <summary>
        /// 方塊特效淡出效果
        /// </summary>
        public void BoneEffectFadeOutPlay()
        {
            // Starts the effect fade-out on all normal cells; BoneEffectFadeOutFinished sets the
            // flag after 16 reports.
            isBoneEffectFadeOutFinished = false;
            boneEffectFadeOutFinishedTotel = 0;
            for (int i = 0; i < 20; i++)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    listSlot[i].BoneEffectFadeOutPlay();
                }
                    
            }
        }

        /// <summary>
        /// Counts one report toward 16.
        /// </summary>
        public void BoneEffectFadeOutFinished()
        {
            boneEffectFadeOutFinishedTotel++;
            if (boneEffectFadeOutFinishedTotel == 16)
            {
                isBoneEffectFadeOutFinished = true;
            }
               
        }

        public bool CheckBoneEffectFadeOutFinished()
        {
            return isBoneEffectFadeOutFinished;
        }
        /// <summary>
        /// 取得被選擇的Icon游戲物件
        /// </summary>
        public GameObject GetSelectSlotUnit(int slotIndex)
        {
            // The position goes straight to listSlot.
            return listSlot[slotIndex].GetSelectSlotUnit();
        }
        /// <summary>
        /// 方塊圖案持續顯示倍率
        /// </summary>
        public void BoneRateFadeOutPlay()
        {
            // Starts the rate fade-out on all normal cells, with a flag after 16 reports. This
            // counter is reset only here, not in BonePageReaet.
            isBoneRateFadeOutFinished = false;
            boneRateFadeOutFinishedTotel = 0;
            for (int i = 0; i < 20; i++)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    listSlot[i].BoneRateFadeOutPlay();
                }
                    
            }
        }

        /// <summary>
        /// Counts one report toward 16.
        /// </summary>
        public void BoneRateFadeOutFinished()
        {
            boneRateFadeOutFinishedTotel++;
            if (boneRateFadeOutFinishedTotel == 16)
            {
                isBoneRateFadeOutFinished = true;
            }
        }

        public bool CheckBoneRateFadeOutFinished()
        {
            return isBoneRateFadeOutFinished;
        }

        /// <summary>
        /// Turns on the cell's skull-land effect, then sets its rate, passing false where
        /// AssignOdds passes true.
        /// </summary>
        public void SetBoneIconRate(int iconIndex, long rate)
        {
            IconSkullilandEffectIsPlay(iconIndex, true);
            listSlot[iconIndex].SetBoneIconRate(rate, false);
        }

        /// <summary>
        /// Shows the bone frame on the cell's current strip and sets that strip's bone alpha to 0.
        /// </summary>
        public void ShowBoneFrame(int iconIndex)
        {
            switch (currentRunSlotUnitType)
            {
                case RunSlotUnitType.Main:
                    listSlot[iconIndex].runSlot.ShowBoneFrame(true);
                    listSlot[iconIndex].runSlot.BoneSetAlpha0();
                    break;
                case RunSlotUnitType.FreeGame:
                    listSlot[iconIndex].runSlotFG.ShowBoneFrame(true);
                    listSlot[iconIndex].runSlotFG.BoneSetAlpha0();
                    break;
            }
            
        }

        /// <summary>
        /// Toggles only the cell's skull-land effect.
        /// </summary>
        public void BoneSkullilandClose(int iconIndex, bool isPlay)
        {
            IconSkullilandEffectIsPlay(iconIndex, isPlay); 
        }

        /// <summary>
        /// Turns the line effect off on every normal cell.
        /// </summary>
        public void BoneFrameEffectClose()
        {            
            for (int i = 0; i < 20; i++)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    listSlot[i].SetLineEffectPlay(false);
                }
                    
            }
        }

        /// <summary>
        /// Clears five completion pairs and restores the current type's special-icon alpha to 1,
        /// then resets each normal cell's bone state. The rate fade-out pair is left for
        /// BoneRateFadeOutPlay.
        /// </summary>
        public void BonePageReaet()
        {
            BoneFadeInFinishedTotel = 0;
            isBoneFadeInFinished = false;

            BoneFadeOutFinishedTotel = 0;
            isBoneFadeOutFinished = false;

            iconRootFinishedFadeOutTotel = 0;
            isIconRootFinishedFadeOut = false;

            iconRootFinishedFadeInTotel = 0;
            isIconRootFinishedFadeIn = false;

            boneEffectFadeOutFinishedTotel = 0;
            isBoneEffectFadeOutFinished = false;

            switch (currentRunSlotUnitType)
            {
                case RunSlotUnitType.Main:
                    specialIconAlphaMgrMG.SetAlpha(1);
                    break;
                case RunSlotUnitType.FreeGame:
                    specialIconAlphaMgrFG.SetAlpha(1);
                    break;
            }
            
            for (int i = 0; i < 20; i++)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    listSlot[i].BonePageReaet();
                }
                    
            }
        }
        #endregion skullLand

        #region geniusFamily
        /// <summary>
        /// 天才家族爸爸時，高斯圖要有動畫效果
        /// </summary>
        public void GeniusIconIsPlay(bool isPlay)
        {
            // For each special position whose result is 22, toggles that slot's animation and sets
            // the strip icon underneath to alpha 0 while playing or 1 otherwise. On strip 1 only a
            // single icon is hidden, through SetSingleIconAlpha0. geniusIconIndex keeps the last
            // match.
            iconAlphaValue = isPlay ? 0 : 1;
            for (int i = 0; i < specialSlotEffectIndex.Length; i++)
            {
                if (Game39Main.GetInstance.GetIconResult(specialSlotEffectIndex[i]) == 22)
                {
                    geniusIconIndex = i;
                    listSpecialSlot[i].GeniusAniCtrIslPlay(isPlay);
                    switch (currentRunSlotUnitType)
                    {
                        case RunSlotUnitType.Main:
                            if (specialSlotEffectIndex[i] == 9 || specialSlotEffectIndex[i] == 14)
                            {
                                runSpecialSlot[1].SetSingleIconAlpha0(isPlay);
                            }
                            else if (specialSlotEffectIndex[i] == 8)
                            {
                                runSpecialSlot[0].SetIconAlpha(iconAlphaValue);
                            }
                            else if (specialSlotEffectIndex[i] == 10)
                            {
                                runSpecialSlot[2].SetIconAlpha(iconAlphaValue);
                            }
                            break;
                        case RunSlotUnitType.FreeGame:
                            if (specialSlotEffectIndex[i] == 9 || specialSlotEffectIndex[i] == 14)
                            {
                                runSpecialSlotFG[1].SetSingleIconAlpha0(isPlay);
                            }
                            else if (specialSlotEffectIndex[i] == 8)
                            {
                                runSpecialSlotFG[0].SetIconAlpha(iconAlphaValue);
                            }
                            else if (specialSlotEffectIndex[i] == 10)
                            {
                                runSpecialSlotFG[2].SetIconAlpha(iconAlphaValue);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Queries the slot stored by the last GeniusIconIsPlay match, which is index 0 if none has
        /// matched yet.
        /// </summary>
        public bool GeniusIconIsStop()
        {
            return listSpecialSlot[geniusIconIndex].GeniusIconIsStop();
        }
        #endregion geniusFamily

        #region treeFamily
        /// <summary>
        /// 天才家族媽媽時，樹要有動畫效果。
        /// </summary>
        public void TreeIconIsPlay(bool isPlay)
        {
            // Acts only when position 9 (entry 1 of specialSlotEffectIndex) has result 21. Playing
            // shows the current type's tree-house widget, restarts its animation, runs the firefly
            // once, and hides strip 1's icons. Stopping hides the widget, disables the firefly and
            // shows the icons again.
            if(Game39Main.GetInstance.GetIconResult(specialSlotEffectIndex[1]) == 21)
            {
                iconAlphaValue = isPlay ? 0 : 1;
                switch (currentRunSlotUnitType)
                {
                    case RunSlotUnitType.Main:
                        if (isPlay)
                        {
                            treeHouseMGWidget.alpha = 1;
                            treeHouseAniMG.Play();
                            fireflyMG.Reset();
                            fireflyMG.bPlayOnce = true;
                            fireflyMG.enabled = true;
                        }
                        else
                        {
                            treeHouseMGWidget.alpha = 0;
                            fireflyMG.enabled = false;
                        }
                        runSpecialSlot[1].SetIconAlpha(iconAlphaValue);
                        break;
                    case RunSlotUnitType.FreeGame:
                        if (isPlay)
                        {
                            treeHouseFGWidget.alpha = 1;
                            bool isPlayBool = treeHouseAniFG.Play();
                            fireflyFG.Reset();
                            fireflyFG.bPlayOnce = true;
                            fireflyFG.enabled = true;
                        }
                        else
                        {
                            treeHouseFGWidget.alpha = 0;
                            fireflyFG.enabled = false;
                        }
                        runSpecialSlotFG[1].SetIconAlpha(iconAlphaValue);
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the alpha of strip 1 only, on the current type.
        /// </summary>
        public void SetIconAlpha(int alphaValue)
        {
            switch(currentRunSlotUnitType)
            {
                case RunSlotUnitType.Main:
                    runSpecialSlot[1].SetIconAlpha(alphaValue);
                    break;
                case RunSlotUnitType.FreeGame:
                    runSpecialSlotFG[1].SetIconAlpha(alphaValue);
                    break;
            }
            
        }

        /// <summary>
        /// Reports whether the current type's tree-house animation is playing. The final return is
        /// reached only when the type matches neither case.
        /// </summary>
        public bool GetTreeIconIsPlay()
        {
            switch(currentRunSlotUnitType)
            {
                case RunSlotUnitType.Main:
                    return treeHouseAniMG.isPlaying;
                case RunSlotUnitType.FreeGame:
                    return treeHouseAniFG.isPlaying;
            }
            return false;
        }

        /// <summary>
        /// The position goes straight to listSlot.
        /// </summary>
        public void LeafEffectIsPlay(int index, bool isPlay)
        {
            listSlot[index].LeafEffectIsPlay(isPlay);
            
        }

        /// <summary>
        /// Switches the leaf effect off on every normal cell.
        /// </summary>
        public void LeafEffectClose()
        {
            for (int i = 0; i < 20; i++)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    LeafEffectIsPlay(i, false);
                }
                    
            }
        }

        #endregion treeFamily

        #region indiana
        /// <summary>
        /// 印第安家族時，圖騰要有動畫效果(完成)。
        /// </summary>
        public void TotemIconIsPlay(bool isPlay)
        {
            // For each special position whose result is 23, toggles that slot's totem animation;
            // totemIconIndex keeps the last match.
            for (int i = 0; i < specialSlotEffectIndex.Length; i++)
            {
                if (Game39Main.GetInstance.GetIconResult(specialSlotEffectIndex[i]) == 23)
                {
                    totemIconIndex = i;
                    listSpecialSlot[i].TotemIconIsPlay(isPlay);
                }
            }
        }

        /// <summary>
        /// Queries the slot from the last TotemIconIsPlay match, or index 0.
        /// </summary>
        public bool TotemIconIsStop()
        {
            return listSpecialSlot[totemIconIndex].TotemIconIsStop();
        }

        /// <summary>
        /// Special positions are skipped.
        /// </summary>
        public void IconCloudIsPaly(bool isPlay, int index)
        {
            if (index != 8 && index != 9 && index != 10 && index != 14)
                listSlot[index].IconCloudIsPaly(isPlay);
        }

        /// <summary>
        /// Special positions are skipped.
        /// </summary>
        public void IconCloudOutIsPaly(bool isPlay, int index)
        {
            if (index != 8 && index != 9 && index != 10 && index != 14)
            {
                listSlot[index].IconCloudOutIsPaly(isPlay);
            }            
        }

        /// <summary>
        /// Resets the slot recorded by TotemIconIsPlay, then returns the stored index to 0.
        /// </summary>
        public void IndianaPageReset()
        {
            listSpecialSlot[totemIconIndex].IndianaPageReset();
            totemIconIndex = 0;
        }

        #endregion indiana










        /// <summary>
        /// 設置Bottom Effect顯示順序
        /// </summary>
        public void SetBottomEffectDepth(bool isHehind)
        {
            // Forwards the flag to Game39Main.
            Game39Main.GetInstance.SetBottomEffectDepth(isHehind);
        }

        /// <summary>
        /// 設置些數條線是否顯示wild
        /// </summary>
        public void SetRateWildEffectPlay(List<int> index)
        {
            // Only special positions in the list have an effect: 8 and 10 show on strips 0 and 2,
            // and 9 and 14 on strip 1 with the position passed. Normal positions are skipped.
            // LineEffectClose clears what this turns on.
            for(int i = 0; i < index.Count; i++)
            {
                if (index[i] == 8 || index[i] == 9 || index[i] == 10 || index[i] == 14)
                {
                    switch (currentRunSlotUnitType)
                    {
                        case RunSlotUnitType.Main:
                            if (index[i] == 8)
                            {
                                runSpecialSlot[0].RateWildIsShow(true);
                            }
                            else if (index[i] == 9)
                            {
                                runSpecialSlot[1].RateWildIsShow(true, index[i]);
                            }
                            else if (index[i] == 14)
                            {
                                runSpecialSlot[1].RateWildIsShow(true, index[i]);
                            }
                            else if (index[i] == 10)
                            {
                                runSpecialSlot[2].RateWildIsShow(true);
                            }
                            break;
                        case RunSlotUnitType.FreeGame:
                            if (index[i] == 8)
                            {
                                runSpecialSlotFG[0].RateWildIsShow(true);
                            }
                            else if (index[i] == 9)
                            {
                                runSpecialSlotFG[1].RateWildIsShow(true, index[i]);
                            }
                            else if (index[i] == 14)
                            {
                                runSpecialSlotFG[1].RateWildIsShow(true, index[i]);
                            }
                            else if (index[i] == 10)
                            {
                                runSpecialSlotFG[2].RateWildIsShow(true);
                            }
                            break;
                    }
                }
            }           
        }

        /// <summary>
        /// 設置些數條線是否顯示特效
        /// </summary>
        public void SetLineEffectPlay(List<int> index)
        {
            // Highlights every listed position. Special positions go through listSpecialSlot (8,
            // 9, 10, 14 map to 0, 1, 2, 3 in both game types) and normal ones through listSlot.
            // Example: a list {3, 9, 14} lights listSlot[3], listSpecialSlot[1] and
            // listSpecialSlot[3].
            for (int i = 0; i < index.Count; i++)
            {
                if (index[i] == 8 || index[i] == 9 || index[i] == 10 || index[i] == 14)
                {
                    switch (currentRunSlotUnitType)
                    {
                        case RunSlotUnitType.Main:
                            if (index[i] == 8)
                            {
                                listSpecialSlot[0].LineEffectPlay(true);
                            }
                            else if (index[i] == 9)
                            {
                                listSpecialSlot[1].LineEffectPlay(true);
                            }
                            else if (index[i] == 14)
                            {
                                listSpecialSlot[3].LineEffectPlay(true);
                            }
                            else if (index[i] == 10)
                            {
                                listSpecialSlot[2].LineEffectPlay(true);
                            }
                            break;
                        case RunSlotUnitType.FreeGame:
                            if (index[i] == 8)
                            {
                                listSpecialSlot[0].LineEffectPlay(true);
                            }
                            else if (index[i] == 9)
                            {
                                listSpecialSlot[1].LineEffectPlay(true);
                            }
                            else if (index[i] == 14)
                            {
                                listSpecialSlot[3].LineEffectPlay(true);
                            }
                            else if (index[i] == 10)
                            {
                                listSpecialSlot[2].LineEffectPlay(true);
                            }
                            break;
                    }                    
                }
                else
                {
                    listSlot[index[i]].SetLineEffectPlay(true);
                }                    
            }            
        }
        /// <summary>
        /// 設置些數條線是否phoenix特效
        /// </summary>
        public void LineEffectPlay(List<int> index)
        {
            // Plays this line effect on the listed normal cells only; special positions are passed
            // over.
            for (int i = 0; i < index.Count; i++)
            {
                if (index[i] == 8 || index[i] == 9 || index[i] == 10 || index[i] == 14)
                {
                    continue;
                }
                else
                {
                    listSlot[index[i]].LineEffectPlay();
                }
            }
        }
        /// <summary>
        /// 關掉所有些數條線
        /// </summary>
        public void LineEffectClose()
        {
            // Undoes SetLineEffectPlay and SetRateWildEffectPlay. It turns line effects off on
            // normal cells and all special slots, and rate-wild off on the current type's strips.
            for (int i = 0; i < 20; i++)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    listSlot[i].SetLineEffectPlay(false);
                }
            }
            switch (currentRunSlotUnitType)
            {
                case RunSlotUnitType.Main:
                    for (int i = 0; i < runSpecialSlot.Length; i++)
                    {
                        runSpecialSlot[i].RateWildClose();
                    }
                    break;
                case RunSlotUnitType.FreeGame:
                    for (int i = 0; i < runSpecialSlot.Length; i++)
                    {
                        runSpecialSlotFG[i].RateWildClose();
                    }
                    break;
            }
            
            for (int i = 0; i < listSpecialSlot.Count; i++)
            {
                listSpecialSlot[i].LineEffectPlay(false);
            }
        }
        /// <summary>
        /// 設定Icon灰色遮罩
        /// </summary>
        public void GrayMaskShow(bool isPlay)
        {   
            // Applies the mask to all 20 positions. Special slots also receive their position's
            // result: from main results in the main type, and from the free-game mission
            // otherwise.
            for (int i = 0; i < 20; i++)
            {
                if (i == 8 || i == 9 || i == 10 || i == 14)
                {
                    switch (currentRunSlotUnitType)
                    {
                        case RunSlotUnitType.Main:
                            if (i == 8)
                            {
                                listSpecialSlot[0].GrayMaskShow(isPlay, Game39Main.GetInstance.currentResultsData.mainResult[i]);
                            }
                            else if (i == 9)
                            {
                                listSpecialSlot[1].GrayMaskShow(isPlay, Game39Main.GetInstance.currentResultsData.mainResult[i]);
                            }
                            else if (i == 14)
                            {
                                listSpecialSlot[3].GrayMaskShow(isPlay, Game39Main.GetInstance.currentResultsData.mainResult[i]);
                            }
                            else if (i == 10)
                            {
                                listSpecialSlot[2].GrayMaskShow(isPlay, Game39Main.GetInstance.currentResultsData.mainResult[i]);
                            }
                            break;
                        case RunSlotUnitType.FreeGame:
                            if (i == 8)
                            {
                                listSpecialSlot[0].GrayMaskShow(isPlay, Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[i]);
                            }
                            else if (i == 9)
                            {
                                listSpecialSlot[1].GrayMaskShow(isPlay, Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[i]);
                            }
                            else if (i == 14)
                            {
                                listSpecialSlot[3].GrayMaskShow(isPlay, Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[i]);
                            }
                            else if (i == 10)
                            {
                                listSpecialSlot[2].GrayMaskShow(isPlay, Game39Main.GetInstance.currentFreeGameData.currentFreeGameMission.freeGameMainResult[i]);
                            }
                            break;
                    }
                }
                else
                    listSlot[i].GrayMaskShow(isPlay);
            }
        }

        /// <summary>
        /// Switches the respin effect off on every normal cell, marked or not.
        /// </summary>
        public void ReSpinEffectOut()
        {
            for (int i = 0; i < 20; i++)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    listSlot[i].ReSpinEffectPlay(false);
                }
            }
        }

        /// <summary>
        /// Calls ReSpinEffectInactive on every normal cell.
        /// </summary>
        public void ReSpinEffectInactive()
        {
            for (int i = 0; i < 20; i++)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    listSlot[i].ReSpinEffectInactive();
                }
            }
        }

        /// <summary>
        /// 取得上方相連Icon
        /// </summary>
        public RunSlotUnit GetUpRelationalSlotUnit(int row, int column)
        {
            // Returns the current-type strip of the nearest unlocked cell above in the same row
            // (lower column), or null if there is none. Example: row 1, column 3, with column 2
            // locked and column 1 unlocked, returns column 1's strip.
            for (int i = column - 1; i >= 0; i--)
            {
                if (rowResultFinish[row][i] == 0)
                {
                    switch (currentRunSlotUnitType)
                    {
                        case RunSlotUnitType.Main:
                            return listSlot[rowData[row][i]].runSlot;
                        case RunSlotUnitType.FreeGame:
                            return listSlot[rowData[row][i]].runSlotFG;
                    }                   
                }
                    
            }
            return null;
        }

        /// <summary>
        /// 取得下方相連Icon
        /// </summary>
        public RunSlotUnit GetDownRelationalSlotUnit(int row, int column)
        {
            // Mirror of GetUpRelationalSlotUnit: returns the nearest unlocked cell with a higher
            // column, or null when none remains below.
            for (int i = column + 1; i < columnNum[row]; i++)
            {
                if (rowResultFinish[row][i] == 0)
                {
                    switch(currentRunSlotUnitType)
                    {
                        case RunSlotUnitType.Main:
                            return listSlot[rowData[row][i]].runSlot;
                        case RunSlotUnitType.FreeGame:
                            return listSlot[rowData[row][i]].runSlotFG;
                    }
                }                    
            }
            return null;
        }

        /// <summary>
        /// Reports the flag CheckReSpin set for this cell.
        /// </summary>
        public bool GetBeforeIsRandom(int row, int column)
        {
            if (beforeIsRandom[row][column] == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Passes stopIcon straight to the horizontal slot's Spin.
        /// </summary>
        public void HorizontalSlotSpin(int stopIcon)
        {
            runHorizontalSlot.Spin(stopIcon);
        }

        public void HorizontalSlotStop()
        {
            runHorizontalSlot.Stop();
        }
        
        public void HorizontalSlotReset()
        {
            runHorizontalSlot.Reset();
        }

        public bool HorizontalSlotCheckSlotStop()
        {
            return runHorizontalSlot.CheckSlotStop();
        }

        /// <summary>
        /// Switches which strip set later calls drive; nothing is reinitialised here.
        /// </summary>
        public void SetRunSlotUnitType(RunSlotUnitType type)
        {
            currentRunSlotUnitType = type;
        }

        /// <summary>
        /// Rebuilds the first frame of every normal cell's current strip, passing whether the lower
        /// part may be random, then reapplies strip types through SetRunSlotType.
        /// </summary>
        public void SetFrame0(bool isSetDownSlotRandom)
        {
            for (int i = 0; i < 20; ++i)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    switch (currentRunSlotUnitType)
                    {
                        case RunSlotUnitType.Main:
                            listSlot[i].runSlot.SetReSpinFrame0(isSetDownSlotRandom);
                            break;
                        case RunSlotUnitType.FreeGame:
                            listSlot[i].runSlotFG.SetReSpinFrame0(isSetDownSlotRandom);
                            break;
                    }
                }
                    
            }
            SetRunSlotType();
        }

        /// <summary>
        /// Empties the per-row respin icon lists filled by startReSpin.
        /// </summary>
        public void FreeGameReset()
        {
            for(int i = 0; i < reSpinResult.Count; i++)
            {
                reSpinResult[i].Clear();
            }
        }

        /// <summary>
        /// 設置每個Slot重置
        /// </summary>
        public void Reset()
        {

            // Full reset between spins. It clears the main special targets and strips, drops
            // auto-stop in the main game only, then does everything NextIsFreeGameReset does.
            for (int i = 0; i < 3; i++)
            {
                runSpecialSlot[i].aryiTarget.Clear();
                runSpecialSlot[i].Reset();
            }
                

            if (Game39Main.GetInstance.currentGameType == Game39Main.GameType.MAIN)
                isAutoStop = false;
            NextIsFreeGameReset();
        }

        /// <summary>
        /// 下一個為freeGame時會呼叫。
        /// </summary>
        public void NextIsFreeGameReset()
        {
            // Unlocks every cell with fresh arrays and clears beforeIsRandom and the run state. It
            // then resets each normal cell and the free-game special strips, marks the next spin
            // as not a respin, and calls Game39Main.GameEndActive.
            rowResultFinish = new int[][] { new int[] { 0, 0, 0 }, new int[] { 0, 0, 0, 0 }, new int[] { 0, 0 }, new int[] { 0, 0, 0, 0 }, new int[] { 0, 0, 0 } };
            beforeIsRandom = new int[][] { new int[] { 0, 0, 0 }, new int[] { 0, 0, 0, 0 }, new int[] { 0, 0 }, new int[] { 0, 0, 0, 0 }, new int[] { 0, 0, 0 } };
            BothReset();
            for (int i = 0; i < 20; ++i)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    listSlot[i].Reset();
                }
                    
            }
            isCurrentReSpin = false;
            for (int i = 0; i < 3; i++)
            {
                runSpecialSlotFG[i].aryiTarget.Clear();
                runSpecialSlotFG[i].Reset();
            }

            Game39Main.GetInstance.GameEndActive();
        }

        /// <summary>
        /// freeGameRespin時會重置
        /// </summary>
        public void ReSpinReset()
        {
            // Like NextIsFreeGameReset but keeps locks, beforeIsRandom and special targets, so
            // locked cells stay out of the next spin. It resets both special strip sets for a
            // respin and sets isCurrentReSpin.
            BothReset();
            for (int i = 0; i < 20; ++i)
            {
                if (i != 8 && i != 9 && i != 10 && i != 14)
                {
                    listSlot[i].ReSpinReset();
                }
                    
            }
            Game39Main.GetInstance.GameEndActive();
            isCurrentReSpin = true;
            for (int i = 0; i < 3; i++)
            {
                runSpecialSlot[i].ReSpinReset();
                runSpecialSlotFG[i].ReSpinReset();
            }
        }

        /// <summary>
        /// Returns the state machine to IDLE at frame 0 and clears stop counts, the blast guard,
        /// the row list and its index, and isPrepareEnd. Both reset paths share it.
        /// </summary>
        public void BothReset()
        {
            animateType = (int)RunSlotUnit.AnimateType.IDLE;
            animateCount = 0;

            iconStopCount = 0;
            specialSlotStopCount = 0;
            fxBlastAniFinished = false;
            
            currentRunRowCount = 0;
            runRowCount.Clear();

            isPrepareEnd = false;
        }
    }
}
