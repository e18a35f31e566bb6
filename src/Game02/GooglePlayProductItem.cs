/*
 * Drives one tile in a product purchase grid. SetDetail stores a product's details and parses its
 * price into an integer, which picks the coin picture, fills the price label and is exposed as
 * Price for sorting. SetPoint, SetHot and SetLock fill in the rest of the tile. Awake hooks the
 * NGUI button: press and drag events grey the tile out while it is held down, and a click raises
 * OnClickPurchase with the stored details. While the tile is locked, both the greying and the
 * click are suppressed.
 */
using UnityEngine;
using OnePF;

namespace Game02
{
    public class GooglePlayProductItem : MonoBehaviour
    {
        /// <summary>
        /// Subscribers receive the same details object that was last passed to SetDetail.
        /// </summary>
        public delegate void OnClickPurchaseButtonEvent(OnePF.SkuDetails productDetails);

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

        private OnePF.SkuDetails mDetails;

        /// <summary>
        /// Set to int.MaxValue when PriceValue does not parse, so such a tile sorts as the most
        /// expensive and gets the top coin picture.
        /// </summary>
        private int mPrice;

        /// <summary>
        /// While true, clicks raise nothing and press or drag events leave the colours alone.
        /// </summary>
        private bool mLock = false;

        public event OnClickPurchaseButtonEvent OnClickPurchase;

        public int Price
        {
            get { return mPrice; }
        }

        public bool Lock
        {
            get { return mLock; }
        }

        void Awake()
        {
            // The click goes through EventDelegate, while press and drag go through
            // UIEventListener on the button's own GameObject.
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

            // Example: a PriceValue of "300" parses to 300, which gives the "coin3" sprite and the
            // label "$300".
            if (!int.TryParse(details.PriceValue, out mPrice))
            {
                mPrice = int.MaxValue;
            }

            sprCoinPic.spriteName = GetCoinPicSpriteName(mPrice);
            txtPrice.text = "$" + mPrice;
        }

        public void SetPoint(int point)
        {
            numPoint.SetNumber(point);
        }


        public void SetHot(bool isShow)
        {
            // Hot visibility is carried by alpha alone, and SetDark relies on that to skip
            // recolouring a hidden hot sprite.
            if (isShow) sprHot.alpha = 1;
            else sprHot.alpha = 0f;
        }


        public void SetLock(bool isLock)
        {
            mLock = isLock;
            // Locking hides the price, coin, hot marker and points and gives all four button
            // states one sprite. Unlocking makes every one of them visible again, the hot marker
            // included, so SetHot has to be called after SetLock(false) to hide the marker once
            // more.
            if (isLock)
            {
                sprHot.alpha = 0;
                sprCoinPic.alpha = 0;
                txtPrice.alpha = 0;
                numPoint.SetAlpha(0);
                purchaseButton.normalSprite = "comingsoon";
                purchaseButton.hoverSprite = "comingsoon";
                purchaseButton.pressedSprite = "comingsoon";
                purchaseButton.disabledSprite = "comingsoon";
            }
            else
            {
                sprHot.alpha = 1;
                sprCoinPic.alpha = 1;
                txtPrice.alpha = 1;
                numPoint.SetAlpha(1);
                purchaseButton.normalSprite = "btn_grid_1";
                purchaseButton.hoverSprite = "btn_grid_2";
                purchaseButton.pressedSprite = "btn_grid_3";
                purchaseButton.disabledSprite = "btn_grid_4";
            }

        }


        private void OnDragOverPurchaseButton(GameObject go)
        {
            // The tile only darkens if NGUI already reports the button as Pressed, meaning the
            // pointer is held down and has dragged back over it.
            if (purchaseButton.state == UIButtonColor.State.Pressed)
            {
                if (!mLock)
                {
                    SetDark(true);
                }
            }
        }

        private void OnDragOutPurchaseButton(GameObject go)
        {
            if (purchaseButton.state == UIButtonColor.State.Normal || purchaseButton.state == UIButtonColor.State.Hover)
            {
                if (!mLock)
                {
                    SetDark(false);
                }
            }
        }

        /// <summary>
        /// A press darkens the tile and a release restores it, each only when the button's current
        /// NGUI state matches.
        /// </summary>
        private void OnPressPurchaseButton(GameObject go, bool state)
        {
            if (state)
            {
                if (purchaseButton.state == UIButtonColor.State.Pressed)
                {
                    if (!mLock)
                    {
                        SetDark(true);
                    }
                }
            }
            else
            {
                if (purchaseButton.state == UIButtonColor.State.Normal || purchaseButton.state == UIButtonColor.State.Hover)
                {
                    if (!mLock)
                    {
                        SetDark(false);
                    }

                }
            }
        }

        private void OnClickPurchaseButton()
        {
            // A locked tile swallows the click and never raises OnClickPurchase.
            if (mLock == true) return;
            if (OnClickPurchase != null)
            {
                OnClickPurchase(mDetails);
            }
        }


        private void SetDark(bool dark)
        {
            if (dark)
            {
                numPoint.SetColor(Color.gray);
                sprCoinPic.color = Color.gray;
                // The hot sprite's colour is left as it is while the sprite is hidden.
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
        /// The thresholds are inclusive. For example, 99 gives coin1, 100 gives coin2, 500 gives
        /// coin4, and 1000 or more (int.MaxValue included) gives coin5.
        /// </summary>
        private string GetCoinPicSpriteName(int price)
        {
            string pic = "coin1";
            if (price >= 1000)
                pic = "coin5";
            else if (price >= 500)
                pic = "coin4";
            else if (price >= 300)
                pic = "coin3";
            else if (price >= 100)
                pic = "coin2";
            else pic = "coin1";
            return pic;
        }
    }
}
