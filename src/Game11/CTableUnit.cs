/*
 * Holds one table's eight machine units, its number image and its sprite, and restyles them from a
 * data table index.
 */
using UnityEngine;

namespace Game11
{
    public class CTableUnit : MonoBehaviour
    {
        public CPlanetMachineUnit[] m_aryMachineUnit;
        public CImgNum m_imgNum;
        UISprite m_tableSpr;
        public int m_iTableNum;
	
	    public void init(CPlanetMachineUnit[] aryMachine, CImgNum imgNum, UISprite tableSpr)
        {
            m_aryMachineUnit = aryMachine;
            m_imgNum = imgNum;
            m_tableSpr = tableSpr;
            m_tableSpr.MakePixelPerfect();
        }

        public void setTableNumber(int iNum)
        {
            // The index modulo 6 picks the style: 0 gives table1, 1 or 2 table2, 3 to 5 table3,
            // and that style becomes light type 0, 1 or 2 for every unit. Index 7 gives remainder
            // 1, table2, type 1, and shows number 8.
            int iCase = iNum % 6;

            if (iCase == 0)
            {
                m_tableSpr.spriteName = "table1";
            }
            else if(iCase ==1 || iCase == 2)
            {
                m_tableSpr.spriteName = "table2";
            }
            else
            {
                m_tableSpr.spriteName = "table3";
            }
            
            int idxTable;
            if (m_tableSpr.spriteName == "table1")
                idxTable = 0;
            else if (m_tableSpr.spriteName == "table2")
                idxTable = 1;
            else
                idxTable = 2;
            
            for (int i = 0; i < m_aryMachineUnit.Length; i++)
            {
                m_aryMachineUnit[i].setTableType(idxTable);
            }

            m_iTableNum = iNum + 1;
            gameObject.name = m_iTableNum.ToString();
            m_imgNum.setNumber(m_iTableNum);
	    }
    }
}
