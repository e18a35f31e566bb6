/*
 * Runs a row of five cards, each with a card display, a keep toggle and a light overlay built as
 * children of this object. The four lists m_aryNormalCards, m_arySelectCard, m_aryCardLight and
 * m_aryReserveCard all share slot index 0..4. Call initNormalMachina once before anything else.
 * Player keeps reach this class through CSelectCard.buttonUpCallBack. slowReveal stores the target
 * codes and starts a slide-in phase or a flip phase, and tick, which something outside must call
 * once per frame, steps those phases and reports the end to m_mother.slowCardRevealDone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Public;

namespace Game18
{
    public class CNormalMachina : MonoBehaviour
    {
        public Game18Main m_mother;//本家
        public CSelectCard m_SelectCard;
        public ArrayList m_aryNormalCards;//本のたち
        public ArrayList m_arySelectCard;//本の

        //演出用
        public List<int> m_aryDestination;//リザルト
        /// <summary>
        /// One flag per slot; a true slot is neither hidden nor flipped by slowReveal and tick, and
        /// it is kept in sync with the toggles by buttonUpCallBack.
        /// </summary>
        public List<bool> m_aryReserveCard;//キープするかどうか管理しているやつ
        public List<GameObject> m_aryCardLight;//ライトアニメーション
        /// <summary>
        /// Created only in slowReveal, so setCardLight needs at least one slowReveal before it
        /// runs.
        /// </summary>
        public List<bool> m_aryWinCard;//アニメーションするべきカードかどうか

        /// <summary>
        /// Gates the flip phase in tick, and m_iRevealCounter counts the ticks of that phase.
        /// </summary>
        private bool m_bRevealAnimate;//カード初めて
        private int m_iRevealCounter;
        /// <summary>
        /// Added to every flip-phase threshold in tick; slowReveal sets it to 0 or 10.
        /// </summary>
        private int iAutoDelay;

        /// <summary>
        /// Tick count of the slide-in phase, which runs while m_bMoveCard is true.
        /// </summary>
        private int m_iMoveCount;
        private int m_iCardCount;
        private bool m_bMoveCard;//引いてくるカード
        /// <summary>
        /// Holds only the light made last; the light for each slot is in m_aryCardLight.
        /// </summary>
        GameObject m_cardLight;

        //--------------------------------------------------------------------------------------------------
        // MonoBehaviourで書くと面倒だからここに書く。
        // パラメータをもらう
        public void initNormalMachina(GameObject game18Main)
        {
            // Looks for Game18Main among the children of the given object, and later steps need it
            // for the card and light prefabs.
            m_mother = game18Main.GetComponentInChildren<Game18Main>();

            m_aryNormalCards = new ArrayList();
            m_arySelectCard = new ArrayList();
            m_aryDestination = new List<int> { 0, 0, 0, 0, 0 };
            m_aryReserveCard = new List<bool>();
            m_aryCardLight = new List<GameObject>();

            // Builds the card, toggle and light of slot i in one pass, so the index matches across
            // all lists.
            for (int i = 0; i < 5; i++)
            {
                //ノーマルカード作る
                GameObject NormalCard;
                NormalCard = Instantiate(m_mother.m_PrefabCard);
                NormalCard.transform.parent = gameObject.transform;
                NormalCard.transform.localScale = new Vector3(1f, 1f, 1f);
                // Every card starts off to the left at x -807 and slides to the x given to
                // setMoveX: slot 0 goes to -494 and slot 4 to -494 + 4*208 = 338.
                NormalCard.transform.localPosition = new Vector3(-807, -130f, 0f);
                CCardDisplayer cd = NormalCard.GetComponent<CCardDisplayer>();
                cd.initCardDisplayer(m_mother);
                cd.setMoveX(-494 + i * 208);
                NormalCard.name = "NormalCard" + i;
                UISprite spr = NormalCard.GetComponentInChildren<UISprite>();
                spr.pivot = UIWidget.Pivot.Left;
                spr.depth = 3;
                spr.spriteName = "00";
                int NumStor = m_aryNormalCards.Add(NormalCard);

                //キープボタンの親オブジェクトをSelectCardで検索して使う
                UIWidget widget = gameObject.transform.Find("SelectCard" + i).gameObject.GetComponent<UIWidget>();
                // Needs a child named SelectCard0..SelectCard4 under this object already, and puts
                // it 208 apart per slot at -415 + i*208.
                widget.transform.parent = gameObject.transform;
                widget.transform.localScale = new Vector3(1f, 1f, 1f);
                widget.transform.localPosition = new Vector3(-415 + i * 208, -130f, 0f);
                widget.depth = 4;
                GameObject objFront = widget.gameObject;

                // Overwritten on each pass, so after the loop the field holds slot 4's toggle.
                m_SelectCard = objFront.GetComponentInChildren<CSelectCard>();
                this.m_SelectCard.initSelectCard(gameObject, 1);
                int ikk = m_arySelectCard.Add(this.m_SelectCard);

                //カードライティング
                m_cardLight = Instantiate(m_mother.m_prefabCardLight);
                m_cardLight.transform.parent = gameObject.transform;
                m_cardLight.transform.localScale = new Vector3(1f, 1f, 1f);
                m_cardLight.transform.localPosition = new Vector3(-415 + i * 208, -130f, 0f);
                UITexture ut = m_cardLight.GetComponent<UITexture>();
                ut.depth = 5;
                // Lights stay hidden until setCardLight turns on the winning slots.
                m_cardLight.gameObject.SetActive(false);
                m_aryCardLight.Add(m_cardLight);

                m_aryReserveCard.Add(false);
            }

            // Clears every display and toggle so the row starts face-down with nothing kept.
            reset();
        }

        /// <summary>
        /// Zeroes the flip counter and clears the displays, toggles and keep flags, but leaves the
        /// lights and the slide-in phase as they are.
        /// </summary>
        public void reset()
        {
            m_iRevealCounter = 0;
            m_bRevealAnimate = false;

            for (int i = 0; i < 5; i++)
            {
                GameObject NormalCard = (GameObject)m_aryNormalCards[i];
                CCardDisplayer cd = NormalCard.GetComponent<CCardDisplayer>();
                cd.reset();

                CSelectCard sc = (CSelectCard)m_arySelectCard[i];
                sc.reset();

                m_aryReserveCard[i] = false;
            }
        }

        /// <summary>
        /// Sets all five codes at once with no animation and without looking at the keep flags.
        /// </summary>
        public void directReveal(int card0, int card1, int card2, int card3, int card4)
        {
            ArrayList aryCards = new ArrayList() {card0,card1,card2,card3,card4};

            for (int i = 0; i < 5; i++)
            {
                GameObject NormalCard = (GameObject)m_aryNormalCards[i];
                CCardDisplayer cd = NormalCard.GetComponent<CCardDisplayer>();
                cd.setCardByStandardCode((int)aryCards[i]);
            }
        }

        public void slowReveal(int card0, int card1, int card2, int card3, int card4,int WinKind)//総合実験済み
        {
            // Blocks keep input during the reveal but leaves the kept frames showing.
            stopSense(false);

            m_iRevealCounter = 0;
            iAutoDelay = 0;

            m_aryDestination[0] = card0;
            m_aryDestination[1] = card1;
            m_aryDestination[2] = card2;
            m_aryDestination[3] = card3;
            m_aryDestination[4] = card4;

            m_aryWinCard = new List<bool> {false,false,false,false,false};

            // WinKind 3 asks m_mother which slots should light, WinKind below 3 lights all five,
            // and 4 or above lights none; for example WinKind 1 gives five trues and WinKind 5
            // five falses.
            if (WinKind < 4)
            {
                if(WinKind==3)
                {
                    //3でかぶる数字の場合＆3の役が完成したとき
                    m_aryWinCard = m_mother.judgeRemainCard(m_aryDestination);
                }
                else
                {
                    //3でかぶる数字の場合残り1つで揃ったとき・4ならば900%最初に光らなくてもすべての役で光る
                    m_aryWinCard = new List<bool> {true,true,true,true,true};
                }
            }

            // Resets only the cards that aren't kept, so kept cards keep their faces.
            hide(!m_aryReserveCard[0], !m_aryReserveCard[1], !m_aryReserveCard[2], !m_aryReserveCard[3], !m_aryReserveCard[4]);

            // State 1 sets all five cards back to x -807, including kept ones, and slides them in
            // before flipping; state 2 flips in place; any other state starts no phase, so tick
            // never calls slowCardRevealDone.
            if (m_mother.m_iFinishState == 1)
            {
                //一枚ずつ出してくる
                for (int i = 0; i < 5; i++)
                {
                    GameObject NormalCard = (GameObject)m_aryNormalCards[i];
                    NormalCard.transform.localPosition = new Vector3(-807f, -130f, 0f);
                }

                m_iMoveCount = 0;
                m_bMoveCard = true;
            }
            else if (m_mother.m_iFinishState == 2)
            {
                // With auto bet on, every flip threshold moves 10 ticks later.
                if (m_mother.m_GameControl.m_AutoBet.GetBetValue() <= 0)
                {
                    iAutoDelay = 0;
                }
                else
                {
                    iAutoDelay = 10;
                }
                m_bRevealAnimate = true;
            }
        }

        //手動めくり時呼び出し
        public void startSense()
        {
            // Turns keep input back on for all five toggles without changing what is already kept.
            for (int i = 0; i < 5; i++)
            {
                CSelectCard sc = (CSelectCard)m_arySelectCard[i];
                sc.m_bEnableSelect = true;
            }
        }

        /// <summary>
        /// Blocks clicks on every toggle; with disablePic true it also hides the frames, but
        /// m_bSelected stays as it was.
        /// </summary>
        public void stopSense(bool disablePic)
        {
            for (int i = 0; i < 5; i++)
            {
                CSelectCard sc = (CSelectCard)m_arySelectCard[i];
                if (disablePic)
                {
                    sc.disablePic();
                }
                sc.disable();
            }
        }

        /// <summary>
        /// Reads the toggles directly and returns 1 for kept and 0 for not kept; kept slots 0 and 2
        /// give [1,0,1,0,0].
        /// </summary>
        public List<int> getReserveMap()
        {
            List<int> aryRtn = new List<int>();

            for (int i = 0; i < 5; i++)
            {
                CSelectCard sc = (CSelectCard)m_arySelectCard[i];
                if (sc.m_bSelected)
                {
                    aryRtn.Add(1);
                }
                else
                {
                    aryRtn.Add(0);

                    // Side effect: each slot that isn't kept has its display set to code 0.
                    GameObject NormalCard = (GameObject)m_aryNormalCards[i];
                    CCardDisplayer cd = NormalCard.GetComponent<CCardDisplayer>();
                    cd.setCardByStandardCode(0);
                }
            }

            return aryRtn;
        }

        /// <summary>
        /// Each true argument resets the display of that slot; false slots are left alone.
        /// </summary>
        public void hide(bool card0, bool card1, bool card2, bool card3, bool card4)
        {
            if (card0)
            {
                GameObject NormalCard = (GameObject)m_aryNormalCards[0];
                CCardDisplayer cd = NormalCard.GetComponent<CCardDisplayer>();
                cd.reset();
            }
            if (card1)
            {
                GameObject NormalCard = (GameObject)m_aryNormalCards[1];
                CCardDisplayer cd = NormalCard.GetComponent<CCardDisplayer>();
                cd.reset();
            }
            if (card2)
            {
                GameObject NormalCard = (GameObject)m_aryNormalCards[2];
                CCardDisplayer cd = NormalCard.GetComponent<CCardDisplayer>();
                cd.reset();
            }
            if (card3)
            {
                GameObject NormalCard = (GameObject)m_aryNormalCards[3];
                CCardDisplayer cd = NormalCard.GetComponent<CCardDisplayer>();
                cd.reset();
            }
            if (card4)
            {
                GameObject NormalCard = (GameObject)m_aryNormalCards[4];
                CCardDisplayer cd = NormalCard.GetComponent<CCardDisplayer>();
                cd.reset();
            }
        }

        //自分が押されたときコール来る
        public void buttonUpCallBack(int id)
        {
            // The id is ignored; all five selections are copied again so the flags always match
            // the toggles.
            for (int i = 0; i < 5; i++)
            {
                m_aryReserveCard[i] = ((CSelectCard)m_arySelectCard[i]).m_bSelected;
            }
        }

        /// <summary>
        /// count must be 0..4, or the ArrayList indexer throws.
        /// </summary>
        public CCardDisplayer getCardDisplayer(int count)
        {
            GameObject NormalCard = (GameObject)m_aryNormalCards[count];
            CCardDisplayer cd = NormalCard.GetComponent<CCardDisplayer>();
            return cd;
        }

        public void tick()
        {
            // Every display gets its own tick first, whichever phase is running.
            m_iCardCount = 0;
            while (m_iCardCount < 5)
            {
                GameObject card = (GameObject)m_aryNormalCards[m_iCardCount];
                CCardDisplayer cCardDisplayTemp = card.GetComponent<CCardDisplayer>();
                cCardDisplayTemp.tick();
                m_iCardCount++;
            }

            if (m_bMoveCard)
            {
                m_iMoveCount++;
                // Starts the slides from the right, four ticks apart: at counts 1, 5, 9, 13 and 17
                // slots 4, 3, 2, 1 and 0 start, and at 25 the flip phase begins.
                if (m_iMoveCount == 1)
                {
                    CCardDisplayer cd = getCardDisplayer(4);
                    cd.setMove();
                }
                else if (m_iMoveCount == 5)
                {
                    CCardDisplayer cd = getCardDisplayer(3);
                    cd.setMove();
                }
                else if (m_iMoveCount == 9)
                {
                    CCardDisplayer cd = getCardDisplayer(2);
                    cd.setMove();
                }
                else if (m_iMoveCount == 13)
                {
                    CCardDisplayer cd = getCardDisplayer(1);
                    cd.setMove();
                }
                else if (m_iMoveCount == 17)
                {
                    CCardDisplayer cd = getCardDisplayer(0);
                    cd.setMove();
                }
                else if (m_iMoveCount == 25)
                {
                    m_bMoveCard = false;
                    // m_iRevealCounter was zeroed in slowReveal, so flips count from here.
                    m_bRevealAnimate = true;
                }
            }

            // With delay d, slot k flips when the counter reaches 1 + 5k + d, and turnRound gets
            // that slot's target code.
            if (m_bRevealAnimate)
            {
                //めくり演出増加処理
                m_iRevealCounter++;

                //めくり演出
                if (m_iRevealCounter == 1 + iAutoDelay)
                {
                    if (!m_aryReserveCard[0])
                    {
                        CCardDisplayer cd = getCardDisplayer(0);
                        cd.turnRound(m_aryDestination[0]);
                    }
                    else
                    {
                        // A kept slot jumps the counter to just below the next slot's threshold,
                        // so the next tick flips slot 1 with no wait; for example with d = 0 the
                        // counter goes 1, then 5, then 6.
                        m_iRevealCounter = 5 + iAutoDelay;
                    }
                }
                else if (m_iRevealCounter == 6 + iAutoDelay)
                {
                    if (!m_aryReserveCard[1])
                    {
                        CCardDisplayer cd = getCardDisplayer(1);
                        cd.turnRound(m_aryDestination[1]);
                    }
                    else
                    {
                        m_iRevealCounter = 10 + iAutoDelay;
                    }
                }
                else if (m_iRevealCounter == 11 + iAutoDelay)
                {
                    if (!m_aryReserveCard[2])
                    {
                        CCardDisplayer cd = getCardDisplayer(2);
                        cd.turnRound(m_aryDestination[2]);
                    }
                    else
                    {
                        m_iRevealCounter = 15 + iAutoDelay;
                    }
                }
                else if (m_iRevealCounter == 16 + iAutoDelay)
                {
                    if (!m_aryReserveCard[3])
                    {
                        CCardDisplayer cd = getCardDisplayer(3);
                        cd.turnRound(m_aryDestination[3]);
                    }
                    else
                    {
                        m_iRevealCounter = 20 + iAutoDelay;
                    }
                }
                else if (m_iRevealCounter == 21 + iAutoDelay)
                {
                    if (!m_aryReserveCard[4])
                    {
                        CCardDisplayer cd = getCardDisplayer(4);
                        cd.turnRound(m_aryDestination[4]);
                    }
                }
                else if (m_iRevealCounter >= 35 + iAutoDelay && m_mother.m_iFinishState == 2)
                {
                    // In state 2 the end comes 35 + d ticks in, and clearing the flag makes sure
                    // the callback fires only once.
                    m_mother.slowCardRevealDone();
                    m_bRevealAnimate = false;
                }
                else if (m_iRevealCounter >= 40 + iAutoDelay && m_mother.m_iFinishState == 1)
                {
                    // In state 1 the end waits until 40 + d.
                    m_mother.slowCardRevealDone();
                    m_bRevealAnimate = false;
                }
            }
        }

        public List<int> getCurrentCardArray()
        {
            List<int> ret = new List<int>();

            for(int i=0;i<5;i++)
            {
                GameObject NormalCard = (GameObject)m_aryNormalCards[i];
                CCardDisplayer cd = NormalCard.GetComponent<CCardDisplayer>();
                // Goes through the code's string form and int.Parse to get an int for each slot.
                ret.Add(int.Parse(cd.m_iStandardCode.ToString()));
            }

            return ret;
        }

        /// <summary>
        /// sug needs at least five entries; each true slot gets onClick(0), which ignores the
        /// enable flag and flips the keep, so a slot already kept becomes not kept.
        /// </summary>
        public void suggest(List<bool> sug)
        {
            for (int i = 0; i < 5; i++)
            {
                if (sug[i])
                {
                    CSelectCard sc = (CSelectCard)m_arySelectCard[i];
                    sc.onClick(0);
                }
            }
        }

        public void setCardLight()
        {
            for (int i = 0; i < 5; i++)
            {
                // Shows each slot's light as m_aryWinCard says, so it needs slowReveal to have
                // run.
                m_aryCardLight[i].gameObject.SetActive(m_aryWinCard[i]);
            }
        }
        public void stopLight()
        {
            for (int i = 0; i < 5; i++)
            {
                m_aryCardLight[i].gameObject.SetActive(false);
            }
        }
    }
}
