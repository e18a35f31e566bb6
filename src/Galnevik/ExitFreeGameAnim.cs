using UnityEngine;

namespace Galnevik
{
    /// <summary>Exit transition of the free game; mirrors EnterFreeGameAnim.</summary>
    public class ExitFreeGameAnim : MonoBehaviour
    {
        public delegate void onTimeDoSomeThing();
        private onTimeDoSomeThing m_onCloseFreeGameScene;
        private onTimeDoSomeThing m_onExitFreeGameFinished;
        public Animation m_ani;
        private bool m_bPlaying = false;

        public void onStartInit(onTimeDoSomeThing onCloseFreeGameScene, onTimeDoSomeThing onExitFreeGameFinished)
        {
            m_onCloseFreeGameScene = onCloseFreeGameScene;
            m_onExitFreeGameFinished = onExitFreeGameFinished;
            setActive(false);
        }

        public void setActive(bool isEnable)
        {
            gameObject.SetActive(isEnable);
            m_bPlaying = isEnable;
        }

        private void Update()
        {
            if (m_bPlaying && !m_ani.isPlaying)
            {
                m_bPlaying = false;
                onExitFreeGameFinished();
            }
        }

        //call from animation
        public void onCloseFreeGameScene()
        {
            if (m_onCloseFreeGameScene != null) m_onCloseFreeGameScene();
        }

        public void onExitFreeGameFinished()
        {
            if (m_onExitFreeGameFinished != null) m_onExitFreeGameFinished();
        }
    }
}
