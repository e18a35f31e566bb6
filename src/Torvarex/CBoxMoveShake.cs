/*
 * Animates four bonus chests inside a UI panel. Start caches each chest's widget, inner sprite,
 * position tween, frame animation and Animator from children named box0..box3 and
 * boxAni0..boxAni3. setAniPlay chooses the active chest, and that index is what every later call
 * acts on. PlayAlphaDown drops the chest into its slot while fading it in, and startMoveBox flies
 * it along a Bezier curve to the panel centre. tick must be called from outside once per step; it
 * drives the frame animations, the flight and the fade. m_FUNStart fires when a flight starts and
 * m_FUNEnd fires when the drop tween ends.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Torvarex
{
    public class CBoxMoveShake : MonoBehaviour
    {
        public delegate void FUNDEF_End();
        public event FUNDEF_End m_FUNEnd = null;
        public delegate void FUNDEF_Start(int index);
        public event FUNDEF_Start m_FUNStart = null;
        public CBoxMultipleNum m_boxNum;
        
        /// <summary>
        /// Slot positions of the four chests in this object's local space. PlayAlphaDown uses each
        /// y as the drop target, and setStart uses the slot as the start of the flight.
        /// </summary>
        private Vector2[] m_pos = { new Vector2(-263.5f, -179), new Vector2(-100, -177), new Vector2(71.5f, -160.5f), new Vector2(230, -168) };
        public float alphaDuration = 15;
        private UIWidget[] aryMoveBox = new UIWidget[4];
        private UISprite[] aryBoxPic = new UISprite[4];
        private CAnimate[] m_boxAni = new CAnimate[4];
        private List<string[]> m_listPicName = new List<string[]>();
        
        private Vector2[] aryPos;
        private Vector2 movePos;
        private bool m_bPlay = false;
        private bool bFly = false;
        private bool bAlpha = false;
        /// <summary>
        /// Index of the chest that PlayAlphaDown, OnTweenFinish, setStart, MoveEnd and tick act on.
        /// setAniPlay sets it and Reset returns it to 0.
        /// </summary>
        private int iMoveIndex = 0;
        /// <summary>
        /// iTick counts tick calls for both the flight and the fade, and each active branch adds
        /// one per call.
        /// </summary>
        private int i, iTick;
        private float alphaClamp;

        private Vector2 m_PosTarget = new Vector2(0, 0);
        private Animator[] boxAnimator = new Animator[4];
        private TweenPosition[] m_tween = new TweenPosition[4];
        void Start()
        {
            m_boxNum = GetComponent<CBoxMultipleNum>();
            m_listPicName = new List<string[]>();
            string[] aryRewardName = new string[4] { "bonus_props_5_a_", "bonus_props_3_a_", "bonus_props_4_a_", "bonus_props_6_a_" };
            
            for (int i = 0; i < 4; i++)
            {
                string[] aryPic = new string[15];
                for (int index = 0; index < aryPic.Length; index++)
                {
                    // Builds 15 frame names per chest with a two-digit suffix; for example, chest
                    // 0 frame 7 is bonus_props_5_a_07.
                    string tempPic = aryRewardName[i] + index.ToString("00");
                    if (tempPic != null) aryPic[index] = tempPic;
                }
                m_listPicName.Add(aryPic);
            }

            // 4개
            for (int i = 0; i < 4; i++)
            {
                aryMoveBox[i] = transform.Find("box" + i.ToString()).GetComponent<UIWidget>();
                aryMoveBox[i].gameObject.SetActive(false);
                aryBoxPic[i] = transform.Find("box" + i.ToString() + "/box" + i.ToString()).GetComponent<UISprite>();
                m_tween[i] = aryMoveBox[i].GetComponent<TweenPosition>();
                m_tween[i].enabled = false;
                // Every chest's tween reports to the same OnTweenFinish, which finds its chest
                // through iMoveIndex, so that index must not change until the tween ends.
                m_tween[i].SetOnFinished(OnTweenFinish);

                m_boxAni[i] = transform.Find("boxAni"+i.ToString()).GetComponent<CAnimate>();
                
                boxAnimator[i] = aryMoveBox[i].GetComponent<Animator>();

                
                // 나머지
                UISprite m_sprite = m_boxAni[i].GetComponent<UISprite>();
                m_boxAni[i].setInitAnimate(m_sprite, false, 2, 2.0f, 30, false);
                m_boxAni[i].setPicStr(m_listPicName[i], true, false, true);
                m_boxAni[i].stop();
                m_boxAni[i].gameObject.SetActive(false);

                CEvent cEvent = aryMoveBox[i].gameObject.AddComponent<CEvent>();
                // The CEvent added to each chest calls MoveEndCloseBox, which hides the inner
                // sprite of the chest at iMoveIndex.
                cEvent.m_FUNFinish += new CEvent.FUNDEF_FINISH(MoveEndCloseBox);
            }
            
            // Only the first clip of chest 0's controller is edited. Clips are shared assets, so
            // chests that share that controller also get the event at 0.6 s. It is added only if
            // the clip does not already have it.
            AnimationClip[] clips = boxAnimator[0].runtimeAnimatorController.animationClips;
            AnimationEvent pretimeEvent = new AnimationEvent();
            {   // 0.6초에 애미메이션 이벤트를 넣어준다.
                pretimeEvent = new AnimationEvent();
                pretimeEvent.time = 0.6f;
                pretimeEvent.functionName = "onEventFinish";
                if (!System.Array.Exists(clips[0].events, e => e.functionName == "onEventFinish"))
                    clips[0].AddEvent(pretimeEvent);
            }
        }

        public void setAniPlay(int index)
        {
            // Besides choosing the chest, this turns on m_bPlay, after which tick advances all
            // four frame animations, not only this one.
            iMoveIndex = index;
            m_boxAni[index].play();
            SoundManager.GetInstance.PlayFxSound(19);
            m_bPlay = true;
        }

        public void StopBoxAni()
        {
            for (i = 0; i < 4; i++) m_boxAni[i].stop();
        }

        public void PlayAlphaDown()
        {
            // Chests 0 to 2 get sprite depth 8 and chest 3 gets 9. MoveEnd restores the same
            // values after tick has raised the depth to 29 during a flight.
            if (iMoveIndex <= 2)
            {
                aryBoxPic[iMoveIndex].depth = 8;
            }
            else
            {
                aryBoxPic[iMoveIndex].depth = 9;
            }
            aryBoxPic[iMoveIndex].gameObject.SetActive(true);
            aryMoveBox[iMoveIndex].gameObject.SetActive(true);
            aryMoveBox[iMoveIndex].alpha = 0.01f;
            m_PosTarget.x = m_pos[iMoveIndex].x;
            m_PosTarget.y = 0;
            // The tween runs at the slot's x from y 0 down to the slot's y in 0.3 s with ease-in;
            // for example, chest 1 moves from (-100, 0) to (-100, -177).
            m_tween[iMoveIndex].from = new Vector3(m_pos[iMoveIndex].x, 0, 1);
            m_tween[iMoveIndex].to = new Vector3(m_pos[iMoveIndex].x, m_pos[iMoveIndex].y, 1);
            m_tween[iMoveIndex].duration = 0.3f;
            m_tween[iMoveIndex].enabled = false;
            m_tween[iMoveIndex].style = UITweener.Style.Once;
            m_tween[iMoveIndex].method = UITweener.Method.EaseIn;
            m_tween[iMoveIndex].ResetToBeginning();
            m_tween[iMoveIndex].PlayForward();
            // Alpha starts at 0.01, and the bAlpha branch of tick raises it to 1.
            alphaClamp = 0;
            iTick = 0;
            bAlpha = true;
        }

        void OnTweenFinish()
        {
            aryMoveBox[iMoveIndex].alpha = 0.01f;
            aryMoveBox[iMoveIndex].gameObject.SetActive(false);
            // Setting both tween ends to the current value and rewinding leaves the tween holding
            // its present position until PlayAlphaDown sets new ends.
            m_tween[iMoveIndex].SetStartToCurrentValue();
            m_tween[iMoveIndex].SetEndToCurrentValue();
            m_tween[iMoveIndex].ResetToBeginning();
            SoundManager.GetInstance.PlayFxSound(35);
            if (m_FUNEnd != null) m_FUNEnd();
        }

        public void MoveEndCloseBox()
        {
            aryBoxPic[iMoveIndex].gameObject.SetActive(false);
        }

        public void MoveEnd()
        {
            aryMoveBox[iMoveIndex].alpha = 0.01f;
            aryBoxPic[iMoveIndex].gameObject.SetActive(false);
            if (iMoveIndex <= 2)
            {
                aryBoxPic[iMoveIndex].depth = 8;
            }
            else
            {
                aryBoxPic[iMoveIndex].depth = 9;
            }
            boxAnimator[iMoveIndex].SetTrigger("stay");
        }
        
        
        /// <summary>
        /// Puts all four chests back in their slots and hides them, then stops the flight and the
        /// frame-animation ticking.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < 4; i++)
            {
                aryMoveBox[i].transform.localPosition = m_pos[i];
                aryMoveBox[i].gameObject.SetActive(false);
            }
            iMoveIndex = 0;
            iTick = 0;
            m_bPlay = false;
            bFly = false;
        }

        /// <summary>
        /// Only resets the multiplier numbers kept by CBoxMultipleNum on the same object.
        /// </summary>
        public void GameOver()
        {
            m_boxNum.Reset();
        }

        public void startMoveBox()
        {
            Vector2 mover = m_pos[iMoveIndex];
           setStart(mover, 0);
        }

        /// <summary>
        /// Places the chest at iMoveIndex fully visible at StartPos and sets up the curve to (0,
        /// 0). tick then draws the flight over 13 steps.
        /// </summary>
        private void setStart(Vector3 StartPos, int index)
        {
            aryBoxPic[iMoveIndex].gameObject.SetActive(true);                                  // 스무크 박스 켜자
            aryMoveBox[iMoveIndex].alpha = 1;
            aryMoveBox[iMoveIndex].gameObject.SetActive(true);
            aryMoveBox[iMoveIndex].transform.localPosition = StartPos;

            Vector2 EndPos = new Vector2(0, 0);
            // The shared control point sits 20 right of the midpoint and 200 above the start. For
            // chest 0, starting at (-263.5, -179), it is (-111.75, 21).
            Vector2 M_p = new Vector2((StartPos.x + EndPos.x) / 2 + 20, StartPos.y + 200);
            // Chest 0 spreads its inner control points 50 either side of M_p, so they are
            // (-161.75, 21) and (-61.75, 21). Chests 1 and 2 put both points on M_p, and chest 3
            // shifts them 150 and 100 to the left.
            if (iMoveIndex == 0)
            {
                aryPos = new[] { new Vector2(StartPos.x, StartPos.y), new Vector2(M_p.x - 50, M_p.y), new Vector2(M_p.x + 50, M_p.y), new Vector2(EndPos.x, EndPos.y) };  // curve
            }
            else if (iMoveIndex == 1 || iMoveIndex == 2)
            {
                aryPos = new[] { new Vector2(StartPos.x, StartPos.y), new Vector2(M_p.x, M_p.y), new Vector2(M_p.x, M_p.y), new Vector2(EndPos.x, EndPos.y) };  // curve
            }
            else
            {
                aryPos = new[] { new Vector2(StartPos.x, StartPos.y), new Vector2(M_p.x-150, M_p.y), new Vector2(M_p.x-100, M_p.y), new Vector2(EndPos.x, EndPos.y) };  // curve
            }
            if (m_FUNStart != null) m_FUNStart(iMoveIndex);
            iTick = 0;
            bFly = true;
        }

        /// <summary>
        /// Evaluates the cubic Bezier through four points in power form, separately for y and x: c
        /// = 3(P1 - P0), b = 3(P2 - P1) - c, a = P3 - P0 - c - b, and p = a t^3 + b t^2 + c t + P0.
        /// At t = 0 it returns P0 and at t = 1 it returns P3. aryPos needs at least four entries.
        /// </summary>
        public static Vector2 getPointBezier(ref Vector2[] aryPos, float t)
        {
            Vector2 p;
            float temp, ay, by, cy, dy;
            float temp2, ax, bx, cx, dx;

            //y
            cy = 3 * (aryPos[1].y - aryPos[0].y);
            by = 3 * (aryPos[2].y - aryPos[1].y) - cy;
            ay = aryPos[3].y - aryPos[0].y - cy - by;
            //-------------------     
            temp = t * t;
            temp2 = temp * t;
            p.y = (ay * temp2) + (by * temp) + (cy * t) + (aryPos[0].y);
            //----------------------------------------            
            cx = 3 * (aryPos[1].x - aryPos[0].x);
            bx = 3 * (aryPos[2].x - aryPos[1].x) - cx;
            ax = aryPos[3].x - aryPos[0].x - cx - bx;
            //--------------------------
            p.x = (ax * temp2) + (bx * temp) + (cx * t) + (aryPos[0].x);
            return p;
        }

        public void tick()
        {
            if(m_bPlay)
            {
                for (int i = 0; i < 4; i++)
                {
                    m_boxAni[i].tick();
                }
            }
            // One flight step per call with t = iTick / 13. The first call already uses t = 1/13,
            // because setStart placed the chest at t = 0. On the 13th call the chest reaches (0,
            // 0), the flight stops and the Animator gets the move trigger.
            if (bFly)
            {
                iTick++;
                
                // From the second step the inner sprite's depth goes above the 8 or 9 it had at
                // rest.
                if(iTick == 2)
                {
                    aryBoxPic[iMoveIndex].depth = 29;
                }
                movePos = getPointBezier(ref aryPos, iTick / 13.0f);
                aryMoveBox[iMoveIndex].transform.localPosition = new Vector3(movePos.x, movePos.y, 0);
                
                if (iTick >= 13)
                {
                    bFly = false;
                    iTick = 0;
                    boxAnimator[iMoveIndex].SetTrigger("move");

                }
            }
            if (bAlpha)
            {
                iTick++;
                // The fade maps iTick / alphaDuration through smoothstep 3t^2 - 2t^3. With 15,
                // tick 5 gives t = 1/3 and alpha about 0.26, and tick 15 gives exactly 1, which
                // ends the fade.
                alphaClamp = Mathf.Clamp01(iTick / alphaDuration);
                aryMoveBox[iMoveIndex].alpha = Mathf.SmoothStep(0, 1, alphaClamp);
                
                if(aryMoveBox[iMoveIndex].alpha >= 1)
                {
                    bAlpha = false;
                }
            }
        }
    }
}
