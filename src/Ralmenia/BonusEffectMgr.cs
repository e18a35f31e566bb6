/*
 * Thin front end over three Animator groups (background light, wheel play, score) and a respin
 * object, so the bonus flow can fire named triggers by index. The bonus manager passes 1 for a
 * super bonus and 0 otherwise. An index past the end of a group is ignored without error; negative
 * indices are not checked. Each score trigger also plays the score-appear sound through GameMain's
 * SoundMgr.
 */
using UnityEngine;

namespace Ralmenia
{
    public class BonusEffectMgr : MonoBehaviour
    {
        public Animator[] m_AnimBGLight;
        public Animator[] m_AnimPlay;
        public Animator[] m_AnimScore;
        public GameObject m_Respin;      

        /// <summary>
        /// Loop counter shared by both disable loops.
        /// </summary>
        int index_i;

        public void EnabledRespinEffect(bool _isEnabled)
        {
            m_Respin.SetActive(_isEnabled);
        }

        /// <summary>
        /// The trigger names used in this class must match parameters defined in the Animator
        /// controllers, or nothing plays.
        /// </summary>
        public void SetBGLightGlowStart(int _iIdx)
        {
            if (_iIdx < m_AnimBGLight.Length)
                m_AnimBGLight[_iIdx].SetTrigger("Start");
        }
        public void CloseBGLightGlow(int _iIdx)
        {
            if (_iIdx < m_AnimBGLight.Length)
                m_AnimBGLight[_iIdx].SetTrigger("Out");
        }

        /// <summary>
        /// Enabling activates only the indexed object. Disabling ignores _iIdx and deactivates
        /// every object in the group.
        /// </summary>
        public void EnabledBonusEffect(bool _isEnabled, int _iIdx = 0)
        {
            if (_isEnabled)
            {
                if(_iIdx < m_AnimPlay.Length)
                    m_AnimPlay[_iIdx].gameObject.SetActive(_isEnabled);
            }
            else
            {
                for (index_i = 0; index_i < m_AnimPlay.Length; index_i++)
                    m_AnimPlay[index_i].gameObject.SetActive(_isEnabled);
            }
        }
        public void SetBonusReady(int _iIdx)
        {
            if (_iIdx < m_AnimPlay.Length)
                m_AnimPlay[_iIdx].SetTrigger("Ready");
        }

        public void SetBonusStart(int _iIdx)
        {
            if (_iIdx < m_AnimPlay.Length)
                m_AnimPlay[_iIdx].SetTrigger("Start");
        }

        public void SetBonusStop(int _iIdx)
        {
            if (_iIdx < m_AnimPlay.Length)
                m_AnimPlay[_iIdx].SetTrigger("Stop");
        }

        /// <summary>
        /// Same index gate as SetBonusStop but fires "StopX6". The bonus manager calls it when the
        /// first spin lands on award index 0.
        /// </summary>
        public void SetBonusStopRed(int _iIdx)
        {
            if (_iIdx < m_AnimPlay.Length)
                m_AnimPlay[_iIdx].SetTrigger("StopX6");
        }

        public void CloseBonusEffect(int _iIdx)
        {
            if (_iIdx < m_AnimPlay.Length)
                m_AnimPlay[_iIdx].SetTrigger("Out");
        }

        /// <summary>
        /// Follows the same rule as EnabledBonusEffect: one object on, or all objects off.
        /// </summary>
        public void EnabledScoreEffect(bool _isEnabled, int _iIdx = 0)
        {
            if (_isEnabled)
            {
                if (_iIdx < m_AnimScore.Length)
                    m_AnimScore[_iIdx].gameObject.SetActive(_isEnabled);
            }
            else
            {
                for (index_i = 0; index_i < m_AnimScore.Length; index_i++)
                    m_AnimScore[index_i].gameObject.SetActive(_isEnabled);
            }
        }

        /// <summary>
        /// The bonus manager chains Bet1, Bet2 and Bet3Total, firing each one when the previous
        /// score animation reports its fade-out. Each step plays the appear sound once.
        /// </summary>
        public void SetScoreBet1(int _iIdx)
        {
            if (_iIdx < m_AnimScore.Length)
            {
                m_AnimScore[_iIdx].SetTrigger("Bet1");
                GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_ScoreAppear, 0f);
            }
        }

        public void SetScoreBet2(int _iIdx)
        {
            if (_iIdx < m_AnimScore.Length)
            {
                m_AnimScore[_iIdx].SetTrigger("Bet2");
                GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_ScoreAppear, 0f);
            }
        }

        public void SetScoreBet3(int _iIdx)
        {
            if (_iIdx < m_AnimScore.Length)
            {
                m_AnimScore[_iIdx].SetTrigger("Bet3Total");
                GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_ScoreAppear, 0f);
            }
        }

        public void CloseScoreEffect(int _iIdx)
        {
            if (_iIdx < m_AnimScore.Length)
                m_AnimScore[_iIdx].SetTrigger("Out");
        }
    }
}
