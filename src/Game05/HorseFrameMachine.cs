/*
 * Runs the horse-race bonus animation over three rows of pooled HorseFrameUnit objects. Each row
 * keeps an Outer list of idle units and an Inner list of launched ones. HorseGamePlay launches
 * filler horses, then HorseGamePrepareStop adds five result rounds per row that send some units to
 * a column. Those units report through ConfirmCompletion, and units that run off return through
 * RemoveOuterObj. Once all have settled, HorseGameEnd shows the multiplier, pays and returns to
 * the main page. Reset must run between plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game05
{
    public class HorseFrameMachine : MonoBehaviour
    {
        /// <summary>
        /// Idle pools per row. Each launch takes the front unit, and returning units go to the end.
        /// </summary>
        private List<HorseFrameUnit> TopOuter = new List<HorseFrameUnit>();
        private List<HorseFrameUnit> MidOuter = new List<HorseFrameUnit>();
        private List<HorseFrameUnit> BottomOuter = new List<HorseFrameUnit>();

        /// <summary>
        /// Units launched and not yet returned. Result horses stay here until Reset moves them
        /// back.
        /// </summary>
        private List<HorseFrameUnit> TopInner = new List<HorseFrameUnit>();
        private List<HorseFrameUnit> MidInner = new List<HorseFrameUnit>();
        private List<HorseFrameUnit> BottomInner = new List<HorseFrameUnit>();
       

        /// <summary>
        /// Random orders of columns 0..4 for each row, filled by SetResultSequence. The entry at
        /// rowIndex picks the column used in the current result round.
        /// </summary>
        private List<int> TopStop = new List<int>();
        private List<int> MidStop = new List<int>();
        private List<int> BottomStop = new List<int>();
        /// <summary>
        /// Frames between filler launches: firstTime in the first phase, secondTime after
        /// HorseGamePrepareStop.
        /// </summary>
        private int firstTime = 8;
        private int secondTime = 45;
        /// <summary>
        /// Not assigned in this class, so both stay 0. Launch delays are therefore drawn from 0 up
        /// to maxRunTime-1 or maxRunTimeR-1 frames.
        /// </summary>
        private int minRunTime;
        private int minRunTimeR;
        /// <summary>
        /// Three rows of five columns, indexed row*5+column with the top row first. A column
        /// holding 11 receives a stopping horse in that row.
        /// </summary>
        public int[] horseResult =new int[15];
        private float time;
        /// <summary>
        /// Counted in frames. A result round fires once currentProduceResultTime passes this value,
        /// which after a reset to 0 takes 21 frames.
        /// </summary>
        private float maxProduceResultTime = 20.0f;
        private float currentProduceResultTime;
        private int maxRunTime = 20;
        private int maxRunTimeR = 15;
        /// <summary>
        /// 0 means idle, 1 means filler launches only, and 2 means filler launches plus result
        /// rounds.
        /// </summary>
        private int currentAniState;
        /// <summary>
        /// Current result round, 0..4.
        /// </summary>
        private int rowIndex;
        private int produceHorseTime;
        [HideInInspector]
        public bool isAnimationPlay;
        public GameObject framePrefeb;
        private int runDoneNum;
        private UIWidget horseScore;
        private HorseNum horseRateNum;
         
        /// <summary>
        /// Total units ever created, raised by each ProducePrefebObject call. ConfirmCompletion
        /// uses it to know how many units should be idle.
        /// </summary>
        private int HorseOuterNum =0;
        /// <summary>
        /// Number of 11 entries in horseResult for this play. It equals the number of stopping
        /// horses and half the shown multiplier.
        /// </summary>
        private int horseResultNum;

        /// <summary>
        /// Creates 10 units per row, 30 in all, alternating rows. Offline mode then loads a fixed
        /// result.
        /// </summary>
        void Start()
        {
            horseScore = transform.parent.Find("HorseScore").GetComponent<UIWidget>();
            horseRateNum = horseScore.transform.Find("HorseNum").GetComponent<HorseNum>();
            horseRateNum.Init();

            for (int i = 0; i <10; i++)
            {
                 for (int k = 0; k < 3; k++)
                {
                    ProducePrefebObject(k);
                }
            }

            if (Game05Root.GetInstance.OfflineMode)
                SetHorseResultTest();
        }

        /// <summary>
        /// The new unit starts at x=600 under Panel0, Panel1 or Panel2 for rows 0..2 and joins that
        /// row's idle pool.
        /// </summary>
        void ProducePrefebObject(int produceRow)
        {
            GameObject t = Instantiate(framePrefeb);
            t.transform.parent = transform.Find(string.Format("Panel{0}", produceRow));
            t.transform.localScale = new Vector3(1f, 1f, 1f);
            t.transform.localPosition = new Vector3(600f, 0, 0f);
            HorseOuterNum++;
            switch (produceRow)
            {
                case 0:
                    TopOuter.Add(t.GetComponent<HorseFrameUnit>());
                    TopOuter[TopOuter.Count-1].Init();
                    TopOuter[TopOuter.Count - 1].currentLayerState = HorseFrameUnit.LayerState.Top;
                    break;
                case 1:
                    MidOuter.Add(t.GetComponent<HorseFrameUnit>());
                    MidOuter[MidOuter.Count - 1].Init();
                    MidOuter[MidOuter.Count - 1].currentLayerState = HorseFrameUnit.LayerState.Mid;
                    break; 
                case 2:
                    BottomOuter.Add(t.GetComponent<HorseFrameUnit>());
                    BottomOuter[BottomOuter.Count - 1].Init();
                    BottomOuter[BottomOuter.Count - 1].currentLayerState = HorseFrameUnit.LayerState.Bottom;
                    break;
            }
        }

        void SetHorseResultTest()
        {
            horseResult[0] = 12;
            horseResult[1] = 12;
            horseResult[2] = 11;
            horseResult[3] = 12;
            horseResult[4] = 12;
            horseResult[5] = 12;
            horseResult[6] = 11;
            horseResult[7] = 12;
            horseResult[8] = 12;
            horseResult[9] = 12;
            horseResult[10] = 12;
            horseResult[11] = 12;
            horseResult[12] = 11;
            horseResult[13] = 11;
            horseResult[14] = 12;
        }
     
        /// <summary>
        /// Counters advance once per Update, so every timing in this class is measured in frames.
        /// </summary>
        private void Update()
        {
            if (isAnimationPlay)
            {
                if (currentAniState == 0) return;

                if (currentAniState == 1)
                {
                    ProduceHorse();
                }
                else if (currentAniState == 2)
                {
                    ProduceHorse();
                    currentProduceResultTime++;
                    if (currentProduceResultTime > maxProduceResultTime)
                    {

                        #region 最上層
                        // An empty pool gets a fresh unit so every result round has a horse to
                        // send. Creating it raises HorseOuterNum.
                        if (TopOuter.Count == 0)
                            ProducePrefebObject(0);
                        if (TopOuter.Count > 0)
                        {
                            // Example: with rowIndex 0, TopStop[0]=3 and horseResult[3]=11, this
                            // unit stops at column 3. Otherwise it gets index -1 and runs off.
                            int stopCount = TopStop[rowIndex];
                            TopInner.Add(TopOuter[0]);

                            if (horseResult[stopCount] == 11)
                                TopInner[TopInner.Count - 1].StartPlay(stopCount, Random.Range(minRunTimeR, maxRunTimeR));
                            else
                                TopInner[TopInner.Count - 1].StartPlay(-1, Random.Range(minRunTimeR, maxRunTimeR));

                            TopOuter.RemoveAt(0);
                        }
                        else
                            ProducePrefebObject(0);
                        #endregion
                        #region 中間層
                        if (MidOuter.Count == 0)
                            ProducePrefebObject(1);
                        if (MidOuter.Count > 0)
                        {
                            int stopCount = MidStop[rowIndex];
                            MidInner.Add(MidOuter[0]);

                            // The middle row reads horseResult entries 5..9.
                            if (horseResult[stopCount + 5] == 11)
                                MidInner[MidInner.Count - 1].StartPlay(stopCount, Random.Range(minRunTimeR, maxRunTimeR));
                            else
                                MidInner[MidInner.Count - 1].StartPlay(-1, Random.Range(minRunTimeR, maxRunTimeR));

                            MidOuter.RemoveAt(0);
                        }
                        else
                            ProducePrefebObject(1);
                        #endregion
                        #region 最下層
                        if (BottomOuter.Count == 0)
                            ProducePrefebObject(2);
                        if (BottomOuter.Count > 0)
                        {
                            int stopCount = BottomStop[rowIndex];
                            BottomInner.Add(BottomOuter[0]);

                            // The bottom row reads horseResult entries 10..14.
                            if (horseResult[stopCount + 10] == 11)
                                BottomInner[BottomInner.Count - 1].StartPlay(stopCount, Random.Range(minRunTimeR, maxRunTimeR));
                            else
                                BottomInner[BottomInner.Count - 1].StartPlay(-1, Random.Range(minRunTimeR, maxRunTimeR));

                            BottomOuter.RemoveAt(0);
                        }
                        else
                            ProducePrefebObject(2);
                        #endregion

                        // After the fifth round, with rowIndex at 4, production stops. Units
                        // already running finish on their own.
                        if(rowIndex + 1 < 5)
                            rowIndex++;
                        else
                            HorseProduceDone();
                        currentProduceResultTime = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Every produceHorseTime frames, launches the front idle unit of each row to run off
        /// screen. A row whose pool is empty is skipped for that batch.
        /// </summary>
        void ProduceHorse()
        {
                time++;
                if (time > produceHorseTime)
                {
                #region 最上層
                if (TopOuter.Count > 0)
                {
                    TopInner.Add(TopOuter[0]);
                    TopOuter.RemoveAt(0);

                    TopInner[TopInner.Count - 1].StartPlay(-1, Random.Range(minRunTime, maxRunTime));
                }
                #endregion
                #region 中間層
                if (MidOuter.Count > 0)
                {
                    MidInner.Add(MidOuter[0]);
                    MidOuter.RemoveAt(0);

                    MidInner[MidInner.Count - 1].StartPlay(-1, Random.Range(minRunTime, maxRunTime));
                }
                #endregion
                #region 最下層
                if (BottomOuter.Count > 0)
                {
                    BottomInner.Add(BottomOuter[0]);
                    BottomOuter.RemoveAt(0);

                    BottomInner[BottomInner.Count - 1].StartPlay(-1, Random.Range(minRunTime, maxRunTime));
                }
                #endregion

                time = 0;
            }
        }
       
        /// <summary>
        /// Called by a unit that ran off screen. The unit moves back to its idle pool, then the end
        /// condition is checked again.
        /// </summary>
        public void RemoveOuterObj(HorseFrameUnit obj)
        {
            switch (obj.currentLayerState)
            {
                case HorseFrameUnit.LayerState.Top:
                    TopInner.Remove(obj);
                    TopOuter.Add(obj);
                    break;
                case HorseFrameUnit.LayerState.Mid:
                    MidInner.Remove(obj);
                    MidOuter.Add(obj);
                    break;
                case HorseFrameUnit.LayerState.Bottom:
                    BottomInner.Remove(obj);
                    BottomOuter.Add(obj);
                    break;
            }
            ConfirmCompletion(false, false);
        }

        /// <summary>
        /// horseResultNum is added to and never cleared here, so Reset must run before a second
        /// play or the count doubles.
        /// </summary>
        public void HorseGamePlay()
        {
            for (int i = 0; i < horseResult.Length; i++)
            {
                if (horseResult[i] == 11)
                    horseResultNum++;
            }
            produceHorseTime = firstTime;
            SetResultSequence();
            time = 30;//直接開始生產第一批馬隻
            isAnimationPlay = true;
            currentAniState = 1;
        }

        /// <summary>
        /// Builds a random permutation of 0..4 for each row by redrawing duplicates. If TopStop
        /// already holds five entries, the method returns before touching any row, so old orders
        /// remain until Reset clears them.
        /// </summary>
        void SetResultSequence()
        {
            int i = 0;
            while (i < 5)
            {
                int stopCount = Random.Range(0, 5);
                if (TopStop.Contains(stopCount) && TopStop.Count < 5)
                {
                    stopCount = Random.Range(0, 5);
                    continue;
                }
                if (TopStop.Count == 5)
                    return;
                TopStop.Add(stopCount);
                i++;
            }
            int j = 0;
            while (j < 5)
            {
                int stopCount = Random.Range(0, 5);
                if (MidStop.Contains(stopCount) && MidStop.Count < 5)
                {
                    stopCount = Random.Range(0, 5);
                    continue;
                }
                if (MidStop.Count == 5)
                    return;
                MidStop.Add(stopCount);
                j++;
            }
            int k = 0;
            while (k < 5)
            {
                int stopCount = Random.Range(0, 5);
                if (BottomStop.Contains(stopCount) && BottomStop.Count < 5)
                {
                    stopCount = Random.Range(0, 5);
                    continue;
                }
                if (BottomStop.Count == 5)
                    return;
                BottomStop.Add(stopCount);
                k++;
            }
        }

        /// <summary>
        /// Setting the counter to its limit makes the first result round fire on the next frame,
        /// since one increment passes the limit. Filler launches slow to every secondTime frames.
        /// </summary>
        public void HorseGamePrepareStop()
        {
            produceHorseTime = secondTime;
            currentProduceResultTime = maxProduceResultTime;
            currentAniState = 2;
        }

        /// <summary>
        /// The play ends only when every result horse has confirmed and the idle pools hold all
        /// other units. Example: with 30 units and 4 entries of 11, it needs runDoneNum 4 and 26
        /// idle units. The replayHorseFootAni argument is not read here.
        /// </summary>
        public void ConfirmCompletion(bool isResultHores, bool replayHorseFootAni)
        {
            if (isResultHores)
                runDoneNum++;

            if (horseResultNum == runDoneNum)
                if (TopOuter.Count + MidOuter.Count + BottomOuter.Count == HorseOuterNum - horseResultNum)
                    CoroutineMgr.GetInstance.StartCoroutine(HorseGameEnd());
        }

        /// <summary>
        /// Runs on CoroutineMgr, so backToSelector's StopAllCoroutines can cut it short.
        /// </summary>
        IEnumerator HorseGameEnd()
        {
            // Only result horses are still in the Inner lists at this point, so only they replay.
            for (int i = 0; i < TopInner.Count; i++)
                TopInner[i].HorseFootAniReplay();
            for (int i = 0; i < MidInner.Count; i++)
                MidInner[i].HorseFootAniReplay();
            for (int i = 0; i < BottomInner.Count; i++)
                BottomInner[i].HorseFootAniReplay();
            yield return new WaitForSeconds(1);

            //顯示恭喜中獎次數動畫
            horseScore.alpha = 1;
            horseRateNum.Ani1Play(horseResultNum * 2);
            SoundManager.GetInstance.PlayOnce((int)SoundManager.SoundDefine.basic_frequency);
            // Polls every 0.1 s until HorseNum's scale animation has finished.
            while (horseRateNum.isAnimationPlay)
            {
                yield return new WaitForSeconds(0.1f);
            }
            // Example: 3 stopping horses show X6 and pay singleLineBet*9*6, which is 540 with a
            // bet of 10. The 9L and 2L factors keep the product in long arithmetic.
            yield return new WaitForSeconds(0.5f);
            //增加金分
            Game05Main.GetInstance.AddTotalScore(Game05Main.GetInstance.singleLineBet * 9L * horseResultNum * 2L);

            //結束演出動畫
            yield return new WaitForSeconds(1.8f);

            horseScore.alpha = 0;
            horseRateNum.Reset();
            //宣告任務判斷離開      
            if (Game05Main.GetInstance.smallBonus == 0)
                Reset();

            // When smallBonus is nonzero, the pools, stop orders and counters are left untouched
            // here.
            Game05Root.GetInstance.ChangePage((int)Game05Root.PageState.PAGE_MAIN);
        }

        /// <summary>
        /// Halts this machine's Update work and primes the counters so that the next HorseGamePlay
        /// and result phase both start at once.
        /// </summary>
        void HorseProduceDone()
        {
            currentProduceResultTime = maxProduceResultTime;
            rowIndex = 0;
            currentAniState = 0;
            isAnimationPlay = false;
            time = 30;
        }

        /// <summary>
        /// Moves every launched unit back to its idle pool, resetting each one. It then resets all
        /// idle units, including those just moved, and clears the stop orders and counters. This is
        /// the only way result horses leave the Inner lists.
        /// </summary>
        public void Reset()
        {
            TopStop.Clear();
            MidStop.Clear();
            BottomStop.Clear();
            while (TopInner.Count > 0)
            {
                TopInner[0].Reset();
                TopOuter.Add(TopInner[0]);
                TopInner.RemoveAt(0);
            }
            while (MidInner.Count > 0)
            {
                MidInner[0].Reset();
                MidOuter.Add(MidInner[0]);
                MidInner.RemoveAt(0);
            }
            while (BottomInner.Count > 0)
            {
                BottomInner[0].Reset();
                BottomOuter.Add(BottomInner[0]);
                BottomInner.RemoveAt(0);
            }

            for (int i = 0; i < TopOuter.Count; i++)
            {
                TopOuter[i].Reset();
            }
            for (int i = 0; i < MidOuter.Count; i++)
            {
                MidOuter[i].Reset();
            }
            for (int i = 0; i < BottomOuter.Count; i++)
            {
                BottomOuter[i].Reset();
            }
            horseResultNum = 0;
            runDoneNum = 0;
        }
    }
}
