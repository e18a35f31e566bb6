/*
 * Runs a guide screen with a scrollable row of tab buttons and a set of pages, and shows one page
 * at a time by matching child names. Start hooks up the close button and every tab child, finds
 * the page panel, and 0.1 s later shows the page named by showPageName. ShowPage turns on the page
 * whose name matches, marks the tab with that name as selected, resets the panel, shows a brief
 * loading overlay, then springs the panel into place. While the tab strip is dragged or still
 * moving, Update shows or hides the left and right edge masks based on the strip's clip offset.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
namespace Lobby
{
    public class PanelGuide : MonoBehaviour
    {
        //入口导航按钮
        public GameObject tabRoot;
        //页
        public GameObject pageRoot;
        public GameObject pageFreeRoot;
        //关闭按钮
        public GameObject btnClose;
        //页右边滚动条
        public UIScrollBar pageScrollbar;
        public GameObject tabStorePoint;
        public UIScrollView tabScrollVew;
        public UISprite maskL;
        public UISprite maskR;

        private UIPanel pagePanel;
        private UIGrid tabGrid;
        private bool isScrolling;
        private float posXMax;
        /// <summary>
        /// Read only once, by startPage, so SetShowPageName must be called within 0.1 s of Start to
        /// choose the first page shown.
        /// </summary>
        private string showPageName= "1";
        private Vector3 originalPos = new Vector3(0, 210);
        private Vector3 panelPos = new Vector3(640, -394);
        /// <summary>
        /// ShowPage puts the panel at panelPos and then springs it to this point, 19 units higher.
        /// </summary>
        private Vector3 panelSliderPos = new Vector3(640, -375);
        Color32 unselectTabColor = new Color32(126, 81, 2,255);
        Color textColor = new Color(0.247f, 0.082f, 0.0f);
        Vector2 vec2 = Vector2.zero;
        // Use this for initialization
        void Start()
        {
            if(btnClose != null)
            {
                UIEventListener.Get(btnClose).onClick = onClickBack;
            }
            if (tabRoot != null)
            {
                if (tabRoot.transform != null)
                {
                    for (int i = 0; i < tabRoot.transform.childCount; i++)
                    {
                        UIEventListener.Get(tabRoot.transform.GetChild(i).gameObject).onClick = onClickTab;
                    }
                }
            }
            
            if (pageRoot != null)
            {
                pagePanel = NGUITools.FindInParents<UIPanel>(pageRoot.transform);
            }
            if (tabStorePoint != null)
            {
                tabStorePoint.SetActive(false); //关闭红点
            }
            // Invoke finds startPage by its name string, so renaming that method breaks this call
            // without a compile error.
            Invoke("startPage", 0.1f);
            tabGrid = tabRoot.GetComponent<UIGrid>();
            tabScrollVew.onDragStarted += onDragStarted;
            tabScrollVew.onStoppedMoving += onStoppedMoving;
            // The left mask starts hidden, and OnMove only changes it once a drag has started.
            maskL.alpha = 0;
        }
        public void SetShowPageName(string pageName)
        {
            showPageName = pageName;
        }
        /// <summary>
        /// Scrolls the tab strip so the named tab comes into view. The drag amount is the tab's
        /// 1-based place among active tabs divided by the number of active tabs. For example, the
        /// 4th of 8 active tabs gives 0.5 and the last gives 1.0. The first tab is forced to 0. A
        /// name that matches no active tab leaves showPort at 0, so the amount is also 0.
        /// </summary>
        public void SetTabScrollViewShowTab(string tabName)
        {
            int indexShow = 0;
            int showPort = 0;
            if (tabRoot != null)
            {
                if (tabRoot.transform != null)
                {
                    for (int i = 0; i < tabRoot.transform.childCount; i++)
                    {
                        GameObject tabBtn = tabRoot.transform.GetChild(i).gameObject;
                        if (tabBtn.activeSelf)
                        {
                            indexShow = indexShow + 1;
                            if (tabBtn.name.Equals(tabName))
                            {
                                showPort = indexShow;
                            }
                        }
                    }
                }
            }
            // If no tabs are active, the strip is not moved.
            if (indexShow > 0)
            {
                float amtX = 0f;
                //-------先放在特殊处理
                if (showPort == 1)
                {
                    amtX = 0f;
                }
                else
                {
                    amtX = (float)showPort / (float)indexShow;
                }
                tabScrollVew.SetDragAmount(amtX, 0.0f, false);
            }
        }
        void startPage()
        {
            Coroutine sPage = StartCoroutine(ShowPage(showPageName));
        }
        /// <summary>
        /// Each tab must have a UISprite and a UILabel on its first child, or the restyling below
        /// throws.
        /// </summary>
        private IEnumerator ShowPage(string pageName)
        {
            for (int i = 0; i < pageRoot.transform.childCount; i++)
            {
                Transform page = pageRoot.transform.GetChild(i);
                page.gameObject.SetActive(page.gameObject.name.Equals(pageName));
                page.localPosition = originalPos;
            }
            for (int i = 0; i < tabRoot.transform.childCount; i++)
            {
                Transform tab = tabRoot.transform.GetChild(i);
                if (tab.gameObject.name.Equals(pageName))
                {
                    tab.gameObject.GetComponent<UISprite>().spriteName = "tab_1";
                    tab.GetChild(0).GetComponent<UILabel>().color = textColor;
                }
                else
                {
                    tab.gameObject.GetComponent<UISprite>().spriteName = "tab_2";
                    tab.GetChild(0).GetComponent<UILabel>().color = unselectTabColor;
                }
            }
            pagePanel.transform.localPosition = panelPos;
            pagePanel.clipOffset = Vector2.zero;
            XMain.instance.ShowLoading(null, 0, true);
            // The loading overlay stays up for this one wait and is then removed.
            yield return new WaitForSeconds(0.1f);
            XMain.instance.DestroyLoading();
            // Springs from panelPos toward panelSliderPos with strength 8.
            SpringPanel.Begin(pagePanel.cachedGameObject, panelSliderPos, 8f);

        }
        private void onClickTab(GameObject go)
        {
            Coroutine sPage = StartCoroutine(ShowPage(go.name));
        }
        /// <summary>
        /// Closes the guide by switching the launch bar's guide to null and turning off its
        /// introduction feedback.
        /// </summary>
        private void onClickBack(GameObject go)
        {
            XMain.instance.lobby.launchBar.switchGuide(null);
            XMain.instance.lobby.launchBar.setGuideShowIntroductionFeedback(false);
        }

        void Update()
        {
            if (isScrolling)
            {
                OnMove();
            }
        }
        /// <summary>
        /// posXMax assumes a strip of 9 cells minus a 978-wide view. For example, with cellWidth
        /// 150, posXMax is 372. An offset of 222 or more shows only the left mask, an offset of 150
        /// or less shows only the right mask, and anything in between shows both. The right-end
        /// test runs first, so it wins when both tests hold.
        /// </summary>
        private void OnMove()
        {
            posXMax = tabGrid.cellWidth * 9 - 978;
            vec2 = tabScrollVew.panel.clipOffset;
            if (vec2.x >= posXMax - tabGrid.cellWidth)
            {
                maskL.alpha = 1;
                maskR.alpha = 0;
            }
            else if (vec2.x <= tabGrid.cellWidth)
            {
                maskL.alpha = 0;
                maskR.alpha = 1;
            }
            else
            {
                maskL.alpha = 1;
                maskR.alpha = 1;
            }
        }
        private void onDragStarted()
        {
            isScrolling = true;
        }
        private void onStoppedMoving()
        {
            // Once stopped, the masks keep their last state until the next drag.
            isScrolling = false;
        }
        private void OnDestroy()
        {
            // Unsubscribes so the scroll view stops calling into this destroyed component.
            tabScrollVew.onDragStarted -= onDragStarted;
            tabScrollVew.onStoppedMoving -= onStoppedMoving;
        }
    }
}
