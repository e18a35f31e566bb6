using UnityEngine;

namespace Galnevik
{
    /// <summary>
    /// Enter transition of the free game, like EnterBonusGameAnim: the clip's events call the
    /// public methods, and the finish is polled when the clip stops.
    /// </summary>
    public class EnterFreeGameAnim : MonoBehaviour
    {
        public delegate void onTimeDoSomeThing();
        private onTimeDoSomeThing m_onOpenFreeGameScene;
        private onTimeDoSomeThing m_onPlayFreeGameParticle;
        private onTimeDoSomeThing m_onStopFirework;
        private onTimeDoSomeThing m_onEnterFreeGameFinished;
        public Animation m_ani;
        private bool m_bPlaying = false;

        public void onStartInit(onTimeDoSomeThing onOpenFreeGameScene, onTimeDoSomeThing onPlayFreeGameParticle,
                                onTimeDoSomeThing onStopFirework, onTimeDoSomeThing onEnterFreeGameFinished)
        {
            m_onOpenFreeGameScene = onOpenFreeGameScene;
            m_onPlayFreeGameParticle = onPlayFreeGameParticle;
            m_onStopFirework = onStopFirework;
            m_onEnterFreeGameFinished = onEnterFreeGameFinished;
            setActive(false);
        }

        public void setActive(bool isEnable)
        {
            gameObject.SetActive(isEnable);
            m_bPlaying = isEnable;
            if (isEnable)
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.fgLinto);
        }

        private void Update()
        {
            if (m_bPlaying && !m_ani.isPlaying)
            {
                m_bPlaying = false;
                onEnterFreeGameFinished();
            }
        }

        //call from animation
        public void onOpenFreeGameScene()
        {
            if (m_onOpenFreeGameScene != null) m_onOpenFreeGameScene();
        }

        public void onPlayFreeGameParticle()
        {
            if (m_onPlayFreeGameParticle != null) m_onPlayFreeGameParticle();
        }

        public void onStopFirework()
        {
            if (m_onStopFirework != null) m_onStopFirework();
        }

        public void onEnterFreeGameFinished()
        {
            if (m_onEnterFreeGameFinished != null) m_onEnterFreeGameFinished();
        }
    }
}
