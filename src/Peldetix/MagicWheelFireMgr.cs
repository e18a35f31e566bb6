/*
 * Sends fires from the magic wheel to slot icons. Init gives each MagicWheelFireUnit its array
 * index and routes its end callback to onIconFireEnd. onIconFireEnd passes that index to
 * GameMain.MagicWheelEffectEnd_ChangeIcon, so each icon changes as its fire lands. ShowFireToSlot
 * starts every unit listed in a count-prefixed list from one wheel point chosen by _AnimIndex.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Peldetix
{
    public class MagicWheelFireMgr : MonoBehaviour
    {

        public MagicWheelFireUnit[] m_MagicWheelFireUnits;
        public Transform[] m_MagicWheelPoints;

        List<int> m_FireData;


        private int m_iAnimCount;
        private int m_iDoneCount;

        private int index_i;

        public void Init()
        {
            for (index_i = 0; index_i < m_MagicWheelFireUnits.Length; index_i++)
            {
                m_MagicWheelFireUnits[index_i].SetIconFireInit(index_i);
                m_MagicWheelFireUnits[index_i].m_IconFireEnd = onIconFireEnd;
            }
        }
        /// <summary>
        /// Resets units 0 to 19, so the unit array needs at least 20 entries.
        /// </summary>
        public void ResetLampPostMgr()
        {
            for (index_i = 0; index_i < 20; index_i++)
            {
                m_MagicWheelFireUnits[index_i].ResetIconFire();
            }
        }
        /// <summary>
        /// An _AnimIndex of 17 or more maps to point _AnimIndex − 17, and lower values map to
        /// _AnimIndex + 2; for example, 18 gives point 1 and 3 gives point 5. Data [2, 6, 11] sends
        /// units 6 and 11 from that shared point.
        /// </summary>
        public void ShowFireToSlot(List<int> _FireData, int _AnimIndex)
        {
            m_iDoneCount = 0;
            m_FireData = _FireData;
            m_iAnimCount = m_FireData[0];
            Debug.Log("這次送火個數: " + m_iAnimCount);

            if (_AnimIndex >= 17)
            {
                for (index_i = 0; index_i < m_iAnimCount; index_i++)
                {
                    m_MagicWheelFireUnits[_FireData[index_i + 1]].ShowIconFireFromMagicWheel(m_MagicWheelPoints[_AnimIndex - 17]);
                }

            }
            else
            {
                for (index_i = 0; index_i < m_iAnimCount; index_i++)
                {
                    m_MagicWheelFireUnits[_FireData[index_i + 1]].ShowIconFireFromMagicWheel(m_MagicWheelPoints[_AnimIndex + 2]);
                }
            }
        }


        private void onIconFireEnd(int _PosIndex)
        {
            // The icon change is requested per fire before counting, so each landing changes its
            // icon without waiting for the rest of the batch.
            GameMain.GetInstance.MagicWheelEffectEnd_ChangeIcon(_PosIndex);
            m_iDoneCount++;
            if (m_iDoneCount == m_iAnimCount)
            {
  
            }
  
        }


    }
}
