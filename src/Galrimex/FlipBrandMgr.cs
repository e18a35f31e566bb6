/*
 * Drives three clickable cards that flip over to reveal a ball face and a score, plus a row of
 * round markers. Each FlipBrand owns one card's sprite, frame, highlight effect, mask and score
 * number, and advances its sprite frames one tick per AniUpdate call. Each card reports clicks by
 * its index, and FlipBrandMgr forwards them through m_FUNClick. FlipBrandMgr's Update runs a
 * status machine: Start cycles the highlight to the target card, Open flips all cards and raises
 * m_FUNFinish when every card is idle, and Reset flips them back and turns hover on again. Card
 * contents come from setInfo or Play, which load them before a flip.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Galrimex
{
    public class FlipBrandMgr : MonoBehaviour
    {
        /// <summary>
        /// One card. m_iStep holds its animation stage: 0 flips to the ball face, 1 finishes the
        /// ball face and shows the score, 2 and 3 flip back to the card face, and -1 means idle.
        /// </summary>
        public class FlipBrand
        {
            private UISprite m_FlipBrand;

            private GameObject m_FrameEffect;
            private GameObject m_Frame;
            private GameObject m_Mask;

            private NumberMgr m_Score;


            /// <summary>
            /// Card index from 0 to 2. It selects the card-face sprite prefix and is the value sent
            /// with a click.
            /// </summary>
            private int m_iType;
            private int m_iScore;

            /// <summary>
            /// Ticks spent in the current sprite frame, and the frame number within the current
            /// stage. Each sprite frame lasts 2 AniUpdate calls, except where a stage starts the
            /// timer at 1.
            /// </summary>
            private int m_iTimer;
            private int m_iIndex;

            public int m_iStep = -1;
            private string m_sPrefix = "";
            /// <summary>
            /// Ball-face prefix set in Set. m_sBallResetPrefix keeps the prefix last revealed, so
            /// the flip back uses that face even if Set has since changed m_sBallPrefix.
            /// </summary>
            private string m_sBallPrefix = "";
            private string m_sBallResetPrefix = "";

            /// <summary>
            /// Controls whether clicks and hover are handled. A click clears it, so a card reports
            /// only one click until hover is turned back on.
            /// </summary>
            public bool m_bHover = true;

            public delegate void FUNDEF_Trigger(int index);
            public event FUNDEF_Trigger m_FUNEnter;

            /// <summary>
            /// Expects child objects named FramEffect, Frame, Mask and Score under obj, and
            /// registers click and hover handlers on the sprite. Types other than 0..2 leave the
            /// card-face prefix empty.
            /// </summary>
            public FlipBrand(Transform obj, int type)
            {
                this.m_FlipBrand = obj.GetComponent<UISprite>();
                this.m_FrameEffect = obj.Find("FramEffect").gameObject;
                this.m_Frame = obj.Find("Frame").gameObject;
                UIEventListener.Get(this.m_FlipBrand.gameObject).onClick = onBrandClick;
                UIEventListener.Get(this.m_FlipBrand.gameObject).onHover = onBrandHover;
                this.m_Mask = obj.Find("Mask").gameObject;
                this.m_Score = obj.Find("Score").GetComponent<NumberMgr>();

                this.m_iType = type;

                if (this.m_iType == 0)
                    this.m_sPrefix = "flipbrandA_";
                else if (this.m_iType == 1)
                    this.m_sPrefix = "flipbrandB_";
                else if (this.m_iType == 2)
                    this.m_sPrefix = "flipbrandC_";

                this.m_bHover = true;
            }

            /// <summary>
            /// Shows the highlight effect and removes the mask, so the card is uncovered.
            /// </summary>
            public void PlayFrameEffect()
            {
                this.m_FrameEffect.SetActive(true);
                this.m_Mask.SetActive(false);
            }
            /// <summary>
            /// Hides the highlight effect. The mask is shown unless mask is false.
            /// </summary>
            public void StopFrameEffect(bool mask=true)
            {
                this.m_FrameEffect.SetActive(false);
                this.m_Mask.SetActive(mask);
            }

            public void setFrame(bool b)
            {
                this.m_Frame.SetActive(b);
            }

            /// <summary>
            /// Stores the score shown after the flip and picks the ball-face prefix from type 0..2.
            /// Any other type keeps the previous prefix.
            /// </summary>
            public void Set(int ball, int score)
            {
                this.m_iScore = score;

                if (ball == 0)
                    this.m_sBallPrefix = "flipbrandskin_";
                else if (ball == 1)
                    this.m_sBallPrefix = "flip_brand_";
                else if (ball == 2)
                    this.m_sBallPrefix = "flipbrandiron_";
            }

            /// <summary>
            /// Starts the forward flip from its first frame.
            /// </summary>
            public void Play()
            {
                this.m_iTimer = 0;
                this.m_iIndex = 0;
                this.m_iStep = 0;
            }

            /// <summary>
            /// Starts the flip back and covers the card with its mask.
            /// </summary>
            public void Reset()
            {
                this.m_iTimer = 0;
                this.m_iIndex = 0;
                this.m_iStep = 2;
                this.m_Mask.SetActive(true);
            }

            /// <summary>
            /// Handles only the first click while hover is on, hides the frame and sends this
            /// card's index to the listeners.
            /// </summary>
            public void onBrandClick(GameObject obj)
            {
                if(!this.m_bHover)return;
                this.m_bHover = false;
                this.setFrame(false);
                this.m_Frame.SetActive(false);
                if (this.m_FUNEnter != null)
                {
                    this.m_FUNEnter(this.m_iType);
                }
            }

            /// <summary>
            /// Plays a sound and shows the frame when the pointer enters, and hides the frame when
            /// it leaves. Ignored once the card has been clicked or while hover is off.
            /// </summary>
            public void onBrandHover(GameObject obj, bool b)
            {
                if(!this.m_bHover)return;
                SoundMgr.m_Instance.PlaySound(12, 1);
                this.setFrame(b);
            }

            /// <summary>
            /// Advances one tick. In step 0, every 2 ticks card frames 02 and 03 appear; at index
            /// 3, ball frame 01 appears and step 1 begins. Step 1 shows ball frame 02, then shows
            /// the score and goes idle. Step 2 shows the saved ball frame 01, then clears the
            /// score, shows card frame 03 and enters step 3. Step 3 shows card frames 02 and 01
            /// before going idle.
            /// </summary>
            public void AniUpdate()
            {
                if (this.m_iStep == 0)
                {
                    this.m_iTimer++;
                    if (this.m_iTimer == 2)
                    {
                        this.m_iIndex++;
                        if (this.m_iIndex >= 3)
                        {
                            this.m_iIndex = 0;
                            this.m_iStep = 1;
                            this.m_iTimer = 0;
                            this.m_FlipBrand.spriteName = this.m_sBallPrefix + (this.m_iIndex + 1).ToString("00");
                        }
                        else
                        {
                            this.m_FlipBrand.spriteName = this.m_sPrefix + (this.m_iIndex + 1).ToString("00");
                            this.m_iTimer = 0;
                        }
                    }
                }
                else if(this.m_iStep == 1)
                {
                    this.m_iTimer++;
                    if (this.m_iTimer == 2)
                    {
                        this.m_iIndex++;
                        if (this.m_iIndex >= 2)
                        {
                            this.m_iIndex = 0;
                            this.m_iStep = -1;
                            this.m_Score.SetNum(this.m_iScore);
                            this.m_iTimer = 0;
                            this.m_sBallResetPrefix = this.m_sBallPrefix;
                        }
                        else
                        {
                            this.m_FlipBrand.spriteName = this.m_sBallPrefix + (this.m_iIndex + 1).ToString("00");
                            this.m_iTimer = 0;
                        }
                    }
                }
                else if (this.m_iStep == 2)
                {
                    this.m_iTimer++;
                    if (this.m_iTimer == 2)
                    {
                        this.m_iIndex++;
                        if (this.m_iIndex >= 2)
                        {
                            this.m_iIndex = 0;
                            this.m_iStep = 3;
                            // Starting the timer at 1 makes the first frame of step 3 last one
                            // tick instead of two.
                            this.m_iTimer = 1;
                            this.m_Score.Clear();
                            this.m_FlipBrand.spriteName = this.m_sPrefix + (3 - this.m_iIndex).ToString("00");
                        }
                        else
                        {
                            this.m_FlipBrand.spriteName = this.m_sBallResetPrefix + (2 - this.m_iIndex).ToString("00");
                            this.m_iTimer = 0;
                        }
                    }
                }
                else if (this.m_iStep == 3)
                {
                    this.m_iTimer++;
                    if (this.m_iTimer == 2)
                    {
                        this.m_iIndex++;
                        if (this.m_iIndex >= 3)
                        {
                            this.m_iIndex = 0;
                            this.m_iStep = -1;
                            this.m_iTimer = 0;
                        }
                        else
                        {
                            this.m_FlipBrand.spriteName = this.m_sPrefix + (3 - this.m_iIndex).ToString("00");
                            this.m_iTimer = 0;
                        }
                    }
                }
            }

        }


        public delegate void FUNDEF_Finish();
        public event FUNDEF_Finish m_FUNFinish;
        public delegate void FUNDEF_Click(int index);
        public event FUNDEF_Click m_FUNClick;
        private List<FlipBrand> m_FlipBrandList = new List<FlipBrand>();

        /// <summary>
        /// Round markers, indexed by the round mod 4; only the current round's marker is made fully
        /// visible.
        /// </summary>
        public UISprite[] m_Rounds;

        private int m_iRound = 0;

        private enum enuStatus
        {
            NoAction,
            Start,
            Open,
            Reset,
        }
        private enuStatus m_enuStatus;

        /// <summary>
        /// Loop counter shared by Awake, Update and the public methods that loop over the cards.
        /// </summary>
        private int i;
        /// <summary>
        /// Card to open, while m_iIndex is the card highlighted as Start cycles. m_iIndex is not
        /// reset between uses, so a new cycle continues from where the last one stopped.
        /// </summary>
        private int m_iTarget;
        private int m_iTimer;
        private int m_iIndex;
        [HideInInspector]
        public bool m_bIsFoodPlaying = false;
        /// <summary>
        /// Builds the cards from the children FlipBrand0 to FlipBrand2, gives each its index as
        /// type, and forwards their clicks.
        /// </summary>
        void Awake()
        {
            this.i = 0;
            while ((this.i < 3))
            {
                this.m_FlipBrandList.Add(new FlipBrand(this.transform.Find("FlipBrand" + this.i), this.i));

                this.m_FlipBrandList[this.i].m_FUNEnter += this.onClick;

                this.i = (this.i + 1);
            }
        }

        void Update()
        {
            if (this.m_enuStatus == enuStatus.NoAction) return;
            if (this.m_enuStatus == enuStatus.Start)
            {
                // Every 11 frames the highlight moves to the next card, wrapping from 2 to 0,
                // until it lands on the target; then Open begins. For example, going from index 0
                // to target 2 highlights cards on frames 0, 11 and 22.
                if (this.m_iTimer % 11 == 0)
                {
                    for (this.i = 0; this.i < 3; ++this.i)
                    {
                        if (this.i == this.m_iIndex)
                        {
                            this.m_FlipBrandList[this.i].PlayFrameEffect();
                        }
                        else
                        {
                            this.m_FlipBrandList[this.i].StopFrameEffect();
                        }
                    }
                    if (this.m_iIndex == this.m_iTarget)
                    {
                        this.m_enuStatus = enuStatus.Open;
                        this.m_iTimer = 0;
                        return;
                    }
                    else
                    {
                        this.m_iIndex++;
                        if (this.m_iIndex > 2)
                            this.m_iIndex = 0;
                    }
                }
                this.m_iTimer++;
            }
            else if (this.m_enuStatus == enuStatus.Open)
            {
                // Open plays a sound on frame 1 and starts every card flipping on frame 12; from
                // then on each card advances one tick per frame. On frame 22 the target's
                // highlight goes off without a mask. When all three cards are idle the status
                // stops and m_FUNFinish fires once.
                this.m_iTimer++;
                if (this.m_iTimer == 1)
                {
                    SoundMgr.m_Instance.PlaySound(5, 1);
                }
                else if (this.m_iTimer == 12)
                {
                    for (this.i = 0; this.i < 3; ++this.i)
                    {
                        this.m_FlipBrandList[this.i].Play();
                    }
                }
                else if (this.m_iTimer > 12)
                {
                    for (this.i = 0; this.i < 3; ++this.i)
                    {
                        this.m_FlipBrandList[this.i].AniUpdate();
                    }
                    if (this.m_iTimer == 22)
                    {
                        this.m_FlipBrandList[this.m_iTarget].StopFrameEffect(false);
                    }
                    if ((this.m_FlipBrandList[0].m_iStep == -1))
                    {
                        if ((this.m_FlipBrandList[1].m_iStep == -1))
                        {
                            if ((this.m_FlipBrandList[2].m_iStep == -1))
                            {
                                this.m_enuStatus = enuStatus.NoAction;
                                this.m_iTimer = 0;
                                if (this.m_FUNFinish != null)
                                {
                                    this.m_FUNFinish();
                                }
                            }
                        }
                    }
                }
            }
            else if (this.m_enuStatus == enuStatus.Reset)
            {
                // Reset hides the highlights and starts each card's flip back on frame 1. Later
                // frames animate the cards until all of them are idle.
                this.m_iTimer++;
                if (this.m_iTimer == 1)
                {
                    for (this.i = 0; this.i < 3; ++this.i)
                    {
                        this.m_FlipBrandList[this.i].StopFrameEffect(false);
                        this.m_FlipBrandList[this.i].Reset();
                    }
                }
                else if (this.m_iTimer > 1)
                {
                    for (this.i = 0; this.i < 3; ++this.i)
                    {
                        this.m_FlipBrandList[this.i].AniUpdate();
                    }
                    if ((this.m_FlipBrandList[0].m_iStep == -1))
                    {
                        if ((this.m_FlipBrandList[1].m_iStep == -1))
                        {
                            // During a food round this check fails, so the status stays Reset and
                            // is checked again every frame. Hover returns only after
                            // m_bIsFoodPlaying is cleared.
                            if ((this.m_FlipBrandList[2].m_iStep == -1) && !this.m_bIsFoodPlaying)
                            {

                                for (this.i = 0; this.i < 3; ++this.i)
                                {
                                    this.m_FlipBrandList[this.i].m_bHover = true;
                                }
                                this.m_enuStatus = enuStatus.NoAction;
                                this.m_iTimer = 0;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads all three cards from arrays, moves the round marker and enters Start, which cycles
        /// the highlight before opening the target.
        /// </summary>
        public void Play(int[] balls, int[] scores, int round, int target)
        {
            for (this.i = 0; this.i < 3; ++this.i)
            {
                this.m_FlipBrandList[this.i].Set(balls[this.i], scores[this.i]);
            }
            this.m_iTarget = target;
            this.m_enuStatus = enuStatus.Start;

            // Hides the previous round's marker before lighting the new one; for example, round 3
            // lights m_Rounds[3]. m_Rounds needs at least 4 entries.
            this.m_Rounds[this.m_iRound % 4].alpha = 0;
            this.m_iRound = round;
            this.m_Rounds[this.m_iRound % 4].alpha = 1;

            this.m_iTimer = 0;
        }

        /// <summary>
        /// Begins the flip back of all cards from the next frame.
        /// </summary>
        public void Reset()
        {
            this.m_enuStatus = enuStatus.Reset;
            this.m_iTimer = 0;
        }

        /// <summary>
        /// Passes a card's index on to this manager's click listeners.
        /// </summary>
        public void onClick(int index)
        {
            if (this.m_FUNClick != null)
            {
                this.m_FUNClick(index);
            }
        }

        /// <summary>
        /// Opens the given card right away, skipping the Start highlight cycle. Every card stops
        /// reacting to hover and clicks, only the target keeps its highlight and the others are
        /// masked. Open begins with its sound on the next frame.
        /// </summary>
        public void openBrand(int index)
        {
            this.m_iTarget = index;
            this.m_iTimer = 0;

            for (this.i = 0; this.i < 3; ++this.i)
            {
                this.m_FlipBrandList[this.i].m_bHover = false;
                this.m_FlipBrandList[this.i].setFrame(false);

                if (this.m_iTarget == this.i)
                {
                    this.m_FlipBrandList[this.i].PlayFrameEffect();
                }
                else
                {
                    this.m_FlipBrandList[this.i].StopFrameEffect();
                }
            }
            this.m_enuStatus = enuStatus.Open;
        }
        /// <summary>
        /// Loads card contents from slot-indexed lists, each needing at least 3 entries, and moves
        /// the round marker without starting any animation.
        /// </summary>
        public void setInfo(List<int> temp1, List<int> temp2,int round)
        {
            for (int i = 0; i < 3; i++)
            {
                this.m_FlipBrandList[i].Set(temp1[i], temp2[i]);
            }

            this.m_Rounds[this.m_iRound % 4].alpha = 0;
            this.m_iRound = round;
            this.m_Rounds[this.m_iRound % 4].alpha = 1;
        }
        /// <summary>
        /// Moves the round marker only, leaving the cards as they are.
        /// </summary>
        public void setFoodRoundInfo(int round)
        {
            this.m_Rounds[this.m_iRound % 4].alpha = 0;
            this.m_iRound = round;
            this.m_Rounds[this.m_iRound % 4].alpha = 1;
        }
        /// <summary>
        /// Stops all three cards from reacting to hover and clicks.
        /// </summary>
        public void CloseBrandHover()
        {
            for (int i = 0; i < 3; i++)
            {
                this.m_FlipBrandList[i].m_bHover = false;
            }
        }

        /// <summary>
        /// Lets all three cards react to hover and clicks again.
        /// </summary>
        public void OpenBrandHover()
        {
            for (int i = 0; i < 3; i++)
            {
                this.m_FlipBrandList[i].m_bHover = true;
            }
        }
    }

}
