/*
 * Holds the pending first-purchase bonus (product ID, type, ratio, win score and bonus score) and
 * answers inventory questions through the InAppPurchase component found under XMain. Set records a
 * bonus only when its product is offered and neither first-purchase product has been bought.
 * Loading any scene other than "Lobby" or "Game02" wipes the record through Clear. The query
 * methods return false or null when the purchase component or its inventory is missing, and they
 * map a bonus type to a product ID through ConvertToProductID.
 */
using System;
using System.Collections.Generic;
using Lobby;
using OnePF;
using UnityEngine;

namespace Activity
{
	public class FirstPurchaseBonus : MonoBehaviour
	{
		private string mProductID;

		private FirstPurchaseBonus.Type mBonusType;

		private float mBonusRatio;

		private int mGameWinScore;

		private int mBonusScore;

		private InAppPurchase mInAppPurchase;

		public FirstPurchaseBonus.Type BonusType
		{
			get
			{
				return this.mBonusType;
			}
		}

		public string ProductID
		{
			get
			{
				return this.mProductID;
			}
		}

		public float BonusRatio
		{
			get
			{
				return this.mBonusRatio;
			}
		}

		public int GameWinScore
		{
			get
			{
				return this.mGameWinScore;
			}
		}

		public int BonusScore
		{
			get
			{
				return this.mBonusScore;
			}
		}

		private void Awake()
		{
			this.mProductID = string.Empty;
			this.mBonusType = FirstPurchaseBonus.Type.None;
			this.mBonusRatio = 0f;
			this.mGameWinScore = 0;
			this.mBonusScore = 0;
			// Without a live XMain, mInAppPurchase stays null and no scene hook is added, so every
			// availability and purchase query answers false or null.
			if (!XMain.isDestroy)
			{
				this.mInAppPurchase = XMain.instance.GetComponentInChildren<InAppPurchase>();
				XMain.instance.OnLoadedScene += new Action<object, string>(this.OnLoadedScene);
			}
		}

		private void OnLoadedScene(object sender, string sceneName)
		{
			// The pending bonus survives loads of these two scenes; any other scene name clears
			// all five fields.
			if (string.Equals("Lobby", sceneName, StringComparison.Ordinal))
			{
				return;
			}
			if (string.Equals("Game02", sceneName, StringComparison.Ordinal))
			{
				return;
			}
			this.Clear();
		}

		public void Set(FirstPurchaseBonus.Type bonusType, float bonusRatio, int gameWinScore, int bonusScore)
		{
			// A rejected Set leaves the previous values untouched rather than clearing them.
			if (!this.IsAvailable(bonusType))
			{
				return;
			}
			if (this.HasPurchased())
			{
				return;
			}
			this.mProductID = this.ConvertToProductID(bonusType);
			this.mBonusType = bonusType;
			this.mBonusRatio = bonusRatio;
			this.mGameWinScore = gameWinScore;
			this.mBonusScore = bonusScore;
		}

		public void Clear()
		{
			this.mProductID = string.Empty;
			this.mBonusType = FirstPurchaseBonus.Type.None;
			this.mBonusRatio = 0f;
			this.mGameWinScore = 0;
			this.mBonusScore = 0;
		}

		public bool IsAvailable(FirstPurchaseBonus.Type bonusType)
		{
			if (this.mInAppPurchase == null)
			{
				return false;
			}
			Inventory inventory = this.mInAppPurchase.Inventory;
			if (inventory == null)
			{
				return false;
			}
			// Type.None maps to an empty ID, so it is never reported as available.
			string value = this.ConvertToProductID(bonusType);
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}
			List<SkuDetails> allAvailableSkus = inventory.GetAllAvailableSkus();
			int i = 0;
			int count = allAvailableSkus.Count;
			while (i < count)
			{
				string sku = allAvailableSkus[i].Sku;
				// The SKU comparison is ordinal, so IDs must match exactly, including case.
				if (string.Equals(sku, value, StringComparison.Ordinal))
				{
					return true;
				}
				i++;
			}
			return false;
		}

		/// <summary>
		/// Checks only the one product mapped from bonusType, unlike the overload below, which
		/// matches either first-purchase product.
		/// </summary>
		public bool HasPurchased(FirstPurchaseBonus.Type bonusType)
		{
			if (this.mInAppPurchase == null)
			{
				return false;
			}
			Inventory inventory = this.mInAppPurchase.Inventory;
			if (inventory == null)
			{
				return false;
			}
			string value = this.ConvertToProductID(bonusType);
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}
			List<Purchase> allPurchases = inventory.GetAllPurchases();
			int i = 0;
			int count = allPurchases.Count;
			while (i < count)
			{
				string sku = allPurchases[i].Sku;
				if (string.Equals(sku, value, StringComparison.Ordinal))
				{
					return true;
				}
				i++;
			}
			return false;
		}

		public bool HasPurchased()
		{
			if (this.mInAppPurchase == null)
			{
				return false;
			}
			Inventory inventory = this.mInAppPurchase.Inventory;
			if (inventory == null)
			{
				return false;
			}
			List<Purchase> allPurchases = inventory.GetAllPurchases();
			int i = 0;
			int count = allPurchases.Count;
			while (i < count)
			{
				string sku = allPurchases[i].Sku;
				if (string.Equals(sku, InAppPurchaseProductID.FIRST_PURCHASE_30_POINT, StringComparison.Ordinal))
				{
					return true;
				}
				if (string.Equals(sku, InAppPurchaseProductID.FIRST_PURCHASE_60_POINT, StringComparison.Ordinal))
				{
					return true;
				}
				i++;
			}
			return false;
		}

		/// <summary>
		/// Scans purchases in inventory order and returns the first first-purchase product whose
		/// payload names this player or carries no player name at all; an empty playerName returns
		/// null without scanning.
		/// </summary>
		public Purchase FindPurchased(string playerName)
		{
			if (string.IsNullOrEmpty(playerName))
			{
				return null;
			}
			if (this.mInAppPurchase == null)
			{
				return null;
			}
			Inventory inventory = this.mInAppPurchase.Inventory;
			if (inventory == null)
			{
				return null;
			}
			List<Purchase> allPurchases = inventory.GetAllPurchases();
			int i = 0;
			int count = allPurchases.Count;
			while (i < count)
			{
				Purchase purchase = allPurchases[i];
				string sku = purchase.Sku;
				if (string.Equals(sku, InAppPurchaseProductID.FIRST_PURCHASE_30_POINT, StringComparison.Ordinal))
				{
					Payload payload = InAppPurchase.GetPayload(purchase);
					// A purchase with no payload or no recorded name counts as belonging to any
					// player.
					if (payload == null || string.IsNullOrEmpty(payload.PlayerName))
					{
						return purchase;
					}
					if (string.Equals(playerName, payload.PlayerName, StringComparison.Ordinal))
					{
						return purchase;
					}
				}
				if (string.Equals(sku, InAppPurchaseProductID.FIRST_PURCHASE_60_POINT, StringComparison.Ordinal))
				{
					Payload payload2 = InAppPurchase.GetPayload(purchase);
					if (payload2 == null || string.IsNullOrEmpty(payload2.PlayerName))
					{
						return purchase;
					}
					if (string.Equals(playerName, payload2.PlayerName, StringComparison.Ordinal))
					{
						return purchase;
					}
				}
				i++;
			}
			return null;
		}

		/// <summary>
		/// GameBonus maps to FIRST_PURCHASE_30_POINT and LobbyBonus to FIRST_PURCHASE_60_POINT;
		/// None and any other value give an empty string.
		/// </summary>
		private string ConvertToProductID(FirstPurchaseBonus.Type bonusType)
		{
			switch (bonusType)
			{
			case FirstPurchaseBonus.Type.GameBonus:
				return InAppPurchaseProductID.FIRST_PURCHASE_30_POINT;
			case FirstPurchaseBonus.Type.LobbyBonus:
				return InAppPurchaseProductID.FIRST_PURCHASE_60_POINT;
			default:
				return string.Empty;
			}
		}

		public enum Type
		{
			None,
			LobbyBonus,
			GameBonus
		}
	}
}
