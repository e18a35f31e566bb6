/*
 * Builds a paged help viewer: one page per tab is instantiated under a grid, and UICenterOnChild
 * tracks the centered page. Tabs, arrow buttons and swipes all move through that one page set.
 * Pages are named by two-digit index, so every handler recovers the index by parsing the centered
 * object's name. The viewer hides itself in Start and stays hidden until the help bundle chosen by
 * GameType loads; that bundle then supplies button art, the tab atlas and the title label.
 */
using UnityEngine;
using Public;
using System;

using Game11;


namespace Game11
{
    public class Game11Help : MonoBehaviour
    {
        public enum enuGameType
        {
            NormalGame,
            PachiGame,
        }

        /// <summary>
        /// Selects which help bundle Start loads and whether the bundle's button and tab layout is
        /// applied.
        /// </summary>
        public enuGameType GameType;
        public UISprite[] tabs;

        public UIGrid grid;
        public UICenterOnChild center;
        public GameObject btnLeft;
        public GameObject btnRight;
        public GameObject btnClose;
        public GameObject prefabItem;
        public UITexture mask;
        public UIEventListener.VoidDelegate onClickRight;
        public UIEventListener.VoidDelegate onClickLeft;
        public UIEventListener.VoidDelegate onClickClose;
        private UILabel title;
        private GameHelpBundle resourceBundle;
        void Start()
        {
            if (center != null)
            {
                center.onCenter = onCentered;
                // Swipe distance that moves to the neighbouring page instead of snapping back.
                center.nextPageThreshold = 200.0f;
            }

            if (btnLeft != null)
            {
                UIEventListener.Get(btnLeft).onClick = clickLeft;
            }

            if (btnRight != null)
            {
                UIEventListener.Get(btnRight).onClick = clickRight;
            }

            if (btnClose != null)
            {
                UIEventListener.Get(btnClose).onClick = clickClose;
            }

            if (grid == null) return;

            for (int i = 0; i < tabs.Length; ++i)
            {
                tabs[i].spriteName = (i == 0) ? ("tab01") : ("tab00");
                UIEventListener.Get(tabs[i].gameObject).onClick = clickTab;

                // One page per tab, named "00", "01" and so on, so a page's index matches its
                // tab's index and can be parsed back from the name.
                GameObject go = Instantiate(prefabItem) as GameObject;
                if (go == null) continue;

                go.transform.parent = grid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.name = i.ToString("D2");
            }
            // Fixed layout: a 900 by 480 clip window and 900 by 420 cells, one page wide.
            grid.transform.parent.localPosition = new Vector3(0.0f, -72.0f);
            grid.transform.parent.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 900.0f, 480.0f);
            grid.cellWidth = 900;
            grid.cellHeight = 420;
            grid.repositionNow = true;
            if (grid.transform.childCount > 0)
            {
                center.CenterOn(grid.transform.GetChild(0));
            }

            if (mask != null)
            {
                mask.mainTexture = XMain.instance.blackTexture;
            }

            // Stays hidden until onPublicBundleLoaded completes and calls SetActive(true).
            gameObject.SetActive(false);

            if (GameType == enuGameType.NormalGame)
            {
                BundleLoader.Create("PublicGameHelpBundle", onPublicBundleLoaded, true, false);
            }
            else if (GameType == enuGameType.PachiGame)
            {
                BundleLoader.Create("PublicGameHelpBundle_Pachi", onPublicBundleLoaded, true, false);
            }
        }

        /// <summary>
        /// Clears each page's loaded content and removes onPublicBundleLoaded from the loader's
        /// callbacks.
        /// </summary>
        void OnDestroy()
        {
            for (int i = 0; i < tabs.Length; ++i)
            {
                if (i >= grid.transform.childCount) continue;
                GameHelpItem item = grid.transform.GetChild(i).GetComponent<GameHelpItem>();
                if (item == null) continue;
                item.Clear();
            }

            BundleLoader.ClearCallback(onPublicBundleLoaded);
        }


        /// <summary>
        /// Keeps tabs and pages in step with the centered page. Its tab gets "tab01" and the rest
        /// "tab00", its content starts loading and every other page is cleared. The title key is
        /// this object's name plus the page name with "(Clone)" removed, so "Help(Clone)" centered
        /// on "02" gives "Help02". Names that don't parse as integers are ignored.
        /// </summary>
        private void onCentered(GameObject go)
        {
            if (go == null) return;
            if (grid == null) return;
            int iIndex;
            if (!int.TryParse(go.name, out iIndex)) return;
            for (int i = 0; i < tabs.Length; ++i)
            {
                tabs[i].spriteName = (i == iIndex) ? ("tab01") : ("tab00");
                if (i >= grid.transform.childCount) continue;
                GameHelpItem item = grid.transform.GetChild(i).GetComponent<GameHelpItem>();
                if (item == null) continue;
                if (i == iIndex)
                {
                    item.StartLoading();

                    string strXml = name + go.name;
                    strXml = strXml.Replace("(Clone)", string.Empty);
                    GameHelpTitle.setTitle(strXml, title);
                }
                else
                {
                    item.Clear();
                }
            }
        }

        /// <summary>
        /// Centers the page whose index matches the clicked tab; a tab with no page does nothing.
        /// </summary>
        private void clickTab(GameObject go)
        {
            if (center == null) return;
            if (grid == null) return;
            for (int i = 0; i < tabs.Length; ++i)
            {
                if (tabs[i].gameObject == go)
                {
                    if (i < grid.transform.childCount)
                    {
                        center.CenterOn(grid.transform.GetChild(i));
                        break;
                    }
                }
            }
        }

        private void clickLeft(GameObject go)
        {
            if (center == null) return;
            if (grid == null) return;
            GameObject goCenter = center.centeredObject;
            if (goCenter == null) return;
            int iIndex;
            if (!int.TryParse(goCenter.name, out iIndex)) return;
            // Steps back one page, wrapping from the first to the last: with 3 tabs, index 0
            // becomes 2. With no tabs ind is -1 and the range check returns.
            int ind = iIndex - 1;
            if (ind < 0)
            {
                ind = tabs.Length - 1;
            }
            if (ind >= tabs.Length || ind < 0)
            {
                return;
            }
            if (ind >= grid.transform.childCount || ind < 0)
            {
                return;
            }

            center.CenterOn(grid.transform.GetChild(ind));
            // The callback fires only after a page move was made.
            if (onClickLeft != null)
            {
                onClickLeft(go);
            }
        }

        private void clickRight(GameObject go)
        {
            if (center == null) return;
            if (grid == null) return;
            GameObject goCenter = center.centeredObject;
            if (goCenter == null) return;
            int iIndex;
            if (!int.TryParse(goCenter.name, out iIndex)) return;
            // Steps forward with wraparound: with 3 tabs, index 2 becomes 0. The target page must
            // also exist under the grid.
            int ind = iIndex + 1;

            if (ind >= tabs.Length)
            {
                ind = 0;
            }

            if (ind >= tabs.Length || ind < 0)
            {
                return;
            }

            if (ind >= grid.transform.childCount || ind < 0)
            {
                return;
            }

            center.CenterOn(grid.transform.GetChild(ind));
            if (onClickRight != null)
            {
                onClickRight(go);
            }
        }

        public void clickClose(GameObject go)
        {
            if (onClickClose != null)
            {
                onClickClose(go);
            }
            // Destroy is deferred to the end of the frame, so gameObject is still a valid
            // reference for BundleLoader.Delete.
            Destroy(gameObject);
            BundleLoader.Delete(gameObject);
        }

        #region "Bundle"
        /// <summary>
        /// Receives the instantiated help bundle. Without a GameHelpBundle component, the bundle is
        /// destroyed and the viewer closes. Otherwise the mask is stretched to 1280 by 720 and the
        /// bundle is parented under this object. For NormalGame, the arrows, close button and tabs
        /// are also restyled and moved.
        /// </summary>
        private void onPublicBundleLoaded(GameObject go)
        {
            if (go == null) return;
            try
            {
                resourceBundle = go.GetComponent<GameHelpBundle>();
                if (resourceBundle == null)
                {
                    Destroy(go);
                    clickClose(btnClose);
                    return;
                }
                mask.SetDimensions(1280, 720);
                mask.transform.localPosition = new Vector3(0.0f, 0.0f);

                go.transform.parent = transform;
                if (GameType == enuGameType.NormalGame)
                {
                    setPublicButton(btnLeft, "arrow_01", "arrow_02", false, -483.0f, -50.0f);
                    setPublicButton(btnRight, "arrow_01", "arrow_02", true, 480.0f, -50.0f);
                    setPublicButton(btnClose, "close_01", "close_02", false, 448.0f, 215.0f);

                    // Clipping is turned off on the close button's panel, so its contents are not
                    // cut at the panel bounds.
                    UIPanel pane = btnClose.transform.parent.GetComponent<UIPanel>();
                    if (pane != null)
                    {
                        pane.clipping = UIDrawCall.Clipping.None;
                    }

                    // Tabs switch to the bundle's atlas and keep their x while y moves to -314.
                    for (int i = 0; i < tabs.Length; ++i)
                    {
                        tabs[i].atlas = resourceBundle.bundle;
                        Vector3 v3 = tabs[i].transform.localPosition;
                        tabs[i].transform.localPosition = new Vector3(v3.x, -314.0f);
                    }
                }

                Transform tempTrans = null;
                UITexture bg_tex = null;
                // Deactivates children named BtnLeftBG, BtnRightBG and TableBG, and CloseBG inside
                // TopPanel. BtnCloseBG only has its UISprite disabled, so its object stays active.
                for (int i = 0; i < transform.childCount; ++i)
                {
                    tempTrans = transform.GetChild(i);
                    if (tempTrans.name.Equals("BtnLeftBG") || tempTrans.name.Equals("BtnRightBG") || tempTrans.name.Equals("TableBG"))
                    {
                        tempTrans.gameObject.SetActive(false);
                    }
                    else if (tempTrans.name.Equals("TopPanel"))
                    {
                        for (int j = 0; j < tempTrans.childCount; ++j)
                        {
                            if (tempTrans.GetChild(j).name.Equals("CloseBG"))
                            {
                                tempTrans.GetChild(j).gameObject.SetActive(false);
                                continue;
                            }
                            if (tempTrans.GetChild(j).name.Equals("BtnCloseBG"))
                            {
                                tempTrans.GetChild(j).GetComponent<UISprite>().enabled = false;
                            }
                        }
                    }
                }
                if (bg_tex != null)
                {
                    bg_tex.transform.localPosition = new Vector3(0.0f, 0.0f);
                    bg_tex.mainTexture = resourceBundle.bgTexture;
                    bg_tex.MakePixelPerfect();
                }
                // The title label is on the bundle's root object and is passed to
                // GameHelpTitle.setTitle whenever a page is centered.
                title = go.GetComponent<UILabel>();
                title.overflowMethod = UILabel.Overflow.ResizeFreely;
                if (GameType == enuGameType.NormalGame)
                {
                    title.transform.localPosition = new Vector3(0.0f, 212.0f);
                }
                gameObject.SetActive(true);
            }
            catch
            {
                // Any exception destroys the bundle at once; an exception before the final
                // SetActive(true) leaves the viewer hidden.
                DestroyImmediate(go);
            }
        }

        /// <summary>
        /// Restyles a button with the bundle's art. It needs UISprite, UIButton, UIRect and
        /// UIWidget components and otherwise returns without changes. resourceBundle must already
        /// be set.
        /// </summary>
        private void setPublicButton(GameObject btn, string normal, string pressed, bool isHorizontally, float x, float y)
        {
            if (btn == null) return;
            UISprite sp = btn.GetComponent<UISprite>();
            if (sp == null) return;
            UIButton b = btn.GetComponent<UIButton>();
            if (b == null) return;
            UIRect anchor = btn.GetComponent<UIRect>();
            if (anchor == null) return;
            UIWidget w = btn.GetComponent<UIWidget>();
            if (w == null) return;

            NGUITools.DestroyChildren(btn.transform);
            w.pivot = UIWidget.Pivot.Center;
            Transform t = null;
            // Clears anchoring so the explicit position set below is not recomputed from an anchor
            // target.
            anchor.SetAnchor(t);
            sp.flip = isHorizontally ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
            sp.atlas = resourceBundle.bundle;
            sp.spriteName = normal;
            // Hover and pressed share the pressed sprite.
            b.normalSprite = normal;
            b.hoverSprite = pressed;
            b.pressedSprite = pressed;
            sp.MakePixelPerfect();
            sp.transform.localRotation = Quaternion.identity;
            sp.transform.localPosition = new Vector3(x, y);
            // Refits the collider to the sprite's size after MakePixelPerfect.
            NGUITools.UpdateWidgetCollider(btn, true);
        }
        #endregion
    }

}
