/*
 * Pops one rating word: from its scene scale it grows by 0.1 per step up to 1.3, then shrinks by
 * 0.07 per step down to 1, stepping about thirty times a second. When it settles, it reports to
 * the rateEffect held by Game32Main, which counts the four words. Start records the starting scale
 * so Reset can restore it.
 */
using UnityEngine;

namespace Game32 {

    public class RateTxt : MonoBehaviour
    {
        [HideInInspector]
        public bool isAnimationPlay = false;
        private Vector3 textSize = new Vector3(0, 0, 0);
        private Vector3 resetSize = new Vector3(0, 0, 0);
        private float timer;
        private float rate = 0.033333333f;
        private float speed = 0.1f;
        private int currentAniState;
        private float currentSizeX;
        private float currentSizeY;
        private bool isUpdate;

        void Start() {
            textSize = this.gameObject.transform.localScale;
            resetSize = textSize;
        }

        void Update()
        {
            if (isAnimationPlay)
            {
                timer += Time.deltaTime;
                if (timer > rate)
                {
                    timer = (rate > 0) ? timer - rate : 0;
                    if (currentAniState == 0)
                    {
                        return;
                    }
                    if (currentAniState == 1)
                    {
                        // Checks the scale written on the previous step, so the switch to
                        // shrinking comes one step after reaching 1.3. This step still writes 1.3
                        // because isUpdate stays true. E.g. from scale 1 the steps are 1.1, 1.2,
                        // clamped 1.3, then this switch.
                        if (textSize.x >= 1.3f && textSize.y >= 1.3f)
                        {
                            Ani1Stop();
                        }

                        if ((textSize.x + speed) < 1.3f)
                        {
                            currentSizeX += speed;
                        }
                        else
                        {
                            currentSizeX = 1.3f;
                        }

                        if ((textSize.y + speed) < 1.3f)
                        {
                            currentSizeY += speed;
                        }
                        else
                        {
                            currentSizeY = 1.3f;
                        }
                        fixSize();

                    }
                    else if (currentAniState == 2)
                    {
                        // Shrink phase: e.g. 1.3 goes about 1.23, 1.16, 1.09, 1.02, then clamps to
                        // 1. The next step finds 1 and ends, with isUpdate false so nothing more
                        // is written.
                        if (textSize.x <= 1 && textSize.y <= 1)
                        {
                            Ani2Stop();
                            isUpdate = false;
                        }

                        if ((textSize.x - 0.07f) > 1)
                        {
                            currentSizeX -= 0.07f;
                        }
                        else
                        {
                            currentSizeX = 1;
                        }

                        if ((textSize.y - 0.07f) > 1)
                        {
                            currentSizeY -= 0.07f;
                        }
                        else
                        {
                            currentSizeY = 1;
                        }

                        fixSize();
                    }
                }
            }
        }

        void fixSize()
        {
            if (isUpdate)
            {
                textSize.x = currentSizeX;
                textSize.y = currentSizeY;
                this.gameObject.transform.localScale = textSize;
            }
        }

        public void AniPlay()
        {
            isAnimationPlay = true;
            currentSizeX = textSize.x;
            currentSizeY = textSize.y;
            currentAniState = 1;
            isUpdate = true;
        }

        void Ani1Stop()
        {
            currentSizeX = 1.3f;
            currentSizeY = 1.3f;
            currentAniState = 2;
            isUpdate = true;
        }
        void Ani2Stop()
        {
            // Reports through the global instance rather than a parent reference; state 0
            // afterwards means each run reports once.
            Game32Main.GetInstance.rateEffect.WaitWordAniDone();
            currentAniState = 0;
            isUpdate = false;
            isAnimationPlay = false;
        }

        /// <summary>
        /// Restores only the scale; the state fields stay as they are until AniPlay sets them
        /// again.
        /// </summary>
        public void Reset() {
            textSize = resetSize;
            this.gameObject.transform.localScale = textSize;
        }
    }
}
