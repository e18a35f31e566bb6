/*
 * Runs a paged help panel. Tab sprites, left and right arrow buttons and a close button steer a
 * UICenterOnChild over a grid of pages, and each page's name is parsed as its integer index. Start
 * wires the handlers, lays out the grid, centers the first page, hides the panel and asks for the
 * shared help bundle. onPublicBundleLoaded then restyles the buttons, tabs and background from
 * that bundle, takes its title label and shows the panel again. When a page becomes centered,
 * onCentered updates the tab sprites, starts loading that page's GameHelpItem, clears the others
 * and sets the title.
 */
using UnityEngine;

namespace Game27
{
        public class Game27Help : MonoBehaviour
        {
                /// <summary>
                /// Tab i is paired with grid child i by sibling position, and the array length sets
                /// the wrap-around range in clickLeft and clickRight.
                /// </summary>
                public UISprite[] tabs;
                public UIGrid grid;
                public UICenterOnChild center;
                public GameObject btnLeft;
                public GameObject btnRight;
                public GameObject btnClose;
                public GameObject prefabItem;
                public UITexture mask;

                /// <summary>
                /// Invoked only after an arrow click has actually re-centered the grid; any early
                /// return in clickLeft or clickRight skips them.
                /// </summary>
                public UIEventListener.VoidDelegate onClickRight;
                public UIEventListener.VoidDelegate onClickLeft;
                /// <summary>
                /// Called from clickClose before the panel is destroyed.
                /// </summary>
                public UIEventListener.VoidDelegate onClickClose;
                /// <summary>
                /// Set only in onPublicBundleLoaded from the loaded bundle object, so it is null
                /// for any onCentered call made before the bundle arrives.
                /// </summary>
                private UILabel title;
                /// <summary>
                /// Supplies the atlas and background texture; setPublicButton reads it, so it must
                /// be assigned before any button is restyled.
                /// </summary>
                Public.GameHelpBundle resourceBundle;

                protected virtual void Start()
                {
                        if(center != null)
                        {
                                // onCentered runs whenever the centering settles on a grid child.
                                // The threshold for moving to the neighbouring page on a drag is
                                // set to 200.
                                center.onCenter = onCentered;
                                center.nextPageThreshold = 200f;
                        }

                        if(btnLeft != null)
                        {
                                UIEventListener.Get(btnLeft).onClick = clickLeft;
                        }

                        if(btnRight != null)
                        {
                                UIEventListener.Get(btnRight).onClick = clickRight;
                        }

                        if(btnClose != null)
                        {
                                UIEventListener.Get(btnClose).onClick = clickClose;
                        }

                        // Without a grid, everything below is skipped: the tab wiring, layout,
                        // mask, hiding and bundle request. The panel then stays visible and never
                        // loads the bundle.
                        if(grid == null)
                        {
                                return;
                        }

                        // Tab 0 starts with "tab01", which is the sprite onCentered gives to the
                        // centered page's tab, matching the first page centered below.
                        for(int i = 0; i < tabs.Length; ++i)
                        {
                                tabs[i].spriteName = (i == 0 ? "tab01" : "tab00");
                                UIEventListener.Get(tabs[i].gameObject).onClick = clickTab;
                        }

                        // The grid's parent panel moves down 30 and clips to 900x480. Each cell is
                        // 900 wide, so one page fills the visible width.
                        grid.transform.parent.localPosition = new Vector3(0, -30f);
                        grid.transform.parent.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 900, 480);
                        grid.cellWidth = 900f;
                        grid.cellHeight = 420f;
                        // Makes the grid lay out its children with the new cell size on its next
                        // update.
                        grid.repositionNow = true;
                        // Centering on the first page lets onCentered mark tab 0 and start loading
                        // that page's item.
                        if(grid.transform.childCount > 0)
                        {
                                center.CenterOn(grid.transform.GetChild(0));
                        }

                        if(mask != null)
                        {
                                mask.mainTexture = XMain.instance.blackTexture;
                        }

                        // Stays hidden until onPublicBundleLoaded finishes restyling and
                        // re-activates it.
                        gameObject.SetActive(false);

                        // The loaded GameObject is handed to onPublicBundleLoaded.
                        Public.BundleLoader.Create("PublicGameHelpBundle", onPublicBundleLoaded);
                }

                void OnDestroy()
                {
                        // Only the first tabs.Length grid children are cleared; indices with no
                        // child or no GameHelpItem are skipped.
                        for(int i = 0; i < tabs.Length; ++i)
                        {
                                if(i >= grid.transform.childCount)
                                {
                                        continue;
                                }

                                var item = grid.transform.GetChild(i).GetComponent<Public.GameHelpItem>();
                                if(item == null)
                                {
                                        continue;
                                }
                                item.Clear();
                        }

                        // Passes ClearCallback the same handler that Start registered with Create.
                        Public.BundleLoader.ClearCallback(onPublicBundleLoaded);
                }

                void onCentered(GameObject go)
                {
                        if(go == null)
                        {
                                return;
                        }

                        if(grid == null)
                        {
                                return;
                        }

                        int result;
                        // Page names must be plain integers. For example, "2" selects index 2,
                        // while a name such as "Page2" returns here and leaves the tabs unchanged.
                        if(!int.TryParse(go.name, out result))
                        {
                                return;
                        }

                        for(int i = 0; i < tabs.Length; ++i)
                        {
                                // The parsed name picks the highlighted tab, but the item below is
                                // looked up by sibling position i, so child names must match their
                                // order in the grid.
                                tabs[i].spriteName = (i == result ? "tab01" : "tab00");
                                if(i >= grid.transform.childCount)
                                {
                                        continue;
                                }

                                var item = grid.transform.GetChild(i).GetComponent<Public.GameHelpItem>();
                                if(item == null)
                                {
                                        continue;
                                }

                                if(i == result)
                                {
                                        // Only the centered page loads its content, and every
                                        // other page is cleared, which keeps a single page's
                                        // resources active.
                                        item.StartLoading();

                                        // Combines this object's name with the page name and
                                        // strips "(Clone)". For example, "Game27Help(Clone)" and
                                        // page "2" give "Game27Help2".
                                        string strResPath = this.name + go.name;
                                        strResPath = strResPath.Replace("(Clone)", string.Empty);
                                        Public.GameHelpTitle.setTitle(strResPath, title);

                                }
                                else
                                {
                                        item.Clear();
                                }
                        }
                }

                /// <summary>
                /// Looks up the clicked tab's index and centers the grid child at that index.
                /// onCentered then updates the tabs, items and title.
                /// </summary>
                void clickTab(GameObject go)
                {
                        if(center == null)
                        {
                                return;
                        }

                        if(grid == null)
                        {
                                return;
                        }

                        for(int i = 0; i < tabs.Length; ++i)
                        {
                                if(tabs[i].gameObject == go)
                                {
                                        // A tab whose index has no matching grid child does
                                        // nothing.
                                        if(i < grid.transform.childCount)
                                        {
                                                center.CenterOn(grid.transform.GetChild(i));
                                                break;
                                        }
                                }
                        }
                }

                void clickLeft(GameObject go)
                {
                        if(center == null)
                        {
                                return;
                        }

                        if(grid == null)
                        {
                                return;
                        }

                        // The step starts from the page currently centered, read from its name,
                        // not from which tab is highlighted.
                        var currentGO = center.centeredObject;
                        if(currentGO == null)
                        {
                                return;
                        }

                        int result;
                        if(!int.TryParse(currentGO.name, out result))
                        {
                                return;
                        }

                        // Wraps past the first page. With 3 tabs, page "0" gives child -1, which
                        // becomes 2, and page "2" gives 1.
                        var child = result - 1;
                        if(child < 0)
                        {
                                child = tabs.Length - 1;
                        }

                        // Rejects names outside the tab range. For example, page "5" with 3 tabs
                        // gives child 4 and returns, and with no tabs the wrap yields -1 and
                        // returns.
                        if(child >= tabs.Length || child < 0)
                        {
                                return;
                        }

                        // The target must also exist among the grid children, since it is fetched
                        // by sibling position.
                        if(child >= grid.transform.childCount || child < 0)
                        {
                                return;
                        }

                        center.CenterOn(grid.transform.GetChild(child));

                        if(onClickLeft != null)
                        {
                                onClickLeft(go);
                        }
                }

                void clickRight(GameObject go)
                {
                        if(center == null)
                        {
                                return;
                        }

                        if(grid == null)
                        {
                                return;
                        }

                        var currentGO = center.centeredObject;
                        if(currentGO == null)
                        {
                                return;
                        }

                        int result;
                        if(!int.TryParse(currentGO.name, out result))
                        {
                                return;
                        }

                        // Wraps past the last page. With 3 tabs, page "2" gives 3, which becomes
                        // 0.
                        var child = result + 1;
                        if(child >= tabs.Length)
                        {
                                child = 0;
                        }

                        // A negative page name such as "-3" gives child -2, which fails this check
                        // and returns.
                        if(child >= tabs.Length || child < 0)
                        {
                                return;
                        }

                        if(child >= grid.transform.childCount || child < 0)
                        {
                                return;
                        }

                        center.CenterOn(grid.transform.GetChild(child));

                        if(onClickRight != null)
                        {
                                onClickRight(go);
                        }
                }

                /// <summary>
                /// Public so onPublicBundleLoaded can close the panel when the bundle is unusable.
                /// </summary>
                public void clickClose(GameObject go)
                {
                        if(onClickClose != null)
                        {
                                onClickClose(go);
                        }
                        // Unity's Destroy takes effect at the end of the frame, so gameObject is
                        // still a valid reference for the call below.
                        Destroy(gameObject);
                        Public.BundleLoader.Delete(gameObject);

                }

                private void onPublicBundleLoaded(GameObject go)
                {
                        if(go == null)
                        {
                                return;
                        }

                        try
                        {
                                resourceBundle = go.GetComponent<Public.GameHelpBundle>();
                                // A loaded object without GameHelpBundle is discarded, and the
                                // whole help panel closes.
                                if(resourceBundle == null)
                                {
                                        Destroy(go);
                                        clickClose(btnClose);
                                        return;
                                }
                                
                                // The mask becomes a centered 1280x720 backdrop using the black
                                // texture from Start. The close button is anchored to it further
                                // down.
                                mask.SetDimensions(1280, 720);
                                mask.transform.localPosition = new Vector3(0f, 0f);
                                // Parenting the loaded object under this panel makes Unity destroy
                                // it together with the panel.
                                go.transform.parent = transform;
                                // Both arrows share the same sprites, and the right one is flipped
                                // horizontally to point the other way. They are placed at x -483
                                // and 480.
                                setPublicButton(btnLeft, "arrow_01", "arrow_02", false, -483, 0f);
                                setPublicButton(btnRight, "arrow_01", "arrow_02", true, 480, 0f);
                                setPublicButton(btnClose, "close_01", "close_02", false, 0, 0f);
                                // Anchors the close button to the mask with fixed edge offsets,
                                // replacing the position setPublicButton just gave it.
                                btnClose.GetComponent<UIRect>().SetAnchor(mask.gameObject, 1067, 543, -141, -111);
                                var closePanel = btnClose.transform.parent.GetComponent<UIPanel>();
                                if(closePanel != null)
                                {
                                        // Turns clipping off on the close button's parent panel so
                                        // the repositioned button is not cut off.
                                        closePanel.clipping = UIDrawCall.Clipping.None;
                                }
                                for(int i = 0; i < tabs.Length; ++i)
                                {
                                        // Every tab takes the bundle's atlas and moves to y -254,
                                        // keeping its x.
                                        tabs[i].atlas = resourceBundle.bundle;
                                        var localPosition = tabs[i].transform.localPosition;
                                        tabs[i].transform.localPosition = new Vector3(localPosition.x, -254f);
                                }
                                Transform child = null;
                                UITexture textureBG = null;
                                // Scans only direct children, matching exact names. Each matching
                                // child is hidden or converted and then skips the remaining
                                // checks.
                                for(int i = 0; i < transform.childCount; ++i)
                                {
                                        // 修正背景處理
                                        child = transform.GetChild(i);
                                        if(child.name.Equals("Background")
                                        || child.name.Equals("BG")
                                        || child.name.Equals("bg"))
                                        {
                                                // A UI2DSprite or UISprite background is removed
                                                // immediately and replaced with a UITexture, so the
                                                // bundle's bgTexture can be assigned. If several
                                                // children match, the last one found becomes
                                                // textureBG.
                                                var targetBG = child.GetComponent<UI2DSprite>();
                                                if(targetBG != null)
                                                {
                                                        var targetGo = targetBG.gameObject;
                                                        DestroyImmediate(targetBG);
                                                        var bg2 = targetGo.AddComponent<UITexture>();
                                                }
                                                var targetBG2 = child.GetComponent<UISprite>();
                                                if(targetBG2 != null)
                                                {
                                                        var targetGo = targetBG2.gameObject;
                                                        DestroyImmediate(targetBG2);
                                                        var bg2 = targetGo.AddComponent<UITexture>();
                                                }
                                                // Picks up the UITexture, whether it was just added
                                                // or already present.
                                                textureBG = child.GetComponent<UITexture>();
                                                continue;
                                        }

                                        // 隱藏底圖
                                        if(child.name.Equals("BtnLeftBG")
                                        || child.name.Equals("BtnRightBG")
                                        || child.name.Equals("TableBG"))
                                        {
                                                child.gameObject.SetActive(false);
                                                continue;
                                        }

                                        // 隱藏分頁底圖
                                        if(child.name.Equals("LeftBG")
                                        || child.name.Equals("RightBG")
                                        || child.name.Equals("TabBG"))
                                        {
                                                child.gameObject.SetActive(false);
                                                continue;
                                        }

                                        if(child.name.Equals("PicTabBG"))
                                        {
                                                child.gameObject.SetActive(false);
                                                continue;
                                        }

                                        // 分頁號碼
                                        if(child.name.Equals("Sprite")
                                        || child.name.Equals("Sprite (1)")
                                        || child.name.Equals("Sprite (2)"))
                                        {
                                                child.gameObject.SetActive(false);
                                                continue;
                                        }

                                        if(child.name.Equals("TopPanel"))
                                        {
                                                for(int j = 0; j < child.childCount; ++j)
                                                {
                                                        if(child.GetChild(j).name.Equals("CloseBG"))
                                                        {
                                                                child.GetChild(j).gameObject.SetActive(false);
                                                                continue;
                                                        }

                                                        if(child.GetChild(j).name.Equals("BtnCloseBG"))
                                                        {
                                                                // This background keeps its object active, but its
                                                                // sprite is disabled.
                                                                child.GetChild(j).GetComponent<UISprite>().enabled = false;
                                                        }
                                                }
                                                continue;
                                        }

                                        if(child.name.Equals("Panel"))
                                        {
                                                for(int j = 0; j < child.childCount; ++j)
                                                {
                                                        if(child.GetChild(j).name.Equals("Sprite"))
                                                        {
                                                                // Only children named "Sprite" under "Panel" are
                                                                // hidden; the others are left as they are.
                                                                child.GetChild(j).gameObject.SetActive(false);
                                                                continue;
                                                        }
                                                }
                                                continue;
                                        }
                                }

                                // The background is centered, given the bundle texture and sized
                                // to the texture's pixel size.
                                if(textureBG != null)
                                {
                                        textureBG.transform.localPosition = new Vector3(0f, 0f);
                                        textureBG.mainTexture = resourceBundle.bgTexture;
                                        textureBG.MakePixelPerfect();
                                }

                                // The title label lives on the loaded bundle object. ResizeFreely
                                // lets it grow to fit whatever text setTitle puts in it.
                                title = go.GetComponent<UILabel>();
                                title.overflowMethod = UILabel.Overflow.ResizeFreely;
                                title.transform.localPosition = new Vector3(0f, 214f);

                                // Reached only if every restyling step above succeeded.
                                gameObject.SetActive(true);
                        }
                        catch
                        {
                                // Any exception destroys the loaded object and leaves the panel
                                // inactive, as Start left it.
                                DestroyImmediate(go);
                        }
                }

                /// <summary>
                /// Needs UISprite, UIButton, UIRect and UIWidget on the button. If any is missing,
                /// it returns silently and leaves the button unchanged.
                /// </summary>
                void setPublicButton(GameObject btn, string normal, string pressed, bool isHorizontally, float x, float y)
                {
                        if(btn == null)
                        {
                                return;
                        }

                        var sprite = btn.GetComponent<UISprite>();
                        if(sprite == null)
                        {
                                return;
                        }

                        var button = btn.GetComponent<UIButton>();
                        if(button == null)
                        {
                                return;
                        }

                        var rect = btn.GetComponent<UIRect>();
                        if(rect == null)
                        {
                                return;
                        }

                        var widget = btn.GetComponent<UIWidget>();
                        if(widget == null)
                        {
                                return;
                        }

                        // Removes the button's existing child objects before it is restyled with
                        // the bundle sprites.
                        NGUITools.DestroyChildren(btn.transform);
                        widget.pivot = UIWidget.Pivot.Center;

                        Transform rectObj = null;
                        // Passing a null target drops the existing anchors, so the localPosition
                        // set below decides where the button sits.
                        rect.SetAnchor(rectObj);
                        sprite.flip = isHorizontally ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
                        sprite.atlas = resourceBundle.bundle;
                        sprite.spriteName = normal;
                        // Hover and pressed share the second sprite name; the normal state uses
                        // the first.
                        button.normalSprite = normal;
                        button.hoverSprite = pressed;
                        button.pressedSprite = pressed;
                        // Resets the size to the sprite's native pixel size and clears any
                        // rotation before the position is applied.
                        sprite.MakePixelPerfect();
                        sprite.transform.localRotation = Quaternion.identity;
                        sprite.transform.localPosition = new Vector3(x, y);
                        // Resizes the collider to match the new sprite bounds, so the click area
                        // follows the restyled button.
                        NGUITools.UpdateWidgetCollider(btn, true);
                }
        }
}
