/*
 * Drives one purchasable product tile in the store list. SetDetail stores a SkuDetails and parses
 * its price for the label and the coin picture; SetPoint, SetHot and SetLock fill in the rest of
 * the tile. Press, drag and click callbacks from the NGUI button tint the tile gray while it is
 * held, and a click raises OnClickPurchase with the stored details. The lock flag is shared by all
 * of these: while it is set, the tile's content is hidden, the button shows one fixed sprite,
 * tinting stops and clicks are dropped. SetDetail must run before a click, or subscribers receive
 * null details.
 */
namespace Game02
{
    using Lobby;
    using OnePF;
    using UnityEngine;


    public class AppleStoreProductItem : MonoBehaviour
    {
        /// <summary>
        /// Signature of the purchase callback; it receives the SkuDetails last passed to SetDetail.
        /// </summary>
        public delegate void OnClickPurchaseButtonEvent(SkuDetails productDetails);

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private OnClickPurchaseButtonEvent mOnClickPurchaseButtonEvent;

        [SerializeField]
        private UIButton purchaseButton;

        [SerializeField]
        private UISprite sprHot;

        [SerializeField]
        private UISprite sprCoinPic;

        [SerializeField]
        private UILabel txtPrice;

        [SerializeField]
        private PointDisplayer numPoint;

        SkuDetails mDetails;

        /// <summary>
        /// Whole-number price parsed in SetDetail, or int.MaxValue when PriceValue is not an
        /// integer; the page sorts tiles by it and the coin picture is chosen from it.
        /// </summary>
        int mPrice;

        /// <summary>
        /// True while the tile is locked; read by the click and press handlers and exposed through
        /// Lock.
        /// </summary>
        bool mLock = false;

        //---------------------------------------------------------------------

        public event OnClickPurchaseButtonEvent OnClickPurchase
        {
            // Lock-free add: combine the handler into a snapshot of the field and publish it with
            // CompareExchange. If another thread changed the field in the meantime, the returned
            // value differs from the snapshot and the loop retries with the newer value.
            add
            {
                OnClickPurchaseButtonEvent onClickPurchaseButtonEvent = this.mOnClickPurchaseButtonEvent;
                OnClickPurchaseButtonEvent onClickPurchaseButtonEvent2;
                do
                {
                    onClickPurchaseButtonEvent2 = onClickPurchaseButtonEvent;

                    onClickPurchaseButtonEvent = System.Threading.Interlocked.CompareExchange<OnClickPurchaseButtonEvent>(ref this.mOnClickPurchaseButtonEvent, (OnClickPurchaseButtonEvent)System.Delegate.Combine(onClickPurchaseButtonEvent2, value), onClickPurchaseButtonEvent);
                }
                while (onClickPurchaseButtonEvent != onClickPurchaseButtonEvent2);
            }
            // Same compare-and-retry loop as add, but with Delegate.Remove, so a concurrent add or
            // remove is not lost.
            remove
            {
                OnClickPurchaseButtonEvent onClickPurchaseButtonEvent = this.mOnClickPurchaseButtonEvent;
                OnClickPurchaseButtonEvent onClickPurchaseButtonEvent2;
                do
                {
                    onClickPurchaseButtonEvent2 = onClickPurchaseButtonEvent;

                    onClickPurchaseButtonEvent = System.Threading.Interlocked.CompareExchange<OnClickPurchaseButtonEvent>(ref this.mOnClickPurchaseButtonEvent, (OnClickPurchaseButtonEvent)System.Delegate.Remove(onClickPurchaseButtonEvent2, value), onClickPurchaseButtonEvent);
                }
                while (onClickPurchaseButtonEvent != onClickPurchaseButtonEvent2);
            }
        }
        //---------------------------------------------------------------------

        public int Price
        {
            get
            {
                return mPrice;
            }
        }

        public bool Lock
        {
            get
            {
                return mLock;
            }
        }

        //------------------------------------------------------------------------------

        private void Awake()
        {
            // The click goes through the button's onClick list, while press and drag go through
            // UIEventListener so the tint can follow the pointer; OnDestroy detaches only the
            // three listener callbacks.
            EventDelegate.Add(purchaseButton.onClick, OnClickPurchaseButton);
            
            UIEventListener.Get(purchaseButton.gameObject).onPress += OnPressPurchaseButton;
            UIEventListener.Get(purchaseButton.gameObject).onDragOver += OnDragOverPurchaseButton;
            UIEventListener.Get(purchaseButton.gameObject).onDragOut += OnDragOutPurchaseButton;
        }

        public void OnDestroy()
        {
            UIEventListener.Get(purchaseButton.gameObject).onPress -= OnPressPurchaseButton;
            UIEventListener.Get(purchaseButton.gameObject).onDragOver -= OnDragOverPurchaseButton;
            UIEventListener.Get(purchaseButton.gameObject).onDragOut -= OnDragOutPurchaseButton;
        }

        public void SetDetail(SkuDetails details)
        {
            mDetails = details;
            gameObject.name = details.Price;

            // int.TryParse accepts only whole numbers, so a value such as "1.99" or an empty
            // string fails; mPrice then becomes int.MaxValue, which gives the coin5 picture and
            // puts that number in the label.
            if (!int.TryParse(details.PriceValue, out mPrice))
            {
                mPrice = int.MaxValue;
            }

            sprCoinPic.spriteName = GetCoinPicSpriteName(mPrice);
            // The label is built from the parsed integer rather than from the store's formatted
            // Price string, which is used only to name the GameObject.
            txtPrice.text = "$" + mPrice.ToString(); 
        }

        public void SetPoint(int point)
        {
            numPoint.SetNumber(point);
        }

        public void SetHot(bool isShow)
        {
            if (isShow)
                sprHot.alpha = 1.0f;
            else
                sprHot.alpha = 0.0f;
        }

        /// <summary>
        /// Locking hides the badge, coin picture, price and points, and sets one sprite for every
        /// button state. Unlocking restores all four alphas to 1, including the hot badge, so
        /// SetHot must be called after SetLock(false) to hide the badge again.
        /// </summary>
        public void SetLock(bool isLock)
        {
            mLock = isLock;
            if (isLock)
            {
                sprHot.alpha = 0.0f;
                sprCoinPic.alpha = 0.0f;
                txtPrice.alpha = 0.0f;
                numPoint.SetAlpha(0.0f);

                purchaseButton.normalSprite = "comingsoon";
                purchaseButton.hoverSprite = "comingsoon";
                purchaseButton.pressedSprite = "comingsoon";
                purchaseButton.disabledSprite = "comingsoon";
            }
            else
            {
                sprHot.alpha = 1.0f;
                sprCoinPic.alpha = 1.0f;
                txtPrice.alpha = 1.0f;
                numPoint.SetAlpha(1.0f);

                purchaseButton.normalSprite = "btn_grid_1";
                purchaseButton.hoverSprite = "btn_grid_2";
                purchaseButton.pressedSprite = "btn_grid_3";
                purchaseButton.disabledSprite = "btn_grid_4";
            }
        }

        //------------------------------------------------------------------------------

        private void OnDragOverPurchaseButton(GameObject go)
        {
            // Darken only when a drag re-enters a button that is still held and the tile is
            // unlocked.
            if (purchaseButton.state == UIButtonColor.State.Pressed & !mLock)
            {
                SetDark(true);
            }
        }
        private void OnDragOutPurchaseButton(GameObject go)
        {
            // Restore the normal tint once the drag leaves and the button has fallen back to
            // Normal or Hover.
            if ((purchaseButton.state == UIButtonColor.State.Normal ||
                 purchaseButton.state == UIButtonColor.State.Hover) & !mLock)
            {
                SetDark(false);
            }
        }
        private void OnPressPurchaseButton(GameObject go, bool state)
        {
            // state is true on press and false on release; on release the tint is cleared only if
            // the button has left the Pressed state.
            if (state)
            {
                if (purchaseButton.state == UIButtonColor.State.Pressed & !mLock)
                {
                    SetDark(true);
                }
            }
            else
            {
                if (purchaseButton.state == UIButtonColor.State.Normal ||
                    purchaseButton.state == UIButtonColor.State.Hover)
                {
                    if (!mLock)
                        SetDark(false);
                }
            }
        }

        private void OnClickPurchaseButton()
        {
            // A locked tile swallows the click, so no purchase callback runs.
            if (mLock) return;
            if (this.mOnClickPurchaseButtonEvent != null)
            {
                this.mOnClickPurchaseButtonEvent(this.mDetails);
            }
        }

        //------------------------------------------------------------------------------

        private void SetDark(bool dark)
        {
            if (dark)
            {
                numPoint.SetColor(Color.gray);
                sprCoinPic.color = Color.gray;
                // The hot badge is tinted only while it is visible (alpha above 0), so a hidden
                // badge keeps its color.
                if (sprHot.alpha > 0)
                    sprHot.color = Color.gray;
                txtPrice.color = Color.gray;
            }
            else
            {
                numPoint.SetColor(Color.white);
                sprCoinPic.color = Color.white;
                if (sprHot.alpha > 0)
                    sprHot.color = Color.white;
                txtPrice.color = Color.white;
            }
        }

        /// <summary>
        /// Maps the price to one of five coin pictures by lower bounds checked from the highest
        /// down. For example, 1000 gives coin5, 300 gives coin3 and 99 gives coin1, and a failed
        /// parse (int.MaxValue) gives coin5.
        /// </summary>
        private string GetCoinPicSpriteName(int price)
        {
            string spriteName = "coin1";
            if (price >= 1000)
            {
                spriteName = "coin5";
            }
            else if (price >= 500)
            {
                spriteName = "coin4";
            }
            else if (price >= 300)
            {
                spriteName = "coin3";
            }
            else if (price >= 100)
            {
                spriteName = "coin2";
            }
            else
            {
                spriteName = "coin1";
            }
            return spriteName;
        }
    }
}
