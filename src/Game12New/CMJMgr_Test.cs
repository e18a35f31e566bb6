/*
 * Test harness that builds a fixed 13-entry hand in Start. The A key pushes that hand into the
 * computer hand manager. The F key sends m_listTest to the wall as its baby tiles.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game12New
{
    public class CMJMgr_Test : MonoBehaviour
    {
        public CMJHandMgr m_MJHandMgr;
        public CMJHandMgr_Com m_MJHandMgr_Com;
        public CMJGroup m_MJGroup;
        public string m_sMJNum;
        public CMJSea m_MJSea;
        public CMJWall m_MJWall;
        public int iTarget;

        Judger judger;

        List<MGObject> m_Objs = new List<MGObject>();

        public List<int> m_listTest = new List<int>();

        // Start is called before the first frame update
        void Start()
        {
            // The first three entries have 狀態 2 and the next three have 狀態 1, so SetHandMJ builds
            // two meld groups and seven loose tiles from this list.
            m_Objs.Add(new MGObject(){名稱="07",狀態=2});
            m_Objs.Add(new MGObject(){名稱="07",狀態=2});
            m_Objs.Add(new MGObject(){名稱="07",狀態=2});
            m_Objs.Add(new MGObject(){名稱="18",狀態=1});
            m_Objs.Add(new MGObject(){名稱="17",狀態=1});
            m_Objs.Add(new MGObject(){名稱="19",狀態=1});
            m_Objs.Add(new MGObject(){名稱="04",狀態=0});
            m_Objs.Add(new MGObject(){名稱="05",狀態=0});
            m_Objs.Add(new MGObject(){名稱="05",狀態=0});
            m_Objs.Add(new MGObject(){名稱="11",狀態=0});
            m_Objs.Add(new MGObject(){名稱="12",狀態=0});
            m_Objs.Add(new MGObject(){名稱="13",狀態=0});
            m_Objs.Add(new MGObject(){名稱="14",狀態=0});
        }

        // Update is called once per frame
        void Update()
        {
            if(Input.GetKeyUp(KeyCode.A))
            {
                m_MJHandMgr_Com.SetHandMJ(m_Objs);
            }
            if(Input.GetKeyUp(KeyCode.F))
            {
                m_MJWall.SetBaby(m_listTest);
            }
        }
    }
}
