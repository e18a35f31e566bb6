/************************************************************************************************/
/*  Name：CImgNum       
        描述：使用image拼圖的方式顯示數字
        // bZero 表示前面數字都用0補齊
        // _align 代表數字對齊位置
 *      // _maxLen<10　代表數字個數固定要顯示幾個位數　這個通常拿來顯示倒數
 *      此mono以組件加到物件上即可使用 

/************************************************************************************************/

using UnityEngine;
namespace Game11
{
    /// <summary>
    /// Draws an integer as a row of child UISprites, one per digit, taking each digit's sprite from
    /// numberSpriteName by its value. init and both setters end in show(), which rebuilds and
    /// places the digits on every call.
    /// </summary>
    public class CImgNum : UIWidget
    {
        /// <summary>
        /// The horizontal alignment of the number.
        /// </summary>

        [SerializeField]
        public enum Align { Left, Center, Right }

        /// <summary>
        /// When true, len is kept as set and shorter values get leading '0' sprites. When false,
        /// show() resets len to the value's digit count.
        /// </summary>
        [SerializeField]
        bool isZeroFill;

        [SerializeField]
        Align align;

        /// <summary>
        /// Atlas used for drawing the numbers.
        /// </summary>

        [SerializeField]
        public UIAtlas atlas;

        /// <summary>
        /// Indexed by digit value: entry 0 is the sprite for '0' and entry 9 the sprite for '9'.
        /// </summary>
        [SerializeField]
        string[] numberSpriteName;

        [SerializeField]
        int value = 1;

        /// <summary>
        /// Number of digits drawn; show() caps it at maxLen.
        /// </summary>
        public int len = 8;

        /// <summary>
        /// show() keeps exactly maxLen sprite children and hides those at or past len.
        /// </summary>
        public int maxLen = 10;

        /// <summary>
        /// Size of the number in pixels.
        /// </summary>

        [SerializeField]
        Vector2 size = new Vector2(0, 0);

        /// <summary>
        /// Spacing between the digits.
        /// </summary>

        [SerializeField]
        int padding = -2;

        /// <summary>
        /// List of sprites used for displaying the numbers.
        /// </summary>

        UISprite[] numberObj = new UISprite[0];

        public void init(UIAtlas _atlas, string[] arySprName, Vector2 _size, int iValue = 0, bool bZero = false, Align _align = Align.Left, int _maxLen = 10)
        {
            atlas = _atlas;
            numberSpriteName = arySprName;
            isZeroFill = bZero;
            size = _size;
            value = iValue;
            align = _align;
            maxLen = _maxLen;
            setNumber(value);
        }

        public void setNumber(int num)
        {
            value = num;
            if (isZeroFill)
            {
                //補0 len = 8    num = 0007
                if (value > (int)Mathf.Pow(10, len) - 1)
                {
                    //超出補0上限了 變成99999999
                    value = (int)Mathf.Pow(10, len) - 1;
                }
            }
            show();
        }

        /// <summary>
        /// len comes from the text's length. With zero fill, "007" keeps three digits and draws 0,
        /// 0, 7. Without zero fill, show() replaces len with the parsed value's own length, so only
        /// 7 is drawn.
        /// </summary>
        public void setNumberStr(string str)
        {
            value = int.Parse(str);
            len = str.Length;
            show();
        }

        void show()
        {
            if (!isZeroFill)
            {
                len = value.ToString().Length;
            }
            if (len > maxLen) len = maxLen;

            //檢查物件數量是否足夠
            if (numberObj.Length != maxLen)
            {
                // The pool is rebuilt only when its size differs from maxLen, which is true on the
                // first show() and after maxLen changes. The old digit objects are destroyed and
                // maxLen new ones are created.
                UISprite[] newItemNumber = new UISprite[maxLen];

                for (int i = 0; i < numberObj.Length; ++i)
                {
                    GameObject.Destroy(numberObj[i].gameObject);
                }
                for (int i = 0; i < maxLen; ++i)
                {
                    UISprite newObj = AddSprite(this.gameObject);
                    newObj.name = "imgNum_" + i;
                    newItemNumber[i] = newObj;
                }

                numberObj = newItemNumber;
            }

            //執行變換位置
            for (int i = 0; i < numberObj.Length; ++i)
            {
                // Slots below len are shown and placed one step of size.x + padding apart. Slots
                // at or past len stay in the pool with alpha 0.
                if (i < len)
                {
                    numberObj[i].alpha = 1;
                    numberObj[i].spriteName = numberSpriteName[getStringNumber(i)];
                    numberObj[i].MakePixelPerfect();

                    if (align == Align.Left)
                    {
                        numberObj[i].transform.localPosition = new Vector2((size.x + padding) * i, 0);
                    }
                    else if (align == Align.Center)
                    {
                        // Center puts the middle of the row at x 0. With size.x 30 and padding -2
                        // the step is 28, and for len 3 the digits land at 14 - 42 + 28i, which
                        // gives -28, 0 and 28.
                        numberObj[i].transform.localPosition = new Vector2((((size.x + padding) / 2) - (((size.x + padding) * len) / 2)) + ((size.x + padding) * i), 0);
                    }
                    else
                    {
                        // Right puts the last digit at x 0 and runs leftward: with step 28 and len
                        // 3 the digits sit at -56, -28 and 0.
                        numberObj[i].transform.localPosition = new Vector2((size.x + padding) * -(len - i - 1), 0);
                    }
                }
                else
                {
                    numberObj[i].alpha = 0.0f;
                }
            }
        } // end show()

        /// <summary>
        /// Reads one digit from the value text left-padded to len. PadLeft never shortens, so when
        /// maxLen capped len below the digit count, the leftmost len digits are drawn: 12345 with
        /// len 3 gives 1, 2, 3.
        /// </summary>
        int getStringNumber(int index)
        {
            string digits = value.ToString().PadLeft(len, '0');
            return int.Parse(digits.Substring(index, 1));
        }

        /// <summary>
        /// The pivot is centered, so the localPosition set in show() is each digit's center. Width
        /// and height come from size.
        /// </summary>
        UISprite AddSprite(GameObject go)
        {
            UISprite mUseBasic = NGUITools.AddWidget<UISprite>(go, int.MaxValue);

            mUseBasic.atlas = atlas;
            if (mUseBasic.atlas != null)
            {
                if (!string.IsNullOrEmpty(mUseBasic.spriteName))
                {
                    UISpriteData sprite = mUseBasic.atlas.GetSprite(mUseBasic.spriteName);
                    if (sprite != null)
                    {
                        if (sprite.hasBorder)
                            mUseBasic.type = UIBasicSprite.Type.Sliced;
                    }
                }
            }
            mUseBasic.pivot = UIWidget.Pivot.Center;
            mUseBasic.width = (int)size.x;
            mUseBasic.height = (int)size.y;
            // One above this widget's depth so the digits draw over it.
            mUseBasic.depth = depth + 1;
            return mUseBasic;
        }
    }//end CImgNum
} // NAMESPACE END
