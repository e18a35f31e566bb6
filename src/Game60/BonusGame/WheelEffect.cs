/*
 * Shows the wheel's medal animation for a rank. Init builds a rank-to-medal table from the
 * serialized pairs and hides the animator object, Play sets the medal sprite and light for the
 * rank before showing it, and Stop fires the stop trigger.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game60.BonusGame
{
    public class WheelEffect : MonoBehaviour
    {
        [System.Serializable]
        private struct MedalViewInfo
        {
            public string sSpriteName;
            public bool bHasLight;
        }

        [System.Serializable]
        private class RankMedalInfo : UnityDictionary.DictionaryUnit<int, MedalViewInfo> { }

        [SerializeField] private string m_sTriggerStop = string.Empty;
        [SerializeField] private Animator m_animator;
        [SerializeField] private UISprite m_uiMedal;
        [SerializeField] private GameObject m_uiMedalLight;
        [SerializeField] private RankMedalInfo[] m_rankMedalInfo;

        /// <summary>
        /// Keyed by rank; a rank with no entry leaves the medal sprite and light as they were last
        /// set.
        /// </summary>
        private Dictionary<int, MedalViewInfo> m_rankMedalTable;

        public void Init()
        {
            m_rankMedalTable = UnityDictionary.GetDictionary<int, MedalViewInfo>(m_rankMedalInfo);

            m_animator.gameObject.SetActive(false);
        }

        public void ResetView()
        {
            m_animator.gameObject.SetActive(false);
        }

        public void Play(int _iRank)
        {
            // The animator object is hidden first, so activating it below switches it off and on
            // again even when it was already showing.
            ResetView();
            SetMedal(_iRank);
            m_animator.gameObject.SetActive(true);
        }


        private void SetMedal(int _iRank)
        {
            if (m_rankMedalTable.ContainsKey(_iRank))
            {
                // The light object is shown or hidden per rank through bHasLight, together with
                // the sprite name.
                MedalViewInfo medalInfo = m_rankMedalTable[_iRank];
                m_uiMedal.spriteName = medalInfo.sSpriteName;
                m_uiMedalLight.SetActive(medalInfo.bHasLight);
            }
        }

        public void Stop()
        {
            m_animator.SetTrigger(m_sTriggerStop);
        }
    }
}
