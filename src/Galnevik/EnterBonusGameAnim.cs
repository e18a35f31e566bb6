/*
 * Plays the transition into the bonus game. Its handlers stop the normal-game music and start the
 * bonus sounds and music. They also start and stop two particle systems and fire owner callbacks
 * for opening the bonus scene and showing the magic poll. onStartInit stores three callbacks and
 * hides the object. After setActive(true), Update watches the Animation, and on the first frame it
 * reports not playing, Update clears its flag and runs the finish callback.
 */
using UnityEngine;

namespace Galnevik
{
    public class EnterBonusGameAnim : MonoBehaviour
    {
        public delegate void onTimeDoSomeThing();

        private onTimeDoSomeThing m_onOpenBonusGameScene;
        private onTimeDoSomeThing m_onShowMagicPoll;
        private onTimeDoSomeThing m_onEnterBonusGameFinished;

        public Animation m_ani;
        public ParticleSystem m_SmokeExplosion;
        public ParticleSystem m_GlowSparkle;
        /// <summary>
        /// True from setActive(true) until Update sees the clip has ended; setActive(false) clears
        /// it without firing the callback.
        /// </summary>
        private bool m_bPlaying = false;

        public void onStartInit(onTimeDoSomeThing onOpenBonusGameScene
                                , onTimeDoSomeThing onShowMagicPoll
                                , onTimeDoSomeThing onEnterBonusGameFinished)
        {
            m_onOpenBonusGameScene = onOpenBonusGameScene;
            m_onShowMagicPoll = onShowMagicPoll;
            m_onEnterBonusGameFinished = onEnterBonusGameFinished;

            setActive(false);
        }

        public void setActive(bool isEnable)
        {
            gameObject.SetActive(isEnable);
            if (isEnable)
                m_bPlaying = true;
            else
                m_bPlaying = false;
        }

        private void Update()
        {
            if (m_bPlaying)
            {
                // If the Animation has not started by the first Update after activation, this
                // fires the finish callback at once.
                if (!m_ani.isPlaying)
                {
                    // Cleared before the callback, so a callback that calls setActive(true) starts
                    // a fresh wait instead of having it cancelled.
                    m_bPlaying = false;
                    onEnterBonusGameFinished();
                }

            }
        }

        //---------------------------
        //call from animation
        public void onStopNormalGameBGM()
        {
            SoundMgr.m_Instance.StopBGMusic(SoundMgr.m_Instance.ngBgm, 0, true);
        }

        public void onPlayBonusGameIntoSound()
        {
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgInto);
        }

        public void onPlaySmokeExplosion()
        {
            m_SmokeExplosion.Play();
        }

        public void onStopSmokeExplosion()
        {
            m_SmokeExplosion.Stop();
        }

        public void onPlayGlowSparkle()
        {
            m_GlowSparkle.Play();
        }

        public void onStopGlowSparkle()
        {
            m_GlowSparkle.Stop();
        }

        public void onOpenBonusGameScene()
        {
            if (m_onOpenBonusGameScene != null)
                m_onOpenBonusGameScene();
        }

        public void onShowMagicPoll()
        {
            if (m_onShowMagicPoll != null)
                m_onShowMagicPoll();
        }

        public void onPlayBonusGameBGM()
        {
            SoundMgr.m_Instance.PlayBGMusic(SoundMgr.m_Instance.bgBgm, 1, false);
        }

        public void onEnterBonusGameFinished()
        {
            if (m_onEnterBonusGameFinished != null)
                m_onEnterBonusGameFinished();
        }
    }
}
