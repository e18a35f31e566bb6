/*
 * Runs a paged help panel in which tab sprites and the page children of a UIGrid share an index.
 * Each page child's name is its page number as text, and that name is parsed whenever a page is
 * centered. Start wires up the buttons and the centering callback, lays out the grid, hides the
 * panel and requests a shared help bundle. onPublicBundleLoaded restyles the buttons, tabs and
 * background from that bundle, and only then shows the panel. When a page is centered, onCentered
 * highlights its tab, loads its GameHelpItem and clears the other items. Closing the panel
 * destroys it, and OnDestroy then clears the items and unregisters the bundle callback.
 */
using System;
using UnityEngine;

namespace Game22
{
	public class Game22Help : MonoBehaviour
	{
		public UISprite[] tabs;

		public UIGrid grid;

		public UICenterOnChild center;

		public GameObject btnLeft;

		public GameObject btnRight;

		public GameObject btnClose;

		public GameObject prefabItem;

		public UITexture mask;

		/// <summary>
		/// These are optional external hooks: the arrow hooks run after the new page is centered,
		/// and the close hook runs before the panel is destroyed.
		/// </summary>
		public UIEventListener.VoidDelegate onClickRight;

		public UIEventListener.VoidDelegate onClickLeft;

		public UIEventListener.VoidDelegate onClickClose;

		/// <summary>
		/// This is taken from the loaded bundle object's own UILabel, so it stays null until the
		/// bundle has loaded.
		/// </summary>
		private UILabel title;

		private Public.GameHelpBundle resourceBundle;

		protected virtual void Start()
		{
			if (this.center != null)
			{
				this.center.onCenter = new UICenterOnChild.OnCenterCallback(this.onCentered);
				// A drag longer than 200 units moves on to the next page.
				this.center.nextPageThreshold = 200f;
			}
			if (this.btnLeft != null)
			{
				UIEventListener.Get(this.btnLeft).onClick = new UIEventListener.VoidDelegate(this.clickLeft);
			}
			if (this.btnRight != null)
			{
				UIEventListener.Get(this.btnRight).onClick = new UIEventListener.VoidDelegate(this.clickRight);
			}
			if (this.btnClose != null)
			{
				UIEventListener.Get(this.btnClose).onClick = new UIEventListener.VoidDelegate(this.clickClose);
			}
			// Without a grid there are no pages, so the tabs, the layout and the bundle request
			// are all skipped and the panel stays active.
			if (this.grid == null)
			{
				return;
			}
			for (int i = 0; i < this.tabs.Length; i++)
			{
				UISprite tab = this.tabs[i];
				// tab01 marks the selected tab and tab00 marks the others; page 0 starts out
				// selected.
				tab.spriteName = (i == 0) ? "tab01" : "tab00";
				UIEventListener.Get(this.tabs[i].gameObject).onClick = new UIEventListener.VoidDelegate(this.clickTab);
			}
			this.grid.transform.parent.localPosition = new Vector3(0f, -30f);
			// The clip region is 900 wide, the same as one cell, so only one page is visible at a
			// time.
			this.grid.transform.parent.GetComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 900f, 480f);
			this.grid.cellWidth = 900f;
			this.grid.cellHeight = 420f;
			this.grid.repositionNow = true;
			if (this.grid.transform.childCount > 0)
			{
				this.center.CenterOn(this.grid.transform.GetChild(0));
			}
			if (this.mask != null)
			{
				this.mask.mainTexture = XMain.instance.blackTexture;
			}
			// The panel stays hidden until onPublicBundleLoaded has restyled it from the bundle.
			base.gameObject.SetActive(false);
			Public.BundleLoader.Create("PublicGameHelpBundle", new Public.BundleLoader.OnComplete(this.onPublicBundleLoaded), true, false);
		}

		private void OnDestroy()
		{
			for (int i = 0; i < this.tabs.Length; i++)
			{
				// The loop stops at whichever is smaller, the tab count or the grid's child count.
				if (i >= this.grid.transform.childCount)
				{
					break;
				}
				Public.GameHelpItem helpItem = this.grid.transform.GetChild(i).GetComponent<Public.GameHelpItem>();
				if (helpItem != null)
				{
					helpItem.Clear();
				}
			}
			// A new delegate over the same instance and method compares equal, so it matches the
			// delegate registered in Start.
			Public.BundleLoader.ClearCallback(new Public.BundleLoader.OnComplete(this.onPublicBundleLoaded));
		}

		private void onCentered(GameObject go)
		{
			if (go == null)
			{
				return;
			}
			if (this.grid == null)
			{
				return;
			}
			int page;
			// Children whose names are not integers are ignored, and a page number beyond the tab
			// count leaves no tab highlighted.
			if (!int.TryParse(go.name, out page))
			{
				return;
			}
			for (int i = 0; i < this.tabs.Length; i++)
			{
				UISprite tab = this.tabs[i];
				tab.spriteName = (i == page) ? "tab01" : "tab00";
				if (i < this.grid.transform.childCount)
				{
					Public.GameHelpItem helpItem = this.grid.transform.GetChild(i).GetComponent<Public.GameHelpItem>();
					if (helpItem != null)
					{
						if (i == page)
						{
							helpItem.StartLoading();
							// The key joins this object's name with the page name, with "(Clone)"
							// removed; for example, an object named "Help(Clone)" and page "2"
							// give "Help2".
							string titleKey = base.name + go.name;
							titleKey = titleKey.Replace("(Clone)", string.Empty);
							Public.GameHelpTitle.setTitle(titleKey, this.title);
						}
						else
						{
							helpItem.Clear();
						}
					}
				}
			}
		}

		private void clickTab(GameObject go)
		{
			if (this.center == null)
			{
				return;
			}
			if (this.grid == null)
			{
				return;
			}
			for (int i = 0; i < this.tabs.Length; i++)
			{
				// Tab i centers grid child i, and a tab beyond the child count does nothing.
				if (this.tabs[i].gameObject == go)
				{
					if (i < this.grid.transform.childCount)
					{
						this.center.CenterOn(this.grid.transform.GetChild(i));
						break;
					}
				}
			}
		}

		private void clickLeft(GameObject go)
		{
			if (this.center == null)
			{
				return;
			}
			if (this.grid == null)
			{
				return;
			}
			GameObject centeredObject = this.center.centeredObject;
			if (centeredObject == null)
			{
				return;
			}
			int page;
			if (!int.TryParse(centeredObject.name, out page))
			{
				return;
			}
			// The index wraps around: with 4 tabs, page 0 goes to page 3.
			int targetPage = page - 1;
			if (targetPage < 0)
			{
				targetPage = this.tabs.Length - 1;
			}
			if (targetPage >= this.tabs.Length || targetPage < 0)
			{
				return;
			}
			// The target page must exist as a grid child, so if there are fewer children than
			// tabs, wrapping to a missing page does nothing.
			if (targetPage >= this.grid.transform.childCount || targetPage < 0)
			{
				return;
			}
			this.center.CenterOn(this.grid.transform.GetChild(targetPage));
			if (this.onClickLeft != null)
			{
				this.onClickLeft(go);
			}
			SoundPlayer.PlaySound(Game22Center.GetInstance.m_GameControl.m_soundBtnOpenInfo, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
		}

		private void clickRight(GameObject go)
		{
			if (this.center == null)
			{
				return;
			}
			if (this.grid == null)
			{
				return;
			}
			GameObject centeredObject = this.center.centeredObject;
			if (centeredObject == null)
			{
				return;
			}
			int page;
			if (!int.TryParse(centeredObject.name, out page))
			{
				return;
			}
			// The index wraps the other way: with 4 tabs, page 3 goes to page 0.
			int targetPage = page + 1;
			if (targetPage >= this.tabs.Length)
			{
				targetPage = 0;
			}
			if (targetPage >= this.tabs.Length || targetPage < 0)
			{
				return;
			}
			if (targetPage >= this.grid.transform.childCount || targetPage < 0)
			{
				return;
			}
			this.center.CenterOn(this.grid.transform.GetChild(targetPage));
			if (this.onClickRight != null)
			{
				this.onClickRight(go);
			}
			SoundPlayer.PlaySound(Game22Center.GetInstance.m_GameControl.m_soundBtnOpenInfo, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
		}

		public void clickClose(GameObject go)
		{
			if (this.onClickClose != null)
			{
				this.onClickClose(go);
			}
			SoundPlayer.PlaySound(Game22Center.GetInstance.m_GameControl.m_soundBtnCloseInfo, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
			// Destroy takes effect at the end of the frame, so the object is still valid when it
			// is passed to BundleLoader.Delete.
			UnityEngine.Object.Destroy(base.gameObject);
			Public.BundleLoader.Delete(base.gameObject);
		}

		private void onPublicBundleLoaded(GameObject go)
		{
			if (go == null)
			{
				return;
			}
			try
			{
				this.resourceBundle = go.GetComponent<Public.GameHelpBundle>();
				// A loaded object without a GameHelpBundle is discarded, and the panel is closed,
				// which destroys the panel.
				if (this.resourceBundle == null)
				{
					UnityEngine.Object.Destroy(go);
					this.clickClose(this.btnClose);
				}
				else
				{
					// The mask is sized to 1280 by 720 and centered, and the close button is
					// anchored to it below.
					this.mask.SetDimensions(1280, 720);
					this.mask.transform.localPosition = new Vector3(0f, 0f);
					// The loaded object becomes a child of this panel, so the child scan below
					// visits it as well.
					go.transform.parent = base.transform;
					this.setPublicButton(this.btnLeft, "arrow_01", "arrow_02", false, -483f, 0f);
					// The right arrow reuses the left arrow's sprites, flipped horizontally.
					this.setPublicButton(this.btnRight, "arrow_01", "arrow_02", true, 480f, 0f);
					this.setPublicButton(this.btnClose, "close_01", "close_02", false, 0f, 0f);
					this.btnClose.GetComponent<UIRect>().SetAnchor(this.mask.gameObject, 1067, 543, -141, -111);
					UIPanel closePanel = this.btnClose.transform.parent.GetComponent<UIPanel>();
					if (closePanel != null)
					{
						// Clipping is turned off on the close button's panel so that its clip
						// region does not cut off the re-anchored button.
						closePanel.clipping = UIDrawCall.Clipping.None;
					}
					for (int i = 0; i < this.tabs.Length; i++)
					{
						this.tabs[i].atlas = this.resourceBundle.bundle;
						Vector3 tabPos = this.tabs[i].transform.localPosition;
						this.tabs[i].transform.localPosition = new Vector3(tabPos.x, -254f);
					}
					Transform child = null;
					UITexture background = null;
					int j = 0;
					while (j < base.transform.childCount)
					{
						child = base.transform.GetChild(j);
						// Background children get a UITexture in place of any UI2DSprite or
						// UISprite so that they can take the bundle's bgTexture; if there are
						// several such children, the last one scanned is used.
						if (child.name.Equals("Background") || child.name.Equals("BG") || child.name.Equals("bg"))
						{
							UI2DSprite sprite2D = child.GetComponent<UI2DSprite>();
							if (sprite2D != null)
							{
								GameObject owner = sprite2D.gameObject;
								// DestroyImmediate removes the old component at once rather than
								// at the end of the frame, before the texture is added.
								UnityEngine.Object.DestroyImmediate(sprite2D);
								owner.AddComponent<UITexture>();
							}
							UISprite sprite = child.GetComponent<UISprite>();
							if (sprite != null)
							{
								GameObject owner = sprite.gameObject;
								UnityEngine.Object.DestroyImmediate(sprite);
								owner.AddComponent<UITexture>();
							}
							background = child.GetComponent<UITexture>();
						}
						else if (child.name.Equals("BtnLeftBG") || child.name.Equals("BtnRightBG") || child.name.Equals("TableBG"))
						{
							// These named children are deactivated outright, while under TopPanel
							// and Panel only certain grandchildren are affected.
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
							for (int k = 0; k < child.childCount; k++)
							{
								if (child.GetChild(k).name.Equals("CloseBG"))
								{
									child.GetChild(k).gameObject.SetActive(false);
								}
								else if (child.GetChild(k).name.Equals("BtnCloseBG"))
								{
									// BtnCloseBG keeps its GameObject active, and only its sprite
									// is disabled.
									child.GetChild(k).GetComponent<UISprite>().enabled = false;
								}
							}
						}
						else if (child.name.Equals("Panel"))
						{
							for (int l = 0; l < child.childCount; l++)
							{
								if (child.GetChild(l).name.Equals("Sprite"))
								{
									child.GetChild(l).gameObject.SetActive(false);
								}
							}
						}
						j++;
					}
					if (background != null)
					{
						background.transform.localPosition = new Vector3(0f, 0f);
						background.mainTexture = this.resourceBundle.bgTexture;
						background.MakePixelPerfect();
					}
					// The loaded object's own UILabel becomes the title, set to resize freely and
					// placed at y 214.
					this.title = go.GetComponent<UILabel>();
					this.title.overflowMethod = UILabel.Overflow.ResizeFreely;
					this.title.transform.localPosition = new Vector3(0f, 214f);
					// The panel is shown only after every step above has succeeded.
					base.gameObject.SetActive(true);
				}
			}
			catch
			{
				// Any exception discards the loaded object, and the panel stays hidden because
				// activating it is the last step of the try block.
				UnityEngine.Object.DestroyImmediate(go);
			}
		}

		/// <summary>
		/// Restyles a button with the bundle's atlas. It returns without changes unless the object
		/// has a UISprite, a UIButton, a UIRect and a UIWidget. It also needs resourceBundle to be
		/// set already.
		/// </summary>
		private void setPublicButton(GameObject btn, string normal, string pressed, bool isHorizontally, float x, float y)
		{
			if (btn == null)
			{
				return;
			}
			UISprite sprite = btn.GetComponent<UISprite>();
			if (sprite == null)
			{
				return;
			}
			UIButton button = btn.GetComponent<UIButton>();
			if (button == null)
			{
				return;
			}
			UIRect rect = btn.GetComponent<UIRect>();
			if (rect == null)
			{
				return;
			}
			UIWidget widget = btn.GetComponent<UIWidget>();
			if (widget == null)
			{
				return;
			}
			// Child objects and anchoring are removed so that the sprite alone sets the button's
			// look and the given x and y position is kept.
			NGUITools.DestroyChildren(btn.transform);
			widget.pivot = UIWidget.Pivot.Center;
			Transform target = null;
			rect.SetAnchor(target);
			sprite.flip = (isHorizontally ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing);
			sprite.atlas = this.resourceBundle.bundle;
			sprite.spriteName = normal;
			button.normalSprite = normal;
			button.hoverSprite = pressed;
			button.pressedSprite = pressed;
			sprite.MakePixelPerfect();
			sprite.transform.localRotation = Quaternion.identity;
			sprite.transform.localPosition = new Vector3(x, y);
			// The collider is refitted to the new pixel-perfect sprite size.
			NGUITools.UpdateWidgetCollider(btn, true);
		}
	}
}
