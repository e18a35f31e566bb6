/*
 * Plays out a CMission as a per-frame state machine keyed by animateType. It reveals each
 * sub-result on the card set, shows and adds its bounty, and then runs the bonus, hold and
 * free-game stages that the mission flags. setAnimateType switches state and clears delay and
 * missionTick, which every state uses as its frame clock. normalPullUp sends the board off and
 * normalPullDown drops it back in with a damped bounce; the free-game flow uses both. During free
 * games, currentMission is swapped for each entry of missionBackup.freeGames, and the backed-up
 * mission is shown again after three rounds.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Game35
{
    public class CNormalGameMachina : MonoBehaviour
    {
        public CStandardCardMachina standardCardSet;
        public CMission currentMission;

        public CBaseWidget bg;

        public CLightMachina m_threeLightMachine;               // 좌우 조명.
        public CBaseWidget freeBoard;

        /// <summary>
        /// The free board slides between y 585 (down) and y 516 (up) in 15 equal steps.
        /// </summary>
        private static int FREE_BOARD_UP_Y = 516;
        private static int FREE_BOARD_DOWN_Y = 585;

        /// <summary>
        /// Step count of the current free-board slide, reset to 0 when a slide completes;
        /// m_bFreeBoardUp records which end the board is at.
        /// </summary>
        private int m_freeBoardMoveIdx = 0;
        private bool m_bFreeBoardUp = false;

        /// <summary>
        /// Invoked once the board finishes moving away in state 4.
        /// </summary>
        public delegate void FUNDEF_NORMAL_DONE_ACK();        //완료
        public FUNDEF_NORMAL_DONE_ACK normalDoneAck;        //완료

        /// <summary>
        /// States: 0 idle; 1 wait for cards, then branch; 2 step between sub-results; 4 move off
        /// and call normalDoneAck; 5 bounce in, then hold; 6 bonus; 7 pause after hold; 8 free-hold
        /// animation; 9 free-round intro; 10 enter free mode; 11 free-mode bounce in; 12 leave free
        /// mode; 13 final bounce in; 14 pause before leaving free mode.
        /// </summary>
        int animateType = 0;
        public int missionIndex = 0;
        public int missionTick = 0;

        /// <summary>
        /// Per-frame y speed in the move states, and the swing size in the bounce states.
        /// </summary>
        float boardUpForce;

        float smh;
        int delay;

        int a;
        
        /// <summary>
        /// Holds the mission that granted free games while currentMission points at each free game
        /// in turn.
        /// </summary>
        public CMission missionBackup;
        public bool freeMode = false;
        public int freeGameIndex = 0;

        public ArrayList freeNumBitmapdata;

        public delegate void FUNDEF_Bounty( long bouns );
        public delegate void FUNDEF_TAKE_Bounty();                  //완료시 상금 처리
        public FUNDEF_Bounty addBounty;
        public FUNDEF_TAKE_Bounty takeBounty;

        public CNumberDisplayer numberFailer;
        public CNumberDisplayer freegameTimes;

        public CBaseWidget m_base;
        public CGame35Main m_game35Main;

        public AudioSource m_BONUS_F = null;

        /// <summary>
        /// Set by endGame; the score flash fires from tick once gameoverCount passes 30, whatever
        /// the current state.
        /// </summary>
        private bool gameoverGetBounty;
        private int gameoverCount;

        void Start()
        {
            m_base = transform.GetComponent<CBaseWidget>();
            // Collaborators are found by fixed object names under this transform and the scene
            // root, so renaming those objects breaks these lookups.
            m_game35Main = transform.root.Find("Game35Main").GetComponent<CGame35Main>();

            bg = transform.Find("bg").GetComponent<CBaseWidget>();
            standardCardSet = transform.Find("StandardCardMachina").GetComponent<CStandardCardMachina>();

            numberFailer = transform.root.Find("Game35Main/gameScriptContainer/numberDisplayer").GetComponent<CNumberDisplayer>();
            freeBoard = transform.root.Find("Game35Main/gameScriptContainer/freeBoard").GetComponent<CBaseWidget>();
            freegameTimes = transform.root.Find("Game35Main/gameScriptContainer/freeBoard/freegameTimes").GetComponent<CNumberDisplayer>();
            numberFailer.m_spriteName = "num_";
            freegameTimes.m_spriteName = "freeNum_";
            freegameTimes.m_base._Visible = false;

            m_threeLightMachine = transform.Find("threeLightMachina").GetComponent<CLightMachina>();
            // Three lights per side, starting at x 432 and x 1107, y 211, spaced 132 apart, with a
            // 48-frame tour.
            m_threeLightMachine.initCLightMachina(CRes._Res.Atlas_a2, new Vector2(432f, 211f), new Vector2(1107, 211), 3, 132, 48);

            m_base.y = 0f;
        }

        private void Update()
        {
            tick();
        }

        public void tick()
        {
            if (animateType == 1)
            {
                //갱신시까지 대기
                if (CGame35Main.m_bWaitSocket == false)
                    return;

                // The check on the counter comes after the socket wait, so cards are inspected
                // from the seventh frame after the wait clears, and then each frame until none is
                // running.
                this.missionTick++;
                if (this.missionTick > 6)
                {
                    if (this.standardCardSet.isAnyCardRun() == false)
                    {
                        // A mission with one sub-result and no free or bonus goes straight to
                        // revealEnd; anything else goes through the bonus, hold and free chain.
                        if (this.currentMission.subs.Count == 1 && !this.currentMission.haveFree && !this.currentMission.haveBonus)
                        {
                            setAnimateType(0);
                            revealEnd();
                        }
                        else
                        {
                            setAnimateType(0);
                            animateIfHaveBonus();
                        }
                    }
                }
            }
            else if (animateType == 2)
            {
                this.missionTick++;
                if (this.missionTick == 30)
                {
                    // revealEnd has already advanced missionIndex. On the last sub-result the
                    // state advances at frame 30; otherwise frame 30 inserts that sub's result and
                    // bounty, and frame 120 advances.
                    if (this.missionIndex + 1 == currentMission.subs.Count)
                    {
                        setAnimateType(0);
                        revealEnd();
                    }
                    else
                    {
                        m_game35Main.checkClownWin(this.currentMission.subs[this.missionIndex].bounty);
                        this.standardCardSet.insertNewResult(this.currentMission.subs[this.missionIndex].results, this.currentMission.subs[this.missionIndex].hold);
                        this.numberFailer.upFallen(this.currentMission.subs[this.missionIndex].bounty);
                        addBounty(this.currentMission.subs[this.missionIndex].bounty);
                        this.m_game35Main.normalGameMachina.m_threeLightMachine.tourLightEffect();                        
                    }
                }
                else if (this.missionIndex < currentMission.subs.Count)
                {
                    if (this.missionTick == 120)
                    {
                        setAnimateType(0);
                        revealEnd();
                    }
                }
            }
            else if (animateType == 4)
            {
                // After normalPullUp the speed starts at -30 and grows by 10 each frame, so y
                // first rises by 20, then by 10, then 0, and then falls ever faster until it
                // passes BOARD_MOVE_UP.
                this.boardUpForce += 10f;
                this.m_base.y -= this.boardUpForce;
                if (this.m_base.y < CGame35Main.BOARD_MOVE_UP)
                {
                    this.m_base.y = CGame35Main.BOARD_MOVE_UP;
                    setAnimateType(0);
                    if (this.normalDoneAck != null)
                    {
                        this.normalDoneAck();
                    }
                }
            }
            else if (this.animateType == 5)
            {
                // State 5 is not set anywhere in this class; it is reached through the public
                // normalPullDown.
                this.delay++;

                if (this.delay == 1)
                {
                    this.m_game35Main.effectSound(0);
                }

                // For 11 frames speed grows from 9 by 7 per frame, which moves y by 561 in total.
                // Frame 12 then snaps y to 11·sin(π), about 0, to start the bounce.
                if (this.delay < 12)
                {
                    this.boardUpForce += 7f;
                    this.m_base.y += this.boardUpForce;
                }
                else if (this.delay == 12)
                {
                    this.smh = Mathf.PI;
                    this.boardUpForce = 11f;
                    this.m_base.y = this.boardUpForce * Mathf.Sin(this.smh);
                }
                else if (this.delay > 12)
                {
                    // A damped sine around y 0: the swing shrinks by 20% per frame. From 11 it
                    // drops below 0.1 after 22 frames, at which point y is set to BOARD_MOVE_DOWN
                    // and the hold step runs.
                    this.smh += 0.7f;
                    this.boardUpForce *= 0.8f;
                    this.m_base.y = this.boardUpForce * Mathf.Sin(this.smh);

                    if (this.boardUpForce < 0.1f)
                    {
                        this.m_base.y = CGame35Main.BOARD_MOVE_DOWN;
                        setAnimateType(0);
                        animateIfHaveHolde();
                        m_game35Main.changeMusic(1);
                    }
                }
            }
            else if (animateType == 6)
            {
                this.missionTick++;
                if (this.missionTick == 1)
                {
                    // The bonus sound is looped and kept in m_BONUS_F so it can be stopped at
                    // frame 40.
                    this.m_BONUS_F = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.BONUS_F), true);
                }
                else if (this.missionTick == 40)
                {
                    if (m_BONUS_F)
                    {
                        this.m_BONUS_F.Stop();
                        this.m_BONUS_F = null;
                    }
                    m_game35Main.changeMusic(0);
                    AudioSource bonus_F = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.BOUNUS_B), false);
                }
                else if (this.missionTick == 90)
                {
                    setAnimateType(0);                    
                    // At frame 90 the bonus frame is removed and the board moves off into state 4,
                    // which calls normalDoneAck.
                    this.standardCardSet.bonusRemoveFrame(this.currentMission.bonusLocation);

                    normalPullUp(4);
                }
            }
            else if (animateType == 7)
            {
                this.missionTick++;
                if (this.missionTick == 80)
                {
                    setAnimateType(0);
                    animateIfHaveFree();
                }
            }
            else if (animateType == 8)
            {
                this.missionTick++;
                if (this.missionTick == 1)
                {
                    SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.FREE));
                }
                if (this.missionTick == 80)
                {
                    setAnimateType(0);
                    revealEnd();
                }                
            }
            else if (this.animateType == 9)
            {
                this.delay++;
                if (this.delay == 1)
                {
                    this.freegameTimes.m_base._Visible = true;
                    // Remaining rounds are shown as 3 minus freeGameIndex, so 3, 2, then 1. The
                    // display then blinks: hidden at frame 10, shown at 15, hidden at 25 and shown
                    // again from 30.
                    this.freegameTimes.setNumber(3 - freeGameIndex);
                    AudioSource as_ = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.ROUND));
                }
                else if (this.delay == 10)
                {
                    this.freegameTimes.m_base._Visible = false;
                }
                else if (this.delay == 15)
                {
                    this.freegameTimes.m_base._Visible = true;
                }
                else if (this.delay == 25)
                {
                    this.freegameTimes.m_base._Visible = false;
                }
                else if (this.delay == 30)
                {
                    this.freegameTimes.m_base._Visible = true;
                }
                else if (this.delay == 35)
                {
                    this.freegameTimes.m_base._Visible = true;
                    // Loads the next free game from missionBackup.freeGames, which must hold
                    // entries 0 to 2, and restarts the reveal in state 1.
                    this.currentMission = this.missionBackup.freeGames[this.freeGameIndex];
                    this.standardCardSet.resultsReset();
                    this.missionIndex = 0;
                    this.standardCardSet.firstStart(this.currentMission.subs[this.missionIndex]);
                    this.m_game35Main.cardSound(6);
                    setAnimateType(1);
                }
            }
            else if (this.animateType == 10)
            {
                this.delay++;
                // Called every frame, but it only moves the free board until it is fully up.
                setFreeBoardUp();
                if (this.delay == 1)
                {
                    AudioSource bonus = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.FREE_B), false);                    
                }
                else if (this.delay > 30)
                {                    
                    // The board starts moving off only after 30 frames, by which time the 15-step
                    // free-board slide has finished.
                    this.boardUpForce += 10f;
                    this.m_base.y -= this.boardUpForce;
                    if (this.m_base.y < CGame35Main.BOARD_MOVE_UP)
                    {
                        this.m_base.y = CGame35Main.BOARD_MOVE_UP;
                        bg.setSprite("bg05");
                        // The cards are reset and turned while the board is off screen, and then
                        // the board drops back in.
                        this.standardCardSet.reset();
                        this.standardCardSet.turnAround();
                        normalPullDown(11);
                    }
                }
            }
            else if (this.animateType == 11)
            {
                this.delay++;
                if (this.delay == 1)
                {
                    this.m_game35Main.effectSound(0);
                }
                setFreeBoardUp();
                if (this.delay < 12)
                {
                    this.boardUpForce += 7f;
                    this.m_base.y += this.boardUpForce;
                }
                else if (this.delay == 12)
                {
                    this.smh = Mathf.PI;
                    // Same bounce as state 5, but with a swing of 30 that is cut off by time:
                    // after frame 20, y snaps to BOARD_MOVE_DOWN even though the swing has not
                    // decayed.
                    this.boardUpForce = 30.0f;
                    this.m_base.y = this.boardUpForce * Mathf.Sin(this.smh);
                }
                else if (this.delay > 12)
                {
                    this.smh += 0.7f;
                    this.boardUpForce *= 0.8f;
                    this.m_base.y = this.boardUpForce * Mathf.Sin(this.smh);


                    if (this.delay > 20)
                    {
                        this.m_base.y = CGame35Main.BOARD_MOVE_DOWN;
                        setAnimateType(9);
                        m_game35Main.changeMusic(3);
                    }
                }
            }
            else if (this.animateType == 12)
            {
                this.delay++;
                setFreeBoardDown();
                if (this.delay > 30)
                {
                    this.boardUpForce += 10f;
                    this.m_base.y -= this.boardUpForce;

                    if (this.m_base.y < CGame35Main.BOARD_MOVE_UP)
                    {
                        this.m_base.y = CGame35Main.BOARD_MOVE_UP;
                        bg.setSprite("bg04");
                        bg.getUISprite().MakePixelPerfect();

                        // On leaving free mode, the last sub-result of the original mission is
                        // shown again with its free positions marked.
                        CSingleField csf = this.missionBackup.subs[this.missionBackup.subs.Count - 1];
                        this.standardCardSet.setToLastResult(csf, this.missionBackup.freeLocation);
                        freegameTimes.m_base._Visible = false;

                        normalPullDown(13);
                    }
                }
            }
            else if (this.animateType == 13)
            {
                this.delay++;
                if (this.delay == 1)
                {
                    this.m_game35Main.effectSound(0);
                }

                if (this.delay < 12)
                {
                    this.boardUpForce += 7f;
                    this.m_base.y += this.boardUpForce;
                }
                else if (this.delay == 12)
                {
                    this.smh = Mathf.PI;
                    this.boardUpForce = 30.0f;
                    this.m_base.y = this.boardUpForce * Mathf.Sin(this.smh);
                }
                else if (this.delay > 12)
                {
                    this.smh += 0.7f;
                    this.boardUpForce *= 0.8f;
                    this.m_base.y = this.boardUpForce * Mathf.Sin(this.smh);

                    if (this.delay > 20)
                    {
                        this.m_base.y = CGame35Main.BOARD_MOVE_DOWN;
                        setAnimateType(0);
                        m_game35Main.changeMusic(1);
                        endGame();
                    }
                }
            }
            else if (this.animateType == 14)
            {
                this.delay++;
                // Waits 15 frames after the third free round before moving the board off.
                if (this.delay >= 15)
                {
                    normalPullUp(12);
                }
            }

            if (this.gameoverGetBounty)
            {
                // Counted before the test, so the score flashes on the 31st frame after endGame.
                this.gameoverCount++;
                if (this.gameoverCount > 30)
                {
                    this.gameoverGetBounty = false;
                    this.m_game35Main.m_gamecontrolMgr.FlashScore((int)GAME35_POINTER.THREE_WIN, 15, false);
                }
            }
        }

        public void PrefabStart()
        {
            // Clears free-mode state from any earlier game before the first reveal.
            this.standardCardSet.resultsReset();
            this.freeMode = false;
            this.missionBackup = null;
            this.freeGameIndex = 0;
            this.missionIndex = 0;
            this.standardCardSet.prefabRevealAll();
            this.m_game35Main.cardSound(6);
            setAnimateType(1);
        }

        public void preParseMission(CMission mission)
        {
            currentMission = mission;
            // The mission must have at least one sub-result, because only subs[0] is used to set
            // card destinations ahead of time.
            this.standardCardSet.setPreCardDestination(this.currentMission.subs[0]);
        }

        /// <summary>
        /// Advances to the next sub-result; when none remain, it closes the mission. The first
        /// mission with haveFree starts free mode. In free mode each call ends one round, and the
        /// third call leaves free mode through state 14.
        /// </summary>
        void revealEnd()
        {
            this.missionIndex++;
            if (this.missionIndex < currentMission.subs.Count)
            {
                CSingleField exist = this.currentMission.subs[this.missionIndex - 1];
                CSingleField incoming = this.currentMission.subs[this.missionIndex];
                this.standardCardSet.holdRrveal(exist, incoming);
                setAnimateType(2);
                return;
            }

            // The last sub-result's hold mask picks which positions finalNoMoneyLocationOnBlack
            // darkens.
            bool[] freeLocation = this.currentMission.subs[this.currentMission.subs.Count - 1].hold;
            this.standardCardSet.finalNoMoneyLocationOnBlack(freeLocation);
            if (!this.freeMode)
            {
                if (this.currentMission.haveFree)
                {
                    this.missionBackup = this.currentMission;
                    this.freeMode = true;
                    this.freeGameIndex = 0;
                    normalPullUp(10);
                }
                else
                {
                    endGame();
                }
            }
            else
            {
                this.freeGameIndex++;
                if (this.freeGameIndex == 3)
                {
                    freegameTimes.setNumber(0);
                    setAnimateType(14);
                }
                else
                {
                    setAnimateType(9);
                }
            }
        }

        /// <summary>
        /// Every state counts from 1 on its first frame, because delay and missionTick are both
        /// cleared here.
        /// </summary>
        void setAnimateType(int iType)
        {
            this.animateType = iType;
            this.delay = 0;
            this.missionTick = 0;
        }

        public void normalPullDown(int iType)
        {
            // Places the board at BOARD_MOVE_UP with a speed of 9, ready for the bounce-in states
            // 5, 11 and 13.
            this.m_base.y = CGame35Main.BOARD_MOVE_UP;
            this.boardUpForce = 9f;
            setAnimateType(iType);
        }

        public void normalPullUp(int iType)
        {
            // Places the board at BOARD_MOVE_DOWN with a speed of -30, ready for the move-off
            // states 4, 10 and 12.
            this.boardUpForce = -30f;
            this.m_base.y = CGame35Main.BOARD_MOVE_DOWN;
            setAnimateType(iType);
        }

        /// <summary>
        /// With no bonus, control falls through to the hold step and then the free step in the same
        /// frame.
        /// </summary>
        void animateIfHaveBonus()
        {
            if (!this.currentMission.haveBonus)
            {
                animateIfHaveHolde();
                return;
            }
            standardCardSet.bonusHoldeCardAnimate(this.currentMission.bonusLocation);
            this.setAnimateType(6);
        }

        void animateIfHaveHolde()
        {
            // With more than one sub-result, a hold mask is built from subs[0].hold, clearing any
            // position that freeLocation marks. For example, hold[3] and freeLocation[3] both true
            // leaves mask[3] false. Both arrays need at least 15 entries.
            if (this.currentMission.subs.Count == 1)
            {
                animateIfHaveFree();
            }
            else
            {
                m_game35Main.checkClownWin(this.currentMission.subs[this.missionIndex].bounty);
                bool[] freeLocation = new bool[15];
                for (a = 0; a < 15; a++)
                {
                    freeLocation[a] = this.currentMission.subs[0].hold[a];
                    if (this.currentMission.freeLocation[a])
                    {
                        freeLocation[a]= false;
                    }
                }
                this.standardCardSet.insertNewResult(this.currentMission.subs[0].results, freeLocation);
                this.numberFailer.upFallen(this.currentMission.subs[0].bounty);
                this.addBounty(this.currentMission.subs[this.missionIndex].bounty);
                this.m_game35Main.normalGameMachina.m_threeLightMachine.tourLightEffect();                
                this.setAnimateType(7);
            }
        }

        /// <summary>
        /// With free games the hold animation plays and state 8 calls revealEnd after 80 frames;
        /// without them, revealEnd runs at once.
        /// </summary>
        void animateIfHaveFree()
        {
            if (!this.currentMission.haveFree)
            {
                revealEnd();
                return;
            }
            standardCardSet.freeHoldeCardAnimate(currentMission.freeLocation, currentMission.subs[0].hold);
            this.setAnimateType(8);
        }

        /// <summary>
        /// The sound depends on whether userFinalBounty is zero; gameoverGetBounty then lets tick
        /// flash the score 31 frames later.
        /// </summary>
        void endGame()
        {
            this.standardCardSet.checkEnd();

            if (this.m_game35Main.userFinalBounty == 0)
            {
                SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.NO_BOUNTY), false);
            }
            else
            {
                AudioSource aaafaw = SoundPlayer.PlaySound(CRes._Res.GetSound(SOUND_TYPE.HAVE_BOUNTY), false);                    
            }
            
            this.gameoverCount = 0;
            this.gameoverGetBounty = true;
        }

        public void setCardInit(int[] cards)
        {
            standardCardSet.setCardInit(cards);
        }

        private void setFreeBoardUp()
        {
            if (m_bFreeBoardUp)
                return;

            // Each step moves the board 69/15 = 4.6 up from 585, so step 1 gives 580.4. Step 15
            // pins it at 516 and sets the flag, which stops later calls.
            ++m_freeBoardMoveIdx;
            if( m_freeBoardMoveIdx == 1 )
            {
                freegameTimes.m_base._Visible = true;
                freegameTimes.setNumber(3 - freeGameIndex);
            }

            freeBoard.y = FREE_BOARD_DOWN_Y - ((FREE_BOARD_DOWN_Y - FREE_BOARD_UP_Y) * (m_freeBoardMoveIdx / 15.0f));
            if (m_freeBoardMoveIdx >= 15)
            {
                m_bFreeBoardUp = true;
                m_freeBoardMoveIdx = 0;
                freeBoard.y = FREE_BOARD_UP_Y;
            }
        }

        /// <summary>
        /// Mirrors setFreeBoardUp: y grows by 4.6 per step from 516 and is pinned at 585 on step
        /// 15.
        /// </summary>
        private void setFreeBoardDown()
        {
            if (!m_bFreeBoardUp)
                return;

            ++m_freeBoardMoveIdx;
            freeBoard.y = FREE_BOARD_UP_Y - ((FREE_BOARD_UP_Y - FREE_BOARD_DOWN_Y) * (m_freeBoardMoveIdx / 15.0f));
            if (m_freeBoardMoveIdx >= 15)
            {
                m_bFreeBoardUp = false;
                m_freeBoardMoveIdx = 0;
                freeBoard.y = FREE_BOARD_DOWN_Y;
            }
        }
    }
}
