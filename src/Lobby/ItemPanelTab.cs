/*
 * Builds a row of item tab buttons from a tab-separated text asset and keeps one of them selected.
 * initTabs collects the ID and title of each enabled row, and Start turns them into buttons that
 * share totalWidth. onClickTab reads the clicked button's name as the tab index, stores it in
 * selectedIndex and asks itemPanel to refresh only when it changed. Start ends by selecting the
 * first button.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Lobby
{
    public class ItemPanelTab : MonoBehaviour
    {
        public GameObject btnPrefab;
        public UIGrid grid;
        public ItemPanel itemPanel;
        public TextAsset txtTabs;
        /// <summary>
        /// Starts at -1, so the first onClickTab from Start refreshes itemPanel for any
        /// non-negative tab ID.
        /// </summary>
        [HideInInspector]
        public int selectedIndex = -1;
        List<string> titles = new List<string>();
        List<string> tabsID = new List<string>();
        private int totalWidth = 978;
        private Color unSelectColor = new Color(0.494f, 0.318f, 0.008f);
        private Color textColor = new Color(0.247f, 0.082f, 0);
        private string selectSpName = "tab_1";
        private string unSelectSpName = "tab_2";
        // Use this for initialization
        void Start()
        {
            initTabs();
            if (titles.Count <= 0)
                return;
            // Example: 978 split over 4 tabs gives a cellWidth of 244, so the first three tabs
            // take 244 each and the last takes the remaining 246.
            int cellWidth = totalWidth / titles.Count;
            grid.cellWidth = cellWidth;
            // 防止整除除不尽的情況.

            int remainWidth = totalWidth;
            for (int i = 0; i < this.titles.Count; ++i)
            {
                GameObject btnObj = null;
                if (i == 0)
                {
                    // The first button reuses the prefab object, renamed to the first tab ID.
                    // onClickTab parses that name as the tab index.
                    btnObj = btnPrefab;
                    btnObj.name = tabsID[0];
                }
                else
                {
                    btnObj = GameObject.Instantiate(btnPrefab) as GameObject;
                    // Clones share the prefab's parent and start at the origin; grid.repositionNow
                    // lays them out afterwards.
                    btnObj.transform.parent = btnPrefab.transform.parent;
                    btnObj.transform.localScale = Vector3.one;
                    btnObj.transform.localPosition = Vector3.zero;
                    btnObj.name = tabsID[i];
                }
                if (i == titles.Count - 1)
                {
                    // 最後一個 tab 的寬度取剩餘寬度, 整除除不盡的情況.
                    btnObj.GetComponent<UIWidget>().width = remainWidth;
                }
                else
                {
                    btnObj.GetComponent<UIWidget>().width = cellWidth;
                    remainWidth -= cellWidth;
                }

                btnObj.GetComponentInChildren<UILabel>(true).text = titles[i];

                UIEventListener.Get(btnObj).onClick = onClickTab;
            }
            grid.repositionNow = true;
            onClickTab(btnPrefab);
        }

        public void initTabs()
        {
            string txt = txtTabs.text;
            if (string.IsNullOrEmpty(txt))
                return;

            string[] lines = txt.Split(new string[] { "\r\n", "\r", "\n" }, System.StringSplitOptions.None);

            for (int i = 1; i < lines.Length; ++i)
            {
                string[] cells = lines[i].Split(new string[] { "\t" }, System.StringSplitOptions.None);
                if (cells.Length < 3)
                    continue;

                if (!cells[1].Equals("1"))
                    continue;

                titles.Add(cells[2]);
                tabsID.Add(cells[0]);
            }
        }

        /// <summary>
        /// Walks every grid child, giving the clicked one the selected label color and sprite and
        /// every other child the unselected ones.
        /// </summary>
        public void onClickTab(GameObject go)
        {
            for (int i = 0; i < this.grid.transform.childCount; ++i)
            {
                Transform childTrans = grid.transform.GetChild(i);
                UILabel label = childTrans.GetComponentInChildren<UILabel>(true);
                UISprite bg = childTrans.GetComponent<UISprite>();
                if (go.Equals(childTrans.gameObject))
                {
                    int index = -1;
                    // A name that is not a number makes TryParse yield 0, so such a button selects
                    // index 0.
                    Int32.TryParse(go.name, out index);
                    if (this.selectedIndex != index)
                    {
                        this.selectedIndex = index;
                        itemPanel.refreshUI();
                    }
                    if (label != null)
                        label.color = textColor;

                    if (bg != null)
                        bg.spriteName = selectSpName;
                }
                else
                {
                    if (label != null)
                        label.color = unSelectColor;

                    if (bg != null)
                        bg.spriteName = unSelectSpName;
                }
            }
        }
    }
}
