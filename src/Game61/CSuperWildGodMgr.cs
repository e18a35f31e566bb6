/*
 * Animates the god who throws peaches in super wild play. Play shows the god, starts a stay
 * animation and a tween, and after a delay Update triggers the throw animation. Events added to
 * the Wild_peach clip in Awake then drive OnAniEvent. Each throw reports one random peach to
 * m_Main, and the throw repeats until all iCount peaches are gone.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game61
{
    public class CSuperWildGodMgr : MonoBehaviour
    {
        public Game61Main m_Main;
        public Animator m_AniGod;
        public TweenPosition m_TweenPos;

        private bool m_bPlay;
        private int m_iTickTime;
        private int m_iDelayTick;

        private List<int> m_Rands = new List<int>();
        private int index;

        public void Play(int iCount)
        {
            gameObject.SetActive(true);
            m_AniGod.SetTrigger("Wild_stay");
            m_TweenPos.PlayForward();
            m_iTickTime = 0;
            // Fewer peaches wait longer: 3 peaches start at tick 7, 2 at tick 22 and 1 at tick 37.
            m_iDelayTick = 15 * (4 - iCount) - 8;
            m_bPlay = true;

            // Holds 0 to iCount-1; each throw removes the number it reports, so no number is
            // reported twice.
            m_Rands = new List<int>();
            for (int i = 0; i < iCount; ++i)
                m_Rands.Add(i);

            CSoundMgr.GetInstance.PlaySound(44);
            CSoundMgr.GetInstance.SetMusicLowVolume(true);

            // Random.Range with int arguments excludes the upper bound, so this picks voice 8 or 9
            // evenly.
            CSoundMgr.GetInstance.PlayVoice(Random.Range(0,2) == 0 ? 8 : 9);
        }

        public void Stop()
        {
            m_TweenPos.ResetToBeginning();
            gameObject.SetActive(false);
        }

        void Awake()
        {
            m_AniGod.GetComponent<CAniEventListener>().m_funAniEvent += OnAniEvent;

            AnimationClip[] clips = m_AniGod.runtimeAnimatorController.animationClips;
            AnimationClip clip = null;
            for (int i = 0; i < clips.Length; i++)
            {
                if (clips[i].name == "Wild_peach")
                {
                    clip = clips[i];
                    break;
                }
            }

            // A clip that already has events is left alone, so the three events are added only
            // once per clip.
            if (clip.events.Length > 0)
                return;

            // The events at 0.166, 0.566 and 1 second carry the keys that OnAniEvent handles.
            AnimationEvent aniEvent = new AnimationEvent();
            aniEvent.time = 0.166f;
            aniEvent.functionName = "onAniEvent";
            aniEvent.stringParameter = "SoundPlay";
            clip.AddEvent(aniEvent);

            aniEvent = new AnimationEvent();
            aniEvent.time = 0.566f;
            aniEvent.functionName = "onAniEvent";
            aniEvent.stringParameter = "Throw";
            clip.AddEvent(aniEvent);

            aniEvent = new AnimationEvent();
            aniEvent.time = 1f;
            aniEvent.functionName = "onAniEvent";
            aniEvent.stringParameter = "End";
            clip.AddEvent(aniEvent);
        }

        void Update()
        {
            if (m_bPlay)
            {
                // The throw trigger fires once, on the frame the count equals the delay.
                if (m_iTickTime == m_iDelayTick)
                {
                    m_AniGod.SetTrigger("Wild_peach");
                }
                ++m_iTickTime;
            }
        }

        private void OnAniEvent(string sKey)
        {
            switch (sKey)
            {
                case "Throw":
                    index = Random.Range(0, m_Rands.Count);
                    m_Main.OnThrowPeach(m_Rands[index]);
                    m_Rands.RemoveAt(index);
                    break;
                case "End":
                    // After the last peach the god returns to its stay animation; otherwise it
                    // throws again.
                    if(m_Rands.Count == 0)
                        m_AniGod.SetTrigger("Wild_stay");
                    else
                        m_AniGod.SetTrigger("Wild_peach");
                    break;
                case "SoundPlay":
                    CSoundMgr.GetInstance.PlaySound(41);
                    break;
                default:
                    break;
            }
        }
    }
}
