/*
 * Shows a win amount on a NumTable, either counting up from 0 with an AniNumScroll lasting
 * m_fNumLerpValue or setting it at once. Init must run first. ShowView resets the display and
 * stops any running scroll before it starts, so repeated calls don't overlap.
 */
using UnityEngine;

namespace Game60.BonusGame
{
    public class NumLerpUpView : MonoBehaviour
    {
        [SerializeField]
        Transform m_head;
        [SerializeField]
        NumTable m_uiWinScore;
        [SerializeField]
        int m_iMinAniValue;
        [SerializeField]
        float m_fNumLerpValue;

        AniNumScroll m_aniNumScroll;

        public void Init ()
        {
            m_uiWinScore.Init();
            m_aniNumScroll = new AniNumScroll(m_uiWinScore, 0.0f, 0, 0);
        }

        public void ResetView ()
        {
            AnimationManager._instance.Stop(m_aniNumScroll, AnimationManager.EMode.UPDATE);
            m_uiWinScore.SetShowValue(0);
            m_head.gameObject.SetActive(false);
        }

        public void ShowView (int _iWinValue, bool _bDoAni = true)
        {
            ResetView();
            m_head.gameObject.SetActive(true);
            // Animation runs only for values strictly above m_iMinAniValue and only when _bDoAni
            // is true. For example, with a minimum of 100, a win of 100 appears instantly and 101
            // counts up.
            if (_iWinValue > m_iMinAniValue && _bDoAni) {
                m_aniNumScroll.Set(m_fNumLerpValue, 0, _iWinValue);
                AnimationManager._instance.Play(m_aniNumScroll, AnimationManager.EMode.UPDATE);
            }
            else
            {
                m_uiWinScore.SetShowValue(_iWinValue);
            }
        }
    }
}
