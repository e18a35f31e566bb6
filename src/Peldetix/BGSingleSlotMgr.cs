/*
 * Spins a single vertical reel of icons that stops on a set target, and can then swap the stopped
 * icon or show and fade an X2/X4 badge. Awake builds m_iUnitConut + 2 units from the prefab.
 * Update runs the step machine Run → ReadyToStop → Stop → Shock → Idle, moving every unit from one
 * shared head offset. play starts the spin and a 30-frame timer that sends "CheckCatAction" at
 * frame 15 and calls Stop at frame 30, so SetTargetIcon must be set before then. Results go to the
 * owner through m_BGSingleSlotEnd as "BGSingleSlotEnd" when the reel lands and "X2X4CloseeEnd"
 * when the badge fade ends.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Peldetix
{
    public class BGSingleSlotMgr : MonoBehaviour
    {
        public enum enuBGSingleSlotMgrStep
        {
            Idle,
            Run,
            ReadyToStop,
            Stop,
            Shock,
            X2FadeOut,
        }
        public delegate void m_delegate(string _state); //呼叫Mgr 回傳
        public m_delegate m_BGSingleSlotEnd;

        public enuBGSingleSlotMgrStep m_eBGSingleSlotMgrStep;

        //Prefab
        public int m_iUnitConut;
        public int m_IconHeight;
        /// <summary>
        /// Gap between icons; one row pitch is m_IconHeight + m_IconHeight_Between.
        /// </summary>
        public int m_IconHeight_Between;
        /// <summary>
        /// Ordered top to bottom; spinning rotates the list, so an index names a row, not a fixed
        /// unit object.
        /// </summary>
        public List<BGSingleSlotUnit> m_listBgSingleSlotUnit = new List<BGSingleSlotUnit>();

        //Param
        public GameObject m_prefabsBGSlotUnit;
        /// <summary>
        /// Icon number placed on the stopping row.
        /// </summary>
        private int m_BGsingleSlotTarget;

        /// <summary>
        /// Armed by play; while it is set, Update counts m_Tick toward the automatic stop.
        /// </summary>
        private bool m_IsStopDelay;

        /// Param
        public float m_fRunSpeed = 90f;
        /// <summary>
        /// Per-frame speed multiplier while running: from 1.0 the speed reaches 1.5^11 ≈ 86.5 after
        /// eleven frames and is capped at 90 on the twelfth.
        /// </summary>
        public float m_fSpeedUp = 1.5f;
        /// <summary>
        /// Per-frame damping in Shock; at 0.5, a speed of 90 drops below 1 after seven frames (45,
        /// 22.5, … 0.70).
        /// </summary>
        public float m_fShockStopSpeed = 0.5f;
        /// <summary>
        /// Radians added to the bounce angle each Shock frame.
        /// </summary>
        public float m_fShcokPower = 0.8f;
        private float m_fCurrentSpeed = 1.0f;
        private float m_fStopDegree = 0.0f;

        /// local
        private bool m_isEnd;
        private int m_iEndCount = 0;
        private Vector3 m_v3FixPos = Vector3.zero;
        /// <summary>
        /// Offset of the rows from their rest place; it runs down toward 0 and wraps up by one row
        /// pitch.
        /// </summary>
        private float m_fCurrentHead = 0;
        private int RanNum;

        public int GetSingleTargetIcon
        {
            get { return m_BGsingleSlotTarget; }
        }

        void Awake()
        {
            // Two spare rows beyond m_iUnitConut; row 0 is where each new icon enters, so outside
            // callers' row 0 is list index 1. With m_IconHeight 100 and a gap of 10, units start
            // at y = 100, -10, -120 and so on.
            for (int x = 0; x < m_iUnitConut + 2; x++)
            {
                BGSingleSlotUnit _BGSingleSlotUnit = NGUITools.AddChild(gameObject, m_prefabsBGSlotUnit).GetComponent<BGSingleSlotUnit>();
                _BGSingleSlotUnit.Init(new Vector3(0, m_IconHeight + (m_IconHeight_Between + m_IconHeight) * -x, 0), 0);
                _BGSingleSlotUnit.name = x.ToString();
                m_listBgSingleSlotUnit.Add(_BGSingleSlotUnit);
            }
        }

        public void SetInit()
        {
            // Row 1 is the row the reel stops on; icon 0 is its starting face, and every X2/X4
            // effect is closed with its badge alpha zeroed.
            m_listBgSingleSlotUnit[1].SetIcon(0);

            for (int i = 0; i < m_listBgSingleSlotUnit.Count; i++)
            {
                m_listBgSingleSlotUnit[i].CloseX2X4Effect(true);
            }
        }

        private int index_x;
        private int m_Tick;
        void Update()
        {
            switch (m_eBGSingleSlotMgrStep)
            {
                case enuBGSingleSlotMgrStep.Idle:
                    break;
                case enuBGSingleSlotMgrStep.Run:
                    updateRun();
                    break;
                case enuBGSingleSlotMgrStep.ReadyToStop:
                    updateReadyToStop();
                    break;
                case enuBGSingleSlotMgrStep.Stop:
                    updateStop();
                    break;
                case enuBGSingleSlotMgrStep.Shock:
                    updateShock();
                    break;
                case enuBGSingleSlotMgrStep.X2FadeOut:
                    X2FadeOut();
                    break;
            }

            // The stop timer runs after the step switch and independently of it; m_Tick is also
            // used by X2FadeOut, which resets it when it starts.
            if (!m_IsStopDelay)
            {
                return;
            }

            m_Tick++;
            if (m_Tick == 15)
            {
                if (m_BGSingleSlotEnd != null)
                {
                    // Halfway through, the owner is asked "CheckCatAction" while the reel is still
                    // spinning.
                    m_BGSingleSlotEnd("CheckCatAction");
                }
            }
            else if (m_Tick >= 30)
            {
                m_Tick = 0;
                m_IsStopDelay = false;
                // Stop only takes effect while the step is Run, so a reel that is not spinning
                // ignores it.
                Stop();
            }
        }

        public void SetUnitIcon(int _UnitIndex, int _UnitIcons)
        {
            // Caller row 0 is list index 1 because of the spare row at the top.
            m_listBgSingleSlotUnit[_UnitIndex + 1].SetIcon(_UnitIcons);
        }
        public void SetUnitAlpha(int _UnitIndex, float _Alpha)
        {
            m_listBgSingleSlotUnit[_UnitIndex + 1].Alpha = _Alpha;
        }
        public void SetTargetIcon(int _BGsingleSlotTargetIcon)
        {
            m_BGsingleSlotTarget = _BGsingleSlotTargetIcon;
        }
        public void play()
        {
            // The timer is armed even when setRun does nothing because the reel is not Idle.
            m_IsStopDelay = true;
            m_Tick = 0;
            GameMain.GetInstance.m_SoundMgr.PlayMusic(3, 8, false); //跑馬燈
            setRun();
        }
        public void Stop()
        {
            setStop();
        }
        public void ChangeSingleIcon(int _changeType)
        {
            // Only row 1 changes: 3 shows its X2/X4 version, 2 sets icon 9, any other value of 1
            // or more (1, or above 3) sets icon 8, and 0 or less does nothing.
            if (_changeType == 3)
            {
                Debug.Log("吐煙換X2X4");
                m_listBgSingleSlotUnit[1].SetIconToX2();
            }
            else if (_changeType == 2)
            {
                Debug.Log("吐煙換犬神");
                m_listBgSingleSlotUnit[1].SetIcon(9);
            }
            else if (_changeType >= 1)
            {
                Debug.Log("吐煙換貓又");
                m_listBgSingleSlotUnit[1].SetIcon(8);
            }
        }
        public void StartSingleX2FadeOutToScore()
        {
            // Passing false keeps the badge alpha, so X2FadeOut lowers it from where it is.
            m_listBgSingleSlotUnit[1].CloseX2X4Effect(false);
            m_Tick = 0;
            m_eBGSingleSlotMgrStep = enuBGSingleSlotMgrStep.X2FadeOut;
        }
        public void ResetX2X4Effect(bool _init)
        {
            for (int i = 0; i < m_listBgSingleSlotUnit.Count; i++)
            {
                m_listBgSingleSlotUnit[i].CloseX2X4Effect(_init);
            }
        }

        private void onBGSingleSlotEnd()
        {
            if (m_BGSingleSlotEnd != null)
            {
                m_BGSingleSlotEnd("BGSingleSlotEnd");
            }
        }
        private void setRun()
        {
            if (m_eBGSingleSlotMgrStep == enuBGSingleSlotMgrStep.Idle)
            {
                m_eBGSingleSlotMgrStep = enuBGSingleSlotMgrStep.Run;
                m_fCurrentSpeed = 1.0f;
            }
        }
        private void setStop()
        {
            if (m_eBGSingleSlotMgrStep == enuBGSingleSlotMgrStep.Run)
            {
                m_iEndCount = 0;
                m_eBGSingleSlotMgrStep = enuBGSingleSlotMgrStep.ReadyToStop;
            }
        }
        private void updateRun()
        {
            // Acceleration applies only in Run; ReadyToStop and Stop move at whatever speed Run
            // reached.
            m_fCurrentSpeed *= m_fSpeedUp;
            if (m_fCurrentSpeed > m_fRunSpeed)
            {
                m_fCurrentSpeed = m_fRunSpeed;
            }
            m_fCurrentHead -= m_fCurrentSpeed;
            // When the rows have moved a full pitch, the bottom unit is moved to the top and the
            // head jumps back up by one pitch, giving an endless reel. At most one wrap happens
            // per frame; a head still at or below 0 wraps again on the next frame.
            if (m_fCurrentHead <= 0)
            {
                m_fCurrentHead += m_IconHeight + m_IconHeight_Between;
                m_listBgSingleSlotUnit.Insert(0, m_listBgSingleSlotUnit[m_listBgSingleSlotUnit.Count - 1]);
                m_listBgSingleSlotUnit.RemoveAt(m_listBgSingleSlotUnit.Count - 1);
                // The new top unit gets a random icon from Random.Range(0, 10), 0 through 9.
                changeIcon(0, false);
            }
            fixPositioning();
        }
        private void updateReadyToStop()
        {
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_fCurrentHead <= 0)
            {
                m_fCurrentHead += m_IconHeight + m_IconHeight_Between;
                m_listBgSingleSlotUnit.Insert(0, m_listBgSingleSlotUnit[m_listBgSingleSlotUnit.Count - 1]);
                m_listBgSingleSlotUnit.RemoveAt(m_listBgSingleSlotUnit.Count - 1);
                // The first wrap after setStop writes the target into row 1, the unit that was on
                // top a moment before, and m_iEndCount reaching 1 moves to Stop in the same frame.
                changeIcon(1, true);
                if (m_iEndCount >= 1)
                {
                    m_eBGSingleSlotMgrStep = enuBGSingleSlotMgrStep.Stop;
                }
            }
            fixPositioning();
        }
        private void updateStop()
        {
            m_fCurrentHead -= m_fCurrentSpeed;
            // No wrap happens here: the reel moves until the head reaches 0 so row 1 lands, then
            // reports the end before the bounce.
            if (m_fCurrentHead <= 0)
            {
                onBGSingleSlotEnd();
                GameMain.GetInstance.m_SoundMgr.StopMusic(8, false);
                GameMain.GetInstance.m_SoundMgr.PlaySound(4);

                m_eBGSingleSlotMgrStep = enuBGSingleSlotMgrStep.Shock;
                m_fStopDegree = 0;
            }
            fixPositioning();
        }
        private void updateShock()
        {
            m_fCurrentSpeed *= m_fShockStopSpeed;
            // Speed shrinks each frame and the head swings as -speed × cos(angle), a bounce around
            // 0; once speed is below 1 the head snaps to exactly 0 and the reel is Idle. From a
            // speed of 90, the first bounce frame puts the head at -45.
            if (m_fCurrentSpeed < 1)
            {
                m_fCurrentHead = 0;
                fixPositioning();
                m_eBGSingleSlotMgrStep = enuBGSingleSlotMgrStep.Idle;
            }
            else
            {
                m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree);
                m_fStopDegree += m_fShcokPower;
                fixPositioning();
            }
        }
        private void fixPositioning()
        {
            //把每個物件往下移
            for (index_x = 0; index_x < m_listBgSingleSlotUnit.Count; index_x++)
            {
                // Row i sits at head + m_IconHeight - i × pitch; with head 0, height 100 and gap
                // 10, row 1 is at -10.
                m_v3FixPos.y = m_fCurrentHead + m_IconHeight - (index_x) * (m_IconHeight + m_IconHeight_Between);
                m_listBgSingleSlotUnit[index_x]._Trans.localPosition = m_v3FixPos;
            }
        }
        private void changeIcon(int iUnitIndex, bool bEnd)//判斷icon是否要停止
        {
            m_isEnd = bEnd;
            if (!m_isEnd)
            {
                RanNum = Random.Range(0, 10);
                m_listBgSingleSlotUnit[iUnitIndex].SetIcon(RanNum);
            }
            else
            {
                m_listBgSingleSlotUnit[iUnitIndex].SetIcon(m_BGsingleSlotTarget);
                // Counts target placements; updateReadyToStop moves to Stop once this reaches 1.
                m_iEndCount++;
            }
        }
        private void X2FadeOut()
        {
            m_Tick++;
            // Frames 1–4 lower the badge alpha by 0.2 each, from 1 down to 0.2 if it started full;
            // frame 5 sets 0, returns to Idle and reports.
            if (m_Tick < 5)
            {
                m_listBgSingleSlotUnit[1].m_SpriteX2X4.alpha -= 0.2f;
            }
            else if (m_Tick >= 5)
            {
                m_Tick = 0;
                m_eBGSingleSlotMgrStep = enuBGSingleSlotMgrStep.Idle;
                m_listBgSingleSlotUnit[1].m_SpriteX2X4.alpha = 0f;
                if (m_BGSingleSlotEnd != null)
                {
                    m_BGSingleSlotEnd("X2X4CloseeEnd");
                }
            }
        }

    }

}
