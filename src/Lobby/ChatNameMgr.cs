/*
 * Supplies names to a SliderPanel list as its data center. Names added before the list has item
 * objects wait in a queue. OnNameListInitialized wires item clicks and moves the queued names into
 * m_NameData in order; after that, names are added directly. repaintAsk labels an item with the
 * name at its index. Clicking an item opens a whisper to that name through the lobby chat
 * controller and hides this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lobby
{
	[Obsolete("Deprecated")]
    public class ChatNameMgr : MonoBehaviour, ScrolledPanelDataCenter
    {
        public SliderPanel m_List;
        public ArrayList m_NameData = new ArrayList();

        private List<string> m_NameQueue = new List<string>();

        private void Start()
        {
            // Registers this object as the list's data source before the add, remove and update
            // calls.
            m_List.m_DataCenter = this;
            m_List.AddItem();
            m_List.RemoveItem();
            m_List.UpdateItem();
        }

        public void OnNameListInitialized()
        {
            Transform nameTrans = m_List.m_Container.transform;

            for (int i = 0; i < nameTrans.childCount; ++i)
            {
                UIEventListener.Get(nameTrans.GetChild(i).gameObject).onClick = OnItemClick;
            }

            // Moves queued names in first-in order, with one AddItem for each.
            while (m_NameQueue.Count > 0)
            {
                m_NameData.Add(m_NameQueue[0]);
                m_NameQueue.RemoveAt(0);
                m_List.AddItem();
            }
            m_List.UpdateItem();
        }

        public void repaintAsk(int Index, GameObject Sender)
        {
            // An index outside the data leaves the item as it was.
            if (Index >= 0 && Index < m_NameData.Count)
            {
                // The object name becomes the player name, because OnItemClick reads the target
                // from it.
                Sender.name = m_NameData[Index].ToString();
                Sender.GetComponent<UILabel>().text = Sender.name;
            }
        }

        private void OnItemClick(GameObject Sender)
        {
            XMain.instance.lobby.m_ChatController.OpenWhisperPage(Sender.name);
            NGUITools.SetActive(gameObject, false);
        }

        public void AddChatName(string Name)
        {
            // Ignores a name already in the list, and the queue check below ignores one already
            // waiting.
            if (m_NameData.IndexOf(Name) == -1)
            {
                // The list counts as ready once its container has children; until then names are
                // queued.
                if (m_List.m_Container.transform.childCount > 0)
                {
                    m_NameData.Add(Name);
                    m_List.AddItem();
                }
                else
                {
                    if (m_NameQueue.IndexOf(Name) == -1)
                        m_NameQueue.Add(Name);
                }
            }
        }
    }
}
