/*
 * Shows a gem-change effect by switching its GameObject on and off, and reports two animation
 * moments to the owner. onStartInit stores the id and callbacks and hides the object. play shows
 * it, and onChangeAniFinished hides it again before firing the finished callback, so that callback
 * may call play again.
 */
using UnityEngine;

namespace Galnevik
{
    public class ChangeGem : MonoBehaviour
    {
        public delegate void onFinished();
        public delegate void onTimeChangeGem(int index);

        private onTimeChangeGem m_onChangeGem;
        private onFinished m_onChangeAniFinished;

        public Animation m_animation;

        private int m_Id;

        public void onStartInit(int id, onTimeChangeGem onChangeGem, onFinished onChangeAniFinished)
        {
            m_Id = id;
            m_onChangeGem = onChangeGem;
            m_onChangeAniFinished = onChangeAniFinished;
            stop();
        }

        public void play()
        {
            gameObject.SetActive(true);
        }

        public void stop()
        {
            gameObject.SetActive(false);
        }

        // call from animation
        public void onChangeGem()
        {
            // Passes the stored id, so one handler can tell several ChangeGem instances apart.
            if (m_onChangeGem != null)
                m_onChangeGem(m_Id);
        }

        public void onChangeAniFinished()
        {
            stop();

            if (m_onChangeAniFinished != null)
                m_onChangeAniFinished();
        }
    }
}
