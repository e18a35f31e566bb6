/*
 * Runs the 18-cell board as a state machine counted in frames. initFrameMachina finds the cells
 * and helper widgets and lays them out. animationStart begins a round, standardStart loads each
 * cell's server result and the encoded show script, and Update calls tick once per frame. tick
 * first advances every cell, then steps the show chosen by m_iAnimateName, but only while no cell
 * has an animation type other than 999; while cells are busy it runs only small client-side parts.
 * Each show ends by calling parseAndPlayResultAnimate, which reads the next script record into dd
 * for tick to use, or, once the script is used up, starts the payout show that hands off to
 * RunScore.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Game20
{
    public class CFrameMachina : MonoBehaviour {

        /// <summary>
        /// Must be assigned before initFrameMachina runs, which reads its m_PrefabLine and passes
        /// its GameObject to the history component; it is also used for sounds, the bonus flag and
        /// the score hand-off.
        /// </summary>
        public Game20Main m_mother;	//!< 主程序
        /// <summary>
        /// Used as a working pointer during init, so afterwards it is left on the last cell set up
        /// (index 17).
        /// </summary>
        public CFrameSingleUnit m_FrameSingleUnit;	//!< 單一輪子
        /// <summary>
        /// Holds the cells in index order: column 0 is 0–3, column 1 is 4–6, column 2 is 7–10,
        /// column 3 is 11–13 and column 4 is 14–17. The line tables and the byte offsets of record
        /// 254 depend on this order.
        /// </summary>
        private ArrayList m_aryFrames = new ArrayList(18);	//!< 18個輪子集合

        public CHistoryMachina m_HistoryMachina;	//!< 歷史紀錄機台
        public CLineShower m_LineShower;	//!< 線標位置顯示元件
        public CContinueKotoba m_ContinueKotoba;	//!< 連轉提示語表演元件
        public UISprite m_spritrKotoba;	//!< 連轉提示語轉數元件

        /// <summary>
        /// Multiplied into every history amount: line wins by the record's two-byte multiplier, G
        /// wins by 10, 400 or 1200 times the count, and continue rounds by 2 times the count.
        /// </summary>
        public long m_iSingleBet;	//!< 單線下注金額
        /// <summary>
        /// Script handed over in standardStart; its read position is the cursor through the show
        /// records.
        /// </summary>
        private ByteArray m_resultAnimate;	//!< 當下結果表演
        /// <summary>
        /// One flag per cell marking cells the opening sweep has already started; index 0 is
        /// claimed directly and findUntouched claims the rest.
        /// </summary>
        private List<bool> m_aryTouchedFrame = new List<bool>();

        // 動畫控制變數
        private int m_iAnimateName = 999;	//!< 目前表演名稱
        /// <summary>
        /// Phase of show 0 (0 wait, 1 sweep, 2 finish); in show 3, value 1 means the spin sound is
        /// still pending.
        /// </summary>
        private int m_iAnimateStep;	//!< 目前表演步驟
        /// <summary>
        /// Frame counter of the current show; each show compares it with fixed frame numbers to
        /// trigger its steps, and setting it to 0 restarts that timeline.
        /// </summary>
        private int m_iAnimateDelay;	//!< 目前表演耽誤幀數
        /// <summary>
        /// Cells started in the opening sweep; it starts at 1 for cell 0, and 18 means every cell
        /// has been started.
        /// </summary>
        private int m_iAnimateFlag;	//!< 標準化表演使用記錄數量
        private int m_iTemp;	//!< 線標起始結束領獎表演用暫存變數
        private bool m_bHalfSpeed;	//!< 是否為半速表演
        private bool m_bNoAnimate;	//!< 所有輪子皆無表演暫存布林變數
        private bool m_bGotBounty;	//!< 是否有得獎暫存布林變數
        /// <summary>
        /// Counts jobDone calls; reaching the cell count moves the opening show to step 2.
        /// </summary>
        private int m_iCount;	//!< 表演工作計數器
        /// <summary>
        /// Bytes of the record last read by parseAndPlayResultAnimate. tick reads these same bytes
        /// later in the show (dd[1], dd[2], …), so they stay valid until the next parse replaces
        /// them.
        /// </summary>
        private ByteArray dd = new ByteArray(); // 暫存變數

        /// <summary>
        /// Number of MissionWork calls expected before a completion sound. It grows by one for each
        /// cell set to animate by a 254 record or by the payout show.
        /// </summary>
        private int iWorkingCount;  // 工作進度暫存器
        /// <summary>
        /// MissionWork calls since the last completion.
        /// </summary>
        private int iTemp;
        /// <summary>
        /// Loop index shared as a field by all of tick's loops, so each loop overwrites it.
        /// </summary>
        private int SetIndext;


        /// <summary>
        /// 初始化輪子機台
        /// </summary>
        public void initFrameMachina()
        {
            // Every lookup uses a fixed path under the scene root. If a path is missing, Find
            // returns null and the following gameObject access throws, so the hierarchy must match
            // these names.
            UIWidget ContinueKotobaWidget = transform.root.Find("Game20Main/ContinueKotoba").gameObject.GetComponent<UIWidget>();
            this.m_ContinueKotoba = ContinueKotobaWidget.gameObject.GetComponentInChildren<CContinueKotoba>();
            this.m_spritrKotoba = transform.root.Find("Game20Main/ContinueKotoba/spriteContinueKotoba").gameObject.GetComponent<UISprite>();
            // The continue banner starts hidden; show 3 turns it on.
            this.m_ContinueKotoba.gameObject.SetActive(false);
            UIWidget historyWidget = transform.root.Find("Game20Main/history").gameObject.GetComponent<UIWidget>();
            this.m_HistoryMachina = historyWidget.gameObject.GetComponentInChildren<CHistoryMachina>();
            this.m_HistoryMachina.inithistoryMachina(this.m_mother.gameObject);

            // iCount carries the running cell index across all five loops, so the object named
            // FrameUnitN ends up at index N of m_aryFrames.
            int iCount = 0;	//!< GameObject 計數器
            // Column x positions step by 111 from 137 (137, 248, 359, 470, 581). Four-cell columns
            // start at y 123 and step down by 129 (123, -6, -135, -264).
            float iPosY = 123;	//!< GameObject Y 軸座標
            int iPosX = 137;	//!< GameObject X 軸座標

            for (int turn = 0; turn < 4; ++turn)	//!< 第一排牌共4張
            {
                // Column 0 can build the name from turn because iCount equals turn in this first
                // loop.
                UIWidget t_frameWidget = transform.root.Find("Game20Main/Frame/FrameUnit" + turn.ToString()).gameObject.GetComponent<UIWidget>();
                t_frameWidget.depth = 1;
                this.m_FrameSingleUnit = t_frameWidget.GetComponentInChildren<CFrameSingleUnit>();
                this.m_FrameSingleUnit.transform.localPosition = new Vector3(iPosX, iPosY - turn * 129f, 0f);
                this.m_FrameSingleUnit.initFrameSingleUnit(t_frameWidget.name, this);
                this.m_FrameSingleUnit.setToInitialStatus();
                m_aryFrames.Add(this.m_FrameSingleUnit);
                iCount++;
            }
            for (int turn = 0; turn < 3; ++turn) //!< 第二排3張
            {
                UIWidget t_frameWidget = transform.root.Find("Game20Main/Frame/FrameUnit" + iCount.ToString()).gameObject.GetComponent<UIWidget>();
                t_frameWidget.depth = 1;
                this.m_FrameSingleUnit = t_frameWidget.GetComponentInChildren<CFrameSingleUnit>();
                // Simplifies to 59 - turn * 129, giving 59, -70 and -199, so three-cell columns
                // start 64 below the four-cell columns and sit between their rows.
                this.m_FrameSingleUnit.transform.localPosition = new Vector3(iPosX + 111f, 59f - (turn + 1) * 129f + 129, 0f);
                this.m_FrameSingleUnit.initFrameSingleUnit(t_frameWidget.name, this);
                this.m_FrameSingleUnit.setToInitialStatus();
                m_aryFrames.Add(this.m_FrameSingleUnit);
                iCount++;
            }
            for (int turn = 0; turn < 4; ++turn)	//!< 第三排4張
            {
                UIWidget t_frameWidget = transform.root.Find("Game20Main/Frame/FrameUnit" + iCount.ToString()).gameObject.GetComponent<UIWidget>();
                t_frameWidget.depth = 1;
                this.m_FrameSingleUnit = t_frameWidget.GetComponentInChildren<CFrameSingleUnit>();
                this.m_FrameSingleUnit.transform.localPosition = new Vector3(iPosX + 222f, iPosY - turn * 129f, 0f);
                this.m_FrameSingleUnit.initFrameSingleUnit(t_frameWidget.name, this);
                this.m_FrameSingleUnit.setToInitialStatus();
                m_aryFrames.Add(this.m_FrameSingleUnit);
                iCount++;
            }
            for (int turn = 0; turn < 3; ++turn) //!< 第四排3張
            {
                UIWidget t_frameWidget = transform.root.Find("Game20Main/Frame/FrameUnit" + iCount.ToString()).gameObject.GetComponent<UIWidget>();
                t_frameWidget.depth = 1;
                this.m_FrameSingleUnit = t_frameWidget.GetComponentInChildren<CFrameSingleUnit>();
                this.m_FrameSingleUnit.transform.localPosition = new Vector3(iPosX + 333f, 59f - (turn + 1) * 129f + 129, 0f);
                this.m_FrameSingleUnit.initFrameSingleUnit(t_frameWidget.name, this);
                this.m_FrameSingleUnit.setToInitialStatus();
                m_aryFrames.Add(this.m_FrameSingleUnit);
                iCount++;
            }
            for (int turn = 0; turn < 4; ++turn) //!< 第五排4張
            {
                UIWidget t_frameWidget = transform.root.Find("Game20Main/Frame/FrameUnit" + iCount.ToString()).gameObject.GetComponent<UIWidget>();
                t_frameWidget.depth = 1;
                this.m_FrameSingleUnit = t_frameWidget.GetComponentInChildren<CFrameSingleUnit>();
                this.m_FrameSingleUnit.transform.localPosition = new Vector3(iPosX + 444f, iPosY - turn * 129f, 0f);
                this.m_FrameSingleUnit.initFrameSingleUnit(t_frameWidget.name, this);
                this.m_FrameSingleUnit.setToInitialStatus();
                m_aryFrames.Add(this.m_FrameSingleUnit);
                iCount++;
            }
            // Sized to the 18 cells, because findUntouched indexes it up to 17.
            for (int j = 0; j < 18; ++j) // 初始化18個小輪子的觸發狀態暫緩陣列
            {
                m_aryTouchedFrame.Add(false);
            }
            // Empty placeholder until standardStart supplies the round's script.
            this.m_resultAnimate = new ByteArray();

            // 設定線標GameObject 初始化線標出現元件
            UIWidget LineWidget = transform.root.Find("Game20Main/Line").gameObject.GetComponent<UIWidget>();
            // The line panel gets a fixed scale, position and name, then a CLineShower added at
            // runtime. Each call adds another such component, so initFrameMachina should run once
            // per scene.
            LineWidget.transform.localScale = new Vector3(1f, 1f, 1f);
            LineWidget.transform.localPosition = new Vector3(0f, 0f, 0f);
            LineWidget.name = "m_LinePanel";
            this.m_LineShower = LineWidget.gameObject.AddComponent<CLineShower>();
            this.m_LineShower.initLineShower(this.m_mother.m_PrefabLine);
        }

        public void brightAllSlot()	// 強制所有輪子呈現亮的狀態
        {
            for (int j = 0; j < this.m_aryFrames.Count; j++)
            {
                ((CFrameSingleUnit)this.m_aryFrames[j]).brighten();
            }
        }

        /// <summary>
        /// Every show calls this first so it can light only its own cells afterwards.
        /// </summary>
        public void darkenAllSlot()	// 強制所有輪子呈現暗的狀態
        {
            for (int j = 0; j < this.m_aryFrames.Count; j++)
            {
                ((CFrameSingleUnit)this.m_aryFrames[j]).darken();
            }
        }

        /// <summary>
        /// Copies one style number per cell from greeds, in index order. greeds needs at least as
        /// many entries as there are cells, each a boxed int; the unboxing cast throws on any other
        /// type.
        /// </summary>
        public void forceToDirectPosition(ArrayList greeds)
        {
            for (int j = 0; j < this.m_aryFrames.Count; j++)
            {
                ((CFrameSingleUnit)this.m_aryFrames[j]).setCurrentStyle((int)greeds[j]);
            }
        }

        /// <summary>
        /// Same per-cell style copy, but each cell also returns to its initial status and the board
        /// goes idle (999), so tick plays no show afterwards.
        /// </summary>
        public void forceInitial(ArrayList greeds)
        {
            for (int j = 0; j < this.m_aryFrames.Count; j++)
            {
                ((CFrameSingleUnit)this.m_aryFrames[j]).setCurrentStyle((int)greeds[j]);
                ((CFrameSingleUnit)this.m_aryFrames[j]).setToInitialStatus();
            }
            this.m_iAnimateName = 999;
        }

        /// <summary>
        /// Called once per finished cell. After the 18th call the counter resets and show 0 moves
        /// to step 2, where tick dims the board and parses the script.
        /// </summary>
        public void jobDone()	// 工作進度1直接交給這個方法
        {
            this.m_iCount++;
            if (this.m_iCount == this.m_aryFrames.Count)
            {
                this.m_iAnimateStep = 2;
                this.m_iCount = 0;
            }
        }

        /// <summary>
        /// reset first clears any running show. Each cell then gets animation type 2, so tick waits
        /// until all cells are back at 999 before it counts the 20-frame wait of step 0.
        /// </summary>
        public void animationStart()	// 異常表演開始
        {
            this.m_mother.playSound(6);

            this.reset();
            this.m_iAnimateName = 0;
            this.m_iAnimateStep = 0;
            this.m_iAnimateDelay = 0;
            m_HistoryMachina.setText(0);
            for (int j = 0; j < this.m_aryFrames.Count; j++)
            {
                ((CFrameSingleUnit)this.m_aryFrames[j]).brighten();
                ((CFrameSingleUnit)this.m_aryFrames[j]).m_iAnimateType = 2;
                ((CFrameSingleUnit)this.m_aryFrames[j]).m_bAniStop = false;
            }
        }

        public void standardStart(ByteArray iresult, ByteArray iresultAnimate, bool igotBounty)	// 標準化客戶端表演開始
        {
            for (int j = 0; j < this.m_aryFrames.Count; j++)
            {
                ((CFrameSingleUnit)this.m_aryFrames[j]).m_bAniStop = true;
                // Appends four random scene values to each cell and then writes that cell's server
                // result into slot 0. iresult needs one entry per cell, in index order.
                for (int i = 0; i < 4; i++)
                {
                    ((CFrameSingleUnit)this.m_aryFrames[j]).m_aryScenes.Add(NGUITools.RandomRange(0, 26));
                }
                ((CFrameSingleUnit)this.m_aryFrames[j]).m_aryScenes[0] = (int)iresult[j];
            }
            // The script is kept by reference and rewound. igotBounty later picks which branch the
            // payout show plays.
            this.m_resultAnimate = iresultAnimate;
            this.m_resultAnimate.position = 0;
            this.m_bGotBounty = igotBounty;
        }

        /// <summary>
        /// Draws a random index from 1 and checks it and the next three, wrapping from past 17 back
        /// to 1. It marks and returns the first unclaimed one; otherwise it draws again. Index 0 is
        /// never returned, since the sweep claims it directly. The loop exits only when it finds an
        /// unclaimed index, so between resets it can serve at most 17 calls; the sweep makes
        /// exactly 17 (flag 1 to 18).
        /// </summary>
        private int findUntouched()	// 尋找伺服器表演中未被使用的機台 枠
        {
            int rand = 0;
            while (true)
            {
                rand = NGUITools.RandomRange(1, 17);
                if (rand > 17)
                {
                    rand = 1;
                }
                if (!this.m_aryTouchedFrame[rand])
                {
                    this.m_aryTouchedFrame[rand] = true;
                    return rand;
                }
                rand++;
                if (rand > 17)
                {
                    rand = 1;
                }
                if (!this.m_aryTouchedFrame[rand])
                {
                    this.m_aryTouchedFrame[rand] = true;
                    return rand;
                }
                ++rand;
                if (rand > 17)
                {
                    rand = 1;
                }
                if (!this.m_aryTouchedFrame[rand])
                {
                    this.m_aryTouchedFrame[rand] = true;
                    return rand;
                }
                ++rand;
                if (rand > 17)
                {
                    rand = 1;
                }
                if (!this.m_aryTouchedFrame[rand])
                {
                    this.m_aryTouchedFrame[rand] = true;
                    return rand;
                }
            }
        }

        /// <summary>
        /// Reads one record, sets up the matching show and returns. tick calls this again when that
        /// show ends, so the script plays one record per show until the cursor passes its end.
        /// </summary>
        public void parseAndPlayResultAnimate()	// 開始表演伺服器表演
        {
            this.darkenAllSlot();
            if (this.m_resultAnimate.position < this.m_resultAnimate.Count)	//!< 預測過大則重置
            {
                // Peeks at the type byte and steps back, so the whole record, type included, is
                // copied into dd from dd[0].
                int t_type = this.m_resultAnimate.readUnsignedByte();
                m_resultAnimate.position--;
                // 線標表演
                if (t_type >= 201 && t_type <= 220)
                {
                    this.dd = new ByteArray();	//!< 線標起始結束座標
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());

                    this.m_LineShower.gameObject.SetActive(true);
                    this.setLine(this.dd[0] - 200);
                    this.m_iAnimateDelay = 0;
                    this.m_iAnimateName = 1;
                    m_mother.playSound(4);
                }
                // 連線5G表演
                if (t_type == 233)
                {
                    // G records list cells to light after the type and count bytes: 233 has three
                    // positions, 234 four and 235 five. Each position indexes m_aryFrames
                    // directly, so it must be 0–17.
                    this.dd = new ByteArray();
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< 元件類型
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< 連線G數
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< G1位置
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< G2位置
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< G3位置
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[2]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[2]]).brighten();
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[3]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[3]]).brighten();
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[4]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[4]]).brighten();

                    this.m_iAnimateDelay = 0;
                    this.m_iAnimateName = 2;
                    m_mother.playSound(7);
                }
                else if (t_type == 234)
                {
                    // Same as 233 with a fourth lit cell.
                    this.dd = new ByteArray();
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< 元件類型
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< 連線G數
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< G1位置
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< G2位置
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< G3位置
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< G4位置
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[2]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[2]]).brighten();
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[3]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[3]]).brighten();
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[4]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[4]]).brighten();
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[5]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[5]]).brighten();

                    this.m_iAnimateDelay = 0;
                    this.m_iAnimateName = 2;
                    m_mother.playSound(7);
                }
                else if (t_type == 235)
                {
                    // Same as 233 with five lit cells.
                    this.dd = new ByteArray();
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< 元件類型
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< 連線G數
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< G1位置
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< G2位置
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< G3位置
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< G4位置
                    this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());	//!< G5位置
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[2]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[2]]).brighten();
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[3]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[3]]).brighten();
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[4]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[4]]).brighten();
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[5]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[5]]).brighten();
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[6]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)this.m_aryFrames[this.dd[6]]).brighten();

                    this.m_iAnimateDelay = 0;
                    this.m_iAnimateName = 2;
                    m_mother.playSound(7);
                }
                // 連轉表演
                else if (t_type == 254)
                {
                    // Continue record of 21 bytes: dd[1] is the count used in the history amount,
                    // dd[2] the round number, and dd[3]–dd[20] one style per cell 0–17. Example:
                    // if only dd[5] and dd[9] differ from 255, cells 2 and 6 get new styles and
                    // spin, and iWorkingCount rises by 2.
                    this.dd = new ByteArray();
                    for (int i = 0; i < 21; i++)
                    {
                        this.dd.writeByte(this.m_resultAnimate.readUnsignedByte());
                    }
                    // A value of 255 leaves that cell's style and animation unchanged.
                    for (int j = 3; j < 21; j++)
                    {
                        if (this.dd[j] != 255)
                        {
                            ((CFrameSingleUnit)this.m_aryFrames[j - 3]).setCurrentStyle(this.dd[j]);
                            ((CFrameSingleUnit)this.m_aryFrames[j - 3]).m_iAnimateType = 4;
                            iWorkingCount++;
                        }
                    }
                    m_mother.playSound(2);
                    this.m_iAnimateDelay = 0;
                    // Step 1 lets tick's busy branch play the spin sound 10 frames in.
                    this.m_iAnimateStep = 1;
                    this.m_iAnimateName = 3;
                }
            }
            else	//!< 預測過大，無動作時直接進入未領獎動畫
            {
                // Script used up: outside test mode, sends the one-byte message 22 and refreshes
                // the history data before the payout show.
                if (!Game20Main.m_bTestMod)
                {
                    GameNetworkMgr.Current.Transmit(new byte[] { 22 });	//!< 發送領獎協定
                    this.m_mother.updateHistoricalData();
                }

                // The bonus flag is cleared before the payout; within this class, only a continue
                // record of round 4 or more sets it.
                this.m_mother.m_bBonus = false;
                this.m_iAnimateDelay = 0;
                this.m_mother.playSound(13);
                this.m_iAnimateName = 6;
            }
        }

        /// <summary>
        /// Every call counts, whatever the state. When the count reaches iWorkingCount, a
        /// state-specific sound plays and the count restarts. States 11 and 2 also clear
        /// iWorkingCount; state 1 keeps it, so the same number of calls can complete again.
        /// Example: after a 254 record starts 5 cells, the fifth call with state 11 plays sound 16
        /// and zeroes both counters.
        /// </summary>
        public void MissionWork(int _State)	// 任務操作及進度處理
        {
            iTemp++;

            if (_State == 1)
            {
                if (iTemp == iWorkingCount)
                {
                    iTemp = 0;
                    m_mother.playSound(1);
                }
            }
            else if (_State == 11)
            {
                if (iTemp == iWorkingCount)
                {
                    iTemp = 0;
                    iWorkingCount = 0;
                    m_mother.playSound(16);
                }
            }
            else if (_State == 2)
            {
                if (iTemp == iWorkingCount)
                {
                    iTemp = 0;
                    iWorkingCount = 0;
                    m_mother.playSound(11);
                }
            }
        }

        private void setLine(int index)	// 線標位置設定
        {
            int speed = 0;
            this.darkenAllSlot();
            List<int> listSetting_temp = new List<int>();
            listSetting_temp = this.getFrameSeting(index);
            switch (index)
            {
                case 1:
                    //	======================第五排==========================
                    this.m_LineShower.setLine(0, speed, 148);
                    break;
                case 2:
                    this.m_LineShower.setLine(1, speed, 80);
                    break;
                case 3:
                    this.m_LineShower.setLine(0, speed, 18);
                    break;
                case 4:
                    this.m_LineShower.setLine(1, speed, -50);
                    break;
                case 5:
                    this.m_LineShower.setLine(0, speed, -115);
                    break;
                case 6:
                    this.m_LineShower.setLine(1, speed, -180);
                    break;
                case 7:
                    //	======================第四排==========================
                    this.m_LineShower.setLine(2, speed, 115);
                    break;
                case 8:
                    this.m_LineShower.setLine(3, speed, 110);
                    break;
                case 9:
                    this.m_LineShower.setLine(2, speed, -20);
                    break;
                case 10:
                    this.m_LineShower.setLine(3, speed, -20);
                    break;
                case 11:
                    this.m_LineShower.setLine(2, speed, -145);
                    break;
                case 12:
                    this.m_LineShower.setLine(3, speed, -145);
                    break;
                case 13:
                    //	======================第三排==========================
                    this.m_LineShower.setLine(4, speed, 50);
                    break;
                case 14:
                    this.m_LineShower.setLine(5, speed, 50);
                    break;
                case 15:
                    this.m_LineShower.setLine(4, speed, -85);
                    break;
                case 16:
                    this.m_LineShower.setLine(5, speed, -85);
                    break;
                case 17:
                    this.m_LineShower.setLine(6, speed, 80);
                    break;
                case 18:
                    this.m_LineShower.setLine(6, speed, -50);
                    break;
                case 19:
                    //	======================第二排==========================
                    this.m_LineShower.setLine(7, speed, -110);
                    break;
                case 20:
                    this.m_LineShower.setLine(7, speed, 15);
                    break;
                default:
                    this.m_LineShower.setLine(0, speed, 18);
                    break;
            }
            //==============================設定亮輪子==============================
            for (int i = 0; i < listSetting_temp.Count; i++)
            {
                ((CFrameSingleUnit)this.m_aryFrames[listSetting_temp[i]]).brighten();
            }
        }

        /// <summary>
        /// Returns the five cell indexes of line iLine, one per column in ascending order (0–3,
        /// 4–6, 7–10, 11–13, 14–17). It builds a new list on each call.
        /// </summary>
        private List<int> getFrameSeting(int iLine)
        {
            List<int> listSetting_temp = new List<int>();

            switch (iLine)
            {
                case 1:
                    listSetting_temp = new List<int>() { 0, 4, 7, 11, 14 };//第1條線
                    break;
                case 2:
                    listSetting_temp = new List<int>() { 1, 4, 8, 11, 15 };//第2條線
                    break;
                case 3:
                    listSetting_temp = new List<int>() { 1, 5, 8, 12, 15 };	//第3條線
                    break;
                case 4:
                    listSetting_temp = new List<int>() { 2, 5, 9, 12, 16 };	//第4條線
                    break;
                case 5:
                    listSetting_temp = new List<int>() { 2, 6, 9, 13, 16 };	//第5條線
                    break;
                case 6:
                    listSetting_temp = new List<int>() { 3, 6, 10, 13, 17 };	//第6條線
                    break;
                case 7:
                    listSetting_temp = new List<int>() { 0, 4, 8, 11, 14 };	//第7條線
                    break;
                case 8:
                    listSetting_temp = new List<int>() { 1, 4, 7, 11, 15 };	//第8條線
                    break;
                case 9:
                    listSetting_temp = new List<int>() { 1, 5, 9, 12, 15 };	//第9條線
                    break;
                case 10:
                    listSetting_temp = new List<int>() { 2, 5, 8, 12, 16 };	//第10條線
                    break;
                case 11:
                    listSetting_temp = new List<int>() { 2, 6, 10, 13, 16 };	//第11條線
                    break;
                case 12:
                    listSetting_temp = new List<int>() { 3, 6, 9, 13, 17 };	//第12條線
                    break;
                case 13:
                    listSetting_temp = new List<int>() { 0, 4, 8, 12, 16 };	//第13條線
                    break;
                case 14:
                    listSetting_temp = new List<int>() { 2, 5, 8, 11, 14 };	//第14條線
                    break;
                case 15:
                    listSetting_temp = new List<int>() { 1, 5, 9, 13, 17 };	//第15條線
                    break;
                case 16:
                    listSetting_temp = new List<int>() { 3, 6, 9, 12, 15 };	//第16條線
                    break;
                case 17:
                    listSetting_temp = new List<int>() { 0, 4, 8, 12, 15 };	//第17條線
                    break;
                case 18:
                    listSetting_temp = new List<int>() { 1, 5, 9, 13, 16 };	//第18條線
                    break;
                case 19:
                    listSetting_temp = new List<int>() { 2, 5, 9, 13, 17 };	//第19條線
                    break;
                case 20:
                    listSetting_temp = new List<int>() { 1, 4, 8, 12, 16 };	//第20條線
                    break;
                default:
                    listSetting_temp = new List<int>() { 0, 4, 7, 11, 14 };	//default是第1條線
                    break;
            }
            return listSetting_temp;
        }

        /// <summary>
        /// Unity calls Update once per frame while the component is enabled, so every show delay is
        /// counted in rendered frames.
        /// </summary>
        private void Update()	// 每幀做更新
        {
            this.tick();	// 執行增加表演朝數回合
        }

        /// <summary>
        /// 此方法內為每幀動畫控制
        /// </summary>
        public void tick()
        {
            // Advances every cell first, so the idle check below sees this frame's state.
            SetIndext = 0;
            while (SetIndext < this.m_aryFrames.Count)	//!< 每幀每個輪子都做幀數更新
            {
                ((CFrameSingleUnit)this.m_aryFrames[SetIndext]).tick();
                SetIndext++;
            }
            SetIndext = 0;

            // The check stops at the first busy cell. The main shows advance only when all cells
            // are at 999, so a show's delay freezes while any cell is animating.
            this.m_bNoAnimate = true;
            while (SetIndext < this.m_aryFrames.Count)	//!< 每幀檢查18個小輪子是否無動畫
            {
                if (((CFrameSingleUnit)this.m_aryFrames[SetIndext]).m_iAnimateType != 999)
                {
                    this.m_bNoAnimate = false;
                    break;
                }
                SetIndext++;
            }
            if (this.m_bNoAnimate)
            {
                // Step 0 waits 20 idle frames. It then clears the claims, starts cell 0 and marks
                // it claimed, and the busy branch below starts one more cell per frame.
                if (this.m_iAnimateName == 0)	//!< 異常表演
                {
                    if (this.m_iAnimateStep == 0)
                    {
                        this.m_iAnimateDelay++;
                        if (this.m_iAnimateDelay == 20)
                        {
                            this.m_iAnimateStep = 1;
                            this.m_iAnimateDelay = 0;
                            for (SetIndext = 0; SetIndext < this.m_aryTouchedFrame.Count; SetIndext++)
                            {
                                this.m_aryTouchedFrame[SetIndext] = false;
                            }
                            if (this.m_aryFrames[0] != null)
                            {
                                ((CFrameSingleUnit)this.m_aryFrames[0]).m_iAnimateType = 0;
                            }
                            this.m_aryTouchedFrame[0] = true;
                            this.m_iAnimateFlag = 1;
                        }
                    }
                    else if (this.m_iAnimateStep == 2)
                    {
                        // Step 2 waits for all cells to finish, dims the board at frame 15, and at
                        // frame 20 goes idle and parses the first script record.
                        this.m_iAnimateDelay++;
                        if (this.m_iAnimateDelay == 15)
                        {
                            this.darkenAllSlot();
                        }
                        else if (this.m_iAnimateDelay == 20)
                        {
                            this.m_iAnimateName = 999;
                            if (this.m_HistoryMachina)
                            {
                                this.m_HistoryMachina.clearText();
                            }
                            this.parseAndPlayResultAnimate();
                        }
                    }
                }
                else if (this.m_iAnimateName == 1)	//!< 線標表演
                {
                    // Line show: frame 1 records the win, frame 31 dims the board and hides the
                    // overlay, and frame 51 parses the next record.
                    this.m_iAnimateDelay++;
                    if (this.m_iAnimateDelay == 1)
                    {
                        // dd[1] packs two values. Its tens pick the columns (3, 4, 5 repeating)
                        // and the style (1–5, three tens each); its ones give the interval.
                        // Example: dd[1] = 47 gives t_line 4, so 4 columns, style 2 and interval
                        // 7. Tens above 14 leave both at 0.
                        int t_line = this.dd[1] / 10, t_interval = this.dd[1] % 10;
                        int t_colum = 0, t_line_style = 0;
                        switch (t_line)
                        {
                            case 0:
                                t_colum = 3;
                                t_line_style = 1;
                                break;
                            case 1:
                                t_colum = 4;
                                t_line_style = 1;
                                break;
                            case 2:
                                t_colum = 5;
                                t_line_style = 1;
                                break;
                            case 3:
                                t_colum = 3;
                                t_line_style = 2;
                                break;
                            case 4:
                                t_colum = 4;
                                t_line_style = 2;
                                break;
                            case 5:
                                t_colum = 5;
                                t_line_style = 2;
                                break;
                            case 6:
                                t_colum = 3;
                                t_line_style = 3;
                                break;
                            case 7:
                                t_colum = 4;
                                t_line_style = 3;
                                break;
                            case 8:
                                t_colum = 5;
                                t_line_style = 3;
                                break;
                            case 9:
                                t_colum = 3;
                                t_line_style = 4;
                                break;
                            case 10:
                                t_colum = 4;
                                t_line_style = 4;
                                break;
                            case 11:
                                t_colum = 5;
                                t_line_style = 4;
                                break;
                            case 12:
                                t_colum = 3;
                                t_line_style = 5;
                                break;
                            case 13:
                                t_colum = 4;
                                t_line_style = 5;
                                break;
                            case 14:
                                t_colum = 5;
                                t_line_style = 5;
                                break;
                        }
                        if (this.m_HistoryMachina)
                        {
                            // The amount is the bet times dd[2] * 256 + dd[3]; with dd[2] = 1 and
                            // dd[3] = 44 that is 300 times m_iSingleBet.
                            this.m_HistoryMachina.pushRecord(t_interval, t_colum, this.m_iSingleBet * (this.dd[2] * 256 + this.dd[3]), t_line_style);
                        }
                    }
                    else if (this.m_iAnimateDelay == 31)
                    {
                        this.darkenAllSlot();
                        if (this.m_LineShower)
                        {
                            this.m_LineShower.gameObject.SetActive(false);
                        }
                    }
                    else if (this.m_iAnimateDelay == 51)
                    {
                        this.m_iAnimateName = 999;
                        this.parseAndPlayResultAnimate();
                    }
                }
                else if (this.m_iAnimateName == 2)	//!< Free 5G表演
                {
                    // G show: frame 1 records the win and dims the board, and frame 51 parses the
                    // next record.
                    this.m_iAnimateDelay++;
                    if (this.m_iAnimateDelay == 1)
                    {
                        // The multiplier is 10, 400 or 1200 by record type, times the count dd[1].
                        // Example: type 234 with dd[1] = 2 and a bet of 5 records 5 * 400 * 2 =
                        // 4000, with dd[0] - 230 = 4 as the second argument.
                        int t_type = 0; //!< 線標類型
                        if (this.dd[0] == 233)
                        {
                            t_type = 10;
                        }
                        else if (this.dd[0] == 234)
                        {
                            t_type = 400;
                        }
                        else if (this.dd[0] == 235)
                        {
                            t_type = 1200;
                        }
                        this.m_HistoryMachina.pushRecord(0, this.dd[0] - 230, this.m_iSingleBet * t_type * this.dd[1], this.dd[1]);
                        this.darkenAllSlot();
                    }
                    else if (this.m_iAnimateDelay == 51)
                    {
                        this.m_iAnimateName = 999;
                        this.parseAndPlayResultAnimate();
                    }
                }
                else if (this.m_iAnimateName == 3)	//!< 連轉表演
                {
                    // Continue show, once the spinning cells have stopped: frame 1 sets the round
                    // and records it, frames 29–37 fade the banner, frame 38 hides it and dims the
                    // board, and frame 58 parses the next record.
                    this.m_iAnimateDelay++;
                    if (this.m_iAnimateDelay == 1)
                    {
                        this.m_ContinueKotoba.setRound(this.dd[2]);
                        // Round 4 or more sets the main program's bonus flag; round 2 or more
                        // plays sound 12.
                        if (this.dd[2] >= 4)
                        {
                            m_mother.m_bBonus = true;
                        }
                        if (this.dd[2] >= 2)
                        {
                            m_mother.playSound(12);
                        }
                        this.m_spritrKotoba.alpha = 1f;
                        // The banner turns on only for a round above 0 and only if its sprite is
                        // not already visible.
                        if (this.m_spritrKotoba.isVisible == false && this.dd[2] > 0)
                        {
                            this.m_ContinueKotoba.gameObject.SetActive(true);
                        }
                        this.m_HistoryMachina.pushRecord(9, 5, this.m_iSingleBet * 2L * this.dd[1], 1);
                    }
                    else if (this.m_iAnimateDelay >= 29 && this.m_iAnimateDelay <= 37)
                    {
                        // Nine steps of 0.16 lower alpha by 1.44 in total, so the value passes
                        // zero before the banner is hidden at frame 38.
                        this.m_spritrKotoba.alpha -= 0.16f;
                    }
                    else if (this.m_iAnimateDelay == 38)
                    {
                        if (this.m_spritrKotoba.isVisible)
                        {
                            this.m_ContinueKotoba.gameObject.SetActive(false);
                        }
                        this.darkenAllSlot();
                    }
                    else if (this.m_iAnimateDelay == 58)
                    {
                        this.m_iAnimateName = 999;
                        this.parseAndPlayResultAnimate();
                    }
                }
                else if (this.m_iAnimateName == 6)	//!< 中獎領獎表演
                {
                    // The payout delay counts only on idle frames. After the cells start type 1,
                    // the later checkpoints wait until every cell has finished.
                    this.m_iAnimateDelay++;
                    if (this.m_bGotBounty)
                    {
                        // With a win: dim at frame 1; at frame 20 light every cell with type 1,
                        // counting each one in iWorkingCount; at frame 43 go idle and start
                        // RunScore(true).
                        if (this.m_iAnimateDelay == 1)			//!< 中獎-讓所有輪子都變暗
                        {
                            this.darkenAllSlot();
                        }
                        if (this.m_iAnimateDelay == 20) //!< 中獎-讓所有輪子都變亮
                        {
                            m_mother.playSound(3);
                            for (SetIndext = 0; SetIndext < this.m_aryFrames.Count; SetIndext++)
                            {
                                if (this.m_aryFrames[SetIndext] != null)
                                {
                                    ((CFrameSingleUnit)this.m_aryFrames[SetIndext]).brighten();
                                    ((CFrameSingleUnit)this.m_aryFrames[SetIndext]).m_iAnimateType = 1;
                                    this.iWorkingCount++;
                                }
                            }
                        }
                        else if (this.m_iAnimateDelay == 43)    //!< 中獎-表演結束進入盤面分數領獎
                        {
                            this.m_iAnimateName = 999;
                            m_mother.m_GameControler.RunScore(true);
                        }
                    }
                    else
                    {
                        // Without a win, the same lighting comes at frame 15, history text 1 at
                        // frame 35 and the RunScore hand-off at frame 45.
                        if (this.m_iAnimateDelay == 1)
                        {
                            m_HistoryMachina.setText(2);
                        }
                        if (this.m_iAnimateDelay == 15)	//!< 未中獎-開始讓輪子變亮
                        {
                            m_mother.playSound(3);
                            for (int j = 0; j < this.m_aryFrames.Count; j++)
                            {
                                if (this.m_aryFrames[j] != null)
                                {
                                    ((CFrameSingleUnit)this.m_aryFrames[j]).brighten();
                                    ((CFrameSingleUnit)this.m_aryFrames[j]).m_iAnimateType = 1;
                                    this.iWorkingCount++;
                                }
                            }
                        }
                        else if (this.m_iAnimateDelay == 35)    //!< 未中獎-餘額閃爍
                        {
                            if (this.m_aryFrames[17] != null)
                            {
                                if (((CFrameSingleUnit)this.m_aryFrames[17]).m_iAnimateType == 999)
                                {
                                    m_HistoryMachina.setText(1);
                                }
                            }
                        }
                        else if (this.m_iAnimateDelay == 45) //!< 未中獎-表演結束進入盤面分數領獎
                        {
                            this.m_iAnimateName = 999;
                            m_mother.m_GameControler.RunScore(true);
                        }
                    }
                }
            }
            else   // 客戶端模擬表演，在此擺放動畫投遞方法
            {
                // While cells animate, the delay reaches 1 and is reset each frame, so one
                // unclaimed cell starts per frame. Flag 2 plays sound 5 once, and flag 18 (the
                // other 17 cells started) ends step 1.
                if (this.m_iAnimateName == 0)   // 異常表演
                {
                    if (this.m_iAnimateStep == 1)
                    {
                        this.m_iAnimateDelay++;
                        if (this.m_iAnimateDelay == 1)
                        {
                            this.m_iAnimateDelay = 0;
                            if (this.m_aryFrames.Count > 0)
                            {
                                ((CFrameSingleUnit)this.m_aryFrames[this.findUntouched()]).m_iAnimateType = 0;
                            }
                            this.m_iAnimateFlag++;
                            if (this.m_iAnimateFlag == 2)
                            {
                                this.m_mother.playSound(5);
                            }
                            if (this.m_iAnimateFlag == 18)
                            {
                                this.m_iAnimateStep = 2;
                                this.m_iAnimateDelay = 0;
                            }
                        }
                    }
                }
                else if (this.m_iAnimateName == 3)
                {
                    // While the record's cells spin, plays sound 0 once after 10 frames and drops
                    // to step 0 with the delay at 0. The idle part of show 3 therefore counts from
                    // frame 1.
                    if (this.m_iAnimateStep == 1)
                    {
                        this.m_iAnimateDelay++;
                        if (this.m_iAnimateDelay == 10)
                        {
                            this.m_mother.playSound(0);
                            this.m_iAnimateStep = 0;
                            this.m_iAnimateDelay = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns to idle: no show, every cell at initial status with m_bAniStop cleared, and the
        /// overlay and banner hidden. It uses m_LineShower, m_ContinueKotoba and m_HistoryMachina,
        /// so initFrameMachina must have run first.
        /// </summary>
        public void reset()	// 將動畫回到待機狀態
        {
            this.m_iAnimateName = 999;
            for (int j = 0; j < this.m_aryFrames.Count; j++)
            {
                ((CFrameSingleUnit)this.m_aryFrames[j]).setToInitialStatus();
                ((CFrameSingleUnit)this.m_aryFrames[j]).m_bAniStop = false;
            }
            this.m_LineShower.gameObject.SetActive(false);
            this.m_ContinueKotoba.gameObject.SetActive(false);
            this.m_HistoryMachina.setText(1);
        }
    }
}
