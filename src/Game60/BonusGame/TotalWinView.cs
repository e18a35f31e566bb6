/*
 * Shows the total win in one of two forms: an animal total that counts up with coins, or a
 * multiplier form that shows a base value and a label for the wheel result and, after a delay, the
 * multiplied total. Both paths end in OnUpdateWinScore, which calls the win-score callback then
 * the end callback when set. Init builds the label lookup from serialized pairs and creates the
 * timer, so it must precede any show. ShowScore is the shared score-view entry and uses the animal
 * form.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game60.BonusGame
{
    public class TotalWinView : ShowScoreView
    {
        [SerializeField]
        Animator m_animator;
        [SerializeField]
        string m_sTriggerMulti = string.Empty;
        [SerializeField]
        string m_sTriggerAnimal = string.Empty;
        [SerializeField]
        NumLerpUpView m_numAnimalTotal;
        [SerializeField]
        NumTable m_numMultiIn;
        [SerializeField]
        NumLerpUpView m_numMultiTotal;
        [SerializeField]
        UISprite m_uiMultiText;

        /// <summary>
        /// Serialized key/value pair that Init turns into m_multiSpriteTable.
        /// </summary>
        [System.Serializable]
        sealed class MultiSpriteInfo : UnityDictionary.DictionaryUnit<BonusData.EWheelUnit, SpriteInfo>
        { }
        /// <summary>
        /// Sprite name, size and local position of the label for one wheel result.
        /// </summary>
        [System.Serializable]
        public struct SpriteInfo
        {
            public string sSpriteName;
            public int width;
            public int height;
            public Vector3 vOffset;
        }

        [SerializeField]
        CoinEffectManager m_coinMgr;
        [SerializeField]
        MultiSpriteInfo[] m_multiSpriteInfo;

        [SerializeField]
        float m_fDelayMultiShowTotal;
        [SerializeField]
        float m_fDelayUpdateWinScore;

        Dictionary<BonusData.EWheelUnit, SpriteInfo> m_multiSpriteTable;
        /// <summary>
        /// Total kept by ShowMultiShow for ShowMultiTotal, which runs after m_fDelayMultiShowTotal.
        /// </summary>
        int m_iNowTotal = 0;
        DelayAction m_delayAction;
        System.Action m_onUpdateWinScore;
        System.Action m_onPlayEnd;

        public override void Init()
        {
            m_multiSpriteTable = UnityDictionary.GetDictionary<BonusData.EWheelUnit, SpriteInfo>(m_multiSpriteInfo);
            m_numAnimalTotal.Init();
            m_numMultiIn.Init();
            m_numMultiTotal.Init();
            m_delayAction = new DelayAction();
            m_coinMgr.Init();
        }

        public override void ResetView()
        {
            m_animator.gameObject.SetActive(false);
            m_numAnimalTotal.gameObject.SetActive(false);
            m_numMultiIn.gameObject.SetActive(false);
            m_numMultiTotal.gameObject.SetActive(false);
        }

        /// <summary>
        /// This path clears m_onPlayEnd, so no end callback is fired when it ends.
        /// </summary>
        public void ShowMultiShow(BonusData.EWheelUnit _eWin, int _iBase, int _iTotal, System.Action _onUpdateWinScore)
        {
            ResetView();
            m_onUpdateWinScore = _onUpdateWinScore;
            m_onPlayEnd = null;
            ShowMultiText(_eWin);
            m_numMultiIn.gameObject.SetActive(true);
            m_numMultiTotal.gameObject.SetActive(true);
            m_numMultiIn.SetShowValue(_iBase);
            m_iNowTotal = _iTotal;
            m_animator.gameObject.SetActive(true);
            m_animator.SetTrigger(m_sTriggerMulti);
            // Timeline: label and base now, total and coins after m_fDelayMultiShowTotal,
            // callbacks after a further m_fDelayUpdateWinScore; delays of 1 and 2 put the
            // callbacks at 3.
            m_delayAction.PlayAction(m_fDelayMultiShowTotal, ShowMultiTotal);
        }

        public override void ShowScore(int iScore, System.Action _onUpdateWinScore, System.Action _onPlayEnd)
        {
            m_onPlayEnd = _onPlayEnd;
            // m_onPlayEnd is set here and ShowAnimalShow leaves it as is, so calling
            // ShowAnimalShow directly keeps whatever end callback was set last.
            ShowAnimalShow(iScore, _onUpdateWinScore);
        }

        public void ShowAnimalShow(int _iTotal, System.Action _onUpdateWinScore)
        {
            ResetView();
            m_onUpdateWinScore = _onUpdateWinScore;
            m_numAnimalTotal.gameObject.SetActive(true);
            m_animator.gameObject.SetActive(true);
            m_animator.SetTrigger(m_sTriggerAnimal);
            m_numAnimalTotal.ShowView(_iTotal);
            m_coinMgr.PlayEffect(_iTotal);
            m_delayAction.PlayAction(m_fDelayUpdateWinScore, OnUpdateWinScore);
        }

        void ShowMultiText(BonusData.EWheelUnit eWin)
        {
            // A wheel result with no entry leaves the label as it was.
            if (m_multiSpriteTable.ContainsKey(eWin))
            {
                SpriteInfo spriteInfo = m_multiSpriteTable[eWin];

                m_uiMultiText.spriteName = spriteInfo.sSpriteName;
                m_uiMultiText.SetDimensions(spriteInfo.width, spriteInfo.height);
                m_uiMultiText.transform.localPosition = spriteInfo.vOffset;
            }
        }

        void ShowMultiTotal()
        {
            m_numMultiTotal.ShowView(m_iNowTotal);
            m_coinMgr.PlayEffect(m_iNowTotal);
            m_delayAction.PlayAction(m_fDelayUpdateWinScore, OnUpdateWinScore);
        }

        void OnUpdateWinScore()
        {
            if (m_onUpdateWinScore != null)
            {
                m_onUpdateWinScore();
            }
            // The win score is updated first, then the end is reported.
            if (m_onPlayEnd != null)
            {
                m_onPlayEnd();
            }
        }
    }
}
