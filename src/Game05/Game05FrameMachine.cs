/*
 * Owns the grid of w by h reel cells and drives them through a spin. Awake clones framePrefeb into
 * rows under the Panel children, builds each cell and gives cell i a stop delay of i * 2 ticks.
 * start arms a launcher in Update that starts one cell every other frame. SetResult hands each
 * cell its destination and sets the shared isReceiveResult flag; Update then waits 48 frames and
 * either fires a stop-all in turbo mode or tells each cell to stop on its own delay. Cells report
 * through jobDone, and once all have reported the round finishes and the delays are written back.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Game05
{
    /// <summary>
    /// 此脚本主要用于产生 Slot，设置 Slot 结果与开始停止等动作。
    /// </summary>
    public class Game05FrameMachine : MonoBehaviour
    {
        public UIAtlas atlas;
        public int textureHeight = 150;
        public int textureWidth = 150;
        public string[] textureNames;
        public int w = 5;
        public int h = 3;
        public int deltaX;
        public int deltaY;
        public float movePosX = -348;
        // 特效边框的 Prefab
        public GameObject framePrefeb;
        public Game05FrameUnit[] singleFields;
        /// <summary>
        /// Sized w * h; most loops here use its Length as the cell count, and it keeps the last
        /// destinations passed to SetResult.
        /// </summary>
        private int[] allDestination;
        /// <summary>
        /// 0 means idle and 1 means launching cells in sequence; start(1) sets 2, which Update does
        /// nothing with.
        /// </summary>
        private int animateType;
        private int counter;
        private int step;
        /// <summary>
        /// Counts cells that finished this round; jobDone compares it with the cell count.
        /// </summary>
        private int done;

        private float[] SlotStopTime;
        /// <summary>
        /// Both counters are incremented by the cells themselves and zeroed by start; the cells use
        /// them to decide when a stop sound plays.
        /// </summary>
        public int autoStopCount;
        public int prepareStopCound;
        /// <summary>
        /// Frames counted while isReceiveResult is true; it stops at 48 and only Reset sets it back
        /// to 0.
        /// </summary>
        private float trackTime;
        /// <summary>
        /// 初始化
        /// </summary>
        void Awake()
        {
            GameObject instantiatedPrefab;
            int i = 0;
            int total = w * h;

            singleFields = new Game05FrameUnit[total];

            SlotStopTime = new float[total];

            for (i = 0; i < total; i++)
            {
                instantiatedPrefab = Instantiate(framePrefeb);
                int panelIndex = (i / w);
                instantiatedPrefab.transform.parent = transform.Find(string.Format("Panel{0}", panelIndex));
                instantiatedPrefab.transform.localScale = new Vector3(1f, 1f, 1f);
                instantiatedPrefab.transform.localPosition = new Vector3((movePosX + (deltaX * (i % w))), 0, 0);
                // Staggered delays: cell 0 gets 0, cell 4 gets 8 and cell 14 gets 28, counted in
                // the cell's own ticks after AutoStop.
                SlotStopTime[i] = i * 2.0f;
                allDestination = new int[total];
                instantiatedPrefab.name = string.Format("Frame{0}", i);
                singleFields[i] = instantiatedPrefab.GetComponent<Game05FrameUnit>();
                // The sprite names come from Game05Main, not from this component's textureNames
                // field.
                singleFields[i].construct(this, atlas, Game05Main.GetInstance.textureNames, textureHeight, textureWidth);
            }
            SetTime();
        }

        void Update()
        {
            if (Game05Root.GetInstance.isReceiveResult)
            {
                // The check is exact equality, so once trackTime hits 48 it stops growing and this
                // branch runs again every frame until Reset. A repeated AutoStop only sets flags,
                // and the turbo path is guarded by the stop-all trigger.
                if (trackTime == 48)
                {
                    if (Game05Main.GetInstance.GetIsTurbo())
                    {
                        if (!Game05MainFrame.GetInstance.GetSlotTriggerStopAll())
                        {
                            Game05MainFrame.GetInstance.SetSlotTriggerStopAll(true);
                            Game05Main.GetInstance.OnbtnAllStopClick();
                        }
                    }
                    else
                    {
                        for (var i = 0; i < allDestination.Length; i++)
                        {
                            singleFields[i].AutoStop();
                        }
                    }
                }
                else
                {
                    trackTime++;
                }
            }

            // Every cell is ticked each frame whatever its state; idle cells return at once.
            for (var i = 0; i < allDestination.Length; i++)
            {
                singleFields[i].FrameUnitUpdate();
            }

            if (animateType == 0)
            {
                return;
            }
            else if (animateType == 1)
            {
                // Even counter values launch the next cell, so cell k starts at counter 2k; with
                // 15 cells the last starts at counter 28 and the state returns to 0.
                if (counter % 2 == 0)
                {
                    singleFields[step].start();
                    ++step;
                    if (step == allDestination.Length)
                    {
                        animateType = 0;
                    }
                }
                ++counter;
            }
            else if (animateType == 2)
            {
            }
        }

        /// <summary>
        /// 设置结果
        /// </summary>
        /// <param name="idestination"></param>
        public void SetResult(int[] idestination)
        {
            // One flag per cell in 15 slots; a flag is true only for a destination from 0 to 11,
            // the same range a spinning cell draws its random symbols from.
            List<bool> boolList = new List<bool>() { false, false, false, false, false, false, false, false, false, false, false, false, false, false, false };
            int index = 0;
            for (int i = 0; i < allDestination.Length; i++)
            {
                allDestination[i] = idestination[i];
                singleFields[i].SetDestination(allDestination[i]);
                if (allDestination[i] >= 0 && allDestination[i] < 12)
                {
                    boolList[i] = true;
                }
                else
                {
                    boolList[i] = false;
                    // Only the last out-of-range value is kept for the report.
                    index = allDestination[i];
                }
            }
            // Any out-of-range destination clears isReceiveResult, so Update never begins the
            // timed stop, and an error log and error-packet handling follow; the cells have
            // already received their destinations.
            if (boolList.Contains(false))
            {
                Game05Root.GetInstance.isReceiveResult = false;
                ErrorReport.SendDebugLog(
                    "Player Name: " + Uri.EscapeDataString(Lobby.BasicInfo.playerName),
                    "Game05,index=" + index.ToString(),
                    "ServerData = " + Game05Root.GetInstance.DebugStr
                );
                XMain.instance.onErrorPacket();
            }
            else
            {
                Game05Root.GetInstance.isReceiveResult = true;
            }

        }

        // 開始
        public void start(int type)
        {
            this.autoStopCount = 0;
            prepareStopCound = 0;
            counter = 0;
            step = 0;
            done = 0;

            // type 1 selects state 2, so no cell is launched; any other value launches the cells
            // one by one.
            if (type == 1)
            {
                animateType = 2;
            }
            else
            {
                animateType = 1;
            }
        }

        // 停止所有轉動
        public void stopAll()
        {
            for (var i = 0; i < allDestination.Length; i++)
            {
                // Passing true keeps each cell from playing its own stop sound, so only the sounds
                // below play.
                singleFields[i].stop(true);
            }
            SoundManager.GetInstance.PlayOnce(21);
            SoundManager.GetInstance.PlayOnce(21);
            SoundManager.GetInstance.PlayOnce(21);
        }

        // 停止該行轉動
        public void stopLine(int line)
        {
            for (var i = 0; i < h; i++)
            {
                singleFields[i * w + line].stop();
            }
        }

        // 有一個動畫結束
        public void jobDone()
        {
            done++;
            // A column counts as stopped when cells i, i + 5 and i + 10 are all done, which
            // matches the rows when w is 5; Game05Main is then told to turn that column's stop
            // control off.
            for (int i = 0; i < w; i++)
            {
                if (singleFields[i].GetSlotDone())
                {
                    if (singleFields[i + 5].GetSlotDone())
                    {
                        if (singleFields[i + 10].GetSlotDone())
                        {
                            Game05Main.GetInstance.SetStopActive(false, i);
                        }
                    }
                }
            }
            // Once every cell has reported, the roll sound stops and the round finishes.
            if (done == allDestination.Length)
            {
                Game05MainFrame.GetInstance.StopSlotRollSound();
                finished();
            }
        }

        public void SetItemInit()
        {
            for (int i = 0; i < allDestination.Length; i++)
            {
                singleFields[i].SetItemInit();
            }
        }

        public void SetTime()
        {
            for (int i = 0; i < allDestination.Length; i++)
            {
                singleFields[i].stopTime = SlotStopTime[i];
            }
        }

        void finished()
        {
            Game05Main.GetInstance.StartShowBtnStop(false);
            Game05Main.GetInstance.FinishedGame();
            // Writes each cell's stop delay back, because a manual stop sets it to -1.
            SetTime();
        }

        public void Reset()
        {
            // Clears the frame count so the next result gets a fresh 48-frame wait; each cell
            // clears its own count.
            trackTime = 0;
            for (int i = 0; i < allDestination.Length; i++)
            {
                singleFields[i].Reset();
            }
        }
    }
}
