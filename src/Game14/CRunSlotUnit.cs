using UnityEngine;

namespace Game14
{
    /// <summary>
    /// The running copy of a cell: while it runs it shows the icon CSlotMgr.GetRunIcon gives its
    /// cell each frame; iFinalIcon is the icon it stops on.
    /// </summary>
    public class CRunSlotUnit : MonoBehaviour
    {
        [HideInInspector]
        public CSlotUnit m_Mother;
        [HideInInspector]
        public int m_iSlotIndex;
        [HideInInspector]
        public int iFinalIcon;

        private UISprite m_Sprite;
        private bool m_bRun;

        void Awake()
        {
            m_Sprite = GetComponent<UISprite>();
            gameObject.SetActive(false);
        }

        public void Run()
        {
            m_bRun = true;
            gameObject.SetActive(true);
        }

        public void Stop()
        {
            m_bRun = false;
            gameObject.SetActive(false);
        }

        void Update()
        {
            if (m_bRun)
                m_Sprite.spriteName = m_Mother.m_Mother.m_sPreName + m_Mother.m_Mother.GetRunIcon(m_iSlotIndex);
        }
    }
}
