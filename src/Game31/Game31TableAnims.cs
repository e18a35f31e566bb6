using UnityEngine;

namespace Game31
{
    /// <summary>
    /// The chip buttons of the bet area: shown with the chosen chip marked, hidden once betting
    /// ends.
    /// </summary>
    public class Game31CoinAnim : MonoBehaviour
    {
        public UISprite m_SelectChip;

        public void ShowBetArea(string chipSpriteName)
        {
            gameObject.SetActive(true);
            if (m_SelectChip != null)
                m_SelectChip.spriteName = chipSpriteName;
        }

        public void HideBetArea()
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Slides the game panel to one of its places (SetStartMove(n) goes to m_Places[n - 1]) over
    /// RunTime frames; IsAnimOver tells the center when it has arrived.
    /// </summary>
    public class Game31PanelMove : MonoBehaviour
    {
        public Vector3[] m_Places = new Vector3[4];
        public int RunTime = 15;
        private Vector3 m_From, m_To;
        private int m_Count;
        private bool m_Moving;

        public void SetStartMove(int place)
        {
            m_From = transform.localPosition;
            m_To = m_Places[place - 1];
            m_Count = 0;
            m_Moving = true;
        }

        public bool IsAnimOver()
        {
            return !m_Moving;
        }

        void Update()
        {
            if (!m_Moving)
                return;
            m_Count++;
            transform.localPosition = Vector3.Lerp(m_From, m_To, (float)m_Count / RunTime);
            if (m_Count >= RunTime)
                m_Moving = false;
        }
    }

    /// <summary>
    /// The bet circles of a seat: the normal circle shines or not, each circle has a blinking
    /// animation and a hit effect that are switched on and off.
    /// </summary>
    public class Game31PlayerCircleBGAnim : MonoBehaviour
    {
        public UISprite m_Circle;
        public string m_NormalSprite = string.Empty;
        public string m_ShineSprite = string.Empty;
        public GameObject m_Anim;
        public GameObject m_Effect;
        /// <summary>
        /// State of the normal circle's animation as the seat last set it (1 by default).
        /// </summary>
        public int m_State = 1;

        public void BetNormalCircleSprite(bool isShine)
        {
            if (m_Circle != null)
                m_Circle.spriteName = isShine ? m_ShineSprite : m_NormalSprite;
        }

        public void BetNormalCircleAnim(bool active, int state)
        {
            m_State = state;
            if (m_Anim != null)
                m_Anim.SetActive(active);
        }

        public void BetPairCircleAnim(bool active)
        {
            if (m_Anim != null)
                m_Anim.SetActive(active);
        }

        public void ShowBetNormalEffect(bool active)
        {
            if (m_Effect != null)
                m_Effect.SetActive(active);
        }

        public void ShowBetPairEffect(bool active)
        {
            if (m_Effect != null)
                m_Effect.SetActive(active);
        }
    }

    /// <summary>
    /// Player01's insurance chips: on a win they go to the seat's win point, otherwise to the
    /// banker's send point, then hide.
    /// </summary>
    public class Game31InsurChipsAnim : MonoBehaviour
    {
        public Transform m_InsurChips;
        public Transform m_WinPoint;
        public Transform m_LosePoint;
        public int RunTime = 10;
        private Vector3 m_From, m_To;
        private int m_Count = -1;

        public void SetInsurranceChipsAnim(bool win)
        {
            Transform target = win ? m_WinPoint : m_LosePoint;
            m_From = m_InsurChips.localPosition;
            m_To = target != null ? target.localPosition : m_From;
            m_Count = 0;
        }

        void Update()
        {
            if (m_Count < 0)
                return;
            m_Count++;
            m_InsurChips.localPosition = Vector3.Lerp(m_From, m_To, (float)m_Count / RunTime);
            if (m_Count >= RunTime)
            {
                m_InsurChips.gameObject.SetActive(false);
                m_InsurChips.localPosition = m_From;
                m_Count = -1;
            }
        }
    }
}
