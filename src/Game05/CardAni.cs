/*
 * Animates one card's reveal, stepped once per frame by Update as a state machine in
 * currentAniState. A FORE card shrinks to scale 1 while fading in, pauses, then spins and shrinks
 * toward 0.3 while its parent JumpAni flies off. A BACK card grows to 1.5 while fading out. Init
 * caches the sprite, the parent JumpAni and the starting scale; Ani1Play picks the path from
 * currentCardAni, and Reset restores the cached values between plays.
 */
using UnityEngine;

namespace Game05
{
    public class CardAni : MonoBehaviour
    {
        private UISprite objUISprite;

        public float speed = 0.4f;

        [HideInInspector]
        public JumpAni jumpAni;

        private Vector3 resetJumpAniPos = new Vector3(0f, 0f, 0f);

        private Vector3 textSizeF = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// The reset fields are copies taken in Init; Vector3 is a struct, so changing the working
        /// vectors leaves them intact.
        /// </summary>
        private Vector3 resetSizeF = new Vector3(0f, 0f, 0f);

        private Vector3 textSizeB = new Vector3(0f, 0f, 0f);
        private Vector3 resetSizeB = new Vector3(0f, 0f, 0f);
        private float time, alphaTime;
        private float alphaDuration = 20f;

        public CardAniState currentCardAni;
        /// <summary>
        /// 0 idle, 1 FORE shrink and fade in, 2 pause, 3 spin and shrink, 4 BACK grow and fade out;
        /// all timing counts frames, not seconds.
        /// </summary>
        private int currentAniState;

        private float currentSizeXF, currentSizeYF, currentSizeXB, currentSizeYB;

        private Vector3 cardRotate = Vector3.zero;

        private bool isUpdate;
        [HideInInspector]
        public bool isAnimationPlay;
        private float alphaClamp, currentAnglesZ;

        public enum CardAniState
        {
            FORE,
            BACK
        }

        public void Init()
        {
            // Init must run before any other method: Update, Ani1Play and Reset all use
            // objUISprite, and a FORE card also needs jumpAni, read from the parent object.
            objUISprite = gameObject.GetComponent<UISprite>();
            if (currentCardAni == CardAniState.FORE)
            {
                jumpAni = gameObject.transform.parent.GetComponent<JumpAni>();
                resetJumpAniPos = jumpAni.transform.localPosition;
                textSizeF = gameObject.transform.localScale;
                resetSizeF = textSizeF;
            }
            else if (currentCardAni == CardAniState.BACK)
            {
                textSizeB = gameObject.transform.localScale;
                resetSizeB = textSizeB;
            }
        }

        private void Update()
        {
            if (isAnimationPlay)
            {
                switch (currentAniState)
                {
                    case 0:
                        time = 0;
                        break;
                    case 1:
                        // The test runs before this frame's step, so the state ends one frame
                        // after scale reaches 1 and alpha reaches exactly 1. SmoothStep gives
                        // exactly 1 once alphaTime reaches 20. After the stop, fixSize writes
                        // nothing for the rest of the frame.
                        if (currentSizeXF <= 1f && currentSizeYF <= 1f)
                        {
                            if (objUISprite.alpha == 1f)
                            {
                                isUpdate = false;
                                Ani1Stop();
                            }
                        }
                        alphaTime++;
                        alphaClamp = Mathf.Clamp01(alphaTime / alphaDuration);
                        objUISprite.alpha = Mathf.SmoothStep(0f, 1f, alphaClamp);
                        // Scale drops by speed per frame and clamps at 1: from 2.2 with speed 0.4
                        // it goes 1.8, 1.4, then 1.0. A card starting at or below 1 is set
                        // straight to 1.
                        if (currentSizeXF - speed > 1f)
                        {
                            currentSizeXF -= speed;
                        }
                        else
                        {
                            currentSizeXF = 1f;
                        }
                        if (currentSizeYF - speed > 1f)
                        {
                            currentSizeYF -= speed;
                        }
                        else
                        {
                            currentSizeYF = 1f;
                        }
                        fixSize();
                        break;
                    case 2:
                        // Holds for 21 frames: Ani2Stop runs on the frame time passes 20.
                        time++;
                        if (time > 20)
                        {
                            Ani2Stop();
                        }
                        break;
                    case 3:
                        // Each frame adds a random whole number of degrees from 45 to 269, since
                        // the int overload excludes the upper bound, giving an irregular spin.
                        currentAnglesZ += Random.Range(45, 270);
                        cardRotate.z = currentAnglesZ;
                        gameObject.transform.localEulerAngles = cardRotate;
                        // Shrinks by 0.08 per frame down to 0.3; this state has no exit of its own
                        // and keeps spinning until Ani3Stop is called.
                        if (currentSizeXF - 0.08f > 0.3f)
                        {
                            currentSizeXF -= 0.08f;
                        }
                        else
                        {
                            currentSizeXF = 0.3f;
                        }
                        if (currentSizeYF - 0.08f > 0.3f)
                        {
                            currentSizeYF -= 0.08f;
                        }
                        else
                        {
                            currentSizeYF = 0.3f;
                        }
                        fixSize();
                        break;
                    case 4:
                        // A BACK card grows by speed per frame up to 1.5 while fading out over 10
                        // frames; it stops once both axes sit at 1.5 and alpha is exactly 0.
                        if (currentSizeXB + speed < 1.5f)
                        {
                            currentSizeXB += speed;
                        }
                        else
                        {
                            currentSizeXB = 1.5f;
                        }
                        if (currentSizeYB + speed < 1.5f)
                        {
                            currentSizeYB += speed;
                        }
                        else
                        {
                            currentSizeYB = 1.5f;
                        }
                        fixSize();
                        alphaTime++;
                        alphaClamp = Mathf.Clamp01(alphaTime / 10f);
                        objUISprite.alpha = Mathf.SmoothStep(1f, 0f, alphaClamp);
                        if (currentSizeXB >= 1.5f && currentSizeYB >= 1.5f)
                        {
                            if (objUISprite.alpha == 0f)
                            {
                                isUpdate = false;
                                Ani4Stop();
                            }
                        }
                        break;
                }
            }
        }

        private void fixSize()
        {
            if (isUpdate)
            {
                if (currentCardAni == CardAniState.FORE)
                {
                    textSizeF.x = currentSizeXF;
                    textSizeF.y = currentSizeYF;
                    gameObject.transform.localScale = textSizeF;
                }
                if (currentCardAni == CardAniState.BACK)
                {
                    textSizeB.x = currentSizeXB;
                    textSizeB.y = currentSizeYB;
                    gameObject.transform.localScale = textSizeB;
                }
            }
        }

        private void fixAngles()
        {
            if (isUpdate)
            {
                cardRotate.x = currentSizeXF;
                cardRotate.y = currentSizeYF;
                gameObject.transform.localScale = textSizeF;
            }
        }

        /// <summary>
        /// Starts the path for this card's side from its current working scale. cardNum 21 and 22
        /// each switch the sprite to a fixed name first; any other number keeps the sprite as it
        /// is.
        /// </summary>
        public void Ani1Play(int cardNum)
        {
            if (cardNum == 21)
            {
                objUISprite.spriteName = "z20_big";
            }
            else if (cardNum == 22)
            {
                objUISprite.spriteName = "z21_big";
            }
            // alphaTime is cleared only by Reset, so without a Reset between plays the fade
            // continues from where the last one ended.
            isAnimationPlay = true;
            if (currentCardAni == CardAniState.FORE)
            {
                currentSizeXF = textSizeF.x;
                currentSizeYF = textSizeF.y;
                currentAniState = 1;
            }
            if (currentCardAni == CardAniState.BACK)
            {
                currentSizeXB = textSizeB.x;
                currentSizeYB = textSizeB.y;
                currentAniState = 4;
            }

            isUpdate = true;
        }

        public void Ani1Stop()
        {
            currentAniState = 2;
            time = 0;
        }

        /// <summary>
        /// Starts the spin, launches the parent JumpAni for a FORE card and turns scale writes back
        /// on for case 3.
        /// </summary>
        public void Ani2Stop()
        {
            currentAniState = 3;
            if (currentCardAni == CardAniState.FORE)
            {
                jumpAni.setStart();
            }
            isUpdate = true;
        }

        /// <summary>
        /// Ani3Stop and Ani4Stop both return the card to idle and stop Update; neither restores
        /// scale, rotation or alpha, which is left to Reset.
        /// </summary>
        public void Ani3Stop()
        {
            currentAniState = 0;
            isUpdate = false;
            isAnimationPlay = false;
        }

        public void Ani4Stop()
        {
            currentAniState = 0;
            isUpdate = false;
            isAnimationPlay = false;
        }

        /// <summary>
        /// Returns the card to its Init state: rotation 0, alpha 0 so the card is hidden, the
        /// cached scale and, for FORE, the JumpAni parent's cached position. It leaves
        /// currentAniState and isAnimationPlay unchanged.
        /// </summary>
        public void Reset()
        {
            time = 0f;
            alphaTime = 0f;
            currentAnglesZ = 0f;
            cardRotate.z = currentAnglesZ;
            gameObject.transform.localEulerAngles = cardRotate;
            objUISprite.alpha = 0f;
            if (currentCardAni == CardAniState.FORE)
            {
                textSizeF = resetSizeF;
                gameObject.transform.localScale = textSizeF;
                jumpAni.transform.localPosition = resetJumpAniPos;
            }
            if (currentCardAni == CardAniState.BACK)
            {
                textSizeB = resetSizeB;
                gameObject.transform.localScale = textSizeB;
            }
        }
    }
}
