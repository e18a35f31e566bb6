/*
 * Holds the store product IDs for the current runtime platform, which the static constructor sets
 * once, plus lookups over them. IDs left empty on a platform are skipped by GetAllProductIDs, and
 * InAppPurchase.Setup uses that list for the store's SKUs. The lookups reject null or empty input
 * first, so an empty ID never matches.
 */
namespace Lobby
{
	using System.Collections.Generic;
	using UnityEngine;

	public class InAppPurchaseProductID
	{

		public static readonly string FIRST_PURCHASE_30_POINT;
		public static readonly string FIRST_PURCHASE_60_POINT;
		public static readonly string GAME_50_POINT;
		public static readonly string GAME_60_POINT;
		public static readonly string GAME_100_POINT;
		public static readonly string GAME_150_POINT;
		public static readonly string GAME_300_POINT;
		public static readonly string GAME_500_POINT;
		public static readonly string GAME_1000_POINT;


		/// <summary>
		/// Only iOS, Android and the two editors are covered, so on any other platform every ID
		/// stays null. The OSX editor takes the iOS values.
		/// </summary>
		static InAppPurchaseProductID()
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				FIRST_PURCHASE_30_POINT = "newman1.30p";
				FIRST_PURCHASE_60_POINT = "newman2.60p";
				GAME_50_POINT = string.Empty;
				GAME_60_POINT = "nordator.60p";
				GAME_100_POINT = string.Empty;
				GAME_150_POINT = "nordator.150p";
				GAME_300_POINT = "nordator.300p";
				GAME_500_POINT = string.Empty;
				GAME_1000_POINT = string.Empty;
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				FIRST_PURCHASE_30_POINT = "newman1_30";
				FIRST_PURCHASE_60_POINT = "newman2_60";
				GAME_50_POINT = "test50_50";
				GAME_60_POINT = string.Empty;
				GAME_100_POINT = "test100_100";
				GAME_150_POINT = string.Empty;
				GAME_300_POINT = "test300_300";
				GAME_500_POINT = "test500_500";
				GAME_1000_POINT = "test1000_1000";
			}
			else if (Application.platform == RuntimePlatform.OSXEditor)
			{
				FIRST_PURCHASE_30_POINT = "newman1.30p";
				FIRST_PURCHASE_60_POINT = "newman2.60p";
				GAME_50_POINT = string.Empty;
				GAME_60_POINT = "nordator.60p";
				GAME_100_POINT = string.Empty;
				GAME_150_POINT = "nordator.150p";
				GAME_300_POINT = "nordator.300p";
				GAME_500_POINT = string.Empty;
				GAME_1000_POINT = string.Empty;
			}
			// Editor 采用安卓版本的配置文件，因platform会自动变更为当前打包的平台，所以这里使用该平台用于本测试。
			else if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				FIRST_PURCHASE_30_POINT = "newman1_30";
				FIRST_PURCHASE_60_POINT = "newman2_60";
				GAME_50_POINT = "test50_50";
				GAME_60_POINT = string.Empty;
				GAME_100_POINT = "test100_100";
				GAME_150_POINT = string.Empty;
				GAME_300_POINT = "test300_300";
				GAME_500_POINT = "test500_500";
				GAME_1000_POINT = "test1000_1000";
			}
		}

		/// <summary>
		/// Compares in declaration order, and the first match wins. Both FIRST_PURCHASE_60_POINT
		/// and GAME_60_POINT give 60. Unknown, null or empty IDs give -1.
		/// </summary>
		public static int GetPriceValueTWD(string productID)
		{
			if (string.IsNullOrEmpty(productID))
			{
				return -1;
			}

			if (string.Equals(productID, FIRST_PURCHASE_30_POINT))
			{
				return 30;
			}
			else if (string.Equals(productID, FIRST_PURCHASE_60_POINT))
			{
				return 60;
			}

			else if (string.Equals(productID, GAME_50_POINT))
			{
				return 50;
			}
			else if (string.Equals(productID, GAME_60_POINT))
			{
				return 60;
			}
			else if (string.Equals(productID, GAME_100_POINT))
			{
				return 100;
			}
			else if (string.Equals(productID, GAME_150_POINT))
			{
				return 150;
			}
			else if (string.Equals(productID, GAME_300_POINT))
			{
				return 300;
			}
			else if (string.Equals(productID, GAME_500_POINT))
			{
				return 500;
			}
			else if (string.Equals(productID, GAME_1000_POINT))
			{
				return 1000;
			}

			return -1;
		}

		public static string[] GetAllProductIDs()
		{
			// Order follows the declarations, with empty IDs and duplicates dropped. On iOS this
			// yields 5 IDs, and on Android or the Windows editor it yields 7.
			var tempList = new List<string>();
			TryAddProductID(tempList, FIRST_PURCHASE_30_POINT);
			TryAddProductID(tempList, FIRST_PURCHASE_60_POINT);
			TryAddProductID(tempList, GAME_50_POINT);
			TryAddProductID(tempList, GAME_60_POINT);
			TryAddProductID(tempList, GAME_100_POINT);
			TryAddProductID(tempList, GAME_150_POINT);
			TryAddProductID(tempList, GAME_300_POINT);
			TryAddProductID(tempList, GAME_500_POINT);
			TryAddProductID(tempList, GAME_1000_POINT);
			return tempList.ToArray();
		}

		/// <summary>
		/// Only GAME_60_POINT, GAME_150_POINT and GAME_300_POINT map to a value, and anything else
		/// gives -1. On Android, the first two are empty, so only GAME_300_POINT can match.
		/// </summary>
		public static int GetPointInApple(string productID)
		{
			if (string.IsNullOrEmpty(productID))
			{
				return -1;
			}

			if (string.Equals(productID, GAME_60_POINT))
			{
				return 57;
			}
			else if (string.Equals(productID, GAME_150_POINT))
			{
				return 142;
			}
			else if (string.Equals(productID, GAME_300_POINT))
			{
				return 285;
			}

			return -1;
		}

		private static void TryAddProductID(List<string> list, string productID)
		{
			// Skipping null or empty IDs keeps products a platform lacks out of the list sent to
			// the store.
			if (string.IsNullOrEmpty(productID))
			{
				return;
			}
			// Duplicates are dropped, and the first occurrence keeps its place.
			if (list.Contains(productID))
			{
				return;
			}
			list.Add(productID);
		}

	}
}
