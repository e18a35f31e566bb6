/*
 * Plays the transition out of the bonus game in the same way as the entry animation. Its handlers
 * play the game-over and exit sounds, stop the bonus music, restart the normal-game music and fire
 * a scene-close callback. onStartInit stores two callbacks and hides the object. After
 * setActive(true), Update waits until the Animation stops playing, clears its flag and fires the
 * exit-finished callback.
 */
using UnityEngine;

namespace Galnevik
{
    public class ExitBonusGameAnim : MonoBehaviour
    {
        public delegate void onTimeDoSomeThing();

        private onTimeDoSomeThing m_onCloseBonusGameScene;
        private onTimeDoSomeThing m_onExitBonusGameFinished;

        public Animation m_ani;
        private bool m_bPlaying = false;

        public void onStartInit(onTimeDoSomeThing onCloseBonusGameScene
                                , onTimeDoSomeThing onExitBonusGameFinished)
        {
            m_onCloseBonusGameScene = onCloseBonusGameScene;
            m_onExitBonusGameFinished = onExitBonusGameFinished;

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

        /// <summary>
        /// The exit-finished callback fires once per activation because the flag is cleared before
        /// it runs; setActive(false) cancels the wait.
        /// </summary>
        private void Update()
        {
            if (m_bPlaying)
            {
                if (!m_ani.isPlaying)
                {
                    m_bPlaying = false;
                    onExitBonusGameFinished();
                }

            }
        }
        //---------------------------
        //call from animation
        public void onPlayGameOverSound()
        {
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgGameOver);
        }

        public void onStopBonusGameBGM()
        {
            SoundMgr.m_Instance.StopBGMusic(SoundMgr.m_Instance.bgBgm, 1, true);
        }

        public void onPlayBonusGameOutSound()
        {
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgOut);
        }

        public void onCloseBonusGameScene()
        {
            if (m_onCloseBonusGameScene != null)
                m_onCloseBonusGameScene();
        }

        public void onPlayNormalGameBGM()
        {
            SoundMgr.m_Instance.PlayBGMusic(SoundMgr.m_Instance.ngBgm, 0, true);
        }

        public void onExitBonusGameFinished()
        {
            if (m_onExitBonusGameFinished != null)
                m_onExitBonusGameFinished();
        }
    }
}
