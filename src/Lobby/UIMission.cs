/*
 * Shows the missions in MissionAchieveNetwork.m_AllMission in a SliderPanel and acts as its data
 * center. The list holds one slot per mission, and the panel calls repaintAsk to fill a slot.
 * repaintAsk also names the slot's object after the mission ID, so status updates can find that
 * slot by name. Status changes either restyle items in place or rebuild the list, and an empty
 * list closes the panel through the launch bar.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lobby
{    
    public class UIMission : MonoBehaviour, ScrolledPanelDataCenter
    {
        public GameObject m_Dir;
        public SliderPanel m_List;

        void Awake()
        {
            m_List.m_DataCenter = this;
            m_List.m_OnInitialized = OnSliderPanelInitialized;
            NGUITools.SetActive(m_Dir, false);
        }

        void OnEnable()
        {
            m_List.ResizeContainer();
        }

        private void OnSliderPanelInitialized()
        {
            // Assigning 1 before 0 makes the final assignment a real change even if the bar
            // already reads 0.
            m_List.m_SliderBar.value = 1.0f;
            m_List.m_SliderBar.value = 0.0f;
            UpdateAllMission();
        }

        /// <summary>
        /// 更新單一任務狀態
        /// </summary>
        public void repaintAsk(int Index, GameObject Sender)
        {            
            // Indexes outside m_AllMission are ignored. A mission with ID 1024 leaves its slot
            // named "1024", the string that GetItemObjectByMissionID compares.
            if (Index < 0 || Index >= MissionAchieveNetwork.m_AllMission.Count) return;
            UIMissionItem Item = Sender.GetComponent<UIMissionItem>();
            if (Item != null)
            {
                MissionAchieveNetwork.MissionInfo Info = MissionAchieveNetwork.m_AllMission[Index];
                Item.UpdateData(ref Info);
                Sender.name = Info.ID.ToString();
            }
        }

        private UIMissionItem GetItemObjectByMissionID(string MissionID)
        {
            // Searches only the slot objects currently under the container, so a mission without a
            // built slot yields null.
            int ItemCount = m_List.m_Container.transform.childCount;
            Transform t = m_List.m_Container.transform;
            UIMissionItem Item=null;
            for (int i = 0; i < ItemCount; i++)
            {
                Item = t.GetChild(i).GetComponent<UIMissionItem>();
                if (Item != null && Item.name.Equals(MissionID)) return Item;
            }
            
            return null;
        }

        public void OnCloseBtnClick()
        {
            XMain.instance.lobby.launchBar.SwitchMission(null);
        }

        /// <summary>
        /// 顯示全部
        /// </summary>
        public void UpdateAllMission()
        {
            m_List.ClearItem();
            for (int i = 0; i < MissionAchieveNetwork.m_AllMission.Count; i++)
            {
                m_List.AddItem(false);
            }
            m_List.ResizeContainer();
            // The direction hint shows only when the missions overflow one page, for example 7
            // missions with 5 per page.
            NGUITools.SetActive(m_Dir, MissionAchieveNetwork.m_AllMission.Count > m_List.m_ItemPerPage);
        }

        /// <summary>
        /// 更新指定任務狀態
        /// </summary>
        public void UpdateMissionStatus(ref List<int> MissionID, MissionAchieveNetwork.MissionStatus Status)
        {
            bool UpdateListItem = false;
            UIMissionItem ItemObject = null;
            for (int i = 0; i < MissionID.Count; i++)
            {
                switch (Status)
                {
                    case MissionAchieveNetwork.MissionStatus.Acceptable:
                    case MissionAchieveNetwork.MissionStatus.Running:
                        // Accepted or running changes restyle the matching slot in place. Finished
                        // or removed missions change the list length, so they only set a flag, and
                        // the list is rebuilt once after the loop.
                        ItemObject = GetItemObjectByMissionID(MissionID[i].ToString());
                        if (ItemObject != null)
                        {
                            ItemObject.UpdateStauts(Status);
                        }                        
                        break;
                    case MissionAchieveNetwork.MissionStatus.Finished:
                    case MissionAchieveNetwork.MissionStatus.Remove:
                        UpdateListItem = true;
                        break;
                }
            }

            if (UpdateListItem)
            {
                m_List.ClearItem();
                for (int i = 0; i < MissionAchieveNetwork.m_AllMission.Count; i++)
                {
                    m_List.AddItem(false);
                }                
            }

            // With no missions left, the panel is closed by the same call OnCloseBtnClick makes.
            if (MissionAchieveNetwork.m_AllMission.Count > 0)
            {
                m_List.ResizeContainer();
            }
            else
            {
                XMain.instance.lobby.launchBar.SwitchMission(null);
            }
        }
}
}
