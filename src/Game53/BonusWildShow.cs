/*
 * Plays one grid cell's wild effect as a frame-counted state machine that BonusWildMgr polls
 * through m_enuStatus. Play(type) starts the explosion and, a few frames later, either the extend
 * effect (types 0 and 1) or a base animation (type 2 and up). The cell then idles until CheckEnd
 * lets it return to NoAction. PlayEnd fades the extend effect of type-0 cells, and Stop resets
 * everything. The cell number comes from the object name.
 */
using UnityEngine;
namespace Game53
{
    public class BonusWildShow : MonoBehaviour
    {
        public enum enuStatus
        {
            NoAction,
            Play,
            End,
            Idle
        }
        public delegate void VoidDelegate(int index);
        public enuStatus m_enuStatus = enuStatus.NoAction;

        public GameObject[] m_Ready;
        public GameObject m_Explosion;
        public GameObject m_Extend;
        public UISprite m_ExtendFx;
        public GameObject[] m_WildxBase;
        int m_iTimer = 0;
        int m_iIndex = 0;
        int m_iType = 0;

        public VoidDelegate onChange;
        int m_iNo;
		/// <summary>
		/// False while a base animation is playing; the Idle and End states wait for it before
		/// returning to NoAction.
		/// </summary>
		bool CheckEnd=true;
        void Awake()
        {
            m_Ready[0].GetComponent<FrameAni>().onAniEnd = ReadyLoop;
            m_WildxBase[0].GetComponent<FrameAni>().onAniEnd = onBaseEnd;
            m_WildxBase[1].GetComponent<FrameAni>().onAniEnd = onBaseEnd;

            // An object named WildShow7 yields 7, and an unparsable name leaves 0.
            int.TryParse(transform.name.Replace("WildShow", string.Empty),out m_iNo);
        }
       
        void Update()
        {
            if (m_enuStatus == enuStatus.NoAction)
                return;
            else if (m_enuStatus == enuStatus.Play)
            {
				// The index advances on even ticks, so it reaches 4 at tick 6, the seventh Update
				// after Play.
				if (m_iTimer % 2 == 0)
				{
                    m_iIndex++;
                    if (m_iIndex == 4)
                    {
                        if (m_iType >= 2)
                        {
                            // Types 2 and 3 use base 0, and types 4 and 5 use base 1. The base
                            // animation's end calls onBaseEnd, which sets CheckEnd again.
                            m_WildxBase[m_iType / 2 - 1].SetActive(true);
                            Invoke("DelaySound", 0.3f);
                            CheckEnd = false;                        
                        }
                        else
                        {
                            ShowReady(false);
                            m_Extend.SetActive(true);
                            CheckEnd = true;                        
                        }
                        if(onChange != null)
                        {
                            onChange(m_iNo);
                        }
                        m_enuStatus = enuStatus.Idle;
                    }
				}
                m_iTimer++;
            }
            else if (m_enuStatus == enuStatus.End)
            {
                m_iTimer++;
                // Fades over 10 ticks, for example alpha 0.5 at tick 5. The state ends on a later
                // tick only once CheckEnd allows it.
                m_ExtendFx.alpha = Mathf.Lerp(1.0f, 0.0f, m_iTimer / 10.0f);
                if (m_iTimer == 10)
                {
                    m_ExtendFx.alpha = 0;
                }
                else if (m_iTimer > 10 && CheckEnd)
                {
                    m_enuStatus = enuStatus.NoAction;
                    m_iTimer = 0;
                }
            }
            else if(m_enuStatus == enuStatus.Idle && CheckEnd)
            {
                m_enuStatus = enuStatus.NoAction;
                m_iTimer = 0;
            }
        }

        void DelaySound()
        {
            // Cancelling every pending DelaySound call means several Plays within 0.3 seconds give
            // a single sound.
            CancelInvoke("DelaySound");
            SoundMgr.m_Instance.PlaySound(8);
        }

        void ReadyLoop()
        {
            // The first ready animation hands over to the looping second one when it ends.
            m_Ready[1].SetActive(true);
        }

        public void ShowReady(bool show = true)
        {
            m_Ready[0].SetActive(show);
            // Always hides the second stage, so the ready sequence restarts from the first.
            m_Ready[1].SetActive(false);
        }

        void onBaseEnd()
        {
            CheckEnd = true;
        }

        public void Play(int type)
        {
            m_enuStatus = enuStatus.Play;
            m_iTimer = 0;
            m_iIndex = 0;
            m_iType = type;
            if (m_iType == 0)
            {
                m_ExtendFx.gameObject.SetActive(true);
            }
            m_Explosion.SetActive(true);
        }

        public void PlayEnd()
        {
            // Only type 0 has an extend effect to fade.
            if (m_iType == 0)
            {
                m_enuStatus = enuStatus.End;
                m_iTimer = 0;
            }
        }

        public void Stop()
        {
            m_enuStatus = enuStatus.NoAction;
            // Type -1 makes a later PlayEnd do nothing until the next Play.
            m_iType = -1;
            m_iTimer = 0;
            m_iIndex = 0;
            m_ExtendFx.alpha = 1.0f;
            m_Explosion.SetActive(false);
            m_Extend.SetActive(false);
            m_ExtendFx.gameObject.SetActive(false);
            ShowReady(false);
            m_WildxBase[0].SetActive(false);
            m_WildxBase[1].SetActive(false);
            CheckEnd = true;
        }
    }
}
