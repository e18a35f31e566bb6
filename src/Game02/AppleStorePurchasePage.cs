/*
 * Builds and maintains the list of purchasable products in a scrollable NGUI grid. RefreshItems
 * runs a coroutine that reuses pooled AppleStoreProductItem tiles and fills them from the given
 * SkuDetails. It locks each tile whose TWD price exceeds the purchase limit, and shows a
 * placeholder background when no entry is within the limit. The grid orders tiles with
 * SortByPrice; after each reposition the scroll view is resynced, and a single delayed second
 * reposition follows each refresh. Tile clicks are forwarded through OnClickPurchaseItem, whose
 * subscribers are cleared when the close button hides the page.
 */
namespace Game02
{
    using Lobby;
    using OnePF;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class AppleStorePurchasePage : MonoBehaviour
    {
        public delegate void OnClickPurchaseItemEvent(SkuDetails details);

        /// <summary>
        /// Tile count at or above which the scroll content is pivoted top-left instead of centered.
        /// </summary>
        public int maxCount = 4;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private OnClickPurchaseItemEvent mOnClickPurchaseItemEvent;

        public event OnClickPurchaseItemEvent OnClickPurchaseItem
        {
            // Same lock-free compare-and-retry pattern as the tile's event: the loop retries until
            // CompareExchange finds the field unchanged since the snapshot.
            add
            {
                OnClickPurchaseItemEvent onClickPurchaseItemEvent = this.mOnClickPurchaseItemEvent;
                OnClickPurchaseItemEvent onClickPurchaseItemEvent2;
                do
                {
                    onClickPurchaseItemEvent2 = onClickPurchaseItemEvent;
                    onClickPurchaseItemEvent = System.Threading.Interlocked.CompareExchange<OnClickPurchaseItemEvent>(ref this.mOnClickPurchaseItemEvent, (OnClickPurchaseItemEvent)System.Delegate.Combine(onClickPurchaseItemEvent2, value), onClickPurchaseItemEvent);
                }
                while (onClickPurchaseItemEvent != onClickPurchaseItemEvent2);
            }
            remove
            {
                OnClickPurchaseItemEvent onClickPurchaseItemEvent = this.mOnClickPurchaseItemEvent;
                OnClickPurchaseItemEvent onClickPurchaseItemEvent2;
                do
                {
                    onClickPurchaseItemEvent2 = onClickPurchaseItemEvent;
                    onClickPurchaseItemEvent = System.Threading.Interlocked.CompareExchange<OnClickPurchaseItemEvent>(ref this.mOnClickPurchaseItemEvent, (OnClickPurchaseItemEvent)System.Delegate.Remove(onClickPurchaseItemEvent2, value), onClickPurchaseItemEvent);
                }
                while (onClickPurchaseItemEvent != onClickPurchaseItemEvent2);
            }
        }

        //------------------------------------------------------------------------------
        

        public string[] hotItem;
        [SerializeField]
        private UIGrid itemGrid;
        [SerializeField]
        private GameObject productItemPrefab;
        [SerializeField]
        private UIButton closeButton;
        [SerializeField]
        private UIScrollView scrollView;
        [SerializeField]
        private UISprite notPurchaseBg;

        /// <summary>
        /// Pool of the tiles created so far; it only grows, and tiles beyond the current count stay
        /// inactive.
        /// </summary>
        private List<AppleStoreProductItem> mItems;

        /// <summary>
        /// Number of tiles filled by the latest refresh.
        /// </summary>
        private int nowCount;
        /// <summary>
        /// The running refresh coroutine, or null once it finishes or is stopped.
        /// </summary>
        private Coroutine mRefreshTask;

        //------------------------------------------------------------------------------

        private void Awake()
        {
            mItems = new List<AppleStoreProductItem>();
            EventDelegate.Add(closeButton.onClick, OnClickCloseButton);

            // Custom sorting makes the grid order its children with SortByPrice on every
            // reposition.
            itemGrid.sorting = UIGrid.Sorting.Custom;
            itemGrid.onCustomSort = SortByPrice;
            itemGrid.onReposition += this.onReposition;

        }

        /// <summary>
        /// Set after the delayed second reposition so that onReposition does not schedule another;
        /// DoRefresh clears it.
        /// </summary>
        bool bInitScrollView = false;
        void InitScrollView()
        {
            bInitScrollView = true;
            itemGrid.repositionNow = true;
        }
        /// <summary>
        /// Called after each grid reposition; UpdatePosition followed by ResetPosition resyncs the
        /// scroll view with the new content bounds. The first call after a refresh schedules
        /// InitScrollView 0.2 s later, which repositions once more and sets the flag, so the cycle
        /// stops there.
        /// </summary>
        void onReposition()
        {
            scrollView.UpdatePosition();
            scrollView.ResetPosition();

            if (!bInitScrollView)
                Invoke("InitScrollView", 0.2f);
        }

        /// <summary>
        /// Unlocked tiles sort before locked ones, and within the same lock state the higher price
        /// comes first. Example: for unlocked tiles a = 100 and b = 500, 500.CompareTo(100) = 1, so
        /// the 100 tile goes after the 500 tile.
        /// </summary>
        private int SortByPrice(UnityEngine.Transform a, UnityEngine.Transform b)
        {
            AppleStoreProductItem c = a.GetComponent<AppleStoreProductItem>();
            AppleStoreProductItem d = b.GetComponent<AppleStoreProductItem>();

            int value = 0;

            if (!c.Lock && !d.Lock)
            {
                value = d.Price.CompareTo(c.Price);
            }
            else
            {
                if (c.Lock && !d.Lock)
                {
                    value = 1;
                }
                else if (!c.Lock && d.Lock)
                {
                    value = -1;
                }
                else if (c.Lock && d.Lock)
                {
                    value = d.Price.CompareTo(c.Price);
                }
            }

            return value;
        }

        private void OnDestroy()
        {
            itemGrid.onReposition -= this.onReposition;

            // Stop any refresh that is still waiting on its final frame.
            if (mRefreshTask != null)
            {
                StopCoroutine(mRefreshTask);
                mRefreshTask = null;
            }
        }

        //------------------------------------------------------------------------------

        public void RefreshItems(List<SkuDetails> availableItems, int purchaseLimit)
        {
            // A new refresh replaces one that is still running, so only the newest refresh fills
            // the pool.
            if (mRefreshTask != null)
            {
                StopCoroutine(mRefreshTask);
            }
            mRefreshTask = StartCoroutine(DoRefresh(availableItems, purchaseLimit));
        }

        private IEnumerator DoRefresh(List<SkuDetails> detailList, int purchaseLimit)
        {
            bInitScrollView = false;
            // Detach and hide every pooled tile first. Each shown tile is re-subscribed below, so
            // without the detach, reused tiles would stack duplicate handlers.
            for (int i = 0, c = mItems.Count; i < c; i++)
            {
                AppleStoreProductItem item = mItems[i];
                item.OnClickPurchase -= this.OnClickPurchase;
                item.gameObject.SetActive(false);
            }

            int vipCoin = 0;
            bool hasItemInRange = false;
            // This first pass only asks whether any entry's TWD price is within the limit. If none
            // is, no tile is shown and the placeholder background appears instead.
            for (int i = 0; i < detailList.Count; i++)
            {
                SkuDetails detail = detailList[i];

                vipCoin = InAppPurchaseProductID.GetPriceValueTWD(detail.Sku);
                if (vipCoin <= purchaseLimit)
                {
                    hasItemInRange = true;
                    break;
                }
            }

            nowCount = 0;
            if (hasItemInRange)
            {
                SetShowNotPurchaseBg(false);

                for (int i = 0; i < detailList.Count; i++)
                {
                    SkuDetails detail = detailList[i];

                    vipCoin = InAppPurchaseProductID.GetPriceValueTWD(detail.Sku);

                    if (!ShouldDisplay(detail))
                    {
                        continue;
                    }
                    // Grow the pool only when every existing tile is already used in this pass.
                    if (nowCount >= mItems.Count)
                    {
                        GameObject itemObj = NGUITools.AddChild(itemGrid.gameObject, productItemPrefab);
                        mItems.Add(itemObj.GetComponent<AppleStoreProductItem>());
                    }

                    AppleStoreProductItem item = mItems[nowCount];
                    item.transform.localPosition = Vector3.zero;
                    item.gameObject.SetActive(true);

                    item.SetDetail(detail);
                    item.OnClickPurchase += OnClickPurchase;
                    // SetLock(false) makes the hot badge visible, so it must come before SetHot,
                    // which then sets the badge's real visibility.
                    item.SetLock(false);

                    // 設定道具點數數量
                    int point = InAppPurchaseProductID.GetPointInApple(detail.Sku);
                    item.SetPoint(point);
                    // 設定道具是否為HOT
                    bool isHot = IsShowHot(detail);
                    item.SetHot(isHot);

                    // Tiles above the limit stay in the list but are locked, which hides their
                    // content and sorts them after the unlocked tiles.
                    if (vipCoin > purchaseLimit)
                    {
                        item.SetLock(true);
                    }

                    nowCount++;
                }
            }
            else
            {
                SetShowNotPurchaseBg(true);
            }

            // Fewer tiles than maxCount are centered; with maxCount = 4, three tiles are centered
            // and four or more are pivoted top-left.
            if (nowCount < maxCount)
            {
                scrollView.contentPivot = UIWidget.Pivot.Center;
            }
            else
            {
                scrollView.contentPivot = UIWidget.Pivot.TopLeft;
            }

            // Triggers sorting and layout, which calls onReposition; the coroutine then waits one
            // frame before marking itself done.
            itemGrid.repositionNow = true;

            yield return null;
            mRefreshTask = null;
        }

        /// <summary>
        /// Hides entries with no SKU and the two first-purchase SKUs; these entries still count in
        /// the first-pass limit check.
        /// </summary>
        private bool ShouldDisplay(SkuDetails productDetails)
        {
            if (string.IsNullOrEmpty(productDetails.Sku))
            {
                return false;
            }

            if (string.Equals(productDetails.Sku, InAppPurchaseProductID.FIRST_PURCHASE_30_POINT))
                return false;
            if (string.Equals(productDetails.Sku, InAppPurchaseProductID.FIRST_PURCHASE_60_POINT))
                return false;

            return true;
        }

        //------------------------------------------------------------------------------

        private void OnClickPurchase(SkuDetails productDetails)
        {
            if (mOnClickPurchaseItemEvent != null)
            {
                mOnClickPurchaseItemEvent(productDetails);
            }
        }

        /// <summary>
        /// Hiding the page also drops every subscriber, so whoever reopens it must subscribe again;
        /// the tiles stay subscribed to this page.
        /// </summary>
        private void OnClickCloseButton()
        {
            gameObject.SetActive(false);
            mOnClickPurchaseItemEvent = null;
        }

        //------------------------------------------------------------------------------

        private bool IsShowHot(SkuDetails productDetails)
        {
            // A tile is hot when its SKU matches an entry of hotItem exactly, using the ordinal,
            // case-sensitive comparison of string.Equals.
            if (string.IsNullOrEmpty(productDetails.Sku)) return false;

            for (int i = 0; i < hotItem.Length; i++)
            {
                if (string.Equals(productDetails.Sku, hotItem[i]))
                    return true;
            }

            return false;
        }

        //------------------------------------------------------------------------------
        private void SetShowNotPurchaseBg(bool isShow)
        {
            // Shown only when no product is within the purchase limit.
            if (isShow)
                notPurchaseBg.alpha = 1.0f;
            else
                notPurchaseBg.alpha = 0.0f;
        }
    }
}
