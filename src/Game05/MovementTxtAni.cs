/*
 * Drives a frame-counted scale and alpha animation on a UISprite through a small state machine,
 * advancing one step per Update call rather than per second. State 1 shrinks the scale toward 1
 * (or 1.05) while fading in, then either idles or hands off to state 3. State 2 waits 5 frames
 * before entering state 3. State 3 fades out, and in the complete variant also grows the scale
 * toward 3.2, then stops playback. isCompleteAni, set by Ani1Play and Reset, selects the variant
 * in both states.
 */
using UnityEngine;

namespace  Game05
{
    public class MovementTxtAni : MonoBehaviour
    {
        private float time = 0;
        private float alphaTime = 0;
        private int currentAniState;
        private Vector3 textSize= new Vector3(0,0,0);
        private Vector3 resetSize = new Vector3(0, 0, 0);
        /// <summary>
        /// Scale units removed per frame in state 1; from scale 2 at 0.25 the sequence is 1.75,
        /// 1.5, 1.25, then clamps to 1.
        /// </summary>
        public float speed = 0.25f;
        /// <summary>
        /// Counted in frames: state 1 reaches full fade-in when alphaTime reaches this value.
        /// </summary>
        public float alphaDuration = 20f;
        private float startAlpha = 0.2f;
        private float currentSizeX;
        private float currentSizeY;

        /// <summary>
        /// Gates fixSize, so scale is written only while an animation step wants it.
        /// </summary>
        private bool isUpdate = false;
        [HideInInspector]
        public bool isAnimationPlay = false;
        private float alphaClamp;
        private UISprite movementSprite;
        /// <summary>
        /// True selects the shrink-to-1-then-idle path; false selects shrink-to-1.05 followed by
        /// the plain fade-out of state 3.
        /// </summary>
        private bool isCompleteAni = true;

        public void Start()
        {
            movementSprite = transform.gameObject.GetComponent<UISprite>();
            // Vector3 is a struct, so resetSize keeps its own copy of the starting scale for
            // Reset.
            textSize = transform.gameObject.transform.localScale;
            resetSize = textSize;
        }

        private void Update()
        {
            if(isAnimationPlay)
            {
                if (currentAniState == 0)
                {
                    time = 0;
                }
                else if(currentAniState == 1)
                {
                    // alphaTime is not zeroed by Ani1Play, so the fade resumes from whatever count
                    // Reset or the last state-3 entry left.
                    alphaTime += 1;
                    alphaClamp = Mathf.Clamp01(alphaTime / alphaDuration);
                    
                    movementSprite.alpha  = Mathf.SmoothStep((float)startAlpha,1, alphaClamp);

                    if (isCompleteAni) // Ani1 Max size 1
                    {
                        if(currentSizeX - speed > 1)
                        {
                            currentSizeX -= speed;
                        }
                        else
                        {
                            currentSizeX = 1;
                        }

                        if (currentSizeY - speed > 1)
                        {
                            currentSizeY -= speed;
                        }
                        else
                        {
                            currentSizeY = 1;
                        }
                        fixSize();

                        if (currentSizeX <= 1 && currentSizeY <= 1)
                        {
                            // With default values alpha passes 0.9 when alphaTime reaches 16: t =
                            // 0.8, SmoothStep gives 0.2 + 0.8 * 0.896, about 0.92, so the fade,
                            // not the shrink, usually decides when this state ends.
                            if(movementSprite.alpha>0.9f)
                            {
                                isUpdate = false;
                                Ani1Stop();
                            }
  
                        }
                    }
                    else
                    {
                        // Max size 1.05
                        if (currentSizeX - speed > 1.05f)
                        {
                            currentSizeX -= speed;
                        }
                        else
                        {
                            currentSizeX = 1.05f;
                        }

                        if (currentSizeY - speed > 1.05f)
                        {
                            currentSizeY -= speed;
                        }
                        else
                        {
                            currentSizeY = 1.05f;
                        }
                        fixSize();
                        if (currentSizeX <= 1.05f && currentSizeY <= 1.05f)
                        {
                            if (movementSprite.alpha > 0.9f)
                            {
                                isUpdate = false;
                                Ani1Stop();
                            }
                        }
                    }
                }
                else if(currentAniState == 2)
                {
                    // Counts 5 frames before switching to the fade-out of state 3.
                    time += 1;
                    if(time > 5)
                    {

                        Ani2Stop();
                    }
                }
                else if (currentAniState == 3)
                {
                    if (isCompleteAni)
                    {
                        alphaTime += 1;
                        // SmoothStep returns exactly 0 at t = 1, so alpha hits the equality test
                        // below once alphaTime reaches 6; the scale from 1 reaches 3.2 after 5
                        // frames (1.5, 2, 2.5, 3, 3.2).
                        alphaClamp = Mathf.Clamp01(alphaTime / 6);

                        movementSprite.alpha = Mathf.SmoothStep((float)0.8f, 0, alphaClamp);
                        if (currentSizeX + 0.5f < 3.2f)
                        {
                            currentSizeX += 0.5f;
                        }
                        else
                        {
                            currentSizeX = 3.2f;
                        }
                        if (currentSizeY + 0.5f < 3.2f)
                        {
                            currentSizeY += 0.5f;
                        }
                        else
                        {
                            currentSizeY = 3.2f;
                        }
                        fixSize();


                        if (currentSizeX >= 3.2f && currentSizeY >=3.2f)
                        {
                            if(movementSprite.alpha == 0)
                            {
                                isUpdate = false;
                                Ani3Stop();
                            }
                        }
                    }
                    else
                    {
                        alphaTime += 1;
                        // Starting at 1.2 keeps alpha above 1 for the early frames, so the sprite
                        // stays fully opaque before visibly fading over the 25 frames.
                        alphaClamp = Mathf.Clamp01(alphaTime / 25);

                        movementSprite.alpha = Mathf.SmoothStep((float)1.2f, 0, alphaClamp);
                        if (movementSprite.alpha == 0)
                        {
                            isUpdate = false;
                            Ani3Stop();
                        }
                    }
                }
            }
        }

        private void fixSize()
        {
            if(isUpdate)
            {
                textSize.x = currentSizeX;
                textSize.y = currentSizeY;
                transform.gameObject.transform.localScale = textSize;
            }
        }

        public void Ani1Play(bool _isAllAni)
        {
            // The shrink starts from textSize, which holds the last scale fixSize or Ani3Play
            // wrote, or the starting scale after Start or Reset.
            isCompleteAni = _isAllAni;
            isAnimationPlay = true;
            currentSizeX = textSize.x;
            currentSizeY = textSize.y;
            currentAniState = 1;
            isUpdate = true;
        }

        public void Ani1Stop()
        {
            movementSprite.alpha = 1;
            // The complete variant ends here; the other variant restarts the fade counters so
            // state 3 fades out from zero.
            if (isCompleteAni)
            {
                isUpdate = false;
                currentAniState = 0;

            }
            else
            {
                alphaTime = 0;
                alphaClamp = 0;
                isUpdate = true;
                currentAniState = 3;
            }
        }

        public void Ani2Stop()
        {
            currentAniState = 3;
            time = 0;
            alphaTime = 0;
            alphaClamp = 0;
            isUpdate = true;
        }

        /// <summary>
        /// Writes scale 1 directly instead of through fixSize, and keeps the current isCompleteAni,
        /// so the prior Ani1Play or Reset decides which state-3 branch runs.
        /// </summary>
        public void Ani3Play()
        {
            currentSizeX = 1;
            currentSizeY = 1;
            textSize.x = currentSizeX;
            textSize.y = currentSizeY;
            transform.gameObject.transform.localScale = textSize;
            time = 0;
            alphaTime = 0;
            alphaClamp = 0;
            isUpdate = true;
            isAnimationPlay = true;
            currentAniState = 3;
        }


        public void Ani3Stop()
        {
            currentAniState = 0;
            isUpdate = false;
            isAnimationPlay = false;
        }

        public void SetSprite(int movementIndex)
        {
            // Leaving alpha at startAlpha matches the value state 1 fades in from.
            movementSprite.alpha = startAlpha;
            movementSprite.spriteName = string.Format("fight_w{0}", movementIndex);
        }


        /// <summary>
        /// Zeroes counters and alpha, restores the starting scale and selects the complete variant,
        /// but leaves currentAniState and isAnimationPlay unchanged.
        /// </summary>
        public void Reset()
        {
            isCompleteAni = true;
            movementSprite.alpha = 0;
            time = 0;
            alphaTime = 0;
            alphaClamp = 0;
            textSize = resetSize;
            transform.gameObject.transform.localScale = textSize;
        }
    }
}
