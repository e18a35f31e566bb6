/*
 * Plays the end-of-round score display as a step machine counted in frames. Init loads the
 * tile-point sprites, the point total and the score, and hides them all; Play starts the sequence.
 * Update then moves through the steps, and SetStep enters each one and resets the tick counter.
 * Point sprites appear one at a time. After that, either the computer total ends the sequence, or
 * the player's score counts down into the credit text and the account money, with an optional JP
 * display after it. Every path ends with the game panel's SetGameOver.
 */
using System;
using System.Collections.Generic;
using Lobby;
using UnityEngine;

namespace Game12New {
    public class CScorePanel : MonoBehaviour {

        public GameObject m_prefabPoint;

        [HideInInspector] public Game12Main m_Main;

        /// <summary>
        /// 玩家是否是当前显示分数的玩家
        /// </summary>
        public bool m_bSelf = true;

        /// <summary>
        /// 牌型分
        /// </summary>
        public CSpriteNumber m_numPoint;
        /// <summary>
        /// 统计后分数
        /// </summary>
        public CSpriteNumber m_numScore;
        /// <summary>
        /// JP额
        /// </summary>
        public CSpriteNumber m_numJPMoney;
        /// <summary>
        /// 显示牌型的Sprite
        /// </summary>
        public UISprite m_spAward;
        public UISprite m_spJP;
        /// <summary>
        /// 牌分对象
        /// </summary>
        public GameObject m_goScore;
        public GameObject m_goTotalPoint;
        public GameObject m_goJP;
        /// <summary>
        /// 得分表现的步骤
        /// </summary>
        enum enuScoreStep {
            Idle,
            /// <summary>
            /// 显示特殊牌型分
            /// </summary>
            ShowPoint,
            /// <summary>
            /// 显示电脑总分
            /// </summary>
            Total_Com,
            /// <summary>
            /// 显示人总分
            /// </summary>
            Total_Player,
            /// <summary>
            /// 运行分数
            /// </summary>
            RunScore,
            /// <summary>
            /// 显示JP
            /// </summary>
            JP,

            /// <summary>
            /// 显示结束
            /// </summary>
            End
        }

        List<CPointUnit> m_listUnit = new List<CPointUnit>();

        /// <summary>
        /// 得分表现当前步骤
        /// </summary>
        enuScoreStep m_eStep;
        /// <summary>
        /// 当前步骤的计数器
        /// </summary>
        int m_iTickTime;
        /// <summary>
        /// 显示的总分数
        /// </summary>
        int m_iTotalScore;
        /// <summary>
        /// Amount moved from score to credit per count-down step; SetStep chooses it on entering
        /// RunScore, and the last step trims it.
        /// </summary>
        int m_iDecrease = 1;
        /// <summary>
        /// 玩家当前的信用
        /// </summary>
        int m_iCredit;
        /// <summary>
        /// 玩家 JP类型
        /// </summary>
        int m_iJPType;

        /// <summary>
        /// Indexed by m_iJPType - 1, so JP types 1, 2 and 3 show "jp3", "jp2" and "jp1".
        /// </summary>
        string[] m_sJPNames = { "jp3", "jp2", "jp1" };

        /// <summary>
        /// 牌型分的牌面
        /// </summary>
        List<string> m_sPoints = new List<string>();

        int index;
        public void Init(bool bSelf, int iPoint, int iScore, List<string> points) {
            m_bSelf = bSelf;
            m_sPoints = points;

            m_numPoint.SetNumber(iPoint);
            SetScoreTitle(iPoint);
            m_iTotalScore = iScore;
            m_numScore.SetNumber(m_iTotalScore);

            // Units are created only when more are needed, and later Init calls reuse them; extra
            // units stay hidden.
            for (; m_listUnit.Count < m_sPoints.Count; ) {
                var unit = NGUITools.AddChild(gameObject, m_prefabPoint).GetComponent<CPointUnit>();
                // Six units fill each column, columns sit 320 apart moving left and rows 48 apart
                // moving down; unit 7 lands at (-20, -204).
                unit.SetPos(300 - 320 * (m_listUnit.Count / 6), -156 - 48 * (m_listUnit.Count % 6));

                m_listUnit.Add(unit);
            }



            for (int i = 0, length = m_sPoints.Count; i < length; i++) {
                m_listUnit[i].SetPoint(m_sPoints[i]);
            }

            // Every unit starts hidden, including those from earlier rounds; ShowPoint reveals
            // only the first m_sPoints.Count of them.
            for (int i = 0, length = m_listUnit.Count; i < length; i++) {
                m_listUnit[i].gameObject.SetActive(false);
            }
            m_goScore.SetActive(false);
            m_goTotalPoint.SetActive(false);
            m_goJP.SetActive(false);

            // Update has no Idle case, so nothing moves until Play.
            SetStep(enuScoreStep.Idle);
        }
        public void Play() {
            SetStep(enuScoreStep.ShowPoint);
        }

        void SetStep(enuScoreStep eStep) {
            m_eStep = eStep;
            m_iTickTime = 0;

            switch (m_eStep) {
                case enuScoreStep.ShowPoint:
                    gameObject.SetActive(true);
                    break;
                case enuScoreStep.Total_Com:
                    m_goTotalPoint.SetActive(true);
                    break;
                case enuScoreStep.Total_Player:
                    m_goTotalPoint.SetActive(true);
                    m_goScore.SetActive(true);
                    PlayScoreSound();
                    break;
                case enuScoreStep.RunScore:
                    
                    // The credit is read back from the displayed text, so that text must hold a
                    // plain integer.
                    m_iCredit = int.Parse(m_Main.m_GamePanel.m_txtCredit.text);
                    // Larger scores count down in bigger chunks: 500 or more moves 10 per step, 50
                    // to 499 moves 5, and anything less moves 1.
                    if (m_iTotalScore >= 500)
                        m_iDecrease = 10;

                    else if ( m_iTotalScore >= 50) {
                        m_iDecrease = 5;
                    }

                    else
                        m_iDecrease = 1;

                    break;
                case enuScoreStep.JP:
                    //根据JP类型，算出赢取的JP
                    long playerJP = 0;
                    // In test mode the difference stays 0, so the JP display is skipped.
                    if (!Game12Main.m_bTestMode)
                        playerJP = m_Main.m_iPlayerMoney - Lobby.BasicInfo.Money;
                    
                    // A nonzero gap between the main game's player money and the account money is
                    // shown as the JP win; otherwise a nested SetStep ends the sequence at once.
                    if (playerJP != 0) {
                        m_spJP.spriteName = m_sJPNames[m_iJPType - 1];
                        m_numJPMoney.SetNumber(playerJP);
                        m_goJP.SetActive(true);
                        m_Main.TxJPOver();
                        m_Main.PlaySound(45);

                    }
                    else
                        SetStep(enuScoreStep.End);

                    break;
                case enuScoreStep.End:
                    m_Main.m_GamePanel.SetGameOver();
                    break;

            }
        }

        void Update() {
            switch (m_eStep) {
                //显示最终牌分动画
                case enuScoreStep.ShowPoint:
                    // One unit is revealed every 30 frames: with three points they appear at ticks
                    // 0, 30 and 60, and at tick 90 the index passes the list and the total step
                    // begins.
                    if (m_iTickTime % 30 == 0) {

                        index = m_iTickTime / 30;
                        if (m_sPoints.Count <= index) {
                            // m_bSelf picks the path: the player path counts the score into
                            // credit, and the computer path ends after showing the total.
                            if (m_bSelf) {
                                SetStep(enuScoreStep.Total_Player);
                            }
                            else {
                                SetStep(enuScoreStep.Total_Com);
                            }
                            return;
                        }
                        else {
                            m_listUnit[index].gameObject.SetActive(true);
                            m_Main.PlaySound(19);
                        }

                    }
                    m_iTickTime++;
                    break;
                case enuScoreStep.Total_Com:

                    // Both total steps last 61 frames, because the counter is checked before it is
                    // incremented.
                    if (m_iTickTime == 60) {
                        SetStep(enuScoreStep.End);
                        return;
                    } else
                        m_iTickTime++;
                    break;
                case enuScoreStep.Total_Player:
                    if (m_iTickTime == 60) {
                        SetStep(enuScoreStep.RunScore);
                        return;
                    } else
                        m_iTickTime++;
                    break;
                case enuScoreStep.RunScore:
                    // The counter is reset to 0 after each chunk and then incremented, so a chunk
                    // moves every 5 frames, the first on the step's first frame.
                    if (m_iTotalScore != 0) {
                        if (m_iTickTime % 5 == 0) {
                            m_iTotalScore -= m_iDecrease;
                            
                            // An overshoot is trimmed from the last chunk: with 3 left and chunks
                            // of 5, the total goes to -2, the chunk becomes 3, and only 3 is
                            // credited.
                            if (m_iTotalScore < 0) {
                                m_iDecrease += m_iTotalScore;
                                m_iTotalScore = 0;
                            }
                            
                            m_iCredit += m_iDecrease;
                            m_numScore.SetNumber(m_iTotalScore);
                            m_Main.m_GamePanel.m_txtCredit.text = m_iCredit.ToString();
                            if (!Game12Main.m_bTestMode) {
                                // The account money grows by the chunk times m_Main.m_iBaseRatio,
                                // while the credit text grows by the chunk alone.
                                BasicInfo.Money += m_iDecrease * m_Main.m_iBaseRatio;
                            }
                            m_iTickTime = 0;
                            m_Main.PlaySound(30);
                        }
                    }
                    else {
                        // Once the score is zero, the counter, last reset when the final chunk
                        // moved, runs on to 30 before the JP step starts.
                        if (m_iTickTime == 30) {
                            SetStep(enuScoreStep.JP);
                            return;
                        }
                    }
                    m_iTickTime++;
                    break;
                case enuScoreStep.JP:
                    // The JP display stays up for 201 frames before the sequence ends.
                    if (m_iTickTime == 200) {

                        SetStep(enuScoreStep.End);
                        return;
                    } else
                        m_iTickTime++;
                    break;
            }
        }

        /// <summary>
        /// 根据牌型分数设置加分值
        /// </summary>
        /// <param name="iPoint"></param>
        void SetScoreTitle(int iPoint) {
            string strSprite = string.Empty;
            m_iJPType = 0;
            // Besides the sprite, the point value sets the JP type: 8 to 10 give 1, 11 and 12 give
            // 2, and any value not listed (0, negatives, 13 and up) gives 3; the listed values
            // below 8 give 0.
            switch (iPoint) {
                case 1:
                    strSprite = "1601";
                    break;
                case 2:
                    strSprite = "1602";
                    break;
                case 3:
                    strSprite = "1603";
                    break;
                case 4:
                case 5:
                    strSprite = "1600";
                    break;
                case 6:
                case 7:
                    strSprite = "1604";
                    break;
                case 8:
                case 9:
                case 10:
                    strSprite = "1605";
                    m_iJPType = 1;
                    break;
                case 11:
                case 12:
                    strSprite = "1606";
                    m_iJPType = 2;
                    break;
                default:
                    strSprite = "1607";
                    m_iJPType = 3;
                    break;
            }
            m_spAward.spriteName = strSprite;
        }

        void PlayScoreSound() {
            // Switches on the sprite name that SetScoreTitle chose, so each point band has its own
            // sound; a name not listed plays nothing.
            var iIndex = m_spAward.spriteName;
            switch (iIndex) {
                case "1601":
                    m_Main.PlaySound(22);
                    break;
                case "1602":
                    m_Main.PlaySound(23);
                    break;
                case "1603":
                    m_Main.PlaySound(24);
                    break;
                case "1600":
                    m_Main.PlaySound(25);
                    break;
                case "1604":
                    m_Main.PlaySound(26);
                    break;
                case "1605":
                    m_Main.PlaySound(27);
                    break;
                case "1606":
                    m_Main.PlaySound(28);
                    break;
                case "1607":
                    m_Main.PlaySound(29);
                    break;
            }
        }

    }
}
