/*
 * Adds a timed AnimationEvent to a god's Animator clips and passes it on as a C# event carrying
 * that god's slot number.
 */
using UnityEngine;

namespace Game61
{
    public class CGodEvent : MonoBehaviour
    {
        public delegate void FUNDED_God(int no);
        public event FUNDED_God m_FUNGod;

        int m_iNo;
        Animator m_Animator;
        AnimationEvent m_aniEvent;

        public void init(int no, Animator ani)
        {
            m_iNo = no;
            m_Animator = ani;
            m_aniEvent = new AnimationEvent();
            // Slots 0, 1 and 2 get event times of 2.83, 2.33 and 1.83 s; any other number leaves
            // the time at 0.
            if (m_iNo == 0)
                m_aniEvent.time = 2.83f;
            else if (m_iNo == 1)
                m_aniEvent.time = 2.33f;
            else if (m_iNo == 2)
                m_aniEvent.time = 1.83f;
            m_aniEvent.functionName = "OnGodAniFinish";
            // Only the first three clips of the controller are checked, and the one named Normal
            // is skipped. Unity calls OnGodAniFinish by name on the Animator's GameObject.
            for (int i = 0; i < 3; i++)
            {
                AnimationClip aniClip = m_Animator.runtimeAnimatorController.animationClips[i];
                if (aniClip.name != "Normal")
                    aniClip.AddEvent(m_aniEvent);
            }
        }

        void OnGodAniFinish()
        {
            if (m_FUNGod != null)
                m_FUNGod(m_iNo);
        }
    }
}
