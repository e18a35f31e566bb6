/*
 * A single strip of icon cells, run as a step machine that the manager ticks each frame. init
 * spawns one more cell than m_iUnitConut, spaced one width apart. In Run the strip speeds up, and
 * each time the head crosses zero the last cell moves to the front with a random icon. ReadyToStop
 * keeps recycling but writes the target icons until all are placed. Stop finishes the current
 * cell, and Shock damps a cosine bounce before the strip goes Idle. fixPositioning lays the cells
 * out from m_fCurrentHead after every move, and onFinish reports back to the owning CBarManager.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NorleZo {
    public class CBarUnit : MonoBehaviour {
        public delegate void VoidDelegate();
        public event VoidDelegate m_funOnStop;

        /// <summary>
        /// Order of steps: Idle, then Run (setRun), then ReadyToStop (setStop or auto-stop), then
        /// Stop, then Shock, then Idle again. setStrongStop skips ReadyToStop.
        /// </summary>
        public enum enuStep {
            Idle,
            Run,
            ReadyToStop,
            Stop,
            Shock
        }

        public GameObject m_prefabsSlotUnit;
        public int m_iUnitConut;
        public int m_iWidth;
        public int m_iHeight;
        /// <summary>
        /// A negative value disables auto-stop; otherwise this is the number of Run frames before
        /// setStop is called.
        /// </summary>
        public int m_iAutoStopTick;
        public float m_fRunSpeed;
        public float m_fSpeedUp;
        public float m_fSlowDown;
        public float m_fPowerDown;

        protected enuStep m_eStep;
        protected CBarManager m_mother;
        protected int[] m_aryiTarget;

        protected List<CSlotUnit> m_listSlotUnit = new List<CSlotUnit>();

        /// <summary>
        /// Speed grows by multiplying, so it restarts at 1. Example: with m_fSpeedUp at 1.2 it runs
        /// 1.2, 1.44 and so on, up to m_fRunSpeed.
        /// </summary>
        float m_fCurrentSpeed = 1;
        /// <summary>
        /// This is the x offset of cell 0. While the strip is moving it stays in (0, m_iWidth]
        /// after each recycle.
        /// </summary>
        float m_fCurrentHead;
        protected int m_iEndCount;

        float m_fStopDegree;
        protected int m_iTickTime;

        Vector3 m_v3FixPos = Vector3.zero;

        public virtual void init(CBarManager mother, UIAtlas atlas, string[] arySName) {
            m_mother = mother;

            UIPanel panel = GetComponent<UIPanel>();
            if (panel != null) {
                panel.baseClipRegion = new Vector4(0, 0, m_iWidth * m_iUnitConut, m_iHeight * m_iUnitConut);
                panel.clipOffset = new Vector2(0, panel.baseClipRegion.w / -2);
            }

            CSlotUnit slotUnit;
            // The extra cell lets one cell enter while another leaves, so no gap shows.
            for (int i = 0; i < m_iUnitConut + 1; i++) {
                slotUnit = NGUITools.AddChild(gameObject, m_prefabsSlotUnit).GetComponent<CSlotUnit>();
                slotUnit.init(m_iWidth, m_iHeight, atlas, arySName);
                slotUnit._Trans.parent = transform;
                slotUnit._Trans.localPosition = new Vector3(m_iWidth * -i, 0, 0);
                slotUnit.name = i.ToString();
                m_listSlotUnit.Add(slotUnit);
            }

            setRandom();
        }

        /// <summary>
        /// A null argument keeps the previous targets. Only an Idle strip starts; calling this
        /// while running just swaps in new targets.
        /// </summary>
        public virtual void setRun(int[] aryITarget) {
            if (aryITarget != null) {
                m_aryiTarget = aryITarget;
            }

            if (m_eStep == enuStep.Idle) {
                setStep(enuStep.Run);
            }
        }

        public virtual void setStop() {
            if (m_eStep == enuStep.Run) {
                setStep(enuStep.ReadyToStop);
            }
        }

        public virtual void setStrongStop() {
            if (m_eStep == enuStep.Run || m_eStep == enuStep.ReadyToStop) {
                setStep(enuStep.Stop);
            }
        }

        /// <summary>
        /// Returns true for Stop and Shock as well as Run.
        /// </summary>
        public bool isRun() {
            return m_eStep != enuStep.Idle;
        }

        public void setRandom() {
            for (int i = 0; i < m_listSlotUnit.Count; i++) {
                m_listSlotUnit[i].setIcon(getRandomPic());
            }
        }

        public void setDisable(int index) {
            m_listSlotUnit[index].setEnable(false);
        }

        /// <summary>
        /// Writes every target icon at once with no motion; afterwards m_iEndCount equals
        /// m_iUnitConut.
        /// </summary>
        public virtual void ResetAssign(int[] aryITarget) {
            m_iEndCount = 0;
            m_aryiTarget = aryITarget;
            for (int i = 0; i < m_iUnitConut; ++i)
                changeIcon(i, true);
        }

        public virtual void tick() {
            switch (m_eStep) {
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

        /// <summary>
        /// Every change of step zeroes m_iTickTime. Entering Stop raises m_funOnStop through
        /// playStopSound.
        /// </summary>
        protected void setStep(enuStep eStep) {
            m_eStep = eStep;
            m_iTickTime = 0;
            switch (m_eStep) {
                case enuStep.Idle:
                    break;
                case enuStep.Run:
                    m_fCurrentSpeed = 1;
                    break;
                case enuStep.ReadyToStop:
                    m_iEndCount = 0;
                    break;
                case enuStep.Stop:
                    playStopSound();
                    break;
                case enuStep.Shock:
                    m_fStopDegree = 0;
                    break;
            }
        }

        void updateRun() {
            m_fCurrentSpeed *= m_fSpeedUp;
            if (m_fCurrentSpeed > m_fRunSpeed) {
                m_fCurrentSpeed = m_fRunSpeed;
            }
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_fCurrentHead <= 0) {
                m_fCurrentHead += m_iWidth;
                // Moves the last cell to the front: [a,b,c,d] becomes [d,a,b,c]. The head jumped
                // back one width, so the screen positions stay continuous.
                m_listSlotUnit.Insert(0, m_listSlotUnit[m_listSlotUnit.Count - 1]);
                m_listSlotUnit.RemoveAt(m_listSlotUnit.Count - 1);
                changeIcon(0, false);
            }

            fixPositioning();

            if (m_iAutoStopTick >= 0) {
                m_iTickTime++;
                if (m_iTickTime >= m_iAutoStopTick) {
                    setStop();
                }
            }
        }

        void updateReadyToStop() {
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_fCurrentHead <= 0) {
                m_fCurrentHead += m_iWidth;
                m_listSlotUnit.Insert(0, m_listSlotUnit[m_listSlotUnit.Count - 1]);
                m_listSlotUnit.RemoveAt(m_listSlotUnit.Count - 1);
                changeIcon(0, true);
                // m_aryiTarget should hold m_iUnitConut entries, as the manager allocates it. With
                // 3 entries, Stop begins after the third recycle.
                if (m_iEndCount >= m_aryiTarget.Length) {
                    setStep(enuStep.Stop);
                }
            }
            fixPositioning();
        }

        void updateStop() {
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_fCurrentHead <= 0) {
                // Once the head passes zero the strip goes straight to Shock, carrying its current
                // speed.
                onBarEnd();
                setStep(enuStep.Shock);
            }

            fixPositioning();
        }

        void updateShock() {
            m_fCurrentSpeed *= m_fSlowDown;
            // When the speed drops below 1, the head snaps to 0 so the cells land exactly on the
            // grid.
            if (m_fCurrentSpeed < 1) {
                m_fCurrentHead = 0;
                fixPositioning();
                onFinish();
                return;
            }
            // Example: at speed 10 with m_fSlowDown 0.8, the head starts at -8 and the bounce ends
            // after 11 frames, when the speed falls to about 0.86.
            m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree);
            m_fStopDegree += m_fPowerDown;

            fixPositioning();
        }

        void fixPositioning() {
            for (int i = 0; i < m_listSlotUnit.Count; i++) {
                m_v3FixPos.x = m_fCurrentHead - i * m_iWidth;
                m_listSlotUnit[i]._Trans.localPosition = m_v3FixPos;
            }
        }

        protected virtual int getRandomPic() {
            // Uses the manager's name array, so init must have set m_mother first.
            int iIndex = Random.Range(0, m_mother.m_arySName.Length);
            return iIndex;
        }

        protected virtual void changeIcon(int iUnitIndex, bool bEnd) {
            if (!bEnd) {
                m_listSlotUnit[iUnitIndex].setIcon(getRandomPic());
            } else {
                // Targets are written in reverse. With [A,B,C], the recycles write C, then B, then
                // A, and each is pushed along by the next, so target i ends up in cell i.
                m_listSlotUnit[iUnitIndex].setIcon((int)m_aryiTarget[m_iUnitConut - m_iEndCount - 1]);
                m_iEndCount++;
            }
        }

        protected virtual void playStopSound() {
            if (m_funOnStop != null) {
                m_funOnStop();
            }
        }

        /// <summary>
        /// Going Idle before notifying the manager lets a finish handler restart the strip, since
        /// setRun only starts an Idle strip.
        /// </summary>
        protected virtual void onFinish() {
            setStep(enuStep.Idle);
            m_mother.onBarStop();
        }

        protected void onBarEnd() {
            m_eStep = enuStep.Idle;
        }
    }
}
