using UnityEngine;

namespace Lanririo
{
    /// <summary>
    /// The right-hand bonus panel: the award icon with its multiplier (beilu), the awards won so
    /// far lit up, and the free-game banner. SetIconBeilu_Trans runs the change for m_TransFrames
    /// frames, then shows the new values and calls onChangeBeilu.
    /// </summary>
    public class MagnificationAnim : MonoBehaviour
    {
        public delegate void m_delegate();
        public m_delegate onChangeBeilu;

        public UISprite m_Icon;
        public BeiluNum m_Beilu;
        /// <summary>One sprite per award (0..5), lit once that award is won.</summary>
        public UISprite[] m_Awards;
        public GameObject m_GetFreeGame;
        public GameObject m_IntoFreeGame_Effect;
        public int m_TransFrames = 20;

        private int m_Award;
        private int m_BeiluValue;
        private int m_Timer = -1;

        public void SetIconBeiluData(int _Award, int _Beilu)
        {
            m_Award = _Award;
            m_BeiluValue = _Beilu;
        }

        public void SetIconBeilu()
        {
            m_Icon.spriteName = "Award_" + m_Award;
            m_Beilu.SetBeiluNum(m_BeiluValue);
        }

        public void SetIconBeilu_Trans()
        {
            m_Timer = 0;
        }

        void Update()
        {
            if (m_Timer < 0)
                return;
            if (++m_Timer < m_TransFrames)
                return;
            m_Timer = -1;
            SetIconBeilu();
            if (onChangeBeilu != null)
                onChangeBeilu();
        }

        public void SetAwardAlpha(bool _Show, int _Award)
        {
            if (!_Show)
            {
                for (int i = 0; i < m_Awards.Length; i++)
                    m_Awards[i].alpha = 0.3f;
                return;
            }
            if (_Award >= 0 && _Award < m_Awards.Length)
                m_Awards[_Award].alpha = 1f;
        }

        public void SetAward_FadeOut()
        {
            SetAwardAlpha(false, 0);
        }

        public void SetGetFreeGame(bool _Active)
        {
            m_GetFreeGame.SetActive(_Active);
        }

        public void SetIntoFreeGame()
        {
            SetGetFreeGame(true);
            m_IntoFreeGame_Effect.SetActive(true);
        }

        public void CloseIntoFreeGame_Effect()
        {
            m_IntoFreeGame_Effect.SetActive(false);
        }
    }
}
