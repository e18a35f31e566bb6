/*
 * Lists store products in a scrolling NGUI grid of pooled tiles. RefreshItems restarts the
 * DoRefresh coroutine. DoRefresh hides and unhooks every tile, then, if any product costs no more
 * than purchaseLimit, fills a tile for each displayable product and locks the ones over the limit;
 * if none is affordable, it shows the "not purchasable" background instead. The grid orders tiles
 * with SortByPrice. Each repositioning resets the scroll view, and the first one after a refresh
 * schedules a second pass. Tile clicks are forwarded through OnClickPurchaseItem until the page is
 * closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using OnePF;
using UnityEngine;

namespace Game02
{

    public class GooglePlayPurchasePage : MonoBehaviour
    {
        public delegate void OnClickPurchaseItemEvent(OnePF.SkuDetails details);

        public event OnClickPurchaseItemEvent OnClickPurchaseItem;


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
        /// SKUs that get the hot marker, matched exactly.
        /// </summary>
        public string[] hotItem;
        /// <summary>
        /// Tile pool that grows as needed and never shrinks; after a refresh, the first nowCount
        /// entries are the visible ones.
        /// </summary>
        private List<GooglePlayProductItem> mItems;

        private Coroutine mRefreshTask;
        /// <summary>
        /// Fewer visible tiles than this centres the content; this many or more anchors it
        /// top-left.
        /// </summary>
        public int maxCount = 4;

        private int nowCount = 0;
        /// <summary>
        /// Cleared by DoRefresh and set by InitScrollView, so each refresh schedules only one
        /// delayed reposition.
        /// </summary>
        private bool bInitScrollView;

        void Awake()
        {
            mItems = new List<GooglePlayProductItem>();
            EventDelegate.Add(closeButton.onClick, OnClickCloseButton);
            itemGrid.sorting = UIGrid.Sorting.Custom;
            // A custom sort is used so the order depends on lock state as well as price.
            itemGrid.onCustomSort = SortByPrice;
            itemGrid.onReposition += onReposition;
        }

        void InitScrollView()
        {
            bInitScrollView = true;
            itemGrid.repositionNow = true;
        }

        void onReposition()
        {
            scrollView.UpdatePosition();
            scrollView.ResetPosition();
            // The first reposition after a refresh calls InitScrollView 0.2 seconds later, by
            // name. That call sets the flag and asks for another reposition, which does not
            // schedule a further one.
            if (bInitScrollView == false)
            {
                this.Invoke("InitScrollView",0.2f);
               
            }

        }
        /// <summary>
        /// Unlocked tiles come before locked ones, and each group is ordered by price, highest
        /// first. Example: unlocked 100 and 500 plus locked 300 give the order 500, 100, 300.
        /// </summary>
        int SortByPrice(Transform a, Transform b)
        {

            GooglePlayProductItem itemA = a.GetComponent<GooglePlayProductItem>();
            GooglePlayProductItem itemB = b.GetComponent<GooglePlayProductItem>();
            int compared = 0;
            if (!itemA.Lock && !itemB.Lock)
            {
                compared = itemB.Price.CompareTo(itemA.Price);
            }
            else if (itemA.Lock && !itemB.Lock)
            {
                compared = 1;
            }
            else if (!itemA.Lock && itemB.Lock)
            {
                compared = -1;
            }
            else if (itemA.Lock && itemB.Lock)
            {
                compared = itemB.Price.CompareTo(itemA.Price);
            }

            return compared;
        }

        void OnDestroy()
        {
            itemGrid.onReposition -= onReposition;
            if (mRefreshTask != null)
            {
                StopCoroutine(mRefreshTask);
                mRefreshTask = null;
            }
        }

        public void RefreshItems(List<SkuDetails> availableItems, int purchaseLimit)
        {
            // Only the most recent refresh runs to the end. A refresh that is cut off leaves
            // nothing behind, because the next one starts by hiding every tile.
            if (mRefreshTask != null)
                StopCoroutine(mRefreshTask);
            mRefreshTask = StartCoroutine(DoRefresh(availableItems, purchaseLimit));
        }

        IEnumerator DoRefresh(List<SkuDetails> detailList,int purchaseLimit)
        {
            bInitScrollView = false;
            //隱藏
            for (var i = 0; i < mItems.Count; ++i)
            {
                var item = mItems[i];
                // Unhooking here means the re-subscription below adds exactly one handler when a
                // tile is reused.
                item.OnClickPurchase -= OnClickPurchase;
                item.gameObject.SetActive(false);
            }

            int price = 0;

            bool findOne = false;
            // This first pass only asks whether any product, including ones that ShouldDisplay
            // later skips, is within the limit.
            for (var i = 0; i < detailList.Count; ++i)
            {
                SkuDetails detail = detailList[i];
                price = Lobby.InAppPurchaseProductID.GetPriceValueTWD(detail.Sku);
                if (price <= purchaseLimit)
                {
                    findOne = true;
                    break;
                }
            }

            //check 會員有無購買的限或數字
            nowCount = 0;
            if (findOne)
            {
                SetShowNotPurchaseBg(false);
                for (var i = 0; i < detailList.Count; ++i)
                {
                    SkuDetails detail = detailList[i];
                    price = Lobby.InAppPurchaseProductID.GetPriceValueTWD(detail.Sku);
                    if(ShouldDisplay(detail) == false)continue;

                    // nowCount counts tiles filled so far; when it reaches the pool size, a new
                    // tile is created from the prefab.
                    if (nowCount >= mItems.Count)
                    {
                        GameObject g = NGUITools.AddChild(itemGrid.gameObject, productItemPrefab);
                        mItems.Add(g.GetComponent<GooglePlayProductItem>());
                    }

                    GooglePlayProductItem uiItem = mItems[nowCount];
                    uiItem.transform.localPosition = Vector3.zero;
                    uiItem.gameObject.SetActive(true);
                    uiItem.SetDetail(detail);
                    uiItem.OnClickPurchase += OnClickPurchase;
                    // The tile is reset to unlocked before SetHot, because unlocking forces the
                    // hot marker visible. SetLock(true) below then hides it again for locked
                    // tiles.
                    uiItem.SetLock(false);
                    uiItem.SetPoint(price);
                    bool isShowHot = IsShowHot(detail);
                    uiItem.SetHot(isShowHot);
                    // Example: with a limit of 500, a product priced 1000 is shown but locked and
                    // sorted to the end.
                    if (price > purchaseLimit)
                    {
                        uiItem.SetLock(true);
                    }
                    nowCount++;
                }
            }
            else
            {
                //表示上線已到
                SetShowNotPurchaseBg(true);
            }

            if(nowCount < maxCount)
            {
                scrollView.contentPivot = UIWidget.Pivot.Center;
            }else
            {
                scrollView.contentPivot = UIWidget.Pivot.TopLeft;
            }

            itemGrid.repositionNow = true;
            // mRefreshTask is cleared one frame after the reposition request.
            yield return null;

            mRefreshTask = null;
        }

        /// <summary>
        /// Products with an empty SKU and the two first-purchase SKUs are never listed.
        /// </summary>
        private bool ShouldDisplay(SkuDetails productDetails)
        {
            if (string.IsNullOrEmpty(productDetails.Sku))
            {
                return false;
            }
            if (string.Equals(productDetails.Sku, Lobby.InAppPurchaseProductID.FIRST_PURCHASE_30_POINT))
            {
                return false;
            }
            if (string.Equals(productDetails.Sku, Lobby.InAppPurchaseProductID.FIRST_PURCHASE_60_POINT))
            {
                return false;
            }
            return true;
        }

        private void OnClickPurchase(OnePF.SkuDetails itemDetails)
        {

            if (OnClickPurchaseItem != null)
            {

                OnClickPurchaseItem(itemDetails);
            }
        }

        private void OnClickCloseButton()
        {
            gameObject.SetActive(false);
            // Closing drops every subscriber, so callers have to subscribe again after the page is
            // reopened.
            OnClickPurchaseItem = null;
        }

        private bool IsShowHot(OnePF.SkuDetails productDetails)
        {
            if (string.IsNullOrEmpty(productDetails.Sku))
            {
                return false;
            }
            for (var i = 0; i < hotItem.Length; ++i)
            {
                if (string.Equals(productDetails.Sku, hotItem[i]))
                {
                    return true;
                }
            }
            return false;
        }

        private void SetShowNotPurchaseBg(bool isShow)
        {
            if (isShow) notPurchaseBg.alpha = 1;
            else notPurchaseBg.alpha = 0;
        }
    }
}
