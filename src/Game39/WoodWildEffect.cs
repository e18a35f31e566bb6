/*
 * Drives three cannon-and-cover units under bottom_group. It sets Animator triggers for the covers
 * and cannons and makes eased cannon turns through CannonMove, using angles from per-cannon
 * tables. Init caches every reference and must run first. L binds to bottom, C to bottom1 and R to
 * bottom2, the same order as fuse indices 0, 1 and 2.
 */
using UnityEngine;

namespace Game39
{
	public class WoodWildEffect : MonoBehaviour
	{
		private Transform bottom;
		private Transform bottom1;
		private Transform bottom2;

		private Animator cannonAniC;
		private Animator cannonAniR;
		private Animator cannonAniL;

		private Animator doorC;
		private Animator doorR;
		private Animator doorL;


		private CannonMove cannonMoveC;
		private CannonMove cannonMoveR;
		private CannonMove cannonMoveL;


		/// <summary>
		/// Each table holds 20 angles in degrees, and one index read across the three tables aims
		/// all the cannons. For example, index 1 gives L -50, C -30 and R 0. An index outside 0 to
		/// 19 throws.
		/// </summary>
		private int[] cannonAngleL = new int[]
		{
			0,-50,55,0,-45,
			-70,-75,90,0,0,
			0,-90,120,180,0,
			-115,-110,180,-140,-130
		};
		private int[] cannonAngleC = new int[]
		{
			30,-30,60,45,0,
			-50,-65,90,0,0,
			0,-90,110,120,0,
			-120,-110,140,180,-140
		};
		private int[] cannonAngleR = new int[]
		{
			50,0,75,70,45,
			0,-60,90,0,0,
			0,-90,110,110,0,
			180,-120,125,135,180
		};

		public void Init()
		{
			bottom = transform.Find("bottom_group/bottom");
			bottom1 = transform.Find("bottom_group/bottom1");
			bottom2 = transform.Find("bottom_group/bottom2");

			cannonAniL = bottom.Find("cannon").GetComponent<Animator>();
			cannonAniC = bottom1.Find("cannon").GetComponent<Animator>();
			cannonAniR = bottom2.Find("cannon").GetComponent<Animator>();

			doorL = bottom.Find("wooodcover/cover_pos").GetComponent<Animator>();
			doorC = bottom1.Find("wooodcover/cover_pos").GetComponent<Animator>();
			doorR = bottom2.Find("wooodcover/cover_pos").GetComponent<Animator>();

			cannonMoveC = cannonAniC.transform.GetComponent<CannonMove>();
			cannonMoveR = cannonAniR.transform.GetComponent<CannonMove>();
			cannonMoveL = cannonAniL.transform.GetComponent<CannonMove>();
		}

		/// <summary>
		/// Re-enables the cover Animators that Reset turned off, before triggering them.
		/// </summary>
		public void CoverOpenPlay()
		{
			doorL.enabled = true;
			doorC.enabled = true;
			doorR.enabled = true;

			doorL.SetTrigger("tCoverOpen");
			doorC.SetTrigger("tCoverOpen");
			doorR.SetTrigger("tCoverOpen");
		}

		public void CoverLClosePlay()
		{
			doorL.SetTrigger("tCoverClose");
		}
		public void CoverCClosePlay()
		{
			doorC.SetTrigger("tCoverClose");
		}
		public void CoverRClosePlay()
		{
			doorR.SetTrigger("tCoverClose");
		}

		/// <summary>
		/// Likewise turns the cannon Animators back on after Reset before triggering them.
		/// </summary>
		public void CannonStartPaly()
		{
			cannonAniL.enabled = true;
			cannonAniC.enabled = true;
			cannonAniR.enabled = true;

			cannonAniL.SetTrigger("tStart");
			cannonAniC.SetTrigger("tStart");
			cannonAniR.SetTrigger("tStart");
		}

		public void CannonFuzePaly(int index)
		{
			// Any index other than 0, 1 or 2 sets no trigger.
			if (index == 0)
			{
				cannonAniL.SetTrigger("tFuze");
			}
			else if (index == 1)
			{
				cannonAniC.SetTrigger("tFuze");
			}
			else if (index == 2)
			{
				cannonAniR.SetTrigger("tFuze");
			}
		}

		
		/// <summary>
		/// Index 0 is not zero in every table: this turns L to 0, C to 30 and R to 50.
		/// CannonMove.Reset is what zeroes an angle.
		/// </summary>
		public void CannonResetPos()
		{
			CannonLMove(0);
			CannonCMove(0);
			CannonRMove(0);
		}

		public void CannonLOutPaly()
		{
			cannonAniL.SetTrigger("tOut");
		}
		public void CannonCOutPaly()
		{
			cannonAniC.SetTrigger("tOut");
		}
		public void CannonROutPaly()
		{
			cannonAniR.SetTrigger("tOut");
		}

		/// <summary>
		/// Leaves all six Animators off until CoverOpenPlay or CannonStartPaly re-enables them. It
		/// zeroes each cannon angle at once, with no eased turn or stop sound.
		/// </summary>
		public void Reset()
		{
			doorL.enabled = false;
			doorC.enabled = false;
			doorR.enabled = false;

			cannonAniC.enabled = false;
			cannonAniR.enabled = false;
			cannonAniL.enabled = false;


			cannonMoveL.Reset();
			cannonMoveC.Reset();
			cannonMoveR.Reset();
		}


		// 캐논 좌
		public void CannonLMove(int index)
		{
			// GetCannonLMoveState stays true until the turn ends, and is not set true if the
			// cannon already sits at that angle.
			cannonMoveL.AniPlay(cannonAngleL[index]);
		}
		public bool GetCannonLMoveState()
		{
			return cannonMoveL.GetAniState();
		}

		public void CannonLFirePaly()
		{
			cannonAniL.SetTrigger("tFire");
		}

		// 캐논 중
		public void CannonCMove(int index)
		{
			cannonMoveC.AniPlay(cannonAngleC[index]);
		}
		public bool GetCannonCMoveState()
		{
			return cannonMoveC.GetAniState();
		}

		public void CannonCFirePaly()
		{
			cannonAniC.SetTrigger("tFire");
		}

		// 캐논 우
		public void CannonRMove(int index)
		{
			cannonMoveR.AniPlay(cannonAngleR[index]);
		}
		public bool GetCannonRMoveState()
		{
			return cannonMoveR.GetAniState();
		}
		public void CannonRFirePaly()
		{
			cannonAniR.SetTrigger("tFire");
		}
	}
}
