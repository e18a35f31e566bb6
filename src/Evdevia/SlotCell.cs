/*
 * Shows one reel symbol on a UISprite and switches between sprite variants found by suffixing the
 * symbol's image name. "v" gives a blurred variant drawn 1.3 times taller, and "_2" gives the lit
 * variant. Blink makes Update alternate lit and unlit on a frame-count cycle until StopBlink, and
 * the size and position properties place the cell and its optional background. Awake must run
 * before any override is used, because every member reads mSymbolSprite.
 */
using UnityEngine;
using PachiSlot;

namespace Evdevia
{
    [RequireComponent(typeof(UISprite))]
    public class SlotCell : BaseSlotCell
    {
        protected enum Status
        {
            IDLE             ,
            BLINK
        }

        public UISprite background;

        public SymbolInfo symbolInfo; //심볼정보         

        protected UISprite mSymbolSprite;
        protected bool mBlurMode;
        protected string mImageName = string.Empty;
        protected Status mStatus;
        protected int mLightOnElapsed;
        protected int mLightOffElapsed;
        protected int mBlinkElapsed;
        /// <summary>
        /// Height last given to the Height setter, before any blur scaling; blur toggling scales
        /// from this value.
        /// </summary>
        protected int mOringinHeight;

        private void Awake()
        {
            mSymbolSprite = GetComponent<UISprite>();
        }

        public override void SwitchBlur(bool on)
        {
            if (on)
            {
                // A blur height of 100 becomes (int)(100 × 1.3) = 130; turning blur off restores
                // 100.
                mSymbolSprite.spriteName = mImageName + "v";
                mSymbolSprite.height = (int)(mOringinHeight * 1.3f);
            }
            else
            {
                mSymbolSprite.spriteName = mImageName;
                mSymbolSprite.height = mOringinHeight;
            }

            mBlurMode = on;
        }

        public override void LightOn()
        {
            // Lighting swaps sprites without the blur suffix, and LightOff always restores the
            // plain sprite even in blur mode.
            mSymbolSprite.spriteName = mImageName + "_2";
        }

        public override void LightOff()
        {
            mSymbolSprite.spriteName = mImageName;
        }

        public override void Blink(int LightOnElapsed, int LightOffElapsed)
        {
            mStatus = Status.BLINK;
            mLightOnElapsed = LightOnElapsed;
            mLightOffElapsed = LightOffElapsed;
            // The cycle length is on + off frames and must be non-zero, because UpdateBlink takes
            // the frame count modulo it.
            mBlinkElapsed = LightOnElapsed + LightOffElapsed;
        }

        public override void StopBlink()
        {
            mStatus = Status.IDLE;
            LightOff();
        }

        public void Update()
        {
            switch (mStatus)
            {
                case Status.BLINK:
                    UpdateBlink();
                    break;
            }           
        }

        private void UpdateBlink()
        {
            // With on = 10 and off = 20 the cycle is 30: the cell lights at frames 30, 60, … and
            // goes dark at frames 40, 70, ….
            var mod = UnityEngine.Time.frameCount % mBlinkElapsed;

            if (mod == 0)
            {
                LightOn();
            }
            else if (mod == mLightOnElapsed)
            {
                LightOff();
            }
        }

        public override float Height
        {
            get
            {
                // While blurred this returns the scaled height, not the value last set.
                return mSymbolSprite.height;
            }
            set
            {
                mOringinHeight = (int)value;
                // The background always takes the unscaled height, so only the symbol grows when
                // blurred.
                int symbolHeight = mBlurMode ? (int)(mOringinHeight * 1.3f) : mOringinHeight;
                mSymbolSprite.height = symbolHeight;

                if(background != null)
                {
                    background.height = mOringinHeight;
                }
            }
        }

        public override float Width
        {
            get
            {
                return mSymbolSprite.width;
            }
            set
            {
                mSymbolSprite.width = (int)value;

                if(background != null)
                {
                    background.width = (int)value;
                }
            }
        }

        public override Symbol Symbol
        {
            get
            {
                return symbolInfo.GetSymbolName(mImageName);
            }
            set
            {
                string imageName = symbolInfo.GetImageName(value);
                // A symbol with no sprite in the atlas is ignored, and the cell keeps its previous
                // image.
                if (mSymbolSprite.atlas.GetSprite(imageName) != null)
                {
                    mImageName = imageName;
                    if (mBlurMode)
                    {
                        mSymbolSprite.spriteName = mImageName + "v";
                    }
                    else
                    {
                        mSymbolSprite.spriteName = mImageName;
                    }
                }
            }
        }

        public override float Position
        {
            get
            {
                return transform.localPosition.y;
            }
            set
            {
                // The two-argument Vector3 keeps x but sets z to 0.
                transform.localPosition = new Vector3(transform.localPosition.x, value);
            }
        }
    }
}
