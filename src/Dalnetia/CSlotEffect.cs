using UnityEngine;

namespace Dalnetia
{
    /// <summary>
    /// Effect over one reel cell (p_slotUnit): one child object per state, shown while that state
    /// is set. WildOver plays for WildOverTick frames, then goes idle and raises m_funWildEnd.
    /// </summary>
    public class CSlotEffect : MonoBehaviour
    {
        public enum enuState
        {
            Idle,
            Wild,
            FreeGame,
            BonusGame,
            WildOver,
        }

        public delegate void FUNDEF_WildEnd();
        public event FUNDEF_WildEnd m_funWildEnd;

        [HideInInspector]
        public CSlotUnit p_slotUnit;

        public int WildOverTick = 30;

        public GameObject m_objWild;
        public GameObject m_objFreeGame;
        public GameObject m_objBonusGame;
        public GameObject m_objWildOver;

        enuState m_eState = enuState.Idle;
        int m_iTick;

        void Update()
        {
            if (m_eState != enuState.WildOver)
                return;
            if (++m_iTick < WildOverTick)
                return;
            setEffect(enuState.Idle);
            if (m_funWildEnd != null)
                m_funWildEnd();
        }

        public void setEffect(enuState eState)
        {
            m_eState = eState;
            m_iTick = 0;
            m_objWild.SetActive(eState == enuState.Wild);
            m_objFreeGame.SetActive(eState == enuState.FreeGame);
            m_objBonusGame.SetActive(eState == enuState.BonusGame);
            m_objWildOver.SetActive(eState == enuState.WildOver);
        }

        public bool isIdle()
        {
            return m_eState == enuState.Idle;
        }
    }
}
