/*
 * Runs one horizontally scrolling reel made of two sprites, with frame1 kept one item width to the
 * left of frame0. Each time the offset reaches that width, the pair shifts back and frame1 takes a
 * new icon. Spin starts state 1, which accelerates. Stop switches to state 2, which slows down
 * until the next wrap loads finalIcon. State 3 bounces around the resting point before setting
 * runFinish. Update drives all movement once per frame, and Reset must run before a spin because
 * only Reset clears runFinish.
 */
using System;
using UnityEngine;

namespace Game39
{
    public class RunHorizontalSlot : MonoBehaviour
    {
        private Vector3 mainItemPosition = Vector3.zero;
        private Vector3 subItemPosition = Vector3.zero;
        /// <summary>
        /// Width of one icon in local units; it is both the wrap threshold and the rest offset.
        /// </summary>
        private int m_ItemSize = 172;

        private UISprite frame0;
        private UISprite frame1;

        private Transform iconRoot;

        private float m_Speed;
        
        private float Accelerator = 10f;

        private string iconHead = "icon_";

        /// <summary>
        /// Random.Range with int arguments excludes the maximum, so random icons are 3..8.
        /// </summary>
        private int minIndex = 3;
        private int maxIndex = 9;

        private int animateCounter;
        /// <summary>
        /// 0 idle, 1 spinning, 2 stopping, 3 bouncing; only Update, Spin and Stop change it.
        /// </summary>
        private int GridStatus;
        private int finalIcon;
        private bool runFinish;

        private void Start()
        {
            iconRoot = gameObject.transform.Find("IconRoot");
            frame0 = iconRoot.Find("PicIcon0").GetComponent<UISprite>();
            frame1 = iconRoot.Find("PicIcon1").GetComponent<UISprite>();
            Reset();
        }

        private int frame0Icon;
        private int frame1Icon;
        private int tempr;

        /// <summary>
        /// Set once stopping starts, so the next wrap loads finalIcon instead of a random icon.
        /// </summary>
        private bool toFinalSignal;
        /// <summary>
        /// True after finalIcon is loaded; MoveRelative then stops wrapping, so the reel ends on
        /// that icon.
        /// </summary>
        private bool finalChanged;

        // Update is called once per frame
        private void Update()
        {
            if (GridStatus == 0) // 停止状态
            {
                return;
            }

            if (GridStatus == 1) // 等待结束 转动中
            {
                // Speed rises by 10 per frame from Spin's -15, so the reel briefly moves backwards
                // (-5, then 5, 15) before reaching the cap of 40.
                m_Speed = m_Speed + Accelerator;
                if (m_Speed > 40)
                {
                    m_Speed = 40;
                }

                mainItemPosition.x += m_Speed;
                MoveRelative();
            }
            else if (GridStatus == 2) // 停止
            {
                if (finalChanged)
                {
                    mainItemPosition.x += m_Speed;
                    MoveRelative();
                    // After the final wrap, frame1 holding finalIcon sits at x 0 once the main
                    // offset reaches 172.
                    if (mainItemPosition.x >= m_ItemSize)
                    {
                        AudioSource auSource = SoundManager.GetInstance.PlayOnce(13);
                        SoundManager.GetInstance.StopLoop(10);
                        GridStatus = 3;

                        Shaking();
                    }
                }
                else
                {
                    toFinalSignal = true;
                    // Speed decays 10% per frame with a floor of 5, so the reel always reaches the
                    // next wrap.
                    m_Speed = m_Speed * 0.9f;
                    if (m_Speed < 5)
                    {
                        m_Speed = 5;
                    }

                    mainItemPosition.x += m_Speed;
                    MoveRelative();
                }
            }
            else if (GridStatus == 3)
            {
                // Each call multiplies speed by 0.65; starting from 5 it drops below 0.2 after
                // eight calls.
                Shaking();
                if (m_Speed < 0.2f)
                {
                    GridStatus = 0;
                    runFinish = true;
                }
            }
        }

        double degree;

        private void Shaking()
        {
            m_Speed *= 0.65f;
            // Oscillates around the rest offset of 172 with an amplitude equal to the shrinking
            // speed; degree advances one radian per call and is reset to 0 at the final wrap, so
            // the first bounce starts at sin 0.
            mainItemPosition.x = (float) (m_ItemSize + m_Speed * Math.Sin(degree));
            degree++;
            MoveRelative();
        }

        public void Spin(int stopIcon)
        {
            toFinalSignal = false;
            finalChanged = false;
            finalIcon = stopIcon;
            m_Speed = -15;
            GridStatus = 1;
        }

        public void Stop()
        {
            // Ignored unless spinning, so a repeated Stop, or a Stop before Spin, does nothing.
            if (GridStatus != 1)
            {
                return;
            }

            GridStatus = 2;
        }

        public bool CheckSlotStop()
        {
            return runFinish;
        }

        public void Reset()
        {
            // Random starting faces; offset 0 places frame0 at the rest position.
            frame0Icon = UnityEngine.Random.Range(minIndex, maxIndex);
            frame1Icon = UnityEngine.Random.Range(minIndex, maxIndex);
            frame0.spriteName = iconHead + frame0Icon;
            frame1.spriteName = iconHead + frame1Icon;
            m_Speed = 1;
            runFinish = false;
            mainItemPosition = Vector3.zero;
            MoveRelative();
        }

        private void MoveRelative()
        {
            if (mainItemPosition.x >= m_ItemSize)
            {
                if (!finalChanged)
                {
                    // Wrap: frame0 takes frame1's icon and frame1 receives a new one.
                    mainItemPosition.x -= m_ItemSize;
                    frame0Icon = frame1Icon;
                    if (!toFinalSignal)
                    {
                        // 随机结果1
                        do
                        {
                            // Repeats until the new icon differs from the one just shifted into
                            // frame0, so neighbouring faces never match.
                            tempr = UnityEngine.Random.Range(minIndex, maxIndex);
                        } while (tempr == frame1Icon);
                    }
                    else
                    {
                        degree = 0;
                        tempr = finalIcon;
                        finalChanged = true;
                    }

                    frame1Icon = tempr;

                    frame0.spriteName = iconHead + frame0Icon;
                    frame0.alpha = 1;

                    frame1.spriteName = iconHead + frame1Icon;
                }
            }

            // frame1 always trails one item width behind frame0.
            subItemPosition.x = mainItemPosition.x - m_ItemSize;
            frame0.transform.localPosition = mainItemPosition;
            frame1.transform.localPosition = subItemPosition;
        }
    }
}
