/*
 * Counts a score up on screen as a row of digit sprites. SetScore stores the target, makes sure
 * enough digit objects exist, hides them and starts RunScore on the shared CoroutineMgr, which
 * redraws the rising value every 0.03 seconds until it reaches the target and then sets
 * isRunScoreSuccess. Ani1Play and Update grow the widget's scale by 0.1 per frame up to 1.0, after
 * which Ani1Stop ends the animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game05
{
    public class ShowScore : MonoBehaviour
    {
        // $$: Reel 的 Prefab
        public GameObject mBaseNum;

        [HideInInspector]
        public int currentScore;// 暫存的分數
        [HideInInspector]
        public bool isRunScoreSuccess;
        /// <summary>
        /// Horizontal distance between digit centres, used to center the row.
        /// </summary>
        public int spacing = 80;          // 每個Sprite間距離
        private List<PerNum> numObjs = new List<PerNum>();
        private float fWaitTime = 0.03f;
        private UIWidget objUIWidget;
        public UIWidget bonusScore;
        /// <summary>
        /// Scale captured in Start; the grow starts from it and stops once both axes reach 1.0.
        /// </summary>
        private Vector3 textSize = new Vector3(0.0f, 0.0f, 0.0f);

        private int currentAniState = 0;

        // 自訂尺大小
        private float currentSizeX;
        private float currentSizeY;

        private bool isUpdate = false;

        private bool isAnimationPlay = false;

        private void Start()
        {
            mBaseNum.SetActive(false);
            objUIWidget = gameObject.GetComponent<UIWidget>();
            textSize = gameObject.transform.localScale;
        }

        private void Update()
        {
            if (isAnimationPlay == true)
            {
                if (currentAniState == 0)
                {
                    isAnimationPlay = false;
                    return;
                }
                // 放大
                else if (currentAniState == 1)
                {
                    // The end test reads the previous frame's scale; once it reaches 1.0, Ani1Stop
                    // clears isUpdate, so the clamp below changes only the field and the transform
                    // keeps its last value.
                    if (textSize.x >= 1.0f && textSize.y >= 1.0f)
                    {
                        isUpdate = false;
                        Ani1Stop();
                    }
                    if (textSize.x < 1.0f) currentSizeX += 0.1f;
                    else textSize.x = 1.0f;
                    if (textSize.y < 1.0f) currentSizeY += 0.1f;
                    else textSize.y = 1.0f;
                    fixSize();
                }
            }
        }
        /// <summary>
        /// 控制放大縮小
        /// </summary>
        private void fixSize()
        {
            if (isUpdate == true)
            {
                textSize.x = currentSizeX;
                textSize.y = currentSizeY;
                gameObject.transform.localScale = textSize;
            }
        }
        /// <summary>
        /// 分數放大
        /// </summary>
        public void Ani1Play()
        {
            isAnimationPlay = true;
            currentSizeX = textSize.x;
            currentSizeY = textSize.y;
            // Makes the bonusScore widget fully visible when the grow begins.
            bonusScore.alpha = 1;
            currentAniState = 1;
            isUpdate = true;
        }
        /// <summary>
        /// 分數放大結束
        /// </summary>
        public void Ani1Stop()
        {
            currentAniState = 0;
            isUpdate = false;
            isAnimationPlay = false;
        }

        /// <summary>
        /// 設置數字
        /// </summary>
        /// <param name="score"></param>
        public void SetScore(int score)
        {
            var strScore = score.ToString();
            currentScore = score;

            // Creates one digit object per missing character; the pool is never shrunk.
            while (numObjs.Count < strScore.Length)
            {
                numObjs.Add(new PerNum(NGUITools.AddChild(gameObject, mBaseNum), mBaseNum));
            }

            Reset();

            PlayBonusScoreAni();
        }

        public void PlayBonusScoreAni()
        {
            objUIWidget.alpha = 1;
            Coroutine tCoStartCameraAni = CoroutineMgr.GetInstance.StartCoroutine(RunScore());
        }
        /// <summary>
        /// 主顯示分數
        /// $$Score ：得分數
        /// </summary>
        /// <returns></returns>
        public IEnumerator RunScore()
        {
            isRunScoreSuccess = false;
            int currentValue = 0;
            int move = 0; // 當前數值累加
            // currentScore doubles as the loop flag: it is zeroed once the target is shown, ending
            // the loop after the final wait. A target of 0 or below skips the loop, so nothing is
            // shown and isRunScoreSuccess stays false.
            while (currentScore > 0)
            {
                // Step is a twentieth of the target, at least 1: 1000 counts up by 50 in 20 steps
                // of 0.03 s, while 7 counts by 1 in 7 steps.
                move = currentScore / 20; // 累加值，到達 currentScore 所需分為  20 次
                if (move < 1) move = 1;

                // 已達目標分數
                if (currentValue >= currentScore)
                {
                    currentValue = currentScore;
                }
                else if (currentValue + move > currentScore)
                 {
                    currentValue = currentScore;
                }
                else
                {
                    currentValue += move;
                }

                // Re-centres every step because the digit count can grow while counting; with
                // spacing 80, going from 95 to 100 moves the first digit from -40 to -80.
                var artPosX = -(currentValue.ToString().Length - 1) / 2.0f * spacing;

                for (int i = 0; i < currentValue.ToString().Length; i++)
                {
                    numObjs[i].SetPosX(artPosX);
                    artPosX = artPosX + spacing;
                    numObjs[i].SetText(currentValue.ToString().Substring(i, 1));
                    numObjs[i].RePlay();
                }
                // Digits are overwritten in place each step; the value only rises, so no extra
                // digit ever needs hiding.
                if (currentValue == currentScore)
                {
                    isRunScoreSuccess = true;
                    currentScore = 0;
                }
                yield return new WaitForSeconds(fWaitTime);

            }
        }

        /// <summary>
        /// 清空畫面
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < numObjs.Count; ++i)
            {
                numObjs[i].ReSet();
            }

        }

    }
}
