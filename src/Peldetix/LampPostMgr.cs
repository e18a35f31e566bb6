/*
 * Tracks which of 20 icon positions hold a fire and runs the LampPostFireUnit animations for those
 * positions in batches, reporting each finished batch through m_LampFireEnd. ShowFireToSlot lights
 * the positions in a count-prefixed list. ShowFireToMagicWheel sends on only the lit positions
 * that also appear in m_WinIconPos, and WhenMagicWheelFullFire closes every lit position. Each
 * batch zeroes m_iDoneCount and sets m_iAnimCount, and onIconFireEnd counts unit completions until
 * the two match. Init must run first so every unit reports back to onIconFireEnd.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Peldetix
{
    public class LampPostMgr : MonoBehaviour
    {
        /// <summary>
        /// Callback shape: a state string ("FlyToSlotEnd" or "FlyToMagicWheelEnd") and a count,
        /// which is the number of fires sent only when a magic-wheel flight finishes with at least
        /// one fire, and 0 otherwise.
        /// </summary>
        public delegate void m_delegate(string _state, int _count);

        public m_delegate m_LampFireEnd;
        public enum enuLampPostStep
        {
            Idle,
            FlyToSlot_InOrder,
            FlyToMagicWheel_InOrder,
        }

        public enuLampPostStep m_eLampPostStep;


        public Animation m_LampPostAnim;

        public SpriteAnim m_LampPostFireAnim;

        public ParticleSystem m_LampPostLightPoint;
        ParticleSystem.EmissionModule m_LampPostLightPoint_Emission;

        /// <summary>
        /// Indexed by icon position; Init, ResetLampPostMgr and WhenMagicWheelFullFire walk indices
        /// 0 to 19, so this needs at least 20 entries.
        /// </summary>
        public LampPostFireUnit[] m_LampPostFireUnits;
       
        /// <summary>
        /// Per-position flag: 1 while a fire sits on that icon, 0 otherwise. ShowFireToSlot sets
        /// it, and it is cleared when the fire leaves, is closed or on reset.
        /// </summary>
        public int[] m_NowIconFire = new int[20];

        /// <summary>
        /// Positions allowed to send their fire to the magic wheel; replaced wholesale by
        /// SetWinIconPos and cleared on reset and on full fire.
        /// </summary>
        public List<int> m_WinIconPos = new List<int>();



        /// <summary>
        /// m_iAnimCount is how many unit animations the current batch started, and m_iDoneCount
        /// counts completions reported back; the batch ends when they become equal.
        /// </summary>
        private int m_iAnimCount;
        private int m_iDoneCount;


        /// <summary>
        /// Single loop counter kept as a field and reused by every loop in the class; none of the
        /// loops nest.
        /// </summary>
        private int index_i;

        // Use this for initialization
        public void Init()
        {
            // Each unit's end callback is hooked before the unit is initialised, so every later
            // completion is counted by onIconFireEnd.
            for (index_i = 0; index_i < 20; index_i++)
            {
                m_LampPostFireUnits[index_i].m_IconFireEnd    = onIconFireEnd;
                m_LampPostFireUnits[index_i].SetIconFireInit();
            }
        }
        // Update is called once per frame
        void Update()
        {
            switch (m_eLampPostStep)
            {
                case enuLampPostStep.Idle:
                    break;
                case enuLampPostStep.FlyToSlot_InOrder:
                    break;
                case enuLampPostStep.FlyToMagicWheel_InOrder:
                    break;
            }
           
        }


        public void ResetLampPostMgr()
        {
            for (index_i = 0; index_i < 20; index_i++)
            {
                m_LampPostFireUnits[index_i].ResetIconFire();
                m_NowIconFire[index_i] = 0;
            }
            m_WinIconPos.Clear();
        }


        #region FullFireEffect

        public void WhenMagicWheelFullFire()
        {
            m_iDoneCount = 0;
            m_iAnimCount = 0;
            for (index_i = 0; index_i < 20; index_i++)
            {
                // Every lit position is closed and unflagged, and m_WinIconPos is cleared, so a
                // later ShowFireToMagicWheel finds nothing to send.
                if (m_NowIconFire[index_i] == 1)
                {
                    m_iAnimCount++;
                    m_NowIconFire[index_i] = 0;
                    m_LampPostFireUnits[index_i].CloseIconFire();
                }
            }
            m_WinIconPos.Clear();

        }

        #endregion





        #region SlotWinFireToMagicWheel

        /// <summary>
        /// Element 0 of _FireData is the count n, and elements 1..n are positions. For example, [3,
        /// 4, 9, 15] lights positions 4, 9 and 15, sets m_iAnimCount to 3, and the callback fires
        /// on the third "FlyToSlotEnd".
        /// </summary>
        public void ShowFireToSlot(List<int> _FireData)
        {
            m_iDoneCount = 0;
            m_iAnimCount = _FireData[0];
            Debug.Log("這次送火個數: " + m_iAnimCount);
            for (index_i = 0; index_i < m_iAnimCount; index_i++)
            {
                m_LampPostFireUnits[_FireData[index_i + 1]].ShowIconFireFromLamppost();
                m_NowIconFire[_FireData[index_i + 1]] = 1;
            }
            // With zero fires no unit will report back, so completion is raised here with count 0;
            // otherwise the sound plays and completion waits for onIconFireEnd.
            if (m_iAnimCount == 0)
            {
                if (m_LampFireEnd != null)
                {
                    m_LampFireEnd("FlyToSlotEnd",0);
                }

            }
            else
            {
                GameMain.GetInstance.m_SoundMgr.PlaySound(5);
            }

        }



        /// <summary>
        /// A position sends only if it is both in m_WinIconPos and flagged. For example, with [2,
        /// 5, 7] and only 5 and 7 lit, m_iAnimCount becomes 2, and both flags clear now rather than
        /// when the flights land.
        /// </summary>
        public void ShowFireToMagicWheel()
        {
            m_iDoneCount = 0;
            m_iAnimCount = 0;
            for (index_i = 0; index_i < m_WinIconPos.Count; index_i++)
            {
                if (m_NowIconFire[m_WinIconPos[index_i]] == 1)
                {
                    m_iAnimCount++;
                    m_LampPostFireUnits[m_WinIconPos[index_i]].IconFireFlyToMagicWheel();
                    m_NowIconFire[m_WinIconPos[index_i]] = 0;
                }
            }
            if (m_iAnimCount == 0)
            {
                if (m_LampFireEnd != null)
                {
                    m_LampFireEnd("FlyToMagicWheelEnd", 0);
                }
            }
            else
            {
                GameMain.GetInstance.m_SoundMgr.PlaySound(11);

            }
        }
        /// <summary>
        /// Keeps the caller's list reference rather than a copy, so the Clear calls in this class
        /// empty the caller's list too.
        /// </summary>
        public void SetWinIconPos(List<int> _WinPos)
        {
            m_WinIconPos = _WinPos;
        }


        #endregion




        #region SetEffect

        /// <summary>
        /// Switches the lamp post Animation and the fire SpriteAnim together; the Animation
        /// component is enabled before Play and disabled after Stop.
        /// </summary>
        public void SetLampPostAnim(bool _isActive)
        {
            if (_isActive)
            {
                this.m_LampPostAnim.enabled = true;
                bool x = this.m_LampPostAnim.Play();

                this.m_LampPostFireAnim.StartAnim(true, true, false);
            }
            else
            {
                this.m_LampPostAnim.Stop();
                this.m_LampPostAnim.enabled = false;
                this.m_LampPostFireAnim.StopAnim();
            }
        }

        public void SetLampPostEffect(bool _isActive)
        {
            if (_isActive)
            {
                // Toggling the object off and on re-runs its activation so the effect starts over,
                // whereas disabling emission below only stops new particles and lets existing ones
                // finish.
                m_LampPostLightPoint_Emission = m_LampPostLightPoint.emission;
                m_LampPostLightPoint_Emission.enabled = true; // 開啟發射
                m_LampPostLightPoint.gameObject.SetActive(false);
                m_LampPostLightPoint.gameObject.SetActive(true);
            }
            else
            {
                m_LampPostLightPoint_Emission = m_LampPostLightPoint.emission;
                m_LampPostLightPoint_Emission.enabled = false;
            }

        }

        #endregion


        #region Delegate

        /// <summary>
        /// One counter serves whichever batch is running, and the state string chooses the report:
        /// arrival at the slots plays a sound once on the last fire, and arrival at the wheel
        /// passes the batch size.
        /// </summary>
        private void onIconFireEnd(string _state)
        {
            if (_state == "FlyToSlotEnd")
            {
                m_iDoneCount++;
                if (m_iDoneCount == m_iAnimCount)
                {
                    GameMain.GetInstance.m_SoundMgr.PlaySound(6);
                    if (m_LampFireEnd != null)
                    {
                        m_LampFireEnd("FlyToSlotEnd",0);
                    }
                }
            }
            else if (_state == "FlyToMagicWheelEnd")
            {
                m_iDoneCount++;
                if (m_iDoneCount == m_iAnimCount)
                {
                    if (m_LampFireEnd != null)
                    {
                        m_LampFireEnd("FlyToMagicWheelEnd", m_iAnimCount);
                    }
                }
            }
            else if (_state == "CloseIconFireEnd")
            {
                m_iDoneCount++;
                if (m_iDoneCount == m_iAnimCount)
                {
                }
            }
        }

        #endregion

    }
}
