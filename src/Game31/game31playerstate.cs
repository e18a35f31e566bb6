/*
 * Drives one seat at the card table on screen: the seat's dealt cards, its bet chip stacks (main,
 * pair, and, on the object named Player01, insurance) and its result badges. Initial must run
 * first, because it looks up every child sprite, button and helper component by name. The public
 * Set...Anim methods load a target, a frame budget and a per-frame step into shared fields and
 * switch m_State. Update then moves sprites each frame and, when a move finishes, hides or resets
 * them and reports to Game31Center through calls such as ChipAnimOver, GroupAnimOver and
 * CardAnimOver_ALL. Bet amounts are split into per-denomination chip counts, which the Show
 * methods draw into fixed slot arrays.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game31
{
    public class Game31PlayerState : MonoBehaviour
    {
        /// <summary>
        /// Names the job Update runs each frame. Most animation states count frames in TimeCount
        /// against RunTime and return to IDLE when done. WaitDelayTime uses fixed counts and hands
        /// off to another state instead, and Reset only advances the counter.
        /// </summary>
        public enum STATE
        {
            IDLE,
            SendCardAnim,
            SeperateAnim,
            WaitDelayTime,
            PairChipLoseAnim,
            PairChipWinAnim,
            NormalChipLoseAnim,
            NormalChipOver21Anim,
            NormalChipWinAnim,
            CapitulateChipAnim,
            NormalChipPeaceAnim,
            CardRecoverAnim,
            Reset
        }

        /// <summary>
        /// The table controller, found by scene path in Initial. It receives this seat's progress
        /// calls: card, group, chip, clear and keep completions, plus the cover request.
        /// </summary>
        private Game31Center GameCenter;
        private GameObject Player;
        /// <summary>
        /// Effects on the main and pair bet areas. They sit on the PlayBg and PlayBgPair children,
        /// which also carry the two bet buttons below.
        /// </summary>
        private Game31PlayerCircleBGAnim BetNormalCircle_Anim;
        private Game31PlayerCircleBGAnim BetPairCircle_Anim;

        private UIButton btn_BetNormalCircle;
        private UIButton btn_BetPairCircle;

        /// <summary>
        /// Looked up by a scene path rather than under this seat. It runs the flying-chip
        /// animations for clearing, keeping and placing bets, while the stacks below are drawn by
        /// this class itself.
        /// </summary>
        private Game31ChipsAnim ChipsAnimCtrl;
        /// <summary>
        /// Parents of the main-bet stack and its matching win stack. Update moves these whole
        /// objects, then snaps them back to fixed local positions once the chips are hidden.
        /// </summary>
        private GameObject NormalChip;
        private GameObject N_WinChip;
        /// <summary>
        /// Slot sprites Chip1 to Chip10 under each parent. A stack is drawn by giving the first N
        /// slots a denomination sprite and alpha 1, and the remaining slots alpha 0.
        /// </summary>
        private UISprite[] NormalChips = new UISprite[10];
        private UISprite[] N_WinChips = new UISprite[10];

        private GameObject PairChip;
        private GameObject P_WinChip;
        /// <summary>
        /// The pair bet stack has five slots and its win stack has ten, matching the bounds that
        /// the pair Show and Close loops use.
        /// </summary>
        private UISprite[] PairChips = new UISprite[5];
        private UISprite[] P_WinChips = new UISprite[10];

        private Game31LabelShow PlayerState;
        /// <summary>
        /// Initial does not assign StateView or the StateView_anim entries. They have to be set
        /// before ShowWinState, Reset or CoverCards runs. StateView_anim indexes 0 to 4 serve
        /// ShowWinState states 2 to 6.
        /// </summary>
        public UISprite StateView;
        public GameObject[] StateView_anim = new GameObject[5];
        private Game31CardGroupAnim CardGroupAnim;

        /// <summary>
        /// Current amounts on the main and pair bets. The Show, Keep and payout methods rewrite
        /// them and recompute the tier counts from them.
        /// </summary>
        private long BetMoney_Normal;
        private long BetMoney_Pair;
        /// <summary>
        /// Result code stored by SetFinalState and read by SetAllChipsAnimStart: 1 selects the win
        /// flight, 2 lose, 3 peace and 4 capitulate. The value 0 left by Reset selects no flight.
        /// </summary>
        private int iFinalChipsState;

        /// <summary>
        /// Eight card sprites, Card1 to Card8. Card numbers passed into this class are 1-based, so
        /// card n is PlayerCards[n - 1].
        /// </summary>
        private UISprite[] PlayerCards = new UISprite[8];

        /// <summary>
        /// Scratch targets for the animations. SetPosition is shared by card dealing, card layout
        /// and chip snap-back. It is a struct, so assigning it to localPosition copies its current
        /// value, and later edits to SetPosition do not move an object already placed.
        /// </summary>
        private Vector3 TargetPos_Right = new Vector3(0f, 0f, 0f);
        private Vector3 TargetPos_Left = new Vector3(0f, 0f, 0f);
        private Vector3 SetPosition = new Vector3(0f, 0f, 0f);

        /// <summary>
        /// Flip animator on each card sprite. SendCardAnim hands it the card's number when the card
        /// finishes moving.
        /// </summary>
        private Game31CardAnim[] Card_Anim = new Game31CardAnim[8];
        /// <summary>
        /// Number of cards laid out for this seat. ShowCard raises it after each normal deal, and
        /// its parity picks the layout formula. CoverCards and CardRecoverAnim loop over only this
        /// many cards.
        /// </summary>
        private long CardTotalCount;

        /// <summary>
        /// Sub-step of WaitDelayTime. Values 1 and 2 stage a pair win, 3 holds a prepared deal for
        /// a few frames, and 0 means nothing is staged.
        /// </summary>
        private int iGameDelayState;

        /// <summary>
        /// Chip count per denomination for the main bet. CalculateChips_Normal derives them from an
        /// amount, and the Add and Set methods adjust them directly.
        /// </summary>
        private long Bet500Count_Normal;
        private long Bet1000Count_Normal;
        private long Bet5000Count_Normal;
        private long Bet10000Count_Normal;
        private long Bet50000Count_Normal;

        /// <summary>
        /// The pair bet has no 500 tier.
        /// </summary>
        private long Bet1000Count_Pair;
        private long Bet5000Count_Pair;
        private long Bet10000Count_Pair;
        private long Bet50000Count_Pair;

        //for Player01 only
        Game31InsurChipsAnim Player01InsurAnim;
        /// <summary>
        /// These are filled only when this object is named Player01. On every other seat the
        /// references stay null and the slot arrays hold nulls, so the insurance methods work on
        /// that seat alone.
        /// </summary>
        GameObject InsurChip;
        GameObject I_WinChip;
        UISprite[] InsurChips = new UISprite[7];
        UISprite[] I_WinChips = new UISprite[9];
        /// <summary>
        /// The insurance amount is set by Insurrance and doubled by Win_Insurrance. Reset does not
        /// clear it.
        /// </summary>
        private long BetMoney_Insurrance;

        private long Bet500Count_Insurrance;
        private long Bet1000Count_Insurrance;
        private long Bet5000Count_Insurrance;
        private long Bet10000Count_Insurrance;

        /// <summary>
        /// Animation bookkeeping. RunTime is the frame budget and TimeCount the frames elapsed.
        /// Speed_Right and Speed_Left are the per-frame steps for the first and second moving
        /// object; the Set methods compute each as getDistance / RunTime.
        /// </summary>
        private STATE m_State;
        private int RunTime;
        private int TimeCount;
        private float Speed_Right;
        private float Speed_Left;
        /// <summary>
        /// Child transforms SendPoint and WinPoint. Cards start at BankerPoint and return to it,
        /// losing chips fly there, and winning or returned chips fly to PlayerPoint.
        /// </summary>
        private Transform BankerPoint;
        private Transform PlayerPoint;
        /// <summary>
        /// Details of the card being dealt. SetSendCardAnim saves them so that SendCardAnim and
        /// CardAnimOver can finish the deal later without the caller passing them again.
        /// </summary>
        private int WhichCard;
        private int CardNum;
        private int CardSum;
        private bool HasAce_Player;
        private bool NumShow;
        private bool isDouble;

        /// <summary>
        /// Loop counter shared by every loop in the class. C# accepts a long as an array index. No
        /// loop body here calls a method that reuses this counter, which keeps one loop from
        /// overwriting another's index.
        /// </summary>
        private long SetIndex_i;
        /// <summary>
        /// Movement helper; Initial does not set it. Update calls its MoveTowards, and the Set
        /// methods call its getDistance.
        /// </summary>
        public Distance m_Distance;

        /// <summary>
        /// Runs once per frame and advances the job named by m_State. The Set methods never clear
        /// TimeCount, so each job zeroes it on completion to give the next job a count starting at
        /// zero.
        /// </summary>
        void Update()
        {
            switch (m_State)
            {
                case STATE.IDLE:

                    break;

                case STATE.SendCardAnim:
                    // Here the counter rises after the move, so the card makes RunTime moves and
                    // the flip starts on the following frame.
                    if (TimeCount < RunTime)
                    {
                        PlayerCards[WhichCard - 1].transform.localPosition = m_Distance.MoveTowards(PlayerCards[WhichCard - 1].transform.localPosition, SetPosition, Speed_Right);
                    }
                    else
                    {
                        TimeCount = 0;
                        m_State = STATE.IDLE;

                        // When the move ends, the flip animator receives the card number as text.
                        // For the double card it gets a "p" prefix and a true flag.
                        if (isDouble)
                            Card_Anim[WhichCard - 1].SetCardOpenAnim("p" + CardNum.ToString(), true);
                        else
                            Card_Anim[WhichCard - 1].SetCardOpenAnim(CardNum.ToString(), false);
                        break;
                    }
                    TimeCount++;
                    break;
                // Moves the first two cards apart toward the targets set by SetSeperateAnim, each
                // at its own step. When the budget runs out it tells GameCenter through
                // GroupAnimOver.
                case STATE.SeperateAnim:
                    TimeCount++;
                    if (TimeCount < RunTime)
                    {
                        PlayerCards[1].transform.localPosition = m_Distance.MoveTowards(PlayerCards[1].transform.localPosition, TargetPos_Right, Speed_Right);
                        PlayerCards[0].transform.localPosition = m_Distance.MoveTowards(PlayerCards[0].transform.localPosition, TargetPos_Left, Speed_Left);
                    }
                    else
                    {
                        TimeCount = 0;
                        m_State = STATE.IDLE;

                        GameCenter.GroupAnimOver();
                    }
                    break;
                // Counts frames and acts at fixed counts for each sub-step, resetting TimeCount at
                // every hand-off. For a pair win started by WinShowBet_Pair, the win chips appear
                // after 10 frames and the flight to PlayerPoint starts 20 frames after that.
                case STATE.WaitDelayTime:
                    TimeCount++;

                    if (iGameDelayState == 1)
                    {
                        if (TimeCount == 10)
                        {
                            iGameDelayState = 2;
                            TimeCount = 0;

                            // Hides the pair amount label, then draws the enlarged win stack
                            // computed by WinShowBet_Pair.
                            PlayerState.ActivePairBetNum(false);
                            ShowWinBetChips_Pair();
                        }
                    }
                    else if (iGameDelayState == 2)//wait for ShowWinBetChips_Pair
                    {
                        if (TimeCount == 20)
                        {
                            iGameDelayState = 0;
                            TimeCount = 0;
                            // SetPairChipsAnim switches m_State away from WaitDelayTime, which
                            // ends the wait.
                            SetPairChipsAnim(true);
                        }
                    } else if(iGameDelayState == 3) //wait for last card on
                    {
                        // Sub-step 3 pauses a deal already prepared by SetSendCardAnim for three
                        // frames. SendCardAnim then moves the card using the target and step
                        // stored there.
                        if (TimeCount == 3)
                        {
                            iGameDelayState = 0;
                            TimeCount = 0;
                            m_State = STATE.SendCardAnim;
                        }
                    }

                    break;
                // The pair bet stack and pair win stack fly to PlayerPoint together. Once done,
                // both are hidden and their parents are snapped back, so the next round draws in
                // place.
                case STATE.PairChipWinAnim:
                    TimeCount++;

                    if (TimeCount < RunTime)
                    {
                        PairChip.transform.localPosition = m_Distance.MoveTowards(PairChip.transform.localPosition, PlayerPoint.localPosition, Speed_Right);
                        P_WinChip.transform.localPosition = m_Distance.MoveTowards(P_WinChip.transform.localPosition, PlayerPoint.localPosition, Speed_Left);
                    }
                    else
                    {
                        TimeCount = 0;
                        m_State = STATE.IDLE;

                        CloseChips_Pair();
                        CloseChips_Pair_Win();

                        SetPosition.x = 0f;
                        SetPosition.y = -60f;
                        PairChip.transform.localPosition = SetPosition;
                        // The second snap keeps y at -60 from the first, so the win stack returns
                        // to (55, -60).
                        SetPosition.x = 55f;
                        P_WinChip.transform.localPosition = SetPosition;
                    }
                    break;
                // Only the bet stack moves, toward BankerPoint. Neither pair ending sends anything
                // to GameCenter, unlike the main-bet endings.
                case STATE.PairChipLoseAnim:
                    TimeCount++;

                    if (TimeCount < RunTime)
                    {
                        PairChip.transform.localPosition = m_Distance.MoveTowards(PairChip.transform.localPosition, BankerPoint.localPosition, Speed_Right);
                    }
                    else
                    {
                        TimeCount = 0;
                        m_State = STATE.IDLE;

                        CloseChips_Pair();

                        SetPosition.x = 0f;
                        SetPosition.y = -60f;
                        PairChip.transform.localPosition = SetPosition;
                    }
                    break;
                // Follows the pair win pattern with the main stacks, snapped back to y = -150, and
                // reports ChipAnimOver(1) at the end.
                case STATE.NormalChipWinAnim:
                    TimeCount++;

                    if (TimeCount < RunTime)
                    {
                        NormalChip.transform.localPosition = m_Distance.MoveTowards(NormalChip.transform.localPosition, PlayerPoint.localPosition, Speed_Right);
                        N_WinChip.transform.localPosition = m_Distance.MoveTowards(N_WinChip.transform.localPosition, PlayerPoint.localPosition, Speed_Left);
                    }
                    else
                    {
                        TimeCount = 0;
                        m_State = STATE.IDLE;

                        CloseChips_Normal();
                        CloseChips_Normal_Win();

                        SetPosition.x = 0f;
                        SetPosition.y = -150f;
                        NormalChip.transform.localPosition = SetPosition;
                        SetPosition.x = 55f;
                        N_WinChip.transform.localPosition = SetPosition;

                        GameCenter.ChipAnimOver(1);
                    }
                    break;
                // The lost main bet flies to BankerPoint alone. No win stack is involved.
                case STATE.NormalChipLoseAnim:
                    TimeCount++;

                    if (TimeCount < RunTime)
                    {
                        NormalChip.transform.localPosition = m_Distance.MoveTowards(NormalChip.transform.localPosition, BankerPoint.localPosition, Speed_Right);
                    }
                    else
                    {
                        TimeCount = 0;
                        m_State = STATE.IDLE;

                        CloseChips_Normal();

                        SetPosition.x = 0f;
                        SetPosition.y = -150f;
                        NormalChip.transform.localPosition = SetPosition;

                        GameCenter.ChipAnimOver(1);
                    }
                    break;
                // Moves like the lose case but reports ChipAnimOver(2). This is the only place
                // this seat passes 2.
                case STATE.NormalChipOver21Anim:
                    TimeCount++;

                    if (TimeCount < RunTime)
                    {
                        NormalChip.transform.localPosition = m_Distance.MoveTowards(NormalChip.transform.localPosition, BankerPoint.localPosition, Speed_Right);
                    }
                    else
                    {
                        TimeCount = 0;
                        m_State = STATE.IDLE;

                        CloseChips_Normal();

                        SetPosition.x = 0f;
                        SetPosition.y = -150f;
                        NormalChip.transform.localPosition = SetPosition;                        

                        GameCenter.ChipAnimOver(2);
                    }
                    break;
                // Splits the result. The bet stack, already reduced by Capitulate_Normal, flies to
                // BankerPoint, while the win stack holding the same chips flies to PlayerPoint.
                case STATE.CapitulateChipAnim:
                    TimeCount++;

                    if (TimeCount < RunTime)
                    {
                        NormalChip.transform.localPosition = m_Distance.MoveTowards(NormalChip.transform.localPosition, BankerPoint.localPosition, Speed_Right);
                        N_WinChip.transform.localPosition = m_Distance.MoveTowards(N_WinChip.transform.localPosition, PlayerPoint.localPosition, Speed_Left);
                    }
                    else
                    {
                        TimeCount = 0;
                        m_State = STATE.IDLE;

                        CloseChips_Normal();
                        CloseChips_Normal_Win();

                        SetPosition.x = 0f;
                        SetPosition.y = -150f;
                        NormalChip.transform.localPosition = SetPosition;

                        SetPosition.x = 55f;
                        N_WinChip.transform.localPosition = SetPosition;

                        GameCenter.ChipAnimOver(1);
                    }
                    break;
                // Only the bet stack moves, back to PlayerPoint. No win stack is drawn for this
                // result.
                case STATE.NormalChipPeaceAnim:
                    TimeCount++;

                    if (TimeCount < RunTime)
                    {
                        NormalChip.transform.localPosition = m_Distance.MoveTowards(NormalChip.transform.localPosition, PlayerPoint.localPosition, Speed_Right);
                    }
                    else
                    {
                        TimeCount = 0;
                        m_State = STATE.IDLE;

                        CloseChips_Normal();

                        SetPosition.x = 0f;
                        SetPosition.y = -150f;
                        NormalChip.transform.localPosition = SetPosition;

                        GameCenter.ChipAnimOver(1);
                    }
                    break;
                // Runs five frames past RunTime. Every laid-out card is pulled toward BankerPoint
                // with the single step computed from card 0 in SetCardRecoverAnim, and then the
                // cards are hidden. Nothing is reported to GameCenter here.
                case STATE.CardRecoverAnim:
                    TimeCount++;

                    if (TimeCount < RunTime + 5)
                    {
                        //case in casino
                        for (SetIndex_i = 0; SetIndex_i < CardTotalCount; SetIndex_i++)
                        {
                            PlayerCards[SetIndex_i].transform.localPosition = m_Distance.MoveTowards(PlayerCards[SetIndex_i].transform.localPosition, BankerPoint.localPosition, Speed_Right);
                        }
                    }
                    else
                    {
                        TimeCount = 0;
                        m_State = STATE.IDLE;

                        //case in casino
                        for (SetIndex_i = 0; SetIndex_i < CardTotalCount; SetIndex_i++)
                        {
                            // CloseCard takes a 1-based card number, hence SetIndex_i + 1.
                            CloseCard(SetIndex_i + 1);
                        }
                    }
                    break;
                // Only counts frames. Nothing here leaves this state, so a Set method has to
                // replace m_State.
                case STATE.Reset:
                    TimeCount++;
                    break;
            }

        }

        /// <summary>
        /// Binds every reference by name and must run before any other method, since the rest of
        /// the class dereferences these fields. Lookups are relative to this object. Slot children
        /// are named Chip1, Chip2 and so on, and cards are Cards/Card1 to Card8. A missing child
        /// makes Find return null, and the following GetComponent or gameObject access then throws.
        /// </summary>
        public void Initial()
        {
            Player = this.gameObject;
            GameCenter = GameObject.Find("Game31/GameRoot").GetComponent<Game31Center>();
            PlayerState = Player.GetComponent<Game31LabelShow>();
            CardGroupAnim = Player.GetComponent<Game31CardGroupAnim>();

            BetNormalCircle_Anim = Player.transform.Find("PlayBg").GetComponent<Game31PlayerCircleBGAnim>();
            BetPairCircle_Anim = Player.transform.Find("PlayBgPair").GetComponent<Game31PlayerCircleBGAnim>();
            btn_BetNormalCircle = Player.transform.Find("PlayBg").GetComponent<UIButton>();
            btn_BetPairCircle = Player.transform.Find("PlayBgPair").GetComponent<UIButton>();

            ChipsAnimCtrl = GameObject.Find("Game31/GameRoot/GamePanel/MoveChips").GetComponent<Game31ChipsAnim>();
            NormalChip = Player.transform.Find("NormalChips").gameObject;
            N_WinChip = Player.transform.Find("N_WinChips").gameObject;
            PairChip = Player.transform.Find("PairChips").gameObject;
            P_WinChip = Player.transform.Find("P_WinChips").gameObject;

            BankerPoint = Player.transform.Find("SendPoint");
            PlayerPoint = Player.transform.Find("WinPoint");

            // Each loop bound must match its array length above and the bounds in the matching
            // Close and Show methods: 10 normal, 10 normal win, 5 pair and 10 pair win.
            for (SetIndex_i = 0; SetIndex_i < 10; SetIndex_i++)
            {
                NormalChips[SetIndex_i] = NormalChip.transform.Find(string.Format("Chip{0}", SetIndex_i + 1)).GetComponent<UISprite>();
                N_WinChips[SetIndex_i] = N_WinChip.transform.Find(string.Format("Chip{0}", SetIndex_i + 1)).GetComponent<UISprite>();
            }

            for (SetIndex_i = 0; SetIndex_i < 5; SetIndex_i++)
            {
                PairChips[SetIndex_i] = PairChip.transform.Find(string.Format("Chip{0}", SetIndex_i + 1)).GetComponent<UISprite>();
            }
            for (SetIndex_i = 0; SetIndex_i < 10; SetIndex_i++)
            {
                P_WinChips[SetIndex_i] = P_WinChip.transform.Find(string.Format("Chip{0}", SetIndex_i + 1)).GetComponent<UISprite>();
            }

            for (SetIndex_i = 0; SetIndex_i < 8; SetIndex_i++)
            {
                PlayerCards[SetIndex_i] = Player.transform.Find(string.Format("Cards/Card{0}", SetIndex_i + 1)).GetComponent<UISprite>();
                Card_Anim[SetIndex_i] = PlayerCards[SetIndex_i].GetComponent<Game31CardAnim>();
            }

            // The insurance stacks are fetched only for the seat whose object is named Player01.
            // Renaming that object in the scene turns off these lookups.
            if (this.gameObject.name == "Player01")
            {
                Player01InsurAnim = Player.GetComponent<Game31InsurChipsAnim>();
                InsurChip = Player.transform.Find("InsurChips").gameObject;
                I_WinChip = Player.transform.Find("I_WinChips").gameObject;

                for (SetIndex_i = 0; SetIndex_i < 7; SetIndex_i++)
                {
                    InsurChips[SetIndex_i] = InsurChip.transform.Find(string.Format("Chip{0}", SetIndex_i + 1)).GetComponent<UISprite>();
                }
                for (SetIndex_i = 0; SetIndex_i < 9; SetIndex_i++)
                {
                    I_WinChips[SetIndex_i] = I_WinChip.transform.Find(string.Format("Chip{0}", SetIndex_i + 1)).GetComponent<UISprite>();
                }
            }
        }

        /// <summary>
        /// Clears the per-round card and bet state: hides all eight cards, every badge and the
        /// three labels, and zeroes the counters and amounts. Chip sprites, the tier counts, the
        /// insurance amount and m_State are left as they are. ResetChips hides the stacks
        /// separately.
        /// </summary>
        public void Reset()
        {
            for (SetIndex_i = 0; SetIndex_i < 8; SetIndex_i++)
            {
                PlayerCards[SetIndex_i].alpha = 0f;
            }

            ShowWinState(false, 7);
            PlayerState.ActiveCardNum(false);
            PlayerState.ActiveNormalBetNum(false);
            PlayerState.ActivePairBetNum(false);

            CardTotalCount = 0;
            iFinalChipsState = 0;
            iGameDelayState = 0;

            BetMoney_Normal = 0;
            BetMoney_Pair = 0;

            WhichCard = 0;
            CardNum = 0;
            CardSum = 0;
            HasAce_Player = false;
            NumShow = false;
            isDouble = false;
        }

        /// <summary>
        /// Hides every chip slot without touching amounts or counts. Insurance slots are hidden
        /// only on Player01, the only seat whose insurance arrays are filled.
        /// </summary>
        public void ResetChips()
        {
            CloseChips_Normal();
            CloseChips_Normal_Win();
            CloseChips_Pair();
            CloseChips_Pair_Win();

            if (this.gameObject.name == "Player01")
            {
                CloseChips_Insurrance();
                CloseChips_Insurrance_Wins();
            }
        }

        /// <summary>
        /// Aims card 2 twenty units right and card 1 twenty units left of their current x, both on
        /// the row y = -193. Each step is sized so the card covers its path in RunTime frames.
        /// Example: a card 2 at x = 10 aims for x = 30.
        /// </summary>
        public void SetSeperateAnim()
        {
            RunTime = 10;
            TargetPos_Right.x = PlayerCards[1].transform.localPosition.x + 20f;
            TargetPos_Right.y = -193f;
            Speed_Right = m_Distance.getDistance(PlayerCards[1].transform.localPosition, TargetPos_Right) / RunTime;

            TargetPos_Left.x = PlayerCards[0].transform.localPosition.x - 20f;
            TargetPos_Left.y = -193f;
            Speed_Left = m_Distance.getDistance(PlayerCards[0].transform.localPosition, TargetPos_Left) / RunTime;

            m_State = STATE.SeperateAnim;
        }

        /// <summary>
        /// Only stores the code. Nothing moves until SetAllChipsAnimStart runs.
        /// </summary>
        public void SetFinalState(int WinState)
        {
            iFinalChipsState = WinState;
        }
        /// <summary>
        /// Turns the stored result code into a chip flight. Code 1 sends the bet and win stacks to
        /// PlayerPoint, 2 sends the bet to BankerPoint, 3 returns the bet to PlayerPoint, and 4
        /// sends the bet to BankerPoint and the win stack to PlayerPoint. Any other code, such as 0
        /// after Reset, only sets RunTime and leaves m_State unchanged, so no ChipAnimOver call
        /// follows.
        /// </summary>
        public void SetAllChipsAnimStart()
        {
            RunTime = 10;
            if (iFinalChipsState == 1)
            {
                Speed_Right = m_Distance.getDistance(NormalChip.transform.localPosition, PlayerPoint.localPosition) / RunTime;
                Speed_Left = m_Distance.getDistance(N_WinChip.transform.localPosition, PlayerPoint.localPosition) / RunTime;

                m_State = STATE.NormalChipWinAnim;
            }
            else if (iFinalChipsState == 2)
            {
                Speed_Right = m_Distance.getDistance(NormalChip.transform.localPosition, BankerPoint.localPosition) / RunTime;
                m_State = STATE.NormalChipLoseAnim;
            }
            else if (iFinalChipsState == 3)
            {
                Speed_Right = m_Distance.getDistance(NormalChip.transform.localPosition, PlayerPoint.localPosition) / RunTime;

                m_State = STATE.NormalChipPeaceAnim;
            }
            else if (iFinalChipsState == 4)
            {
                Speed_Right = m_Distance.getDistance(NormalChip.transform.localPosition, BankerPoint.localPosition) / RunTime;
                Speed_Left = m_Distance.getDistance(N_WinChip.transform.localPosition, PlayerPoint.localPosition) / RunTime;

                m_State = STATE.CapitulateChipAnim;
            }
        }
        /// <summary>
        /// A win flies both pair stacks to PlayerPoint; a loss sends only the bet stack to
        /// BankerPoint. The steps are measured from where the stacks are now.
        /// </summary>
        public void SetPairChipsAnim(bool Win)
        {
            RunTime = 10;
            if (Win)
            {
                Speed_Right = m_Distance.getDistance(PairChip.transform.localPosition, PlayerPoint.localPosition) / RunTime;
                Speed_Left = m_Distance.getDistance(P_WinChip.transform.localPosition, PlayerPoint.localPosition) / RunTime;

                m_State = STATE.PairChipWinAnim;
            }
            else
            {
                Speed_Right = m_Distance.getDistance(PairChip.transform.localPosition, BankerPoint.localPosition) / RunTime;
                m_State = STATE.PairChipLoseAnim;
            }
        }
        /// <summary>
        /// Hides the main amount label first, then sends the bet stack to BankerPoint. Completion
        /// reports ChipAnimOver(2).
        /// </summary>
        public void SetNormalChipsOver21Anim()
        {
            ActiveBetMoney_Normal(false);

            RunTime = 10;
            Speed_Right = m_Distance.getDistance(NormalChip.transform.localPosition, BankerPoint.localPosition) / RunTime;
            m_State = STATE.NormalChipOver21Anim;
        }

        /// <summary>
        /// Passes the call through to the insurance animator. Initial finds it only on Player01; on
        /// other seats it is null.
        /// </summary>
        public void SetInsurranceChipsAnim(bool Win)
        {
            Player01InsurAnim.SetInsurranceChipsAnim(Win);
        }

        /// <summary>
        /// isActive defaults to true, so a plain call both writes the total and shows it.
        /// </summary>
        public void CardNumShow(int NumTotal, bool isAim, bool isActive = true)
        {
            PlayerState.CardNumShow(NumTotal, isAim);
            PlayerState.ActiveCardNum(isActive);
        }
        /// <summary>
        /// Gives each laid-out card a fixed sprite name in place of its number. With isDouble, the
        /// card at index 2 gets the "p" variant, the same name it was dealt with. The method then
        /// clears the total, hides every badge (state 7) and calls GameCenter.AllGroupCoverCards.
        /// </summary>
        public void CoverCards()
        {
            for (SetIndex_i = 0; SetIndex_i < CardTotalCount; SetIndex_i++)
            {
                if (isDouble)
                {
                    if (SetIndex_i == 2)
                        PlayerCards[SetIndex_i].spriteName = "p53";
                    else
                        PlayerCards[SetIndex_i].spriteName = "53";
                } else
                    PlayerCards[SetIndex_i].spriteName = "53";
            }

            PlayerState.CardNumShow(0, false);
            PlayerState.ActiveCardNum(false);

            //set state = 7(no state)
            ShowWinState(false, 7);

            GameCenter.AllGroupCoverCards();
        }
        /// <summary>
        /// The step comes from card 0's distance to BankerPoint. CardRecoverAnim reuses it for
        /// every card.
        /// </summary>
        public void SetCardRecoverAnim(int _SeperateNum)
        {
            RunTime = 10;
            Speed_Right = m_Distance.getDistance(PlayerCards[0].transform.localPosition, BankerPoint.localPosition) / RunTime;
            m_State = STATE.CardRecoverAnim;
        }
        /// <summary>
        /// Prepares one card's flight from BankerPoint to its slot. It stores the card details for
        /// later and starts either SendCardAnim or the short wait.
        /// </summary>
        public void SetSendCardAnim(int _WhichCard, int _CardNum, int _CardSum, bool _HasAce_Player, bool _NumShow, bool _isDouble, int _SeperateNum, int _NowGroupNum)
        {
            WhichCard = _WhichCard;
            CardNum = _CardNum;
            CardSum = _CardSum;
            HasAce_Player = _HasAce_Player;
            NumShow = _NumShow;
            isDouble = _isDouble;

            // Until the flip at the end of SendCardAnim gives the card its number, it shows a
            // fixed sprite name, with the "p" variant for the double card.
            if (isDouble)
                PlayerCards[WhichCard - 1].spriteName = "p53";
            else
                PlayerCards[WhichCard - 1].spriteName = "53";

            PlayerCards[WhichCard - 1].alpha = 1f;

            RunTime = 10;
            //case in casino
            if (CardTotalCount % 2 == 0)
            {
                // On an even count, the double card takes a wider, shorter size and a fixed spot
                // at (38, -205) instead of the next slot in the row.
                if (isDouble)
                {
                    PlayerCards[WhichCard - 1].width = 140;
                    PlayerCards[WhichCard - 1].height = 95;
                    SetPosition.x = 38;
                    SetPosition.y = -205;
                }
                else
                {
                    PlayerCards[WhichCard - 1].width = 110;
                    PlayerCards[WhichCard - 1].height = 120;
                    // CardTotalCount does not yet include this card, so in both parity branches
                    // the landing x works out to 10 times the count. A count of 0 gives -80 + 4×20
                    // + 0 = 0, 1 gives -70 + 3×20 + 20 = 10, and 2 gives -80 + 3×20 + 40 = 20.
                    // ShowCard later re-centres the whole row.
                    SetPosition.x = -80 + (4 - (CardTotalCount + 1) / 2) * 20 + CardTotalCount * 20;
                    SetPosition.y = -193f;
                }
            }
            else
            {
                PlayerCards[WhichCard - 1].width = 110;
                PlayerCards[WhichCard - 1].height = 120;
                SetPosition.x = -70 + (4 - (CardTotalCount + 1) / 2) * 20 + CardTotalCount * 20;
                SetPosition.y = -193f;
            }

            // The card always starts from BankerPoint. The step is measured from there, so the
            // card arrives in RunTime moves.
            PlayerCards[WhichCard - 1].transform.localPosition = BankerPoint.transform.localPosition;
            Speed_Right = m_Distance.getDistance(PlayerCards[WhichCard - 1].transform.localPosition, SetPosition) / RunTime;

            // If sub-step 3 is pending, the deal waits three frames in WaitDelayTime before the
            // card moves.
            if (iGameDelayState == 3)
                m_State = STATE.WaitDelayTime;
            else
                m_State = STATE.SendCardAnim;
        }

        /// <summary>
        /// Finishes a deal with the values saved by SetSendCardAnim. Going through ShowCard counts
        /// the card and reports to GameCenter.
        /// </summary>
        public void CardAnimOver()
        {
            ShowCard(WhichCard, CardNum, CardSum, HasAce_Player, NumShow, isDouble);
        }
        /// <summary>
        /// Counts the new card unless isForSeperate is set, then lays out every card on a 20-unit
        /// pitch centred on x = 0. It then updates the total label and either reports to GameCenter
        /// or, for a split, draws the named card directly.
        /// </summary>
        public void ShowCard(int _WhichCard, int _CardNum, int _CardSum, bool _HasAce_Player, bool _NumShow, bool _isDouble, bool isForSeperate = false)
        {
            if (!isForSeperate)
                CardTotalCount++;

            for (SetIndex_i = 0; SetIndex_i < CardTotalCount; SetIndex_i++)
            {
                //case in casino
                if (CardTotalCount % 2 == 1)
                {
                    // With an odd count, x = -80 + (4 - n/2)×20 + i×20 using integer division. One
                    // card sits at 0, three at -20, 0, 20, and five from -40 to 40. With isDouble,
                    // the card at index 2 takes the fixed spot (38, -205).
                    if (_isDouble)
                    {
                        if (SetIndex_i == 2)
                        {
                            PlayerCards[WhichCard - 1].width = 140;
                            PlayerCards[WhichCard - 1].height = 95;
                            SetPosition.x = 38;
                            SetPosition.y = -205;
                        }
                        else
                        {
                            PlayerCards[WhichCard - 1].width = 110;
                            PlayerCards[WhichCard - 1].height = 120;
                            SetPosition.x = -80 + (4 - CardTotalCount / 2) * 20 + SetIndex_i * 20;
                            SetPosition.y = -193f;
                        }
                    }
                    else
                    {
                        SetPosition.x = -80 + (4 - CardTotalCount / 2) * 20 + SetIndex_i * 20;
                        SetPosition.y = -193f;
                    }
                    PlayerCards[SetIndex_i].transform.localPosition = SetPosition;
                }
                else
                {
                    // With an even count, x = -70 + (4 - n/2)×20 + i×20. Two cards sit at -10 and
                    // 10; four sit at -30, -10, 10 and 30.
                    PlayerCards[WhichCard - 1].width = 110;
                    PlayerCards[WhichCard - 1].height = 120;
                    SetPosition.x = -70 + (4 - CardTotalCount / 2) * 20 + SetIndex_i * 20;
                    SetPosition.y = -193f;
                    PlayerCards[SetIndex_i].transform.localPosition = SetPosition;
                }
            }

            if (_NumShow)
            {
                // The second flag is true only for a sum below 11 with an ace. A sum of 7 with an
                // ace passes true; 15 with an ace, or 7 without one, passes false.
                if (_CardSum < 11 && _HasAce_Player)
                {
                    PlayerState.CardNumShow(_CardSum, true);
                }
                else
                {
                    PlayerState.CardNumShow(_CardSum, false);
                }
                PlayerState.ActiveCardNum(true);
            }

            // A split card does not add to CardTotalCount. It gets its number sprite here at once
            // and GameCenter is not told. A normal deal reports through CardAnimOver_ALL.
            if (isForSeperate)
            {
                PlayerCards[_WhichCard - 1].spriteName = _CardNum.ToString();
                PlayerCards[_WhichCard - 1].alpha = 1f;
            }
            else
                GameCenter.CardAnimOver_ALL();
        }
        /// <summary>
        /// Takes a 1-based card number. It hides the card through alpha only, leaving its sprite
        /// and position unchanged.
        /// </summary>
        public void CloseCard(long WhichCard)
        {
            PlayerCards[WhichCard - 1].alpha = 0f;
        }
        /// <summary>
        /// When opening, every badge is hidden first so that at most one shows. State 1 is
        /// StateView using StateName as its sprite, and states 2 to 6 are StateView_anim[0] to [4];
        /// other values leave all badges hidden. When closing, states 1 to 6 hide one badge each, 7
        /// hides all of them, and 8 hides the five animated ones and leaves StateView as it is.
        /// </summary>
        public void ShowWinState(bool _isOpen, int _State = 1, string StateName = " ")
        {
            if (_isOpen)
            {
                StateView.gameObject.SetActive(false);
                StateView_anim[0].SetActive(false);
                StateView_anim[1].SetActive(false);
                StateView_anim[2].SetActive(false);
                StateView_anim[3].SetActive(false);
                StateView_anim[4].SetActive(false);

                switch (_State)
                {
                    case 1:
                        StateView.gameObject.SetActive(true);
                        StateView.spriteName = StateName;
                        break;
                    case 2://状態：黑傑(black jack)
                        StateView_anim[0].SetActive(true);
                        break;
                    case 3://状態：讓牌(capitulate)
                        StateView_anim[1].SetActive(true);
                        break;
                    case 4://状態：黑傑(black jack) x found
                        StateView_anim[2].SetActive(true);
                        break;
                    case 5://状態：讓牌(capitulate) x found
                        StateView_anim[3].SetActive(true);
                        break;
                    case 6://状態：和(peace)
                        StateView_anim[4].SetActive(true);
                        break;
                }
            }
            else
            {
                if (_State == 1)
                    StateView.gameObject.SetActive(false);
                else if (_State == 2)
                    StateView_anim[0].SetActive(false);
                else if (_State == 3)
                    StateView_anim[1].SetActive(false);
                else if (_State == 4)
                    StateView_anim[2].SetActive(false);
                else if (_State == 5)
                    StateView_anim[3].SetActive(false);
                else if (_State == 6)
                    StateView_anim[4].SetActive(false);
                else if (_State == 7)
                {
                    //鎖定狀態
                    StateView.gameObject.SetActive(false);
                    StateView_anim[0].SetActive(false);
                    StateView_anim[1].SetActive(false);
                    StateView_anim[2].SetActive(false);
                    StateView_anim[3].SetActive(false);
                    StateView_anim[4].SetActive(false);
                }
                else if (_State == 8)
                {
                    //蓋牌狀態
                    StateView_anim[0].SetActive(false);
                    StateView_anim[1].SetActive(false);
                    StateView_anim[2].SetActive(false);
                    StateView_anim[3].SetActive(false);
                    StateView_anim[4].SetActive(false);
                }
            }
        }

        /// <summary>
        /// With UpdateCardCount set, the count restarts at 1 before the group animation. The next
        /// SetSendCardAnim and ShowCard then treat the seat as holding one card.
        /// </summary>
        public void SetCardZonePosition(int SeperateNum, int GroupNum, int NowPokerGroup, bool UpdateCardCount)
        {
            if (UpdateCardCount)
                CardTotalCount = 1;
            CardGroupAnim.SetGroupAnim(SeperateNum, GroupNum, NowPokerGroup);
        }
        /// <summary>
        /// Enables or disables the main bet button. SendBtnBetZoneActive_Normal reads the same flag
        /// back.
        /// </summary>
        public void SetBtnBetZoneActive_Normal(bool Active)
        {
            btn_BetNormalCircle.isEnabled = Active;
        }
        public void SetBtnBetZoneActive_Pair(bool Active)
        {
            btn_BetPairCircle.isEnabled = Active;
        }
        /// <summary>
        /// Return the current isEnabled flag of the main and pair bet buttons.
        /// </summary>
        public bool SendBtnBetZoneActive_Normal()
        {
            return btn_BetNormalCircle.isEnabled;
        }
        public bool SendBtnBetZoneActive_Pair()
        {
            return btn_BetPairCircle.isEnabled;
        }
        public void SetBetZoneSprite(bool _isShine)
        {
            BetNormalCircle_Anim.BetNormalCircleSprite(_isShine);
        }
        /// <summary>
        /// _State defaults to 1 and is passed through unchanged to the main bet area effect.
        /// </summary>
        public void SetBtnBetZoneAnimActive_Normal(bool Active, int _State = 1)
        {
            BetNormalCircle_Anim.BetNormalCircleAnim(Active, _State);
        }
        public void SetBtnBetZoneAnimActive_Pair(bool Active)
        {
            BetPairCircle_Anim.BetPairCircleAnim(Active);
        }
        public void SetBtnBetZoneEffectActive_Normal(bool Active)
        {
            BetNormalCircle_Anim.ShowBetNormalEffect(Active);
        }
        public void SetBtnBetZoneEffectActive_Pair(bool Active)
        {
            BetPairCircle_Anim.ShowBetPairEffect(Active);
        }

        /// <summary>
        /// Adds 1000 chips and carries upward: five 1000s become one 5000, two 5000s become one
        /// 10000, and five 10000s become one 50000. Each tier is checked once per call. Example:
        /// with four 1000s and one 5000, adding 3 gives 7, which carries to two 1000s and two
        /// 5000s; those then carry to zero 5000s and one more 10000.
        /// </summary>
        public void AddBet1000Count_Normal(int count)
        {
            Bet1000Count_Normal += count;
            if (Bet1000Count_Normal >= 5)
            {
                Bet1000Count_Normal -= 5;
                Bet5000Count_Normal++;
            }
            if (Bet5000Count_Normal >= 2)
            {
                Bet5000Count_Normal -= 2;
                Bet10000Count_Normal++;
            }
            if (Bet10000Count_Normal >= 5)
            {
                Bet10000Count_Normal -= 5;
                Bet50000Count_Normal++;
            }
        }
        /// <summary>
        /// Carries the same way, starting at the 5000 tier. The 500 and 1000 tiers are untouched.
        /// </summary>
        public void AddBet5000Count_Normal(int count)
        {
            Bet5000Count_Normal += count;
            if (Bet5000Count_Normal >= 2)
            {
                Bet5000Count_Normal -= 2;
                Bet10000Count_Normal++;
            }
            if (Bet10000Count_Normal >= 5)
            {
                Bet10000Count_Normal -= 5;
                Bet50000Count_Normal++;
            }
        }
        public void AddBet10000Count_Normal(int count)
        {
            Bet10000Count_Normal += count;
            if (Bet10000Count_Normal >= 5)
            {
                Bet10000Count_Normal -= 5;
                Bet50000Count_Normal++;
            }
        }
        /// <summary>
        /// No carry happens from the top tier.
        /// </summary>
        public void AddBet50000Count_Normal(int count)
        {
            Bet50000Count_Normal += count;
        }
        /// <summary>
        /// Pair counts carry from 1000 to 5000 to 10000 and stop there. None of the pair Add
        /// methods raises the 50000 pair tier.
        /// </summary>
        public void AddBet1000Count_Pair(int count)
        {
            Bet1000Count_Pair += count;
            if (Bet1000Count_Pair >= 5)
            {
                Bet1000Count_Pair -= 5;
                Bet5000Count_Pair++;
            }
            if (Bet5000Count_Pair >= 2)
            {
                Bet5000Count_Pair -= 2;
                Bet10000Count_Pair++;
            }
        }
        public void AddBet5000Count_Pair(int count)
        {
            Bet5000Count_Pair += count;
            if (Bet5000Count_Pair >= 2)
            {
                Bet5000Count_Pair -= 2;
                Bet10000Count_Pair++;
            }
        }
        public void AddBet10000Count_Pair(int count)
        {
            Bet10000Count_Pair += count;
        }
        /// <summary>
        /// Each Set method overwrites one tier with no carry, unlike the Add methods.
        /// </summary>
        public void SetBet1000Count_Normal(int count)
        {
            Bet1000Count_Normal = count;
        }
        public void SetBet5000Count_Normal(int count)
        {
            Bet5000Count_Normal = count;
        }
        public void SetBet10000Count_Normal(int count)
        {
            Bet10000Count_Normal = count;
        }
        public void SetBet50000Count_Normal(int count)
        {
            Bet50000Count_Normal = count;
        }
        public void SetBet1000Count_Pair(int count)
        {
            Bet1000Count_Pair = count;
        }
        public void SetBet5000Count_Pair(int count)
        {
            Bet5000Count_Pair = count;
        }
        public void SetBet10000Count_Pair(int count)
        {
            Bet10000Count_Pair = count;
        }
        /// <summary>
        /// Writes the same value into every main-bet tier, including the 500 tier. ClearBetChips
        /// passes 0 to clear them.
        /// </summary>
        public void setBetAllCount_Normal(int count)
        {
            Bet500Count_Normal = count;
            Bet1000Count_Normal = count;
            Bet5000Count_Normal = count;
            Bet10000Count_Normal = count;
            Bet50000Count_Normal = count;
        }
        public void setBetAllCount_Pair(int count)
        {
            Bet1000Count_Pair = count;
            Bet5000Count_Pair = count;
            Bet10000Count_Pair = count;
            Bet50000Count_Pair = count;
        }
        public void setBetAllCount_Insurrance(int count)
        {
            Bet500Count_Insurrance = count;
            Bet1000Count_Insurrance = count;
            Bet5000Count_Insurrance = count;
            Bet10000Count_Insurrance = count;
        }

        /// <summary>
        /// Sums the 1000, 5000 and 10000 pair tiers; the 50000 tier is not included. Example: 1, 1
        /// and 2 chips give 1000 + 5000 + 20000 = 26000.
        /// </summary>
        public long TotalBetMoney_Pair()
        {
            return (Bet1000Count_Pair * 1000 + Bet5000Count_Pair * 5000 + Bet10000Count_Pair * 10000);
        }

        /// <summary>
        /// Each tier takes the remainder below the next tier up, so the 500 tier ranges 0 to 1,
        /// 1000 from 0 to 4, 5000 from 0 to 1 and 10000 from 0 to 4, with the rest in 50000 chips.
        /// Example: 67500 gives one 50000, one 10000, one 5000, two 1000 and one 500. Anything
        /// below 500 is dropped, so 750 shows as one 500 chip.
        /// </summary>
        public void CalculateChips_Normal(long TotalBet_Normal)
        {
            Bet500Count_Normal = (TotalBet_Normal % 1000) / 500;
            Bet1000Count_Normal = (TotalBet_Normal % 5000) / 1000;
            Bet5000Count_Normal = (TotalBet_Normal % 10000) / 5000;
            Bet10000Count_Normal = (TotalBet_Normal % 50000) / 10000;
            Bet50000Count_Normal = (TotalBet_Normal / 50000);
        }
        /// <summary>
        /// There is no 500 tier, so any leftover below 1000 is dropped. For 50000 or more, the
        /// 10000 tier is taken modulo 50000 and the rest counted as 50000 chips; 66000 gives one
        /// chip of each. Below 50000, all tens of thousands go to the 10000 tier, so 23000 gives
        /// three 1000 chips and two 10000 chips, and the 50000 tier keeps its earlier value.
        /// </summary>
        public void CalculateChips_Pair(long TotalBet_Pair)
        {
            if (TotalBet_Pair >= 50000)
            {
                Bet1000Count_Pair = (TotalBet_Pair % 5000) / 1000;
                Bet5000Count_Pair = (TotalBet_Pair % 10000) / 5000;
                Bet10000Count_Pair = (TotalBet_Pair % 50000) / 10000;
                Bet50000Count_Pair = (TotalBet_Pair / 50000);
            }
            else
            {
                Bet1000Count_Pair = (TotalBet_Pair % 5000) / 1000;
                Bet5000Count_Pair = (TotalBet_Pair % 10000) / 5000;
                Bet10000Count_Pair = (TotalBet_Pair / 10000);
            }
        }
        /// <summary>
        /// Four tiers from 500 to 10000. The 10000 tier is taken modulo 50000, so it ranges from 0
        /// to 4, and insurance has no 50000 tier. Example: 7500 gives one 5000, two 1000 and one
        /// 500.
        /// </summary>
        public void CalculateChips_Insurrance(long TotalBet_Normal)
        {
            Bet500Count_Insurrance = (TotalBet_Normal % 1000) / 500;
            Bet1000Count_Insurrance = (TotalBet_Normal % 5000) / 1000;
            Bet5000Count_Insurrance = (TotalBet_Normal % 10000) / 5000;
            Bet10000Count_Insurrance = (TotalBet_Normal % 50000) / 10000;
        }

        /// <summary>
        /// Doubles the main bet, plays a sound and redraws the stack and label at the new amount.
        /// ShowBetChips_Normal stores the amount and recomputes the tiers a second time.
        /// </summary>
        public void DoubleBet_Normal()
        {
            BetMoney_Normal *= 2;
            CalculateChips_Normal(BetMoney_Normal);
            Game31SoundMgr.m_Instance.PlaySound(2);
            ShowBetChips_Normal(BetMoney_Normal);
        }
        /// <summary>
        /// Multiplies the pair amount by 11, recomputes the tiers and starts WaitDelayTime sub-step
        /// 1, which later draws the win stack and starts the flight. Example: 2000 becomes 22000,
        /// which gives two 10000 chips and two 1000 chips. The bet stack is not redrawn, so it
        /// still shows the original chips.
        /// </summary>
        public void WinShowBet_Pair()
        {
            BetMoney_Pair *= 11;
            CalculateChips_Pair(BetMoney_Pair);

            iGameDelayState = 1;
            m_State = STATE.WaitDelayTime;
        }
        /// <summary>
        /// Halves the main bet through an int cast that drops any fraction. It redraws the bet
        /// stack without its label and copies the same chips into the win stack, ready for code 4
        /// in SetAllChipsAnimStart. Example: 3000 becomes 1500, shown as one 1000 chip and one 500
        /// chip on each stack.
        /// </summary>
        public void Capitulate_Normal()
        {
            PlayerState.ActiveNormalBetNum(false);
            BetMoney_Normal = (int)(BetMoney_Normal * 0.5);
            CalculateChips_Normal(BetMoney_Normal);
            ShowBetChips_Normal(BetMoney_Normal, false);
            ShowWinBetChips_Normal();
        }
        /// <summary>
        /// Doubles the stored insurance amount and draws it on the insurance win stack. The
        /// insurance bet stack stays as Insurrance drew it.
        /// </summary>
        public void Win_Insurrance()
        {
            BetMoney_Insurrance *= 2;
            CalculateChips_Insurrance(BetMoney_Insurrance);
            ShowWinBetChips_Insurrance();
        }

        /// <summary>
        /// Stores the insurance amount, computes its tiers, plays a sound and draws the insurance
        /// stack. On seats other than Player01, the slot arrays it writes hold nulls.
        /// </summary>
        public void Insurrance(long TotalBet_Insurrance)
        {
            BetMoney_Insurrance = TotalBet_Insurrance;
            CalculateChips_Insurrance(BetMoney_Insurrance);
            Game31SoundMgr.m_Instance.PlaySound(2);
            ShowBetChips_Insurrance();
        }
        /// <summary>
        /// A blackjack raises the main amount by half before the win stack is drawn; otherwise the
        /// win stack mirrors the bet. Example: 2000 becomes 3000, so the win stack shows three 1000
        /// chips, while the bet stack keeps its earlier sprites and still shows 2000.
        /// </summary>
        public void WinShowBet(bool BlackJack)
        {
            PlayerState.ActiveNormalBetNum(false);
            if (BlackJack)
            {
                BetMoney_Normal = (int)(BetMoney_Normal + BetMoney_Normal * 0.5);
                CalculateChips_Normal(BetMoney_Normal);
            }
            ShowWinBetChips_Normal();
        }

        /// <summary>
        /// The Close methods hide slots through alpha only. Each loop bound matches the slot count
        /// fetched in Initial.
        /// </summary>
        public void CloseChips_Pair()
        {
            for (SetIndex_i = 0; SetIndex_i < 5; SetIndex_i++)
            {
                PairChips[SetIndex_i].alpha = 0;
            }
        }
        public void CloseChips_Pair_Win()
        {
            for (SetIndex_i = 0; SetIndex_i < 10; SetIndex_i++)
            {
                P_WinChips[SetIndex_i].alpha = 0;
            }
        }
        public void CloseChips_Normal()
        {
            for (SetIndex_i = 0; SetIndex_i < 10; SetIndex_i++)
            {
                NormalChips[SetIndex_i].alpha = 0;
            }
        }
        public void CloseChips_Normal_Win()
        {
            for (SetIndex_i = 0; SetIndex_i < 10; SetIndex_i++)
            {
                N_WinChips[SetIndex_i].alpha = 0;
            }
        }
        /// <summary>
        /// Both insurance Close methods need the Player01 arrays filled by Initial.
        /// </summary>
        public void CloseChips_Insurrance()
        {
            for (SetIndex_i = 0; SetIndex_i < 7; SetIndex_i++)
            {
                InsurChips[SetIndex_i].alpha = 0;
            }
        }
        public void CloseChips_Insurrance_Wins()
        {
            for (SetIndex_i = 0; SetIndex_i < 9; SetIndex_i++)
            {
                I_WinChips[SetIndex_i].alpha = 0;
            }
        }
        public void ActiveBetMoney_Normal(bool Active)
        {
            PlayerState.ActiveNormalBetNum(Active);
        }
        /// <summary>
        /// Draws the current main tiers into the win stack, with the highest denomination at slot 0
        /// and the 500 chips last. Each tier's block starts after the sum of the higher tiers, so
        /// the blocks do not overlap, whatever order they are written in.
        /// </summary>
        public void ShowWinBetChips_Normal()
        {
            if (Bet500Count_Normal != 0)
            {
                SetIndex_i = Bet50000Count_Normal + Bet10000Count_Normal + Bet5000Count_Normal + Bet1000Count_Normal;
                for (; SetIndex_i < (Bet50000Count_Normal + Bet10000Count_Normal + Bet5000Count_Normal + Bet1000Count_Normal + Bet500Count_Normal); SetIndex_i++)
                {
                    N_WinChips[SetIndex_i].spriteName = "c_500";
                    N_WinChips[SetIndex_i].alpha = 1;
                }
            }
            if (Bet1000Count_Normal != 0)
            {
                SetIndex_i = Bet50000Count_Normal + Bet10000Count_Normal + Bet5000Count_Normal;
                for (; SetIndex_i < (Bet50000Count_Normal + Bet10000Count_Normal + Bet5000Count_Normal + Bet1000Count_Normal); SetIndex_i++)
                {
                    N_WinChips[SetIndex_i].spriteName = "c_1k";
                    N_WinChips[SetIndex_i].alpha = 1;
                }
            }
            if (Bet5000Count_Normal != 0)
            {
                SetIndex_i = Bet50000Count_Normal + Bet10000Count_Normal;
                for (; SetIndex_i < (Bet50000Count_Normal + Bet10000Count_Normal + Bet5000Count_Normal); SetIndex_i++)
                {
                    N_WinChips[SetIndex_i].spriteName = "c_5k";
                    N_WinChips[SetIndex_i].alpha = 1;
                }
            }
            if (Bet10000Count_Normal != 0)
            {
                SetIndex_i = Bet50000Count_Normal;
                for (; SetIndex_i < (Bet50000Count_Normal + Bet10000Count_Normal); SetIndex_i++)
                {
                    N_WinChips[SetIndex_i].spriteName = "c_10k";
                    N_WinChips[SetIndex_i].alpha = 1;
                }
            }
            if (Bet50000Count_Normal != 0)
            {
                for (SetIndex_i = 0; SetIndex_i < Bet50000Count_Normal; SetIndex_i++)
                {
                    N_WinChips[SetIndex_i].spriteName = "c_50k";
                    N_WinChips[SetIndex_i].alpha = 1;
                }
            }

            // Hides every slot past the last drawn chip, so chips from a larger earlier stack do
            // not linger.
            for (SetIndex_i = Bet500Count_Normal + Bet1000Count_Normal + Bet5000Count_Normal + Bet10000Count_Normal + Bet50000Count_Normal; SetIndex_i < 10; SetIndex_i++)
            {
                N_WinChips[SetIndex_i].alpha = 0;
            }
        }
        /// <summary>
        /// Uses the same layout for the pair win stack, with a 50000 tier and no 500 tier. The
        /// 50000 count is rewritten by CalculateChips_Pair only for amounts of 50000 or more, and
        /// cleared by setBetAllCount_Pair.
        /// </summary>
        public void ShowWinBetChips_Pair()
        {
            if (Bet1000Count_Pair != 0)
            {
                SetIndex_i = Bet50000Count_Pair + Bet10000Count_Pair + Bet5000Count_Pair;
                for (; SetIndex_i < (Bet50000Count_Pair + Bet10000Count_Pair + Bet5000Count_Pair + Bet1000Count_Pair); SetIndex_i++)
                {
                    P_WinChips[SetIndex_i].spriteName = "c_1k";
                    P_WinChips[SetIndex_i].alpha = 1;
                }
            }
            if (Bet5000Count_Pair != 0)
            {
                SetIndex_i = Bet50000Count_Pair + Bet10000Count_Pair;
                for (; SetIndex_i < (Bet50000Count_Pair + Bet10000Count_Pair + Bet5000Count_Pair); SetIndex_i++)
                {
                    P_WinChips[SetIndex_i].spriteName = "c_5k";
                    P_WinChips[SetIndex_i].alpha = 1;
                }
            }
            if (Bet10000Count_Pair != 0)
            {
                SetIndex_i = Bet50000Count_Pair;
                for (; SetIndex_i < (Bet50000Count_Pair + Bet10000Count_Pair); SetIndex_i++)
                {
                    P_WinChips[SetIndex_i].spriteName = "c_10k";
                    P_WinChips[SetIndex_i].alpha = 1;
                }
            }
            if (Bet50000Count_Pair != 0)
            {
                for (SetIndex_i = 0; SetIndex_i < Bet50000Count_Pair; SetIndex_i++)
                {
                    P_WinChips[SetIndex_i].spriteName = "c_50k";
                    P_WinChips[SetIndex_i].alpha = 1;
                }
            }

            for (SetIndex_i = Bet1000Count_Pair + Bet5000Count_Pair + Bet10000Count_Pair + Bet50000Count_Pair; SetIndex_i < 10; SetIndex_i++)
            {
                P_WinChips[SetIndex_i].alpha = 0;
            }
        }
        /// <summary>
        /// Uses the same layout over the nine insurance win slots, with tiers from 10000 down to
        /// 500.
        /// </summary>
        public void ShowWinBetChips_Insurrance()
        {
            if (Bet500Count_Insurrance != 0)
            {
                SetIndex_i = Bet1000Count_Insurrance + Bet5000Count_Insurrance + Bet10000Count_Insurrance;
                for (; SetIndex_i < (Bet10000Count_Insurrance + Bet5000Count_Insurrance + Bet1000Count_Insurrance + Bet500Count_Insurrance); SetIndex_i++)
                {
                    I_WinChips[SetIndex_i].spriteName = "c_500";
                    I_WinChips[SetIndex_i].alpha = 1;
                }
            }
            if (Bet1000Count_Insurrance != 0)
            {
                SetIndex_i = Bet5000Count_Insurrance + Bet10000Count_Insurrance;
                for (; SetIndex_i < (Bet10000Count_Insurrance + Bet5000Count_Insurrance + Bet1000Count_Insurrance); SetIndex_i++)
                {
                    I_WinChips[SetIndex_i].spriteName = "c_1k";
                    I_WinChips[SetIndex_i].alpha = 1;
                }
            }
            if (Bet5000Count_Insurrance != 0)
            {
                SetIndex_i = Bet10000Count_Insurrance;
                for (; SetIndex_i < (Bet10000Count_Insurrance + Bet5000Count_Insurrance); SetIndex_i++)
                {
                    I_WinChips[SetIndex_i].spriteName = "c_5k";
                    I_WinChips[SetIndex_i].alpha = 1;
                }
            }
            if (Bet10000Count_Insurrance != 0)
            {
                for (SetIndex_i = 0; SetIndex_i < Bet10000Count_Insurrance; SetIndex_i++)
                {
                    I_WinChips[SetIndex_i].spriteName = "c_10k";
                    I_WinChips[SetIndex_i].alpha = 1;
                }
            }

            for (SetIndex_i = Bet500Count_Insurrance + Bet1000Count_Insurrance + Bet5000Count_Insurrance + Bet10000Count_Insurrance; SetIndex_i < 9; SetIndex_i++)
            {
                I_WinChips[SetIndex_i].alpha = 0;
            }
        }

        /// <summary>
        /// Flies the bet chips back out. The move group is reset first, and the current tier counts
        /// are handed to ChipsAnimCtrl before they are zeroed, so the order of these calls matters.
        /// The main bet returns only when _SeperateNum is 1; the pair bet returns whenever it is
        /// nonzero and passes _SeperateNum on.
        /// </summary>
        public void ClearBetChips(int _SeperateNum, int _GroupNum)
        {
            ChipsAnimCtrl.ResetMoveGroup(_GroupNum);
            if (BetMoney_Normal != 0)
            {
                if (_SeperateNum == 1)
                {
                    ChipsAnimCtrl.StartMoveBackChip_Normal(Bet1000Count_Normal, Bet5000Count_Normal, Bet10000Count_Normal, Bet50000Count_Normal);
                    setBetAllCount_Normal(0);
                    // With 0 and no label, this stores a zero amount, hides every slot and turns
                    // the label off.
                    ShowBetChips_Normal(0, false);
                }
            }
            if (BetMoney_Pair != 0)
            {
                ChipsAnimCtrl.StartMoveBackChip_Pair(Bet1000Count_Pair, Bet5000Count_Pair, Bet10000Count_Pair, _SeperateNum);
                setBetAllCount_Pair(0);
                ShowBetChips_Pair(0, false);
            }
        }
        /// <summary>
        /// Forwards the end of the clear flight to GameCenter.
        /// </summary>
        public void ClearBetChipsAnimOver()
        {
            GameCenter.ClearBetAnimOver();
        }

        /// <summary>
        /// Restores the given amounts, computes their tiers and starts a flight in move group 1 for
        /// each nonzero bet. The stacks themselves are drawn later by KeepBetChipsAnimOver.
        /// </summary>
        public void KeepBetChipsAnim(long _m_nTotalNormalBet, long _m_nTotalPairBet)
        {
            BetMoney_Normal = _m_nTotalNormalBet;
            BetMoney_Pair = _m_nTotalPairBet;
            CalculateChips_Normal(BetMoney_Normal);
            CalculateChips_Pair(BetMoney_Pair);
            ChipsAnimCtrl.ResetMoveGroup(1);

            if (BetMoney_Normal != 0)
            {
                ChipsAnimCtrl.StartMoveKeepChip_Normal(Bet1000Count_Normal, Bet5000Count_Normal, Bet10000Count_Normal, Bet50000Count_Normal);
            }
            if (BetMoney_Pair != 0)
            {
                ChipsAnimCtrl.StartMoveKeepChip_Pair(Bet1000Count_Pair, Bet5000Count_Pair, Bet10000Count_Pair);
            }
        }
        /// <summary>
        /// Draws each nonzero stack, with its label, at the restored amount, then tells GameCenter.
        /// </summary>
        public void KeepBetChipsAnimOver()
        {
            if (BetMoney_Normal != 0)
            {
                ShowBetChips_Normal(BetMoney_Normal);
            }
            if (BetMoney_Pair != 0)
            {
                ShowBetChips_Pair(BetMoney_Pair);
            }

            GameCenter.KeepBetAnimOver();
        }
        /// <summary>
        /// Asks ChipsAnimCtrl whether chips are still in flight.
        /// </summary>
        public bool ChipsIsMoving()
        {
            return ChipsAnimCtrl.GetMoveSate();
        }
        /// <summary>
        /// Forwards the end of a placing flight to GameCenter, saying whether it was the main bet.
        /// </summary>
        public void MoveChipsOver(bool _IsNormal)
        {
            GameCenter.MoveChipAnimOver(_IsNormal);
        }

        /// <summary>
        /// Stores the amount and its tiers, then either draws the stack in place or, when
        /// b_MoveAnim is set, hands the amount to ChipsAnimCtrl for a flight and draws nothing.
        /// Example: 67500 puts a 50000 chip in slot 0, 10000 in slot 1, 5000 in slot 2, 1000 in
        /// slots 3 and 4 and 500 in slot 5, and hides slots 6 to 9.
        /// </summary>
        public void ShowBetChips_Normal(long TotalBet_Normal = 0, bool OpenLableView = true, int ChipState = 0, bool b_MoveAnim = false, bool is_NormalBet = true)
        {
            BetMoney_Normal = TotalBet_Normal;
            CalculateChips_Normal(TotalBet_Normal);

            if (!b_MoveAnim)
            {
                if (Bet500Count_Normal != 0)
                {
                    SetIndex_i = Bet50000Count_Normal + Bet10000Count_Normal + Bet5000Count_Normal + Bet1000Count_Normal;
                    for (; SetIndex_i < (Bet50000Count_Normal + Bet10000Count_Normal + Bet5000Count_Normal + Bet1000Count_Normal + Bet500Count_Normal); SetIndex_i++)
                    {
                        NormalChips[SetIndex_i].spriteName = "c_500";
                        NormalChips[SetIndex_i].alpha = 1;
                    }
                }

                if (Bet1000Count_Normal != 0)
                {
                    SetIndex_i = Bet50000Count_Normal + Bet5000Count_Normal + Bet10000Count_Normal;
                    for (; SetIndex_i < (Bet50000Count_Normal + Bet10000Count_Normal + Bet5000Count_Normal + Bet1000Count_Normal); SetIndex_i++)
                    {
                        NormalChips[SetIndex_i].spriteName = "c_1k";
                        NormalChips[SetIndex_i].alpha = 1;
                    }
                }
                if (Bet5000Count_Normal != 0)
                {
                    SetIndex_i = Bet50000Count_Normal + Bet10000Count_Normal;
                    for (; SetIndex_i < (Bet50000Count_Normal + Bet10000Count_Normal + Bet5000Count_Normal); SetIndex_i++)
                    {
                        NormalChips[SetIndex_i].spriteName = "c_5k";
                        NormalChips[SetIndex_i].alpha = 1;
                    }
                }
                if (Bet10000Count_Normal != 0)
                {
                    SetIndex_i = Bet50000Count_Normal;
                    for (; SetIndex_i < (Bet50000Count_Normal + Bet10000Count_Normal); SetIndex_i++)
                    {
                        NormalChips[SetIndex_i].spriteName = "c_10k";
                        NormalChips[SetIndex_i].alpha = 1;
                    }
                }
                if (Bet50000Count_Normal != 0)
                {
                    for (SetIndex_i = 0; SetIndex_i < Bet50000Count_Normal; SetIndex_i++)
                    {
                        NormalChips[SetIndex_i].spriteName = "c_50k";
                        NormalChips[SetIndex_i].alpha = 1;
                    }
                }

                for (SetIndex_i = Bet500Count_Normal + Bet1000Count_Normal + Bet5000Count_Normal + Bet10000Count_Normal + Bet50000Count_Normal; SetIndex_i < 10; SetIndex_i++)
                {
                    NormalChips[SetIndex_i].alpha = 0;
                }

                // When OpenLableView is false, the label is switched off only if it is currently
                // on.
                if (OpenLableView)
                {
                    BetTotalShow_Normal(TotalBet_Normal);
                }
                else if (PlayerState.ActiveNormalBetNum())
                {
                    PlayerState.ActiveNormalBetNum(false);
                }
            }
            else
            {
                ChipsAnimCtrl.StartMoveChip(is_NormalBet, TotalBet_Normal, ChipState);
            }
        }
        /// <summary>
        /// Draws only the 10000, 5000 and 1000 tiers, highest first, across five slots.
        /// _TotalGroupNum and _NowGroupNum are used only when a flight is requested.
        /// </summary>
        public void ShowBetChips_Pair(long TotalBet_Pair = 0, bool OpenLableView = true, int ChipState = 0, bool b_MoveAnim = false, bool is_NormalBet = false, int _TotalGroupNum = 1, int _NowGroupNum = 1)
        {
            BetMoney_Pair = TotalBet_Pair;
            CalculateChips_Pair(TotalBet_Pair);

            if (!b_MoveAnim)
            {
                if (Bet1000Count_Pair != 0)
                {
                    SetIndex_i = Bet5000Count_Pair + Bet10000Count_Pair;
                    for (; SetIndex_i < (Bet10000Count_Pair + Bet5000Count_Pair + Bet1000Count_Pair); SetIndex_i++)
                    {
                        PairChips[SetIndex_i].spriteName = "c_1k";
                        PairChips[SetIndex_i].alpha = 1;
                    }
                }
                if (Bet5000Count_Pair != 0)
                {
                    SetIndex_i = Bet10000Count_Pair;
                    for (; SetIndex_i < (Bet10000Count_Pair + Bet5000Count_Pair); SetIndex_i++)
                    {
                        PairChips[SetIndex_i].spriteName = "c_5k";
                        PairChips[SetIndex_i].alpha = 1;
                    }
                }
                if (Bet10000Count_Pair != 0)
                {
                    for (SetIndex_i = 0; SetIndex_i < Bet10000Count_Pair; SetIndex_i++)
                    {
                        PairChips[SetIndex_i].spriteName = "c_10k";
                        PairChips[SetIndex_i].alpha = 1;
                    }
                }

                for (SetIndex_i = Bet1000Count_Pair + Bet5000Count_Pair + Bet10000Count_Pair; SetIndex_i < 5; SetIndex_i++)
                {
                    PairChips[SetIndex_i].alpha = 0;
                }

                if (OpenLableView)
                {
                    BetTotalShow_Pair(TotalBet_Pair);
                }
                else if (PlayerState.ActivePairBetNum())
                {
                    PlayerState.ActivePairBetNum(false);
                }
            }
            else
            {
                ChipsAnimCtrl.StartMoveChip(is_NormalBet, TotalBet_Pair, ChipState , _TotalGroupNum , _NowGroupNum);
            }
        }
        /// <summary>
        /// Draws the insurance tiers into its seven slots, highest first, and hides the rest. The
        /// tiers must already have been set by CalculateChips_Insurrance.
        /// </summary>
        public void ShowBetChips_Insurrance()
        {
            if (Bet500Count_Insurrance != 0)
            {
                SetIndex_i = Bet1000Count_Insurrance + Bet5000Count_Insurrance + Bet10000Count_Insurrance;
                for (; SetIndex_i < (Bet10000Count_Insurrance + Bet5000Count_Insurrance + Bet1000Count_Insurrance + Bet500Count_Insurrance); SetIndex_i++)
                {
                    InsurChips[SetIndex_i].spriteName = "c_500";
                    InsurChips[SetIndex_i].alpha = 1;
                }
            }
            if (Bet1000Count_Insurrance != 0)
            {
                SetIndex_i = Bet5000Count_Insurrance + Bet10000Count_Insurrance;
                for (; SetIndex_i < (Bet10000Count_Insurrance + Bet5000Count_Insurrance + Bet1000Count_Insurrance); SetIndex_i++)
                {
                    InsurChips[SetIndex_i].spriteName = "c_1k";
                    InsurChips[SetIndex_i].alpha = 1;
                }
            }
            if (Bet5000Count_Insurrance != 0)
            {
                SetIndex_i = Bet10000Count_Insurrance;
                for (; SetIndex_i < (Bet10000Count_Insurrance + Bet5000Count_Insurrance); SetIndex_i++)
                {
                    InsurChips[SetIndex_i].spriteName = "c_5k";
                    InsurChips[SetIndex_i].alpha = 1;
                }
            }
            if (Bet10000Count_Insurrance != 0)
            {
                for (SetIndex_i = 0; SetIndex_i < Bet10000Count_Insurrance; SetIndex_i++)
                {
                    InsurChips[SetIndex_i].spriteName = "c_10k";
                    InsurChips[SetIndex_i].alpha = 1;
                }
            }

            for (SetIndex_i = Bet500Count_Insurrance + Bet1000Count_Insurrance + Bet5000Count_Insurrance + Bet10000Count_Insurrance; SetIndex_i < 7; SetIndex_i++)
            {
                InsurChips[SetIndex_i].alpha = 0;
            }
        }

        /// <summary>
        /// A zero amount hides the label. Any other amount turns the label on if needed and writes
        /// the amount.
        /// </summary>
        public void BetTotalShow_Normal(long Money_Normal)
        {
            if (Money_Normal != 0)
            {
                if (!PlayerState.ActiveNormalBetNum())
                {
                    PlayerState.ActiveNormalBetNum(true);
                }
                PlayerState.BetTotalShow_Normal(Money_Normal);
            }
            else
            {
                PlayerState.ActiveNormalBetNum(false);
            }
        }
        /// <summary>
        /// Works the same way for the pair label.
        /// </summary>
        public void BetTotalShow_Pair(long Money_Pair)
        {

            if (Money_Pair != 0)
            {
                if (!PlayerState.ActivePairBetNum())
                {
                    PlayerState.ActivePairBetNum(true);
                }
                PlayerState.BetTotalShow_Pair(Money_Pair);
            }
            else
            {
                PlayerState.ActivePairBetNum(false);
            }
        }
    }
}
