/*
 * Runs a three-dice bonus round as a sequence counted in frames. A caller passes the dice values
 * to rxDice and starts the round with SetGameStep(InGame). From then on, Update counts frames in
 * m_Tick and, at fixed frame counts, drives the CDiceGameShow talk bubbles, the light and message
 * Animators, and sounds through CSoundMgr, moving itself through PlayDice and PlayShow to End.
 * Entering PlayShow ranks the dice with getShowIndex, and that index picks both the light trigger
 * and the length of the closing sequence. Reaching End raises m_FUNDiceGameOver, and ResetDiceGame
 * returns every animation to its base state and goes back to Idle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game61
{
    //骰子遊戲
    public class CDiceGame : MonoBehaviour
    {
        public delegate void FUNDED_DiceGame();
        /// <summary>
        /// Update advances InGame, PlayDice and PlayShow by itself. Idle and End do nothing per
        /// frame, so only an outside call to SetGameStep or ResetDiceGame leaves them.
        /// </summary>
        public enum enuGameStep
        {
            Idle = 0,
            InGame,
            PlayDice,
            PlayShow,
            End
        }

        //遊戲結束
        public event FUNDED_DiceGame m_FUNDiceGameOver;

        enuGameStep m_eGameStep = enuGameStep.Idle;
        CDiceGameShow m_DiceGameShow = null;

        //骰子動畫
        List<DiceAni> m_DiceAni = new List<DiceAni>();
        /// <summary>
        /// Values of the left, middle and right die, by position, replaced by rxDice. Until then it
        /// holds three zeros, which tie and give show type 7.
        /// </summary>
        int[] btDice = new int[3];
        //骰子燈光
        Animator m_DiceLight = null;
        //骰子字幕
        Animator m_DiceMessage = null;
        /// <summary>
        /// Result of getShowIndex, set on entering PlayShow: 1 to 3 means one die is highest, 4 to
        /// 6 means two dice tie for highest, and 7 means all three tie.
        /// </summary>
        int m_iShowType = 0; //動畫顯示
        /// <summary>
        /// Frames counted since the current step was entered; SetGameStep resets it to 0.
        /// </summary>
        int m_Tick = 0;

        /// <summary>
        /// Light triggers indexed by show type, so entry i matches getShowIndex returning i. Entry
        /// 0 is the reset state used by ResetDiceGame.
        /// </summary>
        string[] m_aryDiceLightName = { "Dice_Base", "DiceWin_Left", "DiceWin_Mid", "DiceWin_Right", "DiceWin_LeftMid", "DiceWin_LeftRight", "DiceWin_MidRight", "DiceWin_All" };
        /// <summary>
        /// Message triggers: 0 on reset, 1 and 2 around the InGame talk, 3 and 4 open and close the
        /// two-tie caption, and 5 and 6 open and close the three-tie caption.
        /// </summary>
        string[] m_aryDiceMsgName = { "Base", "StartRoll", "EndRoll", "BothWin", "CloseBothWin", "AllWin", "CloseAllWin" };

        void Awake()
        {
            m_DiceGameShow = transform.Find("DiceGame_Show").GetComponent<CDiceGameShow>();


            // Added in left, middle, right order so that m_DiceAni[i] shows btDice[i] and matches
            // the positions getShowIndex ranks.
            m_DiceAni.Add(transform.Find("Dice/Ani/Dice_Three/dice (L)").gameObject.AddComponent<DiceAni>());
            m_DiceAni.Add(transform.Find("Dice/Ani/Dice_Three/dice").gameObject.AddComponent<DiceAni>());
            m_DiceAni.Add(transform.Find("Dice/Ani/Dice_Three/dice (R)").gameObject.AddComponent<DiceAni>());
            m_DiceLight = transform.Find("Dice/Ani/Dice_Three").GetComponent<Animator>();
            m_DiceMessage = transform.Find("DiceGame_Msg").GetComponent<Animator>();
        }

        //重置骰子動畫
        void ResetDice()
        {
            for (int i = 0; i < 3; i++)
            {
                m_DiceAni[i].reset();
            }
        }

        //開始骰子動畫
        void StartDiceGame()
        {
            CSoundMgr.GetInstance.PlaySound(21);
            for (int i = 0; i < 3; i++)
            {
                // Each die animates to the value received through rxDice for its position.
                m_DiceAni[i].setDicePlay(btDice[i]);
            }
        }

        public void rxDice(int[] ary)
        {
            // Keeps the caller's array itself, not a copy. It must hold at least three values and
            // be set before PlayDice begins, since StartDiceGame and getShowIndex both read it.
            btDice = ary;
        }

        /// <summary>
        ///監聽遊戲階段 Tick執行次數
        /// </summary>
        void Update()
        {
            // Each step increments m_Tick before checking it, so the first frame after SetGameStep
            // sees 1. The thresholds count frames, so real timing follows the frame rate.
            switch (m_eGameStep)
            {
                case enuGameStep.InGame:
                    {
                        ++m_Tick;
                        // At frame 70 the first talk leaves, the roll caption starts and the music
                        // is lowered. Frames 130 and 140 close the talk and open the second one,
                        // and frame 155 moves on to the roll.
                        if (70 == m_Tick)
                        {
                            m_DiceGameShow.PlayGodTalkOut();
                            m_DiceMessage.SetTrigger(m_aryDiceMsgName[1]);

                            // 音效
                            CSoundMgr.GetInstance.PlaySound(23);
                            CSoundMgr.GetInstance.SetMusicLowVolume(true);
                        }
                        else if (130 == m_Tick)
                        {
                            m_DiceGameShow.closeGodTalk();
                            m_DiceMessage.SetTrigger(m_aryDiceMsgName[2]);
                        }
                        else if (140 == m_Tick)
                        {
                            StartCoroutine(m_DiceGameShow.openGodTalk(1));
                        }
                        else if (155 == m_Tick)
                        {
                            SetGameStep(enuGameStep.PlayDice);
                        }
                    }
                    break;
                case enuGameStep.PlayDice:
                    {
                        ++m_Tick;
                        // Tick 1 is the first frame of this step, so the dice start as soon as
                        // PlayDice is entered.
                        if (1 == m_Tick)
                        {
                            StartDiceGame();
                        }
                        else if (30 == m_Tick)
                        {
                            m_DiceGameShow.PlayGodTalkOut();
                        }
                        else if (60 == m_Tick)
                        {
                            m_DiceGameShow.closeGodTalk();
                            // Entering PlayShow here computes m_iShowType, which the PlayShow
                            // branch below reads from its first frame onward.
                            SetGameStep(enuGameStep.PlayShow);
                        }
                    }
                    break;
                case enuGameStep.PlayShow:
                    {
                        ++m_Tick;
                        //如果是動物贏 狀態不顯示
                        if (m_iShowType < 4)
                        {
                            // Types 1 to 3 only wait: the talk bubble leaves at frame 150 and the
                            // round ends at frame 180.
                            if (150 == m_Tick)
                            {
                                m_DiceGameShow.PlayGodTalkOut();
                            }
                            else if (180 == m_Tick)
                            {
                                m_DiceGameShow.closeGodTalk();
                                SetGameStep(enuGameStep.End);
                            }
                        }
                        else
                        {
                            // Three-way tie: the all-win caption and its sound start at frame 70,
                            // the caption closes at 180, the talk goes out at 240 and the round
                            // ends at 250, without touching the music volume.
                            if (m_iShowType == 7)
                            {
                                if (70 == m_Tick)
                                {
                                    if (m_iShowType == 7)
                                    {
                                        m_DiceMessage.SetTrigger(m_aryDiceMsgName[5]);
                                        CSoundMgr.GetInstance.PlaySound(20);
                                    }
                                    else
                                    {
                                        m_DiceMessage.SetTrigger(m_aryDiceMsgName[3]);
                                        CSoundMgr.GetInstance.PlaySound(25);
                                    }
                                }
                                else if (180 == m_Tick)
                                {
                                    if (m_iShowType == 7)
                                    {
                                        m_DiceMessage.SetTrigger(m_aryDiceMsgName[6]);
                                    }
                                    else
                                    {
                                        m_DiceMessage.SetTrigger(m_aryDiceMsgName[4]);
                                    }

                                    if (m_iShowType != 7)
                                    {
                                        m_DiceGameShow.openLoseTalk();
                                    }
                                }
                                else if (240 == m_Tick)
                                {
                                    m_DiceGameShow.PlayGodTalkOut();
                                }
                                else if (250 == m_Tick)
                                {
                                    m_DiceGameShow.closeGodTalk();

                                    SetGameStep(enuGameStep.End);
                                }
                            }
                            else
                            {
                                // Two dice tie (types 4 to 6): the two-tie caption and sound start
                                // at frame 70 with the music lowered. The caption closes and
                                // openLoseTalk runs at 180, the talk goes out and the music is
                                // restored at 260, and the round ends at 280.
                                if (70 == m_Tick)
                                {
                                    if (m_iShowType == 7)
                                    {
                                        m_DiceMessage.SetTrigger(m_aryDiceMsgName[5]);
                                        CSoundMgr.GetInstance.PlaySound(20);
                                    }
                                    else
                                    {
                                        m_DiceMessage.SetTrigger(m_aryDiceMsgName[3]);
                                        CSoundMgr.GetInstance.PlaySound(25);
                                    }

                                    CSoundMgr.GetInstance.SetMusicLowVolume(true);
                                }
                                else if (180 == m_Tick)
                                {
                                    if (m_iShowType == 7)
                                    {
                                        m_DiceMessage.SetTrigger(m_aryDiceMsgName[6]);
                                    }
                                    else
                                    {
                                        m_DiceMessage.SetTrigger(m_aryDiceMsgName[4]);
                                    }

                                    if (m_iShowType != 7)
                                    {
                                        m_DiceGameShow.openLoseTalk();
                                    }
                                }
                                else if (260 == m_Tick)
                                {
                                    m_DiceGameShow.PlayGodTalkOut();
                                    CSoundMgr.GetInstance.SetMusicLowVolume(false);
                                }
                                else if (280 == m_Tick)
                                {
                                    m_DiceGameShow.closeGodTalk();

                                    SetGameStep(enuGameStep.End);
                                }
                            }
                        }
                    }
                    break;
            }
        }
        //重置遊戲
        public void ResetDiceGame()
        {
            m_DiceGameShow.reset();
            // Returns the light and message Animators to their base triggers, so the next round
            // starts from index 0 in both name tables.
            m_DiceLight.SetTrigger(m_aryDiceLightName[0]);
            m_DiceMessage.SetTrigger(m_aryDiceMsgName[0]);
            ResetDice();
            m_Tick = 0;
            SetGameStep(enuGameStep.Idle);
        }

        /// <summary>
        /// 設定索引值
        /// </summary>
        public void SetGameStep(enuGameStep eStep)
        {
            // Resetting m_Tick here makes every threshold in Update count from entry into the new
            // step.
            m_eGameStep = eStep;
            m_Tick = 0;
            switch (m_eGameStep)
            {
                case enuGameStep.Idle:
                    break;
                case enuGameStep.InGame:
                    //開始對話
                    StartCoroutine(m_DiceGameShow.openGodTalk(0));
                    break;
                case enuGameStep.PlayDice:
                    // Restores the music that was lowered at InGame frame 70, before the dice
                    // roll.
                    CSoundMgr.GetInstance.SetMusicLowVolume(false);
                    break;
                case enuGameStep.PlayShow:
                    // Example: dice {3, 6, 6} give show type 6, so the DiceWin_MidRight light
                    // plays and the same index goes to the show animation and the talk coroutine.
                    m_iShowType = getShowIndex(btDice);
                    m_DiceLight.SetTrigger(m_aryDiceLightName[m_iShowType]);
                    m_DiceGameShow.PlayGoidAni(m_iShowType);
                    StartCoroutine(m_DiceGameShow.openWinOrLoseTalk(m_iShowType));
                    break;
                case enuGameStep.End:
                    // Stops the loop on CSoundMgr channel 1 before the listener is told the round
                    // is over.
                    CSoundMgr.GetInstance.StopLoop(1);
                    // The event is raised only when something is subscribed, and it is raised on
                    // each entry into End.
                    if (null != m_FUNDiceGameOver)
                        m_FUNDiceGameOver();
                    break;
            }
        }

        //取得隨機骰子
        int[] getRandom()
        {
            int[] aryNum = new int[3];
            for (int i = 0; i < 3; i++)
            {
                // Random.Range with integer bounds excludes the upper one, so each value is 1 to
                // 6.
                aryNum[i] = Random.Range(1, 7);
            }

            return aryNum;
        }
        //動畫索引
        int getShowIndex(int[] ary)
        {
            // Finds the largest value, lists the positions holding it, and maps those positions to
            // a light index. It needs at least one value, since the largest is read from the last
            // sorted slot.
            int iIndex = 0;
            List<int> sorted = new List<int>(ary);
            List<int> numCheck = new List<int>();
            sorted.Sort();
            int iBig = sorted[sorted.Count - 1];
            for (int i = 0; i < ary.Length; i++)
            {
                if (ary[i] == iBig)
                {
                    // Positions are added in loop order, so numCheck is in ascending order.
                    numCheck.Add(i);
                }
            }

            // Example: {5, 2, 5} has its largest value 5 at positions 0 and 2, giving 5; {4, 4, 4}
            // gives 7; {1, 6, 3} gives 2.
            if (numCheck.Count == 3)
            {
                iIndex = 7;

            }
            else if (numCheck.Count == 2)
            {
                if (numCheck[0] == 0 && numCheck[1] == 1 || numCheck[0] == 1 && numCheck[1] == 0)
                {
                    iIndex = 4;
                }
                else if (numCheck[0] == 1 && numCheck[1] == 2 || numCheck[0] == 2 && numCheck[1] == 1)
                {
                    iIndex = 6;
                }
                else if (numCheck[0] == 0 && numCheck[1] == 2 || numCheck[0] == 2 && numCheck[1] == 0)
                {
                    iIndex = 5;
                }
            }
            else if (numCheck.Count == 1)
            {
                if (numCheck[0] == 0)
                {
                    iIndex = 1;
                }
                else if (numCheck[0] == 1)
                {
                    iIndex = 2;
                }
                else if (numCheck[0] == 2)
                {
                    iIndex = 3;
                }
            }
            return iIndex;
        }
    }
}
