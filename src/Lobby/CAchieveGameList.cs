/*
 * Feeds a scrolling list with one row per game that has achievement info, and tracks which game is
 * selected. Awake makes this object the list's data source and hooks its initialization. Once the
 * rows exist, each row's click is routed to onUnitClick. updateAllUnit rebuilds the row count from
 * CAchievementFileMgr, and repaintAsk fills a reused row with a game and highlights it only if
 * that game is active. Clicking a different game dims the old row and asks m_mother to open that
 * game's achievements.
 */
using UnityEngine;
using Lobby;

namespace Lobby
{
    public class CAchieveGameList : MonoBehaviour,ScrolledPanelDataCenter
    {
        public PanelAchievement m_mother;
        public SliderPanel m_List;

        [HideInInspector]
        public int m_iActiveGameNo = 3;

        public void repaintAsk(int dataIndex, GameObject displayer)
        {
            // An out-of-range index returns early, so that row keeps whatever game and highlight
            // it showed before.
            if (dataIndex < 0 || dataIndex >= CAchievementFileMgr.instance.m_AllAchievementInfo.Count)
            {
                return;
            }

            CAchieveGameUnit unit = displayer.GetComponent<CAchieveGameUnit>();
            unit.setGameNo( CAchievementFileMgr.instance.m_AllAchievementInfo[dataIndex].GameNo);
            unit.setLightBG(m_iActiveGameNo == unit._GameNo);
        }

        public void updateAllUnit()
        {
            // Only the item count is set here; row contents arrive later through repaintAsk.
            m_List.ClearItem();
            for (int i = 0; i < CAchievementFileMgr.instance.m_AllAchievementInfo.Count;i++)
			{
				m_List.AddItem(false);
			}
			m_List.ResizeContainer();
        }

        void Awake()
        {
            m_List.m_DataCenter = this;
            m_List.m_OnInitialized += OnInitialized;
        }

        void OnInitialized()
        {
            int childCount = m_List.m_Container.transform.childCount;
            Transform parent = m_List.m_Container.transform;
            CAchieveGameUnit unit = null;
            for (int i = 0; i < childCount; i++)
            {
                unit = parent.GetChild(i).GetComponent<CAchieveGameUnit>();
                if (unit != null)
                {
                    unit.m_onCallBackClick += onUnitClick;
                }
            }
        }

        CAchieveGameUnit getUnitByGameNo(int iGameNo)
        {
            int childCount = m_List.m_Container.transform.childCount;
            Transform parent = m_List.m_Container.transform;
            CAchieveGameUnit unit = null;
            for (int i = 0; i < childCount; i++)
            {
                unit = parent.GetChild(i).GetComponent<CAchieveGameUnit>();
                if (unit != null)
                {
                    if (unit._GameNo == iGameNo)
                        return unit;
                }
            }

            return null;
        }

        private void onUnitClick(int iGameNO)
        {
            // Clicking the active game again does nothing more, since the row has already lit
            // itself.
            if (m_iActiveGameNo == iGameNO)
                return;

            // Null when no current row holds the old game, and then nothing is dimmed.
            CAchieveGameUnit unit = getUnitByGameNo(m_iActiveGameNo);
            if(unit!=null)
                unit.setLightBG(false);

            m_iActiveGameNo = iGameNO;
            m_mother.openAchieveList(m_iActiveGameNo);
        }
    }
}
