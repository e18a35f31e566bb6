/*
 * Drives one bonus-board cube through frame-counted animations. Update is a state machine: it
 * advances a per-frame timer, moves or wobbles the transform, and swaps icons and materials
 * through the CubeIconMgr found on the same object. It reports the end of each phase by calling
 * m_CallBack with a string tag. The public Start methods and SpinToBoom each arm a state with its
 * target position, duration and speed, and Update runs until the state returns to IDLE. Values set
 * beforehand through SetGridState, SetPosState and SetNowPos decide the nudge axis and which cover
 * branches run.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Game22
{
	public class CubeBonusUnit : MonoBehaviour
	{
		/// <summary>
		/// Receives the status tag that Update raises when a phase finishes, such as
		/// "BG_CubeBoomRoundOver".
		/// </summary>
		public delegate void m_delegate(string _State);

		/// <summary>
		/// All timing in these states is counted in Update calls (frames), not seconds.
		/// </summary>
		public enum eAnimState
		{
			IDLE = 0,
			BG_uWaitTopBoom = 1,
			BG_uTopBoomOverDelay = 2,
			BG_uTopCubeRaise = 3,
			BG_uCubeBoom_State01 = 4,
			BG_uCubeBoom_State02 = 5,
			BG_uCubeBoom_State03 = 6,
			BG_uCubeBoom_State04 = 7,
			BG_uCubeCover_State01 = 8,
			BG_uCubeCover_State02 = 9,
			BG_uCubeCover_State03 = 10,
			BG_uCubeCover_State04 = 11,
			BG_uCubeThunderHG_State01 = 12,
			BG_uCubeThunderHG_State02 = 13
		}

		private Vector3 m_vSetEffectVec = Vector3.zero;

		private Vector3 m_TempVec = Vector3.zero;

		private Vector3 m_vInitPos = Vector3.zero;

		private Vector3 m_vTargetPos = Vector3.zero;

		/// <summary>
		/// Defaults to IDLE, which makes Update return at once until a Start method sets another
		/// state.
		/// </summary>
		private CubeBonusUnit.eAnimState m_eAnimState;

		public GameObject ThunderPrefab;

		private Transform m_Myself;

		public SoundMgr m_SoundMgr;

		private CubeIconMgr m_IconMgr;

		private GameObject m_BoomEffect;

		private GameObject m_Frame;

		private GameObject m_Thunder;

		/// <summary>
		/// Direction code: 1 nudges along -z, 2 along +x, 3 along +z and 4 along -x; any other
		/// value adds no nudge. ShakeEffect also accepts 5 for the vertical axis.
		/// </summary>
		private int m_iDirectionState;

		/// <summary>
		/// StartBoom sets this to 1; in the cover states, 1 means hold still during State01, then
		/// move home and shake vertically in State03 and State04.
		/// </summary>
		private int m_iPosState;

		private int m_iAnimTime;

		private int m_iTimer;

		private bool isLastThunder;

		/// <summary>
		/// Frames to wait before the thunder timeline starts: three per delay step.
		/// </summary>
		private int HG_Delay;

		private int m_iTargetIcon;

		/// <summary>
		/// Face index passed to the icon manager by ChangeTargetMat and by the icon swaps in the
		/// boom and thunder states.
		/// </summary>
		private int m_iIconPos;

		private int m_iNextIcon;

		/// <summary>
		/// With m_iTempY, sets the rest rotation: x = m_iTempX * 180 degrees and y = m_iTempY * -90
		/// degrees.
		/// </summary>
		private int m_iTempX;

		private int m_iTempY;

		/// <summary>
		/// Angular step of the boom wobble; it ramps by 30 per frame up to 120.
		/// </summary>
		private float m_fBoomShakeSpeed;

		/// <summary>
		/// Degrees of phase added per frame. The shake states last 360 / m_fShakeSpeed frames,
		/// exactly one sine cycle; a speed of 12 gives 30 frames.
		/// </summary>
		public float m_fShakeSpeed;

		public float i_Radius;

		/// <summary>
		/// Shake phase in degrees, kept within 0 to 360.
		/// </summary>
		private float m_Nowdeg;

		/// <summary>
		/// Distance moved per frame, derived from distance divided by duration so that the move
		/// ends on time.
		/// </summary>
		private float m_fMoveSpeed;

		public m_delegate m_CallBack;

		private int SetIndexI;

		/// <summary>
		/// Scratch storage for MoveTowards, kept as fields instead of locals.
		/// </summary>
		private Vector3 DistanceVec3 = Vector3.zero;

		private float Magnitude;

		public int TargetIcon
		{
			get
			{
				return this.m_iTargetIcon;
			}
			set
			{
				this.m_iTargetIcon = value;
			}
		}

		/// <summary>
		/// Records the starting local position as home (m_vInitPos), which raise, boom and cover
		/// targets are measured from; SetInitPos can replace it later.
		/// </summary>
		private void Awake()
		{
			this.m_Myself = base.transform;
			this.m_IconMgr = this.m_Myself.GetComponent<CubeIconMgr>();
			this.m_vInitPos = this.m_Myself.localPosition;
		}

		private void Update()
		{
			if (this.m_eAnimState == CubeBonusUnit.eAnimState.IDLE)
			{
				return;
			}
			if (this.m_eAnimState == CubeBonusUnit.eAnimState.BG_uWaitTopBoom)
			{
				// If m_iAnimTime is 20, frames 0 to 19 wobble, frame 20 shows the effect and
				// starts its hide timer, and frame 21 settles the cube.
				if (this.m_iTimer >= this.m_iAnimTime)
				{
					if (this.m_iTimer == this.m_iAnimTime)
					{
						this.m_BoomEffect.SetActive(true);
						base.StartCoroutine(this.CloseBoomEffect());
					}
					else
					{
						this.m_eAnimState = CubeBonusUnit.eAnimState.BG_uTopBoomOverDelay;
						this.m_iTimer = 0;
						this.m_Nowdeg = 0f;
						this.m_TempVec.x = 0f;
						// Face 0 shows the chosen icon; faces 1 to 5 get random icons 0 to 5,
						// because Random.Range with ints excludes its upper bound.
						this.m_TempVec.y = this.m_iTempY * -90;
						this.m_IconMgr.SetIcon(0, this.TargetIcon);
						this.m_IconMgr.SetIcon(1, UnityEngine.Random.Range(0, 6));
						this.m_IconMgr.SetIcon(2, UnityEngine.Random.Range(0, 6));
						this.m_IconMgr.SetIcon(3, UnityEngine.Random.Range(0, 6));
						this.m_IconMgr.SetIcon(4, UnityEngine.Random.Range(0, 6));
						this.m_IconMgr.SetIcon(5, UnityEngine.Random.Range(0, 6));
						this.m_Myself.localEulerAngles = this.m_TempVec;
						this.m_Myself.localPosition = this.m_vTargetPos;
						return;
					}
				}
				else
				{
					this.BoomShakeEffect();
				}
				this.m_iTimer++;
			}
			else if (this.m_eAnimState == CubeBonusUnit.eAnimState.BG_uTopBoomOverDelay)
			{
				// Holds for about 31 frames after the settle before reporting.
				if (this.m_iTimer > 30)
				{
					this.m_eAnimState = CubeBonusUnit.eAnimState.IDLE;
					this.m_iTimer = 0;
					if (this.m_CallBack != null)
					{
						this.m_CallBack("BG_TopPanelBoomOver");
					}
					return;
				}
				this.m_iTimer++;
			}
			else if (this.m_eAnimState == CubeBonusUnit.eAnimState.BG_uTopCubeRaise)
			{
				if (this.m_iTimer >= this.m_iAnimTime)
				{
					// Snapping to the target absorbs any gap left by rounding in the per-frame
					// speed.
					this.m_Myself.localPosition = this.m_vTargetPos;
					this.m_iTimer = 0;
					this.m_eAnimState = CubeBonusUnit.eAnimState.IDLE;
					if (this.m_CallBack != null)
					{
						this.m_CallBack("BG_TopPanelRaiseOver");
					}
					return;
				}
				this.m_Myself.localPosition = this.MoveTowards(this.m_Myself.localPosition, this.m_vTargetPos, this.m_fMoveSpeed);
				this.m_iTimer++;
			}
			else if (this.m_eAnimState == CubeBonusUnit.eAnimState.BG_uCubeBoom_State01)
			{
				// Waits 5 frames, then switches the target face to material 2 and shows the frame
				// object.
				if (this.m_iTimer == 5)
				{
					this.ChangeTargetMat(2);
					this.m_Frame.SetActive(true);
					this.m_eAnimState = CubeBonusUnit.eAnimState.BG_uCubeBoom_State02;
					this.m_iTimer = 0;
				}
				else
				{
					this.m_iTimer++;
				}
			}
			else if (this.m_eAnimState == CubeBonusUnit.eAnimState.BG_uCubeBoom_State02)
			{
				// Wobbles for m_iAnimTime frames, then snaps rotation and position, hides the
				// frame and plays the effect. It puts the icon chosen by SetNextIcon on the target
				// face.
				if (this.m_iTimer >= this.m_iAnimTime)
				{
					this.m_eAnimState = CubeBonusUnit.eAnimState.BG_uCubeBoom_State03;
					this.m_iTimer = 0;
					this.m_Nowdeg = 0f;
					this.m_Frame.SetActive(false);
					this.m_BoomEffect.SetActive(true);
					base.StartCoroutine(this.CloseBoomEffect());
					this.m_TempVec.x = this.m_iTempX * 180;
					this.m_TempVec.y = this.m_iTempY * -90;
					this.m_Myself.localEulerAngles = this.m_TempVec;
					this.m_Myself.localPosition = this.m_vTargetPos;
					this.m_IconMgr.SetIcon(this.m_iIconPos, this.m_iNextIcon);
					this.TargetIcon = this.m_iNextIcon;
					if (this.m_CallBack != null)
					{
						this.m_CallBack("BG_CubeBoomEffectPlay");
					}
					return;
				}
				else
				{
					this.BoomShakeEffect();
				}
				this.m_iTimer++;
			}
			else if (this.m_eAnimState == CubeBonusUnit.eAnimState.BG_uCubeBoom_State03)
			{
				// Five frames after the burst, restores material 1 on the target face.
				if (this.m_iTimer == 5)
				{
					this.ChangeTargetMat(1);
					this.m_eAnimState = CubeBonusUnit.eAnimState.BG_uCubeBoom_State04;
					this.m_iTimer = 0;
				}
				else
				{
					this.m_iTimer++;
				}
			}
			else if (this.m_eAnimState == CubeBonusUnit.eAnimState.BG_uCubeBoom_State04)
			{
				// Holds for about 16 more frames before ending the boom round.
				if (this.m_iTimer > 15)
				{
					this.m_eAnimState = CubeBonusUnit.eAnimState.IDLE;
					this.m_iTimer = 0;
					if (this.m_CallBack != null)
					{
						this.m_CallBack("BG_CubeBoomRoundOver");
					}
				}
				else
				{
					this.m_iTimer++;
				}
			}
			else if (this.m_eAnimState == CubeBonusUnit.eAnimState.BG_uCubeCover_State01)
			{
				// When m_iPosState is not 1, this state moves toward the nudged target from
				// StartMoveCube, then shakes in State02. When m_iPosState is 1, it only waits and
				// goes idle. Both paths send BG_CubeThisMoveOver.
				if (this.m_iTimer >= this.m_iAnimTime)
				{
					if (this.m_iPosState != 1)
					{
						this.m_eAnimState = CubeBonusUnit.eAnimState.BG_uCubeCover_State02;
						this.m_Myself.localPosition = this.m_vTargetPos;
						this.m_iAnimTime = (int)(360f / this.m_fShakeSpeed);
					}
					else
					{
						this.m_eAnimState = CubeBonusUnit.eAnimState.IDLE;
					}
					this.m_iTimer = 0;
					if (this.m_CallBack != null)
					{
						this.m_CallBack("BG_CubeThisMoveOver");
					}
				}
				else
				{
					if (this.m_iPosState != 1)
					{
						this.m_Myself.localPosition = this.MoveTowards(this.m_Myself.localPosition, this.m_vTargetPos, this.m_fMoveSpeed);
					}
					this.m_iTimer++;
				}
			}
			else if (this.m_eAnimState == CubeBonusUnit.eAnimState.BG_uCubeCover_State02)
			{
				// Ends without a callback; only the phase and position are reset.
				if (this.m_iTimer >= this.m_iAnimTime)
				{
					this.m_Myself.localPosition = this.m_vTargetPos;
					this.m_iTimer = 0;
					this.m_eAnimState = CubeBonusUnit.eAnimState.IDLE;
					this.m_Nowdeg = 0f;
				}
				else
				{
					this.ShakeEffect(this.m_iDirectionState);
					this.m_iTimer++;
				}
			}
			else if (this.m_eAnimState == CubeBonusUnit.eAnimState.BG_uCubeCover_State03)
			{
				// When m_iPosState is 1, the cube moves back home, then shakes vertically in
				// State04 before reporting. Otherwise it only waits and reports BG_CubeCoverOver
				// at once.
				if (this.m_iTimer >= this.m_iAnimTime)
				{
					this.m_Myself.localPosition = this.m_vTargetPos;
					this.m_iTimer = 0;
					if (this.m_iPosState == 1)
					{
						this.m_eAnimState = CubeBonusUnit.eAnimState.BG_uCubeCover_State04;
						this.m_iAnimTime = (int)(360f / this.m_fShakeSpeed);
					}
					else
					{
						this.m_eAnimState = CubeBonusUnit.eAnimState.IDLE;
						if (this.m_CallBack != null)
						{
							this.m_CallBack("BG_CubeCoverOver");
						}
					}
				}
				else
				{
					if (this.m_iPosState == 1)
					{
						this.m_Myself.localPosition = this.MoveTowards(this.m_Myself.localPosition, this.m_vTargetPos, this.m_fMoveSpeed);
					}
					this.m_iTimer++;
				}
			}
			else if (this.m_eAnimState == CubeBonusUnit.eAnimState.BG_uCubeCover_State04)
			{
				if (this.m_iTimer >= this.m_iAnimTime)
				{
					this.m_Myself.localPosition = this.m_vTargetPos;
					// Resetting to 0 makes the next StartMoveCube take the nudge branch.
					this.m_iPosState = 0;
					this.m_iTimer = 0;
					this.m_eAnimState = CubeBonusUnit.eAnimState.IDLE;
					this.m_Nowdeg = 0f;
					if (this.m_CallBack != null)
					{
						this.m_CallBack("BG_CubeCoverOver");
					}
				}
				else
				{
					this.ShakeEffect(5);
					this.m_iTimer++;
				}
			}
			else if (this.m_eAnimState == CubeBonusUnit.eAnimState.BG_uCubeThunderHG_State01)
			{
				// The check uses ==, so it relies on the timer starting at 0, which
				// StartTranPosIcon_HG ensures.
				if (this.m_iTimer == this.HG_Delay)
				{
					this.m_eAnimState = CubeBonusUnit.eAnimState.BG_uCubeThunderHG_State02;
					this.m_iTimer = 0;
				}
				else
				{
					this.m_iTimer++;
				}
			}
			else if (this.m_eAnimState == CubeBonusUnit.eAnimState.BG_uCubeThunderHG_State02)
			{
				// Timeline: frame 15 shows the thunder and plays sound 32. Frame 40 settles the
				// rotation, plays the burst, material and icon change. Frame 75 destroys the
				// thunder and reports. Each branch increments the timer, so frames 15 and 40 fire
				// only once.
				if (this.m_iTimer == 15)
				{
					this.m_Thunder.SetActive(true);
					this.m_SoundMgr.PlaySound(32);
					this.m_iTimer++;
				}
				else if (this.m_iTimer == 40)
				{
					this.m_Nowdeg = 0f;
					this.m_TempVec.x = this.m_iTempX * 180;
					this.m_TempVec.y = this.m_iTempY * -90;
					this.m_Myself.localEulerAngles = this.m_TempVec;
					this.m_BoomEffect.SetActive(true);
					if (!this.isLastThunder)
					{
						this.m_SoundMgr.PlaySound(17);
					}
					else
					{
						this.m_SoundMgr.PlaySound(18);
					}
					base.StartCoroutine(this.CloseBoomEffect());
					this.ChangeTargetMat(3);
					this.m_IconMgr.SetIcon(this.m_iIconPos, this.TargetIcon);
					this.m_iTimer++;
				}
				else if (this.m_iTimer < 75)
				{
					this.m_iTimer++;
				}
				else
				{
					this.m_eAnimState = CubeBonusUnit.eAnimState.IDLE;
					this.m_iTimer = 0;
					UnityEngine.Object.Destroy(this.m_Thunder);
					if (this.m_CallBack != null)
					{
						this.m_CallBack("HG_TransEffectOver");
					}
				}
			}
		}

		/// <summary>
		/// Lowers the target by one side length below home. m_iTimer is not reset here; each state
		/// sets it to 0 on reaching IDLE.
		/// </summary>
		public void SpinToBoom(float _SideLength, int _AnimTime, GameObject _EffectCube, int _Icon)
		{
			this.m_eAnimState = CubeBonusUnit.eAnimState.BG_uWaitTopBoom;
			this.m_iAnimTime = _AnimTime;
			this.m_fBoomShakeSpeed = 0f;
			this.m_vTargetPos = this.m_vInitPos;
			this.m_BoomEffect = _EffectCube;
			this.m_vTargetPos.y = this.m_vInitPos.y - _SideLength;
			this.TargetIcon = _Icon;
		}

		public void TopPanelRaise(int _AnimTime, int _Icon = 0)
		{
			this.m_eAnimState = CubeBonusUnit.eAnimState.BG_uTopCubeRaise;
			this.m_iAnimTime = _AnimTime;
			this.m_vTargetPos = this.m_vInitPos;
			// Speed spreads the remaining distance over the frames: 0.5 units over 25 frames gives
			// 0.02 per frame.
			this.m_fMoveSpeed = Vector3.Distance(this.m_Myself.localPosition, this.m_vTargetPos) / this.m_iAnimTime;
		}

		/// <summary>
		/// Arms the boom sequence with m_iPosState 1. The target is home lowered by the side
		/// length, plus the 0.1 nudge along the grid direction.
		/// </summary>
		public void StartBoom(float _SideLength, int _BoomTime, GameObject _EffectCube, GameObject _Frame)
		{
			this.m_eAnimState = CubeBonusUnit.eAnimState.BG_uCubeBoom_State01;
			this.m_iPosState = 1;
			this.m_iAnimTime = _BoomTime;
			this.m_fBoomShakeSpeed = 0f;
			this.m_BoomEffect = _EffectCube;
			this.m_Frame = _Frame;
			this.m_vTargetPos = this.m_vInitPos;
			this.m_vTargetPos.y = this.m_vInitPos.y - _SideLength;
			if (this.m_iDirectionState == 1)
			{
				this.m_vTargetPos.z -= 0.1f;
			}
			else if (this.m_iDirectionState == 2)
			{
				this.m_vTargetPos.x += 0.1f;
			}
			else if (this.m_iDirectionState == 3)
			{
				this.m_vTargetPos.z += 0.1f;
			}
			else if (this.m_iDirectionState == 4)
			{
				this.m_vTargetPos.x -= 0.1f;
			}
		}

		/// <summary>
		/// With m_iPosState 1, the cube waits _MoveTime frames with zero speed. Otherwise the
		/// target is the current position nudged 0.1, so _MoveTime 10 gives 0.01 per frame. A
		/// fractional time is truncated for the frame count only, and the final snap covers the
		/// shortfall.
		/// </summary>
		public void StartMoveCube(float _MoveTime)
		{
			this.m_eAnimState = CubeBonusUnit.eAnimState.BG_uCubeCover_State01;
			if (m_iPosState == 1)
			{
				m_fMoveSpeed = 0;
				m_iAnimTime = (int)_MoveTime;
			}
			else
			{
				this.CalculateState();
				this.m_iAnimTime = (int)_MoveTime;
				this.m_fMoveSpeed = Vector3.Distance(this.m_Myself.localPosition, this.m_vTargetPos) / _MoveTime;
			}
		}

		/// <summary>
		/// Returns home in 80% of the given time, truncated: _MoveTime 20 gives 16 frames.
		/// </summary>
		public void StartCoverCube(float _MoveTime)
		{
			this.m_eAnimState = CubeBonusUnit.eAnimState.BG_uCubeCover_State03;
			this.m_vTargetPos = this.m_vInitPos;
			this.m_iAnimTime = (int)(_MoveTime * 0.8f);
			this.m_fMoveSpeed = Vector3.Distance(this.m_Myself.localPosition, this.m_vTargetPos) / this.m_iAnimTime;
		}

		public void StartChangeMat_HG(int _state)
		{
			this.ChangeTargetMat(_state);
		}

		/// <summary>
		/// Instantiates the thunder under the cube's parent and places it from m_vTargetPos, so it
		/// uses whatever target the last Start method left. It stays hidden until frame 15 of
		/// State02. SetLastThunder must be called after this, because this method clears the flag.
		/// </summary>
		public void StartTranPosIcon_HG(int _TargetIcon, int _DelayState, GameObject _EffectCube)
		{
			this.m_eAnimState = CubeBonusUnit.eAnimState.BG_uCubeThunderHG_State01;
			this.m_BoomEffect = _EffectCube;
			this.HG_Delay = _DelayState * 3;
			this.m_iTimer = 0;
			this.m_Thunder = UnityEngine.Object.Instantiate<GameObject>(this.ThunderPrefab, Vector3.zero, Quaternion.identity);
			this.m_Thunder.transform.parent = base.transform.parent;
			this.SetEffectTranform("Thunder");
			this.m_Thunder.SetActive(false);
			this.TargetIcon = _TargetIcon;
			this.isLastThunder = false;
		}

		public void SetLastThunder()
		{
			this.isLastThunder = true;
		}

		/// <summary>
		/// The step grows 30, 60, 90, 120 and then stays at 120. The rotation traces a circle of 1
		/// degree around the rest angle.
		/// </summary>
		private void BoomShakeEffect()
		{
			if (this.m_fBoomShakeSpeed < 120f)
			{
				this.m_fBoomShakeSpeed += 30f;
			}
			else
			{
				this.m_fBoomShakeSpeed = 120f;
			}
			this.m_Nowdeg += this.m_fBoomShakeSpeed;
			// A single subtraction is enough, because the step never exceeds 120.
			if (this.m_Nowdeg >= 360f)
			{
				this.m_Nowdeg -= 360f;
			}
			this.m_TempVec.x = this.m_iTempX * 180 + 1f * Mathf.Sin(this.m_Nowdeg * Mathf.Deg2Rad);
			this.m_TempVec.y = this.m_iTempY * -90 + 1f * Mathf.Cos(this.m_Nowdeg * Mathf.Deg2Rad);
			this.m_Myself.localEulerAngles = this.m_TempVec;
		}

		/// <summary>
		/// Offsets the cube from m_vTargetPos along the chosen axis by i_Radius times the sine of
		/// the phase. After a full cycle it is back on the target. An unknown direction leaves it
		/// on the target.
		/// </summary>
		private void ShakeEffect(int _direction)
		{
			this.m_Nowdeg += this.m_fShakeSpeed;
			if (this.m_Nowdeg >= 360f)
			{
				this.m_Nowdeg -= 360f;
			}
			this.m_TempVec = this.m_vTargetPos;
			if (_direction == 5)
			{
				this.m_TempVec.y += this.i_Radius * Mathf.Sin(this.m_Nowdeg * Mathf.Deg2Rad);
			}
			else if (_direction == 1)
			{
				this.m_TempVec.z -= this.i_Radius * Mathf.Sin(this.m_Nowdeg * Mathf.Deg2Rad);
			}
			else if (_direction == 2)
			{
				this.m_TempVec.x += this.i_Radius * Mathf.Sin(this.m_Nowdeg * Mathf.Deg2Rad);
			}
			else if (_direction == 3)
			{
				this.m_TempVec.z += this.i_Radius * Mathf.Sin(this.m_Nowdeg * Mathf.Deg2Rad);
			}
			else if (_direction == 4)
			{
				this.m_TempVec.x -= this.i_Radius * Mathf.Sin(this.m_Nowdeg * Mathf.Deg2Rad);
			}
			this.m_Myself.localPosition = this.m_TempVec;
		}

		/// <summary>
		/// Puts the same icon on all six faces, indices 0 to 5.
		/// </summary>
		public void SetBonusIcon(int _Icon)
		{
			this.SetIndexI = 0;
			while (this.SetIndexI < 6)
			{
				this.m_IconMgr.SetIcon(this.SetIndexI, _Icon);
				this.SetIndexI++;
			}
		}

		/// <summary>
		/// Stored only; it is applied when boom State02 finishes.
		/// </summary>
		public void SetNextIcon(int _NextIcon)
		{
			this.m_iNextIcon = _NextIcon;
		}

		private void ChangeTargetMat(int _MatNum)
		{
			this.m_IconMgr.SetMat(this.m_iIconPos, _MatNum);
		}

		/// <summary>
		/// The nudge is measured from the current position, not home, so repeated moves accumulate
		/// 0.1 each.
		/// </summary>
		private void CalculateState()
		{
			this.m_vTargetPos = this.m_Myself.localPosition;
			if (this.m_iDirectionState == 1)
			{
				this.m_vTargetPos.z -= 0.1f;
			}
			else if (this.m_iDirectionState == 2)
			{
				this.m_vTargetPos.x += 0.1f;
			}
			else if (this.m_iDirectionState == 3)
			{
				this.m_vTargetPos.z += 0.1f;
			}
			else if (this.m_iDirectionState == 4)
			{
				this.m_vTargetPos.x -= 0.1f;
			}
		}

		public void SetNowPos(Vector3 _vec, int _PosState = 0)
		{
			this.m_Myself.localPosition = _vec;
			this.m_iPosState = _PosState;
		}

		public void SetPosState(int _PosState)
		{
			this.m_iPosState = _PosState;
		}

		public void SetGridState(int _DirectionNum)
		{
			this.m_iDirectionState = _DirectionNum;
		}

		public void SetInitPos(Vector3 _vec)
		{
			this.m_vInitPos = _vec;
		}

		public Vector3 GetInitPos()
		{
			return this.m_vInitPos;
		}

		/// <summary>
		/// Only "Thunder" is handled: it sits above the target at height 0.051, with zero rotation
		/// and a uniform scale of 0.075.
		/// </summary>
		private void SetEffectTranform(string _kinds)
		{
			if (_kinds == "Thunder")
			{
				this.m_vSetEffectVec = this.m_vTargetPos;
				this.m_vSetEffectVec.y = 0.051f;
				this.m_Thunder.transform.localPosition = this.m_vSetEffectVec;
				this.m_vSetEffectVec.x = 0f;
				this.m_vSetEffectVec.y = 0f;
				this.m_vSetEffectVec.z = 0f;
				this.m_Thunder.transform.localEulerAngles = this.m_vSetEffectVec;
				this.m_vSetEffectVec.x = 0.075f;
				this.m_vSetEffectVec.y = 0.075f;
				this.m_vSetEffectVec.z = 0.075f;
				this.m_Thunder.transform.localScale = this.m_vSetEffectVec;
			}
		}

		/// <summary>
		/// Reads m_BoomEffect after 1.2 scaled seconds, so if a later call has replaced that field
		/// in the meantime, the newer object is the one hidden.
		/// </summary>
		private IEnumerator CloseBoomEffect()
		{
			yield return new WaitForSeconds(1.2f);
			m_BoomEffect.SetActive(false);
		}

		/// <summary>
		/// Steps up to maxDistanceDelta toward the target and returns the target once within reach.
		/// The zero check avoids dividing by zero. A distance of 0.3 with a step of 0.1 moves 0.1
		/// along the unit direction.
		/// </summary>
		public Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			this.DistanceVec3 = target - current;
			this.Magnitude = this.DistanceVec3.magnitude;
			if (this.Magnitude <= maxDistanceDelta || this.Magnitude == 0f)
			{
				return target;
			}
			return current + this.DistanceVec3 / this.Magnitude * maxDistanceDelta;
		}
	}
}
