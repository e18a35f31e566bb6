/*
 * Brings a text object in by scaling it up at a fixed point, holds it, then shrinks it away and
 * restores its starting transform, all advanced by tick, which a caller must invoke each frame.
 * AniPlay places the object at (-96, -50) at zero scale and sets m_bStart. The next ten tick calls
 * grow the scale by 0.1 each, paced by calls rather than the 1/30 s clock; ReadyEnd then sets
 * scale 1 and, through Ani2Stop, starts the stepped state machine at state 3. State 3 waits, state
 * 4 shrinks the scale to zero, and Ani4Stop restores the values recorded in Start and stops
 * stepping. m_fCurrentPos and m_fCurrentSize reach the transform only through fixPositioning and
 * fixSize while m_bUpdate is set.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Valravik
{
    public class GameOverTextAni : MonoBehaviour
    {
        Vector3 m_vecTextPos = new Vector3(0.0F, 0.0F, 0.0F);

        private float m_fTimer;
        /// <summary>
        /// One step of the state machine, 1/30 s.
        /// </summary>
        private float m_fRate = 1.0f / 30.0f / 1.0f; // 1sec * 1, 1sec * 2, 1sec * 5 ...
        private float m_fTime;

        private int m_iCurrentAniState;
        private float m_fCurrentPosX;
        private float m_fCurrentPosY;
        private float m_fCurrentSizeX;
        private float m_fCurrentSizeY;

        /// <summary>
        /// Gate for fixPositioning and fixSize; while false they write nothing.
        /// </summary>
        private bool m_bUpdate = false;
        private bool m_bAnimationPlay = false;

        Vector3 m_vecResetPos = new Vector3(0.0F, 0.0F, 0.0F);

        Vector3 m_VecTextSize = new Vector3(0.0F, 0.0F, 0.0F);
        Vector3 m_VecResetSize = new Vector3(0.0F, 0.0F, 0.0F);


        Vector2[] m_aryPos;
        private int m_iTick = 0;
        /// <summary>
        /// Set by setStart; while true, each tick grows the scale by one increment.
        /// </summary>
        public bool m_bStart = false;

        private float fScale = 0;

        // Use this for initialization
        private void Start()
        {
            m_vecTextPos = gameObject.transform.localPosition;
            m_vecResetPos = m_vecTextPos;

            m_VecTextSize = gameObject.transform.localScale;
            m_VecResetSize = m_VecTextSize;
        }

        // Bezier Curve algorithm, return Vector2.
        public static Vector2 getPointBezier(ref Vector2[] aryPos, float t)
        {
            // Evaluates a cubic Bezier curve in polynomial form a·t³ + b·t² + c·t + P0; t=0 gives
            // P0, and t=1 gives P0 + a + b + c, which equals P3. aryPos needs at least four
            // points, and t is not clamped.
            float ax, bx, cx;
            float ay, by, cy;
            float tSquared, tCubed;
            Vector2 result;
            cx = 3.0f * (aryPos[1].x - aryPos[0].x);
            bx = 3.0f * (aryPos[2].x - aryPos[1].x) - cx;
            ax = aryPos[3].x - aryPos[0].x - cx - bx;
            cy = 3.0f * (aryPos[1].y - aryPos[0].y);
            by = 3.0f * (aryPos[2].y - aryPos[1].y) - cy;
            ay = aryPos[3].y - aryPos[0].y - cy - by;

            tSquared = t * t;
            tCubed = tSquared * t;
            result.x = (ax * tCubed) + (bx * tSquared) + (cx * t) + aryPos[0].x;
            result.y = (ay * tCubed) + (by * tSquared) + (cy * t) + aryPos[0].y;
            return result;
        }

        private void setStart(Vector3 Pos)
        {
            // Change Scale and Location
            transform.localScale = new Vector2(0,0);
            transform.localPosition = Pos;

            // Point for Bezie
            Vector2 pointEnd = new Vector2(-96.0f, -50.0f);

            // With Pos equal to pointEnd, as AniPlay passes it, the midpoint and all four control
            // points coincide at (-96, -50).
            Vector2 pint3 = new Vector2((Pos.x + pointEnd.x) / 2,  (Pos.y + pointEnd.y) / 2);
            m_aryPos = new Vector2[] {
                new Vector2(Pos.x, Pos.y),
                new Vector2(pint3.x, pint3.y),
                new Vector2(pint3.x, pint3.y),
                new Vector2(pointEnd.x, pointEnd.y),
            };
            gameObject.SetActive(true);
            m_bStart = true;
        }

        private void ReadyEnd()
        {

            // The path's end point; the object is placed there at full scale before stepping
            // begins.
            Vector2 vecmPos = m_aryPos[3];

            transform.localPosition = new Vector3(vecmPos.x, vecmPos.y);
            transform.localScale = new Vector3(1.0f, 1.0f, 1);
            // Ani2Stop also sets m_bAnimationPlay, so stepping begins at state 3, bypassing states
            // 1 and 2.
            Ani2Stop();
        }

        // Play Body Animation
        public void tick()
        {
            if(m_bStart == true)
            {
                m_iTick++;
                // After the tenth call the scale is about 1.0; ReadyEnd then sets it to exactly 1
                // and the counters are cleared for the next run.
                fScale += 0.1f;

                transform.localScale = new Vector3(fScale, fScale, 1);
                if(m_iTick >= 10)
                {
                    m_bStart = false;
                    m_iTick = 0;
                    fScale = 0f;
                    ReadyEnd();
                }
            }


            // Can run in the same tick in which ReadyEnd turned stepping on.
            if (m_bAnimationPlay)
            {
                m_fTimer += Time.deltaTime;

                if (m_fTimer > m_fRate)
                {
                    m_fTimer = (m_fRate > 0) ? (m_fTimer - m_fRate) : (0.0f);

                    if (m_iCurrentAniState == 0)
                    {
                        m_fTime = 0.0f;
                    }
                    // State : 1
                    else if (m_iCurrentAniState == 1)
                    {
                        // Moves down 160 per step until the cached y is at or below 0, then
                        // Ani1Stop snaps to (-96, -50) and enters state 2.
                        if (m_vecTextPos.y > 0.0F)
                            m_fCurrentPosY -= 160.0f;
                        else
                        {
                            m_bUpdate = false;
                            Ani1Stop();
                        }
                        fixPositioning();
                    }
                    // State : 2
                    else if (m_iCurrentAniState == 2)
                    {
                        // Steps 1 to 7 raise y by 10 (70 in all); from step 8 it falls 20 per step
                        // until the cached y is at or below 0, then Ani2Stop snaps back and enters
                        // state 3.
                        ++m_fTime;

                        if (m_fTime > 0.0f && m_fTime < 8.0f)
                        {
                            m_fCurrentPosY += 10.0f;
                        }
                        else if (m_fTime >= 8.0f)
                        {
                            if (m_vecTextPos.y > 0.0F)
                                m_fCurrentPosY -= 20.0f;
                            else
                            {
                                m_bUpdate = false;
                                Ani2Stop();

                            }
                        }

                        fixPositioning();
                    }
                    // State : 3
                    else if (m_iCurrentAniState == 3)
                    {
                        ++m_fTime;

                        // Holds for 21 steps, about 0.7 s, before the shrink.
                        if (m_fTime > 20.0f)
                        {
                            Ani3Stop();
                        }
                    }
                    // State : 4
                    // Ani : "scale"
                    // Feature : scale 0 <=
                    else if (m_iCurrentAniState == 4)
                    {
                        // Tests the size fixSize wrote on the previous step, so the stop comes one
                        // step after zero. The rest of this step still runs after Ani4Stop, but
                        // m_bUpdate is then false, so fixSize keeps the restored scale.
                        if (m_VecTextSize.x <= 0.0F && m_VecTextSize.y <= 0.0F)
                        {
                            m_bUpdate = false;
                            Ani4Stop();
                        }

                        // Shrinks 0.15 per step and clamps to zero; from 1.0 it goes 0.85, 0.70,
                        // 0.55, 0.40, 0.25, about 0.10, then 0, seven steps in all.
                        if (m_VecTextSize.x - 0.15f > 0.0F)
                            m_fCurrentSizeX -= 0.15f;
                        else
                            m_fCurrentSizeX = 0.0f;

                        if (m_VecTextSize.y - 0.15f > 0.0F)
                            m_fCurrentSizeY -= 0.15f;
                        else
                            m_fCurrentSizeY = 0.0f;

                        fixSize();
                    }
                }
            }
        }

        private void fixSize()
        {
            if (m_bUpdate)
            {
                m_VecTextSize.x = m_fCurrentSizeX;
                m_VecTextSize.y = m_fCurrentSizeY;
                gameObject.transform.localScale = m_VecTextSize;
            }
        }

        private void fixPositioning()
        {
            if (m_bUpdate)
            {
                m_vecTextPos.x = m_fCurrentPosX;
                m_vecTextPos.y = m_fCurrentPosY;

                gameObject.transform.localPosition = m_vecTextPos;
            }
        }

        public void AniPlay()
        {
            m_fCurrentPosX = m_vecTextPos.x;
            m_fCurrentPosY = m_vecTextPos.y;

            Vector2 pointEnd = new Vector2(-96.0f, -50.0f);

            setStart( pointEnd);
        }

        private void Ani1Stop()
        {

            SetPosAndSize();

            m_fTime = 0.0f;
            m_iCurrentAniState = 2;
            m_bUpdate = true;
        }

        private void Ani2Stop()
        {
            m_bAnimationPlay = true;
            SetPosAndSize();

            m_fTime = 0.0f;
            m_iCurrentAniState = 3;
        }

        private void Ani3Stop()
        {
            m_fTime = 0.0f;
            // The shrink starts from m_VecTextSize, the last scale recorded by Start, Reset or
            // fixSize; ReadyEnd sets the transform to scale 1 without updating this field.
            m_fCurrentSizeX = m_VecTextSize.x;
            m_fCurrentSizeY = m_VecTextSize.y;
            m_iCurrentAniState = 4;
            m_bUpdate = true;
        }

        private void Ani4Stop()
        {
            m_fTime = 0.0f;

            // Restores the Start position and scale and clears m_bUpdate before stepping is turned
            // off.
            Reset();

            m_iCurrentAniState = 0;
            m_bAnimationPlay = false;
        }

        private void Reset()
        {
            m_vecTextPos = m_vecResetPos;

            gameObject.transform.localPosition = m_vecTextPos;

            m_VecTextSize = m_VecResetSize;
            gameObject.transform.localScale = m_VecTextSize;

            m_bUpdate = false;
        }

        // Set Position
        private void SetPosAndSize()
        {
            // Same point as the grow phase's end point, so the snap at the start of state 3 leaves
            // the object where it is.
            m_vecTextPos.x = -96.0f;
            m_vecTextPos.y = -50.0f;
            gameObject.transform.localPosition = m_vecTextPos;
            m_fCurrentPosX = m_vecTextPos.x;
            m_fCurrentPosY = m_vecTextPos.y;
        }
    }
}
