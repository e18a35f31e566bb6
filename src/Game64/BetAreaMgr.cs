/*
 * Handles the player's own bets on the table's areas. A click on an area goes through
 * onBetAreaClick and CanBetArea, adds the chip to m_nCurBet at once and starts a chip animation;
 * the area's label catches up through m_nTempCurBets when the animation lands. The bet button
 * checks CanBet and asks GameMain to send; RecvBetSuccess stores the accepted bet for repeat and
 * auto play, and RecvBetFailed clears it. SetEnable(true) slides the table and chip buttons in,
 * and the end of that tween opens chip selection and runs auto play. Start must run before any
 * click, since it wires the area callbacks.
 */
using System;
using UnityEngine;

namespace Game64
{
    /// <summary>
    /// 下注區管理：處理玩家下注行為與下注金額數字顯示(自己下注與其他玩家跟注).
    /// </summary>
    public class BetAreaMgr : MonoBehaviour
    {
        /// <summary>
        /// 下注區 
        /// </summary>
        public BetAreaUnit[] m_BetAreaUnits = new BetAreaUnit[6];
        /// <summary>
        /// 自己下注的籌碼
        /// </summary>
        public BetChips[] m_SelfBetChips = new BetChips[6];
        /// <summary>
        /// 其他玩家跟注的籌碼
        /// </summary>
        public BetChips[] m_OtherBetChips = new BetChips[6];
        public ChipButtonMgr m_ChipButtonMgr;
        public SelfChipMoveAnimMgr m_SelfChipMoveAnimMgr;
        public OtherPlayerChipMoveAnimMgr m_OtherPlayerChipMoveAnimMgr;
        /// <summary>
        /// Amount committed per area this round; the checks and the send use this value.
        /// </summary>
        private int[] m_nCurBet = new int[6];
        /// <summary>
        /// Amount shown on each area's chip label; it catches up to m_nCurBet as chip animations
        /// land.
        /// </summary>
        private int[] m_nTempCurBets = new int[6];
        /// <summary>
        /// Last accepted bet per area, kept through Reset so that repeat and auto play can replay
        /// it.
        /// </summary>
        private int[] m_nPreBet = new int[6];
        /// <summary>
        /// Set by RecvBetFailed to stop chip animations still in flight from writing labels; only
        /// Reset clears it.
        /// </summary>
        private bool m_bBetFail = false;
        private int m_nCurTotalBet = 0;
        /// <summary>
        /// Sum of m_nPreBet; a value above zero enables the repeat button when betting opens.
        /// </summary>
        private int m_nPreTotalBet = 0;
        public TweenPosition m_tpTable;
        public TweenPosition m_tpChipButton;
        /// <summary>
        /// Table positions: Pos1 is hidden and Pos2 is shown; the chip button pair below follows
        /// the same pattern.
        /// </summary>
        private Vector3 m_vecBgPos1 = new Vector3(0, 0, 0);
        private Vector3 m_vecBgPos2 = new Vector3(0, 40, 0);
        private Vector3 m_vecChipButtonPos1 = new Vector3(0, -460, 0);
        private Vector3 m_vecChipButtonPos2 = new Vector3(0, -310, 0);
        /// <summary>
        /// True while betting is open; it gates clicks and decides what happens when the slide
        /// tween ends.
        /// </summary>
        private bool m_bEnable = false;
        private bool m_bCanSelectChip = false;
        /// <summary>
        /// Loop counter kept as a field and reused by each loop in this class.
        /// </summary>
        private int i;
        public int GetCurBet(int betAreaIndex)
        {
            return this.m_nCurBet[betAreaIndex];
        }

        /// <summary>
        /// Writes only the area's amount; totals, labels and m_nTempCurBets are left unchanged.
        /// </summary>
        public void SetCurBet(int betAreaIndex, int value)
        {
            this.m_nCurBet[betAreaIndex] = value;
        }

        public int GetPreTotalBet()
        {
            return m_nPreTotalBet;
        }

        public bool GetCanSelectChip()
        {
            return m_bCanSelectChip;
        }

        // Use this for initialization
        void Start()
        {
            for (i = 0; i < m_BetAreaUnits.Length; i++)
            {
                m_BetAreaUnits[i].m_onClickBetArea = new BetAreaUnit.onClickBetArea(onBetAreaClick);
            }
            // onFinished fires after both the slide in and the slide out; onChipButtonTableMoveEnd
            // checks m_bEnable, so only the slide in opens betting.
            this.m_tpChipButton.onFinished.Add(new EventDelegate(new EventDelegate.Callback(onChipButtonTableMoveEnd)));
        }

        /// <summary>
        /// Full reset for a new session. Unlike Reset, it also drops the previous bet, so repeat
        /// stays off until a bet succeeds.
        /// </summary>
        public void Init()
        {
            m_nPreTotalBet = 0;
            m_nCurTotalBet = 0;
            for (i = 0; i < m_BetAreaUnits.Length; i++)
            {
                m_BetAreaUnits[i].Init(i);
            }
            for (i = 0; i < (int)BetAreaType.eMax; i++)
            {
                this.m_SelfBetChips[i].bet = 0;
                this.m_OtherBetChips[i].bet = 0;
                this.m_SelfBetChips[i].setLabel(0, 0);
                this.m_nCurBet[i] = 0;
                this.m_nPreBet[i] = 0;
                this.m_nTempCurBets[i] = 0;
            }
            m_ChipButtonMgr.Init();
            // Snaps the table and chip buttons to their hidden positions without a tween.
            initBetStatePos();
            m_OtherPlayerChipMoveAnimMgr.reset();
        }

        private void initBetStatePos()
        {
            SetSelectChipEnable(false);
            this.m_tpTable.transform.localPosition = m_vecBgPos1;
            this.m_tpChipButton.transform.localPosition = m_vecChipButtonPos1;
        }

        /// <summary>
        /// Showing slides the panels in, and betting opens only when that tween finishes. Hiding
        /// also locks chip selection and stops other players' chip animations.
        /// </summary>
        public void SetEnable(bool isEnable)
        {
            m_bEnable = isEnable;
            ShowChipButton(isEnable);
            if (!isEnable)
            {
                this.SetSelectChipEnable(false);
                m_OtherPlayerChipMoveAnimMgr.stop();
            }
        }

        public void SetSelectChipEnable(bool isEnable)
        {
            m_bCanSelectChip = isEnable;
            m_ChipButtonMgr.SetEnable(isEnable);
        }

        /// <summary>
        /// Return animations play only while chips can be selected. The amounts are zeroed either
        /// way, and the zero total is pushed to GameMain.
        /// </summary>
        public void ClearSelfBetChip()
        {
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.chiprecover);
            for (i = 0; i < (int)BetAreaType.eMax; i++)
            {
                if (m_bCanSelectChip)
                {
                    if (m_nCurBet[i] > 0)
                    {
                        m_SelfChipMoveAnimMgr.Show(i, m_nCurBet[i], SelfChipMoveAnimMgr.ChipAnimType.eBetReturn_Stack, 0.1f, null);
                    }
                }
                m_nCurBet[i] = 0;
                m_nTempCurBets[i] = 0;
                this.m_SelfBetChips[i].bet = 0;
                this.m_SelfBetChips[i].setLabel(0, 0);
            }
            m_nCurTotalBet = 0;
            GameRoot.instance.m_GameMain.SetSelfTotalBet(m_nCurTotalBet);
            GameRoot.instance.m_GameMain.m_GameControlMgr.totalBetValue = m_nCurTotalBet;
        }

        /// <summary>
        /// Snapshot of the accepted bet; e.g. areas of 100, 0 and 300 give an m_nPreTotalBet of
        /// 400.
        /// </summary>
        public void RecvBetSuccess()
        {
            m_nPreTotalBet = 0;
            for (i = 0; i < (int)BetAreaType.eMax; i++)
            {
                m_nPreBet[i] = m_nCurBet[i];
                m_nPreTotalBet += (int)m_nPreBet[i];
            }
        }

        public void RecvBetFailed()
        {
            // The failure voice is skipped while the double game is playing.
            if (!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
                SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.failBet, true);
            m_bBetFail = true;
            // m_bBetFail is set first so that pending bet animation callbacks cannot restore the
            // labels.
            ClearSelfBetChip();
        }

        /// <summary>
        /// Per-round clear that keeps m_nPreBet and m_nPreTotalBet for repeat and stops each area
        /// unit's effects.
        /// </summary>
        public void Reset()
        {
            m_bBetFail = false;
            m_nCurTotalBet = 0;
            for (i = 0; i < (int)BetAreaType.eMax; i++)
            {
                m_nCurBet[i] = 0;
                m_nTempCurBets[i] = 0;
                this.m_SelfBetChips[i].bet = 0;
                this.m_OtherBetChips[i].bet = 0;
                this.m_SelfBetChips[i].setLabel(0, 0);
                m_BetAreaUnits[i].StopAll();
            }
        }

        public void onBetClick()
        {
            if (CanBet())
            {
                DoBet();
            }
            else
            {
                // When the bet is refused, the exit button becomes available again.
                GameRoot.instance.m_GameMain.SetBtnExitEnable(true);
            }
        }

        /// <summary>
        /// After a repeat, bet and cancel are enabled and repeat is disabled, so the same repeat
        /// cannot be applied twice.
        /// </summary>
        public void onAgainClick()
        {
            if (CanBetAgain())
            {
                DoBetAgain();
                GameRoot.instance.m_GameMain.m_btnBet.isEnabled = true;
                GameRoot.instance.m_GameMain.m_btnAgain.isEnabled = false;
                GameRoot.instance.m_GameMain.m_btnCancel.isEnabled = true;
            }
            else
            {
                GameRoot.instance.m_GameMain.m_btnAgain.isEnabled = false;
            }
        }

        /// <summary>
        /// In auto mode the previous bet is replayed and sent at once. If it cannot be afforded,
        /// auto mode is switched off and its button is reset and disabled. An all-zero previous bet
        /// passes CanBetAgain and is then refused by CanBet inside onBetClick.
        /// </summary>
        public void CheckAutoPlay()
        {
            if (GameRoot.instance.m_GameMain.m_bAutoMode)
            {
                if (CanBetAgain())
                {
                    DoBetAgain();
                    onBetClick();
                }
                else
                {
                    GameRoot.instance.m_GameMain.m_btnAutoPlay.normalSprite = "btn_au1";
                    GameRoot.instance.m_GameMain.m_btnAutoPlay.hoverSprite = "btn_au1";
                    GameRoot.instance.m_GameMain.m_btnAutoPlay.pressedSprite = "btn_au2";
                    GameRoot.instance.m_GameMain.m_btnAutoPlay.disabledSprite = "btn_au3";
                    GameRoot.instance.m_GameMain.m_btnAutoPlay.isEnabled = false;
                    GameRoot.instance.m_GameMain.m_bAutoMode = false;
                    GameRoot.instance.m_GameMain.SetBtnExitEnable(true);
                }
            }
            else
            {
                GameRoot.instance.m_GameMain.m_btnAutoPlay.isEnabled = false;
                GameRoot.instance.m_GameMain.SetBtnExitEnable(true);
            }
        }

        /// <summary>
        /// Compares the total of the previous bet with the lobby balance; only an online total
        /// above the balance fails.
        /// </summary>
        private bool CanBetAgain()
        {
            int nTotalBet = 0;
            for (i = 0; i < this.m_nPreBet.Length; i++)
            {
                nTotalBet += (int)this.m_nPreBet[i];
            }

            // Offline mode skips the balance check, so a repeat always passes here.
            if (GameRoot.instance.m_bOffline)
            {
            }
            else if (nTotalBet > Lobby.BasicInfo.Money)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Moves each area from its current amount to the previous one. Example: current 100 and
        /// previous 300 give isReturn true and nMoney 200; a 200 stack flies in and
        /// onAgainChipAnimEnd then shows 300. Current 500 and previous 300 set the label to 300 at
        /// once and send 200 back.
        /// </summary>
        void DoBetAgain()
        {
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.chipBet);
            int nTotalBet = 0;
            for (i = 0; i < m_nPreBet.Length; i++)
            {
                if (m_nCurBet[i] != m_nPreBet[i])
                {
                    int nMoney = 0;
                    bool isReturn = false;
                    if ((m_nCurBet[i] - m_nPreBet[i]) > 0)
                    {
                        isReturn = false;
                        nMoney = (int)m_nCurBet[i] - m_nPreBet[i];
                    }
                    else
                    {
                        isReturn = true;
                        nMoney = (int)m_nPreBet[i] - m_nCurBet[i];
                    }
                    m_nCurBet[i] = m_nPreBet[i];
                    m_nTempCurBets[i] = m_nCurBet[i];
                    // Only a reduction updates the label here; an increase waits for its animation
                    // callback.
                    if (!isReturn)
                    {
                        this.m_SelfBetChips[i].bet = m_nCurBet[i];
                        if ((int)m_nCurBet[i] <= 0)
                        {
                            this.m_SelfBetChips[i].setLabel(0, 0);
                        }
                        else
                        {
                            this.m_SelfBetChips[i].setLabel(m_nCurBet[i], 1);
                        }
                    }
                    if (m_bCanSelectChip)
                    {
                        if (isReturn)
                        {
                            m_SelfChipMoveAnimMgr.Show(i, nMoney, SelfChipMoveAnimMgr.ChipAnimType.eBet_Stack,0.1f, onAgainChipAnimEnd);
                        }
                        else
                        {
                            m_SelfChipMoveAnimMgr.Show(i, nMoney, SelfChipMoveAnimMgr.ChipAnimType.eBetReturn_Stack,0.1f, null);
                        }
                    }
                    else
                    {
                        // With selection locked no animation runs, so only the bet value is
                        // written.
                        this.m_SelfBetChips[i].bet = m_nCurBet[i];
                    }
                }
                nTotalBet += (int)m_nCurBet[i];
            }
            m_nCurTotalBet = nTotalBet;
            GameRoot.instance.m_GameMain.SetSelfTotalBet(nTotalBet);
            GameRoot.instance.m_GameMain.m_GameControlMgr.totalBetValue = nTotalBet;
        }

        /// <summary>
        /// Needs at least one positive area, not both Big and Small, each area within BetLimits,
        /// and chip selection enabled. Only the last check fails without a message.
        /// </summary>
        private bool CanBet()
        {
            bool isBet = false;
            for (i = 0; i < m_nCurBet.Length; i++)
            {
                if (m_nCurBet[i] > 0)
                {
                    isBet = true;
                    break;
                }
            }
            if (!isBet)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)31), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                return false;
            }
            //如果小比大都下注 显示错误
            if (m_nCurBet[(int)BetAreaType.eBig] > 0 && m_nCurBet[(int)BetAreaType.eSmall] > 0)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)33), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                return false;
            }
            for (i = 0; i < m_nCurBet.Length; i++)
            {
                if (m_nCurBet[i] > GameRoot.instance.m_GameMain.m_GameData.BetLimits[i])
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)33), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                    return false;
                }
            }
            if (!m_bCanSelectChip)
            {
                return false;
            }
            return true;
        }

        void DoBet()
        {
            // GameMain does the send; the outcome comes back through RecvBetSuccess or
            // RecvBetFailed.
            GameRoot.instance.m_GameMain.SendBet();
        }

        void onBetAreaClick(int betAreaIndex)
        {
            // Clicks are ignored unless betting is open and chips can be selected.
            if (!m_bEnable || !m_bCanSelectChip) return;
            this.m_BetAreaUnits[betAreaIndex].PlaySelect();
            int nowBetChip = GameRoot.instance.m_GameMain.GetNowBetChip();
            // The chip value is GameMain's selected chip index looked up in ChipValue.
            int betMoney = GameRoot.instance.m_GameMain.m_GameData.ChipValue[nowBetChip];
            if (CanBetArea(betAreaIndex, betMoney))
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.chipBet);
                // The amount below counts at once, but the label waits until onChipAnimEnd runs
                // when the chip lands.
                m_SelfChipMoveAnimMgr.Show(betAreaIndex, betMoney, SelfChipMoveAnimMgr.ChipAnimType.eBet_Single,0.1f, onChipAnimEnd);
                m_nCurBet[betAreaIndex] += betMoney;
                m_nCurTotalBet += betMoney;
                GameRoot.instance.m_GameMain.SetSelfTotalBet(m_nCurTotalBet);
                GameRoot.instance.m_GameMain.m_GameControlMgr.totalBetValue = m_nCurTotalBet;
                GameRoot.instance.m_GameMain.m_btnBet.isEnabled = true;
                GameRoot.instance.m_GameMain.m_btnCancel.isEnabled = true;
            }
        }

        /// <summary>
        /// Checks run in order: the Big/Small exclusion, the whole table total against the balance,
        /// the level cap and then the area limit. The first failure shows its message and returns
        /// false.
        /// </summary>
        private bool CanBetArea(int betAreaIndex, int betMoney)
        {
            bool bRet = false;
            if (betAreaIndex == (int)BetAreaType.eSmall && m_nCurBet[(int)BetAreaType.eBig] > 0)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)164003), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                return bRet;
            }
            if (betAreaIndex == (int)BetAreaType.eBig && m_nCurBet[(int)BetAreaType.eSmall] > 0)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)164003), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                return bRet;
            }
            //所有下注区下注总值
            int totalBet = 0;
            // Sums every area, with the new chip added to the target; e.g. areas of 100 and 200
            // plus a 50 chip on the first give 350.
            for (i = 0; i < (int)BetAreaType.eMax; i++)
            {
                if (betAreaIndex == i)
                {
                    totalBet += (int)m_nCurBet[i] + (int)betMoney;
                }
                else
                {
                    totalBet += (int)m_nCurBet[i];
                }
            }

            //个人所有下注总数不能大于余额
            if (GameRoot.instance.m_bOffline)
            {
                if (totalBet > GameRoot.instance.m_GameMain.m_GameData.m_nMoney)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                    return bRet;
                }
            }
            else
            {
                if (totalBet > Lobby.BasicInfo.Money)
                    {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                    return bRet;
                }
            }
            //根据玩家等级限制下注数值
            int myLevel = 0;
            
            if (GameRoot.instance.m_bOffline)
            {
                myLevel = GameRoot.instance.m_GameMain.m_GameData.m_nLevel;
            }
            else
            {
                myLevel = Lobby.BasicInfo.Level;
            }
            
            int limitBet = 0;
            // Below level 50 the area cap is level times BetLevelUnit, and level 0 counts as 1.
            // E.g. level 10 with a unit of 100 caps the area at 1000, so 900 plus a 200 chip is
            // refused. From level 50 up, only BetLimits applies.
            if (myLevel < 50)
            {
                if (myLevel == 0)
                {
                    myLevel = 1;
                }
                limitBet = (int)myLevel * GameRoot.instance.m_GameMain.m_GameData.BetLevelUnit[betAreaIndex];
                if (m_nCurBet[betAreaIndex] + betMoney > limitBet)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)678) + "\n" + limitBet, null, null, MsgBoxType.MsgBoxType_Ok, 0);
                    return bRet;
                }
            }

            //个人下注总数不大于该区域的下注限红值
            limitBet = (int)GameRoot.instance.m_GameMain.m_GameData.BetLimits[betAreaIndex];
            if (m_nCurBet[betAreaIndex] + betMoney > limitBet)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)678) + "\n" + limitBet, null, null, MsgBoxType.MsgBoxType_Ok, 0);
                return bRet;
            }
            bRet = true;
            return bRet;
        }

        /// <summary>
        /// Adds each landed chip to the shown amount while it is below m_nCurBet. It is skipped
        /// after a failure or once GameMain's m_bIsBet is set.
        /// </summary>
        void onChipAnimEnd(int betAreaIndex, int betMoney)
        {
            if (!m_bBetFail && !GameRoot.instance.m_GameMain.m_bIsBet)
            {
                if (m_nCurBet[betAreaIndex] > 0 && m_nTempCurBets[betAreaIndex] < m_nCurBet[betAreaIndex])
                {
                    m_nTempCurBets[betAreaIndex] += betMoney;
                    this.m_SelfBetChips[betAreaIndex].bet = m_nTempCurBets[betAreaIndex];
                    this.m_SelfBetChips[betAreaIndex].setLabel(m_nTempCurBets[betAreaIndex], 1);
                }
            }
        }

        /// <summary>
        /// m_nTempCurBets already holds the repeated total, so the label jumps to it when the stack
        /// lands.
        /// </summary>
        void onAgainChipAnimEnd(int betAreaIndex, int betMoney)
        {
            if (!m_bBetFail)
            {
                if (!GameRoot.instance.m_GameMain.m_bIsBet)
                {
                    if (m_nTempCurBets[betAreaIndex] > 0)
                    {
                        this.m_SelfBetChips[betAreaIndex].bet = m_nTempCurBets[betAreaIndex];
                        this.m_SelfBetChips[betAreaIndex].setLabel(m_nTempCurBets[betAreaIndex], 1);
                    }
                }
            }
        }

        void onChipButtonTableMoveEnd()
        {
            if (m_bEnable)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.chipshow);
                m_OtherPlayerChipMoveAnimMgr.play();
                if (!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
                    if (!GameRoot.instance.m_GameMain.m_bAutoMode)
                        SoundMgr.m_Instance.PlayVoice(SoundMgr.m_Instance.bet, true);
                GameRoot.instance.m_GameMain.m_TextMgr.Show(TextMgr.TextType.eBet, true);

                GameRoot.instance.m_GameMain.m_CountDownMgr.SetVisible(true);
                GameRoot.instance.m_GameMain.m_btnBet.isEnabled = false;
                // Repeat is offered only if an earlier bet was accepted.
                if (m_nPreTotalBet > 0)
                {
                    GameRoot.instance.m_GameMain.m_btnAgain.isEnabled = true;
                }
                else
                {
                    GameRoot.instance.m_GameMain.m_btnAgain.isEnabled = false;
                }
                GameRoot.instance.m_GameMain.m_btnCancel.isEnabled = false;
                SetSelectChipEnable(true);
                // Runs last because auto play's CanBet needs m_bCanSelectChip, which the line
                // above sets.
                CheckAutoPlay();
            }
        }

        /// <summary>
        /// Both panels tween from their current position, so an interrupted slide carries on
        /// smoothly. If the table is already at the target, no tween starts, but showing still
        /// plays its sound.
        /// </summary>
        private void ShowChipButton(bool isShow)
        {
            if (isShow)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.BtShow);
                if (!m_tpTable.transform.localPosition.Equals(m_vecBgPos2))
                {
                    m_tpTable.from = m_tpTable.transform.localPosition;
                    m_tpTable.to = m_vecBgPos2;
                    m_tpTable.duration = 0.3f;
                    m_tpTable.delay = 0;
                    m_tpTable.ResetToBeginning();
                    m_tpTable.PlayForward();
                    m_tpChipButton.from = m_tpChipButton.transform.localPosition;
                    m_tpChipButton.to = m_vecChipButtonPos2;
                    m_tpChipButton.duration = 0.3f;
                    m_tpChipButton.delay = 0;
                    m_tpChipButton.ResetToBeginning();
                    m_tpChipButton.PlayForward();
                }
            }
            else
            {
                if (!m_tpTable.transform.localPosition.Equals(m_vecBgPos1))
                {
                    m_tpTable.from = m_tpTable.transform.localPosition;
                    m_tpTable.to = m_vecBgPos1;
                    m_tpTable.duration = 0.3f;
                    m_tpTable.delay = 0;
                    m_tpTable.ResetToBeginning();
                    m_tpTable.PlayForward();
                    m_tpChipButton.from = m_tpChipButton.transform.localPosition;
                    m_tpChipButton.to = m_vecChipButtonPos1;
                    m_tpChipButton.duration = 0.3f;
                    m_tpChipButton.delay = 0;
                    m_tpChipButton.ResetToBeginning();
                    m_tpChipButton.PlayForward();
                }
            }
        }
    }
}
