/*
 * Builds the puzzle collection panel. Start clones one grid item per entry of order, sets each
 * sprite and click handler, attaches a mask overlay, lays out the grid and saves the dialog's
 * default texts. A click fills the dialog with the item's sprite, name, description and collected
 * count. onClickBack restores the defaults and tells the launch bar to switch the puzzle view off.
 * Destroying the panel empties the shared puzzleDatas.
 */
using System;
using System.Collections.Generic;
using Public;
using UnityEngine;

namespace Lobby
{ 
	[Obsolete("Deprecated")]
	public class PuzzlePanel : MonoBehaviour 
	{ 
		public UIGrid							itemGrid;
		public GameObject						prefabItem;
		public GameObject						ItemMaskPrefab;
		
		
		/// <summary>
		/// Display order of card numbers: each n becomes sprite "z"+n and card 60000+n, so 0x0010
		/// gives sprite z16 and card 60016.
		/// </summary>
		int[] order = {
		                 	0x0010,
						 	0x000C,
						 	0x0009,
						 	0x0007,						 	
						 	0x0004,
						 	0x0003,						 	
						 	0x0001,
						 	0x0002,
						 
						 	0x000E,		
						 	0x0006,								 
						 	0x0005,
						 	0x0008,
						 	0x000A,
						 	0x000B,
						 	0x000D,
						 	0x000F,
						 
						 	0x0014,
							0x0015,
						};
		
		private string									defaultDescription;
		private string									defaultDescriptionNumber;
		public GameObject								useDialog;
		public UISprite									useDialogBigIcon;
		public UILabel									useDialogName;
		public UILabel									useDialogDesc;
		public UILabel									useDialogNumber;		
		
		/// <summary>
		/// Keyed by sprite name, such as z16. PuzzleCardObject and PuzzleMask read it, and
		/// OnDestroy clears it.
		/// </summary>
		public static Dictionary<string, PuzzleData>	puzzleDatas = new Dictionary<string, PuzzleData>();
				
		private void Start()
		{
			if (prefabItem == null)
				return;
			
			for (int i = 0; i < order.Length; i++)
			{
				int n = order[i];
				
				GameObject go = GameObject.Instantiate(prefabItem) as GameObject;
				go.transform.parent 		= itemGrid.transform;
				go.transform.localPosition 	= new Vector3(0f, 0f, 0f);
				go.transform.localScale 	= new Vector3(1f, 1f, 1f);				
				
				// Every child of the item gets the same sprite and click handler. Setting sp.name
				// renames its GameObject to the card name, which onClickItem later shows as the
				// title.
				foreach( Transform child in go.gameObject.transform )
				{
					UISprite sp = child.gameObject.GetComponent<UISprite>();
					sp.spriteName 			= "z"+ n;
					sp.name					= ItemInfo.GetCardName((60000 + n));
					UIEventListener.Get(sp.gameObject).onClick = onClickItem;
					
					// Auto-resize is turned off so the fixed 131 by 108 collider stays. Its center
					// moves the box half its size right and half its size down from the sprite
					// origin.
					sp.autoResizeBoxCollider = false;
					BoxCollider bc = sp.GetComponent<BoxCollider>();
					if ( bc != null )
					{
						bc.size 		= new Vector3(131f, 108f);
						bc.center 		= new Vector3(131f/2f, -108f/2f);
					}
				}
				
				GameObject goMask 	= GameObject.Instantiate(ItemMaskPrefab) as GameObject;
				goMask.transform.parent 			= go.transform;
				goMask.transform.localPosition 		= new Vector3(50f, -60f, 0f);
				goMask.transform.localScale 		= new Vector3(1f, 1f, 1f);
			}
			itemGrid.Reposition();

			useDialog.SetActive(true);
			// These defaults are captured once after activation so that onClickBack can put them
			// back.
			defaultDescription = useDialogDesc.text;
			defaultDescriptionNumber = useDialogNumber.text;
			useDialogBigIcon.spriteName = "cardback";
		}
		
		private void OnDestroy()
		{
			puzzleDatas.Clear();
		}
		
		public void onClickBack()
		{
			useDialogDesc.text = defaultDescription;
			useDialogNumber.text = defaultDescriptionNumber;
			useDialogBigIcon.spriteName = string.Empty;
			
			if (XMain.instance.lobby != null)
			{
				if (XMain.instance.lobby.launchBar != null)
					XMain.instance.lobby.launchBar.switchPuzzle(null);
			}
		}
		
		private void onClickItem(GameObject go)
		{
			if (go == null)
				return;
			
			UISprite us = go.GetComponent<UISprite>();
			if (us == null)
				return;
			
			useDialogBigIcon.spriteName = us.spriteName;
			useDialogName.text			= go.name;
			useDialogDesc.text			= go.name;
			
			// The description comes from the item whose index matches the sprite name. Without
			// that info the description stays empty.
			int index					= ItemInfo.getItemIndex(us.spriteName);
			ItemInfo	info			= ItemInfo.getItemInfo(index);
			
			useDialogDesc.text			= string.Empty;
			if ( info != null )
				useDialogDesc.text		= info.description.Replace("\\n", System.Environment.NewLine);
			
			string strNum				= "0/9";
			
			if (puzzleDatas.ContainsKey(us.spriteName))
			{
				PuzzleData data = puzzleDatas[us.spriteName];
				strNum = data.GetCollectNumber() + "/9";
			}
			
			// The count follows the prefix from system message 938, for example 3/9, or 0/9 when
			// there is no entry.
			useDialogNumber.text		= Utility.RentetiaUtility.GetSystemMsg(938) + strNum;
			
			useDialog.SetActive(true);
		}
	}
}
