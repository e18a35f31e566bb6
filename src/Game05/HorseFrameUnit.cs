/*
 * Animates one horse in a row. After a wait of some frames it appears at x=600 and runs left at a
 * random speed until it reaches its end x: off screen at -600, or one of five columns. A horse
 * that runs off hands itself back to HorseFrameMachine through RemoveOuterObj. A horse sent to a
 * column plays its stop animation in a coroutine and then reports through ConfirmCompletion. Init
 * must run first, because the sprite it caches is used by every show and hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game05
{
    public class HorseFrameUnit : MonoBehaviour
    {
        public LayerState currentLayerState;
        public enum LayerState : int { Top = 0, Mid = 1, Bottom = 2 }
        private Vector3 currentPos = new Vector3(0, 0, 0);
        private Vector3 startPos = new Vector3(600, 0, 0);
        private Vector3 EndPos = new Vector3(0, 0, 0);
        private Vector3 OutfieldPos = new Vector3(-600, 0, 0);
        /// <summary>
        /// Frames already waited in state 1.
        /// </summary>
        private float time;
        /// <summary>
        /// 0 means idle, 1 means waiting horseWaitTime frames, and 2 means running.
        /// </summary>
        private int currentAniState;
        private float currentPosX;
        private bool isUpdate;
        /// <summary>
        /// Pixels moved per frame. Each run replaces it with Random.Range(18, 30), which gives
        /// 18..29.
        /// </summary>
        private float speed = 20f;
        public GSpriteAniCtrl horseRun;
        public GSpriteAniCtrl horseStop;
        public GSpriteAniCtrl frameAniCtrl;
        private UISprite horseStopSprite;
        private float horseWaitTime;
        /// <summary>
        /// Set by StartPlay when given a column and cleared only by Reset.
        /// </summary>
        private bool isResultHores;//終點時是否有特別表現
        [HideInInspector]
        public bool isAnimationPlay;

        public void Init()
        {
            currentPos = gameObject.transform.localPosition;
            horseStopSprite = horseStop.gameObject.GetComponent<UISprite>();
            frameAniCtrl.gameObject.SetActive(false);
        }

        void Update()
        {
            if (isAnimationPlay)
            {
                if (currentAniState == 0)
                    return;

                if (currentAniState == 1)
                {
                    time++;
                    if (time > horseWaitTime)
                        Ani2Play();
                }
                else if (currentAniState == 2)
                {
                    // Snaps to EndPos instead of overshooting. Example: at x=190 with speed 20,
                    // 170 is not above 174, so the position becomes exactly 174.
                    if (currentPosX - speed > EndPos.x)
                        currentPosX -= speed;   
                    else
                    {
                        currentPosX = EndPos.x;
                        Ani2Stop();
                    }

                    fixPositioning();
                }
            }
        }

        void fixPositioning()
        {
            if (isUpdate)
            {
                currentPos.x = currentPosX;
                gameObject.transform.localPosition = currentPos;
            }
        }

        /// <summary>
        /// index -1 sends the horse off screen. Index 0..4 gives x = -348 + index*174, that is
        /// -348, -174, 0, 174 or 348.
        /// </summary>
        public void StartPlay(int index, int waitTime)
        {
            if(index ==-1)
                EndPos = OutfieldPos;
            else
            {
                EndPos.x = -348 + (index * 174);
                isResultHores = true;
            }
            time = 0f;
            horseWaitTime = waitTime;
            isAnimationPlay = true;
            currentAniState = 1;
        }

        void Ani2Play()
        {
            // Each run starts from x=600, whatever position the unit had before.
            currentPos = startPos;
            currentPosX = currentPos.x;
            gameObject.transform.localPosition = currentPos;
            horseRunPlay(true);
            isAnimationPlay = true;
            speed = Random.Range(18, 30);
            currentAniState = 2;
            isUpdate = true;
            time = 0f;
        }

        /// <summary>
        /// A horse that ran off returns to the pool at once. A result horse stays in Inner and
        /// plays its stop sequence instead.
        /// </summary>
        public void Ani2Stop()
        {
            isAnimationPlay = false;
            currentAniState = 0;
            isUpdate = false;
            currentPos.x = currentPosX;
            gameObject.transform.localPosition = currentPos;
            horseRunPlay(false);
            if (!isResultHores)
                Game05Main.GetInstance.horseFrameMachine.RemoveOuterObj(this);
            else
                CoroutineMgr.GetInstance.StartCoroutine(Ani3Play(false));
        }

        public void HorseFootAniReplay()
        {
            SoundManager.GetInstance.PlayOnce((int)SoundManager.SoundDefine.horse_eat_sugar);
            horseStopPlay(true);
            FrameEffectPlay(true);
        }

        /// <summary>
        /// Started on CoroutineMgr. It checks every 0.1 s until the stop animation ends, then
        /// confirms.
        /// </summary>
        IEnumerator Ani3Play(bool replayHorseFootAni)
        {
            SoundManager.GetInstance.PlayOnce((int)SoundManager.SoundDefine.horse_eat_sugar);
            horseStopPlay(true);
            horseRun.Reset();
            while (!horseStop.bIsPlayEnd)
            {
                yield return new WaitForSeconds(0.1f);
            }
            if (isResultHores)
                Game05Main.GetInstance.horseFrameMachine.ConfirmCompletion(isResultHores, replayHorseFootAni);
        }

        /// <summary>
        /// true : 開啟跑步動畫
        /// false : 關閉跑步動畫
        /// </summary>
        /// <param name="isShow"></param>
        private void horseRunPlay(bool isShow)
        {
            if (isShow)
            {
                horseStopSprite.alpha = 0;
                horseRun.gameObject.SetActive(true);
                horseRun.bPlayOnce = true;
                horseRun.bAlwaysPlay = true;
                horseRun.enabled = true;
            }
            else horseRun.gameObject.SetActive(false);
        }

        /// <summary>
        /// true : 開啟停止動畫
        /// false : 關閉停止動畫
        /// </summary>
        /// <param name="isShow"></param>
        void horseStopPlay(bool isShow)
        {
            if (isShow)
            {
                horseStopSprite.alpha = 1;
                horseStop.Reset();
                horseStop.gameObject.SetActive(true);
                horseStop.bPlayOnce = true;
                horseStop.bStopAtOnce = true;
                horseStop.enabled = true;
            }
            else horseStopSprite.alpha = 0;
        }

        /// <summary>
        /// true : 開啟蹄上出現動畫
        /// false : 關閉蹄上出現動畫
        /// </summary>
        /// <param name="isShow"></param>
        public void FrameEffectPlay(bool isShow)
        {
            frameAniCtrl.gameObject.SetActive(isShow);
            frameAniCtrl.bPlayOnce = isShow;
        }

        /// <summary>
        /// Puts the unit back at x=600 with all animations hidden and its destination set to off
        /// screen.
        /// </summary>
        public void Reset()
        {
            isResultHores = false;
            EndPos = OutfieldPos;
            currentPos = startPos;
            currentPosX = currentPos.x;
            gameObject.transform.localPosition = currentPos;
            horseRunPlay(false);
            horseStopPlay(false);
            FrameEffectPlay(false);
        }
    }
}
