/*
 * Keeps a table of sprite animations and a list of display objects on an NGUI widget, advances
 * them every frame and draws them as pooled UISprites. Animations are addressed by a packed code
 * (group in bits 16 to 27, stream in bits 8 to 15, act in bits 0 to 7), and each act is a linked
 * list of frames, each with its own duration. Objects carry a chain of options, tweened position,
 * scale and rotation, and up to four state animations chosen by mouse hover and click. INIT must
 * run before the first Update. Update then reads the mouse, runs COUNT_ALL_OBJ to tween and pick
 * frames, runs SHOW_OBJ1 to place sprites and hit-test, destroys sprites no longer needed, and
 * keeps the hit result for the next frame's state changes.
 */
using UnityEngine;

namespace Public
{
	//顯示, 歷遍(timer計算)
	public class Z_ACT : MonoBehaviour
	{
		/// <summary>
		/// Widget whose GameObject parents every pooled sprite and whose depth they copy. It is set
		/// in Start or by GET_ME, and its transform also turns the mouse position into widget
		/// space.
		/// </summary>
		private UIWidget WIDGET_p;
		/// <summary>
		/// Camera cached by Update for the mouse conversion; it is replaced by Camera.current
		/// whenever that is non-null.
		/// </summary>
		private Camera CAMERA_p;

		private static int MAX_ZDRAW_ACT;
		/// <summary>
		/// Slot counts for the three table levels: 4096 groups, 256 streams per group and 256 acts
		/// per stream, matching the 12, 8 and 8 bit fields of an act code.
		/// </summary>
		private static int MAX_ACT_STREAM_GROUP = 4096;
		private static int MAX_ACT_STREAM = 256;
		private static int MAX_ONE_ACT = 256;
		/// <summary>
		/// The value -1 that CREATE_ACT stores in each new act's NOW_TIMER_d; the same value, given
		/// as an object's act time, makes GET_ACT_DRAW follow the shared clock.
		/// </summary>
		private static double AUTO_TIMER = -1;

		/// <summary>
		/// Shift and mask that pull the group index out of an object's SD code in GET_ACT_DRAW. For
		/// sd 0x00020305 they give group 2, while the lower bytes give stream 3 and act 5.
		/// </summary>
		private static int SD_TYPE_BIT_START = 16;

		private static int SD_TYPE_MASK = 0x00000fff;

		/// <summary>
		/// Keeps the low 28 bits of an act code before ACT_NUM_TO_INDEX splits it, so the top four
		/// bits never affect the indices.
		/// </summary>
		private static int SD_MASK = 0x0fffffff;

		/// <summary>
		/// Root of the act table. INIT allocates both arrays, and a nonzero flag marks a group that
		/// SCAN_ACT_NUM will walk.
		/// </summary>
		public ACT_STREAM_GROUP_HEAD_STRUCT ACT_STREAM_GROUP_HEAD;

		/// <summary>
		/// Number of OBJ slots in use from the front of the array. It includes slots freed by
		/// DEL_OBJ (CODE 0) until REFRESH_OBJ packs them away or DEL_ALL_OBJ resets the count.
		/// </summary>
		public int ALL_OBJ;
		/// <summary>
		/// Master objects only; options hang off their master's chain. Slots stay null until
		/// CREATE_OBJ first reaches them.
		/// </summary>
		private OBJ_STRUCT[] OBJ;
		/// <summary>
		/// Shared clock in seconds, changed only by INIT and ADD_TIMER. Looping acts played with
		/// time -1 take their position from it.
		/// </summary>
		private double PUBLIC_TIMER_d;
		/// <summary>
		/// Length of one animation frame, 1/30 s after INIT. New frames start with it, and
		/// CREATE_ACT_DRAW multiplies it by keep_fps.
		/// </summary>
		private double DEFAULT_ACT_DRAW_TIMER_d;
		/// <summary>
		/// Default tween length, 0.2 s, for position, scale and rotation changes that give no time
		/// of their own.
		/// </summary>
		private double DEFAULT_OBJ_TIMER_d;

		private int MAX_UISPRITE;
		/// <summary>
		/// Sprites in the pool after the last Update; UISPRITE slots at and past this count are
		/// null.
		/// </summary>
		public int ALL_UISPRITE;
		/// <summary>
		/// Running count of sprites used during the current SHOW_OBJ1 pass, which is also the next
		/// pool index to fill.
		/// </summary>
		private int NEW_ALL_UISPRITE;

		/// <summary>
		/// Sprite pool of MAX_UISPRITE entries, reused in draw order each frame, so its size caps
		/// how many sprites one frame can show.
		/// </summary>
		public UISprite[] UISPRITE;

		//滑鼠座標
		private float MOUSE_X;
		private float MOUSE_Y;
		//滑鼠按鈕 LEFT MID RIGHT 最多3顆
		private int[] MOUSE_KEY;

		/// <summary>
		/// Object and option the mouse was over in the previous frame, or -1. COUNT_ALL_OBJ reads
		/// these, so hover and press states lag the hit test by one Update.
		/// </summary>
		private int LAST_SELECT_OBJ_ID;
		private int LAST_SELECT_OPTIONS;

		/// <summary>
		/// Hit result built during the current SHOW_OBJ1 pass. A later sprite under the mouse
		/// overwrites an earlier one, so the last drawn wins.
		/// </summary>
		private int S_SELECT_OBJ_ID;
		private int S_SELECT_OPTIONS;

		/// <summary>
		/// Scratch vector for the mouse conversion in Update.
		/// </summary>
		private Vector3 S_VECTOR3;
		//陣列中 q(佇列陣列) j(遞迴陣列) k(動態陣列 1~無限上限陣列) fl(旗標陣列) 為 q_fl j_fl k_fl fl_fl
		//節點中 p(指標結構) 為 q_p j_p k_p fl_p
		//整數=i 浮點數=f 字串=s 指標=p


		public Z_ACT()
		{
		}

		public void Start()
		{
			// Caches the widget and clears both selections; the tables are not allocated here but
			// in INIT.
			WIDGET_p = GetComponent<UIWidget>();

			LAST_SELECT_OBJ_ID = -1;
			LAST_SELECT_OPTIONS = -1;

			S_SELECT_OBJ_ID = -1;
			S_SELECT_OPTIONS = -1;
		}
		//偵錯
		public int INIT(int max_obj, int max_uisprite)
		{
			// Allocates the mouse keys, the empty act table, the object array and the sprite pool,
			// and resets the clock and defaults. Update and every object call index these arrays,
			// so this must run first; calling it again replaces all of them.
			Debug.Log("初始化 動作 管理系統");

			MOUSE_KEY = new int[3];

			//此為動作管理的內部資料
			ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP_FL = new byte[MAX_ACT_STREAM_GROUP];
			ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP = new ACT_STREAM_GROUP_STRUCT[MAX_ACT_STREAM_GROUP];

			PUBLIC_TIMER_d = 0;
			DEFAULT_ACT_DRAW_TIMER_d = 1.0 / 30; //一幀為 1/30秒
			DEFAULT_OBJ_TIMER_d = 0.2f;

			for (int i = 0;i < 4096;++i)
			{
				ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[i] = null;
				ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP_FL[i] = 0;
			}

			//外部資料
			ALL_OBJ = 0;
			// max_obj caps master objects: once this many are live, CREATE_OBJ returns -2.
			OBJ = new OBJ_STRUCT[max_obj];

			MAX_UISPRITE = max_uisprite;
			ALL_UISPRITE = 0;
			UISPRITE = new UISprite[MAX_UISPRITE];

			return 0;
		}

		/// <summary>
		/// Sets the default frame length to 1/fps seconds for frames created or filled in
		/// afterwards; existing frames keep their TIMER_d. With fps 0 the double division yields
		/// infinity instead of throwing.
		/// </summary>
		public int SET_DEFAULT_FPS(int fps)
		{
			DEFAULT_ACT_DRAW_TIMER_d = 1.0 / fps;
			return 0;
		}


		//偵錯
		private int RELEASE_ACT_STREAM_GROUP_HEAD()
		{
			// Empties the whole act table group by group, releasing every stream and act inside
			// each group.
			for (int i = 0;i < MAX_ACT_STREAM_GROUP;++i)
			{
				RELEASE_ACT_STREAM_GROUP(i);
			}
			return 0;
		}
		//偵錯
		private int RELEASE_ZDRAW_ACT(int zdraw_act_code)
		{
			int act_stream_group_code;

			// Releases a block of 256 consecutive groups, so zdraw_act_code 2 covers groups 512 to
			// 767. The code must keep the block below 4096, or the group lookup throws.
			int base_act_stream_group_code = 256 * zdraw_act_code;

			for (act_stream_group_code = 0;act_stream_group_code < 256;++act_stream_group_code)
			{
				int ERROR = RELEASE_ACT_STREAM_GROUP(base_act_stream_group_code + act_stream_group_code);
			}

			return 0;
		}
		//偵錯
		private int RELEASE_ACT_STREAM_GROUP(int act_stream_group_code)
		{
			// Releases each stream of an existing group and then drops the group. The in-use flag
			// is cleared even when the slot was already empty.
			ACT_STREAM_GROUP_STRUCT act_stream_group_p = GET_ACT_STREAM_GROUP_1(act_stream_group_code);

			if (act_stream_group_p != null)
			{
				for (int i = 0;i < MAX_ACT_STREAM;++i)
				{
					RELEASE_ACT_STREAM(act_stream_group_code , i);
				}

				ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group_code] = null;
			}

			ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP_FL[act_stream_group_code] = 0;

			return 0;
		}
		//偵錯
		private int RELEASE_ACT_STREAM(int act_stream_group_code , int act_stream_code)
		{
			// Returns -2 when the group is missing. Otherwise it deletes every act slot of the
			// stream, then drops the stream and clears its flag.
			ACT_STREAM_GROUP_STRUCT act_stream_group_p = ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group_code];

			if (act_stream_group_p == null)
				return -2;

			ACT_STREAM_STRUCT act_stream_p = GET_ACT_STREAM(ref act_stream_group_p , act_stream_code);
			if (act_stream_p != null)
			{
				for (int i = 0;i < MAX_ACT_STREAM;++i)
				{
					DEL_ONE_ACT(act_stream_group_code , act_stream_code , i);
				}

				act_stream_group_p.ACT_STREAM[act_stream_code] = null;
			}

			act_stream_group_p.ACT_STREAM_FL[act_stream_code] = 0;

			return 0;
		}

		/// <summary>
		/// Deletes all 256 acts of the stream that act_num belongs to. The low byte is cleared
		/// first, so 0x00020305 becomes 0x00020300 and acts 0x00020300 to 0x000203FF are deleted.
		/// The stream object stays in its slot with its flag cleared.
		/// </summary>
		private int DEL_ACT_STREAM(int act_num)
		{
			//清除最後8bit的單一動作碼
			act_num &= unchecked((int)0xffffff00);

			int act_stream_group_code , act_stream_code , one_act_code;
			int ERROR = ACT_NUM_TO_INDEX(act_num , out act_stream_group_code , out act_stream_code , out one_act_code);
			ACT_STREAM_GROUP_STRUCT act_stream_group_p = GET_ACT_STREAM_GROUP_1(act_stream_group_code);
			ACT_STREAM_STRUCT act_stream_p;

			for (int i = 0;i < MAX_ONE_ACT;++i)
			{
				ERROR = DEL_ONE_ACT(act_num + i);
			}

			if (act_stream_group_p != null)
			{
				act_stream_p = GET_ACT_STREAM(act_stream_group_code , act_stream_code);
				if (act_stream_p != null)
				{
					act_stream_group_p.ACT_STREAM_FL[act_stream_code] = 0;
				}
			}

			return 0;
		}
		//偵錯
		private int DEL_ONE_ACT(int act_stream_group_code , int act_stream_code , int one_act_code)
		{
			// Removes frames from the head until DEL_ACT_DRAW reports an empty list with -2, then
			// drops the act and clears its flag. It returns -2 only when the stream is missing.
			ACT_STREAM_STRUCT act_stream_p = GET_ACT_STREAM(act_stream_group_code , act_stream_code);
			if (act_stream_p == null)
				return -2;

			ACT_STRUCT act_p = GET_ACT_STRUCT(ref act_stream_p , one_act_code);
			if (act_p != null)
			{
				while (true)
				{
					int ERROR = DEL_ACT_DRAW(ref act_p , 0);
					if (ERROR == -2)
						break;
				}

				act_stream_p.ONE_ACT[one_act_code] = null;
			}

			act_stream_p.ONE_ACT_FL[one_act_code] = 0;

			return 0;
		}
		//偵錯
		private int DEL_ONE_ACT(int act_num)
		{
			int act_stream_group_code , act_stream_code , one_act_code;
			int ERROR = ACT_NUM_TO_INDEX(act_num , out act_stream_group_code , out act_stream_code , out one_act_code);
			return DEL_ONE_ACT(act_stream_group_code , act_stream_code , one_act_code);
		}
		//偵錯
		private int DEL_ACT_DRAW(ref ACT_STRUCT act_p , int draw_code)
		{
			ACT_DRAW_STRUCT front_p = null;
			ACT_DRAW_STRUCT p = null;

			int i = 0;


			if (act_p == null)
				return -2;

			front_p = null;
			p = act_p.NEXT_ACT_DRAW;
			//此時p 必為 ACT_DRAW 型態 , 不可能拿到動作基底

			if (p == null)
				return -2;

			// Walks to frame draw_code while keeping its predecessor: for draw_code 2 the loop
			// leaves front_p at frame 1 and p at frame 2. A zero or negative code removes the
			// head, and a code past the end returns -2 without changes. After unlinking, the
			// recount makes ALL_ACT_DRAW and ALL_TIMER_d match the shorter list.
			while (draw_code > 0)
			{
				front_p = p;
				p = p.NEXT_ACT_DRAW;
				if (p == null)
					return -2;

				++i;
				if (i >= draw_code)
					break;
			}

			//做完迴圈 主要找出 p 與 front_p
			if (front_p == null)
				act_p.NEXT_ACT_DRAW = p.NEXT_ACT_DRAW;
			else
				front_p.NEXT_ACT_DRAW = p.NEXT_ACT_DRAW;

			p = null;

			//計算新時常
			double ERROR = RECOUNT_ACT_ALL_TIMER(ref act_p);

			return 0;
		}
		//偵錯
		private int DEL_ACT_DRAW(int act_num , int act_draw_num)
		{
			ACT_STRUCT act_p = GET_ACT_STRUCT(act_num);

			if (act_p == null)
				return -2;

			return DEL_ACT_DRAW(ref act_p , act_draw_num);
		}
		//正常
		private int ACT_DRAW_INIT(ACT_DRAW_STRUCT draw_p)
		{
			// Resets a frame to a blank image at the origin with the default duration.
			// NEXT_ACT_DRAW is cleared too, so a caller that keeps the frame linked must restore
			// it, as the replace path does.
			draw_p.X = 0;
			draw_p.Y = 0;

			draw_p.CEN_X = 0;
			draw_p.CEN_Y = 0;

			draw_p.RA = 0;

			//外部資料
			draw_p.ATLAS_NAME = null;
			draw_p.SPRITE_NAME = null;

			draw_p.ATLAS_p = null;

			draw_p.TIMER_d = DEFAULT_ACT_DRAW_TIMER_d;

			draw_p.NEXT_ACT_DRAW = null;

			return 0;
		}
		//正常
		private int ACT_NUM_TO_INDEX(int act_num , out int act_stream_group_code , out int act_stream_code , out int one_act_code)
		{
			// Splits a packed code after masking it to 28 bits. For 0x00020305 the group is 0x0203
			// / 256 = 2, the stream is 0x0203 % 256 = 3 and the act is 5. The group can reach
			// 4095, and the return value is always 0.
			act_num &= SD_MASK;

			act_stream_group_code = (act_num >> 8) / 256;
			act_stream_code = (act_num >> 8) % 256;
			one_act_code = (act_num) & 0x000000ff;
			return 0;
		} 
		//正常
		private double RECOUNT_ACT_ALL_TIMER(ref ACT_STRUCT act_p)
		{
			// Rebuilds the frame count and total duration by walking the list. Each method here
			// that links or unlinks frames or sets TIMER_d calls it afterwards, so GET_ACT_DRAW
			// and GET_ACT_DRAW_CODE see matching totals.
			act_p.ALL_ACT_DRAW = 0;
			act_p.ALL_TIMER_d = 0;

			for (ACT_DRAW_STRUCT draw_p = act_p.NEXT_ACT_DRAW;draw_p != null;draw_p = draw_p.NEXT_ACT_DRAW)
			{
				act_p.ALL_TIMER_d += draw_p.TIMER_d;
				++act_p.ALL_ACT_DRAW;
			}

			return 0;
		}

		//正常
		private double ACT_DRAW_TO_TIMER(ref ACT_STRUCT act_p , int act_draw_code)
		{
			if (act_p == null)
				return 0;

			// Returns the start time of frame act_draw_code. With frames of 0.1, 0.2 and 0.3 s,
			// code 2 gives 0.3, a code past the end gives the total 0.6, and a null act gives 0.
			ACT_DRAW_STRUCT draw_p = act_p.NEXT_ACT_DRAW;

			int i = 0;
			double timer_d = 0;

			while (draw_p != null)
			{
				if (i == act_draw_code)
					return timer_d;

				timer_d += draw_p.TIMER_d;

				++i;
				draw_p = draw_p.NEXT_ACT_DRAW;
			}

			return timer_d;
		}
		//正常
		private double ACT_DRAW_TO_TIMER( int act_stream_group_code , int act_stream_code , int one_act_code , int act_draw_code)
		{
			ACT_STRUCT act_p = GET_ACT_STRUCT(act_stream_group_code , act_stream_code , one_act_code);

			return ACT_DRAW_TO_TIMER(ref act_p , act_draw_code);
		}
		//正常
		private double ACT_DRAW_TO_TIMER(int act_num , int act_draw_code)
		{
			int act_stream_group_code , act_stream_code , one_act_code;
			int ERROR = ACT_NUM_TO_INDEX(act_num , out act_stream_group_code , out act_stream_code , out one_act_code);

			return ACT_DRAW_TO_TIMER(act_stream_group_code , act_stream_code , one_act_code , act_draw_code);
		}
		//正常
		private int TIMER_TO_ACT_DRAW(ref ACT_STRUCT act_p , double now_timer)
		{

			if (act_p == null)
				return 0;

			ACT_DRAW_STRUCT draw_p = act_p.NEXT_ACT_DRAW;

			int i = 0;
			double timer_d = 0;

			// Finds the first frame whose end time is after now_timer: with frames of 0.1, 0.2 and
			// 0.3 s, a time of 0.25 gives frame 1. Times at or past the total give the last frame,
			// and an empty list or a null act gives 0.
			while (draw_p != null)
			{
				timer_d += draw_p.TIMER_d;

				if (now_timer < timer_d)
					return i;

				++i;
				draw_p = draw_p.NEXT_ACT_DRAW;
			}

			//回傳最後一張動作
			i = act_p.ALL_ACT_DRAW - 1;
			if (i < 0)
				i = 0;

			return i;
		}
		//正常
		private int TIMER_TO_ACT_DRAW(int act_stream_group_code , int act_stream_code , int one_act_code , double now_timer)
		{
			ACT_STRUCT act_p = GET_ACT_STRUCT(act_stream_group_code , act_stream_code , one_act_code);

			return TIMER_TO_ACT_DRAW(ref act_p , now_timer);
		}
		//正常
		private int TIMER_TO_ACT_DRAW(int act_num , double now_timer)
		{
			int act_stream_group_code , act_stream_code , one_act_code;
			int ERROR = ACT_NUM_TO_INDEX(act_num , out act_stream_group_code , out act_stream_code , out one_act_code);

			return TIMER_TO_ACT_DRAW(act_stream_group_code , act_stream_code , one_act_code , now_timer);
		}
		//偵錯
		private int TIMER_TO_ACT_DRAW1(ref ACT_STRUCT act_p , double now_timer)
		{
			if (act_p == null)
				return 0;

			ACT_DRAW_STRUCT draw_p = act_p.NEXT_ACT_DRAW;

			int i = 0;
			double timer_d = 0;

			// Returns the frame whose start time equals now_timer exactly, or -1. Only sums
			// reached by adding the durations in order can match, and the end time of the last
			// frame never does.
			while (draw_p != null)
			{
				if (now_timer == timer_d)
					return i;

				timer_d += draw_p.TIMER_d;

				++i;
				draw_p = draw_p.NEXT_ACT_DRAW;
			}

			return -1;
		}
		//偵錯
		private int TIMER_TO_ACT_DRAW1(int act_stream_group_code , int act_stream_code , int one_act_code , double now_timer)
		{
			ACT_STRUCT act_p = GET_ACT_STRUCT(act_stream_group_code , act_stream_code , one_act_code);

			return TIMER_TO_ACT_DRAW1(ref act_p , now_timer);

		}


		//正常
		public int CREATE_ACT_DRAW(int act_num , int act_draw_code , string atlas_name , string sprite_name , float x , float y , int keep_fps)
		{
			// Fills in a frame that already exists. It returns -2 if the act or the frame is
			// missing, and act_draw_code -1 picks the last frame. The frame lasts keep_fps default
			// frames, so at 30 fps a keep_fps of 3 gives 0.1 s.
			ACT_STRUCT act_p = GET_ACT_STRUCT(act_num);
			if (act_p == null)
				return -2;

			ACT_DRAW_STRUCT draw_p = GET_ACT_DRAW(ref act_p , act_draw_code);
			if (draw_p == null)
				return -2;
			// The atlas is looked up only when the name changes, so a frame refilled with the same
			// atlas keeps the one it already resolved.
			if (atlas_name != draw_p.ATLAS_NAME)
			{
				draw_p.ATLAS_p = SPECIAL_DRAW.GET_ATLAS(atlas_name);
				draw_p.ATLAS_NAME = atlas_name;
			}
			draw_p.X = x;
			draw_p.Y = y;

			draw_p.SPRITE_NAME = sprite_name;
			draw_p.TIMER_d = DEFAULT_ACT_DRAW_TIMER_d * keep_fps;

			//重新計算動作時間
			double ERROR = RECOUNT_ACT_ALL_TIMER(ref act_p);

			return 0;
		}
		//正常 flags類使用|=旗標放至我們已經啟用的中 使用^=移除旗標
		public int SET_ACT_LOOP_FL(int act_num, int fl)
		{
			ACT_STRUCT act_p = GET_ACT_STRUCT(act_num);
			if (act_p == null)
				return 0;

			// Setting the bit and then toggling it when fl is 0 leaves bit 1 set for any nonzero
			// fl and cleared for 0, without touching other MODE bits. A missing act is ignored,
			// and 0 is returned either way.
			act_p.MODE |= 1;

			if (fl==0)
				act_p.MODE ^= 1;

			return 0;
		}
		//正常
		private int CREATE_ACT_DRAW(int act_num , int act_draw_code , int mode)
		{
			// Takes a packed code. Mode 2 inserts a frame and any other mode replaces an existing
			// one; a position at the end always appends.
			int act_stream_group_code , act_stream_code , one_act_code;
			int ERROR = ACT_NUM_TO_INDEX(act_num , out act_stream_group_code , out act_stream_code , out one_act_code);
			ERROR = CREATE_ACT_DRAW1(act_stream_group_code , act_stream_code , one_act_code , act_draw_code , mode);


			return ERROR;
		}
		//正常
		private int CREATE_ACT_DRAW1(int act_stream_group_code , int act_stream_code , int one_act_code , int act_draw_code , int mode)
		{
			//碼錯誤
			if (act_stream_group_code < 0)
				return -2;
			// Each index must be 0 to 255, so group codes of 256 and above are refused here even
			// though the table has 4096 group slots.
			if (act_stream_group_code >= 256)
				return -2;
			if (act_stream_code < 0)
				return -2;
			if (act_stream_code >= 256)
				return -2;
			if (one_act_code < 0)
				return -2;
			if (one_act_code >= 256)
				return -2;

			int i;
			//資料流群
			if (ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group_code] == null)
			{
				// Creates a missing group and flags it so SCAN_ACT_NUM will walk it; a missing
				// stream is handled the same way below.
				ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group_code] = new ACT_STREAM_GROUP_STRUCT();
				ACT_STREAM_GROUP_STRUCT act_stream_group_p = ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group_code];
				if (act_stream_group_p == null)
					return -2;

				ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP_FL[act_stream_group_code] = 1;

				for (i = 0;i < MAX_ACT_STREAM;++i)
				{
					act_stream_group_p.ACT_STREAM[i] = null;
					act_stream_group_p.ACT_STREAM_FL[i] = 0;
				}
			}

			//資料流
			ACT_STREAM_GROUP_STRUCT word_act_stream_group_p = ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group_code];
			if (word_act_stream_group_p.ACT_STREAM[act_stream_code] == null)
			{
				word_act_stream_group_p.ACT_STREAM[act_stream_code] = new ACT_STREAM_STRUCT();
				ACT_STREAM_STRUCT act_stream_p = word_act_stream_group_p.ACT_STREAM[act_stream_code];
				if (act_stream_p == null)
					return -2;

				word_act_stream_group_p.ACT_STREAM_FL[act_stream_code] = 1;

				for (i = 0;i < MAX_ONE_ACT;++i)
				{
					act_stream_p.ONE_ACT[i] = null;
					act_stream_p.ONE_ACT_FL[i] = 0;
				}
			}

			//單動作
			ACT_STREAM_STRUCT word_act_stream_p = word_act_stream_group_p.ACT_STREAM[act_stream_code];
			if (word_act_stream_p.ONE_ACT[one_act_code] == null)
			{
				// Rebuilds the packed code from the three indices: group 2, stream 3 and act 5
				// give 131072 + 768 + 5 = 131845 (0x00020305). CREATE_ACT then makes the act with
				// its default scale and time.
				int act_code = act_stream_group_code * 65536 + act_stream_code * 256 + one_act_code;
				ACT_STRUCT act_p = CREATE_ACT(act_code);
			}

			ACT_STRUCT word_act_p = word_act_stream_p.ONE_ACT[one_act_code];
			// A position may be at most ALL_ACT_DRAW, which means append; -1 is turned into that
			// value next.
			if (act_draw_code > word_act_p.ALL_ACT_DRAW)
				return -2;

			//張數
			ACT_DRAW_STRUCT front_p = null;

			ACT_DRAW_STRUCT next_draw_p = word_act_p.NEXT_ACT_DRAW;

			if (act_draw_code == -1)
				act_draw_code = word_act_p.ALL_ACT_DRAW;

			i = 0;
			// After the walk, front_p is frame act_draw_code - 1 (null for the head) and
			// next_draw_p is frame act_draw_code, or null when appending.
			while (i < act_draw_code)
			{
				front_p = next_draw_p;
				next_draw_p = next_draw_p.NEXT_ACT_DRAW;
				i++;
				if (next_draw_p == null)
					break;
			}

			//判斷堆疊非常重要
			if (i != act_draw_code)
			{
				// Reached when the list ends before act_draw_code, which means ALL_ACT_DRAW counts
				// more frames than are linked; nothing is changed.
				Debug.Log("動作管理系統警告 , 張數量與計數器不符,增加子圖將造成失敗");
				return -2;
			}

			//next_draw_p 有可能指向下一級 draw_p 用來搬移用


			//先判斷是否是創新張 , AFTER模式
			if (next_draw_p == null)
			{
				//創新模式
				if (front_p == null)
				{
					//第一張
					word_act_p.NEXT_ACT_DRAW = new ACT_DRAW_STRUCT();
					if (word_act_p.NEXT_ACT_DRAW == null)
					{
						Debug.Log("動作管理系統警告, 記憶體空間不足,新增張數失敗");
						return -2;
					}

					next_draw_p = word_act_p.NEXT_ACT_DRAW;
				}
				else
				{
					front_p.NEXT_ACT_DRAW = new ACT_DRAW_STRUCT();
					if (front_p.NEXT_ACT_DRAW == null)
					{
						Debug.Log("動作管理系統警告, 記憶體空間不足,新增張數失敗");
						return -2;
					}

					next_draw_p = front_p.NEXT_ACT_DRAW;
				}
				// A new frame gets only the default duration. Its position, center and image stay
				// at zero or null until CREATE_ACT_DRAW fills it in.
				next_draw_p.TIMER_d = DEFAULT_ACT_DRAW_TIMER_d;

				//記得要做這件事
				word_act_p.ALL_ACT_DRAW++;
			}
			else
			{
				//檢查模式是否為插入
				if (mode == 2)
				{
					//INSERT模式
					ACT_DRAW_STRUCT draw_p2 = new ACT_DRAW_STRUCT();
					if (draw_p2 == null)
					{
						Debug.Log("動作管理系統警告, 記憶體空間不足,新增張數失敗");
						return -2;
					}

					// Insert mode links a new frame in front of next_draw_p, so frames A, B with
					// position 1 become A, new, B.
					if (front_p == null)
					{
						draw_p2.NEXT_ACT_DRAW = word_act_p.NEXT_ACT_DRAW;
						word_act_p.NEXT_ACT_DRAW = draw_p2;
					}
					else
					{
						draw_p2.NEXT_ACT_DRAW = front_p.NEXT_ACT_DRAW;
						front_p.NEXT_ACT_DRAW = draw_p2;
						front_p = null;
					}

					draw_p2.TIMER_d = DEFAULT_ACT_DRAW_TIMER_d;

					//釋放指標
					draw_p2 = null;

					//記得要做這件事
					word_act_p.ALL_ACT_DRAW++;

				}
				else
				{
					//REPLACE模式
					//覆寫
					ACT_DRAW_STRUCT p = next_draw_p.NEXT_ACT_DRAW;
					// Replace mode blanks the existing frame but keeps its link, so the rest of
					// the list stays attached and the frame count is unchanged.
					int ERROR = ACT_DRAW_INIT(next_draw_p);
					next_draw_p.NEXT_ACT_DRAW = p;

				}

			}

			//計算新時常
			double R_ERROR = RECOUNT_ACT_ALL_TIMER(ref word_act_p);

			return 0;
		}
		//偵錯
		private int TIMER_TO_ACT_DRAW1(int act_num , double now_timer)
		{
			int act_stream_group_code , act_stream_code , one_act_code;
			int ERROR = ACT_NUM_TO_INDEX(act_num , out act_stream_group_code , out act_stream_code , out one_act_code);

			return TIMER_TO_ACT_DRAW1(act_stream_group_code , act_stream_code , one_act_code , now_timer);
		}

		//正常
		private ACT_STREAM_GROUP_STRUCT GET_ACT_STREAM_GROUP_1(int act_stream_group_code)
		{
			// Reads the group slot without a range check, so a code outside 0 to 4095 throws
			// IndexOutOfRangeException.
			return ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group_code];
		}
		//正常
		private ACT_STREAM_GROUP_STRUCT GET_ACT_STREAM_GROUP(int act_num)
		{
			int act_stream_group_code , act_stream_code , one_act_code;
			int ERROR = ACT_NUM_TO_INDEX(act_num , out act_stream_group_code , out act_stream_code , out one_act_code);

			return GET_ACT_STREAM_GROUP_1(act_stream_group_code);
		}
		//正常
		private ACT_STREAM_STRUCT GET_ACT_STREAM(ref ACT_STREAM_GROUP_STRUCT act_stream_group , int act_stream_code)
		{
			if (act_stream_group == null)
				return null;

			// The stream code must be 0 to 255; a missing group gives null instead.
			return act_stream_group.ACT_STREAM[act_stream_code];
		}
		//正常
		private ACT_STREAM_STRUCT GET_ACT_STREAM(int act_stream_group_code , int act_stream_code)
		{
			ACT_STREAM_GROUP_STRUCT act_stream_group_p = GET_ACT_STREAM_GROUP_1(act_stream_group_code);

			if (act_stream_group_p == null)
				return null;

			return GET_ACT_STREAM(ref act_stream_group_p , act_stream_code);
		}
		//正常
		private ACT_STREAM_STRUCT GET_ACT_STREAM(int act_num)
		{
			int act_stream , act_stream_code , one_act_code;
			int ERROR = ACT_NUM_TO_INDEX(act_num , out act_stream , out act_stream_code , out one_act_code);

			return GET_ACT_STREAM(act_stream , act_stream_code);
		}
		//正常
		private ACT_STRUCT GET_ACT_STRUCT(ref ACT_STREAM_STRUCT act_stream , int one_act_code)
		{
			if (act_stream == null)
				return null;
			// A missing stream gives null rather than throwing, but the act code must be 0 to 255.
			return act_stream.ONE_ACT[one_act_code];
		}
		//正常
		private ACT_STRUCT GET_ACT_STRUCT(int act_stream_group_code , int act_stream_code , int one_act_code)
		{
			ACT_STREAM_STRUCT act_stream_p = GET_ACT_STREAM(act_stream_group_code , act_stream_code);

			if (act_stream_p == null)
				return null;

			return GET_ACT_STRUCT(ref act_stream_p , one_act_code);
		}
		//正常
		private ACT_STRUCT GET_ACT_STRUCT(int act_num)
		{
			int act_stream , act_stream_code , one_act_code;
			int ERROR = ACT_NUM_TO_INDEX(act_num , out act_stream , out act_stream_code , out one_act_code);

			return GET_ACT_STRUCT(act_stream , act_stream_code , one_act_code);
		}
		//正常
		private double GET_ACT_TIMER(int act_num)
		{
			// Total length of an act in seconds, or 0 when the act does not exist.
			ACT_STRUCT act_p = GET_ACT_STRUCT(act_num);
			if (act_p == null)
				return 0;

			return act_p.ALL_TIMER_d;
		}
		//正常
		private ACT_DRAW_STRUCT GET_ACT_DRAW(ref ACT_STRUCT act_p , int act_draw_code)
		{
			if (act_p == null)
				return null;

			//必須碼錯誤
			if (act_draw_code >= act_p.ALL_ACT_DRAW)
				return null;

			// Codes at or past ALL_ACT_DRAW give null. -1 walks to the tail and so selects the
			// last frame, while other negative codes run off the end and give null. An empty list
			// gives null in every case.
			ACT_DRAW_STRUCT draw_p = act_p.NEXT_ACT_DRAW;
			int i = 0;

			while (draw_p != null)
			{
				if (i == act_draw_code)
					break;
				if (act_draw_code == -1)
					if (draw_p.NEXT_ACT_DRAW == null)
						break;

				draw_p = draw_p.NEXT_ACT_DRAW;
				++i;
			}

			if (draw_p == null)
				return null;

			return draw_p;
		}
		private ACT_DRAW_STRUCT GET_ACT_DRAW(int act_num , int act_draw_code)
		{
			ACT_STRUCT act_p = GET_ACT_STRUCT(act_num);
			if (act_p == null)
				return null;

			ACT_DRAW_STRUCT draw_p = GET_ACT_DRAW(ref act_p , act_draw_code);

			return draw_p;
		}
		//BI
		private int GET_ACT_DRAW(int sd, ref double now_timer, ref ACT_STRUCT act_p , ref ACT_DRAW_STRUCT draw_p)
		{
			// Resolves an object's SD code and time into its act and current frame. It returns 0
			// with both outputs null for sd 0, and -2 with null outputs when any table level is
			// missing. A missing frame list returns -2 with act_p already set.
			int act_stream_group_code = (sd >> SD_TYPE_BIT_START) & SD_TYPE_MASK;
			int act_stream_code = (sd >> 8) & 255;
			int one_act_code = sd & 255;

			act_p = null;
			draw_p = null;

			//我們就當作允許0引發0動作是為"空動作"
			if (sd == 0) // 00 000 000 000
				return 0;

			//碼錯誤
			if (act_stream_group_code >= MAX_ACT_STREAM_GROUP)
				return -2;
			if (ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group_code] == null)
				return -2;
			ACT_STREAM_GROUP_STRUCT act_stream_group_p = ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group_code];
			if (act_stream_group_p.ACT_STREAM[act_stream_code] == null)
				return -2;
			ACT_STREAM_STRUCT act_stream_p = act_stream_group_p.ACT_STREAM[act_stream_code];
			if (act_stream_p.ONE_ACT[one_act_code] == null)
				return -2;

			act_p = act_stream_p.ONE_ACT[one_act_code];

			//有迴圈找動作的部份在此
			//將時常 to 對應 動作 的正確部份

			int i;
			double xx;
			double old_now_timer = now_timer;


			// A looping act folds the time into one cycle. With a total of 0.6 s, a time of 1.3
			// becomes 1.3 - 2 * 0.6 = 0.1, and a time of -1 uses the shared clock the same way, so
			// a clock of 2.5 gives 0.1. Except for -1, which is restored below, the folded value
			// goes back to the caller through ref.
			if ((act_p.MODE & 1) != 0)
			{
				if (now_timer == -1)
				{
					xx = PUBLIC_TIMER_d / act_p.ALL_TIMER_d;
					i = (int)xx;
					xx = i;
					now_timer = PUBLIC_TIMER_d - (xx * act_p.ALL_TIMER_d);
				}
				else if (now_timer > act_p.ALL_TIMER_d)
				{
					xx = now_timer / act_p.ALL_TIMER_d;
					i = (int)xx;
					xx = i;
					now_timer = now_timer - (xx * act_p.ALL_TIMER_d);
				}
			}

			//此時確定新的 now_timer 落在可容下動作的位置
			draw_p = act_p.NEXT_ACT_DRAW;
			if (draw_p == null)
				return -2;

			double xx2 = 0;

			// Picks the frame whose time span holds the time. A time past the last frame's end
			// settles on the last frame, which keeps a finished one-shot act on its final image.
			while (true)
			{
				if (now_timer < xx2 + draw_p.TIMER_d)
				{
					// A caller's -1 is put back so the object keeps following the shared clock.
					if (old_now_timer == -1)
						now_timer = old_now_timer;

					return 0;
				}

				if (draw_p.NEXT_ACT_DRAW == null)
					return 0;

				xx2 += draw_p.TIMER_d;
				draw_p = draw_p.NEXT_ACT_DRAW;
			}
		}
		//正常
		private int GET_ACT_ALL_DRAW(int act_num)
		{
			ACT_STRUCT act_p = GET_ACT_STRUCT(act_num);
			if (act_p == null)
				return 0;

			return act_p.ALL_ACT_DRAW;
		}
		//正常
		private int GET_ACT_DRAW_CODE(int act_num , double now_act_t)
		{
			ACT_STRUCT act_p = GET_ACT_STRUCT(act_num);
			if (act_p == null)
				return 0;

			ACT_DRAW_STRUCT draw_p;

			// Same mapping as TIMER_TO_ACT_DRAW, done by subtracting each frame's duration until
			// the time goes negative. Each step looks the frame up again from the head, so the
			// cost grows with the square of the frame count.
			for (int i = 0;i < act_p.ALL_ACT_DRAW;++i)
			{
				draw_p = GET_ACT_DRAW(act_num , i);
				if (draw_p != null)
				{
					now_act_t -= draw_p.TIMER_d;
					if (now_act_t < 0)
						return i;
				}
			}

			//如果沒return出去從最後一張取出
			if (act_p.ALL_ACT_DRAW > 0)
				return (act_p.ALL_ACT_DRAW - 1);
			//正常不會發生的錯誤
			return 0;

		}

		//正常
		private int INIT_OBJ1(OBJ_STRUCT obj_p)
		{
			// Returns a slot or option to the unused state. CODE 0 and ID -1 free it, scale and
			// colour go to 1, tween clocks restart at 0 with the default length, all four state
			// actions become the empty action 0, ANS becomes -1 and the option link is cleared.
			// STATE_p holds structs, so its elements are changed in place.
			obj_p.CODE = 0;
			obj_p.ID = -1;
			obj_p.OPTIONS = -1;
			obj_p.SD = 0;

			obj_p.X = 0;
			obj_p.Y = 0;
			obj_p.X1 = 0;
			obj_p.Y1 = 0;
			obj_p.X2 = 0;
			obj_p.Y2 = 0;

			obj_p.SC_X = 1;
			obj_p.SC_Y = 1;
			obj_p.SC_X1 = 1;
			obj_p.SC_Y1 = 1;
			obj_p.SC_X2 = 1;
			obj_p.SC_Y2 = 1;

			obj_p.CEN_X = 0;
			obj_p.CEN_Y = 0;

			obj_p.RA = 0;
			obj_p.RA1 = 0;
			obj_p.RA2 = 0;
			obj_p.ADD_RA = 0; //為了特別的轉速

			obj_p.R = 1;
			obj_p.G = 1;
			obj_p.B = 1;
			obj_p.A = 1;

			obj_p.NOW_ACT_TIMER_d = 0;
			obj_p.NOW_MOVE_TIMER_d = 0;
			obj_p.ALL_MOVE_TIMER_d = DEFAULT_OBJ_TIMER_d;
			obj_p.NOW_SC_TIMER_d = 0;
			obj_p.ALL_SC_TIMER_d = DEFAULT_OBJ_TIMER_d;
			obj_p.NOW_RA_TIMER_d = 0;
			obj_p.ALL_RA_TIMER_d = DEFAULT_OBJ_TIMER_d;
 
			obj_p.FL = 0;
			obj_p.MENU_FL = 0;

			obj_p.ATLAS_p = null;
			obj_p.SPRING_NAME = null;

			obj_p.ACT_p = null;
			obj_p.ACT_DRAW_p = null;
			obj_p.NEXT_OPTIONS_p = null;

			obj_p.STATE = 0;

			for (int i = 0;i < 4;++i)
			{
				obj_p.STATE_p[i].X = 0;
				obj_p.STATE_p[i].Y = 0;
				obj_p.STATE_p[i].SD = 0;
			}

			obj_p.ANS = -1;

			return 0;
		}


		//將使用中的OBJ往前集中
		private int REFRESH_OBJ()
		{
			OBJ_STRUCT p;

			int j = 0,k = 0;

			// Packs live slots to the front in order, swapping each with the first free slot and
			// resetting the slot that moves back, so [A, free, B] becomes [A, B, free] with
			// ALL_OBJ 2. It reads CODE across the whole array, so it needs every slot allocated;
			// CREATE_OBJ calls it only once ALL_OBJ has reached OBJ.Length.
			for (j = 0;j < OBJ.Length;++j)
			{
				if (OBJ[j].CODE != 0)
				{
					if (j != k)
					{
						//交換
						p = OBJ[k];
						OBJ[k] = OBJ[j];
						OBJ[j] = p;

						//記得初始化
						int R_ERROR = INIT_OBJ1(OBJ[j]);
					}

					//最後+
					++k;
				}
			}

			ALL_OBJ = k;

			return 0;
		}
		//偵錯
		public int CREATE_OBJ(int obj_id)
		{
			//如果有找到要修改的OBJ則將其初始化並且標記未使用
			int R_ERROR = DEL_OBJ(obj_id);

			//添加OBJ陣列
			if (ALL_OBJ >= OBJ.Length)
			{
				//如果製定OBJ數量太少 , 此處會傷害些效能變更OBJ上限就不會了
				//在此先進行REFRESH 把已刪除的空位要回來
				REFRESH_OBJ();

				// Still full after packing means max_obj live objects exist, so -2 is returned. An
				// object with the same ID was already freed by DEL_OBJ above, so reusing an ID
				// replaces the old object. New objects go after the last used slot, not into a
				// freed one.
				if (ALL_OBJ >= OBJ.Length)
				{
					return -2;
				}
			}

			//新創區域
			if (OBJ[ALL_OBJ] == null)
			{
				// Slots are allocated on first use and kept afterwards, so a slot reached again
				// after DEL_ALL_OBJ is reinitialized rather than recreated.
				OBJ[ALL_OBJ] = new OBJ_STRUCT();
			}
			//初始化
			int ERROR = INIT_OBJ1(OBJ[ALL_OBJ]);
			//標準化
			OBJ[ALL_OBJ].CODE = 1;
			OBJ[ALL_OBJ].ID = obj_id;

			++ALL_OBJ;

			return 0;
		}
		//偵錯 , 與CREATE_OBJ大致上相同但最後會把他的菜單選項打開
		public int CREATE_MENU(int obj_id)
		{
			// The result of CREATE_OBJ is not checked, but a failed creation leaves no object with
			// this ID, so the lookup returns null and -2 is returned. Bit 1 of MENU_FL turns on
			// hover and click handling for the options in SHOW_OBJ1.
			CREATE_OBJ(obj_id);
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(obj_id);
			if (obj_p == null)
				return -2;
			obj_p.MENU_FL |= 1;
			return 0;
		}
		//偵錯
		public int CREATE_OPTIONS(int obj_id , int options)
		{
			//OPTIONS = -1 代表主OBJ本身
			if (options == -1)
				return -2;

			// Any option with the same number is removed first, so a number appears once per chain
			// where DEL_OPTIONS and GET_OBJ_STRUCT can find it. The new option is appended at the
			// tail and carries the master's ID, which the hover test also compares.
			int R_ERROR = DEL_OPTIONS(obj_id , options);

			OBJ_STRUCT root_p = GET_OBJ_STRUCT(obj_id);
			if (root_p == null)
				return -2;

			OBJ_STRUCT front_p = root_p;
			OBJ_STRUCT p = front_p.NEXT_OPTIONS_p;

			for (;p != null;)
			{
				front_p = p;
				p = front_p.NEXT_OPTIONS_p;
			}

			front_p.NEXT_OPTIONS_p = new OBJ_STRUCT();

			p = front_p.NEXT_OPTIONS_p;
			int ERROR = INIT_OBJ1(p);

			//p已經指到
			p.CODE = 1;
			p.ID = obj_id;
			p.OPTIONS = options;

			return 0;
		}
		//偵錯
		public int SET_MENU_KEEP_SELECT_FL(int menu_id, int fl)
		{
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(menu_id);
			if (obj_p == null)
				return 0;

			// Bit 2 keeps the last clicked option (the master's ANS) in its pressed state in
			// COUNT_ALL_OBJ after the mouse leaves. The set-then-toggle pattern clears the bit
			// when fl is 0.
			obj_p.MENU_FL |= 2;

			if (fl == 0)
				obj_p.MENU_FL ^= 2;

			return 0;
		}

		//正常
		public int SET_OBJ_XY(int obj_id , int options , float x , float y)
		{
			// Jumps at once: the target is set, then TO_XY2 copies it to the current and start
			// position and stops the tween. options -1 addresses the master.
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(obj_id, options);
			if (obj_p == null)
				return 0;

			obj_p.X2 = x;
			obj_p.Y2 = y;

			int ERROR = TO_XY2(obj_p); //直接到 XY2
			return 0;
		}
		//正常
		//遞增移動
		public int SET_OBJ_XY2(int obj_id , int options , float x , float y)
		{
			// Starts a default-length tween from the previous target rather than the position now
			// drawn. A move still in progress therefore jumps to its end point before heading for
			// x, y.
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(obj_id , options);
			if (obj_p == null)
				return 0;

			//有遞增效果 , 新的起始位置=前一個點
			//上一個XY2 -> 這一個XY2
			obj_p.X1 = obj_p.X2;
			obj_p.Y1 = obj_p.Y2;
			obj_p.X2 = x;
			obj_p.Y2 = y;
			obj_p.NOW_MOVE_TIMER_d = 0; //目前移動時間 (0)
			obj_p.ALL_MOVE_TIMER_d = DEFAULT_OBJ_TIMER_d; //預設位移時間 (快)
			return 0;
		}
		//正常
		public int SET_OBJ_XY2(int obj_id , int options , float x , float y , float need_sec)
		{
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(obj_id , options);
			if (obj_p == null)
				return 0;

			//強制跳過移動 , 上一個XY2 ->強制 XY2
			int ERROR = TO_XY2(obj_p);
			obj_p.X2 = x;
			obj_p.Y2 = y;
			obj_p.NOW_MOVE_TIMER_d = 0; //目前移動時間 (0)
			obj_p.ALL_MOVE_TIMER_d = need_sec; //此動作所需總時間 本次指定動作時間

			return 0;
		}
		//正常
		public int SET_OBJ_CEN_XY(int obj_id , int options , float cen_x , float cen_y)
		{
			// Changing the pivot takes effect on the next draw without touching any tween.
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(obj_id , options);
			if (obj_p == null)
				return 0;

			//改變中心點是不需要重置遞增狀態的
			obj_p.CEN_X = cen_x;
			obj_p.CEN_Y = cen_y;

			return 0;
		}
		//正常 SCALE 縮
		public int SET_OBJ_SC(int obj_id , int options , float sc_x , float sc_y)
		{
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(obj_id , options);
			if (obj_p == null)
				return 0;

			// Sets the scale at once through TO_SC2, which stops any scale tween.
			obj_p.SC_X2 = sc_x;
			obj_p.SC_Y2 = sc_y;

			int ERROR = TO_SC2(obj_p);
			return 0;
		}
		//正常 SCALE遞增
		public int SET_OBJ_SC2(int obj_id , int options , float sc_x , float sc_y)
		{
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(obj_id , options);
			if (obj_p == null)
				return 0;

			// Scale tween from the previous target scale, lasting the default 0.2 s here or
			// need_sec in the overload below.
			obj_p.SC_X1 = obj_p.SC_X2;
			obj_p.SC_Y1 = obj_p.SC_Y2;
			obj_p.SC_X2 = sc_x;
			obj_p.SC_Y2 = sc_y;
			obj_p.NOW_SC_TIMER_d = 0;
			obj_p.ALL_SC_TIMER_d = DEFAULT_OBJ_TIMER_d;

			return 0;
		}
		//正常 SCALE遞增
		public int SET_OBJ_SC2(int obj_id , int options , float sc_x , float sc_y , float need_sec)
		{
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(obj_id , options);
			if (obj_p == null)
				return 0;

			obj_p.SC_X1 = obj_p.SC_X2;
			obj_p.SC_Y1 = obj_p.SC_Y2;
			obj_p.SC_X2 = sc_x;
			obj_p.SC_Y2 = sc_y;
			obj_p.NOW_SC_TIMER_d = 0;
			obj_p.ALL_SC_TIMER_d = need_sec;
			return 0;
		}
		//正常
		public int SET_OBJ_RA(int obj_id , int options , float ra)
		{
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(obj_id , options);
			if (obj_p == null)
				return 0;

			// Sets the angle at once; TO_RA2 also clears any continuous spin from ADD_RA.
			obj_p.RA2 = ra;
			int ERROR = TO_RA2(obj_p);

			return 0;
		}
		//正常
		public int SET_OBJ_RA2(int obj_id , int options , float ra)
		{
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(obj_id , options);
			if (obj_p == null)
				return 0;

			// The old target angle becomes the start and spin stops before the new default-length
			// tween begins. COUNT_ALL_OBJ interpolates linearly and then normalizes the angle with
			// FIX_RA.
			int ERROR = TO_RA2(obj_p);

			obj_p.RA2 = ra;
			obj_p.NOW_RA_TIMER_d = 0;
			obj_p.ALL_RA_TIMER_d = DEFAULT_OBJ_TIMER_d;

			return 0;
		}
		//正常 為了特別的RA增量
		public int SET_OBJ_ADD_RA(int obj_id , int options , float add_ra)
		{
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(obj_id , options);
			if (obj_p == null)
				return 0;

			// Stops any tween, then sets a spin that COUNT_ALL_OBJ adds to RA once per call, that
			// is once per Update, not scaled by elapsed time. Equal NOW and ALL timers keep the
			// angle tween idle while spinning.
			int ERROR = TO_RA2(obj_p);

			obj_p.ADD_RA = add_ra;
			obj_p.NOW_RA_TIMER_d = DEFAULT_OBJ_TIMER_d;
			obj_p.ALL_RA_TIMER_d = DEFAULT_OBJ_TIMER_d;

			return 0;
		}
		//正常
		//設定動作
		//顯示狀態每個OPTION 有四個
		public int SET_OBJ_SD(int obj_id , int options , int sd)
		{
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(obj_id , options);
			if (obj_p == null)
				return 0;

			// Gives state 0 the act and clears the other three, so hover and pressed fall back to
			// this act in COUNT_ALL_OBJ, and the act time restarts at 0. sd is a packed code
			// (group << 16 | stream << 8 | act), and 0 is the empty action.
			obj_p.STATE_p[0].SD = sd;
			obj_p.STATE_p[1].SD = 0;
			obj_p.STATE_p[2].SD = 0;
			obj_p.STATE_p[3].SD = 0;
			//基底狀態 = 0
			//GREAYED   =1
			//ACTIVE    =2
			//DEED      = 3
			//以上4種形態對應一個選項
			obj_p.NOW_ACT_TIMER_d = 0;

			return 0;
		}
		//正常
		//OPTIONS的四個狀態各自的座標
		//基底狀態 = 0
		//GREAYED   =1
		//ACTIVE    =2
		//DEED      = 3
		public int SET_OBJ_STATE_XY(int obj_id , int options , int state_code , float x , float y)
		{
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(obj_id , options);
			if (obj_p == null)
				return 0;

			// state_code must be 0 to 3. SHOW_OBJ1 applies this offset only when drawing options,
			// not masters.
			obj_p.STATE_p[state_code].X = x;
			obj_p.STATE_p[state_code].Y = y;
			return 0;
		}
		//正常
		public int SET_OBJ_STATE_SD(int obj_id , int options , int state_code , int sd)
		{
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(obj_id , options);
			if (obj_p == null)
				return 0;

			// A 0 here makes the state fall back to another state's act, as chosen in
			// COUNT_ALL_OBJ.
			obj_p.STATE_p[state_code].SD = sd;
			return 0;
		}
		//正常
		public int SET_OBJ_AUTO_DEL_FL(int obj_id , int options , int fl)
		{
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(obj_id , options);
			if (obj_p == null)
				return 0;

			// Bit 1 asks COUNT_ALL_OBJ to mark the node for removal once its act has finished and
			// its move has ended; fl 0 clears the request.
			obj_p.FL |= 1;

			if (fl == 0)
				obj_p.FL ^= 1;

			return 0;
		}
		//正常
		//強制到XY2
		private int TO_XY2(OBJ_STRUCT obj_p)
		{
			// Setting both timers to the default length makes NOW equal ALL, which stops the move
			// tween in COUNT_ALL_OBJ.
			obj_p.X = obj_p.X2;
			obj_p.Y = obj_p.Y2;
			obj_p.X1 = obj_p.X2;
			obj_p.Y1 = obj_p.Y2;
			obj_p.NOW_MOVE_TIMER_d = DEFAULT_OBJ_TIMER_d;
			obj_p.ALL_MOVE_TIMER_d = DEFAULT_OBJ_TIMER_d;
			return 0;
		}
		//正常
		//強制縮放到SC2
		private int TO_SC2(OBJ_STRUCT obj_p)
		{
			obj_p.SC_X = obj_p.SC_X2;
			obj_p.SC_Y = obj_p.SC_Y2;
			obj_p.SC_X1 = obj_p.SC_X2;
			obj_p.SC_Y1 = obj_p.SC_Y2;
			obj_p.NOW_SC_TIMER_d = DEFAULT_OBJ_TIMER_d;
			obj_p.ALL_SC_TIMER_d = DEFAULT_OBJ_TIMER_d;

			return 0;
		}
		//正常
		//強制轉到RA2
		private int TO_RA2(OBJ_STRUCT obj_p)
		{
			// Besides snapping to the target angle, this also clears spin, and the equal timers
			// stop the angle tween.
			obj_p.RA = obj_p.RA2;
			obj_p.RA1 = obj_p.RA2;
			obj_p.ADD_RA = 0;
			obj_p.NOW_RA_TIMER_d = DEFAULT_OBJ_TIMER_d;
			obj_p.ALL_RA_TIMER_d = DEFAULT_OBJ_TIMER_d;
			return 0;
		}
		//正常
		public OBJ_STRUCT GET_OBJ_STRUCT(int obj_id)
		{
			// Linear search by ID over slots below ALL_OBJ, returning the first match. Freed slots
			// carry ID -1, so a lookup of -1 can return a free slot.
			int i = 0;
			for (;i < ALL_OBJ;++i)
			{
				if (OBJ[i].ID == obj_id)
					break;
			}
			if (i >= ALL_OBJ)
				return null;

			return OBJ[i];
		}
		//正常
		public OBJ_STRUCT GET_OBJ_STRUCT(int obj_id , int options)
		{
			OBJ_STRUCT p = GET_OBJ_STRUCT(obj_id);
			if (p == null)
				return null;

			// -1 selects the master; otherwise the first option in the chain with that number is
			// returned, or null.
			if (options == -1)
				return p;

			OBJ_STRUCT front_p = p;
			p = front_p.NEXT_OPTIONS_p;
			while (p != null)
			{
				if (p.OPTIONS == options)
					return p;

				front_p = p;
				p = front_p.NEXT_OPTIONS_p;
			}

			return null;
		}
		//正常 起始TIMER外傳
		private int ADD_TIMER(double add_timer)
		{
			// Advances the shared clock that looping acts with time -1 follow.
			PUBLIC_TIMER_d += add_timer;

			return 0;
		}
		private int SCAN_ACT_NUM(Z_ACT.ACT_STRUCT act_p)
		{
			ACT_STREAM_GROUP_STRUCT act_stream_group_p;
			ACT_STREAM_STRUCT act_stream_p;

			// Reverse lookup of an act by reference, visiting only flagged groups, streams and
			// acts. It returns the packed code i << 16 | j << 8 | k (0x00020305 for group 2,
			// stream 3, act 5), or -2 when not found.
			for (int i = 0;i < 4096;++i)
			{
				if (ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP_FL[i] != 0) //判斷資料流群是否使用
				{
					act_stream_group_p = ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[i];

					for (int j = 0;j < 256;++j)
					{
						if (act_stream_group_p.ACT_STREAM_FL[j] != 0) //判斷資料流是否使用
						{
							act_stream_p = act_stream_group_p.ACT_STREAM[j];

							for (int k = 0;k < 256;++k)
							{
								//判斷單一動作使否使用且指標相同
								if (act_stream_p.ONE_ACT_FL[k] != 0 && act_stream_p.ONE_ACT[k] == act_p)
								{
									int ans = (i << 16) | (j << 8) | (k);
									return ans;
								}
							}
						}
					}
				}
			}

			return -2;
		}
		private int SCAN_ACT_NUM(ACT_DRAW_STRUCT draw_p)
		{
			ACT_STREAM_GROUP_STRUCT act_stream_group_p;
			ACT_STREAM_STRUCT act_stream_p;
			ACT_STRUCT one_act_p;
			ACT_DRAW_STRUCT p;

			// Finds the act whose frame list contains draw_p and returns that act's packed code,
			// not the frame index; -2 when no flagged act holds the frame.
			for (int i = 0;i < 4096;++i)
			{
				if (ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP_FL[i] != 0) //判斷資料流群是否使用
				{
					act_stream_group_p = ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[i];

					for (int j = 0;j < 256;++j)
					{
						if (act_stream_group_p.ACT_STREAM_FL[j] != 0) //判斷資料流是否使用
						{
							act_stream_p = act_stream_group_p.ACT_STREAM[j];

							for (int k = 0;k < 256;++k)
							{
								//判斷單一動作使否使用
								if (act_stream_p.ONE_ACT_FL[k] != 0)
								{
									one_act_p = act_stream_p.ONE_ACT[k];

									for (p = one_act_p.NEXT_ACT_DRAW;p != null;p = p.NEXT_ACT_DRAW)
									{
										if (p == draw_p)
										{
											//找到就回傳
											int ans = (i << 16) | (j << 8) | k;
											return ans;
										}
									}
								}
							}
						}
					}
				}
			}

			//沒找到
			return -2;
		}

		//CBI
		private ACT_STRUCT CREATE_ACT(int act_code)
		{
			ACT_STREAM_GROUP_STRUCT act_stream_group_p;
			ACT_STREAM_STRUCT act_stream_p;
			ACT_STRUCT act_p;

			int act_stream_group , act_stream_code , one_act_code;
			int i;
			// Creates whatever levels are missing on the path to act_code, flagging each new one
			// so SCAN_ACT_NUM can see it, and returns the act. An existing act is returned
			// unchanged, and a new one starts with no frames, scale 1 and NOW_TIMER_d at
			// AUTO_TIMER.
			int R_ERROR = ACT_NUM_TO_INDEX(act_code , out act_stream_group , out act_stream_code , out one_act_code);

			//建立資料流群
			if (ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group] == null)
			{
				//於動作管理FL資料流群中記錄此
				ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group] = new ACT_STREAM_GROUP_STRUCT();

				act_stream_group_p = ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group];
				if (act_stream_group_p == null)
					return null;

				ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP_FL[act_stream_group] = 1;

				for (i = 0;i < MAX_ACT_STREAM;++i)
				{
					act_stream_group_p.ACT_STREAM[i] = null;
					act_stream_group_p.ACT_STREAM_FL[i] = 0;
				}
			}


			act_stream_group_p = ACT_STREAM_GROUP_HEAD.ACT_STREAM_GROUP[act_stream_group];


			//建立資料流
			if (act_stream_group_p.ACT_STREAM[act_stream_code] == null)
			{
				//於資料流群的 ACT_STREAM 記錄他的實體
				act_stream_group_p.ACT_STREAM[act_stream_code] = new ACT_STREAM_STRUCT();

				act_stream_p = act_stream_group_p.ACT_STREAM[act_stream_code];
				if (act_stream_p == null)
					return null;

				act_stream_group_p.ACT_STREAM_FL[act_stream_code] = 1;

				for (i = 0;i < 256;++i)
				{
					act_stream_p.ONE_ACT[i] = null;
					act_stream_p.ONE_ACT_FL[i] = 0;
				}
			}

			act_stream_p = act_stream_group_p.ACT_STREAM[act_stream_code];


			//建立單一動作
			if (act_stream_p.ONE_ACT[one_act_code] == null)
			{
				//此處設定單一動作的初始值
				act_stream_p.ONE_ACT[one_act_code] = new ACT_STRUCT();

				act_p = act_stream_p.ONE_ACT[one_act_code];
				if (act_p == null)
					return null;

				act_stream_p.ONE_ACT_FL[one_act_code] = 1;

				act_p.SC_X = 1;
				act_p.SC_Y = 1;
				act_p.NOW_TIMER_d = AUTO_TIMER;
			}
			return act_stream_p.ONE_ACT[one_act_code];
		}



		//偵錯
		private int DEL_OPTIONS(int obj_id , int options)
		{
			//OPTIONS = -1 代表主OBJ本身
			if (options == -1)
			{
				// Options -1 means the master, so the whole object and its chain are freed.
				DEL_OBJ(obj_id);
				return 0;
			}


			OBJ_STRUCT root_p = GET_OBJ_STRUCT(obj_id);
			if (root_p == null)
				return 0;

			return DEL_OPTIONS(root_p , options);
		}
		//偵錯
		private int DEL_OPTIONS(OBJ_STRUCT master_obj_p , int options)
		{
			//OPTIONS = -1 代表主OBJ本身
			if (options == -1)
				return 0;

			//刪除OPT
			OBJ_STRUCT front_p = master_obj_p;
			OBJ_STRUCT p = front_p.NEXT_OPTIONS_p;

			// Unlinks the first option with this number and resets it; a number not in the chain
			// is ignored and 0 is returned.
			while (p != null)
			{
				if (p.OPTIONS == options)
					break;

				front_p = p;
				p = front_p.NEXT_OPTIONS_p;
			}

			if (p == null)
				return 0;

			front_p.NEXT_OPTIONS_p = p.NEXT_OPTIONS_p;

			INIT_OBJ1(p);

			return 0;
		}
		//偵錯
		private int DEL_OBJ(int obj_id)
		{
			int i = 0;
			for (;i < ALL_OBJ;++i)
			{
				if (OBJ[i].ID == obj_id)
					break;
			}

			if (i >= ALL_OBJ)
				return 0;

			// Each pass removes the current head option, so the loop ends when the chain is empty.
			// The master is reset afterwards and its slot stays below ALL_OBJ with CODE 0 until
			// REFRESH_OBJ or DEL_ALL_OBJ.
			while (OBJ[i].NEXT_OPTIONS_p != null)
			{
				//先移除OPT , 再移除主OBJ
				int ERROR = DEL_OPTIONS(OBJ[i] , OBJ[i].NEXT_OPTIONS_p.OPTIONS);
			}

			INIT_OBJ1(OBJ[i]);

			return 0;
		}
		//偵錯
		private int DEL_OBJ(OBJ_STRUCT master_obj_p)
		{
			// Same cleanup as above, for an object already found.
			while (master_obj_p.NEXT_OPTIONS_p != null)
			{
				DEL_OPTIONS(master_obj_p , master_obj_p.NEXT_OPTIONS_p.OPTIONS);
			}

			//直接對基本OBJ做初始化
			int ERROR = INIT_OBJ1(master_obj_p);

			return 0;
		}

		//正常
		public static Z_ACT GET_ME(GameObject go , string obj_name)
		{
			// Finds a child named obj_name under the root of go's hierarchy and returns the Z_ACT
			// on the same GameObject as its UIWidget. WIDGET_p is set here, so it is ready even
			// before Start. A missing child or component makes the chained calls throw.
			UIWidget uiwidget = go.transform.root.Find(obj_name).gameObject.GetComponent<UIWidget>();
			Z_ACT z_act_p = uiwidget.GetComponent<Z_ACT>();
			z_act_p.WIDGET_p = uiwidget;
			return z_act_p;
		}
		//偵錯
		public int SHOW_OBJ1(OBJ_STRUCT master_obj_p , OBJ_STRUCT obj_p)
		{
			// With a null obj_p it draws the master and then its options; with an option it draws
			// that option and the rest of the chain. Only nodes with both an atlas and a sprite
			// name take a pool slot, in order, so a node keeps the same UISprite from frame to
			// frame while the drawn set stays the same.
			if (obj_p == null)
			{
				if (master_obj_p.ATLAS_p != null && master_obj_p.SPRING_NAME != null)
				{
					// Pool slots are created under the widget on first use; afterwards only their
					// atlas and sprite are swapped. Writing past the MAX_UISPRITE array size
					// throws.
					if (UISPRITE[NEW_ALL_UISPRITE] == null)
					{
						UISPRITE[NEW_ALL_UISPRITE] = NGUITools.AddSprite(WIDGET_p.gameObject , master_obj_p.ATLAS_p , master_obj_p.SPRING_NAME , int.MaxValue);

						UISPRITE[NEW_ALL_UISPRITE].depth = WIDGET_p.depth;
					}
					else
					{
						UISPRITE[NEW_ALL_UISPRITE].atlas = master_obj_p.ATLAS_p;
						UISPRITE[NEW_ALL_UISPRITE].spriteName = master_obj_p.SPRING_NAME;
					}

					float final_ra;
					float dx , dy;
					float fx , fy;
					float rg;

					final_ra = master_obj_p.RA;
					rg = SPECIAL_DRAW.FIX_RA(ref final_ra);

					//先算準備上去的動作是否有動作區塊
					dx = 0;
					dy = 0;
					// The frame offset is taken relative to the frame's center and the act's
					// pivot, then rotated and scaled by the act. For example, frame X 10 with
					// CEN_X 4, act center 0, no angle and act scale 2 gives dx = (10 - 4) * 2 =
					// 12.
					if (master_obj_p.ACT_DRAW_p != null)
					{
						//作 Re Scale from Act CenP to DrawP
						//[1] 對準基底動作
						dx = -master_obj_p.ACT_DRAW_p.CEN_X;
						dy = -master_obj_p.ACT_DRAW_p.CEN_Y;
						dx += master_obj_p.ACT_DRAW_p.X;
						dy += master_obj_p.ACT_DRAW_p.Y;

						//[2] 轉軸於動作中心
						dx -= master_obj_p.ACT_p.CEN_X;
						dy -= master_obj_p.ACT_p.CEN_Y;
						int ERROR = SPECIAL_DRAW.ROT_2D(ref dx , ref dy , master_obj_p.ACT_p.RA);

						//[3] SCALE
						dx *= master_obj_p.ACT_p.SC_X;
						dy *= master_obj_p.ACT_p.SC_Y;
					}

					//對準 OBJ_MASTER 的 CEN;
					//作 Bond 動作
					//[3] 轉軸於動作中心
					dx -= master_obj_p.CEN_X;
					// Then about the master's pivot: for a master at X 100 with CEN_X 0, unit
					// scale and no angle, a dx of 12 ends at 112, the sprite's position in widget
					// space.
					dy -= master_obj_p.CEN_Y;
					int ERROR11 = SPECIAL_DRAW.ROT_2D(ref dx , ref dy , master_obj_p.RA);

					//[4] SCALE
					dx *= master_obj_p.SC_X;
					dy *= master_obj_p.SC_Y;

					//[5] BACK XY
					dx += master_obj_p.X;
					dy += master_obj_p.Y;

					int ERROR1 = SPECIAL_DRAW.SET_XY(UISPRITE[NEW_ALL_UISPRITE] , dx , dy);
					int ERROR2 = SPECIAL_DRAW.SNAP(UISPRITE[NEW_ALL_UISPRITE] , master_obj_p.SC_X , master_obj_p.SC_Y);
					int ERROR3 = SPECIAL_DRAW.SET_RA(UISPRITE[NEW_ALL_UISPRITE] , final_ra);


					// The hit test is skipped while the mouse sits at the -10000 sentinel set by
					// Update. The mouse is turned by -final_ra about the sprite center, so an
					// axis-aligned check against half the width and height fits rotated sprites.
					// Masters are tested whether or not they are menus, and a master hit records
					// options -1.
					if (MOUSE_X != -10000)
					{
						fx = MOUSE_X - dx;
						fy = MOUSE_Y - dy;
						if (final_ra != 0)
							SPECIAL_DRAW.ROT_2D(ref fx , ref fy , -final_ra);
						fx += dx;
						fy += dy;

						if (fx >= dx - UISPRITE[NEW_ALL_UISPRITE].width / 2)
							if (fx <= dx + UISPRITE[NEW_ALL_UISPRITE].width / 2)
								if (fy >= dy - UISPRITE[NEW_ALL_UISPRITE].height / 2)
									if (fy <= dy + UISPRITE[NEW_ALL_UISPRITE].height / 2)
									{
										S_SELECT_OBJ_ID = master_obj_p.ID;
										S_SELECT_OPTIONS = -1;
									}
					}

					NEW_ALL_UISPRITE++;
				}

				obj_p = master_obj_p.NEXT_OPTIONS_p;
			}

			while (obj_p != null)
			{

				if (obj_p.ATLAS_p != null && obj_p.SPRING_NAME != null)
				{
					if (UISPRITE[NEW_ALL_UISPRITE] == null)
					{
						UISPRITE[NEW_ALL_UISPRITE] = NGUITools.AddSprite(WIDGET_p.gameObject , obj_p.ATLAS_p , obj_p.SPRING_NAME , int.MaxValue);

						UISPRITE[NEW_ALL_UISPRITE].depth = WIDGET_p.depth;
					}
					else
					{
						UISPRITE[NEW_ALL_UISPRITE].atlas = obj_p.ATLAS_p;
						UISPRITE[NEW_ALL_UISPRITE].spriteName = obj_p.SPRING_NAME;
					}

					float final_ra;

					//旋轉的計算比較特殊
					//將master與obj的RA合併
					final_ra = master_obj_p.RA + obj_p.RA;
					// An option's angle is the master's angle plus its own, normalized by FIX_RA,
					// and its sprite scale is the product of both scales, passed to SNAP.
					float rg = SPECIAL_DRAW.FIX_RA(ref final_ra);


					float xx;
					float xy;

					//scale 必須合併
					xx = master_obj_p.SC_X * obj_p.SC_X;
					xy = master_obj_p.SC_Y * obj_p.SC_Y;


					//先算準備上去的動作是否有動作區塊
					float dx = 0;
					float dy = 0;
					if (obj_p.ACT_DRAW_p != null)
					{
						//作 Re Scale from Act CenP to DrawP
						//[1] 對準基底動作
						dx = -obj_p.ACT_DRAW_p.CEN_X;
						dy = -obj_p.ACT_DRAW_p.CEN_Y;
						dx += obj_p.ACT_DRAW_p.X;
						dy += obj_p.ACT_DRAW_p.Y;

						//[2] 轉軸於動作中心
						dx -= obj_p.ACT_p.CEN_X;
						dy -= obj_p.ACT_p.CEN_Y;
						int ERROR = SPECIAL_DRAW.ROT_2D(ref dx , ref dy , obj_p.ACT_p.RA);

						//[3] SCALE
						dx *= obj_p.ACT_p.SC_X;
						dy *= obj_p.ACT_p.SC_Y;
					}


					//先bond 在 shift 再 rot 最後scale
					//作 Bond 動作
					//[1] Re Scale from Act CenP to DrawP
					dx -= obj_p.CEN_X;
					dy -= obj_p.CEN_Y;

					//[2] shift xy on OBJ
					dx += obj_p.STATE_p[obj_p.STATE].X;
					// Offset of the option's current state (0 to 3) from SET_OBJ_STATE_XY. It is
					// added before the option's own rotation and scale, so it turns and scales
					// with the option.
					dy += obj_p.STATE_p[obj_p.STATE].Y;

					//[3] rot 替動作轉軸
					SPECIAL_DRAW.ROT_2D(ref dx , ref dy , obj_p.RA);

					//[4] SCALE
					dx *= obj_p.SC_X;
					dy *= obj_p.SC_Y;

					//[5] BACK XY
					dx += obj_p.X;
					dy += obj_p.Y;
 
					//[6] 加上 master 的 CEN
					dx += master_obj_p.CEN_X;
					// The chain then adds the master's pivot, turns by the master's angle, scales,
					// and adds the master's position. With no rotation and unit scale, option X
					// 10, master X 100 and both centers 0 give dx 110.
					dy += master_obj_p.CEN_Y;

					//[7] 以master 為中心旋轉
					int ERROR1 = SPECIAL_DRAW.ROT_2D(ref dx , ref dy , master_obj_p.RA);

					//[8] scale
					dx *= master_obj_p.SC_X;
					dy *= master_obj_p.SC_Y;

					//[9]拉回 XY
					dx += master_obj_p.X;
					dy += master_obj_p.Y;

					int ERROR2 = SPECIAL_DRAW.SET_XY(UISPRITE[NEW_ALL_UISPRITE] ,dx, dy);
					int ERROR3 = SPECIAL_DRAW.SNAP(UISPRITE[NEW_ALL_UISPRITE],xx,xy);
					int ERROR4 = SPECIAL_DRAW.SET_RA(UISPRITE[NEW_ALL_UISPRITE] , final_ra);

					// Options are hit-tested only when the master is a menu (MENU_FL bit 1). Since
					// the last match wins, a hit on an option drawn after its master overrides the
					// master's own hit.
					if (MOUSE_X != -10000 && (master_obj_p.MENU_FL & 1) != 0)
					{
						float tx = MOUSE_X - dx;
						float ty = MOUSE_Y - dy;

						if (final_ra != 0)
							SPECIAL_DRAW.ROT_2D(ref tx , ref ty , -final_ra);

						tx += dx;
						ty += dy;

						if (tx >= dx - UISPRITE[NEW_ALL_UISPRITE].width / 2)
							if (tx <= dx + UISPRITE[NEW_ALL_UISPRITE].width / 2)
								if (ty >= dy - UISPRITE[NEW_ALL_UISPRITE].height / 2)
									if (ty <= dy + UISPRITE[NEW_ALL_UISPRITE].height / 2)
									{
										S_SELECT_OBJ_ID = obj_p.ID;
										S_SELECT_OPTIONS = obj_p.OPTIONS;
									}
					}

					NEW_ALL_UISPRITE++;
				}

				//最後更新
				obj_p = obj_p.NEXT_OPTIONS_p;
			}

			return 0;
		}

		//偵錯
		private int COUNT_ALL_OBJ(double pass_sec)
		{
			int i;
			OBJ_STRUCT p, obj_p;

			// Per-frame update of every live object and its options: tweens, spin, hover and click
			// state, act frame choice and auto removal. A master marked with bit 4 on an earlier
			// call is freed here instead of being updated.
			for (i = 0;i < ALL_OBJ;++i)
			{
				//跳過
				if (OBJ[i].CODE == 0)
					continue;

				obj_p = OBJ[i];

				//判斷是否要自動回收OBJ
				if ((obj_p.FL & 4) != 0)
				{
					int ERROR = DEL_OBJ(obj_p);
				}
				else
				{
					p = obj_p;
					while (p != null)
					{
						//做X的更新
						if (p.NOW_MOVE_TIMER_d < p.ALL_MOVE_TIMER_d)
						{
							// Linear tween: with X1 0, X2 100, a length of 0.2 s and 0.05 s
							// elapsed, the fraction is 0.25 and X becomes 25. When the time
							// reaches the length, X snaps to the target and the tween stops.
							p.NOW_MOVE_TIMER_d += pass_sec;
							if (p.NOW_MOVE_TIMER_d >= p.ALL_MOVE_TIMER_d)
							{
								p.X = p.X2;
								p.Y = p.Y2;
								p.X1 = p.X2;
								p.Y1 = p.Y2;
								p.NOW_MOVE_TIMER_d = p.ALL_MOVE_TIMER_d;
							}
							else
							{
								//遞增
								float xx = (float)(p.NOW_MOVE_TIMER_d / p.ALL_MOVE_TIMER_d);

								p.X = p.X1 + (p.X2 - p.X1) * xx;
								p.Y = p.Y1 + (p.Y2 - p.Y1) * xx;
							}
						}

						//SC 的遞增
						if (p.NOW_SC_TIMER_d < p.ALL_SC_TIMER_d)
						{
							p.NOW_SC_TIMER_d += pass_sec;
							if (p.NOW_SC_TIMER_d >= p.ALL_SC_TIMER_d)
							{
								p.SC_X = p.SC_X2;
								p.SC_Y = p.SC_Y2;
								p.SC_X1 = p.SC_X2;
								p.SC_Y1 = p.SC_Y2;
								p.NOW_SC_TIMER_d = p.ALL_SC_TIMER_d;
							}
							else
							{
								float xx = (float)(p.NOW_SC_TIMER_d / p.ALL_SC_TIMER_d);

								p.SC_X = p.SC_X1 + (p.SC_X2 - p.SC_X1) * xx;
								p.SC_Y = p.SC_Y1 + (p.SC_Y2 - p.SC_Y1) * xx;
							}
						}

						//RA 更新
						//特殊角度
						if (p.ADD_RA != 0)
						{
							// Spin is added once per call and the tween fields are pinned to the
							// result, so a later SET_OBJ_RA2 starts from the spun angle.
							p.RA += p.ADD_RA;
							float rg = SPECIAL_DRAW.FIX_RA(ref p.RA);
							p.RA1 = p.RA;
							p.RA2 = p.RA;
							p.NOW_RA_TIMER_d = p.ALL_RA_TIMER_d;
						}
						else if (p.NOW_RA_TIMER_d < p.ALL_RA_TIMER_d)
						{
							p.NOW_RA_TIMER_d += pass_sec;
							if (p.NOW_RA_TIMER_d >= p.ALL_RA_TIMER_d)
							{
								p.RA = p.RA2;
								p.RA1 = p.RA2;
								p.NOW_RA_TIMER_d = p.ALL_RA_TIMER_d;
							}
							else
							{
								float xx = (float)(p.NOW_RA_TIMER_d / p.ALL_RA_TIMER_d);

								p.RA = p.RA1 + (p.RA2 - p.RA1) * xx;
								float rg = SPECIAL_DRAW.FIX_RA(ref p.RA);
							}
						}

						//更新狀態
						int ANS = 0;

						//滑鼠狀態
						//通常一個物件要反應兩個動作 , 一個是顯示常態 , 一個是顯示選取狀態
						//當LAST_SELECT_OBJ_ID=-1 那麼只會有 0 1 的座標跳動
						if (p.ID == LAST_SELECT_OBJ_ID && p.OPTIONS == LAST_SELECT_OPTIONS)
						{
							//0 常態 1 選取 2 按下
							ANS = 1;
							// A hovered node moves from 0 to 1, and a fresh left press
							// (MOUSE_KEY[0] at 1) takes it to 2. For an option, the master's ANS
							// records the option and the key is set to 2, so no later option this
							// frame sees a fresh press; a master press leaves the key alone. State
							// 2 holds while the button stays down and ends with ANS 0 on release.
							switch (p.STATE)
							{
								case 0:
								p.STATE = 1;
								break;
								case 1:
								if (MOUSE_KEY[0] == 1)
								{
									p.STATE = 2;

									if (p.OPTIONS != -1)
									{
										//ANS記錄被選中的OPTIONS
										obj_p.ANS = p.OPTIONS;
										MOUSE_KEY[0] = 2;
									}

									//MOUSE_KEY[0]=2 讓一次按下只對一個選項有效
								}
								break;
								case 2:
								if (MOUSE_KEY[0] == 0)
									ANS = 0;
								break;
							}
						}

						//0 常態 1 選取 2 按下
						if (ANS == 0 && p.STATE != 3)
						{
							// Nodes that are not hovered, and pressed nodes after release, return
							// to state 0. State 3 is left as is, and so is the option matching ANS
							// when the master has keep-select (MENU_FL bit 2).
							if ((obj_p.MENU_FL & 2) == 0)
							{
								p.STATE = 0; //正常狀態
							}
							else
							{
								if (p.OPTIONS != obj_p.ANS)
									p.STATE = 0; //正常狀態
							}
						}

						//更新前置量
						int SD1 = p.STATE;
						// Empty state actions fall back: a pressed node with no act uses state
						// 1's, and if that is also empty, state 0's; state 3 has no fallback. With
						// only state 0 set, STATE 2 goes to 1, then to 0, and shows state 0's act.
						int SD2 = p.STATE_p[SD1].SD;
						if (SD2 == 0)
						{
							if (SD1 == 2)
							{
								SD1 = 1;
								SD2 = p.STATE_p[SD1].SD;
							}

							if (SD2 == 0)
							{
								if (SD1 == 1)
								{
									SD1 = 0;
									SD2 = p.STATE_p[SD1].SD;
								}
							}
						}

						p.SD = SD2;

						int ANS1 = 0; //進度
						int ANS2 = 0; //位置

						//SD能夠讓動作更新
						int ERROR1 = GET_ACT_DRAW(p.SD , ref p.NOW_ACT_TIMER_d , ref p.ACT_p , ref p.ACT_DRAW_p);

						if (p.ACT_DRAW_p == null) //讀取空動作
						{
							// An empty or unresolved action counts as finished for auto removal.
							ANS1 = 1;
						}
						else
						{
							//=-1 時是常態顯示
							//不為 -1 時顯示為步動 , 會播到動作結束
							if (p.NOW_ACT_TIMER_d != -1)
							{
								// A time of -1 follows the shared clock and is never advanced
								// here, so such a node counts as finished only when it has no
								// frame. Otherwise at the end a looping act drops one cycle (0.65
								// s into a 0.6 s act becomes 0.05), and a one-shot act is held at
								// its total.
								p.NOW_ACT_TIMER_d += pass_sec;

								if (p.NOW_ACT_TIMER_d >= p.ACT_p.ALL_TIMER_d)
								{
									ANS1 = 1;
									if ((p.ACT_p.MODE & 1) != 0)
										p.NOW_ACT_TIMER_d -= p.ACT_p.ALL_TIMER_d;
									else
										p.NOW_ACT_TIMER_d = p.ACT_p.ALL_TIMER_d; //進度表示結束
								}
							}
						}

						//移動結束記得執行
						if ((p.FL & 1) != 0)
						{
							// Auto-delete also needs the elapsed move time to reach the move
							// duration. Both conditions must hold before bit 4 is set.
							if (p.NOW_MOVE_TIMER_d >= p.ALL_MOVE_TIMER_d)
							{
								ANS2 = 1;
							}
						}

						//刪除狀態更新
						int DEL_ANS = ANS1 & ANS2;
						// Bit 4 set here is acted on in the next call: a master at the top of the
						// loop, an option by the node before it in the chain.
						if (DEL_ANS != 0)
							p.FL |= 4;

						//旋轉顯示角度規格化
						float x;

						if (p.RA != 0)
						{
							x = SPECIAL_DRAW.FIX_RA(ref p.RA);
						}

						//轉成代名方便BI
						if (p.ACT_DRAW_p != null)
						{
							// The current frame's atlas and sprite name are copied onto the node,
							// and these are what SHOW_OBJ1 reads to pick the image.
							p.ATLAS_p = p.ACT_DRAW_p.ATLAS_p;
							p.SPRING_NAME = p.ACT_DRAW_p.SPRITE_NAME;
						}

						//移除已標記刪除的下一個OPT
						while (p.NEXT_OPTIONS_p != null)
						{
							// Marked successors are unlinked before stepping, so p.NEXT_OPTIONS_p
							// stays valid. An option marked during this call is processed after
							// its predecessor's check, so it is removed one call later.
							if ((p.NEXT_OPTIONS_p.FL & 4) != 0)
							{
								int R_ERROR = DEL_OPTIONS(OBJ[i] , p.NEXT_OPTIONS_p.OPTIONS);
							}
							else
							{
								break;
							}
						}

						//更新下一個OPT
						p = p.NEXT_OPTIONS_p;
					}
				}
			}

			return 0;
		}

		//偵錯
		private void Update()
		{
			// Runs each frame in this order: mouse input, COUNT_ALL_OBJ using last frame's hit,
			// drawing with a fresh hit test, pool trimming, and saving the hit. MOUSE_X at -10000
			// is the sentinel for no camera, which turns hit testing off.
			double PASS_SEC = Time.deltaTime;

			MOUSE_X = -10000;
			MOUSE_Y = -10000;
			S_SELECT_OBJ_ID = -1;
			S_SELECT_OPTIONS = -1;

			//Z_ACT 為 UIWidget的組件
			if (Camera.current != null)
				CAMERA_p = Camera.current;
			else if (CAMERA_p == null)
				CAMERA_p = NGUITools.FindCameraForLayer(WIDGET_p.gameObject.layer);

			if (CAMERA_p != null)
			{

				//滑鼠位置規格化
				S_VECTOR3 = CAMERA_p.ScreenToWorldPoint(Input.mousePosition);
				// The mouse is taken into widget space: its world point minus the widget's
				// position, scaled by 360, then turned by minus the widget's z angle.
				S_VECTOR3.x -= WIDGET_p.transform.position.x;
				S_VECTOR3.y -= WIDGET_p.transform.position.y;

				S_VECTOR3.x *= 360;
				S_VECTOR3.y *= 360;

				MOUSE_X = S_VECTOR3.x;
				MOUSE_Y = S_VECTOR3.y;

				int ERROR = SPECIAL_DRAW.ROT_2D(ref MOUSE_X , ref MOUSE_Y , -WIDGET_p.transform.eulerAngles.z);//THE ANGLE IS Z DIR

				//偵測滑鼠按鍵
				if (Input.GetMouseButton(0))
				{
					// Key states are 0 up, 1 pressed and not yet used, and 2 used by an option
					// click in COUNT_ALL_OBJ. Holding keeps the current value and release returns
					// to 0; without a camera the keys keep their old values.
					if (MOUSE_KEY[0] == 0)
						MOUSE_KEY[0] = 1;
				}
				else
				{
					MOUSE_KEY[0] = 0;
				}

				if (Input.GetMouseButton(1))
				{
					if (MOUSE_KEY[1] == 0)
						MOUSE_KEY[1] = 1;
				}
				else
				{
					MOUSE_KEY[1] = 0;
				}

				if (Input.GetMouseButton(2))
				{
					if (MOUSE_KEY[2] == 0)
						MOUSE_KEY[2] = 1;
				}
				else
				{
					MOUSE_KEY[2] = 0;
				}

			}

			int ERROR1 = COUNT_ALL_OBJ(PASS_SEC);

			//重新計算本次顯示的UISPRITE數量
			NEW_ALL_UISPRITE = 0;

			for (int i = 0;i < ALL_OBJ;++i)
			{
				if (OBJ[i].CODE == 0)
					continue;

				int ERROR2 = SHOW_OBJ1(OBJ[i] , null);
			}

			//將多餘的UISPRITES釋放
			if (NEW_ALL_UISPRITE < ALL_UISPRITE)
			{
				//完全釋放
				for (int i = NEW_ALL_UISPRITE;i < ALL_UISPRITE;++i)
				{
					// Sprites beyond this frame's count are destroyed right away and their slots
					// nulled, so the pool shrinks with the drawn set; when more were used, the
					// count simply grows.
					DestroyImmediate(UISPRITE[i].gameObject);
					UISPRITE[i] = null;
				}

				ALL_UISPRITE = NEW_ALL_UISPRITE;
			}
			else
			{
				ALL_UISPRITE = NEW_ALL_UISPRITE;
			}

			//於此更新選取狀態
			LAST_SELECT_OBJ_ID = S_SELECT_OBJ_ID;
			LAST_SELECT_OPTIONS = S_SELECT_OPTIONS;
		}

		//偵錯
		public int DEL_ALL_OBJ()
		{
			int i;

			// Frees every object and its options and sets ALL_OBJ to 0. The OBJ_STRUCT instances
			// stay in the array for reuse, and their sprites are destroyed by the next Update when
			// nothing is drawn.
			for (i = 0;i < ALL_OBJ;++i)
			{
				if (OBJ[i].CODE != 0)
				{
					int ERROR = DEL_OBJ(OBJ[i]);
				}
			}

			ALL_OBJ = 0;

			return 0;
		}
		//正常
		public int GET_MENU_ANS(int menu_id)
		{
			// Option number last clicked in the menu, or -1 when none was clicked or the menu does
			// not exist. Reading it does not clear it; CREATE_OBJ and DEL_OBJ reset it to -1.
			OBJ_STRUCT obj_p = GET_OBJ_STRUCT(menu_id);
			if (obj_p == null)
				return -1;

			return obj_p.ANS;
		}


		/// <summary>
		/// One frame of an act: an atlas image, its offset and center used by SHOW_OBJ1, and how
		/// long it is shown. Frames form a singly linked list starting at ACT_STRUCT.NEXT_ACT_DRAW.
		/// </summary>
		public class ACT_DRAW_STRUCT
		{
			public float X;
			public float Y;

			//Re Scale by Center
			public float CEN_X;
			public float CEN_Y;

			public float RA; //動作角度修正

			//外部資料
			public string ATLAS_NAME;
			public string SPRITE_NAME;

			//外部資料
			public UIAtlas ATLAS_p;

			//此動作所佔用之時間
			public double TIMER_d;

			//指標
			public ACT_DRAW_STRUCT NEXT_ACT_DRAW;
		}

		/// <summary>
		/// An act: the head of a frame list, plus the pivot, scale and angle that SHOW_OBJ1 applies
		/// to every frame of it.
		/// </summary>
		public class ACT_STRUCT
		{
			//Re Scale by Center
			public float CEN_X;
			public float CEN_Y;

			//動作縮放
			public float SC_X;
			public float SC_Y;

			//動作角度
			public float RA;

			//與 ALL_TIMER_d 同步計算
			public int ALL_ACT_DRAW;

			//MODE 第1個bit=1 則為循環播放
			public int MODE;

			/// <summary>
			/// Sum of the frame durations, kept by RECOUNT_ACT_ALL_TIMER; GET_ACT_DRAW divides by
			/// it when looping.
			/// </summary>
			public double ALL_TIMER_d;

			//目前時常
			public double NOW_TIMER_d;

			//連結一樣式
			public ACT_DRAW_STRUCT NEXT_ACT_DRAW;
		}

		/// <summary>
		/// Middle table level: 256 act slots with parallel use flags, indexed by bits 0 to 7 of an
		/// act code.
		/// </summary>
		public class ACT_STREAM_STRUCT
		{
			//最後一次使用的時間 (保留)
			public double LAST_USE_TIMER;

			//單一動作的使用陣列
			public byte[] ONE_ACT_FL = new byte[MAX_ONE_ACT];


			//單一動作
			public ACT_STRUCT[] ONE_ACT = new ACT_STRUCT[MAX_ONE_ACT];
		}

		//資料流群
		public class ACT_STREAM_GROUP_STRUCT
		{
			//資料流的使用陣列
			public byte[] ACT_STREAM_FL = new byte[MAX_ACT_STREAM];
			/// <summary>
			/// Stream slots indexed by bits 8 to 15 of an act code, with parallel flags that
			/// SCAN_ACT_NUM checks.
			/// </summary>
			public ACT_STREAM_STRUCT[] ACT_STREAM = new ACT_STREAM_STRUCT[MAX_ACT_STREAM];
		}


		//顯示物件

		public class OBJ_STRUCT
		{
			public int CODE;                         // EMPTY=0 , USE=1
			/// <summary>
			/// A master object or an option node. Options share their master's ID and are told
			/// apart by OPTIONS, which is -1 for the master.
			/// </summary>
			public int ID;
			public int OPTIONS;                      //每一個OBJ都可以掛複數的OBJ
			public int SD;                           //目前顯示的動作碼

			public float X;                          //中心點
			public float Y;
			public float X1;                         //轉移時所需
			public float Y1;
			public float X2;
			public float Y2;

			public float SC_X;                         //SCALE
			public float SC_Y;
			public float SC_X1;                        //轉移時所需
			public float SC_Y1;
			public float SC_X2;
			public float SC_Y2;

			public float CEN_X;                       //轉軸
			public float CEN_Y;

			public float RA;                         //航向 , 旋轉
			public float RA1;                        //轉移時所需
			public float RA2;
			public float ADD_RA;                     //持續旋轉增量

			public float R;                           //RGB
			public float G;
			public float B;
			public float A;                           //共計RGBA

			public double NOW_ACT_TIMER_d;             //動作 初始應為0 , 已經過去的動作時間
			public double NOW_MOVE_TIMER_d;            //移動 初始應為0 , 已經過去的移動時間
			/// <summary>
			/// Tween lengths; each tween runs only while its NOW value is below its ALL value.
			/// </summary>
			public double ALL_MOVE_TIMER_d;
			public double NOW_SC_TIMER_d;              //尺寸重調 初始應為0 , 已經過去的尺寸時間
			public double ALL_SC_TIMER_d;
			public double NOW_RA_TIMER_d;              //航向修正 初始應為0 , 已經過去的角度時間
			public double ALL_RA_TIMER_d;

			public int FL;                           //FL1 = auto_del_fl
													 //FL4 = del_system_fl
			public int MENU_FL;                      //FL1 = 菜單
													 //FL2 = keep select fl

			//外部資料
			public UIAtlas ATLAS_p;
			/// <summary>
			/// Image picked by COUNT_ALL_OBJ from the current frame; SHOW_OBJ1 skips the node while
			/// either field is null.
			/// </summary>
			public string SPRING_NAME;


			public ACT_STRUCT ACT_p;                 //正在顯示的動作結構
			public ACT_DRAW_STRUCT ACT_DRAW_p;       //目前的顯示動作內容
			public OBJ_STRUCT NEXT_OPTIONS_p;        //被鏈接到的OPT指標

			//0 常態 1 選取 2 按下 3 DEED
			public int STATE;
			//每個狀態的座標與動作
			public STATE_STRUCT[] STATE_p = new STATE_STRUCT[4];
			//類菜單物件使用 , 記錄被選中的OPTIONS
			//-1表示未選取
			//0~N表示取得哪種OPTION
			public int ANS;
		}


		/// <summary>
		/// Top table level: 4096 group slots indexed by bits 16 to 27 of an act code, with use
		/// flags.
		/// </summary>
		public struct ACT_STREAM_GROUP_HEAD_STRUCT
		{
			//記錄資料流群的使用陣列
			public byte[] ACT_STREAM_GROUP_FL;
			public ACT_STREAM_GROUP_STRUCT[] ACT_STREAM_GROUP;
		}

		/// <summary>
		/// Per-state drawing data: an offset added to an option's position, and the packed act code
		/// shown in that state, 0 for none.
		/// </summary>
		public struct STATE_STRUCT
		{
			public float X;
			public float Y;
			public int SD;
		}
	}
}
