/*
 * Fills a 25-slot ground layer of CubeIconMgr components with icons, using the same child naming
 * as the cube board: slots 0-15 under m_CubeSide[0] and 16-24 under m_CubeSide[1]. Two setters
 * copy a per-slot array of at least 25 entries, each swapping certain values for random icons.
 */
using UnityEngine;

namespace Game22
{
    public class GroundCubeMgr : MonoBehaviour
    {

        public Transform[] m_CubeSide = new Transform[2];

        private int m_iSetIndex;

        private CubeIconMgr[] m_Cubes = new CubeIconMgr[25];

        private void Awake()
        {
            m_iSetIndex = 0;
            while (m_iSetIndex < 25)
            {
                if (m_iSetIndex < 16)
                    m_Cubes[m_iSetIndex] = m_CubeSide[0].transform.Find(string.Format("Cube-{0}", m_iSetIndex + 1)).GetComponent<CubeIconMgr>();
                else
                    m_Cubes[m_iSetIndex] = m_CubeSide[1].transform.Find(string.Format("Cube-{0}", m_iSetIndex + 1)).GetComponent<CubeIconMgr>();

                ++m_iSetIndex;
            }
        }

        public void SetGroundData_N(int[] _GroundData)
        {
            m_iSetIndex = 0;
            while (m_iSetIndex < 25)
            {
                // 999 becomes a random icon; integer Random.Range excludes its upper bound, so the
                // result is 0-6.
                if (_GroundData[m_iSetIndex] == 999)
                {
                    m_Cubes[m_iSetIndex].SetIcon(0, Random.Range(0, 7));
                }
                else
                {
                    m_Cubes[m_iSetIndex].SetIcon(0, _GroundData[m_iSetIndex]);
                }
                ++m_iSetIndex;
            }
        }

        public void SetGroundData_B(int[] _GroundData)
        {
            m_iSetIndex = 0;
            while (m_iSetIndex < 25)
            {
                // 15 and 7 both become a random icon from 0-5.
                if (_GroundData[m_iSetIndex] == 15 || _GroundData[m_iSetIndex] == 7)
                {
                    m_Cubes[m_iSetIndex].SetIcon(0, Random.Range(0, 6));
                }
                else
                {
                    m_Cubes[m_iSetIndex].SetIcon(0, _GroundData[m_iSetIndex]);
                }
                ++m_iSetIndex;
            }
        }
    }
}
