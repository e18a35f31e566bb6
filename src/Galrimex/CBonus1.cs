/*
 * Runs a bonus mini-game from a queue of results supplied through rxData, in rounds that repeat:
 * three brand rounds and then one food round that adds power. In a brand round, one of three cards
 * is flipped and a ball is played down the track. Start connects this component to the
 * FlipBrandMgr, TrackMgr and ScoreColumnMgr children, and their events drive the flow. Play deals
 * a round, openBrand flips a card, OnOpenBrandFinish plays the ball, OnBallStop applies power and
 * score, and OnScoreFinish deals the next round. When TrackMgr reports a failure, Update drains
 * the collected score to zero through onBonusScoreAdd and finishes with onBonusEnd(-1).
 */
using UnityEngine;
using System.Collections.Generic;

namespace Galrimex
{
    public class CBonus1 : MonoBehaviour
    {
        /// <summary>
        /// Per-frame steps handled by Update. WAIT delays the automatic card flip, SHOWSCORE drains
        /// the score, and GAMEOVER pays out the remainder and ends the bonus. In IDLE, Update does
        /// nothing while the child managers' events drive play.
        /// </summary>
        public enum enumIGameStep
        {
            IDLE,
            WAIT,
            SHOWSCORE,
            GAMEOVER,
        }
        public enumIGameStep m_eGameStep;

        private FlipBrandMgr m_FlipBrandMgr;
        private TrackMgr m_TrackMgr;
        private ScoreColumnMgr m_ScoreColumnMgr;
        /// <summary>
        /// Ball type and money for each of the three cards, in slot order. getBallInfo rebuilds
        /// these lists and setSortBrandInfo reorders them. They stay empty until the first brand
        /// round is dealt, and OnFlipBrandClick ignores clicks while they are empty.
        /// </summary>
        private List<int> aryBall = new List<int>();
        private List<int> aryBallMoney = new List<int>();

        /// <summary>
        /// Set once a card, or the food round, has been opened this round. It blocks a second
        /// openBrand until resetRound clears it.
        /// </summary>
        private bool m_bOpen;
        /// <summary>
        /// Frame counter for the current game step; setGameStep sets it back to 0.
        /// </summary>
        private int m_iTime;
        /// <summary>
        /// Round index in 0..3, where 3 is the food round. setBrandInfo and setFoodInfo advance it
        /// right after dealing, so during play it is one ahead of the round being shown.
        /// </summary>
        private int m_iRound;
        /// <summary>
        /// Slot that holds the queued result for this brand round. It moves to the clicked slot
        /// when the player picks a card.
        /// </summary>
        private int m_iBrand;
        private int m_iFood;
        /// <summary>
        /// Set for the food round so that OnScoreFinish skips the card flip-back once and then
        /// clears it.
        /// </summary>
        private bool m_bFood;
        /// <summary>
        /// Food values for the three slots. Index 3 holds the slot where getFoodInfo first placed
        /// the queued value.
        /// </summary>
        private int[] aryFood = new int[]{};

        /// <summary>
        /// SmoothDamp velocity, carried from frame to frame while the score drains.
        /// </summary>
        private float m_fVelocity;
        private float m_fGetScore = 0;
        private int m_iShowScore = 0;
        private int m_iTempScore;

        /// <summary>
        /// Queued results, consumed from the front at one per round. m_DataMoney is removed from in
        /// step so both lists keep the same length. After rxData these fields refer to the caller's
        /// lists, so each removal also shortens those lists.
        /// </summary>
        private List<int> m_Data = new List<int>();
        private List<int> m_DataMoney = new List<int>();
        /// <summary>
        /// Multiplier for the money on cards that do not hold the queued result.
        /// </summary>
        private int m_iBet = 100;

        private float m_fSmoothTime = 0.15f;

        /// <summary>
        /// onBonusScoreAdd receives the points moved out of the bonus display. onBonusEnd receives
        /// -1 when the bonus ends. Both are null-checked before they are raised.
        /// </summary>
        public delegate void VoidDelegate(int score);
        public VoidDelegate onBonusScoreAdd;
        public VoidDelegate onBonusEnd;

        /// <summary>
        /// Finds the three child managers by name and subscribes to their events. Power starts at
        /// 5, the same value resetGame uses.
        /// </summary>
        private void Start()
        {
            this.m_FlipBrandMgr = this.gameObject.transform.Find("FlipBrandMgr").GetComponent<FlipBrandMgr>();
            this.m_FlipBrandMgr.m_FUNClick += this.OnFlipBrandClick;
            this.m_FlipBrandMgr.m_FUNFinish += this.OnOpenBrandFinish;

            this.m_TrackMgr = this.gameObject.transform.Find("TrackMgr").GetComponent<TrackMgr>();
            this.m_TrackMgr.m_FUNBall += this.OnBallStop;
            this.m_TrackMgr.m_FUNFood += this.OnFoodClick;
            this.m_TrackMgr.m_FUNManFail += this.OnFail;

            this.m_ScoreColumnMgr = this.gameObject.transform.Find("ScoreColumnMgr").GetComponent<ScoreColumnMgr>();
            this.m_ScoreColumnMgr.m_FUNScoreFinish += this.OnScoreFinish;
            this.m_ScoreColumnMgr.m_FUNAddFinish += this.OnAddFinish;
            this.m_ScoreColumnMgr.InitPower(5);
        }

        /// <summary>
        /// Switches the step and restarts the frame counter. Entering SHOWSCORE copies the score
        /// column's score into the float that will be drained, shows it and changes the music.
        /// </summary>
        private void setGameStep(enumIGameStep eGameStep)
        {
            this.m_eGameStep = eGameStep;
            this.m_iTime = 0;
            switch (this.m_eGameStep)
            {
                case enumIGameStep.WAIT:
                break;
                case enumIGameStep.SHOWSCORE:
                this.m_fGetScore = this.m_ScoreColumnMgr.Score;
                this.m_iShowScore = (int)this.m_fGetScore;
                BonusScore.m_Instance.SetNum(this.m_iShowScore);
                SoundMgr.m_Instance.StopMusic(10);
                SoundMgr.m_Instance.PlayMusic(26, 11, 1, false);
                break;
            }
        }
        private void Update()
        {
            switch (m_eGameStep)
            {
                case enumIGameStep.IDLE:
                break;
                case enumIGameStep.WAIT:
                this.m_iTime++;
                // After 90 frames without a click, the card at m_iBrand opens automatically. If
                // the player has already clicked, openBrand returns early because m_bOpen is set.
                if (this.m_iTime == 90)
                {
                    setGameStep(enumIGameStep.IDLE);
                    openBrand();
                }
                break;
                case enumIGameStep.SHOWSCORE:
                this.m_iTime++;
                // After a 60-frame pause, each frame moves the score toward 0 with SmoothDamp and
                // shows its ceiling. The drop since the last frame is reported; for example, 1000
                // shown before and 820 now reports 180.
                if (this.m_iTime > 60)
                {
                    this.m_iTempScore = this.m_iShowScore;
                    this.m_fGetScore = Mathf.SmoothDamp(this.m_fGetScore, 0, ref this.m_fVelocity, this.m_fSmoothTime);
                    this.m_iShowScore = Mathf.CeilToInt(this.m_fGetScore);
                    BonusScore.m_Instance.SetNum(this.m_iShowScore);
                    this.m_ScoreColumnMgr.UpdateScore(this.m_iShowScore);

                    if (this.m_iTempScore > this.m_iShowScore && this.onBonusScoreAdd != null)
                    {
                        this.onBonusScoreAdd(this.m_iTempScore - this.m_iShowScore);
                    }

                    // Once 4 or fewer points remain, the drain stops and GAMEOVER hands over the
                    // rest in one step.
                    if (this.m_iShowScore <= 4)
                    {
                        this.setGameStep(enumIGameStep.GAMEOVER);
                    }
                }
                break;
                case enumIGameStep.GAMEOVER:
                this.m_iTime++;
                // Runs only on the first GAMEOVER frame. It reports every remaining point, zeros
                // the display, raises onBonusEnd with -1 and returns to IDLE.
                if (this.m_iTime == 1)
                {
                    this.m_iTempScore = this.m_iShowScore;
                    this.m_iShowScore = 0;
                    BonusScore.m_Instance.Clear();
                    this.m_ScoreColumnMgr.UpdateScore(this.m_iShowScore);

                    if (this.m_iTempScore > this.m_iShowScore && this.onBonusScoreAdd != null)
                    {
                        this.onBonusScoreAdd(this.m_iTempScore - this.m_iShowScore);
                    }

                    if (this.onBonusEnd != null)
                    {
                        this.onBonusEnd(-1);
                    }

                    this.setGameStep(enumIGameStep.IDLE);
                }
                break;
            }
        }

        /// <summary>
        /// The player picked a card. Before any brand round has been dealt the click is ignored;
        /// otherwise the queued result moves under the clicked card before it opens.
        /// </summary>
        public void OnFlipBrandClick(int index)
        {
            if (this.aryBall.Count <= 0) return;

            this.openBrand(true, index);
        }

        /// <summary>
        /// The player picked a food slot. The queued food value moves to that slot before the track
        /// is told of the click.
        /// </summary>
        public void OnFoodClick(int index)
        {
            this.setSortFoodInfo(index);
            this.m_TrackMgr.setClickFood();
        }

        /// <summary>
        /// The flip animation has finished, so the ball is played on the track. It is flagged as
        /// failing when its power cost exceeds the remaining power. On success, the third argument
        /// is true when m_iRound has already advanced to 3, meaning the round just played was the
        /// last brand round before the food round.
        /// </summary>
        private void OnOpenBrandFinish()
        {
            if (this._Fail())
            {
                this.m_TrackMgr.PlayBall(this.aryBall[this.m_iBrand],true);
            }
            else
            {
                this.m_TrackMgr.PlayBall(this.aryBall[this.m_iBrand], false, 3==this.m_iRound);
            }
        }

        /// <summary>
        /// Stages reported by TrackMgr. Stage 1 charges the ball's power cost. Stage 2 awards the
        /// card's money and starts the add animation, whose finish returns through OnAddFinish.
        /// Stage 3 forwards to setManSup. Stage 4 ends the food round and adds power.
        /// </summary>
        private void OnBallStop(int index)
        {
            if (index == 1)
            {
                this.m_ScoreColumnMgr.PowerMinus(this.getPowerMinus(this.aryBall[this.m_iBrand]));
            }
            else if (index == 2)
            {
                this._ChechManStatu();
                this.m_ScoreColumnMgr.SetScore(this.aryBallMoney[this.m_iBrand]);
                this.m_ScoreColumnMgr.PlayAddScore();

                SoundMgr.m_Instance.PlaySound(10, 1);
            }
            else if (index == 3)
            {
                this.m_TrackMgr.setManSup();
            }
            else if (index == 4)
            {
                this.m_FlipBrandMgr.m_bIsFoodPlaying = false;
                // The food value plus one is added; for example, a food value of 2 adds 3 power.
                this.m_ScoreColumnMgr.PowerAdd(this.aryFood[this.m_iFood] + 1);
            }
        }

        /// <summary>
        /// Updates the lift status, sends the man back, then ends the round the same way a score
        /// finish does.
        /// </summary>
        private void OnAddFinish()
        {
            this._ChechManStatu();
            this.m_TrackMgr.setManBack();
            this.OnScoreFinish();
        }

        /// <summary>
        /// Ends a round. After a brand round the cards flip back; after the food round only the
        /// flag is cleared. The cards then accept clicks again, and the next round is dealt unless
        /// power has gone negative.
        /// </summary>
        private void OnScoreFinish()
        {
            if (!this.m_bFood)
            {
                SoundMgr.m_Instance.PlaySound(4, 1);
                this.m_FlipBrandMgr.Reset();
            }else{
                this.m_bFood = false;
            }

            this.resetRound();

            if(this.m_ScoreColumnMgr.getPower >=0){
                this.Play();
            }
        }
        /// <summary>
        /// The ball failed on the track, so the score starts draining and the bonus heads to its
        /// end.
        /// </summary>
        private void OnFail()
        {
            this.setGameStep(enumIGameStep.SHOWSCORE);
		    SoundMgr.m_Instance.PlaySound(9, 1);
        }

        /// <summary>
        /// m_bOpen ensures that only the first of the click and the WAIT timeout opens a card.
        /// Without a click, the card at m_iBrand chosen in setBrandInfo is the one opened.
        /// </summary>
        public void openBrand(bool bClick=false, int index=0)
        {
            if(this.m_bOpen) return;
                
             this.m_bOpen = true;   
             if(bClick)
             {
                this.setSortBrandInfo(index);
                this.m_iBrand = index;
             }

            this.m_FlipBrandMgr.openBrand(this.m_iBrand);
        }

        /// <summary>
        /// Deals the next round. Index 3 starts the food round; any other index deals three cards
        /// and starts the WAIT countdown.
        /// </summary>
        public void Play()
        {
            if(this.m_iRound==3)
                this.setFoodInfo();
            else
            {
                this.setBrandInfo();
                this.setGameStep(enumIGameStep.WAIT);
            }

            
        }

        private void resetRound()
        {
            this.m_bOpen = false;
            this.m_FlipBrandMgr.OpenBrandHover();
        }

        /// <summary>
        /// Returns to the first round with 5 power and hides every round marker. The queued data in
        /// m_Data is not touched.
        /// </summary>
        public void resetGame()
        {
            this.aryBall.Clear();
            BonusScore.m_Instance.Clear();
            this.m_bOpen = false;
            this.m_FlipBrandMgr.OpenBrandHover();
            this.m_iRound = 0;
            this.m_iBrand = 0;
            this.m_iFood = 0;
            this.m_ScoreColumnMgr.InitPower(5);
            this.m_TrackMgr.ResetGame();
            this.m_FlipBrandMgr.Reset();

            for(int i=0;i< this.m_FlipBrandMgr.m_Rounds.Length;i++)
            {
                this.m_FlipBrandMgr.m_Rounds[i].alpha = 0;
            }
        }

        /// <summary>
        /// Power cost by ball type: 0 costs 0, 1 costs 2 and 2 costs 3. Any other value costs 0.
        /// </summary>
        private int getPowerMinus(int iball)
        {
            int cost = 0;
            if(iball == 0)
                cost = 0;
            else if(iball == 1)
                cost = 2;
            else if(iball == 2)
                cost = 3;

            return cost;
        }

        /// <summary>
        /// True when paying for the current card's ball would push power below zero. For example, 2
        /// power and a type 2 ball (cost 3) gives -1, which is a failure.
        /// </summary>
        private bool _Fail()
        {
            bool bfail = false;
            if(m_ScoreColumnMgr.getPower - this.getPowerMinus(this.aryBall[this.m_iBrand])<0)
                bfail = true;
            return bfail;    
        }

        /// <summary>
        /// Lift status is 1 while power is below 3 and 0 otherwise.
        /// </summary>
        public void _ChechManStatu()
        {
            if(m_ScoreColumnMgr.getPower<3)
                this.m_TrackMgr.setLiftStatus(1);
            else
                this.m_TrackMgr.setLiftStatus(0);
        }

        /// <summary>
        /// Moves the queued result at m_iBrand into slot choose and fills the remaining slots in
        /// ascending order from the other slots' entries. A zero money value marks a slot as not
        /// yet filled. For example, m_iBrand 0 and choose 2 turn balls [a,b,c] into [b,c,a]. The
        /// round passed on is m_iRound-1 because setBrandInfo has already advanced it.
        /// </summary>
        private void setSortBrandInfo(int choose)
        {
            int[] sortedBalls = new int[3];
            int[] sortedMoney = new int[3];
            List<int> otherSlots = new List<int> { 0, 1, 2 };
            sortedBalls[choose] = this.aryBall[this.m_iBrand];
            sortedMoney[choose] = this.aryBallMoney[this.m_iBrand];

            for (int i = 0; i < 3; i++) {
                if (otherSlots[i] == this.m_iBrand) {
                    otherSlots.RemoveAt(i);
                    break;
                }
            }
            int j = 0;
            for (int i = 0; i < 3; i++) {
                if (sortedMoney[i] == 0) {
                    sortedBalls[i] = this.aryBall[otherSlots[j]];
                    sortedMoney[i] = this.aryBallMoney[otherSlots[j]];
                    j++;
                }
                this.aryBall[i] = sortedBalls[i];
                this.aryBallMoney[i] = sortedMoney[i];
            }

            this.m_FlipBrandMgr.setInfo(this.aryBall, this.aryBallMoney, this.m_iRound-1);
        }


        /// <summary>
        /// Stores the bet and the result queues for later rounds. The lists are kept by reference,
        /// so the caller's lists are consumed as rounds are dealt.
        /// </summary>
        public void rxData(int bet, List<int> aryData,List<int> aryMoney)
        {
            this.m_Data.Clear();
            this.m_DataMoney.Clear();
            this.m_iBet = bet;
            this.m_Data = aryData;
            this.m_DataMoney = aryMoney;
        }

        /// <summary>
        /// Places the next queued result under a random card and shows all three cards with the
        /// current round. It then advances the round, wrapping to 0 after 3.
        /// </summary>
        private void setBrandInfo()
        {
            this.m_iBrand = UnityEngine.Random.Range(0, 3);

            List<List<int>> aryInfo = this.getBallInfo(this.m_iBrand);

            this.m_FlipBrandMgr.setInfo(aryInfo[0], aryInfo[1], this.m_iRound);

            this.m_iRound++;
            if (this.m_iRound >= 4)
                this.m_iRound = 0;
        }

        /// <summary>
        /// Builds new ball and money lists. Slot index takes the front of the queue, which is then
        /// removed. Every other slot gets a random ball type from 0 to 2, with money from
        /// Game58Data.BallRandomBase times the bet.
        /// </summary>
        private List<List<int>> getBallInfo(int index)
        {

            this.aryBall = new List<int>();
            this.aryBallMoney = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                if (i == index)
                {
                    this.aryBall.Add(this.m_Data[0]);
                    this.aryBallMoney.Add(this.m_DataMoney[0]);
                    this.m_Data.RemoveAt(0);
                    this.m_DataMoney.RemoveAt(0);
                }
                else
                {
                    this.aryBall.Add(UnityEngine.Random.Range(0,3));
                    this.aryBallMoney.Add(Game58Data.BallRandomBase(this.aryBall[i]) * this.m_iBet);
                }
            }

            return new List<List<int>> { this.aryBall, this.aryBallMoney };
        }

        /// <summary>
        /// Starts the food round. The slot holding the queued value becomes m_iFood and the track
        /// plays the food choice.
        /// </summary>
        private void setFoodInfo()
        {
            this.m_bFood = true;
            int[] ary = this.getFoodInfo();
            this.m_iFood = ary[3];
            this.m_TrackMgr.PlayFood(ary, this.m_iFood);
            this.m_FlipBrandMgr.setFoodRoundInfo(this.m_iRound);

            // m_bOpen and the closed hover stop card clicks from opening a card. m_bIsFoodPlaying
            // stays set until stage 4 of OnBallStop, and while it is set FlipBrandMgr's reset does
            // not turn hover back on.
            this.m_bOpen = true;
            this.m_FlipBrandMgr.CloseBrandHover();
            this.m_FlipBrandMgr.m_bIsFoodPlaying = true;

            this.m_iRound++;
            if (this.m_iRound >= 4)
                this.m_iRound = 0;
        }

        /// <summary>
        /// Picks a random target slot and stores it at index 3. The front queued value goes into
        /// that slot and is removed from both queues so they stay aligned. The other slots get
        /// random values from 0 to 4.
        /// </summary>
        private int[] getFoodInfo()
        {
            this.aryFood = new int[4];
            this.aryFood[3] = UnityEngine.Random.Range(0, 3);
            for (int i = 0; i < 3; i++)
            {
                if (i == this.aryFood[3])
                {
                    this.aryFood[i] = this.m_Data[0];
                    this.m_Data.RemoveAt(0);
                    this.m_DataMoney.RemoveAt(0);
                }
                else
                {
                    this.aryFood[i] = UnityEngine.Random.Range(0, 5);
                }
            }
            return this.aryFood;
        }

        /// <summary>
        /// Works like setSortBrandInfo, with -1 marking empty slots. The queued food value moves to
        /// the clicked slot and m_iFood follows it, so stage 4 of OnBallStop reads the chosen
        /// value. For example, m_iFood 0 and choose 2 turn [a,b,c] into [b,c,a]. Index 3 is left
        /// unchanged.
        /// </summary>
        private void setSortFoodInfo(int choose)
        {
            int[] sortedFood = new int[3]{-1,-1,-1};
            List<int> otherSlots = new List<int> { 0, 1, 2 };
            sortedFood[choose] = this.aryFood[this.m_iFood];

            for (int i = 0; i < 3; i++) {
                if (otherSlots[i] == this.m_iFood) {
                    otherSlots.RemoveAt(i);
                    break;
                }
            }

            int j = 0;
            for (int i = 0; i < 3; i++) {
                if (sortedFood[i] == -1) {
                    sortedFood[i] = this.aryFood[otherSlots[j]];
                    j++;
                }
                this.aryFood[i] = sortedFood[i];
            }

            this.m_iFood = choose;
            this.m_TrackMgr.setFood(this.aryFood, this.m_iFood);
        }
    }
}
