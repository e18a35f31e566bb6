/*
 * Spins a transform about its z axis through three tick-based phases: speed-up, cruise and
 * slow-down. Each phase uses a LinearFunctionTable that maps a tick to the degrees turned on that
 * tick. One AniBaseTime, played by AnimationManager in UPDATE mode, drives each phase. When a
 * phase passes its table's last tick, it stops itself and starts the next, and the slow-down phase
 * ends by firing the play-end callback. Before starting, Play rebuilds the cruise table and pads
 * it so the summed degrees of all three phases land on the target angle. Init must run before
 * Play.
 */
using System;
using UnityEngine;

namespace Game60.BonusGame
{
    public class WheelSpinner : MonoBehaviour
    {
        [Serializable]
        private struct FuncInfo
        {
            public int iStartTick;
            public int iEndTick;
            public float fStartValue;
            public float fEndValue;
        }

        public delegate void DelOnPlayEnd ();

        /// <summary>
        /// One full turn, used to reduce total travel to an angle between 0 and 360.
        /// </summary>
        static int SPIN_DEGREE = 360;

        [SerializeField]
        private Transform m_transform;

        /// <summary>
        /// Each entry becomes one linear segment from its start tick and value to its end tick and
        /// value.
        /// </summary>
        [SerializeField]
        private FuncInfo[] m_upInfo;
        [SerializeField]
        private FuncInfo[] m_downInfo;
        [SerializeField]
        private float m_maxSpeed;

        /// <summary>
        /// Last tick of the base cruise segment, which runs at m_maxSpeed from tick 0.
        /// </summary>
        [SerializeField]
        private int m_betweenBaseTick;

        [SerializeField]
        private bool m_bIsReverse;

        /// <summary>
        /// Degrees of travel between plays of the wheel sound.
        /// </summary>
        [SerializeField]
        private float m_fPlaySoundDegree;
        
        private LinearFunctionTable m_upTable;
        private LinearFunctionTable m_downTable;
        private LinearFunctionTable m_betweenTable;

        private AniBaseTime m_aniBase;

        /// <summary>
        /// Reset to zero in StartUp, so each spin's angle is measured from zero.
        /// </summary>
        private Vector3 m_nowAngle = Vector3.zero;
        private int m_iNowTick;
        private int m_iLastTick;
        private DelOnPlayEnd m_onPlayEnd;

        private bool m_bIsPlaying;

        /// <summary>
        /// Travel since the last sound play. The remainder carries over, including across spins.
        /// </summary>
        private float m_fDeltaDegree = 0;

        public void Init ()
        {
            m_aniBase = new AniBaseTime(null, 0.02f);
            m_upTable = CreateFuncTable(m_upInfo);
            m_downTable = CreateFuncTable(m_downInfo);
            m_betweenTable = new LinearFunctionTable();
        }

        public void ResetDegree ()
        {
            m_transform.localEulerAngles = Vector3.zero;
        }

        public void Play (float _fTargetDegree, DelOnPlayEnd _onPlayEnd)
        {
            m_onPlayEnd = _onPlayEnd;
            // Stops any spin in progress. The callback has already been replaced, so an
            // interrupted spin's old callback won't fire.
            AnimationManager._instance.Stop(m_aniBase, AnimationManager.EMode.UPDATE);

            m_betweenTable.ClearFunction();
            // The cruise phase is rebuilt as a constant m_maxSpeed from tick 0 to
            // m_betweenBaseTick before any padding is added.
            m_betweenTable.AddLinearByValue(0, m_maxSpeed, m_betweenBaseTick, m_maxSpeed);

            AddExtraTick(_fTargetDegree);

            StartUp();
        }

        private void StartUp ()
        {
            m_bIsPlaying = true;
            m_nowAngle = Vector3.zero;
            SetRange(m_upTable);
            m_aniBase.Set(OnSpeedUp, 0.02f);
            AnimationManager._instance.Play(m_aniBase, AnimationManager.EMode.UPDATE);
        }

        private void OnSpeedUp (float _fDeltaTime)
        {
            Spin(m_upTable.Get(m_iNowTick));
            ++m_iNowTick;

            // The comparison is greater-than, so the last tick itself is spun: ticks a..b take b -
            // a + 1 steps, which matches how GetArea sums.
            if(m_iNowTick > m_iLastTick)
            {
                AnimationManager._instance.Stop(m_aniBase, AnimationManager.EMode.UPDATE);
                StartBetween();
            }
        }

        private void StartBetween ()
        {
            SetRange(m_betweenTable);
            m_aniBase.Set(OnBetween, 0.02f);
            AnimationManager._instance.Play(m_aniBase, AnimationManager.EMode.UPDATE);
        }

        private void OnBetween(float _fDeltaTime)
        {
            Spin(m_betweenTable.Get(m_iNowTick));
            ++m_iNowTick;

            if (m_iNowTick > m_iLastTick)
            {
                AnimationManager._instance.Stop(m_aniBase, AnimationManager.EMode.UPDATE);
                StartDown();
            }
        }

        private void StartDown()
        {
            SetRange(m_downTable);
            m_aniBase.Set(OnSpeedDown, 0.02f);
            AnimationManager._instance.Play(m_aniBase, AnimationManager.EMode.UPDATE);
        }

        private void OnSpeedDown(float _fDeltaTime)
        {
            Spin(m_downTable.Get(m_iNowTick));
            ++m_iNowTick;

            if (m_iNowTick > m_iLastTick)
            {
                AnimationManager._instance.Stop(m_aniBase, AnimationManager.EMode.UPDATE);
                OnPlayEnd();
            }
        }

        private void OnPlayEnd ()
        {
            // This guard keeps the callback from firing twice for one spin.
            if (m_bIsPlaying == false) { return; }
            m_bIsPlaying = false;
            if (m_onPlayEnd != null){ m_onPlayEnd(); }
        }

        private LinearFunctionTable CreateFuncTable (FuncInfo[] _funcInfo)
        {
            LinearFunctionTable table = new LinearFunctionTable();
            FuncInfo funcInfo;
            for (int index = 0; index < _funcInfo.Length; index++)
            {
                funcInfo = _funcInfo[index];
                table.AddLinearByValue(funcInfo.iStartTick, funcInfo.fStartValue, funcInfo.iEndTick, funcInfo.fEndValue);
            }
            return table;
        }

        private void AddExtraTick(float _fTargetDegree)
        {
            // Degrees the three tables would turn, summed tick by tick over the same inclusive
            // ranges the phases play.
            float fArea = GetArea(m_upTable) + GetArea(m_downTable) + GetArea(m_betweenTable);

            // 需要追加的度數
            float fNeedDegree = GetDegreeGap(_fTargetDegree, fArea % SPIN_DEGREE);

            // For example, with max speed 30, area mod 360 at 100 and a target of 255, the need is
            // 155. That gives quotient 5, so ticks base+1..base+5 run at 30, plus a single tick of
            // 5. A need of 0 adds nothing.
            if (fNeedDegree > 0)
            {
                int iQuotient = (int)(fNeedDegree / m_maxSpeed);
                int iRemainder = (int)(fNeedDegree % m_maxSpeed);

                if (iQuotient > 0) { m_betweenTable.AddLinearByValue(m_betweenBaseTick + 1, m_maxSpeed, m_betweenBaseTick + iQuotient, m_maxSpeed); }
                // The int cast drops any fractional degree from the final partial tick.
                if (iRemainder > 0) { m_betweenTable.AddPoint(m_betweenBaseTick + iQuotient + 1, iRemainder); }
            }
        }

        private float GetArea(LinearFunctionTable _funcTable)
        {
            float fArea = 0;

            // Bounds are truncated to ints and walked inclusively.
            int minRange = (int)_funcTable.GetMinRange();
            int maxRange = (int)_funcTable.GetMaxRange();

            for (int index = minRange; index <= maxRange; index++)
            {
                fArea += _funcTable.Get(index);
            }
            return fArea;
        }

        /// <summary>
        /// 取得兩個角度之間要差多少度
        /// </summary>
        private float GetDegreeGap(float _fTarget, float _fNow)
        {
            // Wraps negative gaps into 0..360: target 30 with now 300 gives -270 + 360 = 90.
            float fDegree = _fTarget - _fNow;
            if(fDegree < 0)
            {
                fDegree += SPIN_DEGREE;
            }
            return fDegree;
        }

        private void SetRange (LinearFunctionTable _funcTable)
        {
            // Each phase restarts the shared tick counter at its own table's first tick.
            m_iNowTick = (int)_funcTable.GetMinRange();
            m_iLastTick = (int)_funcTable.GetMaxRange();
        }

        private void Spin(float _fValue)
        {
            float fSpinValue = _fValue;
            int value;
            if (m_bIsReverse)
            {
                value = -1;   
            }
            else
            {
                value = 1;   
            }

            float spinvalue = fSpinValue * value;

            // Subtracting means positive table values decrease z, and m_bIsReverse flips the sign.
            m_nowAngle.z -= spinvalue;
            m_transform.localEulerAngles = m_nowAngle;

            //音效
            m_fDeltaDegree += Math.Abs(spinvalue);
            // Subtracting rather than zeroing keeps the overshoot so sound spacing stays even. A
            // single tick plays at most one sound, even if it covers several intervals.
            if (m_fDeltaDegree >= m_fPlaySoundDegree)
            {
                m_fDeltaDegree -= m_fPlaySoundDegree;
                BonusSoundManager._instance.PlayWheelRotating();
            }
        }
    }
}
