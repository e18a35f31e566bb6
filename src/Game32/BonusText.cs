/*
 * Grows the attached object's scale from its scene scale up to 1 on x and y as soon as it starts.
 * It steps by 0.1 about thirty times a second, then stops. Start records the starting scale so
 * Reset can restore it, and AniPlay reruns the growth from whatever scale is current.
 */
using UnityEngine;

namespace Game32 {
    public class BonusText : MonoBehaviour {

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
            AniPlay();
        }

        void Update() {
            if (isAnimationPlay)
            {
                timer += Time.deltaTime;
                // rate is one thirtieth of a second. At most one step runs per frame, and the
                // leftover time stays in timer, so a slow frame delays steps rather than skipping
                // them.
                if (timer > rate) {
                    timer = (rate > 0) ? timer - rate : 0;
                    if (currentAniState==0)
                    {
                        return;
                    }
                    if (currentAniState == 1)
                    {
                        // The stop test reads the scale written on the previous step, so growth
                        // ends one step after reaching 1. E.g. from 0.85 the steps are 0.95, then
                        // clamped 1, then this stop, where isUpdate false keeps fixSize from
                        // writing again.
                        if (textSize.x >= 1 && textSize.y >= 1)
                        {
                            Ani1Stop();
                            isUpdate = false;
                        }
                        if((textSize.x + speed) < 1) {
                            currentSizeX += speed;
                        }
                        else {
                            currentSizeX = 1;
                        }
                        if ((textSize.y + speed) < 1) {
                            currentSizeY += speed;
                        }
                        else {
                            currentSizeY = 1;
                        }
                        fixSize();
                    } 
                }
            }
        }

        void fixSize() {
            if (isUpdate)
            {
                textSize.x = currentSizeX;
                textSize.y = currentSizeY;
                this.gameObject.transform.localScale = textSize;
            }
        }

        public void AniPlay() {
            isAnimationPlay = true;
            currentSizeX = textSize.x;
            currentSizeY = textSize.y;
            currentAniState = 1;
            isUpdate = true;
        }

        void Ani1Stop() {
            currentAniState = 0;
            isUpdate = false;
            isAnimationPlay = false;
        }

        public void Reset() {
            // Only the scale is restored; a later AniPlay starts the growth again from it.
            textSize = resetSize;
            this.gameObject.transform.localScale = textSize;
        }
    }
}
