/*
 * Shows three rock widgets in a timed sequence and plays their impact sounds, counting Update
 * frames from PlayRock. Rock i appears on frame aryTime[i] (1, 7 and 15), and sounds are checked
 * on frames 33, 39 and 48. The child of each rock carries a CRockEvent that reports the rock's
 * index to OnRockEnd. When the last rock reports, Reset hides all rocks and stops both counters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Torvarex
{
    public class CRockAni : MonoBehaviour
    {
        List<CRockEvent> m_RockEvent;
         UIWidget[] m_rock = new UIWidget[3];
        int[] aryTime = new int[] { 1, 7, 15 };
        int[] arySoundTime = new int[] { 33, 39, 48 };
        int iTick;
        int iSoundTick;
        int iRockIndex;
        int iRockSoundIndex;
        bool m_bPlay;
        bool m_bSound;
        int m_iLast;
        // Start is called before the first frame update
        void Start()
        {
            m_RockEvent = new List<CRockEvent>();
            for (int i = 0;i< 3;i++)
            {
                m_rock[i] = transform.Find("rock" + i).GetComponent<UIWidget>();
                m_rock[i].gameObject.SetActive(false);
            }

            for(int i = 0;i< 3;i++)
            {
                UIWidget point = gameObject.transform.Find("rock" + i+ "/rock").GetComponent<UIWidget>();
                m_RockEvent.Add(point.gameObject.AddComponent<CRockEvent>());
                m_RockEvent[i].initRockEvent(i);
                m_RockEvent[i].m_FUNRock += OnRockEnd;
            }
        }
        public void PlayRock()
        {
            // Calls are ignored while rocks are still appearing. Once all three are shown, m_bPlay
            // is false and PlayRock restarts the sequence even if sounds are still pending.
            if (m_bPlay)
                return;
            // 2 for three rocks, so only the last rock's report resets the sequence.
            m_iLast = m_rock.Length-1;
            iTick = 0;
            iRockIndex = 0;
            iSoundTick = 0;
            iRockSoundIndex = 0;
            m_bPlay = true;
            m_bSound = true;
        }
        public void Reset()
        {
            iTick = 0;
            iSoundTick = 0;
            iRockIndex = 0;
            iRockSoundIndex = 0;
            m_iLast = 0;
            m_bPlay = false;
            m_bSound = false;
            for (int i = 0; i < 3; i++)
            {
                m_rock[i].gameObject.SetActive(false);
            }
        }

        void OnRockEnd(int index)
        {
            if (index == m_iLast)
                Reset();
        }

        // Update is called once per frame
        void Update()
        {
            if(m_bPlay)
            {
                iTick++;
                if(iTick == aryTime[iRockIndex])
                {
                    m_rock[iRockIndex].gameObject.SetActive(true);
                    iRockIndex++;
                }

                // The bound check follows the increment. After rock 2 appears on frame 15,
                // iRockIndex is 3 and playback stops before aryTime[3] would be read.
                if(iRockIndex>=m_rock.Length)
                {
                    m_bPlay = false;
                }
            }

            if(m_bSound)
            {
                iSoundTick++;
                if(iSoundTick== arySoundTime[iRockSoundIndex])
                {
                    if(iRockSoundIndex != 1)//沒有sound
                    {
                        SoundManager.GetInstance.PlayFxSound(8);
                    }
                    iRockSoundIndex++;
                }

                // The sound sequence uses the rock count as its bound, so arySoundTime needs as
                // many entries as m_rock.
                if(iRockSoundIndex>=m_rock.Length)
                {
                    m_bSound = false;
                }
            }
        }
    }

    public class CRockEvent : MonoBehaviour
    {
        int m_RockNo;
        public delegate void FUNDEF_Rock(int index);
        public event FUNDEF_Rock m_FUNRock;

        private Animator m_Ani;
        private AnimationEvent m_aniEvent;

        public void initRockEvent(int index)
        {            
            m_RockNo = index;
        }

        /// <summary>
        /// Passes the index given to initRockEvent to each subscriber of m_FUNRock; with no
        /// subscriber it does nothing.
        /// </summary>
        void RockEvent()
        {
            if (m_FUNRock != null)
                m_FUNRock(m_RockNo);
        }

    }
}
