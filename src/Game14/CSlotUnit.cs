using UnityEngine;

namespace Game14
{
    /// <summary>
    /// One cell of the 7x7 grid: shows its point, levels it up, plays its line, explosion and
    /// bonus, and runs its running copy; it reports each finished step to CSlotMgr. An exploded
    /// cell is idle (empty) until a new point fades in. An empty or running cell switches its
    /// sprite off, not its object, so it goes on ticking (a cell may explode twice in a round).
    /// </summary>
    public class CSlotUnit : MonoBehaviour
    {
        enum enuState
        {
            Idle,
            Show,
            Run,
            Line,
            Boom,
        }

        [HideInInspector]
        public CSlotMgr m_Mother;
        [HideInInspector]
        public CRunSlotUnit m_RunSlot;
        public int m_iLineTick = 30;
        public int m_iBoomTick = 15;
        public int m_iReSpinTick = 20;

        private UISprite m_Sprite;
        private CPointData m_Point;
        private enuState m_eState = enuState.Idle;
        private bool m_bReSpin;
        private int m_iTick;

        void Awake()
        {
            m_Sprite = GetComponent<UISprite>();
        }

        public void Reset()
        {
            m_Point = null;
            m_eState = enuState.Idle;
            m_Sprite.enabled = false;
        }

        public bool IsIdle()
        {
            return m_eState == enuState.Idle;
        }

        public void SetPoint(CPointData point, bool bShow = false)
        {
            m_Point = point;
            if (bShow || m_eState == enuState.Idle)
                m_eState = enuState.Show;
            m_Sprite.enabled = true;
            m_Sprite.spriteName = m_Mother.m_sPreName + point.m_iIcon;
        }

        /// <summary>
        /// Raises the point one level; true when this makes it reach 4, the level that explodes.
        /// </summary>
        public bool AddLevel(bool bBonus)
        {
            if (m_Point == null)
                return false;
            m_Point.m_iLevel++;
            return m_Point.m_iLevel == 4;
        }

        public void FadeOut()
        {
            if (m_eState == enuState.Boom)
                Reset();
        }

        public void PlayLine()
        {
            if (m_eState == enuState.Line)
                return;
            m_eState = enuState.Line;
            m_iTick = 0;
        }

        public void PlayBoom(bool bSound)
        {
            if (bSound)
                m_Mother.m_Main.PlaySound(Game14Main.SoundFx.Boom);
            m_eState = enuState.Boom;
            m_iTick = 0;
        }

        public void PlayBonus()
        {
            m_Sprite.spriteName = "iconBonus_" + m_Point.m_iIcon;
        }

        public void Spin()
        {
            m_eState = enuState.Run;
            m_Sprite.enabled = false;
            m_RunSlot.Run();
        }

        public void ReSpin(CPointData point)
        {
            SetPoint(point);
            m_eState = enuState.Run;
            m_bReSpin = true;
            m_iTick = 0;
        }

        public void SetFinal()
        {
            m_RunSlot.iFinalIcon = m_Point.m_iIcon;
        }

        public void Stop()
        {
            m_RunSlot.Stop();
            m_eState = enuState.Show;
            m_Sprite.enabled = true;
            m_Mother.OnStopEnd();
        }

        void Update()
        {
            if (m_eState == enuState.Line && ++m_iTick == m_iLineTick)
            {
                m_eState = enuState.Show;
                m_Mother.OnReadyToBoom();
            }
            else if (m_eState == enuState.Boom && m_iTick >= 0 && ++m_iTick == m_iBoomTick)
            {
                m_iTick = -1;
                m_Sprite.enabled = false;
                m_Mother.OnBoomEnd();
            }
            else if (m_eState == enuState.Run && m_bReSpin && ++m_iTick == m_iReSpinTick)
            {
                m_bReSpin = false;
                m_eState = enuState.Show;
                m_Mother.OnStopEnd();
            }
        }
    }
}
