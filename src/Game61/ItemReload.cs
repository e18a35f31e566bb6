/*
 * Plays the reload animation for one map cell's item and reports back when it ends. Play reads the
 * cell's item value from MapMgr.m_GridMap, moves to that cell's position, maps the value to one of
 * seven display slots and triggers its animator. Update counts 45 updates, calls onReloadEnd with
 * the cell index and then calls Reset. Reset hides everything and moves the object back to
 * m_InitPos.
 */
using UnityEngine;

namespace Game61
{
    public class ItemReload : MonoBehaviour
    {
        public delegate void VoidDelegate(int index);
        public VoidDelegate onReloadEnd;

        public GameObject[] m_ItemsRelaod;
        public Animator[] m_ItemsRelaodAni;
        public GameObject m_ItemRoot;

        public MapBase m_Base;
        public UISprite m_BaseFilled;

        [HideInInspector]
        public bool m_bIsPlay = false;

        private int m_iIndex = 0;
        private int m_iItem = 9999;
        private int m_iItemIndex = -1;
        private int m_iBase = 0;

        readonly Vector2 m_InitPos = new Vector2(9999, 9999);
        int m_iTimer = 0;

        float m_fFilled = 0;
        int i;

        void Update()
        {
            if (m_bIsPlay == true)
            {
                m_iTimer++;
                // For the numeric slot, each tick after the first copies the filled sprite's
                // fillAmount into m_Base.
                if (m_iItemIndex == 6 && m_iTimer > 1)
                {
                    m_fFilled = m_BaseFilled.fillAmount;
                    m_Base.SetFilled(m_fFilled);
                }
                if (m_iTimer == 45)
                {
                    if(onReloadEnd != null)
                    {
                        onReloadEnd(m_iIndex);
                    }
                    Reset();
                }
            }
        }

        public void Play(int index, int bet)
        {
            m_iIndex = index;
            m_iItem = MapMgr.m_GridMap[index];
            this.transform.localPosition = MapMgr.m_TragetPos[index];
            // Listed values map to slots 5 down to 0, e.g. 103 gives slot 4 and trigger S5.
            if (m_iItem == 100)
            {
                m_iItemIndex = 5;
            }
            else if (m_iItem == 103)
            {
                m_iItemIndex = 4;
            }
            else if (m_iItem == 105)
            {
                m_iItemIndex = 3;
            }
            else if (m_iItem == 110)
            {
                m_iItemIndex = 2;
            }
            else if (m_iItem == 115)
            {
                m_iItemIndex = 1;
            }
            else if (m_iItem == 120)
            {
                m_iItemIndex = 0;
            }
            else if (m_iItem > 0)
            {
                // Any other positive value is shown as a number: a value of 8 with bet 20 shows
                // 160 in slot 6.
                m_iItemIndex = 6;
                m_iBase = MapMgr.m_GridMap[index] * bet;
                m_Base.SetNum(m_iBase, string.Empty, -1);
                m_fFilled = 0;
                m_Base.SetFilled(m_fFilled);
            }

            // Zero or negative values set no slot, so m_iItemIndex keeps its previous value; after
            // Reset that is -1 and Play stops here, having already moved the object.
            if (m_iItemIndex < 0)
                return;

            m_ItemRoot.SetActive(true);
            m_ItemsRelaod[m_iItemIndex].SetActive(true);
            // Slots 0 to 5 use triggers S1 to S6, and slot 6 uses Num.
            m_ItemsRelaodAni[m_iItemIndex].SetTrigger((m_iItemIndex < 6) ? ("S" + (m_iItemIndex + 1).ToString()) : "Num");
            if (m_iItemIndex == 6)
            {
                m_fFilled = 0;
                m_Base.SetFilled(m_fFilled);
                // Other slots rely on Reset having cleared m_iTimer.
                m_iTimer = 0;
            }


            m_bIsPlay = true;
        }

        public void Reset()
        {
            this.transform.localPosition = m_InitPos;
            m_ItemRoot.SetActive(false);

            for (i = 0; i < m_ItemsRelaod.Length; i++)
            {
                m_ItemsRelaod[i].SetActive(false);
            }
            m_Base.Clear();
            m_iBase = 0;

            m_iItem = 9999;
            m_iItemIndex = -1;
            m_bIsPlay = false;
            m_iTimer = 0;
        }
    }
}
