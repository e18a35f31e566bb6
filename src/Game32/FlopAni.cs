/*
 * Drops a number widget from its starting height to endPosY, then bounces it twice, stepping about
 * thirty times a second. The states are 1 (drop), 2 (high bounce), 3 (low bounce) and 0 (idle).
 * AniPlay captures the current position as both start and reset point and shows the widget; each
 * stop method hands over to the next state, and every stage ends on endPosY. Init must run first
 * because it fetches the UIWidget that AniPlay and SetHide change.
 */
using UnityEngine;

namespace Game32 {
    public class FlopAni : MonoBehaviour
    {
        [HideInInspector]
        public bool isAnimationPlay = false;
        public float endPosY = 0;
        private UIWidget mainScore;
        private Vector3 textPos = new Vector3(0, 0, 0);
        private Vector3 resetPos = new Vector3(0, 0, 0);
        private float timer;
        private float rate = 0.033333333f;
        public float flopSpeed = 60;
        public float jumpSpeed1 = 20;
        public float jumpSpeed2 = 10;
        private float time;
        private int currentAniState;
        private float currentPosX;
        private float currentPosY;
        private bool isUpdate;

        /// <summary>
        /// Hides the widget, then starts the drop at once, since AniPlay sets alpha back to 1.
        /// </summary>
        public void Init() {
            mainScore = this.gameObject.GetComponent<UIWidget>();
            mainScore.alpha = 0;
            AniPlay();
        }

        void Update()
        {
            if (isAnimationPlay)
            {
                timer += Time.deltaTime;
                if (timer > rate)
                {
                    timer = (rate > 0)?timer - rate:0;
                    if (currentAniState == 0)
                    {
                        time = 0;
                        return;
                    }
                    if (currentAniState == 1)
                    {
                        // Drop step. E.g. from 470 with flopSpeed 60 and endPosY 0 the height goes
                        // 410, 350 ... 50; since 50 - 60 is not above 0, it snaps to 0 and moves
                        // to state 2.
                        if ((currentPosY - flopSpeed) > endPosY)
                        {
                            currentPosY -= flopSpeed;
                        }
                        else
                        {
                            isUpdate = false;
                            currentPosY = endPosY;
                            textPos.y = currentPosY;
                            this.gameObject.transform.localPosition = textPos;
                            Ani1Stop();
                        }
                        fixPositioning();

                    }
                    else if (currentAniState == 2)
                    {
                        // time counts steps: steps 1 to 5 rise by jumpSpeed1, then the widget
                        // falls by the same amount. E.g. with 20 it rises to 100, falls to 20 by
                        // step 9 and hands over at step 10.
                        time++;
                        if (time > 0 && time < 6)
                        {
                            currentPosY += jumpSpeed1;
                        }
                        else if (time >= 6)
                        {
                            // The fall limit is zero, not endPosY; Ani2Stop then puts the widget
                            // on endPosY.
                            if ((textPos.y - jumpSpeed1) > 0)
                            {
                                currentPosY -= jumpSpeed1;
                            }
                            else
                            {
                                Ani2Stop();
                            }
                        }
                        fixPositioning();
                    }
                    else if (currentAniState == 3)
                    {
                        time++;
                        // Smaller bounce: three rises of half jumpSpeed2, then falls of the full
                        // jumpSpeed2. With 10 it rises to 15, falls to 5 and ends on step 5.
                        if (time > 0 && time < 4)
                        {
                            currentPosY += (jumpSpeed2/2);
                        }
                        else if (time >= 4)
                        {
                            if ((textPos.y - jumpSpeed2) > 0)
                            {
                                currentPosY -= jumpSpeed2;
                            }
                            else
                            {
                                Ani3Stop();
                            }
                        }
                        fixPositioning();
                    }
                }
            }
        }

        void fixPositioning()
        {
            if (isUpdate)
            {
                textPos.x = currentPosX;
                textPos.y = currentPosY;
                this.gameObject.transform.localPosition = textPos;
            }
        }

        public void AniPlay()
        {
            isAnimationPlay = true;
            // Whatever position the object has now becomes both the drop start and the height
            // Reset returns to.
            textPos = this.gameObject.transform.localPosition;
            resetPos = textPos;
            currentPosX = textPos.x;
            currentPosY = textPos.y;
            mainScore.alpha = 1;
            currentAniState = 1;
            isUpdate = true;
        }

        public void Ani1Stop()
        {
            time = 0;
            currentAniState = 2;
            isUpdate = true;
        }
        public void Ani2Stop()
        {
            isUpdate = false;
            SetPosAndSize();
            time = 0;
            currentAniState = 3;
            isUpdate = true;
        }
        public void Ani3Stop()
        {
            isUpdate = false;
            SetPosAndSize();
            time = 0;
            currentAniState = 0;
            isAnimationPlay = false;
            isUpdate = false;
        }

        public void SetHide()
        {
            mainScore.alpha = 0;
            Reset();
        }

        /// <summary>
        /// Places the widget on endPosY at the starting x and syncs the working coordinates, so the
        /// next state's steps begin from the landing spot.
        /// </summary>
        void SetPosAndSize()
        {
            textPos.x = resetPos.x; 
            textPos.y =  endPosY;
            this.gameObject.transform.localPosition = textPos;
            currentPosX = textPos.x;
            currentPosY =  textPos.y;
        }

        /// <summary>
        /// Stops all motion and moves only y back to the captured start height; x keeps its current
        /// value.
        /// </summary>
        public void Reset()
        {
            currentAniState = 0;
            time = 0;

            isUpdate = false;
            isAnimationPlay = false;

            textPos.y = resetPos.y;
            this.gameObject.transform.localPosition = textPos;

            currentPosY = textPos.y;
        }
    }
}
