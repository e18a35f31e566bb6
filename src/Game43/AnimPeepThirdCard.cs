/*
 * Plays the peep animation for a third card as a per-frame state machine run from Update while
 * playing, with the state in int1 and a frame counter in int2. On the first full fade-in it builds
 * a cardData for the player's card (flag1 1, card record 5) or the banker's card (flag1 2, card
 * record 2). It then simulates peeping that card stage by stage against the current totals and
 * hands the result to peepCard. Later states step peepCard's frames up to each entry of
 * peepCard.scenarioIndex, pause between entries and may play a rotate sprite sequence. Finally
 * they fade and rewind, then call flowControl.Play(2).
 */
namespace Game43
{
    using System.Collections.Generic;
    using UnityEngine;

    public class AnimPeepThirdCard : UISpriteAnimatorExtend
    {
        /// <summary>
        /// Current state: 10 fade in, 11 short wait, 20 advance frames, 21 pause at a stop, 110 and
        /// 111 rotate, 300 fade out, 30 rewind, 40 finish; it becomes 0 after finishing, which
        /// Update does not handle.
        /// </summary>
        [HideInInspector]
        public int int1 = 10;

        [HideInInspector]
        public int flag = 1;

        public PeepCard peepCard;

        public UISprite rotateCard;

        /// <summary>
        /// Index appended to "a_002" for the rotate sprite, running 1 to 9 through do110 and do111.
        /// </summary>
        [HideInInspector]
        public int rotateCardFlag;

        /// <summary>
        /// Frame counter within the current state; every state change resets it to 0.
        /// </summary>
        [HideInInspector]
        public int int2;

        /// <summary>
        /// Selects whose third card is peeped: 1 for the player, 2 for the banker. Other values
        /// skip building a card and make isContinuePeep return false.
        /// </summary>
        [HideInInspector]
        public int flag1;

        /// <summary>
        /// Frames since Play; the dealer winks once, when this equals its winkCount.
        /// </summary>
        private int ticks;

        private bool playing;

        private AnimPeepCardData.cardData card3;

        private int playerTotalPoint;

        private int bankerTotalPoint;

        public int test3;

        public int testPlayer;

        public int testBanker;

        /// <summary>
        /// Last digits of the third card that keep player peeping going, filled by setPlayerTarget
        /// or setBankerTarget.
        /// </summary>
        private List<int> targetPoints = new List<int>();

        /// <summary>
        /// Distinct last digits the third card may still give, built by countMayPoints from
        /// card3.mayPoints.
        /// </summary>
        private List<int> mayPoints = new List<int>();

        private void Update()
        {
            if (this.playing)
            {
                this.ticks++;
                if (this.ticks == GameCenter.instance.gamePanel.dealer.winkCount)
                {
                    GameCenter.instance.gamePanel.dealer.wink(1);
                }
                // Dispatch on int1; each do method moves on by setting int1 and clearing int2.
                if (this.int1 == 10)
                {
                    this.do10();
                }
                else if (this.int1 == 11)
                {
                    this.do11();
                }
                else if (this.int1 == 20)
                {
                    this.do20();
                }
                else if (this.int1 == 21)
                {
                    this.do21();
                }
                else if (this.int1 == 30)
                {
                    this.do30();
                }
                else if (this.int1 == 40)
                {
                    this.do40();
                }
                else if (this.int1 == 110)
                {
                    this.do110();
                }
                else if (this.int1 == 111)
                {
                    this.do111();
                }
                else if (this.int1 == 300)
                {
                    this.do300();
                }
            }
        }

        public override void init()
        {
            this.playing = false;
            this.ticks = 0;
            // Resets the peep card and returns to state 10 with the counter cleared; playing stays
            // false until Play.
            this.peepCard.init();
            this.int1 = 10;
            this.int2 = 0;
            this.flag = 1;
        }

        public override void Play()
        {
            this.playing = true;
            this.ticks = 0;
        }

        public void Stop()
        {
            this.playing = false;
            this.peepCard.stop();
        }

        private void peepPlayerThirdCard()
        {
            // createCard converts the card record value into point and flower. The totals are read
            // now, and setPlayerTarget and isContinuePeep use them.
            this.card3 = AnimPeepCardData.createCard(3, GameCenter.instance.gamePanel.getCardRecord(5));
            this.playerTotalPoint = GameCenter.instance.gamePanel.dealer.player.point;
            this.bankerTotalPoint = GameCenter.instance.gamePanel.dealer.banker.point;
            this.setPlayerTarget();
            this.doPeepThirdStage();
            // Passes the outcome of the simulated peep so peepCard can set up its frames.
            this.peepCard.setResult(this.card3.point, this.card3.flower, this.card3.stage, this.card3.flipFlag, this.card3.openType);
        }

        private void peepBankerThirdCard()
        {
            this.card3 = AnimPeepCardData.createCard(3, GameCenter.instance.gamePanel.getCardRecord(2));
            this.playerTotalPoint = GameCenter.instance.gamePanel.dealer.player.point;
            this.bankerTotalPoint = GameCenter.instance.gamePanel.dealer.banker.point;
            this.setBankerTarget();
            this.doPeepThirdStage();
            // Same sequence as the player version, but with the banker's card and setBankerTarget,
            // and it passes the whole cardData.
            this.peepCard.setResult(this.card3);
        }

        private void doPeepCard(AnimPeepCardData.cardData card, int stage)
        {
            // Order matters: mayPoints must reflect the new stage before countMayPoints reduces
            // them, and isContinuePeep reads those reduced digits.
            card.setAndCheckStage(stage);
            card.setMayPoint();
            this.countMayPoints();
            // A card at stage 3 of 4 rotates to its fourth stage only while peeping still matters;
            // otherwise it stays at 3.
            if (card.canRotate())
            {
                bool continuePeep = false;
                continuePeep = this.isContinuePeep();
                if (continuePeep)
                {
                    card.setRotate();
                }
            }
        }

        private void doPeepThirdStage()
        {
            // Simulates stages 1 to 4 until the card is shown. A face card (point above 10) is
            // shown after stage 1 with openType 3, a card at maxStage with openType 0, and a card
            // whose digits no longer matter with openType 3. A rotate lifts stage 3 to 4, which
            // equals maxStage, so that card shows with openType 0 in the same pass. Example: if
            // isContinuePeep stays true, a point 9 card goes through 4 to 10, then 9 and 10, then
            // 9, which is its maxStage.
            for (int i = 1; i < 5; i++)
            {
                if (this.card3.show)
                {
                    break;
                }
                if (!this.card3.show)
                {
                    this.doPeepCard(this.card3, i);
                    if (10 < this.card3.point)
                    {
                        this.card3.setShow(3);
                    }
                }
                if (!this.card3.show && this.card3.isMaxStage())
                {
                    this.card3.setShow(0);
                }
                if (!this.card3.show && !this.isContinuePeep())
                {
                    this.card3.setShow(3);
                }
            }
        }

        private void setPlayerTarget()
        {
            this.targetPoints.Clear();
            // Fills targets only for a player total of 0 to 5; any other total leaves the list
            // empty. Each branch adds three fixed digits after extras chosen by the banker total,
            // and a banker total of 7 adds no extras. Example: player 2 with banker 5 gives 3, 4,
            // 5, 6, 7; player 5 with banker 3 gives 8, 2, 3, 4.
            if (this.playerTotalPoint == 0)
            {
                if (this.bankerTotalPoint == 7)
                {
                }
                else if (this.bankerTotalPoint == 6)
                {
                    this.targetPoints.Add(6);
                }
                else
                {
                    this.targetPoints.Add(6);
                }
                this.targetPoints.Add(7);
                this.targetPoints.Add(8);
                this.targetPoints.Add(9);
            }
            else if (this.playerTotalPoint == 1)
            {
                if (this.bankerTotalPoint == 7)
                {
                }
                else if (this.bankerTotalPoint == 6)
                {
                    this.targetPoints.Add(5);
                }
                else
                {
                    this.targetPoints.Add(5);
                }
                this.targetPoints.Add(6);
                this.targetPoints.Add(7);
                this.targetPoints.Add(8);
            }
            else if (this.playerTotalPoint == 2)
            {
                if (this.bankerTotalPoint == 7)
                {
                }
                else if (this.bankerTotalPoint == 6)
                {
                    this.targetPoints.Add(4);
                }
                else if (this.bankerTotalPoint == 5)
                {
                    this.targetPoints.Add(3);
                    this.targetPoints.Add(4);
                }
                else
                {
                    this.targetPoints.Add(4);
                }
                this.targetPoints.Add(5);
                this.targetPoints.Add(6);
                this.targetPoints.Add(7);
            }
            else if (this.playerTotalPoint == 3)
            {
                if (this.bankerTotalPoint == 7)
                {
                }
                else if (this.bankerTotalPoint == 6)
                {
                    this.targetPoints.Add(3);
                }
                else if (this.bankerTotalPoint == 5)
                {
                    this.targetPoints.Add(2);
                    this.targetPoints.Add(3);
                }
                else if (this.bankerTotalPoint == 4)
                {
                    this.targetPoints.Add(1);
                    this.targetPoints.Add(3);
                }
                else
                {
                    this.targetPoints.Add(3);
                }
                this.targetPoints.Add(4);
                this.targetPoints.Add(5);
                this.targetPoints.Add(6);
            }
            else if (this.playerTotalPoint == 4)
            {
                if (this.bankerTotalPoint == 7)
                {
                }
                else if (this.bankerTotalPoint == 6)
                {
                    this.targetPoints.Add(2);
                }
                else if (this.bankerTotalPoint == 5)
                {
                    this.targetPoints.Add(1);
                    this.targetPoints.Add(2);
                }
                else if (this.bankerTotalPoint == 4)
                {
                    this.targetPoints.Add(0);
                    this.targetPoints.Add(1);
                    this.targetPoints.Add(2);
                }
                else
                {
                    this.targetPoints.Add(2);
                }
                this.targetPoints.Add(3);
                this.targetPoints.Add(4);
                this.targetPoints.Add(5);
            }
            else if (this.playerTotalPoint == 5)
            {
                if (this.bankerTotalPoint == 7)
                {
                }
                else if (this.bankerTotalPoint == 6)
                {
                    this.targetPoints.Add(1);
                }
                else if (this.bankerTotalPoint == 5)
                {
                    this.targetPoints.Add(0);
                    this.targetPoints.Add(1);
                }
                else if (this.bankerTotalPoint == 4)
                {
                    this.targetPoints.Add(0);
                    this.targetPoints.Add(1);
                }
                else if (this.bankerTotalPoint == 3)
                {
                    this.targetPoints.Add(8);
                }
                else
                {
                    this.targetPoints.Add(1);
                }
                this.targetPoints.Add(2);
                this.targetPoints.Add(3);
                this.targetPoints.Add(4);
            }
        }

        private void setBankerTarget()
        {
            this.targetPoints.Clear();
            int minPoint = 0;
            int maxPoint = 0;
            // Targets are the consecutive digits from minPoint to maxPoint. Example: player 6 and
            // banker 3 give 3 to 6, and player 2 and banker 5 give 0 to 4. The banker branch of
            // isContinuePeep decides through checkWin and does not read this list.
            if (this.playerTotalPoint >= this.bankerTotalPoint)
            {
                minPoint = this.playerTotalPoint - this.bankerTotalPoint;
                maxPoint = 9 - this.bankerTotalPoint;
            }
            else
            {
                minPoint = 0;
                maxPoint = 9 - this.bankerTotalPoint;
            }
            for (int i = minPoint; i <= maxPoint; i++)
            {
                this.targetPoints.Add(i);
            }
        }

        private void countMayPoints()
        {
            int point = 0;
            this.mayPoints.Clear();
            for (int i = 0; i < this.card3.mayPoints.Count; i++)
            {
                // Only the last digit counts, so 10 and above become 0, and 11, 12 and 13 all
                // collapse to 0. The Contains guard keeps each digit once, so card mayPoints 9 and
                // 10 give 9 and 0.
                if (10 <= this.card3.mayPoints[i])
                {
                    point = 0;
                }
                else
                {
                    point = this.card3.mayPoints[i];
                }
                if (!this.mayPoints.Contains(point))
                {
                    this.mayPoints.Add(point);
                }
            }
        }

        private bool[] checkWin(int myTotalPoint, int otherTotalPoint)
        {
            bool[] result = new bool[2];
            int total = 0;
            bool canWin = false;
            bool alwaysWin = true;
            for (int i = 0; i < this.mayPoints.Count; i++)
            {
                // Adds each possible digit to myTotalPoint and drops a ten once; both are below
                // 10, so the sum stays under 20.
                total = this.mayPoints[i] + myTotalPoint;
                if (10 <= total)
                {
                    total -= 10;
                }
                // A tie counts toward canWin, but alwaysWin needs every total strictly above
                // otherTotalPoint. Example: my total 3, other total 5 and digits 2 and 3 give
                // totals 5 and 6, so canWin is true and alwaysWin is false.
                if (otherTotalPoint <= total)
                {
                    canWin = true;
                }
            }
            // If no total reaches otherTotalPoint, alwaysWin is left true, so callers must check
            // canWin first.
            if (canWin)
            {
                alwaysWin = true;
                for (int j = 0; j < this.mayPoints.Count; j++)
                {
                    total = this.mayPoints[j] + myTotalPoint;
                    if (10 <= total)
                    {
                        total -= 10;
                    }
                    if (total <= otherTotalPoint)
                    {
                        alwaysWin = false;
                    }
                }
            }
            result[0] = canWin;
            result[1] = alwaysWin;
            return result;
        }

        private bool isContinuePeep()
        {
            bool result = false;
            // Player peep: for a banker total of 7, or 3 to 6 when none of the listed digits are
            // still possible, checkWin decides. Otherwise peeping continues while any possible
            // digit is in targetPoints.
            if (this.flag1 == 1)
            {
                bool decideByWin = false;
                if (this.bankerTotalPoint == 7)
                {
                    decideByWin = true;
                }
                else if (this.bankerTotalPoint == 6)
                {
                    if (!this.mayPoints.Contains(6) && !this.mayPoints.Contains(7))
                    {
                        decideByWin = true;
                    }
                }
                else if (this.bankerTotalPoint == 5)
                {
                    if (!this.mayPoints.Contains(4) && !this.mayPoints.Contains(5) && !this.mayPoints.Contains(6) && !this.mayPoints.Contains(7))
                    {
                        decideByWin = true;
                    }
                }
                else if (this.bankerTotalPoint == 4 && !this.mayPoints.Contains(2) && !this.mayPoints.Contains(3) && !this.mayPoints.Contains(4) && !this.mayPoints.Contains(5) && !this.mayPoints.Contains(6) && !this.mayPoints.Contains(7))
                {
                    decideByWin = true;
                }
                // Written as a separate if, but a banker total of 3 cannot match the branches
                // above, so it acts as one more case. It applies only when every remaining digit
                // is 8, or none remain.
                if (this.bankerTotalPoint == 3 && !this.mayPoints.Contains(0) && !this.mayPoints.Contains(1) && !this.mayPoints.Contains(2) && !this.mayPoints.Contains(3) && !this.mayPoints.Contains(4) && !this.mayPoints.Contains(5) && !this.mayPoints.Contains(6) && !this.mayPoints.Contains(7) && !this.mayPoints.Contains(9))
                {
                    decideByWin = true;
                }
                if (decideByWin)
                {
                    bool[] winResult = this.checkWin(this.playerTotalPoint, this.bankerTotalPoint);
                    bool canWin = winResult[0];
                    bool alwaysWin = winResult[1];
                    // Keep peeping only while the outcome is open: some digit reaches the banker's
                    // total, but not all of them beat it.
                    if (!canWin)
                    {
                        result = false;
                    }
                    else if (alwaysWin)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
                else
                {
                    // Banker totals other than 3 to 7 always land here, as do totals 3 to 6 while
                    // one of their listed digits is still possible.
                    for (int i = 0; i < this.mayPoints.Count; i++)
                    {
                        if (this.targetPoints.Contains(this.mayPoints[i]))
                        {
                            result = true;
                        }
                    }
                }
            }
            else if (this.flag1 == 2)
            {
                // Banker peep compares the banker's possible totals against the player's total,
                // using the same open-outcome rule.
                bool[] winResult = this.checkWin(this.bankerTotalPoint, this.playerTotalPoint);
                bool canWin = winResult[0];
                bool alwaysWin = winResult[1];
                if (!canWin)
                {
                    result = false;
                }
                else if (alwaysWin)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }

        private void do10()
        {
            // Raises alpha by 0.08 a frame, so from 0 it clamps to 1 on about the thirteenth
            // frame. The card data is built on that frame, before state 11 waits.
            if (this.peepCard.main.alpha + 0.08f >= 1f)
            {
                this.peepCard.main.alpha = 1f;
                if (this.flag1 == 1)
                {
                    this.peepPlayerThirdCard();
                }
                else if (this.flag1 == 2)
                {
                    this.peepBankerThirdCard();
                }
                this.int1 = 11;
                this.int2 = 0;
            }
            else
            {
                this.peepCard.main.alpha += 0.08f;
            }
        }

        private void do11()
        {
            this.int2++;
            // Holds for 20 frames before frame stepping starts.
            if (this.int2 == 20)
            {
                this.int1 = 20;
                this.int2 = 0;
            }
        }

        private void do20()
        {
            this.int2++;
            // Advances one frame every flowSpeed ticks; the sound plays as the frame moves from 5
            // to 6.
            if (this.int2 % GameCenter.instance.gamePanel.flowSpeed == 0)
            {
                if (this.peepCard.mainFlag == 5)
                {
                    GameCenter.instance.playOnceSound("card_c_1");
                }
                this.peepCard.mainFlag++;
                this.peepCard.setFrame(this.peepCard.mainFlag);
                // scenarioIndex[0] is the frame at which to stop; publicCard is enabled here only
                // if its alpha is already 1.
                if (this.peepCard.mainFlag == this.peepCard.scenarioIndex[0])
                {
                    if (this.peepCard.publicCard.alpha == 1f)
                    {
                        this.peepCard.publicCard.enabled = true;
                    }
                    this.int1 = 21;
                    this.int2 = 0;
                }
            }
        }

        private void do21()
        {
            this.int2++;
            // After 45 frames the reached stop is dropped and the next entry decides what follows.
            // 98 is removed as well and leads to state 300, and 100 leads to the rotate states.
            // Any other value is the next stop frame, and an empty list also leads to state 300.
            if (this.int2 == 45)
            {
                this.peepCard.scenarioIndex.RemoveAt(0);
                if (0 < this.peepCard.scenarioIndex.Count)
                {
                    if (this.peepCard.scenarioIndex[0] == 98)
                    {
                        this.peepCard.scenarioIndex.RemoveAt(0);
                        this.int1 = 300;
                        this.int2 = 0;
                    }
                    else if (this.peepCard.scenarioIndex[0] == 100)
                    {
                        this.int1 = 110;
                        this.int2 = 0;
                    }
                    else
                    {
                        this.int1 = 20;
                        this.int2 = 0;
                    }
                }
                else
                {
                    this.int1 = 300;
                    this.int2 = 0;
                }
            }
        }

        private void do30()
        {
            // Steps back one frame per tick down to frame 1; on the tick that lands on frame 8,
            // publicCard is hidden if it was fully shown.
            if (1 < this.peepCard.mainFlag)
            {
                this.peepCard.mainFlag--;
            }
            if (this.peepCard.publicCard.alpha == 1f && this.peepCard.mainFlag == 8)
            {
                this.peepCard.publicCard.alpha = 0f;
                this.peepCard.publicCard.enabled = false;
            }
            this.peepCard.setFrame(this.peepCard.mainFlag);
            if (this.peepCard.mainFlag == 1)
            {
                this.int1 = 40;
                this.int2 = 0;
                // Reaching frame 1 hides everything and moves to state 40.
                this.peepCard.hideAll();
            }
        }

        private void do40()
        {
            // Coming from state 300 the alpha is already 0, so this branch runs on the first tick:
            // the animation stops and control passes to flowControl.Play(2).
            if (this.peepCard.main.alpha - 0.08f <= 0.6f)
            {
                this.peepCard.main.alpha = 0f;
                this.int1 = 0;
                this.int2 = 0;
                this.peepCard.stop();
                this.peepCard.stop();
                this.Stop();
                GameCenter.instance.flowControl.Play(2);
            }
            else
            {
                this.peepCard.main.alpha -= 0.08f;
            }
        }

        private void do110()
        {
            // Rewinds to frame 1, then swaps the peep card for the rotate sprite sequence,
            // starting at "a_0021".
            if (1 < this.peepCard.mainFlag)
            {
                this.peepCard.mainFlag--;
            }
            this.peepCard.setFrame(this.peepCard.mainFlag);
            if (this.peepCard.mainFlag == 1)
            {
                this.rotateCardFlag = 1;
                this.rotateCard.spriteName = "a_002" + this.rotateCardFlag;
                this.rotateCard.enabled = true;
                GameCenter.instance.playOnceSound("card_d");
                this.peepCard.gameObject.SetActive(false);
                this.int1 = 111;
                this.int2 = 0;
            }
        }

        private void do111()
        {
            this.rotateCardFlag++;
            this.rotateCard.spriteName = "a_002" + this.rotateCardFlag;
            // After "a_0029" the peep card returns with the opposite flip direction: 1 becomes 2
            // and anything else becomes 1. setResult is called with that flip, and flipFlag is
            // cleared afterwards.
            if (this.rotateCardFlag == 9)
            {
                this.rotateCard.enabled = false;
                this.peepCard.gameObject.SetActive(true);
                if (this.flag1 == 1)
                {
                    this.peepCard.flipFlag = ((this.peepCard.flipFlag != 1) ? 1 : 2);
                    this.peepCard.setResult(GameCenter.instance.gamePanel.getCardRecord(5), 0);
                    this.peepCard.flipFlag = 0;
                }
                else if (this.flag1 == 2)
                {
                    this.peepCard.flipFlag = ((this.peepCard.flipFlag != 1) ? 1 : 2);
                    this.peepCard.setResult(GameCenter.instance.gamePanel.getCardRecord(2), 0);
                    this.peepCard.flipFlag = 0;
                }
                // Drops the 100 entry that sent the flow here, so state 20 resumes toward the next
                // stop frame.
                this.peepCard.scenarioIndex.RemoveAt(0);
                this.int1 = 20;
                this.int2 = 0;
            }
        }

        private void do300()
        {
            // Fades out by 0.08 a tick until the alpha would reach 0.6, then hides the card at
            // once. The dealer then flips the third card directly, and state 30 rewinds the
            // frames.
            if (this.peepCard.main.alpha - 0.08f <= 0.6f)
            {
                this.peepCard.main.alpha = 0f;
                this.peepCard.hideAll();
                GameCenter.instance.gamePanel.dealer.directFlipThirdCard();
                this.int1 = 30;
                this.int2 = 0;
            }
            else
            {
                this.peepCard.main.alpha -= 0.08f;
            }
        }

        private void setCardResult(int cardIndex)
        {
            // Cards 21 to 32 get a random flip direction of 1 or 2 before setResult; other cards
            // keep the current flipFlag.
            if (GameCenter.instance.gamePanel.getCardRecord(cardIndex) >= 21 && GameCenter.instance.gamePanel.getCardRecord(cardIndex) <= 32)
            {
                this.peepCard.flipFlag = Random.Range(1, 3);
                this.peepCard.setResult(GameCenter.instance.gamePanel.getCardRecord(cardIndex), 0);
            }
            else
            {
                this.peepCard.setResult(GameCenter.instance.gamePanel.getCardRecord(cardIndex), 0);
            }
        }
    }
}
