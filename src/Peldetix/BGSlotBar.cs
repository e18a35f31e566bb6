/*
 * Spins one reel column for BGSlotMgr, which creates it through Init and must call tick every
 * frame, since the column has no Update of its own. The step machine mirrors the single reel:
 * setRun starts Run, which accelerates, and setStop moves to ReadyToStop, which writes the icon
 * from SetIconData into row 1. Stop then coasts to rest and sends "BarSlotEnd" through m_BGBarEnd,
 * and Shock bounces back to Idle. In lock mode the passing icons come from m_Mother.GetLockRanIcon
 * instead of chance. Icon values pack the TaiChi type in the hundreds and the icon in the last
 * digit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Peldetix
{
    //第二種轉輪-需鎖定
    public class BGSlotBar : MonoBehaviour
    {
        public delegate void m_delegate(string _state);
        public m_delegate m_BGBarEnd;

        public enum enuStep
        {
            Idle,
            Run,
            ReadyToStop,
            Stop,
            Shock,
        }
        public enuStep m_eStep;

        //Prefab
        public GameObject m_prefabsBGSlotUnit;

        //Param
        private int m_iHeight = 0;

        private float m_fStopDegree = 0.0f;

        /// <summary>
        /// Set by Init and used only to fetch lock-mode icons.
        /// </summary>
        private BGSlotMgr m_Mother;
        /// <summary>
        /// Packed final icon from SetIconData, read when the stopping row is written, so it must be
        /// set before setStop.
        /// </summary>
        private int m_IconData;

        /// local
        private bool m_isEnd;
        private int m_iEndCount = 0;
        private Vector3 m_v3FixPos = Vector3.zero;
        private float m_fCurrentHead = 0;
        /// <summary>
        /// True makes spinning icons follow GetLockRanIcon; m_isLockPlaySound then decides whether
        /// the stop sound plays.
        /// </summary>
        private bool m_isLock;
        private bool m_isLockPlaySound;
        /// <summary>
        /// Position in the lock icon sequence: setRun resets it to 0 and each drawn icon adds 1
        /// first, so the sequence is read from entry 1.
        /// </summary>
        private int LockIndex;

        /// Param
        public float m_fRunSpeed = 90f;
        public float m_fSpeedUp = 1.5f;
        public float m_fShockStopSpeed = 0.5f;
        public float m_fShcokPower = 0.8f;
        private float m_fCurrentSpeed = 1.0f;
        public int RanNum;

        public List<BGSlotUnit> m_listSlotUnit = new List<BGSlotUnit>();

        public void Init(BGSlotMgr _mother, int _unitCount, int _height)
        {
            m_Mother = _mother;
            m_iHeight = _height;

            // Two spare rows as in BGSingleSlotMgr, so outside row 0 is list index 1; with height
            // 100, units start at y = 100, 0, -100 and so on.
            for (int x = 0; x < _unitCount + 2; x++)
            {
                BGSlotUnit _BGSlotUnit = NGUITools.AddChild(gameObject, m_prefabsBGSlotUnit).GetComponent<BGSlotUnit>();
                _BGSlotUnit.Init(new Vector3(0, m_iHeight + m_iHeight * -x, 0), 0);
                _BGSlotUnit.name = x.ToString();
                m_listSlotUnit.Add(_BGSlotUnit);
            }
        }
        public void SetUnitIcon(int _UnitIndex, int _UnitIcon)
        {
            m_listSlotUnit[_UnitIndex + 1].SetIcon(_UnitIcon);
        }
        public void SetUnitAlpha(int _UnitIndex, float _Alpha)
        {
            m_listSlotUnit[_UnitIndex + 1].Alpha = _Alpha;
        }
        public void SetUnitTaiChiAlpha(int _UnitIndex, float _Alpha)
        {
            m_listSlotUnit[_UnitIndex + 1].TaiChiAlpha = _Alpha;
        }
        public void ReSetUnitTaiChi()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                m_listSlotUnit[i].TaiChiAlpha = 0;
            }
        }

        public void setRun(bool _isLock, bool _isLockPlaySound)
        {
            // Ignored unless Idle, so lock mode and the sound choice stay fixed for the whole
            // spin.
            if (m_eStep == enuStep.Idle)
            {
                LockIndex = 0;

                m_isLock = _isLock;
                m_isLockPlaySound = _isLockPlaySound;

                if (m_isLock)
                {
                    LockIndex++;
                    // Lock mode sets the top row from sequence entry 1 before moving: 104 gives
                    // icon 4 with TaiChi 1.
                    m_listSlotUnit[0].SetIcon(m_Mother.GetLockRanIcon(LockIndex) % 10);
                    m_listSlotUnit[0].SetTaiChi(m_Mother.GetLockRanIcon(LockIndex) / 100);
                }

                m_eStep = enuStep.Run;
                m_fCurrentSpeed = 1.0f;
            }
        }

        public void SetIconData(int _IconData)
        {
            m_IconData = _IconData;
        }

        public void setStop()
        {
            // Only a reel in Run moves to ReadyToStop.
            if (m_eStep == enuStep.Run)
            {
                m_iEndCount = 0;
                m_eStep = enuStep.ReadyToStop;
            }
        }
        /// <summary>
        /// Advances one frame; calls do nothing while Idle.
        /// </summary>
        public void tick()
        {
            switch (m_eStep)
            {
                case enuStep.Idle:
                    break;
                case enuStep.Run:
                    updateRun();
                    break;
                case enuStep.ReadyToStop:
                    updateReadyToStop();
                    break;
                case enuStep.Stop:
                    updateStop();
                    break;
                case enuStep.Shock:
                    updateShock();
                    break;
            }
        }

        private void updateRun()
        {
            m_fCurrentSpeed *= m_fSpeedUp;
            if (m_fCurrentSpeed > m_fRunSpeed)
            {
                m_fCurrentSpeed = m_fRunSpeed;
            }

            m_fCurrentHead -= m_fCurrentSpeed;
            // Wraps at most one row per frame, moving the bottom unit to the top.
            if (m_fCurrentHead <= 0)
            {
                m_fCurrentHead += m_iHeight;
                m_listSlotUnit.Insert(0, m_listSlotUnit[m_listSlotUnit.Count - 1]);
                m_listSlotUnit.RemoveAt(m_listSlotUnit.Count - 1);

                changeIcon(0, false);
            }
            fixPositioning();
        }
        private void updateReadyToStop()
        {
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_fCurrentHead <= 0)
            {
                m_fCurrentHead += m_iHeight;
                m_listSlotUnit.Insert(0, m_listSlotUnit[m_listSlotUnit.Count - 1]);
                m_listSlotUnit.RemoveAt(m_listSlotUnit.Count - 1);

                changeIcon(1, true);
                // The target is written into row 1 on the first wrap after setStop, and the step
                // moves to Stop in that same frame.
                if (m_iEndCount >= 1)
                {
                    m_eStep = enuStep.Stop;
                }
            }
            fixPositioning();
        }
        private void updateStop()
        {
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_fCurrentHead <= 0)
            {
                // The end report goes out before the sound and the bounce.
                onBarEnd("BarSlotEnd");

                // Sound 4 plays on every stop except in lock mode with _isLockPlaySound false.
                if (m_isLock)
                {
                    if (m_isLockPlaySound)
                    {
                        GameMain.GetInstance.m_SoundMgr.PlaySound(4);
                    }
                }
                else
                {
                    GameMain.GetInstance.m_SoundMgr.PlaySound(4);
                }

                //舞台燈震動SOUND
                m_eStep = enuStep.Shock;
                m_fStopDegree = 0;
            }
            fixPositioning();
        }
        private void updateShock()
        {
            // Same damping as the single reel: speed times m_fShockStopSpeed each frame and head =
            // -speed × cos(angle), snapped to 0 and Idle once speed is below 1.
            m_fCurrentSpeed *= m_fShockStopSpeed;
            if (m_fCurrentSpeed < 1)
            {
                m_fCurrentHead = 0;
                fixPositioning();
                m_eStep = enuStep.Idle;
            }
            else
            {
                m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree);
                m_fStopDegree += m_fShcokPower;
                fixPositioning();
            }
        }
        /// <summary>
        /// Loop counter kept as a field and used only by fixPositioning.
        /// </summary>
        private int index_x;
        private void fixPositioning()
        {
            //把每個物件往下移
            for (index_x = 0; index_x < m_listSlotUnit.Count; index_x++)
            {
                // Row i sits at head + m_iHeight - i × m_iHeight, so with head 0, row 1 rests at y
                // = 0.
                m_v3FixPos.y = m_fCurrentHead + m_iHeight - (index_x) * m_iHeight;
                m_listSlotUnit[index_x]._Trans.localPosition = m_v3FixPos;
            }
        }
        private void changeIcon(int iUnitIndex, bool bEnd)//判斷icon是否要停止
        {
            m_isEnd = bEnd;
            if (!m_isEnd)
            {
                // Lock mode advances LockIndex and takes the next sequence value; otherwise
                // Random.Range(0, 8) gives icons 0 through 7. Spinning rows always get TaiChi 0,
                // even in lock mode.
                if (m_isLock)
                {
                    LockIndex++;
                    RanNum = m_Mother.GetLockRanIcon(LockIndex);
                }
                else
                {
                    RanNum = UnityEngine.Random.Range(0, 8);
                }
                m_listSlotUnit[iUnitIndex].SetIcon(RanNum % 10);
                m_listSlotUnit[iUnitIndex].SetTaiChi(0);
            }
            else
            {
                //Icon轉完後做處理
                m_listSlotUnit[iUnitIndex].SetIcon(m_IconData % 10);
                // 207 gives icon 7 with TaiChi 2; m_iEndCount then lets updateReadyToStop enter
                // Stop.
                m_listSlotUnit[iUnitIndex].SetTaiChi(m_IconData/100);
                m_iEndCount++;
            }
        }
        private void onBarEnd(string _state)
        {
            if (m_BGBarEnd != null)
            {
                m_BGBarEnd(_state);
            }
        }

    }
}
