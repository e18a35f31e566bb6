/*
 * Holds the item table in two static dictionaries, entries by index and prices by index.
 * initItemInfos parses a tab-separated text asset once, addBasicItemInfo adds gift entries at run
 * time, and the static queries scan those dictionaries. Until the table is loaded they return
 * null, -1, false or empty lists.
 */
using UnityEngine;
using System.Collections.Generic;
using Utility;

namespace Lobby
{
	public class ItemInfo
	{
		public string itemName;
		public string description;
		public int index;
		public System.Collections.Generic.List<int> limitGames = new List<int>();
		public System.Collections.Generic.List<int> tabs = new List<int>();
		public string code;
		public bool trade;
		public int itemType;
		public string sCardInfo;

		/// <summary>
		/// For each index the first entry wins, in both the loader and addBasicItemInfo.
		/// </summary>
		private static Dictionary<int,ItemInfo> itemInfos = new Dictionary<int, ItemInfo>();
		/// <summary>
		/// Holds prices only for non-gift items; setItemPrice keeps the first price given for an
		/// index.
		/// </summary>
		private static Dictionary<int,int> itemPriceDic = new Dictionary<int, int> ();

		public bool canUse()
		{
			// Type 4 is usable anywhere; other types need one of their listed games running while
			// GameFramework.isChangedToGame is true.
			if (itemType == 4)
				return true;

			if ( limitGames.Count == 0 )
				return false;

			for( int i = 0 ; i < limitGames.Count ; ++i )
			{
				if( XMain.instance.isInGame( limitGames[ i ] ) && GameFramework.isChangedToGame )
				{
					return true;
				}
			}

			return false;
		}

		public static bool isUpCard(int cardIndex)
		{
			ItemInfo itemInfo = ItemInfo.getItemInfo(cardIndex);
			if (itemInfo == null)
				return false;
			return itemInfo.itemType == (int)GameEnum.ItemType.UpCard;
		}

		public static void initItemInfos(TextAsset txtAsset)
		{
			// Drops prices for any index now registered as a gift; this runs on every call, even
			// when the load below is skipped.
			List<int> codes = new List<int>(itemPriceDic.Keys);
			for (int i = 0, imax = codes.Count; i < imax; i++)
			{
				ItemInfo itemInfo = ItemInfo.getItemInfo(codes[i]);
				if (itemInfo != null)
				{
					if (itemInfo.itemType == (int)GameEnum.ItemType.Gift)
					{
						itemPriceDic.Remove(codes[i]);
					}
				}
			}
			if (txtAsset == null)
				return;

			// Loads only once: a filled table makes later calls parse nothing.
			if (itemInfos.Count > 0)
				return;

			string tableText = txtAsset.text;
			if (string.IsNullOrEmpty (tableText))
				return;

			string[] itemInfoLines = tableText.Split(new string[] { "\r\n","\r", "\n" }, System.StringSplitOptions.None);

			for (int i = 1, imax = itemInfoLines.Length; i < imax; i++)
			{   
				string[] row = itemInfoLines[i].Split(new string[] { "\t" }, System.StringSplitOptions.None);
				if( row.Length < 10 ) continue;

				int index;
				if (!int.TryParse( row[0] , out index) )
					continue;
				if (itemInfos.ContainsKey(index))
				continue;

				int type;
				if (!int.TryParse(row[3], out type))
					continue;

				ItemInfo itemInfo = new ItemInfo();
				itemInfo.index = index;
				itemInfo.itemName = row[1];
				itemInfo.itemType = type;

				string[] tabSplit = row[4].Split(new string[] { ";" }, System.StringSplitOptions.None);
				for (int m = 0; m < tabSplit.Length; m++)
				{
					int index_Tab;
					if (!int.TryParse(tabSplit[m], out index_Tab))
						continue;
					itemInfo.tabs.Add(index_Tab);
				}

				int price;
				if (type != (int)GameEnum.ItemType.Gift && int.TryParse (row[5], out price))
				{
					setItemPrice(index, price );
				}
				// Only the exact text "1" marks an item tradable.
				itemInfo.trade = row[6].Equals("1");
				itemInfo.code = row[7];
				itemInfo.description = row[8];
				itemInfo.sCardInfo = row[ 9 ];
				// A game list "3;0;x;5" yields [3, 5]: non-numbers and 0 are dropped.
				string[] limitGamesSplit = row[2].Split(new string[] { ";" }, System.StringSplitOptions.None);
				for (int m = 0; m < limitGamesSplit.Length; m++)
				{
					int limitGame;
					if (!int.TryParse(limitGamesSplit[m], out limitGame))
						continue;
					//玩什麼遊戲需要什麼卡
					if (limitGame == 0) continue;		//如果沒有註記
					itemInfo.limitGames.Add (limitGame);
				}

				itemInfos.Add(index, itemInfo);
			}
		}

		public static string GetCardName( int a_cardIndex )
		{
			ItemInfo itemInfo = ItemInfo.getItemInfo( a_cardIndex );
			if (itemInfo == null)
				return string.Empty;
			return itemInfo.itemName;
		}

		public static ItemInfo getItemInfo(int index)
		{
			if (itemInfos.ContainsKey(index))
				return itemInfos[index];
			return null;
		}

		public static int getItemIndex(string postfix)
		{
			if (string.IsNullOrEmpty(postfix))
				return -1;
			// Returns the first index whose code matches, or -1 for a null or empty code or no
			// match.
			foreach(KeyValuePair< int , ItemInfo > kvp in itemInfos )
			{
				if (kvp.Value.code == postfix)
				{
					return kvp.Key;
				}
			}
			return -1;
		}
        
		public static bool canTrade(string cardCode)
		{
			// True if any entry with this code is tradable, even if others sharing it are not.
			foreach (KeyValuePair<int, ItemInfo> kvp in itemInfos)
			{
				if (kvp.Value.code == cardCode)
				{
					if (kvp.Value.trade)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns indexes of Game-type items whose game list holds iGameID, in dictionary order.
		/// </summary>
		public static List< int > GetCanUseGameCard( int iGameID , bool bNoUp = true )
		{
			List< int > liReturn = new List<int>();

			foreach( KeyValuePair<int, ItemInfo> kvp in itemInfos )
			{
				if( kvp.Value.itemType != ( int )GameEnum.ItemType.Game )
				{
					continue;
				}

				if( kvp.Value.limitGames.Contains( iGameID ) )
				{
					if( bNoUp )
					{
						// UPCard先改為特別做法，避免捨多於得問題
						// 如果還有其他高額堆疊物在判斷
						if( ( kvp.Key == ( int )GameEnum.UpCards.OneBag ) || 
							( kvp.Key == ( int )GameEnum.UpCards.RentCarCard ) )
						{
							continue;
						}
					}
					liReturn.Add( kvp.Key );
				}
			}
			return liReturn;
		}

		public static List< string > GetGameCards()
		{
			List< string > liReturn = new List<string>();

			// Takes codes starting with "z" that list at least one game; GetGameNum applies the
			// same test but returns indexes.
			foreach (KeyValuePair<int, ItemInfo> kvp in itemInfos)
			{
				if (kvp.Value.code.StartsWith("z"))
				{
					if( kvp.Value.limitGames.Count > 0 )
					{
						liReturn.Add( kvp.Value.code );
					}
				}
			}
	
			return liReturn;
		}

		public static List< int > GetGameNum()
		{
			List< int > liReturn = new List< int >();

			foreach (KeyValuePair<int, ItemInfo> kvp in itemInfos)
			{
				if (kvp.Value.code.StartsWith("z"))
				{
					if( kvp.Value.limitGames.Count > 0 )
					{
						liReturn.Add( kvp.Value.index );
					}
				}
			}
	
			return liReturn;
		}

		public static int getItemPrice(int a_index)
		{
			// -1 means no price recorded, which covers every gift.
			if (itemPriceDic.ContainsKey (a_index))
				return itemPriceDic[a_index];
			return -1;
		}

		public static void setItemPrice(int a_index, int a_price)
		{
			if (itemPriceDic.ContainsKey (a_index))
				return;
			itemPriceDic.Add (a_index, a_price);
		}
        
		/// <summary>
		/// Registers a gift entry only if the index is new, with its icon picked by price tier,
		/// then refreshes the item panel if one exists; the price itself is not stored.
		/// </summary>
		public static void addBasicItemInfo(int a_index , string itemName , int price)//type = Gift
		{
			if (itemInfos.ContainsKey (a_index))
				return;
			ItemInfo itemInfo = new ItemInfo ();
			itemInfo.itemName = itemName;
			itemInfo.description = "裝著滿滿的心意，獻給你最喜歡的玩家。";
            itemInfo.index = a_index;
            itemInfo.code = ItemInfo.getDefaultGiftCodeByPrice(price);
            itemInfo.trade = false;
            itemInfo.itemType = (int)GameEnum.ItemType.Gift;
            itemInfo.sCardInfo = "裝著滿滿的心意，獻給你最喜歡的玩家。";
            itemInfo.tabs.Add((int)ShopMainPanel.TAB_ITEM);
            itemInfos.Add(a_index, itemInfo);
			GameObject itemPanel = XMain.instance.lobby.panelItems;
			if (itemPanel == null)
				return;
			ItemPanel controller = itemPanel.GetComponent<ItemPanel>();
			if (controller == null)
				return;
			controller.refreshUI ();
		}
		public static string getDefaultGiftCodeByPrice(int price)
		{
			// For example 200000 falls in the middle tier and gives DefaultGift2.
			if ( price <= 159999 )
			{
				return "DefaultGift1";
			}else if(price <= 349999)
			{
				return "DefaultGift2";
			}else
			{
				return "DefaultGift3";
			}
		}
        public static int getGiftBuffTime(int price)
        {
            // Same tiers as getDefaultGiftCodeByPrice: 200000 gives 20, 400000 gives 30.
            if (price <= 159999)
            {
                return 10;
            }
            else if (price <= 349999)
            {
                return 20;
            }
            else
            {
                return 30;
            }
        }
    }
}
