/*
 * Shows a paged help panel: one page per tab, cloned from prefabItem into a grid. The pages are
 * centred by UICenterOnChild and tied back to tabs by their two-digit names. Centring a page
 * starts loading that page, clears the rest and sets the title. The panel hides itself until a
 * shared help bundle loads. It then restyles buttons, tabs and background from that bundle, hides
 * leftover decoration and shows itself again. Closing runs the close callback and destroys the
 * panel.
 */
using UnityEngine;
using Public;
using Utility;


namespace Public
{
    public class GameHelp : MonoBehaviour
    {
        public enum enuGameType
        {
            NormalGame = 0,
            PachiGame
        }

        public enuGameType GameType = enuGameType.NormalGame;

        public UISprite[] tabs;
        public UIGrid grid;
        public UICenterOnChild center;
        public GameObject btnLeft;
        public GameObject btnRight;
        public GameObject btnClose;
        public GameObject prefabItem;

        public UITexture mask;
        /// <summary>
        /// Optional callbacks, run after the panel's own handling of that button.
        /// </summary>
        public UIEventListener.VoidDelegate onClickRight = null;
        public UIEventListener.VoidDelegate onClickLeft = null;
        public UIEventListener.VoidDelegate onClickClose = null;


        /// <summary>
        /// Found on the loaded bundle object. It stays unset until onPublicBundleLoaded runs.
        /// </summary>
        UILabel title;


        void Start()
        {
            if (center != null)
            {
                center.onCenter = new UICenterOnChild.OnCenterCallback(onCentered);
                // How far, in the same units, a drag must travel before the centring moves to the
                // next page.
                center.nextPageThreshold = 200.0f;
            }
            if (btnLeft != null) UIEventListener.Get(btnLeft).onClick = clickLeft;
            if (btnRight != null) UIEventListener.Get(btnRight).onClick = clickRight;
            if (btnClose != null) UIEventListener.Get(btnClose).onClick = clickClose;

            // Without a grid, Start stops here: no pages are built and no bundle is requested.
            if (grid == null) return;

            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i].spriteName = (i == 0) ? "tab01" : "tab00";

                UIEventListener.Get(tabs[i].gameObject).onClick = clickTab;

                if (prefabItem != null)
                {
                    GameObject go = Instantiate(prefabItem) as GameObject;
                    if (go == null) continue;

                    go.transform.parent = grid.transform;
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = Vector3.zero;
                    // The name "D2" gives "00", "01", and so on. onCentered and the arrow handlers
                    // parse this back to a tab index, e.g. "03" becomes 3.
                    go.name = i.ToString("D2");
                }
            }

            grid.transform.parent.localPosition = new Vector3(0.0f, -30.0f);
            // Each 900×420 cell fits inside the 900-wide clip, so exactly one page shows at a
            // time.
            grid.transform.parent.GetComponent<UIPanel>().baseClipRegion = new Vector4(0.0f, 0.0f, 900.0f, 480.0f);
            grid.cellWidth = 900.0f;
            grid.cellHeight = 420.0f;
            grid.repositionNow = true;

            if (grid.transform.childCount > 0)
            {
                center.CenterOn(grid.transform.GetChild(0));
            }

            if (mask != null) mask.mainTexture = XMain.instance.blackTexture;

            //載入共用的說明圖片資源
            this.gameObject.SetActive(false);
            // The panel stays inactive until onPublicBundleLoaded activates it. If the bundle
            // fails, it never becomes visible.
            if (this.GameType == enuGameType.NormalGame)
            {
                BundleLoader.Create("PublicGameHelpBundle", onPublicBundleLoaded, true);
            }
            else if (this.GameType == enuGameType.PachiGame)
            {
                BundleLoader.Create("PublicGameHelpBundle_Pachi", onPublicBundleLoaded, true);
            }
        }

        void OnDestroy()
        {
            for (int i = 0; i < tabs.Length; i++)
            {
                if (i >= grid.transform.childCount) continue;
                GameHelpItem item = grid.transform.GetChild(i).GetComponent<GameHelpItem>();
                if (item == null) continue;
                item.Clear();
            }

            BundleLoader.ClearCallback(onPublicBundleLoaded);
        }

        /// <summary>
        /// Highlights the tab whose index matches the centred page's name and loads only that page.
        /// Other pages are cleared. Names that are not numbers are ignored.
        /// </summary>
        void onCentered(GameObject go)
        {
            if (go == null) return;
            if (grid == null) return;

            int number;
            if (!int.TryParse(go.name, out number)) return;

            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i].spriteName = (i == number) ? "tab01" : "tab00";
                if (i >= grid.transform.childCount) continue;
                GameHelpItem item = grid.transform.GetChild(i).GetComponent<GameHelpItem>();
                if (item == null) continue;

                if (i == number)
                {
                    item.StartLoading();

                    //載入文字資料
                    string text = base.name + go.name;
                    text = text.Replace("(Clone)", string.Empty);
                    GameHelpTitle.setTitle(text, title);

                }
                else item.Clear();
            }
        }

        /// <summary>
        /// Centres the page at the same index as the clicked tab. Tabs with no matching page do
        /// nothing.
        /// </summary>
        void clickTab(GameObject go)
        {
            if (center == null) return;

            if (grid == null) return;

            for (int i = 0; i < tabs.Length; i++)
            {
                if (tabs[i].gameObject == go)
                {
                    if (i >= grid.transform.childCount) continue;
                    center.CenterOn(grid.transform.GetChild(i));
                    break;
                }
            }
        }

        void clickLeft(GameObject go)
        {
            if (center == null) return;

            if (grid == null) return;

            GameObject centerGo = center.centeredObject;
            if (centerGo == null) return;

            int number;
            if (!int.TryParse(centerGo.name, out number)) return;

            // Wraps around: from page "00" with four tabs, the index becomes 3. The callback runs
            // only when a page was actually centred.
            int index = number - 1;
            if (index < 0) index = tabs.Length - 1;
            if (index >= tabs.Length || index < 0) return;
            if (index >= grid.transform.childCount || index < 0) return;
            center.CenterOn(grid.transform.GetChild(index));

            if (onClickLeft != null) onClickLeft(go);
        }

        void clickRight(GameObject go)
        {
            if (center == null) return;

            if (grid == null) return;

            GameObject centerGo = center.centeredObject;
            if (centerGo == null) return;

            int number;
            if (!int.TryParse(centerGo.name, out number)) return;

            // Wraps forward: from "03" with four tabs, 4 becomes 0.
            int index = number + 1;
            if (index >= tabs.Length) index = 0;
            if (index >= tabs.Length || index < 0) return;
            if (index >= grid.transform.childCount || index < 0) return;
            center.CenterOn(grid.transform.GetChild(index));

            if (onClickRight != null) onClickRight(go);
        }
        GameHelpBundle resourceBundle;
        public void clickClose(GameObject go)
        {
            // The callback runs before the panel is destroyed, so it still sees a live panel.
            if (onClickClose != null) onClickClose(go);

            Destroy(this.gameObject);
            BundleLoader.Delete(this.gameObject);
        }

        /// <summary>
        /// Applies the shared look. If the loaded object has no GameHelpBundle, it is destroyed and
        /// the panel closes. Any exception destroys the loaded object and leaves the panel
        /// inactive.
        /// </summary>
        void onPublicBundleLoaded(GameObject go)
        {
            if (go == null) return;
            try
            {
                resourceBundle = go.GetComponent<GameHelpBundle>();
                if (resourceBundle == null)
                {
                    Destroy(go);
                    clickClose(this.btnClose);
                    return;
                }

                // The mask is enlarged and centred so it covers the area behind the panel.
                mask.SetDimensions(1560, 720);
                mask.transform.localPosition = new Vector3(0.0f, 0.0f);
                // Parenting the bundle object keeps it, and the title label on it, under the
                // panel.
                go.transform.parent = this.transform;

                if (this.GameType == enuGameType.NormalGame)
                {
                    // Both arrows use the same sprites, and only the right one is mirrored.
                    setPublicButton(btnLeft, "arrow_01", "arrow_02", false, -483.0f, 0.0f);
                    setPublicButton(btnRight, "arrow_01", "arrow_02", true, 480.0f, 0.0f);
                    setPublicButton(btnClose, "close_01", "close_02", false, 460.0f, 210.0f);

                    UIPanel panel = btnClose.transform.parent.GetComponent<UIPanel>();
                    if (panel != null) panel.clipping = UIDrawCall.Clipping.None;
                }
                else if (this.GameType == enuGameType.PachiGame)
                {
                    setPublicButton(btnLeft, "arrow_01", "arrow_02", false, -488.0f, -15.0f);
                    setPublicButton(btnRight, "arrow_01", "arrow_02", true, 488.0f, -15.0f);
                    setPublicButton(btnClose, "close_01", "close_02", false, 491.0f, 218.0f);
                }


                for (int i = 0; i < tabs.Length; i++)
                {
                    tabs[i].atlas = resourceBundle.bundle;
                    if (this.GameType == enuGameType.NormalGame)
                    {
                        Vector3 pos = tabs[i].transform.localPosition;
                        tabs[i].transform.localPosition = new Vector3(pos.x, -254.0f);
                    }
                }
                if (this.GameType == enuGameType.PachiGame)
                {
                    for (int i = 0; i < tabs.Length; i++)
                    {
                        tabs[i].atlas = resourceBundle.bundle;
                    }
                }

                Transform trans = null;
                UITexture bg = null;

                for (int i = 0; i < this.transform.childCount; i++)
                {
                    trans = this.transform.GetChild(i);

                    if (trans.name.Equals("Background") || trans.name.Equals("BG"))
                    {
                        UI2DSprite t = trans.GetComponent<UI2DSprite>();
                        if (t != null)
                        {
                            GameObject tmpGo = t.gameObject;
                            // DestroyImmediate removes the old widget now rather than at frame
                            // end, so the UITexture added next and the GetComponent below find
                            // only the new one.
                            DestroyImmediate(t);

                            tmpGo.AddComponent<UITexture>();

                        }
                        UISprite s = trans.GetComponent<UISprite>();
                        if (s != null)
                        {
                            GameObject tmpGo = s.gameObject;
                            DestroyImmediate(s);

                            tmpGo.AddComponent<UITexture>();
                        }
                        bg = trans.GetComponent<UITexture>();
                    }
                    else if (trans.name.Equals("BtnLeftBG") || trans.name.Equals("BtnRightBG") || trans.name.Equals("TableBG"))
                    {
                        trans.gameObject.SetActive(false);
                    }
                    else if (trans.name.Equals("LeftBG") || trans.name.Equals("RightBG") || trans.name.Equals("TabBG"))
                    {
                        trans.gameObject.SetActive(false);
                    }
                    else if (trans.name.Equals("PicTabBG"))
                    {
                        trans.gameObject.SetActive(false);
                    }
                    else if (trans.name.Equals("Sprite") || trans.name.Equals("Sprite (1)") || trans.name.Equals("Sprite (2)"))
                    {
                        trans.gameObject.SetActive(false);

                    }
                    else if (trans.name.Equals("TopPanel"))
                    {
                        for (int j = 0; j < trans.childCount; j++)
                        {
                            if (trans.GetChild(j).name.Equals("CloseBG"))
                                trans.GetChild(j).gameObject.SetActive(false);
                            else if (trans.GetChild(j).name.Equals("BtnCloseBG"))
                                trans.GetChild(j).GetComponent<UISprite>().enabled = false;

                        }
                    }
                    else if (trans.name.Equals("Panel"))
                    {
                        for (int j = 0; j < trans.childCount; j++)
                        {
                            if (trans.GetChild(j).name.Equals("Sprite"))
                            {
                                trans.GetChild(j).gameObject.SetActive(false);
                            }
                        }
                    }
                }
                if (bg != null)
                {
                    bg.transform.localPosition = new Vector3(0.0f, 0.0f);

                    bg.mainTexture = resourceBundle.bgTexture;
                    // Resizes the background to the native size of the bundle texture.
                    bg.MakePixelPerfect();
                }
                title = go.GetComponent<UILabel>();
                // ResizeFreely lets the label grow to fit whatever title text GameHelpTitle sets.
                title.overflowMethod = UILabel.Overflow.ResizeFreely;
                if (this.GameType == enuGameType.NormalGame)
                {
                    title.transform.localPosition = new Vector3(0.0f, 214.0f);
                }
                else
                {
                    title.transform.localPosition = new Vector3(0.0f, 214.0f);
                }
                this.gameObject.SetActive(true);
            }
            catch
            {
                DestroyImmediate(go);
                return;
            }
        }

        /// <summary>
        /// Does nothing unless the button has every component it needs. Otherwise it clears the
        /// button's children and detaches its anchor, so the fixed position below is not
        /// recomputed. It then applies the bundle sprites and size, and refits the collider.
        /// </summary>
        void setPublicButton(GameObject btn, string normal, string pressed, bool isHorizontally,
            float x, float y)
        {
            if (btn == null) return;
            var btnSprite = btn.GetComponent<UISprite>();
            if (btnSprite == null) return;
            var btnComponent = btn.GetComponent<UIButton>();
            if (btnComponent == null) return;
            var anchorComponent = btn.GetComponent<UIRect>();
            if (anchorComponent == null) return;
            var widget = btn.GetComponent<UIWidget>();
            if (widget == null) return;

            NGUITools.DestroyChildren(btn.transform);

            widget.pivot = UIWidget.Pivot.Center;
            Transform parent = null;
            anchorComponent.SetAnchor(parent);
            btnSprite.flip = (isHorizontally ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing);
            btnSprite.atlas = resourceBundle.bundle;
            btnSprite.spriteName = normal;
            btnComponent.normalSprite = normal;
            // Hover reuses the pressed sprite, so each button has just two looks.
            btnComponent.hoverSprite = pressed;
            btnComponent.pressedSprite = pressed;
            btnSprite.MakePixelPerfect();
            btnSprite.transform.localRotation = Quaternion.identity;
            btnSprite.transform.localPosition = new Vector3(x, y);
            NGUITools.UpdateWidgetCollider(btn, true);
        }

    }

    /// <summary> GameHelp Bundle類別 </summary>
    public class GameHelpBundle : MonoBehaviour
    {
        /// <summary>
        /// The atlas used for the tab and button sprites.
        /// </summary>
        public UIAtlas bundle;
        /// <summary>
        /// Texture placed on the panel's Background or BG child.
        /// </summary>
        public Texture2D bgTexture;
    }
}
