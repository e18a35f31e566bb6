/*
 * Animates one reel cell as two stacked sprites that scroll down together, ticked by
 * FrameUnitUpdate from the owning machine each frame. A state number takes it from idle (0)
 * through free spinning with random symbols (1), bringing in the destination symbol (2) and
 * sliding it into place (3), to a damped bounce (4). After the bounce it marks itself done and
 * calls the machine's jobDone. stop jumps straight to state 2, while AutoStop first lets trackTime
 * reach stopTime. The cell also bumps the machine's shared stop counters to decide when a stop
 * sound plays.
 */
using UnityEngine;
using Random = System.Random;

namespace Game05
{
    /// <summary>
    /// 此脚本主要用于 Slot 滚动
    /// </summary>
    public class Game05FrameUnit : MonoBehaviour
    {
        private int animateType;
        /// <summary>
        /// Multiplied by ace every spin frame, so with defaults it goes 5, 25 and is then capped at
        /// 44. start does not reset it, so a new spin grows from whatever the last bounce left.
        /// </summary>
        private float currentSpeed = 1f;
        /// <summary>
        /// Y offset of the upper sprite; the lower sprite always sits one singleTextureHeight below
        /// it.
        /// </summary>
        private float currentHead;
        public float stopTime;
        private float stopDegree;
        public int autoStopTick = 48;
        private int destination;
        private int upIndex;
        private int downIndex;
        public float topSpeed = 44f;
        public float ace = 5f;
        [HideInInspector]
        public float amp = 0.8f;
        public float dec = 0.55f;
        private string[] textureNames;
        public UISprite upPic;
        public UISprite downPic;
        private Vector3 uplocation = new Vector3(0f, 0f, 0f);
        private Vector3 downlocation = new Vector3(0f, 0f, 0f);
        private Game05FrameMachine mother;
        public int singleTextureHeight = 210;
        private bool isShow;
        private bool isAutoStop;
        private float trackTime;
        public bool isDone;

        public void construct(Game05FrameMachine imother, UIAtlas atlas, string[] itextureNames,
            int isingleTextureHeight, int isingleTextureWidth)
        {
            mother = imother;
            upPic.atlas = atlas;
            downPic.atlas = atlas;
            textureNames = itextureNames;
            upPic.width = isingleTextureWidth;
            upPic.height = isingleTextureHeight;
            downPic.width = isingleTextureWidth;
            downPic.height = isingleTextureHeight;
            upPic.spriteName = itextureNames[0];
            downPic.spriteName = itextureNames[0];
        }

        public void FrameUnitUpdate()
        {
            if (animateType == 0)
            {
                return;
            }
            else if (animateType == 1)
            {
                currentSpeed *= ace;
                if (currentSpeed > topSpeed)
                    currentSpeed = topSpeed;
                currentHead -= currentSpeed;
                if (currentHead <= 0f)
                {
                    // Wrapping by one cell height shifts the symbols: the old upper index moves to
                    // the lower sprite, and a new random index from 0 to 11 is drawn for the upper
                    // one.
                    currentHead += singleTextureHeight;
                    downIndex = upIndex;
                    upIndex = UnityEngine.Random.Range(0, 12);       

                    switch (Game05Main.GetInstance.currentSlotState)
                    {
                        case Game05Main.SlotState.downpic:
                            // The first wrap after SetItemInit changes only the upper sprite and
                            // later wraps change both; the uppic case does the same, and the both
                            // state changes neither sprite.
                            if (!isShow)
                            {
                                upPic.spriteName = textureNames[upIndex];
                                isShow = true;
                            }
                            else
                            {
                                upPic.spriteName = textureNames[upIndex];
                                downPic.spriteName = textureNames[downIndex];
                            }
                            break;
                        case Game05Main.SlotState.uppic:
                            if (!isShow)
                            {
                                upPic.spriteName = textureNames[upIndex];
                                isShow = true;
                            }
                            else
                            {
                                upPic.spriteName = textureNames[upIndex];
                                downPic.spriteName = textureNames[downIndex];
                            }
                            break;
                        case Game05Main.SlotState.both:
                            break;
                    }
                }
                fixPositioning();
                // During an auto stop each spin frame adds one to trackTime, so a stopTime of 8
                // stops the cell on its eighth counted frame; trackTime is only cleared by Reset.
                if (isAutoStop)
                {
                    trackTime++;
                    if (trackTime >= stopTime)
                    {
                        SetStop();
                    }
                }
            }
            else if (animateType == 2)
            {
                currentHead -= currentSpeed;
                if (currentHead <= 0f)
                {
                    currentHead += singleTextureHeight;
                    downIndex = upIndex;
                    // The first wrap in state 2 puts the destination symbol on the upper sprite
                    // and the previous upper symbol on the lower one.
                    upIndex = destination;
                    upPic.spriteName = textureNames[upIndex];
                    downPic.spriteName = textureNames[downIndex];
                    animateType = 3;
                }
                fixPositioning();
            }
            else if (animateType == 3)
            {
                currentHead -= currentSpeed;
                // Keeps scrolling at the same speed until the destination reaches offset 0, then
                // starts the bounce at angle 0.
                if (currentHead <= 0f)
                {
                    stopDegree = 0f;
                    animateType = 4;
                }
                fixPositioning();
            }
            else if (animateType == 4)
            {
                // Each bounce frame scales the speed by 0.68 and sets the offset to speed times
                // the sine of an angle that grows by amp. Starting from 44, the speed falls below
                // 0.5 on the twelfth frame.
                currentSpeed *= 0.68f;
                currentHead = currentSpeed * Mathf.Sin(stopDegree);
                fixPositioning();
                stopDegree += amp;
                if (currentSpeed < 0.5)
                {
                    // Finishing clears the auto stop and reports to the machine; isDone stays true
                    // until the next start.
                    animateType = 0;
                    isDone = true;
                    isAutoStop = false;
                    mother.jobDone();
                }
            }
        }

        private void fixPositioning()
        {
            uplocation.y = currentHead;
            downlocation.y = currentHead - singleTextureHeight;

            upPic.transform.localPosition = uplocation;
            downPic.transform.localPosition = downlocation;
        }

        public bool GetSlotDone()
        {
            return this.isDone;
        }

        public void stop(bool isStopAll = false)
        {
            // Only a freely spinning cell reacts. A manual stop sets full speed, a bounce step of
            // 1 and stopTime -1; the machine's SetTime writes the delay back after the round.
            if (animateType != 1)
            {
                return;
            }
            //快停
            amp = 1f;
            currentSpeed = topSpeed;
            isAutoStop = false;
            stopTime = -1;
            if (animateType < 2)
            {
                // A stop-all passes true so that the machine plays the sound instead.
                if (!isStopAll)
                {
                    SoundManager.GetInstance.PlayOnce(21);
                }
                mother.prepareStopCound++;
                animateType = 2;
            }
        }

        public void AutoStop()
        {
            //慢停
            amp = 0.8f;
			// amp is set to the slow-stop value even when the cell is not spinning.
			if (animateType != 1)
			{
				return;
			}
			isAutoStop = true;
        }

        public void start()
        {
            // Only the done flag and state are reset; speed and offset carry over from the last
            // bounce.
            this.isDone = false;
            animateType = 1;
        }

        public void SetDestination(int idestination)
        {
            this.destination = idestination;
        }


        public void SetItemInit()
        {
            isShow = false;
        }

        private void SetStop()
        {
            if (isAutoStop)
            {
                if (animateType == 1)
                {
                    mother.prepareStopCound++;
                    mother.autoStopCount++;
                    // Each auto stop adds to both counters. The sound plays on every third auto
                    // stop, or when prepared stops reach 15, which also stops the roll sound.
                    if (mother.autoStopCount % 3 == 0 || mother.prepareStopCound == 15)
                    {
                        if(mother.prepareStopCound == 15)
                        {
                            Game05MainFrame.GetInstance.StopSlotRollSound();
                        }
                        SoundManager.GetInstance.PlayOnce(21);
                    }
                    animateType = 2;
                }
            }
        }

        public void Reset()
        {
            // Lets the next auto stop count from zero again.
            trackTime = 0;
        }
    }
}
