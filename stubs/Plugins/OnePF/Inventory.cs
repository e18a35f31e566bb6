// Stands in for OpenIAB's (OnePF) inventory model: the products a store offers and the purchases it
// holds. Inventory(json) reads {"Purchases":[{...Purchase fields}], "Skus":[{...SkuDetails fields}]}.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace OnePF
{
    public class Purchase
    {
        public string OrderId { get; set; } = string.Empty;
        public string Sku { get; set; } = string.Empty;
        public string DeveloperPayload { get; set; } = string.Empty;
        public string OriginalJson { get; set; } = string.Empty;
        public string Signature { get; set; } = string.Empty;
        public string Receipt { get; set; } = string.Empty;

        public override string ToString()
        {
            return string.Format("SKU:{0};OrderId:{1};Payload:{2}", Sku, OrderId, DeveloperPayload);
        }
    }

    public class SkuDetails
    {
        public string Sku { get; set; } = string.Empty;
        public string Price { get; set; } = string.Empty;
        public string CurrencyCode { get; set; } = string.Empty;
        public string PriceValue { get; set; } = string.Empty;

        public override string ToString()
        {
            return string.Format("SKU:{0};Price:{1}{2}", Sku, PriceValue, CurrencyCode);
        }
    }

    public class Inventory
    {
        [JsonProperty] List<Purchase> Purchases = new List<Purchase>();
        [JsonProperty] List<SkuDetails> Skus = new List<SkuDetails>();

        public Inventory()
        {
        }

        public Inventory(string json)
        {
            JsonConvert.PopulateObject(json, this);
        }

        public List<Purchase> GetAllPurchases()
        {
            return new List<Purchase>(Purchases);
        }

        public List<SkuDetails> GetAllAvailableSkus()
        {
            return new List<SkuDetails>(Skus);
        }

        public SkuDetails GetSkuDetails(string sku)
        {
            return Skus.Find(s => s.Sku == sku);
        }

        public void AddPurchase(Purchase purchase)
        {
            ErasePurchase(purchase.Sku);
            Purchases.Add(purchase);
        }

        internal void AddSkuDetails(SkuDetails details)
        {
            Skus.RemoveAll(s => s.Sku == details.Sku);
            Skus.Add(details);
        }

        public void ErasePurchase(string sku)
        {
            Purchases.RemoveAll(p => p.Sku == sku);
        }

        public override string ToString()
        {
            return string.Format("Purchases:[{0}];Skus:[{1}]", string.Join(",", Purchases), string.Join(",", Skus));
        }
    }
}
