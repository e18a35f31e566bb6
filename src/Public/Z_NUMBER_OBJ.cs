/*
 * Draws an integer as a row of digit sprites inside an NGUI widget and counts it up or down over
 * time. Start builds ten sprite slots, one per digit position, names the digit sprites num_0 to
 * num_9, then binds the atlas through SET_ATLAS, which measures a digit and calls COUNT_ALL_OBJ to
 * lay the slots out. The SET_NUMBER methods store a target in NUMBER2 and a duration. Update then
 * moves NUMBER from NUMBER1 toward NUMBER2 and lays the row out again whenever the shown value
 * changes. Start must run before SET_ATLAS or COUNT_ALL_OBJ, since both index the slot array it
 * allocates.
 */
using UnityEngine;

namespace Public
{
    public class Z_NUMBER_OBJ : MonoBehaviour
    {
        /// <summary>
        /// Own widget: its height sets the digit scale and its pivot sets the horizontal alignment.
        /// </summary>
        UIWidget			WIDGET_p = null;				// 外框WIDGET
        /// <summary>
        /// Pivot used by the last layout; Update compares it with the widget's current pivot to
        /// know when to lay out again.
        /// </summary>
        UIWidget.Pivot		PIVOT;							// 參考點

        public UIAtlas		ATLAS_p = null;					// 圖集_GAMEOBJECT
        /// <summary>
        /// Replaced in Start by the ten names num_0 to num_9, indexed by digit value.
        /// </summary>
        public string[]		DRAW_NAME_p = null;				// 取圖片名字

        Color				ENABLE_COLOR = new Color( 1.0f , 1.0f , 1.0f , 1.0f );			// 透明度
        /// <summary>
        /// Unused slots get this near-zero alpha, so they stay in the hierarchy but are not seen.
        /// </summary>
        Color				DISENABLE_COLOR = new Color( 1.0f , 1.0f , 1.0f , 0.001f );		// 透明度

        /// <summary>
        /// One entry per digit position: slot 9 holds the ones digit, slot 8 the tens, and so on
        /// leftward.
        /// </summary>
        NUMBER_STRUCT[]		NUMBER_p = null;

        public int			NUMBER;				// 目前數字
        /// <summary>
        /// NUMBER1 and NUMBER2 are the two ends of the current count; Update interpolates NUMBER
        /// between them.
        /// </summary>
        public int			NUMBER1;			// 起始數字
        public int			NUMBER2;			// 結束數字

        /// <summary>
        /// Unscaled size of one digit sprite, used for every digit; zero while no atlas is bound.
        /// </summary>
        float				NUMBER_W = 0.0f;	// 一個 NUM 的大小
        float				NUMBER_H = 0.0f;	// 一個 NUM 的大小

        /// <summary>
        /// A count runs while NOW_TIME is below ALL_TIME; when it ends both are set to 0.2, so
        /// Update stays idle.
        /// </summary>
        float				NOW_TIME  = 0.0f;		// 過了幾秒
        float				ALL_TIME  = 0.0f;   // 總歷經幾秒

        int					INIT_FL;			// 初始化Flag

        public float		SPACING = 0.0f;		// 間距

        Vector2				S_SC = Vector2.zero;	// 縮放
        Vector3				S_POS;					// 位置

        void Start()
        {
            WIDGET_p = gameObject.GetComponent < UIWidget >();

            if( INIT_FL == 0 )
            {
                // A zero duration becomes 0.2 s, and with NOW_TIME at 0 the first Updates count
                // from the inspector's NUMBER1 to NUMBER2.
                if( ALL_TIME == 0.0f ) ALL_TIME = 0.2f;

                // Any names set in the inspector are discarded here.
                DRAW_NAME_p = new string [ 10 ];

                for( int ii = 0 ; ii < 10 ; ii++ )
                {
                    DRAW_NAME_p[ ii ] = string.Format( "num_" + ii.ToString() );
                }

                NUMBER_p = new NUMBER_STRUCT [ 10 ];

                for( int ii = 0 ; ii < 10 ; ii++ )
                {
                    // Each slot first shows the sprite of its own index at the widget's depth; -1
                    // marks that no digit has been placed yet.
                    NUMBER_p[ ii ].DRAW_p    = NGUITools.AddSprite( gameObject , ATLAS_p , DRAW_NAME_p[ ii ] , int.MaxValue );
                    NUMBER_p[ ii ].NOW_NUM = -1;
                    NUMBER_p[ ii ].NEW_NUM = -1;
                    NUMBER_p[ ii ].DRAW_p.depth = WIDGET_p.depth;
                }

                // Binding the atlas also measures the digit size and runs the first layout.
                SET_ATLAS( ATLAS_p );
            }
        }

        // 建立圖集
        int SET_ATLAS( string atlas_name )
        {
            // If the bound atlas already has this name, nothing happens. Otherwise the current
            // atlas is released first, so a name that fails to load leaves every slot with no
            // atlas.
            if( ATLAS_p != null )
            {
                if( ATLAS_p.name == atlas_name ) return 0;
            }

            SET_ATLAS( ( UIAtlas )null );
            
            if( atlas_name != null )
            {
                // The name is a Resources path to a prefab carrying a UIAtlas; the method returns
                // 0 in every case.
                GameObject go = Resources.Load( atlas_name ) as GameObject;

                if( go != null )
                {
                    SET_ATLAS( go.GetComponent < UIAtlas >() );
                }
            }

            return 0;
        }

        // 建立圖集
        int SET_ATLAS( UIAtlas atlas_p )
        {
            // Every slot is detached first, so a null atlas leaves all sprites without an atlas
            // and the size at zero, and no layout runs.
            ATLAS_p = null;

            NUMBER_W = 0.0f;
            NUMBER_H = 0.0f;

            for( int ii = 0 ; ii < 10 ; ii++ )
            {
                NUMBER_p[ ii ].DRAW_p.atlas = null;
            }

            if( atlas_p == null ) return 0;

                        ATLAS_p = atlas_p;

            for( int ii = 0 ; ii < 10 ; ii++ )
            {
                NUMBER_p[ ii ].DRAW_p.atlas = ATLAS_p;
            }
               
            // The sprite currently named in slot 0 (num_0 unless a ten-digit value has been shown)
            // gives the size used for every digit.
            UISpriteData data = NUMBER_p[ 0 ].DRAW_p.GetAtlasSprite();
            NUMBER_W = data.width;
            NUMBER_H = data.height;

            COUNT_ALL_OBJ();

            return 0;
        }

        // 計算所有物件的縮放比例 及 位置
        int COUNT_ALL_OBJ()
        {
            // Marking every slot empty first means any slot the digit loop does not reach stays
            // hidden.
            for( int ii = 0 ; ii < 10 ; ii++ )
            {
                NUMBER_p[ ii ].NEW_NUM = -1;
            }

            int  now_num = NUMBER;
            float all = 0.0f;
            // Digits are taken from the right into slots 9 downward, and the loop stops once the
            // quotient is 0. So 0 gives one digit, and 305 fills slots 9, 8 and 7 with 5, 0 and 3,
            // leaving all = 3.
            for( int ii = 9 ; ii >= 0 ; ii-- )
            {
                NUMBER_p[ ii ].NEW_NUM = now_num % 10;
                all++;
                now_num = now_num / 10;

                if( now_num == 0 )
                {
                    break;
                }
            }

            S_SC.y = 0.0f;
            // The scale fits the digit height to the widget height: a widget 60 high and a digit
            // 30 high give 2. With no digit size the scale stays 0. Width reuses the same factor,
            // so digits keep their shape.
            if( NUMBER_H != 0.0f ) S_SC.y = WIDGET_p.localSize.y / NUMBER_H;

                       S_SC.x = S_SC.y;

            // Distance from the first digit's centre to the last: width 20, SPACING 4, scale 1 and
            // three digits give 24 * 2 = 48.
            float all_spacing = ( NUMBER_W + SPACING ) * S_SC.x * ( all - 1 );

            // Each pivot is laid out by its horizontal side: left, centre or right.
            switch( WIDGET_p.pivot )
            {
            case UIWidget.Pivot.TopLeft:
            case UIWidget.Pivot.BottomLeft:
            case UIWidget.Pivot.Left:
                // Left pivots put the first digit's left edge on the widget origin; every pivot
                // uses a vertical position of 0.
                S_POS.x = ( NUMBER_W * S_SC.x / 2 );
                S_POS.y = 0.0f;
                break;
            case UIWidget.Pivot.Top:
            case UIWidget.Pivot.Bottom:
            case UIWidget.Pivot.Center:
                // Centre pivots centre the row: 48 gives centres at -24, 0 and 24.
                S_POS.x = -( all_spacing / 2 );
                S_POS.y = 0.0f;
                break;
            case UIWidget.Pivot.TopRight:
            case UIWidget.Pivot.BottomRight:
            case UIWidget.Pivot.Right:
                // Right pivots put the last digit's right edge on the origin: -10 - 48 = -58,
                // giving centres -58, -34 and -10.
                S_POS.x = -( NUMBER_W * S_SC.x / 2 ) - all_spacing;
                S_POS.y = 0.0f;
                break;
            }

            S_POS.z = 0.0f;

            // Slots are walked left to right, so each visible digit lands one scaled width plus
            // spacing after the previous one.
            for( int ii = 0 ; ii < 10 ; ii++ )
            {
                // Sprite size is reset to the raw digit size and enlarged through the transform
                // scale instead.
                NUMBER_p[ ii ].DRAW_p.width  = ( int )NUMBER_W;
                NUMBER_p[ ii ].DRAW_p.height = ( int )NUMBER_H;

                NUMBER_p[ ii ].DRAW_p.transform.localScale = S_SC;

                if( NUMBER_p[ ii ].NEW_NUM >= 0 )
                {
                    NUMBER_p[ ii ].DRAW_p.color = ENABLE_COLOR;

                    NUMBER_p[ ii ].DRAW_p.transform.localPosition = S_POS;
                    S_POS.x = S_POS.x + ( NUMBER_W + SPACING ) * S_SC.x;
                }
                else
                {
                    // Hidden slots keep their last sprite and position; only their alpha changes.
                    NUMBER_p[ ii ].DRAW_p.color = DISENABLE_COLOR;
                }

                // The sprite name is touched only when the slot's digit differs from the one it
                // shows.
                if( NUMBER_p[ ii ].NOW_NUM != NUMBER_p[ ii ].NEW_NUM )
                {
                    if( NUMBER_p[ ii ].NEW_NUM >= 0 ) NUMBER_p[ ii ].DRAW_p.spriteName = DRAW_NAME_p[ NUMBER_p[ ii ].NEW_NUM ];

                    NUMBER_p[ ii ].NOW_NUM = NUMBER_p[ ii ].NEW_NUM;
                }
            }

            PIVOT = WIDGET_p.pivot;

            return 0;
        }

        // 設定色碼
        public int SET_RGB( float r , float g , float b )
        {
            // Both colours keep their alpha. The new tint reaches the sprites only at the next
            // layout, since COUNT_ALL_OBJ is what applies the colours.
            ENABLE_COLOR.r = r;
            ENABLE_COLOR.g = g;
            ENABLE_COLOR.b = b;

            DISENABLE_COLOR.r = r;
            DISENABLE_COLOR.g = g;
            DISENABLE_COLOR.b = b;

            return 0;
        }

        // 調整數字
        public int SET_NUMBER( int n )
        {        
            NUMBER2 = n;

            // With 0.199 of 0.2 s already spent, the next Update whose deltaTime is at least 0.001
            // s ends the count and shows n at once.
            NOW_TIME = 0.199f;
            ALL_TIME = 0.2f;

            return 0;
        }

        // 調整數字
        public int SET_NUMBER2( int n )
        {        
            NUMBER2 = n;
            
            // Counting restarts from the value now on screen and runs over 0.2 s.
            NUMBER1 = NUMBER;
            NOW_TIME = 0.0f;
            ALL_TIME = 0.2f;
            
            return 0;
        }

        // 調整數字
        public int SET_NUMBER2( int n ,float need_sec )
        {
            // A zero duration falls back to SET_NUMBER. A negative one leaves NOW_TIME not below
            // ALL_TIME, so Update never applies n.
            if( need_sec == 0.0f ) return SET_NUMBER( n );

            NUMBER2 = n;

            NUMBER1 = NUMBER;
            NOW_TIME = 0.0f;
            ALL_TIME = need_sec;

            return 0;
        }

        public void Update()
        {
            if( NOW_TIME < ALL_TIME )
            {
                int old_num = NUMBER;

                NOW_TIME = NOW_TIME + Time.deltaTime;

                // At the end NUMBER lands exactly on NUMBER2, and setting both times to 0.2 stops
                // further counting.
                if( NOW_TIME >= ALL_TIME )
                {
                    NUMBER   = NUMBER2;
                    NUMBER1  = NUMBER2;
                    NOW_TIME = 0.2f;
                    ALL_TIME = 0.2f;
                }
                else
                {               
                    // Progress is linear and truncated toward zero: NUMBER1 100, NUMBER2 200 and t
                    // 0.5 give 150.
                    float t = NOW_TIME / ALL_TIME;
                
                    NUMBER = NUMBER1 + ( int )( ( NUMBER2 - NUMBER1 ) * t );
                }

                // Layout runs only when the integer shown actually changes.
                if( old_num != NUMBER )
                {
                    COUNT_ALL_OBJ();
                }
            }
            else
            {
                // While idle, a pivot changed on the widget triggers a new layout.
                if( WIDGET_p.pivot != PIVOT ) 
                {
                    PIVOT = WIDGET_p.pivot;
                    COUNT_ALL_OBJ();
                }
            }
        }


        // 取得 NUMBER 區塊
        public static Z_NUMBER_OBJ GET_ME( GameObject go , string obj_name )
        {
            // obj_name is looked up as a path under the root of go's hierarchy; a missing name
            // ends in a NullReferenceException.
            UIWidget CK_WIDGET_p = go.transform.root.Find( obj_name ).gameObject.GetComponent < UIWidget >();

            return CK_WIDGET_p.GetComponent < Z_NUMBER_OBJ >();
        }

        //----------------------------------------------------------------------------------------------------
        
        struct NUMBER_STRUCT
        {
            /// <summary>
            /// DRAW_p is the slot's sprite; NOW_NUM is the digit it shows and NEW_NUM the digit
            /// from the latest layout, with -1 meaning none.
            /// </summary>
            public UISprite			DRAW_p;
            public int					NOW_NUM;
            public int					NEW_NUM;
        }
    }
}
