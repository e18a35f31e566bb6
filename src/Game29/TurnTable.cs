/*
 * Animates a wheel and its needle. Set grows both from nothing while turning the wheel to zero,
 * Play spins the wheel several turns and settles it on a target angle with a damped swing, and End
 * fades both out. tick drives every phase and must be called every frame; it does nothing until
 * Set or Play turns m_bPlay on, and OverTurn turns it off. Finish is raised once, when the spin
 * settles.
 */
using UnityEngine;

namespace Game29
{
    public class TurnTable : MonoBehaviour
    {
        public delegate void Delegate();

        public Delegate Finish;

        public enum enuStatus
        {
            NO_ACTION,
            START,
            ROTATE,
            SLOWDOWN,
            STOP,
            END
        }

        public enuStatus m_Status;

        public GameObject m_TurnTable;

        public GameObject m_Needle;

        /// <summary>
        /// Fifteen stop angles 24 degrees apart, going round the wheel in the negative direction;
        /// getLightTarGet indexes it directly, so only 0 to 14 are valid.
        /// </summary>
        float[] m_LightTableTarGet = new float[] { 0, -24, -48, -72, -96, -120, -144, -168, 168, 144, 120, 96, 72, 48, 24 };

        int Timer;
        float speed;
        float m_Alpha;

        Vector3 m_v3Size = new Vector3(0, 0, 0); 

        float scale = 0.01f;

        Vector3 m_v3Rotate = new Vector3(0, 0, 0);

        /// <summary>
        /// Spin sub-phase: 0 turns 1.5 degrees a tick for 10 ticks, 1 accelerates, and 2 swings to
        /// rest; Play starts at 1.
        /// </summary>
        int m_iRotateStatus = -1;

        float m_fTarget;
        float m_fFinal;
        float m_fSHMDegree;
        float m_fTotalRotate;
        float m_fSHMSpeed;

        bool m_bPlay;

        

        public void tick()
        {
            if (!m_bPlay)
            {
                return;
            }

            if (m_Status == enuStatus.NO_ACTION)
            {
                return;
            }                        

            // The growth step grows 1.5 times per tick and is added to size and alpha; once any of
            // them passes 1, all are pinned at 1. The wheel turns from -45 toward 0 with a speed
            // that grows 1.2 times per tick from 0.1, and reaching 0 ends the phase even if growth
            // is unfinished.
            if (m_Status == enuStatus.START)
            {
                scale *= 1.5f;
                m_v3Size.x += scale;
                m_v3Size.y += scale;
                m_v3Size.z += scale;
                m_Alpha += scale;

                if (m_v3Size.x > 1 || m_v3Size.y > 1 || m_v3Size.z > 1 || m_Alpha > 1)
                {
                    m_v3Size.x = 1;
                    m_v3Size.y = 1;
                    m_v3Size.z = 1;
                    m_Alpha = 1;
                }

                speed *= 1.2f;

                if (m_v3Rotate.z < 00)
                {
                    m_v3Rotate.z += speed;
                }
                else
                {
                    m_v3Rotate.z = 0;
                    m_Status = enuStatus.NO_ACTION;
                }

                m_TurnTable.transform.localScale = m_v3Size;
                m_Needle.transform.localScale = m_v3Size;

                m_TurnTable.GetComponent<UISprite>().alpha = m_Alpha;
                m_Needle.GetComponent<UISprite>().alpha = m_Alpha;

                m_TurnTable.transform.localEulerAngles = m_v3Rotate;
            }
            else if (m_Status == enuStatus.ROTATE)
            {
                if (m_iRotateStatus == 0)
                {
                    Timer++;

                    m_v3Rotate.z -= 1.5f;

                    if (Timer == 10)
                    {
                        m_iRotateStatus = 1;
                        Timer = 0;
                    }

                    m_TurnTable.transform.localEulerAngles = m_v3Rotate;
                }
                else if (m_iRotateStatus == 1)
                {
                    Timer++;

                    // The first tick only measures: m_fTotalRotate starts as the negated current
                    // angle and the rotation step is zeroed, so Rotate below does nothing this
                    // tick.
                    if (Timer == 1)
                    {
                        m_v3Rotate.z = 0;
                        m_fSHMDegree = 0;
                        m_fTotalRotate = -m_TurnTable.transform.localEulerAngles.z;
                    }
                    else if(Timer > 1)
                    {
                        // Speed grows 1.3 times per tick until it is at least 20, then is held at
                        // 30; from 1 that takes 12 growth steps.
                        if (speed < 20)
                        {
                            speed *= 1.3f;
                        }
                        else
                        {
                            speed = 30;
                        }

                        // m_fTotalRotate counts the negative rotation applied so far. When the
                        // next step would reach m_fFinal, the spin hands over to the settle phase,
                        // using the current speed as its swing size.
                        if (m_fTotalRotate - speed <= m_fFinal)
                        {
                            m_fSHMSpeed = speed;
                            m_iRotateStatus = 2;
                            SoundManager.GetInstance.StopMusic(0);
                            AudioSource a = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(13), false);
                        }
                        else
                        {
                            if (speed > 0)
                            {
                                m_v3Rotate.z = -speed;

                                m_fTotalRotate -= speed;
                            }
                        }
                    }                  
                    
                    // Rotate applies m_v3Rotate as a relative turn each tick, whereas the other
                    // phases set absolute angles.
                    m_TurnTable.transform.Rotate(m_v3Rotate);
                }
                else if (m_iRotateStatus == 2)
                {
                    m_fSHMDegree++;
                    // The swing shrinks to 0.7 of its size each tick around m_fFinal. Starting
                    // from 30, it falls below 0.1 on the 16th tick, when the wheel snaps to
                    // m_fTarget and Finish is raised.
                    m_fSHMSpeed *= 0.7f;

                    m_v3Rotate.z = m_fFinal - m_fSHMSpeed * Mathf.Cos(m_fSHMDegree);

                    m_TurnTable.transform.localEulerAngles = m_v3Rotate;

                    if (m_fSHMSpeed < 0.1)
                    {
                        m_fTotalRotate = m_fFinal;
                        m_v3Rotate.z = m_fTarget;
                        m_TurnTable.transform.localEulerAngles = m_v3Rotate;
                        m_Status = enuStatus.NO_ACTION;
                        Timer = 0;

                        if (Finish != null)
                        {
                            Finish();
                        }
                    }
                }
            }
            else if (m_Status == enuStatus.END)
            {
                // Fades both sprites by 0.05 per tick, about 20 ticks from 1, and leaves alpha at
                // 0.01 rather than 0 when done.
                m_Alpha -= 0.05f;

                m_TurnTable.GetComponent<UISprite>().alpha = m_Alpha;
                m_Needle.GetComponent<UISprite>().alpha = m_Alpha;

                if (m_Alpha <= 0)
                {
                    m_Status = enuStatus.NO_ACTION;
                    m_Alpha = 0.01f;

                    m_TurnTable.GetComponent<UISprite>().alpha = m_Alpha;
                    m_Needle.GetComponent<UISprite>().alpha = m_Alpha;
                }
            }
        }

        /// <summary>
        /// Sets zero size and alpha, a wheel angle of -45, and the start values for the growth step
        /// and turn speed that the START phase expects.
        /// </summary>
        public void Init()
        {
            m_v3Size.x = 0;
            m_v3Size.y = 0;
            m_v3Size.z = 0;
            m_Alpha = 0;
            scale = 0.01f;
            speed = 0.1f;
            m_v3Rotate.z = -45;
            m_TurnTable.transform.localScale = m_v3Size;
            m_Needle.transform.localScale = m_v3Size;
            m_TurnTable.GetComponent<UISprite>().alpha = m_Alpha;
            m_Needle.GetComponent<UISprite>().alpha = m_Alpha;
            m_TurnTable.transform.localEulerAngles = m_v3Rotate;
        }

        /// <summary>
        /// Resets the visuals with Init and enables tick, so the following ticks play the START
        /// phase.
        /// </summary>
        public void Set()
        {
            m_Status = enuStatus.START;

            Init();
            m_bPlay = true;
        }

        public void End()
        {
            m_Alpha = 1;

            m_Status = enuStatus.END;
        }

        /// <summary>
        /// target：對準隔壁燈的位置 因為隔壁燈會亮
        /// count：轉幾圈
        /// </summary>
        public void Play(float target, int count)
        {
            // m_fFinal is the target moved count whole turns in the negative direction: a target
            // of -24 with count 3 gives -1104.
            m_Status = enuStatus.ROTATE;

            m_iRotateStatus = 1;
            Timer = 0;
            m_fFinal = target + count * -360;
            m_fTarget = target;

            speed = 1;

            AudioSource a = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(12), false);

            SoundManager.GetInstance.PlayMusic(SoundManager.GetInstance.GetSound(10), 0);
            m_bPlay = true;
        }

        /// <summary>
        /// Stops tick from running any phase and puts the wheel back at zero; the status is left as
        /// it was.
        /// </summary>
        public void OverTurn()
        {
            m_bPlay = false;
            m_TurnTable.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        public float getLightTarGet(int index)
        {
            return m_LightTableTarGet[index];
        }
    }
}
