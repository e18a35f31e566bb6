/*
 * Drives one animated hand that carries a ball sprite. initBonusHand hooks an animation event into
 * two of the Animator's clips. PushDragonHand fires the Down or Up trigger depending on iStatu.
 * When a hooked clip reaches that event, the hand reports its iNo and current ball sprite name
 * through m_FUNBall. initBonusHand must run before those clips play, or the callback is not
 * raised.
 */
using UnityEngine;

namespace Game49
{
    public class CBonusHand : MonoBehaviour
    {
        public delegate void FUNDEF_Hand(int no, string BallName);

        public Animator m_Ani;

        private AnimationEvent m_aniEvent;

        public int iStatu = 0;
        public int iNo = 0;

        public UISprite m_ball;

        public event FUNDEF_Hand m_FUNBall;

        public void initBonusHand()
        {
            m_aniEvent = new AnimationEvent();

            m_aniEvent.time = 1.14f;
            // Unity looks the method up by this exact string when the clip reaches 1.14 seconds.
            m_aniEvent.functionName = "OnHandBallOpen";

            // Clips are picked by their position in the controller's clip array; each call to
            // initBonusHand adds the event again.
            AnimationClip _clip = m_Ani.runtimeAnimatorController.animationClips[1];
            _clip.AddEvent(m_aniEvent);
            AnimationClip _clip1 = m_Ani.runtimeAnimatorController.animationClips[3];
            _clip1.AddEvent(m_aniEvent);
        }

        public void setBallSpriteName(string name)
        {
            m_ball.spriteName = name;
        }

        public void PushDragonHand()
        {
            if (iStatu == 0)
            {
                m_Ani.SetTrigger("Down");
                if (iNo == 1) { SoundManager.GetInstance.PlayFxSound(26); }
            }
            else
            {
                m_Ani.SetTrigger("Up");
            }
        }

        private void OnHandBallOpen()
        {
            if (m_FUNBall != null)
            {
                m_FUNBall(iNo, m_ball.spriteName);
            }
        }
    }
}
