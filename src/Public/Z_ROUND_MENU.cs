/*
 * Places the sprites named in Menu on a squashed circle inside an NGUI widget, like a wheel seen
 * at a slant, and can turn it to a chosen entry. Start creates one sprite per entry. Each Update
 * advances any timed turn in RA, adds ADD_RA, and computes every entry's position and scale from
 * its angle. Entries are then ranked by height, and the sprite at each rank is renamed and moved
 * to the entry it now draws. ROT_TO_OPTIONS starts a turn after a short pause and raises Finish
 * with the target index when it ends; while a target is set, the other entries are dimmed.
 */
using UnityEngine;

namespace Public
{
	public class Z_ROUND_MENU : MonoBehaviour
	{
        public UIAtlas				ATLAS_p;			// 圖集
		public string[]				Menu;				// 菜單

        /// <summary>
        /// Raised once a timed turn ends, with the index passed to ROT_TO_OPTIONS.
        /// </summary>
        public event System.Action <int> Finish;

        UIWidget					WIDGET_p;						// 找尋本身 UIWIDGET
			
		/// <summary>
		/// Counts entries created so far; never exceeds Menu.Length.
		/// </summary>
		int							ALL_OPTIONS;				// 總共有幾個按鈕
		/// <summary>
		/// After an Update, the sprite at index k draws the entry ranked k-th from the top, not
		/// entry k.
		/// </summary>
		UISprite[]					DRAW_p;						// 目前的按鈕
		OPTIONS_STRUCT[]			OPTIONS_p;

		float						NOW_TIME;						// 已經過幾秒
		float						ALL_TIME;						// 總過了幾秒

		/// <summary>
		/// Index into ROT_TYPE that chooses the direction of a timed turn.
		/// </summary>
		int							ROT_MODE;
		float						RA;							// 目前角度
        /// <summary>
        /// Added to RA every Update while no timed turn runs; a timed turn resets it to 0.
        /// </summary>
        float						ADD_RA;						// 添加角度
		float						RA1;						// 開始時角度
		float						RA2;						// 要轉到幾度

		/// <summary>
		/// Scratch arrays for ranking entries by height each frame.
		/// </summary>
		int[]						SORT_KEY;					//SORT
		int[]						SORT_ITEM;					//SORT

		/// <summary>
		/// FAR_SC applies at the top of the widget and NEAR_SC at the bottom.
		/// </summary>
		public float				FAR_SC      = 1.0f;
		public float				NEAR_SC     = 1.0f;
        [HideInInspector]
		public int					m_iTempTarget;

        /// <summary>
        /// Entry being turned to or highlighted; -1 means none.
        /// </summary>
        private int					TARGET_OPTIONS = -1;
        /// <summary>
        /// While false, Update does nothing; this holds a newly requested turn for 0.3 s.
        /// </summary>
        private bool                StartTurn      = true;

        void Start()
		{
			if( WIDGET_p == null )
			{
				WIDGET_p = gameObject.GetComponent < UIWidget >();
			}
		
			NOW_TIME      = 0.0f;
			ALL_TIME      = 0.0f;

			ALL_OPTIONS = 0;

			// Every array is sized from Menu, so no more entries than Menu holds can be added.
			DRAW_p		= new UISprite[ Menu.Length ];

            OPTIONS_p	= new OPTIONS_STRUCT[ Menu.Length ];

			SORT_KEY	= new int[ Menu.Length ];
			SORT_ITEM	= new int[ Menu.Length ];

			for( int ii = 0 ; ii < Menu.Length ; ii++ )
			{
				CREATE_OPTIONS( Menu[ii] );
			}
		}

		// 添加轉盤
		void CREATE_OPTIONS( string sprite_name )
		{
			if( ALL_OPTIONS >= Menu.Length )
			{
				return;	
			}
			
			if( WIDGET_p == null )
			{
				WIDGET_p = gameObject.GetComponent < UIWidget >();
			}

			OPTIONS_p[ ALL_OPTIONS ].NAME = sprite_name;
			
			// A sprite is created only for an empty slot, at the widget's depth.
			if( DRAW_p[ ALL_OPTIONS ] == null )
			{
				DRAW_p[ ALL_OPTIONS ] = NGUITools.AddSprite( gameObject , ATLAS_p , sprite_name , int.MaxValue );
				DRAW_p[ ALL_OPTIONS ].depth = WIDGET_p.depth;
				DRAW_p[ ALL_OPTIONS ].spriteName = sprite_name;

				SPECIAL_DRAW.SNAP( DRAW_p[ ALL_OPTIONS ] );
			}

			ALL_OPTIONS ++;
		}

		// 設定角度
		public void SET_RA( float ra )
		{
			RA = SPECIAL_DRAW.FIX_RA( ref ra );
		}

		// 設定Alpha
		public void SetAlpha( float value )
		{
			for( int ii = 0 ; ii < ALL_OPTIONS ; ii++ )
			{
				DRAW_p[ ii ].alpha = value;
			}
		}

        // 設定添加角度
        public void SET_ADD_RA( float ra )
        {
            ADD_RA = SPECIAL_DRAW.FIX_RA( ref ra );
            // Switching to a steady spin drops the target, which also removes the highlight.
            TARGET_OPTIONS = -1;
            StartTurn = true;
        }

        // 轉動按鈕
        public void ROT_TO_OPTIONS( int target_options , float need_sec , int rot_mode )
		{
			if( target_options < 0 )
			{
				return;
			}
			
			if( target_options >= ALL_OPTIONS )
			{
				return;
			}

			if( rot_mode < 0 ) return;
			if( rot_mode > ( int )ROT_TYPE.MAX - 1 ) return;

			// A zero duration is made tiny, so Update still sees a turn running and raises Finish.
			if( need_sec == 0.0f ) need_sec = 0.0001f;

			NOW_TIME = 0.0f;
			ALL_TIME = need_sec;

			ROT_MODE = rot_mode;

			RA1 = RA;
			// Entry k sits k equal steps round the circle: with 4 entries, entry 3 is at 270
			// degrees.
			RA2 = ( 360.0f / ALL_OPTIONS ) * target_options;

			TARGET_OPTIONS = target_options;

            StartTurn = false;
            // Update is frozen for 0.3 s, so the turn starts only after this pause. The first
            // RestartTurn to fire cancels any others still pending.
            Invoke("RestartTurn", 0.3f);
		}

        void RestartTurn()
        {
            CancelInvoke("RestartTurn");
            StartTurn = true;
        }

		public void Update()
		{
			if( WIDGET_p == null ) return;
			if( ALL_OPTIONS <= 0 ) return;

            if (!StartTurn)
            {
                return;
            }
			if( ALL_TIME > 0.0f )
			{
				// A timed turn overrides any steady spin.
				ADD_RA = 0.0f;

				NOW_TIME = NOW_TIME + Time.deltaTime;

				if( NOW_TIME >= ALL_TIME )
				{
					// RA finishes exactly on the target angle before Finish is raised.
					RA       = RA2;
					NOW_TIME = 0.0f;
					ALL_TIME = 0.0f;

                    if (Finish != null)
                    {
                        Finish (TARGET_OPTIONS);
                    }
						
				}
				else
				{               
					float t = NOW_TIME / ALL_TIME;
					
					float ra2 = RA2;
					
					switch( ROT_MODE )
					{
						// 走捷徑
					case ( int )ROT_TYPE.WALK:
					
						// Shortest way: the goal is moved by 360 when it is more than half a turn
						// away, so RA1 350 to RA2 10 becomes 350 to 370, a 20-degree turn. The
						// offset is truncated to whole degrees.
						if( ra2 - RA1 >  180.0f ) ra2 = ra2 - 360.0f;

						if( ra2 - RA1 < -180.0f ) ra2 = ra2 + 360.0f;
						
						RA = RA1 + ( int )( ( ra2 - RA1 ) * t );
						break;
						// 順
					case ( int )ROT_TYPE.LEFT:

						// LEFT always turns toward larger angles and RIGHT toward smaller ones,
						// wrapping by 360 as needed.
						if( ra2 < RA1 ) ra2 += 360.0f;					
						RA = RA1 + ( int )( ( ra2 - RA1 ) * t );
						break;
						// 逆
					case ( int )ROT_TYPE.RIGHT:
					
						if( ra2 > RA1 ) ra2 -= 360.0f;					
						RA = RA1 + ( int )( ( ra2 - RA1 ) * t );
						break;
					}
				}
			}
		
			float w = WIDGET_p.localSize.x;
			float h = WIDGET_p.localSize.y;
			float h_sc = 0.0f;
		
			// h_sc squashes the circle of radius w/2 to the widget's height; with zero width it
			// stays 0 and every entry sits at y = 0.
			if( w > 0.0f )
			{
				h_sc = h / w;
			}

            RA += ADD_RA;
			SPECIAL_DRAW.FIX_RA( ref RA );
			
			// Angle between neighbouring entries: 90 for four.
			float one_ra = 360 / ALL_OPTIONS;

			float r = w / 2;

            int options;

			float sc_range = NEAR_SC - FAR_SC;
			
			float base_sc = ( NEAR_SC + FAR_SC ) / 2;

			for( options = 0 ; options < ALL_OPTIONS ; options++ )
			{
				float x = r;		// x 從圓起點座標 右邊中間
				float y = 0.0f;		// y

				// Each entry starts at the circle's right and is turned by its own angle, less RA
				// and 90 degrees.
				SPECIAL_DRAW.ROT_2D( ref x , ref y , ( one_ra * options ) - RA - 90.0f );
				
				// 在針對 Y 方向 稍微進行拉伸
				y = y * h_sc;

				// Scale runs linearly from FAR_SC at y = h/2 to NEAR_SC at y = -h/2; FAR 0.8 and
				// NEAR 1.2 give 1.0 at y = 0.
				float now_sc = sc_range * ( ( -y + ( h / 2 ) ) / h ) + FAR_SC;

				// x is stretched by the same offset from the mid scale, so with those values a
				// bottom entry's x is multiplied by 1.2 and a top entry's by 0.8.
				x = x * ( now_sc - base_sc + 1 );

				OPTIONS_p[ options ].X 		= x;
				OPTIONS_p[ options ].Y 		= y;
				OPTIONS_p[ options ].SC		= now_sc;

				// Sorting by -y ascending puts the highest entry at rank 0; entries with equal
				// truncated keys have no fixed order.
				SORT_KEY[  options ] = ( int )-y;
				SORT_ITEM[ options ] = options;
			}

			System.Array.Sort( SORT_KEY , SORT_ITEM , 0 , ALL_OPTIONS );

			int sort = 0;
			for( options = 0 ; options < ALL_OPTIONS ; options++ )
			{
				OPTIONS_p[ SORT_ITEM[ options ] ].Z = sort;
				sort++;
			}

			int obj_sort = 0;
			int theObj = 0;
			for( options = 0 ; options < ALL_OPTIONS ; options++ )
			{
				// Each entry is drawn by the sprite at its rank, so sprite names, positions and
				// scales are reassigned every frame.
				obj_sort = OPTIONS_p[ options ].Z;
				
				DRAW_p[ obj_sort ].spriteName = OPTIONS_p[ options ].NAME;

				SPECIAL_DRAW.SET_XY( DRAW_p[ obj_sort ] , OPTIONS_p[ options ].X , OPTIONS_p[ options ].Y );

				SPECIAL_DRAW.SNAP( DRAW_p[ obj_sort ] , OPTIONS_p[ options ].SC );

				// Sprites take the widget's world rotation, with its z component negated, as their
				// local rotation.
				Quaternion s_ra = WIDGET_p.transform.rotation;
				s_ra.z = -s_ra.z;
				
				DRAW_p[ obj_sort ].transform.localRotation = s_ra;

				if( TARGET_OPTIONS > -1 )
				{
					if( TARGET_OPTIONS == options )
					{
						theObj = obj_sort;
					}
				}
			}

			// With a target set, every sprite drops to 0.3 alpha and only the target's sprite
			// returns to full.
			if( TARGET_OPTIONS > -1 )
			{
				SetAlpha( 0.3f );
				DRAW_p[ theObj ].alpha = 1.0f;				
			}
		}

		struct OPTIONS_STRUCT
		{
			/// <summary>
			/// Per-entry result of the last Update: sprite name, position, height rank and scale.
			/// </summary>
			public string		NAME;
			public float		X;
			public float		Y;
			public int			Z;
			public float		SC;
		}
	}
}
