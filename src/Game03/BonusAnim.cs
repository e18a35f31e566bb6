/*
 * Adds an animation event 0.5 seconds into the first clip of m_Ani's controller. The event calls
 * onShowNumber, which makes BonusPanel fade its number in.
 */
using UnityEngine;

namespace Game03
{
    public class BonusAnim : MonoBehaviour
    {
        public BonusPanel m_Bonus;
        public Animator m_Ani;
        AnimationEvent m_aniEvent;


        void Awake()
        {
            initAniEvent();
        }

        void initAniEvent()
        {
            //指定動畫移動時間0.5秒時播放此功能 
            m_aniEvent = new AnimationEvent();
            m_aniEvent.time = 0.5f;  //設定動畫時間
            // Unity calls this method by name on components of the Animator's GameObject, and both
            // this class and BonusPanel define onShowNumber.
            m_aniEvent.functionName = "onShowNumber";

            AnimationClip ac =
                m_Ani.runtimeAnimatorController.animationClips[0];
            ac.AddEvent(m_aniEvent);
        }

        public void onShowNumber()
        {
            m_Bonus.ShowNumber();
        }
    }
}
