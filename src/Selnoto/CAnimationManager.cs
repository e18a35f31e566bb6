/*
 * Static layout values for the rings; CItem.init subtracts 607 from the per-ring ROLL_ITEM_Y
 * values to get each ring's arc radius.
 */
using UnityEngine;

namespace Selnoto
{
	public class CAnimationManager : MonoBehaviour
	{
		public static int ROLLCENTER_X = 0;
		public static int ROLLCENTER_Y;
		public static int ROLL_DEPTH;
		public static int GEM_MOVE_DEPTH;
		public static float[] ROLL_ITEM_Y = {472.0f, 397.0f, 324.0f, 250.0f, 176.0f};
		
		
		public CAnimationManager ()
		{
		}
	}
}
