/*
 * Runs the bonus game as a per-frame state machine over a list of rounds. Init stores the round
 * data and bet and must come before Play, which starts the first round in the Slot state. Each
 * round goes Slot, SlotStop, Dice, Walk, WalkStop, Counting, mostly by counting update ticks in
 * m_iTimer and then polling TreasureMgr, BonusDice, MapMgr and BonusScore until each finishes.
 * Counting reports the round's score through onScoreEnd, then either starts the next round or
 * moves to Over, which fires onBonusGameOver once and returns to NoAction.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Game61
{
    public class BonusGame : MonoBehaviour
    {
        public delegate void VoidDelegate();
        public VoidDelegate onBonusGameOver;

        public delegate void ScoreDelegate(int score);
        public ScoreDelegate onScoreEnd;

        public enum enuBonusGameStatus
        {
            NoAction,
            Slot,
            SlotStop,
            IconShow,
            Dice,
            Walk,
            WalkStop,
            Counting,
            Over
        }
        /// <summary>
        /// Every state resets m_iTimer to 0 when it leaves, so tick 1 of the next state runs its
        /// one-time setup.
        /// </summary>
        private enuBonusGameStatus m_Status = enuBonusGameStatus.NoAction;
        public TreasureMgr m_TreasureMgr;
        public MapMgr m_MapMgr;
        public BonusScore m_Score;
        public BonusDice m_Dice;

        private int m_iRound = 0;
        private int m_iTimer = 0;
        private int i;
        private int m_iBet;
        private int m_iExtra;
        /// <summary>
        /// Needs at least one entry before Play, because the Slot state reads m_Data[m_iRound] on
        /// its first tick.
        /// </summary>
        private List<SBonusGameData> m_Data = new List<SBonusGameData>();
        /// <summary>
        /// One flag per treasure icon, set for the indexes in the round's MatchIndexs and passed to
        /// ShowTreasure.
        /// </summary>
        private bool[] m_IsIconAni = new bool[6];

        void Update()
        {
            if (m_Status == enuBonusGameStatus.NoAction)
            {
                return;
            }
            else if (m_Status == enuBonusGameStatus.Slot)
            {
                m_iTimer++;
                // Tick 1 starts the slot; later ticks wait for TreasureMgr to return to NoAction.
                if (m_iTimer == 1)
                {
                    m_TreasureMgr.Play(m_Data[m_iRound].SlotIcons);
                    CSoundMgr.GetInstance.PlayLoop(2, 31);
                }
                else if (m_iTimer > 1 && m_TreasureMgr.m_enuStatus == TreasureMgr.enuStatus.NoAction)
                {
                    m_Status = enuBonusGameStatus.SlotStop;
                    m_iTimer = 0;
                }
            }
            else if (m_Status == enuBonusGameStatus.SlotStop)
            {
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    // Flags are rebuilt each round so matches from the previous round do not carry
                    // over.
                    for (i = 0; i < m_IsIconAni.Length; i++)
                    {
                        m_IsIconAni[i] = false;

                        if (m_Data[m_iRound].MatchIndexs.Contains(i))
                        {
                            m_IsIconAni[i] = true;
                        }
                    }

                    m_TreasureMgr.Stop();
                }
                else if (m_iTimer > 1 && m_TreasureMgr.m_enuStatus == TreasureMgr.enuStatus.NoAction)
                {
                    CSoundMgr.GetInstance.StopLoop(2);
                    CSoundMgr.GetInstance.PlaySound(35);
                    m_Status = enuBonusGameStatus.Dice;
                    m_iTimer = 0;
                }
            }
            else if (m_Status == enuBonusGameStatus.Dice)
            {
                m_iTimer++;
                // The treasure reveal comes at tick 15 and the dice roll at tick 30.
                if (m_iTimer == 15)
                {
                    m_TreasureMgr.ShowTreasure(m_IsIconAni);
                    CSoundMgr.GetInstance.PlaySound(29);
                }
                else if (m_iTimer == 30)
                {
                    m_Dice.Play(m_Data[m_iRound].IDiceNum);
                    CSoundMgr.GetInstance.PlaySound(34);
                }
                else if (m_iTimer > 30)
                {
                    // If the dice value is outside 1 to 6, BonusDice.Play does nothing and this
                    // check passes on tick 31, going straight to Walk.
                    if (m_Dice.m_bIsPlay == false)
                    {
                        m_iTimer = 0;
                        m_Status = enuBonusGameStatus.Walk;
                    }
                }
            }
            else if (m_Status == enuBonusGameStatus.Walk)
            {
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    // MapMgr moves from the round's position by the dice value; the state ends
                    // when its m_bIsPlay clears.
                    m_MapMgr.SetTarget(m_Data[m_iRound].IPosIndex, m_Data[m_iRound].IDiceNum);
                    CSoundMgr.GetInstance.PlayLoop(2, 32);
                }
                else if (m_iTimer > 1)
                {
                    if (m_MapMgr.m_bIsPlay == false)
                    {
                        CSoundMgr.GetInstance.StopLoop(2);
                        m_iTimer = 0;
                        m_Status = enuBonusGameStatus.WalkStop;
                    }
                }
            }
            else if (m_Status == enuBonusGameStatus.WalkStop)
            {
                m_iTimer++;
                // Waits at least 15 ticks, then until MapMgr reports no item win showing.
                if (m_iTimer >= 15)
                {
                    if (m_MapMgr.IsItemWinPlay() == false)
                    {
                        m_iTimer = 0;
                        m_Status = enuBonusGameStatus.Counting;
                    }
                }
            }
            else if (m_Status == enuBonusGameStatus.Counting)
            {
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    if (m_Data[m_iRound].IBonusScore > 0)
                    {
                        // Example with bet 5, slot score 10 and bonus 3: a non-multiplier bonus
                        // plays 50 + 15 for 65, while a multiplier plays 50 X 3 for 150.
                        m_iExtra = m_Data[m_iRound].IsMult ? m_Data[m_iRound].IBonusScore : m_Data[m_iRound].IBonusScore * m_iBet;
                        m_Score.Play(m_Data[m_iRound].ISlotScore * m_iBet, m_Data[m_iRound].IsMult ? 1 : 0, m_iExtra);
                    }
                    else
                    {
                        m_Score.Play(m_Data[m_iRound].ISlotScore * m_iBet);
                    }
                    m_MapMgr.ResetWin();
                }
                else if (m_iTimer > 1)
                {
                    // BonusScore sets m_iStatus back to -1 only when its display has finished.
                    if (m_Score.m_iStatus == -1)
                    {
                        if (onScoreEnd != null)
                        {
                            onScoreEnd(m_Score.GatScore());
                        }
                        m_TreasureMgr.ResetTreasureShow();

                        m_iRound++;
                        m_iTimer = 0;
                        // After the last round the game moves to Over instead of looping.
                        if (m_iRound >= m_Data.Count)
                        {
                            m_Status = enuBonusGameStatus.Over;
                        }
                        else
                        {
                            m_Status = enuBonusGameStatus.Slot;
                        }
                    }
                }
            }
            else if (m_Status == enuBonusGameStatus.Over)
            {
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    if (onBonusGameOver != null)
                    {
                        onBonusGameOver();
                    }
                    m_iTimer = 0;
                    m_Status = enuBonusGameStatus.NoAction;
                }
            }
        }

        public void Init(List<SBonusGameData> data, int bet)
        {
            // Activates the object but leaves the state unchanged; Play starts the rounds.
            this.gameObject.SetActive(true);
            m_Data = data;
            m_iBet = bet;
            m_iRound = 0;
            m_iTimer = 0;
            m_MapMgr.Init(m_iBet);
        }

        public void Play()
        {
            m_iTimer = 0;
            m_Status = enuBonusGameStatus.Slot;
        }

        public void Reset()
        {
            this.gameObject.SetActive(false);
        }
    }
}
