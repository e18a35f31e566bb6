/*
 * Drives a bonus roller display through a frame-counted state machine in Update. m_eAnimState
 * picks the branch, and m_Timer counts frames within the current state. ActiveRoller(true) grows
 * the roller into view, SetRoller stores the three-digit target, and StartRoller spins three units
 * and stops them in a staggered order. Calls to recieveReport are counted in Count, and the third
 * state-2 report begins the close animation. When the close animation ends, the slot-number
 * animation starts one frame later. SlotNumShowOver passes a fixed string to m_CallBack.
 */
using UnityEngine;

namespace Game22
{
	public class BonusRollerMgr : MonoBehaviour
	{
		/// <summary>
		/// Every state except IDLE moves on by one step per Update call, so all the timings below
		/// are in frames, not seconds.
		/// </summary>
		public enum eAnimState
		{
			IDLE,
			Roller_DelayStartUnit,
			Roller_DelayStopUnit,
			Roller_StartShow,
			Roller_StartCloseDelay,
			Roller_StartClose,
			Roller_NumShowDelay,
			Roller_NumShow
		}

		public delegate void m_delegate(string _State);

		/// <summary>
		/// Index 0 shows the hundreds digit of m_TargetNumber, index 1 the tens digit and index 2
		/// the ones digit.
		/// </summary>
		public BonusRollerUnit[] RollerUnit = new BonusRollerUnit[3];

		private BonusRollerMgr.eAnimState m_eAnimState;

		/// <summary>
		/// These working copies are written back to m_Roller's transform on each animated frame,
		/// and ActiveRoller resets both of them.
		/// </summary>
		private Vector3 SetVec3_Scale = Vector3.zero;

		private Vector3 SetVec3_Pos = Vector3.zero;

		public GameObject m_Roller;

		public NumberIconMgr m_ShowIcon;

		public slotNumAnim SlotNumber;

		public SoundMgr m_SoundMgr;

		private int m_Timer;

		public int m_TargetNumber;

		/// <summary>
		/// State-1 and state-2 reports share this counter, and it wraps to 0 after three reports of
		/// either kind.
		/// </summary>
		private int Count;

		public BonusRollerMgr.m_delegate m_CallBack;

		private void Start()
		{
			this.ActiveRoller(false);
			this.SlotNumber.CloseSlotNum();
		}

		private void Update()
		{
			if (this.m_eAnimState == BonusRollerMgr.eAnimState.IDLE)
			{
				return;
			}
			if (this.m_eAnimState == BonusRollerMgr.eAnimState.Roller_DelayStartUnit)
			{
				// The units start 15 frames apart; for example, an m_TargetNumber of 472 gives 4,
				// 7 and 2.
				if (this.m_Timer == 0)
				{
					this.RollerUnit[0].SetRoleState(true, this.m_TargetNumber / 100);
				}
				else if (this.m_Timer == 15)
				{
					this.RollerUnit[1].SetRoleState(true, this.m_TargetNumber % 100 / 10);
				}
				else if (this.m_Timer == 30)
				{
					this.RollerUnit[2].SetRoleState(true, this.m_TargetNumber % 10);
					this.m_Timer = 0;
					this.m_eAnimState = BonusRollerMgr.eAnimState.Roller_DelayStopUnit;
					return;
				}
				this.m_Timer++;
				return;
			}
			if (this.m_eAnimState == BonusRollerMgr.eAnimState.Roller_DelayStopUnit)
			{
				// The timer restarted at 0 when the third unit started, so the units stop 75, 90
				// and 105 frames after that.
				if (this.m_Timer == 75)
				{
					this.RollerUnit[0].SetRoleState(false, 999);
				}
				else if (this.m_Timer == 90)
				{
					this.RollerUnit[1].SetRoleState(false, 999);
				}
				else if (this.m_Timer == 105)
				{
					this.RollerUnit[2].SetRoleState(false, 999);
					this.m_Timer = 0;
					this.m_eAnimState = BonusRollerMgr.eAnimState.IDLE;
					return;
				}
				this.m_Timer++;
				return;
			}
			if (this.m_eAnimState == BonusRollerMgr.eAnimState.Roller_StartShow)
			{
				// Frames 0 to 29 each add 0.033, reaching 0.99 before the snap to exactly 1. From
				// frame 15 on, z also drops by 0.0033 per frame, going from 0.13 to about 0.0805
				// before the snap to 0.08.
				if (this.m_Timer < 30)
				{
					this.SetVec3_Scale.x = this.SetVec3_Scale.x + 0.033f;
					this.SetVec3_Scale.y = this.SetVec3_Scale.y + 0.033f;
					this.SetVec3_Scale.z = this.SetVec3_Scale.z + 0.033f;
					this.m_Roller.transform.localScale = this.SetVec3_Scale;
					if (this.m_Timer >= 15)
					{
						this.SetVec3_Pos.z = this.SetVec3_Pos.z - 0.0033f;
						this.m_Roller.transform.localPosition = this.SetVec3_Pos;
					}
				}
				else
				{
					this.SetVec3_Scale.x = 1f;
					this.SetVec3_Scale.y = 1f;
					this.SetVec3_Scale.z = 1f;
					this.m_Roller.transform.localScale = this.SetVec3_Scale;
					this.SetVec3_Pos.z = 0.08f;
					this.m_Roller.transform.localPosition = this.SetVec3_Pos;
					this.m_SoundMgr.PlaySound(12);
					this.m_Timer = 0;
					this.m_eAnimState = BonusRollerMgr.eAnimState.IDLE;
					return;
				}
				this.m_Timer++;
				return;
			}
			if (this.m_eAnimState == BonusRollerMgr.eAnimState.Roller_StartCloseDelay)
			{
				if (this.m_Timer == 40)
				{
					this.m_Timer = 0;
					this.m_eAnimState = BonusRollerMgr.eAnimState.Roller_StartClose;
					this.m_SoundMgr.PlaySound(16);
					return;
				}
				this.m_Timer++;
				return;
			}
			else
			{
				if (this.m_eAnimState == BonusRollerMgr.eAnimState.Roller_StartClose)
				{
					// Twenty steps of 0.05 take the scale from 1 to 0. On frames 0 to 12, z gains
					// 0.0041 per frame, going from 0.08 to about 0.133 before the snap to 0.13.
					if (this.m_Timer < 20)
					{
						this.SetVec3_Scale.x = this.SetVec3_Scale.x - 0.05f;
						this.SetVec3_Scale.y = this.SetVec3_Scale.y - 0.05f;
						this.SetVec3_Scale.z = this.SetVec3_Scale.z - 0.05f;
						this.m_Roller.transform.localScale = this.SetVec3_Scale;
						if (this.m_Timer <= 12)
						{
							this.SetVec3_Pos.z = this.SetVec3_Pos.z + 0.0041f;
							this.m_Roller.transform.localPosition = this.SetVec3_Pos;
						}
					}
					else
					{
						this.SetVec3_Scale.x = 0f;
						this.SetVec3_Scale.y = 0f;
						this.SetVec3_Scale.z = 0f;
						this.m_Roller.transform.localScale = this.SetVec3_Scale;
						this.SetVec3_Pos.z = 0.13f;
						this.m_Roller.transform.localPosition = this.SetVec3_Pos;
						this.m_Timer = 0;
						// IDLE is set first, and then StartSlotNumShow overrides it with
						// Roller_NumShowDelay.
						this.m_eAnimState = BonusRollerMgr.eAnimState.IDLE;
						this.StartSlotNumShow();
						return;
					}
					this.m_Timer++;
					return;
				}
				if (this.m_eAnimState == BonusRollerMgr.eAnimState.Roller_NumShowDelay)
				{
					// The timer goes from 0 to 1 on the first frame of this state, so the
					// slot-number animation starts on the second frame.
					if (this.m_Timer == 1)
					{
						this.m_Timer = 0;
						this.SlotNumber.StartSlotNumAnim();
						this.m_eAnimState = BonusRollerMgr.eAnimState.IDLE;
						return;
					}
					this.m_Timer++;
				}
				return;
			}
		}

		/// <summary>
		/// The roller is always collapsed to zero scale at z 0.13 first; only a true argument
		/// starts the grow animation.
		/// </summary>
		public void ActiveRoller(bool _State)
		{
			this.SetVec3_Scale.x = 0f;
			this.SetVec3_Scale.y = 0f;
			this.SetVec3_Scale.z = 0f;
			this.m_Roller.transform.localScale = this.SetVec3_Scale;
			this.SetVec3_Pos.x = 0f;
			this.SetVec3_Pos.y = 0f;
			this.SetVec3_Pos.z = 0.13f;
			this.m_Roller.transform.localPosition = this.SetVec3_Pos;
			this.m_Roller.SetActive(_State);
			if (_State)
			{
				this.m_eAnimState = BonusRollerMgr.eAnimState.Roller_StartShow;
			}
		}

		public void SetRoller(int _IconNum, int _IconArray)
		{
			// The icon receives _IconNum plus one, while the same _IconArray value feeds both the
			// roller digits and the slot number.
			this.m_ShowIcon.SetIcon(_IconNum + 1);
			this.m_TargetNumber = _IconArray;
			this.SlotNumber.SetShowSlotNum(_IconArray);
		}

		public void StartRoller()
		{
			this.m_eAnimState = BonusRollerMgr.eAnimState.Roller_DelayStartUnit;
			// Count is cleared here so that report counting starts fresh for each spin.
			this.Count = 0;
			this.m_Timer = 0;
		}

		public void recieveReport(int _state)
		{
			// Each state-1 report plays sound 13, and the first report of each set of three also
			// plays sound 14.
			if (_state == 1)
			{
				this.Count++;
				this.m_SoundMgr.PlaySound(13);
				if (this.Count == 1)
				{
					this.m_SoundMgr.PlaySound(14);
				}
				if (this.Count == 3)
				{
					this.Count = 0;
				}
				return;
			}
			// The third state-2 report moves the roller into the 40-frame close delay; reports
			// with any other _state are ignored.
			if (_state == 2)
			{
				this.Count++;
				this.m_SoundMgr.PlaySound(15);
				if (this.Count == 3)
				{
					this.Count = 0;
					this.m_eAnimState = BonusRollerMgr.eAnimState.Roller_StartCloseDelay;
				}
				return;
			}
		}

		private void StartSlotNumShow()
		{
			this.m_eAnimState = BonusRollerMgr.eAnimState.Roller_NumShowDelay;
		}

		public void SlotNumShowOver()
		{
			// Nothing happens when no callback is assigned.
			if (this.m_CallBack != null)
			{
				this.m_CallBack("HG_RollerAnimOver");
			}
		}
	}
}
