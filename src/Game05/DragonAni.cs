/*
 * Plays a three-stage banner animation for a part number. First the whole object slides left to x
 * 0, then the dragon and text drift slowly left, and finally the dragon shoots off to the left
 * while the text grows and fades. Update runs one stage per frame by currentAniState, and each
 * stage calls the next stop method when its targets are met. The last stage calls Reset, which
 * restores every position, scale and alpha cached in Init and ends the animation. Init must run
 * before AniPlay.
 */
using UnityEngine;

namespace Game05
{
    public class DragonAni : MonoBehaviour
    {
        private Vector3 objPos = new Vector3(0f, 0f, 0f);
        private Vector3 resetPos = new Vector3(0f, 0f, 0f);
        private Vector3 dragonPos = new Vector3(0f, 0f, 0f);
        private Vector3 resetDragonPos = new Vector3(0f, 0f, 0f);
        private Vector3 textPos = new Vector3(0f, 0f, 0f);
        private Vector3 resetTextPos = new Vector3(0f, 0f, 0f);
        private Vector3 textSize = new Vector3(0f, 0f, 0f);
        private Vector3 resetTextSize = new Vector3(0f, 0f, 0f);

        private UISprite dragon;
        private UIWidget text;
        private UISprite txt2;

        private float speed = 200f;
        private float alphaDuration = 6f;
        private float alphaTime, alphaClamp;
        private float currentPosX;
        private int currentAniState;
        private bool isUpdate;
        [HideInInspector]
        public bool isAnimationPlay;

        public void Init()
        {
            // Needs child objects named dragon and Text, and txt2 under Text; the start values are
            // copied into reset fields for Reset.
            dragon = gameObject.transform.Find("dragon").GetComponent<UISprite>();
            text = gameObject.transform.Find("Text").GetComponent<UIWidget>();
            txt2 = text.transform.Find("txt2").GetComponent<UISprite>();

            objPos = gameObject.transform.localPosition;
            resetPos = objPos;
            dragonPos = dragon.transform.localPosition;
            resetDragonPos = dragonPos;
            textPos = text.transform.localPosition;
            resetTextPos = textPos;
            textSize = text.transform.localScale;
            resetTextSize = textSize;
        }

        private void Update()
        {
            if (isAnimationPlay)
            {
                switch (currentAniState)
                {
                    case 0:
                        break;

                    // Moves 200 units per frame toward 0 and snaps to 0 on the last step: from x
                    // 1000 it goes 800, 600, 400, 200, then 0. A start at or below 200 reaches 0
                    // on the first frame.
                    case 1:
                        if (currentPosX - speed > 0f)
                        {
                            currentPosX -= speed;
                        }
                        else
                        {
                            // isUpdate is cleared here and set again by Ani1Stop, so the
                            // fixPositioning call just below still writes x 0.
                            currentPosX = 0f;
                            isUpdate = false;
                            Ani1Stop();
                        }
                        fixPositioning();
                        break;

                    case 2:
                        // The finish test runs before this frame's step, so the stage ends one
                        // frame after both reach their targets. The exact equality holds because
                        // the clamping branches below assign the target values directly.
                        if (dragonPos.x == -70f && textPos.x == -100f)
                        {
                            isUpdate = false;
                            Ani2Stop();
                        }
                        // The dragon drifts 1.5 per frame to -70 and the text 0.8 per frame to
                        // -100; from x 0 the text alone needs about 125 frames.
                        if (dragonPos.x - 1.5f > -70f)
                        {
                            dragonPos.x -= 1.5f;
                        }
                        else
                        {
                            dragonPos.x = -70f;
                        }
                        if (textPos.x - 0.8f > -100f)
                        {
                            textPos.x -= 0.8f;
                        }
                        else
                        {
                            textPos.x = -100f;
                        }
                        if (isUpdate)
                        {
                            dragon.transform.localPosition = dragonPos;
                            text.transform.localPosition = textPos;
                        }
                        break;

                    case 3:
                        // The text fades out over 6 frames while the dragon moves 250 per frame to
                        // -1030 and the text scales 0.22 per frame to 2. From dragon -70 and scale
                        // 1 those take 4 and 5 frames, so the fade is the last to finish.
                        alphaTime++;
                        alphaClamp = Mathf.Clamp01(alphaTime / alphaDuration);
                        text.alpha = Mathf.SmoothStep(1f, 0f, alphaClamp);
                        if (dragonPos.x - 250f > -1030f)
                        {
                            dragonPos.x -= 250f;
                        }
                        else
                        {
                            dragonPos.x = -1030f;
                        }
                        if (textSize.x + 0.22f < 2f)
                        {
                            textSize.x += 0.22f;
                        }
                        else
                        {
                            textSize.x = 2f;
                        }
                        if (textSize.y + 0.22f < 2f)
                        {
                            textSize.y += 0.22f;
                        }
                        else
                        {
                            textSize.y = 2f;
                        }
                        if (isUpdate)
                        {
                            dragon.transform.localPosition = dragonPos;
                            text.transform.localScale = textSize;
                        }
                        // Unlike stage 2, this test runs after the step, so Ani3Stop and its Reset
                        // happen in the same frame the last target is met.
                        if (dragonPos.x == -1030f)
                        {
                            if (text.alpha == 0f && textSize.x == 2f && textSize.y == 2f)
                            {
                                isUpdate = false;
                                Ani3Stop();
                            }
                        }
                        break;
                }
            }
        }

        private void fixPositioning()
        {
            if (isUpdate)
            {
                objPos.x = currentPosX;
                gameObject.transform.localPosition = objPos;
            }
        }

        public void AniPlay(int partIndex)
        {
            // The number picks the txt2 sprite, e.g. partIndex 3 selects num_3.
            txt2.spriteName = string.Format("num_{0}", partIndex);
            isAnimationPlay = true;
            // Stage 1 starts from objPos, which Reset restores to the Init position, so a replay
            // begins from the same place.
            currentPosX = objPos.x;
            currentAniState = 1;
            isUpdate = true;
        }

        public void Ani1Stop()
        {
            objPos.x = currentPosX;
            gameObject.transform.localPosition = objPos;
            currentAniState = 2;
            isUpdate = true;
        }

        public void Ani2Stop()
        {
            isUpdate = true;
            currentAniState = 3;
        }

        public void Ani3Stop()
        {
            currentAniState = 0;
            Reset();
        }

        /// <summary>
        /// Also clears alphaTime so the next play fades from full again; this is the only method
        /// here that clears isAnimationPlay.
        /// </summary>
        public void Reset()
        {
            objPos = resetPos;
            currentPosX = objPos.x;
            gameObject.transform.localPosition = objPos;
            alphaTime = 0f;
            alphaClamp = 0f;
            dragonPos = resetDragonPos;
            dragon.transform.localPosition = dragonPos;
            textPos = resetTextPos;
            text.transform.localPosition = textPos;
            textSize = resetTextSize;
            text.transform.localScale = textSize;
            text.alpha = 1f;
            isUpdate = false;
            isAnimationPlay = false;
        }
    }
}
