/*
 * Drives a paged help viewer. Start builds one page per tab inside a centering grid, hides the
 * view and requests a shared help bundle; onPublicBundleLoaded then restyles the view with that
 * bundle's atlas and textures and shows it. Tab clicks and arrow clicks both go through the
 * UICenterOnChild, whose onCentered callback highlights the matching tab, starts loading the
 * centered page and clears the others. Pages are named by two-digit index, and the handlers parse
 * that name back into the page's position. Closing destroys the object, and OnDestroy clears the
 * pages and unregisters the bundle callback.
 */
using UnityEngine;

namespace Game35
{
	public class Game35Help : MonoBehaviour
	{
		public UISprite[]	tabs;
		public UIGrid		grid;
		public UICenterOnChild center;
		public GameObject	btnLeft;
		public GameObject	btnRight;
		public GameObject	btnClose;
		public GameObject	prefabItem;
		public UITexture	mask;

		public UIEventListener.VoidDelegate	onClickRight;
		public UIEventListener.VoidDelegate onClickLeft;
		public UIEventListener.VoidDelegate onClickClose;
        public GameObject m_profabSence;
		private UILabel title;

        private Public.GameHelpBundle resourceBundle;

        protected virtual void Start()
		{
			if (center != null) 
			{
				center.onCenter = onCentered;
				// A drag released more than 200 units past the current page moves to the next one.
				center.nextPageThreshold = 200f;
			}

			if (btnLeft != null) UIEventListener.Get (btnLeft).onClick = clickLeft;
			if (btnRight != null) UIEventListener.Get (btnRight).onClick = clickRight;
			if (btnClose != null) UIEventListener.Get (btnClose).onClick = clickClose;

			// Without a grid there are no pages, so the view stays active and no bundle is
			// requested.
			if (grid == null) return;

			for (int n = 0; n < tabs.Length; ++n) 
			{
				// The first tab starts highlighted to match page 0, which is centered at the end
				// of Start.
				tabs[n].spriteName = (n == 0) ? "tab01" : "tab00";

				UIEventListener.Get (tabs[n].gameObject).onClick = clickTab;

				GameObject pic = (GameObject)Instantiate (prefabItem);
				if (pic == null) continue;
				pic.transform.parent = grid.transform;
				pic.transform.localScale = Vector3.one;
				pic.transform.localPosition = Vector3.zero;
				// The "D2" name ("00", "01", ...) is what onCentered, clickLeft and clickRight
				// parse back with int.TryParse to get the page index.
				pic.name = n.ToString("D2");
                // Only the second page gets m_profabSence added as a child.
                if (n == 1)
                {
                    GameObject tmp = NGUITools.AddChild(pic, m_profabSence);
                }
			}

            grid.transform.parent.localPosition = new Vector3(0, -30);
            grid.transform.parent.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 900, 480);
            grid.cellWidth = 900.0f;
            grid.cellHeight = 420.0f;
            

            // repositionNow makes the grid lay the pages out in 900 by 420 cells on its next
            // update.
            grid.repositionNow = true;

			if (grid.transform.childCount > 0) center.CenterOn (grid.transform.GetChild (0));
			
			if (mask != null) mask.mainTexture = XMain.instance.blackTexture;

            // The view stays hidden until onPublicBundleLoaded has restyled it and switched it
            // back on.
            this.gameObject.SetActive(false);

            Public.BundleLoader.Create("PublicGameHelpBundle", onPublicBundleLoaded, true, false);
        }
		private void OnDestroy()
		{
			// Each page with a GameHelpItem is cleared; tab indices beyond the grid's children are
			// skipped.
			for (int n = 0; n < tabs.Length; ++n) 
			{
				if (n >= grid.transform.childCount) continue;
				Public.GameHelpItem item = grid.transform.GetChild(n).GetComponent<Public.GameHelpItem>();
				if (item == null) continue;
				item.Clear();
			}
            Public.BundleLoader.ClearCallback(onPublicBundleLoaded);
        }

		private void onCentered(GameObject go)
		{
			if (go == null) return;
			if (grid == null) return;

			int index;
			// A centered object whose name is not a number is ignored.
			if (!int.TryParse (go.name, out index)) return;

			for (int n = 0; n < tabs.Length; ++n) 
			{
				tabs[n].spriteName = (n == index) ? "tab01" : "tab00";

				if (n >= grid.transform.childCount) continue;

				Public.GameHelpItem item = grid.transform.GetChild(n).GetComponent<Public.GameHelpItem>();
				if (item == null) continue;

				if (n == index)
				{
					item.StartLoading();
					// For example, an object named "X(Clone)" centered on page "01" looks up the
					// title key "X01".
					string tmpName = name + go.name;
					// 游戏帮助是克隆的 , 要去(Clone)才能匹配(表的前半段是游戏英文缩写 , 后半段是页数)
					tmpName = tmpName.Replace("(Clone)", string.Empty);
					Public.GameHelpTitle.setTitle(tmpName, title);
                }
				else
				{
					item.Clear();
				}
			}
		}

		private void clickTab(GameObject go)
		{
			if (center == null) return;
			if (grid == null) return;

			// Tabs map to pages by position, so the nth tab centers the nth grid child. A tab with
			// no page at its position does nothing.
			for (int n = 0; n < tabs.Length; ++n) 
			{
				if (tabs[n].gameObject == go)
				{
                   if(n < grid.transform.childCount)
					{
						center.CenterOn(grid.transform.GetChild(n));
						break;
					}
				}
			}
		}
		
		private void clickLeft(GameObject go)
		{
            // The sound plays even when one of the checks below returns early.
            AudioSource clip = SoundPlayer.PlaySound(CGame35Main.m_instance.m_gamecontrolMgr.m_soundBtnOpenInfo, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            if (center == null) return;
			if (grid == null) return;
			
			GameObject centered = center.centeredObject;
			if (centered == null) return;
			
			int index;
			if (!int.TryParse (centered.name, out index)) return;

			int newIdx = index - 1;
			// Paging wraps: with 4 tabs, left from page 0 goes to page 3, and right from page 3
			// goes to page 0.
			if (newIdx < 0) newIdx = tabs.Length - 1;
			if (newIdx >= tabs.Length || newIdx < 0) return;

            if (newIdx >= grid.transform.childCount || newIdx < 0) return;
            center.CenterOn(grid.transform.GetChild(newIdx));

			// The external callback runs only after a page has actually been centered.
			if (onClickLeft != null) onClickLeft (go);
		}
		
		private void clickRight(GameObject go)
		{
            AudioSource clip = SoundPlayer.PlaySound(CGame35Main.m_instance.m_gamecontrolMgr.m_soundBtnOpenInfo, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            if (center == null) return;
			if (grid == null) return;
			
			GameObject centered = center.centeredObject;
			if (centered == null) return;
			
			int index;
			if (!int.TryParse (centered.name, out index)) return;

			int newIdx = index + 1;
			if (newIdx >= tabs.Length) newIdx = 0;

			if (newIdx >= tabs.Length || newIdx < 0) return;

            if (newIdx >= grid.transform.childCount || newIdx < 0) return;
            center.CenterOn(grid.transform.GetChild(newIdx));

			if (onClickRight != null) onClickRight (go);
		}
		
		public void clickClose(GameObject go)
		{
            AudioSource clip = SoundPlayer.PlaySound(CGame35Main.m_instance.m_gamecontrolMgr.m_soundBtnCloseInfo, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound); 
			
			if (onClickClose != null) onClickClose (go);
            // Destroy takes effect at the end of the frame, so the object still exists when
            // BundleLoader.Delete receives it on the next line.
            Destroy(this.gameObject);
            Public.BundleLoader.Delete(this.gameObject);
        }

        private void onPublicBundleLoaded(GameObject go)
        {
            // A null result leaves the view hidden.
            if (go == null) return;
            try
            {
                resourceBundle = go.GetComponent<Public.GameHelpBundle>();
                // A loaded object without a GameHelpBundle is destroyed, and the view closes
                // through the same path as the close button.
                if (resourceBundle == null)
                {
                    Destroy(go);    // 防止加载了一堆没有用的资源
                    clickClose(btnClose);
                    return;
                }

                // The mask is stretched to a 1280 by 720 screen and centred.
                mask.SetDimensions(1280, 720);
                mask.transform.localPosition = new Vector3(0, 0);

                go.transform.parent = transform;

                // The right arrow reuses the left arrow art, mirrored horizontally.
                setPublicButton(btnLeft, "arrow_01", "arrow_02", false, -483, 0);
                setPublicButton(btnRight, "arrow_01", "arrow_02", true, 480, 0);
                setPublicButton(btnClose, "close_01", "close_02", false, 0, 0);
                // Re-anchors the close button to the mask, after setPublicButton has removed its
                // previous anchor.
                btnClose.GetComponent<UIRect>().SetAnchor(mask.gameObject, 1067, 543, -141, -111);
                UIPanel panel = btnClose.transform.parent.GetComponent<UIPanel>();
                // With clipping off on the close button's panel, the repositioned button is drawn
                // in full wherever it now sits.
                if (panel != null) panel.clipping = UIDrawCall.Clipping.None;

                for (int n = 0; n < tabs.Length; ++n)
                {
                    tabs[n].atlas = resourceBundle.bundle;
                    Vector3 pos = tabs[n].transform.localPosition;
                    tabs[n].transform.localPosition = new Vector3(pos.x, -254);
                }

                Transform child = null;
                UITexture bg = null;
                for (int n = 0; n < transform.childCount; ++n)
                {
                    child = transform.GetChild(n);
                    // Each background is rebuilt as a UITexture. Any UI2DSprite or UISprite on it
                    // is removed at once with DestroyImmediate, then a UITexture is added in its
                    // place and read back into bg below.
                    if (child.name.Equals("Background") || child.name.Equals("BG"))     // 新ui的一些替换
                    {
                        UI2DSprite sprite = child.GetComponent<UI2DSprite>();
                        if (sprite != null)
                        {
                            GameObject spr = sprite.gameObject;
                            DestroyImmediate(sprite);
                            UITexture tex = spr.AddComponent<UITexture>();
                        }

                        UISprite uiSpr = child.GetComponent<UISprite>();
                        if (uiSpr != null)
                        {
                            GameObject spr = uiSpr.gameObject;
                            DestroyImmediate(uiSpr);
                            spr.AddComponent<UITexture>();
                        }

                        bg = child.GetComponent<UITexture>();
                    }
                    else if (child.name.Equals("BtnLeftBG") || child.name.Equals("BtnRightBG") || child.name.Equals("TableBG"))
                    {
                        // Children with these names are switched off rather than destroyed.
                        child.gameObject.SetActive(false);
                    }
                    else if (child.name.Equals("LeftBG") || child.name.Equals("RightBG") || child.name.Equals("TabBG"))
                    {
                        child.gameObject.SetActive(false);
                    }
                    else if (child.name.Equals("PicTabBG"))
                    {
                        child.gameObject.SetActive(false);
                    }
                    else if (child.name.Equals("Sprite") || child.name.Equals("Sprite (1)") || child.name.Equals("Sprite (2)"))
                    {
                        child.gameObject.SetActive(false);
                    }
                    else if (child.name.Equals("TopPanel"))
                    {
                        // Inside TopPanel, CloseBG is switched off, but BtnCloseBG only has its
                        // UISprite disabled, so that object and its children stay active.
                        for (int i = 0; i < child.childCount; i++)
                        {
                            if (child.GetChild(i).name.Equals("CloseBG"))
                            {
                                child.GetChild(i).gameObject.SetActive(false);
                            }
                            else if (child.GetChild(i).name.Equals("BtnCloseBG"))
                            {
                                child.GetChild(i).GetComponent<UISprite>().enabled = false;
                            }
                        }
                    }
                    else if (child.name.Equals("Panel"))
                    {
                        for (int i = 0; i < child.childCount; i++)
                        {
                            if (child.GetChild(i).name.Equals("Sprite"))
                            {
                                child.GetChild(i).gameObject.SetActive(false);
                            }
                        }
                    }
                }

                // If no Background or BG child was found, the bundle's background texture is not
                // applied.
                if (bg != null)
                {
                    bg.transform.localPosition = new Vector3(0, 0);
                    bg.mainTexture = resourceBundle.bgTexture;
                    bg.MakePixelPerfect();
                }

                // The title label sits on the bundle's root object and is set to ResizeFreely, so
                // the label grows to fit the title text.
                title = go.GetComponent<UILabel>();
                title.overflowMethod = UILabel.Overflow.ResizeFreely;
                title.transform.localPosition = new Vector3(0, 214, 0);
                // Activation comes last, so if any step above throws, the view stays hidden and
                // the catch destroys the bundle object.
                gameObject.SetActive(true);
            }
            catch
            {
                DestroyImmediate(go);
            }
        }

        /// <summary>
        /// Restyles one button with the bundle's atlas and needs resourceBundle to be set. If the
        /// sprite, button, rect or widget component is missing, the button is left unchanged.
        /// </summary>
        private void setPublicButton(GameObject btn, string normal, string pressed, bool isHorizontally, float x, float y) {
            if (btn == null) return;
            UISprite sprite = btn.GetComponent<UISprite>();
            if (sprite == null) return;
            UIButton button = btn.GetComponent<UIButton>();
            if (button == null) return;
            UIRect rect = btn.GetComponent<UIRect>();
            if (rect == null) return;
            UIWidget widget = btn.GetComponent<UIWidget>();
            if (widget == null) return;
            NGUITools.DestroyChildren(btn.transform);
            widget.pivot = UIWidget.Pivot.Center;
            Transform nul = null;
            // Clearing the anchor stops NGUI from overriding the local position set below.
            rect.SetAnchor(nul);
            sprite.flip = (isHorizontally ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing);
            sprite.atlas = resourceBundle.bundle;
            sprite.spriteName = normal;
            button.normalSprite = normal;
            button.hoverSprite = pressed;
            button.pressedSprite = pressed;
            sprite.MakePixelPerfect();
            sprite.transform.localRotation = Quaternion.identity;
            sprite.transform.localPosition = new Vector3(x, y);
            // The collider is resized to match the new pixel-perfect sprite, so the clickable area
            // follows the new art.
            NGUITools.UpdateWidgetCollider(btn, true);
        }
    }
}
