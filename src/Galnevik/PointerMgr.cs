/*
 * Coordinates the row of pointers and the point open and close animations. playPointWinAni starts
 * win animations on the first count pointers and fires the owner's callback when all of them have
 * reported back through onWinAnimFinished. playOpenPointAni and playClosePointAni take a 1-based
 * point index into m_GetPointAni. The flash methods act on the first count pointers.
 */
using UnityEngine;

namespace Galnevik
{
    public class PointerMgr : MonoBehaviour
    {
        public delegate void onTimeDoSomething();

        private onTimeDoSomething m_onGetWinFinished = null;

        public Pointer[] m_Pointers = new Pointer[4];
        public GetPointAni[] m_GetPointAni = new GetPointAni[3];

        /// <summary>
        /// Set by playPointWinAni and compared with the number of pointer animations that have
        /// finished.
        /// </summary>
        private int m_nPointWinAniPlayCount = 0;
        private int m_nPointWinAniEndCount = 0;



        public void onStartInit(onTimeDoSomething onGetWinFinished, GetPointAni.onFinished onGetPointAniFinished, GetPointAni.onFinished onLosePointAniFinished)
        {
            m_onGetWinFinished = onGetWinFinished;
            for (int i = 0; i < m_Pointers.Length; i++)
            {
                m_Pointers[i].onStartInit(onWinAnimFinished);
            }

            for (int j = 0; j < m_GetPointAni.Length; j++)
            {
                m_GetPointAni[j].onStartInit(onGetPointAniFinished, onLosePointAniFinished);
            }
        }

        public void startInit()
        {
            // Only pointer 0 starts flashing; every other pointer has its flash faded out.
            for(int i =0; i < m_Pointers.Length; i++)
            {
                if(i == 0)
                {
                    m_Pointers[i].startInit(true);
                }
                else
                {
                    m_Pointers[i].startInit(false);
                }
            }

            for(int i =0; i < m_GetPointAni.Length; i++)
            {
                m_GetPointAni[i].init();
            }
        }

        public void playOpenPointAni(int index)
        {
            // index is 1-based: 1 maps to m_GetPointAni[0], and 0 or less does nothing.
            if(index <= 0)
            {
                return;
            }
            m_GetPointAni[index - 1].playOpenPointAni();
        }

        public void playClosePointAni(int index)
        {
            if(index <= 0)
            {
                return;
            }
            m_GetPointAni[index - 1].playClosePointAni();
        }

        /// <summary>
        /// Plays the first count pointers, so count must not exceed m_Pointers.Length; with count 0
        /// nothing plays and the callback is not fired.
        /// </summary>
        public void playPointWinAni(int count)
        {
            m_nPointWinAniEndCount = 0;
            m_nPointWinAniPlayCount = count;
            for (int i = 0; i < count; i++)
            {
                m_Pointers[i].playWinAnim();
            }
        }

        public void openPointFlashWild(int count)
        {
            for(int i =0; i < count; i++)
            {
                m_Pointers[i].openFadeFlashWild();
            }
        }

        public void hidePointFlashWild(int count)
        {
            for (int i = 0; i < count; i++)
            {
                m_Pointers[i].hideFadeFlashWild();
            }
        }

        private void onWinAnimFinished()
        {
            // Counts one report per pointer; the owner is notified when the count equals the
            // number started in this round.
            m_nPointWinAniEndCount++;
            if(m_nPointWinAniEndCount == m_nPointWinAniPlayCount)
            {
                if (m_onGetWinFinished != null)
                {
                    m_onGetWinFinished();
                }
            }

        }
        
    }
}
