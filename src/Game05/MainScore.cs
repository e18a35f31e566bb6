/*
 * Shows a score as a row of digit sprites and animates the whole widget through a small state
 * machine driven by Update. SetScore makes sure enough digit objects exist, hides them all and
 * starts RunScore, which lays out and shows one digit per character and then calls Ani1Play.
 * Update then grows the scale toward 1.3, Ani1Stop hands over to settling back to 1.0, and
 * Ani4Stop parks the state at 2, where Update does nothing. Ani2Play fades, moves and shrinks the
 * score away, and Ani3Stop restores the scale and position captured in Start and leaves the widget
 * invisible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game05
{
    /// <summary>
    /// 主顯示分數
    /// </summary>
    public class MainScore : MonoBehaviour
    {
        public GameObject baseNum;

        [HideInInspector]
        public int currentScore;// 暫存的分數
        [HideInInspector]
        public bool isRunScoreSuccess;//數字動畫跑完
        /// <summary>
        /// Pool of digit objects, grown by SetScore and never shrunk; entries beyond the current
        /// score's length stay hidden after Reset.
        /// </summary>
        private List<PerNum> numObjs = new List<PerNum>();
        private UIWidget objUIWidget;

        /// <summary>
        /// Working scale: Update reads it to decide when a phase ends, and fixSize copies the
        /// current size values into it and onto the transform.
        /// </summary>
        private Vector3 textSize = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 resetSize = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 textPos = new Vector3(0.0f, 0.0f, 0.0f);
        private Vector3 resetPos = new Vector3(0.0f, 0.0f, 0.0f);

        private float time = 0.0f;
        /// <summary>
        /// 0 idle, 1 growing, 4 settling to 1.0, 2 holding, 3 flying away; only states 1, 3 and 4
        /// have work in Update.
        /// </summary>
        private int currentAniState = 0;

        // 自訂位置
        private Vector2 startPos = Vector2.zero;
        /// <summary>
        /// Target local position for state 3; the Vector3 literal is converted to a Vector2,
        /// dropping z.
        /// </summary>
        private Vector2 endPos = new Vector3(-90.0f, -400.0f, 0.0f);
        private float speed = 50.0f;

        // 自訂尺大小
        private float currentSizeX;
        private float currentSizeY;

        // 自訂透明度
        private float alphaTime = 0.0f;
        private float alphaDuration = 5.0f;
        private float alphaClamp;
        private float startAlpha = 1.0f;

        /// <summary>
        /// Gates fixSize so scale changes reach the transform only while a phase is running.
        /// </summary>
        private bool isUpdate = false;
        [HideInInspector]
        public bool isAnimationPlay = false;

        private void Start()
        {
            baseNum.SetActive(false);
            objUIWidget = gameObject.GetComponent<UIWidget>();

            // 取得原始大小
            textSize = gameObject.transform.localScale;
            // Kept so Ani3Stop can restore the scale and position the widget had when it started.
            resetSize = textSize;

            // 取得原始位置
            textPos = gameObject.transform.localPosition;
            resetPos = textPos;

            startPos.x = resetPos.x;
            startPos.y = resetPos.y;
        }

        private void Update()
        {
            // 播放動畫
            if (isAnimationPlay == true && currentAniState != 0)
            {
                // 放大
                if (currentAniState == 1)
                {
                    // The end test reads the scale from before this frame's step, so from a start
                    // scale of 1.0 the frames give 1.2, then 1.3, and the third frame switches to
                    // state 4; Ani1Stop sets isUpdate again, so that frame's clamped 1.3 is still
                    // applied.
                    if (textSize.x >= 1.3f && textSize.y >= 1.3f)
                    {
                        isUpdate = false;
                        Ani1Stop();
                    }
                    if(textSize.x + 0.2f < 1.3f) currentSizeX += 0.2f;
                    else currentSizeX = 1.3f;
                    if (textSize.y + 0.2f < 1.3f) currentSizeY += 0.2f;
                    else currentSizeY = 1.3f;
                    fixSize();
                }
                // 縮小
                else if (currentAniState == 3)
                {
                    // 透明度
                    alphaTime++;
                    // Counts frames, not seconds: with alphaDuration 5 the alpha eases from
                    // startAlpha to 0 over five frames.
                    alphaClamp = Mathf.Clamp01(alphaTime / alphaDuration);
                    objUIWidget.alpha = Mathf.SmoothStep(startAlpha, 0, alphaClamp);

                    // 位置

                    if (transform.localPosition.x != endPos.x || transform.localPosition.y != endPos.y)
                    {
                        time++;

                        // MoveTowards is measured from the fixed startPos, so the widget moves 50
                        // units further each frame and lands exactly on endPos once time * speed
                        // covers the distance.
                        textPos = Vector2.MoveTowards(startPos, endPos, time * speed);

                        gameObject.transform.localPosition = textPos;
                    }
                    else if(textSize.x <= 0.0f && textSize.y <= 0.0f)
                    {
                        // Ending needs the position to be on endPos and both scale axes at 0; this
                        // check is the else branch of the move, so it runs on a frame after
                        // arrival.
                        isUpdate = false;
                        Ani3Stop();
                    }

                        // 尺寸
                    if(textSize.x - 0.2f > 0.0f)currentSizeX -= 0.2f;
                    else currentSizeX = 0.0f;
                    if(textSize.y - 0.2f > 0.0f)currentSizeY -= 0.2f;
                    else currentSizeY = 0.0f;
                    fixSize();
                }
                // 回復原大小
                else if (currentAniState == 4)
                {
                    // Shrinks 0.1 per frame toward 1.0; once at or below 1.0, Ani4Stop moves to
                    // the hold state and the step below is not applied because isUpdate was
                    // cleared.
                    if(textSize.x <= 1.0f && textSize.y <= 1.0f)
                    {
                        isUpdate = false;
                        Ani4Stop();
                    }

                    if (textSize.x -0.1f > 1.0f )currentSizeX -= 0.1f;
                    else  currentSizeX = 1.0f;
                    if (textSize.y - 0.1f > 1.0f )currentSizeY -= 0.1f;
                    else  currentSizeY = 1.0f;
                    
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
            // Phases step from the current scale, so the grow starts from wherever the last phase
            // left the widget.
            currentSizeX = textSize.x;
            currentSizeY = textSize.y;
            currentAniState = 1;
            isUpdate = true;
        }
        /// <summary>
        /// 分數放大結束，回復原大小
        /// </summary>
        public void Ani1Stop()
        {
            isUpdate = true;
            currentAniState = 4;
        }
        /// <summary>
        /// 分數停留畫面
        /// </summary>
        public void Ani4Stop()
        {
            // State 2 has no branch in Update, so the score stays at its size until Ani2Play.
            currentAniState = 2;
        }
        /// <summary>
        /// 縮小
        /// </summary>
        public void Ani2Play()
        {
            isUpdate = true;
            // Restarts the movement counter so MoveTowards begins again from startPos.
            time = 0.0f;
            currentAniState = 3;
        }
        /// <summary>
        /// 主分數重置
        /// </summary>
        public void Ani3Stop()
        {
            // Clears every counter and restores the captured scale and position; alpha is set to 0
            // and stays there until SetScore sets it back to 1.
            currentAniState = 0;
            isAnimationPlay = false;

            time = 0.0f;
            alphaTime = 0.0f;
            textSize = resetSize;
            currentSizeX = textSize.x;
            currentSizeY = textSize.y;
            textPos = resetPos;
            gameObject.transform.localScale = textSize;
            gameObject.transform.localPosition = textPos;

            objUIWidget.alpha = 0.0f;
        }
        /// <summary>
        /// 設置主分數
        /// </summary>
        /// <param name="score"></param>
        public void SetScore(long score)
        {
            var strScore = score.ToString();

            // Creates one digit object per missing character; a pool of 3 gets two more for 12345.
            while (numObjs.Count < strScore.Length)
            {
                numObjs.Add(new PerNum(NGUITools.AddChild(gameObject, baseNum), baseNum));
            }

            Reset();

            objUIWidget.alpha = 1.0f;

            // Runs on the shared CoroutineMgr instance rather than on this component.
            Coroutine tCoStartCameraAni = CoroutineMgr.GetInstance.StartCoroutine(RunScore(score));
        }
        /// <summary>
        /// 主顯示分數
        /// $$Score ：得分數
        /// </summary>
       
        public IEnumerator RunScore(long Score)
        {
            isRunScoreSuccess = false;
            long RewardCashScore = Score;
            // Centers the row at 100 units per digit: 3 digits start at -100 (giving -100, 0, 100)
            // and 4 digits start at -150.
            float artPosX = -(RewardCashScore.ToString().Length - 1) / 2.0f * 100;

            for (int i = 0; i < RewardCashScore.ToString().Length; i++)
            {
                numObjs[i].SetPosX(artPosX);
                artPosX += 100;
                numObjs[i].SetText(RewardCashScore.ToString().Substring(i, 1));
                numObjs[i].RePlay();
            }

            Ani1Play();

            // The layout and the start of the grow happen on the coroutine's first step; this
            // single yield then ends it.
            yield return null;
        }

        /// <summary>
        /// 清空畫面
        /// </summary>
        public void Reset()
        {
            // Hides every pooled digit and resets its sprite, including ones the next score will
            // not use.
            for (int i = 0; i < numObjs.Count; ++i)
            {
                numObjs[i].ReSet();
            }

        }
    }
}
