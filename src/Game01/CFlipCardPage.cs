/*
 * Runs the flip-card game screen: it builds a 9 by 4 grid of CFlipCard items, spends one flip per
 * round, and sequences each round through SetStep and per-frame Update ticks. A round runs FadeOut
 * of the old cards (skipped on the first game), Deal, Play where one card is picked by click or at
 * random, ShowAward, FlipAll to reveal the rest, then NewGame. Outside test mode each round begins
 * with a request and continues in RxResult, which also handles errors and the fast-flip reply.
 * Card callbacks decrement counters that decide when Deal and FadeOut end.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game01
{
    public class CFlipCardPage : MonoBehaviour
    {
        public CFlipCardMgr m_FlipCardMgr;
        public CFastFlipMgr m_FastFlipMgr;      //秒選

        //UI
        public UIButton m_btnExchange;
        public UIButton m_btnAutoExchange;
        public UILabel m_txtNumber;
        public UILabel m_txtAward;

        public UIAtlas m_AtlasFlipCard;
        public UIAtlas m_AtlasCardItem;

        public GameObject m_goCardRoot;
        public GameObject p_prefabFlipCardItem;


        public enum enuStep
        {
            Idle,

            FirstGame,      //第一次開啟介面
            NewGame,
            Deal,
            Play,
            FlipOne,        //翻一張
            ShowAward,
            FlipAll,        //翻開未翻開的牌
            FadeOut,
            FastMode,       //顯示秒選單
            Closed,         //關閉介面
        }
        /// <summary>
        /// SetStep changes this value and resets m_iTickTime, Update advances the timed steps, and
        /// Closed is final.
        /// </summary>
        enuStep m_eStep = enuStep.Idle;

        /// <summary>
        /// Holds 36 cards after Start, and each list index equals the number in that card's name.
        /// </summary>
        List<CFlipCard> m_FlipCards = new List<CFlipCard>();
        /// <summary>
        /// Prizes for the unchosen cards in FlipAll, filled by RxResult.
        /// </summary>
        List<int> m_listAwards = new List<int>();

        /// <summary>
        /// Set for each round by PlayGame; it makes Play pick a card itself and shortens the
        /// FlipAll wait.
        /// </summary>
        bool m_bAutoPlay = false;

        //計時
        int m_iTickTime = 0;

        /// <summary>
        /// Counts down card callbacks during Deal and FadeOut, and is reset to the card total when
        /// either step begins.
        /// </summary>
        int m_iCardCounter = 0;     //牌的計數器
        /// <summary>
        /// Prize for the chosen card from RxResult; it sets that card's face and the award text.
        /// </summary>
        int m_iTarget;
        /// <summary>
        /// FlipAll places no prize on this index.
        /// </summary>
        int m_iSelectIndex;
        int iTemp;

        // 是否正在等待抽牌資料
        bool m_bWaitServer = false;
        /// <summary>
        /// While true, each NewGame with flips left starts the next round itself; SwitchBtnAuto
        /// toggles it together with the button sprites.
        /// </summary>
        bool m_bBtnAuto = false;            //按下連續翻牌鈕

        /// <summary>
        /// 剩餘次數
        /// </summary>
        public int iFlipCardCount
        {
            get
            {
                // The remaining count is stored only in the label text, so the getter parses it
                // back and the label has to hold an integer.
                return int.Parse(m_txtNumber.text);
            }
            set
            {
                m_txtNumber.text = value.ToString();
            }
        }


        /// <summary>
        /// Records whether fast mode was entered from FirstGame, so leaving it returns to that step
        /// and the first round still skips FadeOut.
        /// </summary>
        bool m_bFirstGame = true;
        /// <summary>
        /// Test mode skips server traffic, music and lobby calls.
        /// </summary>
        public bool m_bTestMode;

        // Use this for initialization
        void Start()
        {
            m_FlipCards.Clear();

            GameObject go;
            CFlipCard item;

            //初始化抽卡表
            for (int x = 0; x < 9; x++)
            {
                for (int y = 0; y < 4; y++)
                {
                    go = NGUITools.AddChild(m_goCardRoot, p_prefabFlipCardItem);
                    // Column x and row y are placed 106 apart across and 126 downward. Name and
                    // list index are both x*4+y, so each column is four consecutive entries; for
                    // example, x=2, y=1 is index 9.
                    go.transform.localPosition = new Vector2(x * 106, y * -126);
                    go.name =(x * 4 + y).ToString();
                    // Clicks reach OnCardClick only while colliders are on, which happens in the
                    // manual Play step.
                    UIEventListener.Get(go).onClick = OnCardClick;
                    item = go.GetComponent<CFlipCard>();
                    // Assigned before the card's Start runs, because its Reset reads the atlases
                    // here.
                    item.m_Mother = this;
                    m_FlipCards.Add(item);
                }

            }

            if (m_bTestMode == false)
            {
                //背景音樂
                SoundManager.GetInstance.PlayBGMusic();
                MusicPlayer.Mute();
            }

            m_txtAward.text = string.Empty;
            SetStep(enuStep.FirstGame);
        }

        // Update is called once per frame
        void Update()
        {
            switch (m_eStep)
            {
                case enuStep.Closed:
                    {
                        MusicPlayer.Unmute();

                        //背景
                        SoundManager.GetInstance.DestroyBGMusic();

                        Destroy(this.gameObject);
                    }
                    break;
                case enuStep.NewGame:
                    break;
                case enuStep.Deal:
                    //發牌
                    if (m_iTickTime % 3 == 0)
                    {
                        // Every third tick the next column of four fades in: tick 0 starts cards
                        // 0-3, tick 3 starts 4-7, and tick 24 starts 32-35. From tick 27 the index
                        // passes the list end and nothing more starts. The step ends when all
                        // cards report OnDealFinish.
                        iTemp = ((m_iTickTime / 3) * 4);
                        if (iTemp + 4 <= m_FlipCards.Count)
                        {
                            m_FlipCards[iTemp].SetFadeIn();
                            m_FlipCards[iTemp + 1].SetFadeIn();
                            m_FlipCards[iTemp + 2].SetFadeIn();
                            m_FlipCards[iTemp + 3].SetFadeIn();
                        }
                    }
                    m_iTickTime++;
                    break;
                case enuStep.ShowAward:
                    m_iTickTime++;
                    // Shows the award text for about 31 frames before the other cards are
                    // revealed.
                    if (m_iTickTime >= 31)
                    {
                        SetStep(enuStep.FlipAll);
                    }
                    break;
                case enuStep.FlipAll:
                    {
                        m_iTickTime++;
                        // Waits 46 frames in auto play or 76 otherwise after the reveal, then
                        // reports the round end and moves to NewGame.
                        int iEnd = (m_bAutoPlay) ? 46 : 76;
                        if (m_iTickTime >= iEnd)
                        {
                            if (m_bTestMode == false)
                            {
                                MissionAchieveNetwork.CheckEventStatus();					//向server要求最新任務資訊
                                TxGameEnd();
                            }

                            SetStep(enuStep.NewGame);
                        }
                    }
                    break;
                case enuStep.FadeOut:
                    if (m_iTickTime % 3 == 0)
                    {
                        // Uses the same column timing as Deal; OnFadeOutFinish moves to Deal once
                        // the counter reaches zero.
                        iTemp = ((m_iTickTime / 3) * 4);
                        if (iTemp + 4 <= m_FlipCards.Count)
                        {
                            m_FlipCards[iTemp].SetFadeOut();
                            m_FlipCards[iTemp + 1].SetFadeOut();
                            m_FlipCards[iTemp + 2].SetFadeOut();
                            m_FlipCards[iTemp + 3].SetFadeOut();
                        }
                    }
                    m_iTickTime++;
                    break;
            }
        }

        void SetStep(enuStep eStep)
        {
            // Once Closed, every later call returns here, so Update keeps the Closed branch and
            // destroys the page.
            if (m_eStep == enuStep.Closed)
                return;

            m_eStep = eStep;
            m_iTickTime = 0;

            switch (m_eStep)
            {
                case enuStep.Closed:
                    {


                    }
                    break;
                case enuStep.FirstGame:
                case enuStep.NewGame:
                    {
                        if (m_bTestMode == false)
                        {
                            // In test mode the label keeps its current value.
                            iFlipCardCount = Lobby.ItemPanel.getItemNumber(50019);
                        }
                        
                        m_bAutoPlay = false;

                        //連續選卡
                        if (m_bTestMode == false)
                        {
                            Lobby.BasicInfo.BackEnabled = true;
                        }
                        // With flips left, both buttons are enabled and auto mode chains the next
                        // round; with none, both are disabled and auto mode is switched off.
                        if (iFlipCardCount > 0)
                        {
                            m_btnExchange.isEnabled = true;
                            m_btnAutoExchange.isEnabled = true;

                            //是否按下連鎖翻牌鈕
                            if (m_bBtnAuto)
                            {
                                PlayGame(m_bBtnAuto);
                            }

                        }
                        else
                        {
                            m_btnAutoExchange.isEnabled = false;
                            m_btnExchange.isEnabled = false;
                            if (m_bBtnAuto)
                            {
                                SwitchBtnAuto();
                            }
                        }
                    }
                    break;
                case enuStep.Deal:
                    {
                        m_iCardCounter = m_FlipCards.Count;
                    }
                    break;
                case enuStep.Play:
                    {
                        // Auto play picks an index from 0 to 35, because Random.Range with ints
                        // excludes the maximum. Manual play enables every collider and waits for a
                        // click.
                        if (m_bAutoPlay)
                        {
                            //自動選擇
                            OpenCard(UnityEngine.Random.Range(0, m_FlipCards.Count));
                        }
                        else
                        {
                            for (int i = 0; i < m_FlipCards.Count; i++)
                            {
                                m_FlipCards[i].isCollider = true;
                            }
                        }
                    }
                    break;
                case enuStep.FlipAll:
                    //生成保底牌
                    List<int> listInedx = new List<int>();
                    // Draws distinct random cards other than the selected one, one per prize,
                    // capped at 35 so the loop can end. Any prizes beyond that cap are not shown.
                    while (listInedx.Count < m_listAwards.Count && listInedx.Count < m_FlipCards.Count - 1)
                    {
                        int iIndex = UnityEngine.Random.Range(0, m_FlipCards.Count);
                        if (iIndex == m_iSelectIndex)
                            continue;

                        if (listInedx.Contains(iIndex) == false)
                        {
                            listInedx.Add(iIndex);
                        }
                    }

                    // After sorting, prizes go out in index order: with prizes A and B, selection
                    // 5, and drawn cards 12 and 3, card 3 gets A and card 12 gets B, while every
                    // other card flips to 0. The selected card is already in Show, so its SetFlip
                    // is ignored.
                    listInedx.Sort();
                    int i2 = 0;
                    for (int i = 0; i < m_FlipCards.Count; i++)
                    {
                        if (listInedx.Count > i2 && listInedx[i2] == i)
                        {
                            m_FlipCards[i].SetFlip(m_listAwards[i2], false);
                            i2++;
                        }
                        else
                        {
                            m_FlipCards[i].SetFlip(0, false);
                        }
                    }
                    break;
                case enuStep.FadeOut:
                    m_iCardCounter = m_FlipCards.Count;
                    break;
                case enuStep.FastMode:
                    // Locks the buttons and Lobby.BasicInfo.BackEnabled while CFastFlipMgr is
                    // open; OnFastModeEnd restores them through FirstGame or NewGame.
                    m_btnAutoExchange.isEnabled = false;
                    m_btnExchange.isEnabled = false;
                    if (m_bTestMode == false)
                    {
                        Lobby.BasicInfo.BackEnabled = false;
                    }
                    break;
            }
        }

        public void OnDealFinish()
        {
            // Play begins only after every card has faded in, so no card can be clicked mid-deal.
            m_iCardCounter--;
            if (m_iCardCounter == 0)
            {
                SetStep(enuStep.Play);
            }
        }

        /// <summary>
        /// 翻牌完成
        /// </summary>
        public void OnFlipFinish()
        {
            //全翻時不做設定
            if (m_eStep == enuStep.FlipAll)
                return;

            // Outside FlipAll the only flip is the chosen card, so its finish shows the award text
            // and starts the ShowAward timer.
            SetTxtAward();
            SetStep(enuStep.ShowAward);
        }

        public void OnFadeOutFinish()
        {
            m_iCardCounter--;
            if (m_iCardCounter == 0)
            {
                // The last card to fade out starts the deal of the new round.
                SetStep(enuStep.Deal);
            }
        }

        public void OnFastModeEnd(GameObject go)
        {
            try
            {
                // Errors are swallowed so the message box that called this can still close.
                if (m_bFirstGame)
                {
                    SetStep(enuStep.FirstGame);
                }
                else
                {
                    SetStep(enuStep.NewGame);
                }
            }
            catch
            {
                //If error, just let the windows close .
            }
        }

        public void OnBtnExchangeClick()
        {
            PlayGame(false);
        }

        public void OnBtnAutoExchangeClick()
        {
            if (m_btnAutoExchange.isEnabled == false)
            {
                return;
            }
            // Captured before SetStep overwrites the step.
            m_bFirstGame = m_eStep == enuStep.FirstGame;
            SetStep(enuStep.FastMode);

            m_FastFlipMgr.OpenFastFlipMsg();


        }

        public void OnClickBack()
        {
            SetStep(enuStep.Closed);
        }
        void OnCardClick(GameObject go)
        {
            OpenCard(int.Parse(go.name));
        }
        void PlayGame(bool bAuto)
        {
            // Ignored while a flip request is pending, so only one round is requested at a time.
            if (m_bWaitServer)
                return;

            m_txtAward.text = string.Empty;

            if (iFlipCardCount <= 0)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(294), null, null, MsgBoxType.MsgBoxType_Ok);
                return;
            }
            m_bAutoPlay = bAuto;

            if (m_bTestMode == false)
            {
                //連續選卡
                Lobby.BasicInfo.BackEnabled = false;
            }
            m_btnExchange.isEnabled = false;
            if (m_bAutoPlay == false)
            {
                m_btnAutoExchange.isEnabled = false;
            }

            // In real mode the flip is spent and the next step chosen in RxResult; in test mode
            // both happen here.
            if (m_bTestMode == false)
            {
                TxFlipCard();
            }
            else
            {
                iFlipCardCount--;

                // The first round deals onto cards still Idle from Start, while later rounds fade
                // out the shown cards first.
                if (m_eStep == enuStep.FirstGame)
                {
                    SetStep(enuStep.Deal);
                }
                else
                {
                    SetStep(enuStep.FadeOut);
                }
            }

        }

        void OpenCard(int index)
        {
            m_iSelectIndex = index;
            // Only the chosen card gets the frame; all colliders then turn off so no second card
            // can be picked.
            m_FlipCards[index].SetFlip(m_iTarget, true);
            for (int i = 0; i < m_FlipCards.Count; i++)
            {
                m_FlipCards[i].isCollider = false;
            }
        }
        void SwitchBtnAuto()
        {
            m_bBtnAuto = !m_bBtnAuto;
            if (m_bBtnAuto)
            {
                m_btnAutoExchange.normalSprite = "btn_stop";
                m_btnAutoExchange.hoverSprite = "btn_stop";
                m_btnAutoExchange.pressedSprite = "btn_stop2";
                m_btnAutoExchange.disabledSprite = "btn_stop3";

            }
            else
            {
                m_btnAutoExchange.normalSprite = "btn_auto1";
                m_btnAutoExchange.hoverSprite = "btn_auto1";
                m_btnAutoExchange.pressedSprite = "btn_auto2";
                m_btnAutoExchange.disabledSprite = "btn_auto3";
            }
            // Reapplies the current state at once so the new sprite names show without waiting for
            // a state change.
            m_btnAutoExchange.SetState(m_btnAutoExchange.state, true);
        }

        void SetTxtAward()
        {
            string strTemp = "恭喜您獲得";
            // Item IDs in the range CFlipCard treats as items get the item's name. Nonzero numbers
            // get a fixed label per listed amount plus a currency suffix, and unlisted amounts get
            // only the suffix. A value of 0 replaces the whole text.
            if (m_iTarget > 50000 && m_iTarget < 70000)
            {
                strTemp += Lobby.ItemInfo.GetCardName(m_iTarget);
            }
            else if (m_iTarget != 0)
            {
                switch (m_iTarget)
                {
                    case 500: strTemp += "5百"; break;
                    case 1000: strTemp += "1仟"; break;
                    case 2000: strTemp += "2仟"; break;
                    case 3000: strTemp += "3仟"; break;
                    case 5000: strTemp += "5仟"; break;
                    case 10000: strTemp += "1萬"; break;
                    case 20000: strTemp += "2萬"; break;
                    case 30000: strTemp += "3萬"; break;
                    case 50000: strTemp += "5萬"; break;
                    case 100000: strTemp += "10萬"; break;
                    case 200000: strTemp += "20萬"; break;
                    case 300000: strTemp += "30萬"; break;
                    case 500000: strTemp += "50萬"; break;
                    case 1000000: strTemp += "100萬"; break;
                    case 2000000: strTemp += "200萬"; break;
                    case 3000000: strTemp += "300萬"; break;
                    case 5000000: strTemp += "500萬"; break;
                    case 10000000: strTemp += "1000萬"; break;
                }
                strTemp += "星幣";
            }
            else
            {
                strTemp = "銘謝惠顧";
            }
            m_txtAward.text = strTemp;
        }

        void OnDestroy()
        {
            //背景
            SoundManager.GetInstance.DestroyBGMusic();
        }


        public void RxResult(ByteArray bt)
        {
            // Clears the pending flag before reading, so PlayGame can run again whatever the reply
            // is.
            m_bWaitServer = false;

            int iState = bt.readUnsignedByte();
            switch (iState)
            {
                // State 1 holds the chosen card's prize as readInt(4), an unsigned byte count,
                // then that many readInt(4) prizes for FlipAll. One flip is spent and the round
                // begins.
                case 1:
                    m_iTarget = bt.readInt(4);
                    int iSubCount = bt.readUnsignedByte();
                    m_listAwards.Clear();
                    for (int i = 0; i < iSubCount; i++)
                    {
                        m_listAwards.Add(bt.readInt(4));
                    }

                    iFlipCardCount--;

                    if (m_eStep == enuStep.FirstGame)
                    {
                        SetStep(enuStep.Deal);
                    }
                    else
                    {
                        SetStep(enuStep.FadeOut);
                    }

                    break;
                // State 0 shows an optional message string if bytes remain, unlocks back
                // navigation, stops auto mode with its button disabled, and removes the loading
                // overlay.
                case 0:
                    //若是有錯誤，顯示錯誤訊息
                    if (bt.available != 0)
                    {
                        UIMsgBox.Show(bt.readString(), null, null, MsgBoxType.MsgBoxType_Ok);
                    }

                    //設定介面狀態
                    if (m_bTestMode == false)
                    {
                        Lobby.BasicInfo.BackEnabled = true;
                    }
                    //填色狀態
                    if (m_bBtnAuto)
                    {
                        SwitchBtnAuto();
                        m_btnAutoExchange.isEnabled = false;
                    }
                    XMain.instance.DestroyLoading();
                    break;

                // State 2 passes the rest of the buffer to CFastFlipMgr as the bulk flip result.
                case 2:
                    //快速翻卡
                    m_FastFlipMgr.RxResult_FastFlip(bt);
                    XMain.instance.DestroyLoading();
                    break;
            }
        }

        private void TxFlipCard()
        {
            m_bWaitServer = true;

            // Sends a two-byte request of game id then command 12; TxGameEnd sends command 13 the
            // same way.
            bool b = XMain.instance.send(new byte[] { (byte)A.Link.Game01Id, 12 });

        }

        private void TxGameEnd()
        {
            bool b = XMain.instance.send(new byte[] { (byte)A.Link.Game01Id, 13 });
        }
    }
}
