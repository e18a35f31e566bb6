using UnityEngine;

namespace Dralano
{
    /// <summary>
    /// The boss icon pages of the room list, one page per boss game; a tab click shows its page and
    /// tells the room list.
    /// </summary>
    public class BossIconView : MonoBehaviour
    {
        public delegate void VoidDelegate();

        public GameObject[] m_Pages;
        public UIButton[] m_Tabs;
        public VoidDelegate onClickTab;

        void Start()
        {
            for (int i = 0; i < m_Tabs.Length; i++)
                UIEventListener.Get(m_Tabs[i].gameObject).onClick = OnTab;
        }

        void OnTab(GameObject go)
        {
            SetPage(System.Array.FindIndex(m_Tabs, t => t.gameObject == go));
            if (onClickTab != null)
                onClickTab();
        }

        public void SetPage(int page)
        {
            for (int i = 0; i < m_Pages.Length; i++)
                m_Pages[i].SetActive(i == page);
        }

        public void reset()
        {
            SetPage(0);
        }
    }
}
