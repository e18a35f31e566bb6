/*
 * Runs the rating effect. PlayStart starts a coroutine on the shared CoroutineMgr host; it grows
 * the background ebg to scale 1 in steps of 0.07, plays sound 15 after 0.13 seconds, then starts
 * the four RateTxt words 0.08 seconds apart. Each word, when done, reports through Game32Main's
 * rateEffect to WaitWordAniDone, and isWordAniDone turns true on the fourth report. Reset restores
 * the background scale, the words and the count for the next play.
 */
using UnityEngine;
using System.Collections;

namespace Game32 {

    public class RateEffect : MonoBehaviour {
        public GameObject ebg;
        public RateTxt w1;
        public RateTxt w2;
        public RateTxt w3;
        public RateTxt w4;
        [HideInInspector]
        public bool isAnimationPlay = false;
        [HideInInspector]
        public bool isWordAniDone;
        /// <summary>
        /// Counted up by WaitWordAniDone and cleared only by Reset. The test is for exactly 4, so
        /// without Reset between plays the count passes 4 and isWordAniDone stays false.
        /// </summary>
        public int wordAniDoneNum;
        public bool isShow;
        Vector3 ebgSize = new Vector3(0,0,0);
        Vector3 resetEbgSize = new Vector3(0, 0, 0);
        private float timer;
        private float rate = 0.033333333f;
        private float speed = 0.07f;
        private int currentAniState;
        private float currentSizeX;
        private float currentSizeY;
        private bool isUpdate;

        void Start() {
            ebgSize = ebg.transform.localScale;
            resetEbgSize = ebgSize;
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
                        // The stop reads the previous step's scale. E.g. from 0.9 the steps are
                        // 0.97, then clamped 1, then this stop.
                        if (ebgSize.x >= 1 && ebgSize.y >= 1)
                        {
                            Ani1Stop();
                            isUpdate = false;
                        }

                        if ((ebgSize.x + speed) < 1)
                        {
                            currentSizeX += speed;
                        }
                        else
                        {
                            currentSizeX = 1;
                        }

                        if ((ebgSize.y + speed) < 1)
                        {
                            currentSizeY += speed;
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
                ebgSize.x = currentSizeX;
                ebgSize.y = currentSizeY;
                ebg.transform.localScale = ebgSize;
            }
        }

        /// <summary>
        /// Background growth is driven by Update once isAnimationPlay is set; the waits only time
        /// the sound and the word starts.
        /// </summary>
        IEnumerator AniPlay()
        {
            isWordAniDone = false;

            isAnimationPlay = true;
            currentSizeX = ebgSize.x;
            currentSizeY = ebgSize.y;
            currentAniState = 1;
            isUpdate = true;
            yield return new WaitForSeconds(0.13f);

            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(15), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound,0f,1);
            yield return new WaitForSeconds(0.1f);

            w1.AniPlay();
            yield return new WaitForSeconds(0.08f);

            w2.AniPlay();
            yield return new WaitForSeconds(0.08f);

            w3.AniPlay();
            yield return new WaitForSeconds(0.08f);

            w4.AniPlay();
        }

        void Ani1Stop()
        {
            currentAniState = 0;
            isUpdate = false;
            isAnimationPlay = false;
        }    

        public void WaitWordAniDone() {
            wordAniDoneNum++;
            if (wordAniDoneNum == 4)
            {
                isWordAniDone = true;
            }
        }
        public void Reset()
        {
            wordAniDoneNum = 0;
            ebgSize = resetEbgSize;
            ebg.transform.localScale = ebgSize;
            w1.Reset();
            w2.Reset();
            w3.Reset();
            w4.Reset();
        }

        public void PlayStart()
        {
            // The coroutine runs on the CoroutineMgr host rather than this object, so it ends if
            // that host is destroyed, not when this object is disabled.
            CoroutineMgr.Instangce.StartCoroutine(AniPlay());
        }
    }
}
