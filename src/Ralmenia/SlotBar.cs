/*
 * Drives one reel as a strip of m_iUnitConut + 1 unit objects that scroll down and wrap, each call
 * to tick advancing a step machine through Run, ReadyToStop, Stop, Shock and back to Idle.
 * m_fCurrentHead is the strip offset and m_aryIndex maps each visual row to the unit object shown
 * there; when the head passes zero it is pushed back one unit height and the mapping rotates, so
 * the bottom unit reappears on top with a new icon. While stopping, target icons are written one
 * per wrap, then a decaying cosine bounce settles the strip and m_funOnFinish fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ralmenia
{
    public class SlotBar : MonoBehaviour
    {
        public delegate void VoidDelegate();
        /// <summary>
        /// m_funOnReadyFinish fires when the strip first reaches rest and the bounce starts;
        /// m_funOnFinish fires when the bounce ends and the bar is Idle again.
        /// </summary>
        public VoidDelegate m_funOnFinish;
        public VoidDelegate m_funOnReadyFinish;

        public GameObject m_prefabsSlotUnit;
        public int m_iAutoStopTick = 50;

        /// <summary>
        /// Number of visible rows; the bar holds one extra unit so a unit can wrap around out of
        /// view.
        /// </summary>
        public int m_iUnitConut;
        public int m_iWidth;
        public int m_iHeight;

        /// <summary>
        /// Run multiplies the speed by m_fSpeedUp each tick up to m_fRunSpeed; Shock multiplies it
        /// by m_fSlowDown each tick and advances the cosine phase by m_fPowerDown radians.
        /// </summary>
        public float m_fRunSpeed = 50f;
        public float m_fSpeedUp = 3f;
        public float m_fSlowDown = 0.7f;
        public float m_fPowerDown = 0.8f;

        public int m_iBarNo;

        protected enum enuStep
        {
            Idle,
            Run,
            ReadyToStop,
            Stop,
            Shock
        }

        protected enuStep m_eStep;

        /// <summary>
        /// m_aryIndex[row] is the unit shown at that row. m_aryiTarget is the caller's list object
        /// itself, so ResetIdle's zeroing is seen by whoever passed it in.
        /// </summary>
        protected int[] m_aryIndex;
        protected List<SlotUnit> m_listSlotUnit = new List<SlotUnit>();
        protected List<int> m_aryiTarget;

        protected float m_fCurrentSpeed = 1f;
        /// <summary>
        /// Offset of row 0 from its rest position; row j sits at m_fCurrentHead - j * m_iHeight.
        /// </summary>
        private float m_fCurrentHead;
        private bool m_isPlayStopSound;

        protected int m_iEndCount;
        private float m_fStopDegree;
        protected int m_iTickTime;

        private Vector3 m_v3FixPos = Vector3.zero;


        public void init(int _iBarNo)
        {
            m_iBarNo = _iBarNo;
            // Units 0 to N-1 start at y = -j * m_iHeight and the extra unit N starts one height
            // above row 0; the row mapping starts as the identity.
            m_aryIndex = new int[m_iUnitConut + 1];


            for (int j = 0; j < m_iUnitConut + 1; j++)
            {
                var kObject = NGUITools.AddChild(gameObject, m_prefabsSlotUnit).GetComponent<SlotUnit>();
                if (j == m_iUnitConut)
                {
                    kObject.Init(new Vector3(0f, m_iHeight, 0f), 0);
                }
                else
                    kObject.Init(new Vector3(0f, m_iHeight * -j, 0f), 0);
                kObject._Trans.parent = transform;
                kObject.name = j.ToString();
                m_listSlotUnit.Add(kObject);
                m_aryIndex[j] = j;
            }

            setRandom();
        }

        //設定開始旋轉
        public void setRun(List<int> aryITarget = null, bool _isPlayStopSound = true)
        {
            // The targets are replaced even when the bar is already moving, but only an Idle bar
            // starts running.
            if (aryITarget != null)
                m_aryiTarget = aryITarget;

            if (m_eStep == enuStep.Idle)
            {
                m_isPlayStopSound = _isPlayStopSound;
                setStep(enuStep.Run);
            }
        }

        #region Function Extend
        public void SetUnitIcon(int _UnitIndex, int _UnitIcons)
        {
            // Unit indices here are visual rows, translated through getIndex to whichever unit
            // object is currently at that row.
            m_listSlotUnit[getIndex(_UnitIndex)].SetIcon(_UnitIcons);
        }

        public void SetUnitAlpha(int _UnitIndex, float _Alpha)
        {
            m_listSlotUnit[getIndex(_UnitIndex)].Alpha = _Alpha;
        }

        public void SetBarData(List<int> _BarData)
        {
            m_aryiTarget = _BarData;
        }
        #endregion
        //設定停止旋轉
        public void setStop()
        {
            // Only a running bar can begin the stop sequence; setStrongStop also accepts
            // ReadyToStop and jumps straight to Stop without writing the remaining targets.
            if (m_eStep == enuStep.Run)
            {
                setStep(enuStep.ReadyToStop);
            }
        }
        //強制停止旋轉
        public void setStrongStop()
        {
            if (m_eStep == enuStep.Run || m_eStep == enuStep.ReadyToStop)
            {
                setStep(enuStep.Stop);
            }
        }

        public bool isRun()
        {
            // Every non-Idle step counts as running, including the final bounce.
            return m_eStep != enuStep.Idle;
        }

        public void setRandom()
        {
            for (int j = 0; j < m_listSlotUnit.Count; j++)
            {
                m_listSlotUnit[j].SetIcon(getRandomPic());
            }
        }

        public void SetBlurryIcon()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                m_listSlotUnit[i].SetBlurryIcon();
            }
        }

        public void setDisable(int index)
        {
            m_listSlotUnit[getIndex(index)].SetEnable(false);
        }

        public void ResetAssign(List<int> aryITarget)
        {
            // Writes targets straight into rows without scrolling: row j receives
            // m_aryiTarget[m_iUnitConut - 1 - j], so with three rows row 0 gets target 2 and row 2
            // gets target 0.
            m_iEndCount = 0;
            m_aryiTarget = aryITarget;
            for (int j = 0; j < m_iUnitConut; j++)
            {
                changeIcon(j, true);
            }
        }

        public void ResetSlot()
        {
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                m_listSlotUnit[i].Alpha = 1;
            }
        }

        public int getIndex(int index)
        {
            // The result is clamped to 0..m_iUnitConut, but the array lookup itself still needs
            // index within 0..m_iUnitConut.
            return Mathf.Clamp(m_aryIndex[index], 0, m_iUnitConut);
        }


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


        //設定開始旋轉
        protected void setStep(enuStep eStep)
        {
            // Every step change restarts m_iTickTime; Run restarts speed at 1, ReadyToStop
            // restarts the count of targets written, and Shock restarts the bounce phase.
            m_eStep = eStep;
            m_iTickTime = 0;
            switch (m_eStep)
            {
                case enuStep.Idle:
                    break;
                case enuStep.Run:
                    m_fCurrentSpeed = 1f;
                    SetBlurryIcon();
                    break;
                case enuStep.ReadyToStop:
                    m_iEndCount = 0;
                    break;
                case enuStep.Stop:
                    break;
                case enuStep.Shock:
                    m_fStopDegree = 0f;
                    break;
            }
        }

        private void updateRun()
        {
            // With speed-up 3 and run speed 50 the speed goes 3, 9, 27, then caps at 50.
            m_fCurrentSpeed *= m_fSpeedUp;
            if (m_fCurrentSpeed > m_fRunSpeed)
            {
                m_fCurrentSpeed = m_fRunSpeed;
            }
            m_fCurrentHead -= m_fCurrentSpeed;
            // Wrap example: with height 100, head 30 and speed 50, the head goes to -20, then up
            // to 80 while the mapping rotates one row down, so every unit keeps its on-screen
            // position and the unit now at row 0 gets a random icon.
            if (m_fCurrentHead <= 0f)
            {
                m_fCurrentHead += m_iHeight;
                fixListIndex();
                changeIcon(0, false);
            }
            fixPositioning();
        }

        private void updateReadyToStop()
        {
            // Speed is held at its last value while stopping. Each wrap writes the next target
            // into row 0, last target first; after three wraps with three rows, rows 0 to 2 show
            // targets 0 to 2. The bar moves to Stop once as many targets have been written as the
            // list holds.
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_fCurrentHead <= 0f)
            {
                m_fCurrentHead += m_iHeight;
                fixListIndex();
                changeIcon(0, true);
                if (m_iEndCount >= m_aryiTarget.Count)
                {
                    setStep(enuStep.Stop);
                }
            }
            fixPositioning();
        }

        private void updateStop()
        {
            // Stop keeps scrolling without wrapping, so the strip reaches rest when the head
            // crosses zero; only then do the stop sounds play and the bounce begin.
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_fCurrentHead <= 0f)
            {
                if (m_isPlayStopSound || GameMain.GetInstance.CheckForecast())
                    GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_NGRollStop);

                // The extra sound is chosen from the icon in target 1, so the target list needs at
                // least two entries.
                if (m_aryiTarget[1] == 9)
                {
                    if (m_iBarNo == 0)
                        GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_BonusIcon1);
                    else if (m_iBarNo == 1)
                        GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_BonusIcon2);
                    else
                        GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_BonusIcon3);
                }
                else if (m_aryiTarget[1] == 10)
                    GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_BonusIcon3);
                else if (m_aryiTarget[1] == 1)
                    GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_NGWild2Icon);
                else if (m_aryiTarget[1] == 0)
                    GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_NGWild3Icon);

                onStopToShock();
            }

            fixPositioning();
        }

        private void updateShock()
        {
            // Bounce: speed decays each tick and the head swings as -speed * cos(phase). From
            // speed 50 with 0.7, ten bounce positions are drawn and on the 11th tick speed falls
            // to about 0.99, the head is set to exactly 0 and the bar finishes.
            m_fCurrentSpeed *= m_fSlowDown;
            if (m_fCurrentSpeed < 1f)
            {
                m_fCurrentHead = 0f;
                fixPositioning();
                onFinish();
                return;
            }
            m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree);
            m_fStopDegree += m_fPowerDown;
            fixPositioning();
        }

        protected void fixPositioning()
        {
            // All m_iUnitConut + 1 rows are placed, so the spare unit sits one height below the
            // last visible row.
            for (int j = 0; j < m_listSlotUnit.Count; j++)
            {
                m_v3FixPos.y = m_fCurrentHead - j * m_iHeight;
                m_listSlotUnit[getIndex(j)]._Trans.localPosition = m_v3FixPos;
            }
        }

        private void fixListIndex()
        {
            // Rotates the row mapping: each row takes the unit from the row above and row 0 takes
            // the unit from the last row. With three rows, [0, 1, 2, 3] becomes [3, 0, 1, 2].
            for (int j = 0; j < m_aryIndex.Length; j++)
            {
                if (m_aryIndex[j] <= 0)
                {
                    m_aryIndex[j] = m_iUnitConut;
                }
                else
                    m_aryIndex[j]--;
            }
        }

        protected int getRandomPic()
        {
            int _iMin = 0;
            // Integer Random.Range excludes the upper bound, so bars 0 and 1 draw icons 0 to 9 and
            // bar 2 draws 0 to 10; on bar 2 during a super-bonus forecast, a 9 becomes 10.
            int _iMax = m_iBarNo == 2 ? 11 : 10;

            int rdIndex = UnityEngine.Random.Range(_iMin, _iMax);
            if (m_iBarNo == 2)
            {
                if (GameMain.GetInstance.m_GameData.GetIsSuperBonusForecast())
                {
                    if (rdIndex == 9)
                        rdIndex = 10;
                }
            }
            return rdIndex;
        }

        protected void changeIcon(int iUnitIndex, bool bEnd)
        {
            if (!bEnd)
            {
                // The second argument tells the unit whether the bar is still in Run.
                m_listSlotUnit[getIndex(iUnitIndex)].SetIcon(getRandomPic(), m_eStep == enuStep.Run);
            }
            else
            {
                // Index of the next target to write, counting down from the last; an out-of-range
                // value is logged and reported, then falls back to target 0.
                int rd = m_iUnitConut - m_iEndCount - 1;
                if (rd < 0 || rd >= m_aryiTarget.Count)
                {
                    Debug.LogError("changeIcon error! index : " + rd);
                    ErrorReport.SendDebugLog("[CBarUnit] changeIcon Error!", "Player Name:" + Uri.EscapeDataString(Lobby.BasicInfo.playerName) + "\nGame" + XMain.instance.getCurrentGameIndex(), "iUnitIndex=" + iUnitIndex + ", m_iUnitConut=" + m_iUnitConut + ", m_iEndCount=" + m_iEndCount + ", m_aryiTarget.Count" + m_aryiTarget.Count + ", m_eStep=" + m_eStep.ToString());
                    XMain.instance.onErrorPacket();
                    rd = 0;
                }
                m_listSlotUnit[getIndex(iUnitIndex)].SetIcon(m_aryiTarget[rd]);
                m_iEndCount++;
            }
        }

        protected void onStopToShock()
        {
            // The step is set before the callback, so a handler sees the bar already in Shock.
            setStep(enuStep.Shock);
            if (m_funOnReadyFinish != null)
            {
                m_funOnReadyFinish();
            }
        }

        protected void onFinish()
        {
            // Setting Idle before the callback lets the handler start the bar again with setRun.
            setStep(enuStep.Idle);
            if (m_funOnFinish != null)
            {
                m_funOnFinish();
            }
        }

        /// <summary>
        /// 轉輪完成回復到初使狀態
        /// </summary>
        public void ResetIdle()
        {
            // Puts the strip at rest, overwrites every target entry with 0, writes those zeros
            // into the visible rows and returns to Idle without raising any callback.
            m_fCurrentHead = 0;
            fixPositioning();
            m_iEndCount = 0;
            for (int i = 0; i < m_aryiTarget.Count; i++)
            {
                m_aryiTarget[i] = 0;
            }
            for (int j = 0; j < m_iUnitConut; j++)
            {
                changeIcon(j, true);
            }
            setStep(enuStep.Idle);
        }
    }
}
