/*
 * Help panel that pages through help items in a grid, with tabs, wrap-around arrows and a close
 * button. Start wires the controls, lays out the grid, hides the panel and asks BundleLoader for
 * the shared help bundle. When the bundle arrives, onPublicBundleLoaded restyles the buttons,
 * tabs, background and title with its art and only then shows the panel. Each grid child's name
 * must parse as its page index, because onCentered and the arrow handlers read the current page
 * from that name. onCentered marks the matching tab, starts loading the centered item, clears the
 * others and sets the title.
 */
using UnityEngine;
using System;
using Public;

namespace Game64
{
public class Game64Help : MonoBehaviour
{
	public UISprite[] tabs = null;
	public UIGrid grid = null;
	public UICenterOnChild center = null;
	public GameObject btnLeft = null;
	public GameObject btnRight = null;
	public GameObject btnClose = null;
	public GameObject prefabItem = null;
	public UITexture mask = null;

	public UIEventListener.VoidDelegate onClickRight = null;
	public UIEventListener.VoidDelegate onClickLeft = null;
	public UIEventListener.VoidDelegate onClickClose = null;

	private UILabel title = null;
	private GameHelpBundle resourceBundle = null;
	
	/// <summary>
	/// Hooks the controls before the grid check, so the arrows and close button work even with no
	/// grid; with no grid the layout, hiding and bundle request below are skipped.
	/// </summary>
	protected virtual void Start()
	{
		if(center != null)
		{
			center.onCenter = onCentered;
			center.nextPageThreshold = 200;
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

		if(grid == null)
		{
			return ;
		}
		
		
		for (int i = 0; i < tabs.Length; i++)
		{
			tabs[i].spriteName = (i == 0) ? "tab01" : "tab00";
			UIEventListener.Get(tabs[i].gameObject).onClick = clickTab;
		}
		grid.transform.parent.localPosition = new Vector3(0, -30);
		grid.transform.parent.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 900, 480);
		grid.cellWidth = 900;
		grid.cellHeight = 420;
		grid.repositionNow = true;
		if(grid.transform.childCount > 0)
		{
			// Centering the first page also fires onCentered, which selects tab 0 and starts
			// loading that item.
			center.CenterOn(grid.transform.GetChild(0));
		}
		if(mask != null)
		{
			mask.mainTexture = XMain.instance.blackTexture;
		}
		// The panel stays hidden until the bundle has loaded; onPublicBundleLoaded shows it again
		// on success.
		gameObject.SetActive(false);
		BundleLoader.Create("PublicGameHelpBundle", onPublicBundleLoaded, true, false);
	}

	private void OnDestroy()
	{
		// Only indexes that have both a tab and a grid child are cleared, matching the range
		// onCentered uses.
		for (int i = 0; i < tabs.Length; i++)
		{
			if(i >= grid.transform.childCount)continue;
			GameHelpItem item = grid.transform.GetChild(i).GetComponent<GameHelpItem>();
			if(item == null)continue;
			item.Clear();
		}
		// Drops the pending load callback so a bundle that arrives after destruction does not
		// reach this object.
		BundleLoader.ClearCallback(onPublicBundleLoaded);
	}
	
	private void onCentered(GameObject go)
	{
		if(go == null)
		{
			return;
		}
		
		if(grid == null)return;
		
		int index = 0;
		// A centered object whose name is not an integer is ignored, so tabs and items keep their
		// current state.
		if(!int.TryParse(go.name, out index))return;
		for (int i = 0; i < tabs.Length; i++)
		{
			tabs[i].spriteName = (i == index) ? "tab01" : "tab00";

			if(i >= grid.transform.childCount)continue;
			GameHelpItem item = grid.transform.GetChild(i).GetComponent<GameHelpItem>();
			if(item == null)continue;
			if(i == index)
			{
				item.StartLoading();

				// The title key is the panel name plus the page index with any "(Clone)" suffix
				// removed; for example "Game64Help(Clone)" and page "1" give "Game64Help1".
				string key = name + go.name;
				key = key.Replace("(Clone)", string.Empty);
				GameHelpTitle.setTitle(key, title);
			}else
			{
				item.Clear();
			}
		}
		
	}

	private void clickTab(GameObject go)
	{
		if(center == null)return;
		if(grid == null)return;
		
		for (int i = 0; i < tabs.Length; i++)
		{
			if(tabs[i].gameObject == go && i < grid.transform.childCount)
			{
				center.CenterOn(grid.transform.GetChild(i));
				break;
			}
		}
	}
	
	private void clickLeft(GameObject go)
	{
		if(center == null)return;
		if(grid == null)return;

		GameObject centered = center.centeredObject;
		if(centered == null)return;

		int index = 0;
		if(!int.TryParse(centered.name, out index))return;

		// Moves back one page and wraps from the first to the last; with 3 tabs, page "0" gives
		// target 2.
		int target = index - 1;
		if(target < 0)
		{
			target = tabs.Length - 1;
		}
		if(target >= tabs.Length || target < 0)return;
		if(target >= grid.transform.childCount)return;

		center.CenterOn(grid.transform.GetChild(target));
		// The outside callback fires only after a page was centered; every early return skips it.
		if(onClickLeft != null) onClickLeft(go);
	}

	private void clickRight(GameObject go)
	{
		if(center == null)return;
		if(grid == null)return;

		GameObject centered = center.centeredObject;
		if(centered == null)return;

		int index = 0;
		if(!int.TryParse(centered.name, out index))return;

		// Moves forward one page and wraps from the last to the first; with 3 tabs, page "2" gives
		// target 0.
		int target = index + 1;
		if(target >= tabs.Length)
		{
			target = 0;
		}
		if(target >= tabs.Length || target < 0)return;
		if(target >= grid.transform.childCount)return;

		center.CenterOn(grid.transform.GetChild(target));
		if(onClickRight != null) onClickRight(go);
	}
	
	/// <summary>
	/// The outside callback runs before the panel is destroyed. onPublicBundleLoaded also calls
	/// this method to close the panel when the bundle has no GameHelpBundle.
	/// </summary>
	public void clickClose(GameObject go)
	{
		
		if(onClickClose != null)
		{
			onClickClose(go);
		}
		
		Destroy(gameObject);
		BundleLoader.Delete(gameObject);
	}

	private void onPublicBundleLoaded(GameObject go)
	{
		if(go == null)
		{
			return;
		}
		
		// Any exception during restyling destroys the loaded object and leaves the panel hidden,
		// since the activation at the end is never reached.
		try
		{
			resourceBundle = go.GetComponent<GameHelpBundle>();
			if(resourceBundle == null)
			{
				Destroy(go);
				//获取资源失败，强制关闭面板
				clickClose(btnClose);
				return;
			}
			
			mask.SetDimensions(1280, 720);
			mask.transform.localPosition = new Vector3(0, 0);
			
			// The loaded object becomes a child of the panel, and its UILabel becomes the title
			// further down.
			go.transform.parent = transform;
			
			// Both arrows share one sprite pair; the right arrow is the left one flipped
			// horizontally.
			setPublicButton(btnLeft, "arrow_01", "arrow_02", false, -483f, 0f);
			setPublicButton(btnRight, "arrow_01", "arrow_02", true, 480f, 0f);
			setPublicButton(btnClose, "close_01", "close_02", false, 0, 0);
			btnClose.GetComponent<UIRect>().SetAnchor(mask.gameObject, 1067, 543, -141, -111);
			UIPanel closePanel = btnClose.transform.parent.GetComponent<UIPanel>();
			if(closePanel != null)
			{
				closePanel.clipping = UIDrawCall.Clipping.None;
			}
			
			for (int i = 0; i < tabs.Length; i++)
			{
				// Tabs switch to the bundle's atlas and all share the same height.
				tabs[i].atlas = resourceBundle.bundle;
				Vector3 pos = tabs[i].transform.localPosition;
				tabs[i].transform.localPosition = new Vector3(pos.x, -254);
			}
			
			Transform tf = null;
			UITexture bg = null;
			// Scans only direct children by name: the background becomes a texture showing the
			// bundle's image, and the panel's own decorative frames and sprites are hidden so they
			// do not cover the bundle art.
			for (int i = 0; i < transform.childCount; i++)
			{
				tf = transform.GetChild(i);

				if(tf.name.Equals("Background") || tf.name.Equals("BG") || tf.name.Equals("bg"))
				{

						//sprite --> texture
						UI2DSprite sprite = tf.GetComponent<UI2DSprite>();
						if(sprite != null)
						{
							GameObject go2 = sprite.gameObject;
							// DestroyImmediate removes the sprite at once, before a UITexture is
							// added on the same object and looked up below.
							DestroyImmediate(sprite);
							UITexture texture = go2.AddComponent<UITexture>();
						}
						//sprite --> texture
						UISprite sprite3 = tf.GetComponent<UISprite>();
						if(sprite3 != null)
						{
							GameObject go4 = sprite3.gameObject;
							DestroyImmediate(sprite3);
							UITexture texture = go4.AddComponent<UITexture>();
						}

						// If more than one child matches a background name, the last one found is
						// used.
						bg = tf.GetComponent<UITexture>();

				}else if (tf.name.Equals("BtnLeftBG")|| 
				    tf.name.Equals("BtnRightBG")|| 
				    tf.name.Equals("TableBG"))
				{

					tf.gameObject.SetActive(false);

				}else if(tf.name.Equals("LeftBG") || 
				        tf.name.Equals("RightBG") ||
				        tf.name.Equals("TabBG"))
				{

						tf.gameObject.SetActive(false);

				}else if(tf.name.Equals("PicTabBG"))
				{
					tf.gameObject.SetActive(false);
				}else if(tf.name.Equals("Sprite")||tf.name.Equals("Sprite (1)")||tf.name.Equals("Sprite (2)"))
				{
					tf.gameObject.SetActive(false);
				}else if(tf.name.Equals("TopPanel"))
				{
					for (int j = 0; j < tf.childCount; j++) 
					{
						if(tf.GetChild(j).name.Equals("CloseBG"))
						{
							tf.GetChild(j).gameObject.SetActive(false);
						}else if(tf.GetChild(j).name.Equals("BtnCloseBG"))
						{
							tf.GetChild(j).GetComponent<UISprite>().enabled = false;
						}
					}
				}else if(tf.name.Equals("Panel"))
				{
					for (int j = 0; j < tf.childCount; j++) 
					{
						if(tf.GetChild(j).name.Equals("Sprite"))
						{
							tf.GetChild(j).gameObject.SetActive(false);
						}
					}
				}
			}

			if(bg != null)
			{
				bg.transform.localPosition = new Vector3(0, 0);
				bg.mainTexture = resourceBundle.bgTexture;
				bg.MakePixelPerfect();
			}
			
			title = go.GetComponent<UILabel>();
			// The title grows to fit its text, since the key-based text can be of any length.
			title.overflowMethod = UILabel.Overflow.ResizeFreely;
			title.transform.localPosition = new Vector3(0, 207 + 7);
			
			gameObject.SetActive(true);
		}catch(Exception e)
		{
			DestroyImmediate(go);
		}
	}
	
	/// <summary>
	/// Restyles one button with the bundle atlas. It does nothing unless the object has a UISprite,
	/// UIButton, UIRect and UIWidget. Existing children and anchors are removed so the fixed
	/// position and size set here take effect.
	/// </summary>
	private void setPublicButton(GameObject btn, string normal, string pressed, bool isHorizontally, float x, float y)
	{
		if(btn == null)
		{
			return;
		}
		
		UISprite button = btn.GetComponent<UISprite>();
		if(button == null)
		{
			return;
		}
		
		UIButton classic = btn.GetComponent<UIButton>();
		if(classic == null)
		{
			return;
		}
		
		UIRect rect = btn.GetComponent<UIRect>();
		if(rect == null)
		{
			return;
		}
		
		UIWidget widget = btn.GetComponent<UIWidget>();
		if(widget == null)
		{
			return;
		}
		
		NGUITools.DestroyChildren(btn.transform);
		
		widget.pivot = UIWidget.Pivot.Center;
		
		rect.SetAnchor((Transform)null);
		
		button.flip = isHorizontally ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
		
		button.atlas = resourceBundle.bundle;
		button.spriteName = normal;
		
		classic.normalSprite = normal;
		classic.hoverSprite = pressed;
		classic.pressedSprite = pressed;
		
		button.MakePixelPerfect();
		button.transform.localRotation = Quaternion.identity;
		button.transform.localPosition = new Vector3(x, y);
		
		// Resizes the collider to the new pixel-perfect sprite so the click area matches the art.
		NGUITools.UpdateWidgetCollider(btn, true);
	}
}
}
