/*
 * Passes the dice animation's shake end and open end notifications to DiceAnimMgr and plays the
 * dice sound effects. Each sound method skips its sound while GameMain's m_bDoubleGamePlaying is
 * set, except nbBack2, which always plays.
 */
using UnityEngine;

namespace Game64
{
    public class DiceAnim : MonoBehaviour
    {
        public DiceAnimMgr m_DiceAnimMgr;
        /// <summary>
        /// Only forwards; the next step is decided by DiceAnimMgr.
        /// </summary>
        public void onShakeEnd()
        {
            m_DiceAnimMgr.onShakeEnd();
        }


        /// <summary>
        /// Only forwards to DiceAnimMgr, like onShakeEnd.
        /// </summary>
        public void onOpenEnd()
        {
            m_DiceAnimMgr.onOpenEnd();
        }

        public void PlaySound_ngClose()
        {
            if (!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngClose);
        }

        public void PlaySound_ngFront()
        {
            if (!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngFront);
        }

        public void PlaySound_ngshake()
        {
            if (!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngshake);
        }

        public void PlaySound_ngStop()
        {
            if (!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngStop);
        }

        public void PlaySound_ngBack()
        {
            if (!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngBack);
        }

        public void PlaySound_ngFront2()
        {
            if (!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngFront2);
        }

        public void PlaySound_ngOpen()
        {
            if (!GameRoot.instance.m_GameMain.m_bDoubleGamePlaying)
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngOpen);
        }

        /// <summary>
        /// Unlike the other sound methods, this one plays even while the double game is running.
        /// </summary>
        public void PlaySound_nbBack2()
        {
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.nbBack2);
        }
    }
}
