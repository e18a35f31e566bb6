/*
 * Implements one keep toggle for one card slot. initSelectCard creates the keep-button prefab as a
 * child, routes its click to onClick(GameObject), and hides the "frame" sprite that marks a kept
 * card. A click flips m_bSelected only while m_bEnableSelect is set, shows or hides the frame,
 * plays a sound, and calls CNormalMachina.buttonUpCallBack so the row copies the selection.
 * onClick(int) does the same flip from code, without the enable check or the sound.
 */
using UnityEngine;

namespace Game18
{
    public class CSelectCard : MonoBehaviour
    {
        public CNormalMachina m_root;
        private UISprite m_SelectedSprite;
        private UIWidget m_keepPanel;

        public bool m_bEnableSelect;
        public bool m_bSelected;
        public int m_iId;

        //--------------------------------------------------------------------------------------------------
        public void initSelectCard(GameObject NormalMachina, int index)
        {
            // The row is found among the children of the given object, and its m_mother gives the
            // prefab and the sounds.
            this.m_root = NormalMachina.GetComponentInChildren<CNormalMachina>();
            this.m_iId = index;

            //キープボタンprefab作成
            GameObject toggle = Instantiate(m_root.m_mother.m_prefabKeepCard);
            //クリック時のコールバック
            UIEventListener.Get(toggle).onClick = onClick;

            toggle.transform.parent = gameObject.transform;
            toggle.transform.localScale = new Vector3(1f, 1f, 1f);
            toggle.transform.localPosition = new Vector3(0f, 0f, 0f);

            m_keepPanel = toggle.GetComponentInChildren<UIWidget>();
            m_keepPanel.depth = 4;
            // The prefab must have a child named "frame".
            m_SelectedSprite = m_keepPanel.transform.Find("frame").gameObject.GetComponent<UISprite>();
            m_SelectedSprite.gameObject.SetActive(false);
            m_SelectedSprite.depth = 5;
        }

        /// <summary>
        /// Enables input, drops the keep and hides the frame.
        /// </summary>
        public void reset()
        {
            m_bEnableSelect = true;
            m_bSelected = false;
            disablePic();
        }

        /// <summary>
        /// Only blocks clicks; the keep state and the frame stay.
        /// </summary>
        public void disable()
        {
            m_bEnableSelect = false;
        }

        public void disablePic()
        {
            if (m_SelectedSprite.isVisible)
            {
                m_SelectedSprite.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the frame and notifies the row without changing m_bSelected.
        /// </summary>
        public void setKeepCard()
        {
            if (!m_SelectedSprite.isVisible)
            {
                m_SelectedSprite.gameObject.SetActive(true);
            }

            m_root.buttonUpCallBack(m_iId);
        }

        //-----------------------------------------------------------------------------------------------
        //コールバックでもらうため、ボタンには反応しないほうが良い
        public void onClick(GameObject obj)
        {
            // Clicks made while disabled do nothing.
            if (!m_bEnableSelect)
            {
                return;
            }

            m_bSelected = (!m_bSelected);

            if (m_bSelected)
            {
                if (!m_SelectedSprite.isVisible)
                {
                    m_SelectedSprite.gameObject.SetActive(true);
                }
                m_root.m_mother.playSound(13, false);
            }
            else
            {
                if (m_SelectedSprite.isVisible)
                {
                    m_SelectedSprite.gameObject.SetActive(false);
                }
                m_root.m_mother.playSound(14, false);
            }

            m_root.buttonUpCallBack(m_iId);
        }



        /// <summary>
        /// The argument goes straight to buttonUpCallBack, which ignores it.
        /// </summary>
        public void onClick(int ii)
        {
            m_bSelected = (!m_bSelected);

            if (m_bSelected)
            {
                if (!m_SelectedSprite.isVisible)
                {
                    m_SelectedSprite.gameObject.SetActive(true);
                }
            }
            else
            {
                if (m_SelectedSprite.isVisible)
                {
                    m_SelectedSprite.gameObject.SetActive(false);
                }
            }

            m_root.buttonUpCallBack(ii);
        }
    }
}
