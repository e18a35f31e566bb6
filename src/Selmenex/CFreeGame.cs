/*
 * Runs the free-spin bonus round as a state machine driven by outside calls to tick(). setGameStep
 * does each step's entry work and zeroes m_iTick, and tick() fires timed actions when the count
 * within the current step hits fixed values. Round data arrives through rxDate: each round reads
 * the first grid of m_freeList and the first entry of m_item, and OverGame drops that grid before
 * the next round. Callbacks from the fort bar, fort animation, fish effect and swirl methods
 * advance steps or sub-states that wait on animations. The usual path is Wait, FreeSpin, Play and
 * Stop, then Torpedo or WaterRoll, then Shark, then a Score, FillEmpty and FreeSpinAdd cascade
 * until a Score entry finds no money and no free-spin animation, then OverGame, and at the end
 * ChangeSecen and OverFG.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Selmenex
{
    public class CFreeGame : MonoBehaviour
    {
        /// <summary>
        /// Steps of the bonus round. tick() has cases only for some of them, so a step without a
        /// case, such as Idle, does nothing per tick and only leaves through a callback or a call
        /// to setGameStep.
        /// </summary>
        enum enumIGameStep
        {
            Idle,
            Wait,
            FreeSpin,
            Play,
            Stop,
            Score,
            FreeSpinAdd,
            FillEmpty,
            AniPlay,
            Shark,
            Torpedo,
            WaterRoll,
            FreeFadeOut,
            WaitStep,
            OverGame,
            ChangeSecen
        }

        /// <summary>
        /// Current step, changed only through setGameStep. After OverFG it stays at ChangeSecen,
        /// but m_bTick is then false, so tick() ignores it until OnSceneOver.
        /// </summary>
        enumIGameStep m_eGameStep = enumIGameStep.Idle;

        /// <summary>
        /// Per-round bonus item. ItemType 1 leads to the Torpedo step and any other value leads to
        /// WaterRoll (see OnFortAniEnd), and ItemType minus one is the middle fort bar icon.
        /// iWaterPool holds two indices for SetWaterPoolTime, one for the first swirl of a
        /// WaterRoll and one for the second.
        /// </summary>
        public class FreeItem {
            public int ItemType=0;
            public int iIcon=0;
            public int[] iWaterPool = new int[2];
        }


        /// <summary>
        /// Source of the grid state that every step queries: win flags, money, shark and item
        /// cells. OverFG replaces it with a new instance, so nothing carries over into the next
        /// bonus.
        /// </summary>
        CMissionList m_MissionList = new CMissionList();
        CBarFreeMachine m_Bar;
        CFishEffect m_FishEffect;
        CFgBoomBullet m_FgBoomBullet;
        List<FreeItem> m_item;
        COddNumber m_OddNumber;
        CFortAni m_FortAni;
        CShark m_Shark;
        /// <summary>
        /// Ticks since the current step or score sub-step began. setGameStep zeroes it, and some
        /// steps reset it or jump it forward themselves.
        /// </summary>
        int m_iTick = 0;
        /// <summary>
        /// Extra list passed with each grid to m_MissionList.setFreeGrid. It is stored as received
        /// in rxDate, not copied.
        /// </summary>
        List<int> m_aryBoom = new List<int>();
        /// <summary>
        /// Grid of the current round. At setData time it is the same list object as m_freeList[0].
        /// </summary>
        List<int> m_aryGrid = new List<int>();
        List<int> m_arySharkIndex = new List<int>();
        /// <summary>
        /// Holds one 20-cell grid per round, in play order. setData reads index 0 and NextGrid
        /// removes it after each round, so the list needs at least one entry for every round
        /// played.
        /// </summary>
        List<List<int>> m_freeList = new List<List<int>>();
        /// <summary>
        /// Money from the latest Score pass. It is captured before RemoveMoney and added to
        /// scoreValue when the pass ends.
        /// </summary>
        int m_lTotalMoney= 0;
        /// <summary>
        /// Remaining free spins. FreeSpin lowers the count by one before each round, FreeSpinAdd
        /// raises it by one, and OverGame ends the bonus once it reaches zero. Starting at 5 with
        /// no additions gives five rounds.
        /// </summary>
        int m_iFreeTime = 5;
        /// <summary>
        /// Sub-step inside Score: 0 shows the win, 1 runs the count-up, 2 stops the combo, and 3 or
        /// 4 credits the money.
        /// </summary>
        int m_iScoreStep= 0;
        /// <summary>
        /// Gate for tick(). OnSceneOver sets it and OverFG clears it.
        /// </summary>
        bool m_bTick = false;
        /// <summary>
        /// True from Torpedo or WaterRoll entry until FillEmpty or the next Play clears it. While
        /// it is true, OnBarStop moves to Shark, and a Shark entry with no shark evaluates the grid
        /// again.
        /// </summary>
        bool m_bItem = false;
        /// <summary>
        /// Copied from m_MissionList.getBFreeAni on FreeSpinAdd entry. It keeps Score running even
        /// when the pass wins no money.
        /// </summary>
        bool bFreeAni = false;
        /// <summary>
        /// Tick at which the next swirl fires in WaterRoll, set through SetWaterPoolTime.
        /// </summary>
        int m_iWaterStopTime = 0;
        /// <summary>
        /// Stays 0 until the first swirl's cells are removed, then becomes 1 for the second swirl
        /// and the wild placement.
        /// </summary>
        int m_iWaterState = 0;
        /// <summary>
        /// 0 while fish bursts are pending, 1 once OnFishBoomScale0 has counted one burst per item
        /// cell.
        /// </summary>
        int m_iTorpedoState = 0;
        /// <summary>
        /// Number of bursts OnFishBoomScale0 has counted in the current Torpedo.
        /// </summary>
        int m_iFishBoomCount = 0;

        public UIAtlas m_freeAtlas;
        public UIPanel m_leftBarPanel;
        public UIWidget m_FreeWidget;
        public int sharkIndex;
        CFortBar m_FortBar;
        /// <summary>
        /// The three fort bar icons. NextItem rebuilds the list so that the middle icon matches the
        /// round's item type.
        /// </summary>
        List<int> Fortindex = new List<int>{1,0,0};

        // Start is called before the first frame update
        void Start()
        {
            // Finds child components by fixed paths and registers their end callbacks. Start must
            // run before any step, because the steps use these references. The fort bar starts on
            // icons 0,0,0 and gets OnFortBarStop as its end delegate.
            m_FortBar = m_leftBarPanel.gameObject.transform.Find("FreeGame/FortWidget/Panel/FortBar").GetComponent<CFortBar>();
            m_FortBar.m_FortBarEnd = new CFortBar.m_delegate(OnFortBarStop);
            List<int> InitFortindex = new List<int> { 0, 0, 0 };
            m_FortBar.SetIcon(InitFortindex);

            m_Bar = gameObject.transform.Find("FreeGame").GetComponent<CBarFreeMachine>();
            m_Bar.setInitFreeIcon();
            //首輪暫設
            m_item = new List<FreeItem>();
            for (int i = 0; i < 5; i++)
            {
                FreeItem freeItem = new FreeItem();
                if (i == 4 ) {
                    freeItem.ItemType = 2;
                    freeItem.iWaterPool = new int[] { 0, 4 };
                }
                else if (i == 0) {
                    freeItem.ItemType = 1;
                    freeItem.iIcon = 1;
                }
                m_item.Add(freeItem);
            }

            // OnfishMoveOver is added to the fish effect's move-end event. That handler starts the
            // fish burst on the cell it reports.
            m_FishEffect = m_leftBarPanel.gameObject.transform.Find("FreeGame/Panel/AniWidget/FishEffect").GetComponent<CFishEffect>();
            m_FishEffect.onMoveEnd += new CFishEffect.VoidDelegate(OnfishMoveOver);
            m_FgBoomBullet = m_leftBarPanel.gameObject.transform.Find("FreeGame/Panel/AniWidget/FgBoomWidget").GetComponent<CFgBoomBullet>();
            m_OddNumber = m_leftBarPanel.gameObject.transform.Find("FreeGame/FortWidget/odds_number").GetComponent<COddNumber>();
            m_OddNumber.Reset();
            m_FortAni = m_leftBarPanel.gameObject.transform.Find("FreeGame/Panel/fortWidget").GetComponent<CFortAni>();
            m_FortAni.m_FortAniEnd = new CFortAni.m_delegate(OnFortAniEnd);
            m_Shark = m_leftBarPanel.gameObject.transform.Find("MsgMgr/SharkPanel/Shark").GetComponent<CShark>();
            m_Shark.Reset();
        }

        /// <summary>
        /// Fills the round data with fixed grids, a fixed boom list and fixed items, in place of
        /// rxDate.
        /// </summary>
        private void testFreeGame() {
            m_freeList.Clear();

            // Source grids are read so that source index 4k + r goes to output index 5r + k. Each
            // group of four consecutive values therefore becomes one column of a layout with 4
            // rows and 5 columns.
            List<int> free1 = new List<int> {
                10, 2, 1, 3, 2,
                3, 4, 1, 1, 1,
                3, 3, 5, 6, 6,
                7, 5, 3, 7, 0
            };

            List<int> free2 = new List<int> {
                4, 4, 1, 1, 5,
                0, 1, 3, 4, 2,
                6, 1, 6, 3, 0,
                0, 5, 6, 5, 2
            };

            List<int> free3 = new List<int> {
                5, 3, 1, 1, 7,
                0, 6, 4, 7, 1,
                6, 6, 2, 4, 6,
                0, 0, 2, 6, 1
            };

            List<int> free4 = new List<int> {
                0, 7, 0, 0, 6,
                7, 0, 4, 3, 1,
                2, 4, 6, 3, 4,
                4, 3, 2, 4, 7
            };

            List<int> free5 = new List<int> {
                6, 4, 3, 1, 6,
                7, 6, 4, 4, 6,
                3, 4, 6, 6, 6,
                4, 5, 1, 4, 5
            };

            List<List<int>> freeLists = new List<List<int>> {
                free1,
                free2,
                free3,
                free4,
                free5
            };

            // answer[i] is the source index for output cell i. For example, output 1 takes source
            // 4, and output 6 (row 1, column 1) takes source 5.
            List<int> answer = new List<int>{
                 0,  4,  8, 12, 16,
                 1,  5,  9, 13, 17,
                 2,  6, 10, 14, 18,
                 3,  7, 11, 15, 19
            };

            for (int grid = 0; grid < 5; grid++)
            {
                List<int> freeData = new List<int>();
                for (int i = 0; i < 20; i++)
                {
                    // An empty source grid gives an empty output grid rather than failing on the
                    // index.
                    if (freeLists[grid].Count > 0)
                    {
                        freeData.Add(freeLists[grid][answer[i]]);
                    }
                }
                m_freeList.Add(freeData);
            }

            m_aryBoom = new List<int>{
                 1, 5, 0, 3, 0, 6, 1, 6, 3, 1, 5, 5, 3, 3, 7, 3, 5, 0, 1, 7,
                 2, 6, 6, 3, 5, 3, 0, 6, 0, 6, 4, 2, 2, 3, 3, 6, 6, 6, 3, 1,
                 1, 2, 7, 0, 3, 0, 0, 2, 0, 1, 0, 0, 5, 5, 6, 3, 3, 6, 2, 0,
                 3, 7, 0, 3, 4, 6, 3, 0
            };
            
            // Test items: items 0 to 3 are water items with pool indices 1 and 4, and item 4 is a
            // torpedo whose icon is testItem[4], which is 1.
            m_item = new List<FreeItem>();
            int[] testItem = new int[] { 1, 0, 4, 1, 1 };

            for (int i = 0; i < 5; i++)
            {
                FreeItem freeItem = new FreeItem();
                if (i < 4)
                {
                    freeItem.ItemType = 2;
                    freeItem.iWaterPool = new int[] { 1, 4 };
                }
                else if (i == 4)
                {
                    freeItem.ItemType = 1;
                    freeItem.iIcon = testItem[i];
                }
                m_item.Add(freeItem);
            }
        }

        #region SetStepFunc
        /// <summary>
        /// Switches to a step, zeroes m_iTick and runs that step's entry work. Several cases call
        /// setGameStep again, so one call can pass through several steps at once. For example,
        /// Shark with no shark goes to FreeSpinAdd, which without a free animation goes to Score,
        /// which with no money goes to OverGame. The outer switch has already chosen its case, so
        /// the last nested step is the one that stays.
        /// </summary>
        void setGameStep(enumIGameStep eGameStep)
        {
            m_eGameStep = eGameStep;
            m_iTick = 0;

            switch (m_eGameStep)
            {                
                case enumIGameStep.Wait:
                    break;
                case enumIGameStep.Play:
                    m_bItem = false;
                    CloseMaskLineAni();
                    m_Bar.Play();
                    break;
                case enumIGameStep.Stop:
                    // Loads this round's grid into the bar and m_MissionList before the auto stop
                    // is set.
                    setData();
                    m_Bar.SetAutoStopTick(10, GameRoot.instance.m_GameControl.IsTurbo());
                    break;
                case enumIGameStep.Shark:
                    // With no shark the step moves straight on. If an item has just turned cells
                    // wild, the grid is first evaluated again so that the wins include them.
                    if (!m_MissionList.getBShark()) {
                        if (m_bItem)
                        {
                            m_MissionList.setFreeGrid(m_MissionList.getAryGrid(), GameRoot.instance.m_GameControl.totalBetValue, false, true, false);
                        }
                        setGameStep(enumIGameStep.FreeSpinAdd);
                    }
                    else
                    {
                        // Cells the shark will hit, fetched once here and used at ticks 55, 95 and
                        // 115.
                        m_arySharkIndex = m_MissionList.getSharkAttack(m_MissionList.getSharkIndex());                        
                    }
                    break;
                case enumIGameStep.Torpedo:
                    m_bItem = true;
                    // Resets the burst count and the sub-state, which OnFishBoomScale0 advances.
                    m_iFishBoomCount = 0;
                    m_iTorpedoState = 0;
                    m_MissionList.FreeGameFort(m_aryGrid);                    
                    break;
                case enumIGameStep.WaterRoll:
                    m_bItem = true;
                    m_iWaterStopTime = 0;
                    m_iWaterState = 0;                    
                    // The stop time and state are reset before SetWaterPoolTime, so the first
                    // swirl uses pool index 0 of item 0. An index outside 0 to 4 leaves the stop
                    // time at 0.
                    SetWaterPoolTime(m_item[0].iWaterPool[0]);
                    m_MissionList.FreeGameFort(m_aryGrid);
                    break;
                case enumIGameStep.Score:
                    m_iScoreStep = 0;
                    // Ends the cascade. With no money and no free-spin animation, the final icon
                    // display is applied and the round goes to OverGame without running the Score
                    // ticks.
                    if (m_MissionList.getiMoney() <= 0 && !bFreeAni) {
                        m_Bar.setIconAlpha(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                        GameRoot.instance.m_game.m_IconAni.setIconList(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                        GameRoot.instance.m_game.m_IconAni.setFramePicAniPlay(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                        setGameStep(enumIGameStep.OverGame);
                    }
                    break;
                case enumIGameStep.FreeSpinAdd:
                    // bFreeAni is kept for Score to use. Without it, this step is skipped.
                    bFreeAni = m_MissionList.getBFreeAni();
                    if (!bFreeAni) {
                        setGameStep(enumIGameStep.Score);
                    }
                    break;
                case enumIGameStep.FillEmpty:
                    // The same getbAryAni()[0] flags are read here for the new icons and again at
                    // tick 5, before RemoveAni runs at tick 20.
                    m_MissionList.RemoveGrid();
                    List<int> aryData = m_MissionList.getAryGrid();
                    List<bool> logicAryData = m_MissionList.getbAryAni()[0];
                    for (int i = 0; i < 20; i++) {
                        if (logicAryData[i]) {
                            m_Bar.setSpriteIconName(i, aryData[i]);
                        }
                    }
                    break;
                case enumIGameStep.OverGame:
                    break;
                case enumIGameStep.FreeSpin:
                    GameRoot.instance.m_game.m_MsgMgr.playFreeSpinNum(m_iFreeTime);
                    break;
                case enumIGameStep.ChangeSecen:
                    GameRoot.instance.m_game.m_MsgMgr.PlayFgToNg();
                    break;
            }
        }        
        /// <summary>
        /// true tints the fort bar grey at 0.49 per channel and false restores white. OnFortBarStop
        /// dims the bar, and FreeSpin and OverFG restore it.
        /// </summary>
        void setFortMaskColor(bool b) {
            Color color = new Color(1, 1, 1);
            if (b) {
                color = new Color(0.49f, 0.49f, 0.49f);
            }
            m_FortBar.setColor(color);
        }
        #endregion
        #region TickFunc
        /// <summary>
        /// Advances the current step by one tick. Each step counts m_iTick and acts only when the
        /// count equals set values, so an action whose exact value is skipped never runs. Nothing
        /// happens while m_bTick is false.
        /// </summary>
        public void tick()
        {
            if (m_bTick == false)
                return;

            switch (m_eGameStep)
            {
                case enumIGameStep.Wait:
                    m_iTick++;
                    // 30 ticks after OnSceneOver, the scene effect is stopped and the first free
                    // spin starts.
                    if (m_iTick == 30)
                    {
                        GameRoot.instance.m_game.m_MsgMgr.stopScene_effect_FreeGame();
                        setGameStep(enumIGameStep.FreeSpin);
                    }
                    break;
                case enumIGameStep.Play:
                    m_iTick++;
                    // At tick 5 the fort bar gets the icons chosen by NextItem, and at tick 30 the
                    // reels move to Stop.
                    if (m_iTick == 5)
                    {
                        m_FortBar.setRun(false);
                        m_FortBar.SetData(Fortindex);
                    }
                    else if (m_iTick == 30)
                    {
                        setGameStep(enumIGameStep.Stop);
                    }
                    break;
                case enumIGameStep.Stop:
                    m_iTick++;
                    // Stop has no exit of its own. After the fort bar is stopped, the step waits
                    // for OnFortBarStop and then OnFortAniEnd to choose Torpedo or WaterRoll.
                    if (m_iTick == 20)
                    {
                        m_FortBar.setStop();
                    }
                    break;
                case enumIGameStep.Shark:
                    m_iTick++;
                    if (m_iTick == 15)
                    {
                        // Shark sequence: tick 15 hides the shark cell and places the shark, 55
                        // animates the hit cells, 95 shrinks them, 115 turns them wild, and 135
                        // finishes.
                        m_Bar.setIconScale0(m_MissionList.getSharkIndex());
                        m_Shark.setSharkPos(m_MissionList.getSharkIndex());
                    }
                    else if (m_iTick == 55)
                    {
                        bool playOne = false;
                        for (int i = 0;i < m_arySharkIndex.Count; i++) {
                            // Cells holding 9, 10 or 11 are left out of the hit animation, and
                            // sound 6 plays only once however many cells are hit.
                            if (m_MissionList.getAryGrid()[m_arySharkIndex[i]] != 11 &&
                                m_MissionList.getAryGrid()[m_arySharkIndex[i]] != 9 &&
                                m_MissionList.getAryGrid()[m_arySharkIndex[i]] != 10) {
                                GameRoot.instance.m_game.m_IconAni.setFrameAniSharkPlay(m_arySharkIndex[i]);
                                if (!playOne)
                                {
                                    CSoundManager.GetInstance.PlayFxSound(6);
                                    playOne = true;
                                }
                            }
                        }                        
                        
                    }
                    else if (m_iTick == 95)
                    {
                        for (int i = 0; i < m_arySharkIndex.Count; i++)
                        {
                            if (m_MissionList.getAryGrid()[m_arySharkIndex[i]] != 11 &&
                                m_MissionList.getAryGrid()[m_arySharkIndex[i]] != 9 &&
                                m_MissionList.getAryGrid()[m_arySharkIndex[i]] != 10)
                            {
                                m_Bar.playIconScale0(m_arySharkIndex[i]);
                            }
                        }
                    }
                    else if (m_iTick == 115)
                    {
                        for (int i = 0; i < m_arySharkIndex.Count; i++)
                        {
                            // Hit cells other than 9 and 11 become wild, stored as 7. The shark is
                            // then cleared and the grid evaluated again, so the wins count the new
                            // wilds.
                            if (m_MissionList.getAryGrid()[m_arySharkIndex[i]] != 11 && 
                                m_MissionList.getAryGrid()[m_arySharkIndex[i]] != 9)
                            {
                                m_Bar.setWildIcon(m_arySharkIndex[i]);
                                m_Bar.playIconScale1(m_arySharkIndex[i]);
                                m_MissionList.setGridIndex(m_arySharkIndex[i], 7);
                            }                            
                        }
                        m_MissionList.RemoveSharkIndex();
                        m_MissionList.setFreeGrid(m_MissionList.getAryGrid(), GameRoot.instance.m_GameControl.totalBetValue, false, true, false);
                    }
                    else if (m_iTick == 135)
                    {
                        m_Shark.Reset();
                        setGameStep(enumIGameStep.FreeSpinAdd);
                    }
                    break;
                case enumIGameStep.Torpedo:
                    m_iTick++;
                    // State 0 only waits. After the last burst, OnFishBoomScale0 switches to state
                    // 1 and zeroes m_iTick, so the ticks of state 1 count from that moment.
                    if (m_iTorpedoState == 0) {
                        if (m_iTick == 15)
                        {
                            m_FishEffect.playFishEffect(m_MissionList.m_aryItemAniIndex);
                        }
                    }else if( m_iTorpedoState == 1)
                    {
                        if (m_iTick == 10)
                        {
                            // Each item cell becomes wild and is stored as 7 in the grid, the same
                            // value the shark step writes.
                            for (int i = 0; i < m_MissionList.m_aryItemAniIndex.Count; i++) {
                                m_Bar.setWildIcon(m_MissionList.m_aryItemAniIndex[i]);
                                m_Bar.playIconScale1(m_MissionList.m_aryItemAniIndex[i]);
                                m_MissionList.setGridIndex(m_MissionList.m_aryItemAniIndex[i], 7);
                            }
                        }
                        else if (m_iTick == 30)
                        {
                            setGameStep(enumIGameStep.Shark);
                        }
                    }
                    break;
                case enumIGameStep.WaterRoll:
                    m_iTick++;
                    // Example with pools 0 and 4: the first swirl fires at tick 80.
                    // PlaySwirIconIndex0 then sets state 1 and a stop time of 132 without zeroing
                    // m_iTick, so the second swirl fires at 132, music channel 5 stops at 162, the
                    // wilds are set at 179 and Shark starts at 189. Because the count runs on, the
                    // second stop time is reached only if it is later than the current tick.
                    if (m_iWaterState == 0) {
                        if (m_iTick == m_iWaterStopTime)
                        {
                            GameRoot.instance.m_game.m_IconAni.playSwirl(m_MissionList.m_aryWaterItem[0], 0);                        
                            CSoundManager.GetInstance.PlayMusic(CSoundManager.GetInstance.GetSound(26),5);
                        }
                    }
                    else if (m_iWaterState == 1) {
                        if (m_iTick == m_iWaterStopTime)
                        {
                            GameRoot.instance.m_game.m_IconAni.playSwirl(m_MissionList.m_aryWaterItem[1], 1);
                        }
                        else if (m_iTick == m_iWaterStopTime+30) {
                            CSoundManager.GetInstance.StopMusic(5);
                        }
                        else if (m_iTick == 47+ m_iWaterStopTime) {
                            for (int i = 0; i < m_MissionList.m_aryItemAniIndex.Count; i++)
                            {
                                m_Bar.setWildIcon(m_MissionList.m_aryItemAniIndex[i]);
                                m_Bar.playIconScale1(m_MissionList.m_aryItemAniIndex[i]);
                                m_MissionList.setGridIndex(m_MissionList.m_aryItemAniIndex[i], 7);
                            }
                        }
                        else if (m_iTick == 57 + m_iWaterStopTime)
                        {
                            setGameStep(enumIGameStep.Shark);
                        }
                    }
                    break;
                case enumIGameStep.Score:
                    m_iTick++;
                    // Sub-step 0 shows the win: tick 15 marks winning cells and lines, 45 casts
                    // the fish net, 75 shrinks winning and free-spin cells, 80 fades the icons and
                    // clears the lines, and 85 moves to sub-step 1 with m_iTick back at 0.
                    if (m_iScoreStep == 0)
                    {
                        if (m_iTick == 15)
                        {
                            m_Bar.setFreeIconAlpha(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                            GameRoot.instance.m_game.m_IconAni.setIconList(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                            GameRoot.instance.m_game.m_IconAni.setFramePicAniPlay(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                            GameRoot.instance.m_game.m_Line.PlayLine(m_MissionList.getLinePlay());
                            if (bFreeAni) {
                                CSoundManager.GetInstance.PlayFxSound(30);
                                GameRoot.instance.m_game.m_IconAni.setFreePicAniPlay(m_MissionList.getFreeGridAni());
                            }
                        }
                       
                        else if (m_iTick == 45)
                        {
                            m_Bar.setAllIconAlpha();
                            m_FgBoomBullet.PlayFishNet(m_MissionList.getbAryAni()[0]);
                        }
                        else if (m_iTick == 75)
                        {
                            for (int i = 0; i < m_MissionList.getbAryAni()[0].Count; i++)
                            {
                                if (m_MissionList.getbAryAni()[0][i])
                                {
                                    m_Bar.playIconScale0(i);
                                }                                
                            }

                            if (bFreeAni)
                            {
                                for (int j = 0; j < m_MissionList.getFreeGridAni().Count; j++) {
                                    m_Bar.playIconScale0(m_MissionList.getFreeGridAni()[j]);
                                }
                            }
                        }
                        else if (m_iTick == 80)
                        {
                            GameRoot.instance.m_game.m_IconAni.playIconSpriteAlpha(1, 0, 15);
                            GameRoot.instance.m_game.m_Line.CloseLine();
                            m_MissionList.RemoveLine();
                        }
                        else if (m_iTick == 85)
                        {
                            m_FgBoomBullet.StopFishNet();
                            m_iTick = 0;
                            m_iScoreStep = 1;
                        }
                    }
                    else if (m_iScoreStep == 1)
                    {
                        if (m_iTick == 1)
                        {
                            GameRoot.instance.m_game.m_ComboScore.playCombo();
                            m_OddNumber.PlayOddNum();
                        }
                        else if (m_iTick == 5)
                        {
                            // Money is read before RemoveMoney is called and kept in m_lTotalMoney
                            // for the credit in sub-step 3 or 4.
                            m_lTotalMoney = m_MissionList.getiMoney();

                            m_MissionList.RemoveMoney();
                            GameRoot.instance.m_game.showScore(m_lTotalMoney);

                            // A free-spin pass with no money jumps to tick 40, so the count-up
                            // check from tick 75 begins 35 ticks sooner, and setScore gets false.
                            if (bFreeAni && m_lTotalMoney == 0)
                            {
                                GameRoot.instance.m_game.m_ComboScore.setScore(false);
                                m_iTick = 40;
                            }
                            else
                            {
                                GameRoot.instance.m_game.m_ComboScore.setScore(true);

                            }

                        }
                        else if (m_iTick >= 75)
                        {

                            // The count-up is checked on every tick from 75 on, and this sub-step
                            // advances once it has finished.
                            if (GameRoot.instance.m_game.m_ComboScore.m_Score.IsRunOver_Add())
                            {
                                m_iTick = 0;
                                m_iScoreStep = 2;
                            }
                        }
                    }
                    else if (m_iScoreStep == 2)
                    {
                        if (m_iTick == 10)
                        {
                            GameRoot.instance.m_game.m_ParticleEffect.MoveToTarget();
                            GameRoot.instance.m_game.m_ComboScore.stopCombo();
                            m_iTick = 0;

                            // The free-spin pass with no money goes to sub-step 4, which credits
                            // after a fixed 10 ticks. Any other pass goes to sub-step 3, which
                            // waits on the combo display.
                            if (bFreeAni && m_lTotalMoney == 0)
                            {
                                m_iScoreStep = 4;
                            }
                            else
                            {
                                m_iScoreStep = 3;
                            }
                        }
                    }
                    else if (m_iScoreStep == 3)

                    {
                        // Polled on every tick until getComboSmall returns false; only then is the
                        // money added to scoreValue.
                        if (!GameRoot.instance.m_game.m_ComboScore.getComboSmall())
                        {
                            GameRoot.instance.m_game.m_ParticleEffect.Reset();
                            GameRoot.instance.m_GameControl.scoreValue += m_lTotalMoney;


                            setGameStep(enumIGameStep.FillEmpty);
                        }
                    }
                    else if (m_iScoreStep == 4)

                    {
                        if (m_iTick == 10)
                        {
                            GameRoot.instance.m_game.m_ParticleEffect.Reset();

                            // Sets back the true value that sub-step 1 replaced with false for
                            // this pass. The amount added below is 0.
                            GameRoot.instance.m_game.m_ComboScore.setScore(true);


                            GameRoot.instance.m_GameControl.scoreValue += m_lTotalMoney;


                            setGameStep(enumIGameStep.FillEmpty);

                        }
                    }

                    break;
                case enumIGameStep.FreeSpinAdd:
                    m_iTick++;
                    // FreeSpinAdd timeline: tick 5 shows the free-spin icons, 35 shows the current
                    // count, 65 clears the masks, 70 adds one spin and shows it, and 90 returns to
                    // Score. For example, a count of 3 becomes 4.
                    if (m_iTick == 5)
                    {
                        CSoundManager.GetInstance.PlayFxSound(30);
                        m_Bar.setFreeIconAddAlpha(m_MissionList.getAryGrid(), m_MissionList.getbAryAni()[0]);
                        GameRoot.instance.m_game.m_IconAni.setFreeIconList(m_MissionList.getAryGrid());
                        GameRoot.instance.m_game.m_IconAni.setFreePicAniPlay(m_MissionList.getFreeGridAni());
                    }
                    else if (m_iTick == 35)
                    {
                        GameRoot.instance.m_game.m_IconAni.setFreePicAniPlay(m_MissionList.getFreeGridAni());
                        GameRoot.instance.m_game.m_MsgMgr.playFreeSpinNum(m_iFreeTime);
                    }
                    else if (m_iTick == 65)
                    {
                        CloseMaskLineAni();
                    }
                    else if (m_iTick == 70)
                    {

                        m_iFreeTime++;
                        CSoundManager.GetInstance.PlayFxSound(31);
                        GameRoot.instance.m_game.m_MsgMgr.playFreeSpinNum(m_iFreeTime);
                    }
                    else if (m_iTick == 85)
                    {
                        GameRoot.instance.m_game.m_MsgMgr.stopFreespin();
                    }
                    else if (m_iTick == 90)
                    {
                        setGameStep(enumIGameStep.Score);
                    }

                    break;
                case enumIGameStep.FillEmpty:
                    // Cleared cells grow back in at tick 5. At tick 20 the win and shark flags are
                    // removed and m_bItem is cleared, then Shark runs if getBShark is still true,
                    // otherwise FreeSpinAdd.
                    m_iTick++;
                    if (m_iTick == 5)
                    {
                        var removeLogic = m_MissionList.getbAryAni()[0];
                        for (int i = 0; i < removeLogic.Count; i++)
                        {
                            if (removeLogic[i])
                            {
                                m_Bar.playIconAlpha1(i);
                                m_Bar.playIconScale1(i);
                            }
                        }
                    }
                    else if (m_iTick == 20)
                    {
                        m_MissionList.RemoveAni();
                        m_MissionList.RemovebShark();
                        if (m_bItem)
                        {
                            m_bItem = false;
                        }
                        if (!m_MissionList.getBShark()) {
                            setGameStep(enumIGameStep.FreeSpinAdd);
                        }
                        else {
                            setGameStep(enumIGameStep.Shark);
                        }
                    }
                    break;

                case enumIGameStep.OverGame:
                    m_iTick++;
                    // At tick 20 the finished round's grid is dropped. With spins left another
                    // FreeSpin starts, otherwise the bonus ends. Starting from 5 with no
                    // additions, the count reaches 0 after the fifth round.
                    if (m_iTick == 20)
                    {
                        m_OddNumber.Reset();
                        GameRoot.instance.m_game.m_ComboScore.ComboReset();
                        NextGrid();
                        m_MissionList.RemoveFreeItem();
                        if (m_iFreeTime > 0)
                        {
                            setGameStep(enumIGameStep.FreeSpin);
                        }
                        else
                        {
                            setGameStep(enumIGameStep.ChangeSecen);
                        }
                    }
                    break;

                case enumIGameStep.FreeSpin:
                    m_iTick++;
                    // The count is lowered and shown at tick 30. At tick 50 the fort icons for the
                    // next round are chosen and the reels start.
                    if (m_iTick == 30)
                    {
                        m_iFreeTime--;
                        CSoundManager.GetInstance.PlayFxSound(5);
                        GameRoot.instance.m_game.m_MsgMgr.playFreeSpinNum(m_iFreeTime);
                    }
                    else if (m_iTick == 50)
                    {
                        GameRoot.instance.m_game.m_MsgMgr.stopFreespin();
                        setFortMaskColor(false);
                        NextItem();
                        setGameStep(enumIGameStep.Play);
                        
                    }
                    break;

                case enumIGameStep.ChangeSecen:
                    m_iTick++;
                    // Tick 70 starts the background fade, and tick 90 reports the end of the bonus
                    // and resets everything through OverFG.
                    if (m_iTick == 70)
                    {

                        GameRoot.instance.m_game.m_BgAlpha.Ani4Play();

                    }
                    else if (m_iTick == 90)
                    {
                        GameRoot.instance.m_game.OnFGEnd();
                        OverFG();
                    }



                    break;
            }
            

        }
        #endregion
        #region FreeData
        /// <summary>
        /// Receives the bonus data: one grid per round, the boom list and the item list. The lists
        /// are kept by reference, not copied, and NextItem runs at once so that Fortindex is ready.
        /// It has to come before the first Stop, since setData reads m_freeList[0].
        /// </summary>
        public void rxDate( List<List<int>> freeData, List<int> boom , List<FreeItem> aryItem)
        {
            GameRoot.instance.m_game.m_ComboScore.ComboReset();
            m_freeList = freeData;
            m_aryBoom = boom;
            GameRoot.instance.printLog(m_aryBoom, "freeGameBomp");
            m_item = aryItem;
            NextItem();
        }
        /// <summary>
        /// Builds Fortindex with ItemType of item 0 minus one in the middle and random values on
        /// both sides. Random.Range with int arguments excludes the upper bound, so the outer
        /// values are 0 or 1. For example, ItemType 2 gives [r, 1, r].
        /// </summary>
        void NextItem() {
            Fortindex = new List<int>();
            for (int i = 0; i < 3; i++) {                
                if (i == 1) {
                    Fortindex.Add(m_item[0].ItemType-1);
                } else {
                    Fortindex.Add(Random.Range(0, 2));
                }               
            }
        }
        /// <summary>
        /// Takes the first grid as this round's grid, points the bar at it, and passes it with the
        /// boom list and the items to m_MissionList. With an empty m_freeList, the read of index 0
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        void setData()
        {
            m_aryGrid = m_freeList[0];            
            m_Bar.SetTarget(m_aryGrid);
            List<int> testFreeArr = new List<int>();

            testFreeArr = m_aryBoom;
            m_MissionList.setFreeGrid(m_freeList[0], testFreeArr, GameRoot.instance.m_GameControl.totalBetValue, true, false, true);
            m_MissionList.setFreeItem(m_item);
        }
        /// <summary>
        /// Drops the finished round's grid. An empty list is left as it is.
        /// </summary>
        void NextGrid()
        {
            if (m_freeList.Count > 0)
            {
                m_freeList.RemoveAt(0);
            }
        }
        /// <summary>
        /// Maps a pool index to the tick of its swirl: 0 to 80, 1 to 92, 2 to 102, 3 to 112 and 4
        /// to 132. Any other index leaves m_iWaterStopTime unchanged.
        /// </summary>
        private void SetWaterPoolTime(int index) {
            if (index == 0)
            {
                m_iWaterStopTime = 80;
            }
            else if (index == 1)
            {
                m_iWaterStopTime = 92;
            }
            else if (index == 2)
            {
                m_iWaterStopTime = 102;
            }
            else if (index == 3)
            {
                m_iWaterStopTime = 112;
            }
            else if (index == 4)
            {
                m_iWaterStopTime = 132;
            }
        }
        #endregion

        #region Ani Function
        /// <summary>
        /// Coroutine form of PlaySwirIconIndex0_. After about 0.01 seconds it shrinks the first
        /// swirl's cells, sets water state 1 and loads the second stop time from iWaterPool[1].
        /// </summary>
        public IEnumerator PlaySwirIconIndex0() {
            yield return new WaitForSeconds(0.01f);
            for (int i = 0; i < m_MissionList.m_aryWaterItem[0].Count; i ++) {
                m_Bar.playIconScale0(m_MissionList.m_aryWaterItem[0][i]);
            }
            m_iWaterState = 1;
            SetWaterPoolTime(m_item[0].iWaterPool[1]);
        }
        /// <summary>
        /// Same as PlaySwirIconIndex1_ after a 0.01 second wait. It changes no state, because
        /// WaterRoll's own ticks finish the step.
        /// </summary>
        public IEnumerator PlaySwirIconIndex1()
        {
            yield return new WaitForSeconds(0.01f);
            for (int i = 0; i < m_MissionList.m_aryWaterItem[1].Count; i++)
            {
                m_Bar.playIconScale0(m_MissionList.m_aryWaterItem[1][i]);
            }
        }
        /// <summary>
        /// Immediate form. Setting m_iWaterState to 1 is what lets WaterRoll go on to the second
        /// swirl.
        /// </summary>
        public void PlaySwirIconIndex0_() {
            for (int i = 0; i < m_MissionList.m_aryWaterItem[0].Count; i++)
            {
                m_Bar.playIconScale0(m_MissionList.m_aryWaterItem[0][i]);
            }
            m_iWaterState = 1;
            SetWaterPoolTime(m_item[0].iWaterPool[1]);
        }
        public void PlaySwirIconIndex1_() {
            for (int i = 0; i < m_MissionList.m_aryWaterItem[1].Count; i++)
            {
                m_Bar.playIconScale0(m_MissionList.m_aryWaterItem[1][i]);
            }
        }
        #endregion
        #region Ani Play Over
        /// <summary>
        /// Acts only while an item is in play, moving to Shark. Otherwise the reel stop is ignored
        /// and the fort bar callbacks drive the round.
        /// </summary>
        public void OnBarStop()
        {
            if (!m_bItem)
            {
            }
            else
            {
                setGameStep(enumIGameStep.Shark);
            }
           
        }
        public void OnBarStart()
        {
        }
        /// <summary>
        /// Move-end handler for the fish effect, registered in Start. It starts the burst on the
        /// cell it receives.
        /// </summary>
        void OnfishMoveOver(int index) {
            GameRoot.instance.m_game.m_IconAni.playFishBoom(index);
        }
        /// <summary>
        /// Shrinks a cell after its burst and counts it. When the count equals the number of item
        /// cells, Torpedo moves to state 1 with m_iTick at 0; with three item cells, the third call
        /// makes the switch. A count that never matches leaves Torpedo waiting.
        /// </summary>
        public void OnFishBoomScale0(int index) {
            m_Bar.playIconScale0(index);
            m_iFishBoomCount++;
            if (m_MissionList.m_aryItemAniIndex.Count == m_iFishBoomCount)
            {
                m_iTorpedoState = 1;
                m_iTick = 0;
            }            
        }
        /// <summary>
        /// Clears the current and pending grids. Unity also calls a MonoBehaviour method named
        /// Reset in the editor when the component is added or reset.
        /// </summary>
        void Reset()
        {
            m_aryGrid.Clear();
            m_freeList.Clear();
        }

        /// <summary>
        /// Restores all icon alpha and stops every icon animation. It is used at Play entry, in
        /// FreeSpinAdd and in OverFG.
        /// </summary>
        public void CloseMaskLineAni() {
            m_Bar.setAllIconAlpha();
            GameRoot.instance.m_game.m_IconAni.stopAllAni();
        }
        #endregion
        #region Fort Ani
        /// <summary>
        /// End delegate of the fort bar, set in Start. It dims the bar and plays the shine for the
        /// middle icon; OnFortAniEnd is that animation's end delegate.
        /// </summary>
        void OnFortBarStop() {
            setFortMaskColor(true);
            m_FortAni.PlayShinee(Fortindex[1]);
        }
        /// <summary>
        /// Chooses the item step from item 0: type 1 gives Torpedo, and any other type gives
        /// WaterRoll.
        /// </summary>
        void OnFortAniEnd() {
            if (m_item[0].ItemType == 1)
            {
                setGameStep(enumIGameStep.Torpedo);
            }
            else {
                setGameStep(enumIGameStep.WaterRoll);
            }
        }
        #endregion
        #region OverFreeGame
        /// <summary>
        /// Restores the state the bonus began with: a new CMissionList, five free spins, cleared
        /// flags and counters, and reset effects. Clearing m_bTick means tick() does nothing until
        /// OnSceneOver starts the next bonus. m_freeList and m_item are left as they are until
        /// rxDate replaces them.
        /// </summary>
        void OverFG() {
            setFortMaskColor(false);
            m_MissionList = new CMissionList();
            m_iFreeTime = 5;
            m_lTotalMoney = 0;
            m_bItem = false;
            bFreeAni = false;
            m_Bar.setInitFreeIcon();
            GameRoot.instance.m_game.m_MsgMgr.setFreeSpinNum(5);
            m_bTick = false;
            m_iTick = 0;
            m_iScoreStep = 0;
            m_iWaterStopTime = 0;
            m_iWaterState = 0;
            m_iTorpedoState = 0;
            m_iFishBoomCount = 0;
            m_FgBoomBullet.StopFishNet();
            m_FortAni.Reset();
            m_OddNumber.Reset();
            GameRoot.instance.m_game.m_IconAni.CloseSwirl();
            CloseMaskLineAni();
        }
        /// <summary>
        /// Starts a bonus by enabling ticks and entering Wait, which hands over to FreeSpin after
        /// 30 ticks.
        /// </summary>
        public void OnSceneOver() {
            m_bTick = true;  
            setGameStep(enumIGameStep.Wait);
        }
        #endregion
        private void OnGUI()
        {
        }
    }   
}
