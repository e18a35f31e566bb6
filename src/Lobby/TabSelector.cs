/*
 * Runs a row of tab buttons, each paired by array index with a page. Start registers onClickTab on
 * every button. A click activates the matching page and gives that button the selected colour and
 * sprite. Every other page is hidden and its button reset. After the tabs are updated, the
 * optional m_onClickTab callback receives the clicked button.
 */
using UnityEngine;

namespace Lobby
{
    public class TabSelector : MonoBehaviour
    {
        public delegate void VoidDelegate(GameObject go);
        public VoidDelegate m_onClickTab;

        public GameObject[]     buttons     = null;
        public GameObject[]     tabPages    = null;

        public Color unSelectColor = new Color(0.494f, 0.318f, 0.008f);
        public Color textColor = new Color(0.247f, 0.082f, 0.000f);

        public string selectSpName = "tab_1";
        public string unSelectSpName = "tab_2";

        // Use this for initialization
        void Start()
        {
            for (int i = 0; i < buttons.Length; ++i )
            {
                // Assigning onClick replaces any click handler already on each button.
                UIEventListener.Get(buttons[i]).onClick = onClickTab;
            }
        }

        public void onClickTab(GameObject go)
        {
            for (int i = 0; i < buttons.Length; ++i)
            {
                UILabel text = buttons[i].GetComponentInChildren<UILabel>(true);
                UISprite sprite = buttons[i].GetComponent<UISprite>();

                // The clicked object is matched against buttons by index. A click from an object
                // that is not in the array hides every page.
                if (go.Equals(buttons[i]))
                {
                    // Buttons with no page at the same index, or with a null page, only change
                    // their look.
                    if(i<tabPages.Length && tabPages[i] != null)
                    {
                        tabPages[i].SetActive(true);
                    }
                    if (text != null)
                        text.color = textColor;
                    if (sprite != null)
                        sprite.spriteName = selectSpName;
                }
                else
                {
					if(i < tabPages.Length)
					{
						if(tabPages[i] != null)
						{
							tabPages[i].SetActive(false);
						}
					}
                    if (text != null)
                        text.color = unSelectColor;
                    if (sprite != null)
                        sprite.spriteName = unSelectSpName;
                }
            }
            // The callback runs after pages and styles are updated, so it sees the new tab state.
            if(m_onClickTab != null)
                m_onClickTab(go);
        }
    }
}
