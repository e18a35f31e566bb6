/*
 * Runs a 25-cube bonus board. Every cube unit and the roller report finished animations into
 * AnimStateOver, which counts the reports against m_iCubeAnimTotalCount and moves to the next
 * phase when the two match. Update runs frame-counted delay states, each ending by firing
 * m_CallBack with a phase name, covering the cubes, starting or hiding the roller, or handing over
 * to IntoBonusMgr. A normal round goes StartTopPanelBoom, then the boom and raise reports, then
 * StartExplore, which blows up explored slots and rotates the unit array, then move, cover and
 * back to the ready delay. The hide-game path goes StartIntoHideGame, StartRollerMgr and
 * SetTranPos, and its flag makes the next explore use a different dark material.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game22
{
	public class CubesBonusMgr : MonoBehaviour
	{
		/// <summary>
		/// Read by Update each frame; IDLE makes Update return at once, and each handled delay
		/// state sets itself back to IDLE when its timer ends.
		/// </summary>
		public CubesBonusMgr.eAnimState m_eAnimState;

		public CubeIntoBonusMgr IntoBonusMgr;

		public BonusRollerMgr m_RollerMgr;

		public CubeEffectMgr EffectMgr;

		public MatChange MatChanger;

		public SoundMgr m_SoundMgr;

		/// <summary>
		/// Indexed by board slot, not by fixed unit: ResetCubeList shifts units between slots, so
		/// m_Cubes[i] is whichever unit currently sits in slot i.
		/// </summary>
		private CubeBonusUnit[] m_Cubes = new CubeBonusUnit[25];

		/// <summary>
		/// Awake looks up Cube-1 to Cube-16 under entry 0 and Cube-17 to Cube-25 under entry 1.
		/// </summary>
		public CubeSideAnim[] m_CubeSide = new CubeSideAnim[2];

		private int WaitForBoomTime = 25;

		private int CoverMoveTime = 5;

		private float m_fCubeHeight = 0.103f;

		/// <summary>
		/// Counts Update calls in the current delay state. Every state resets it to 0 on exit, and
		/// each state assumes it starts from 0.
		/// </summary>
		private int m_iTimer;

		/// <summary>
		/// Completion reports received; compared against m_iCubeAnimTotalCount, or against 25 for
		/// phases that animate every cube.
		/// </summary>
		private int m_iCubeAnimCount;

		/// <summary>
		/// Raised once per animation started, so the phase ends when that many reports have
		/// arrived.
		/// </summary>
		private int m_iCubeAnimTotalCount;

		/// <summary>
		/// SetExploredMap swaps in the caller's array itself, so later changes the caller makes to
		/// it are seen here.
		/// </summary>
		private bool[] m_bIsExplored = new bool[25];

		/// <summary>
		/// Filled once in Start, before any rotation, so each entry belongs to a slot and is handed
		/// to whatever unit moves into that slot.
		/// </summary>
		private List<Vector3> m_InitPos = new List<Vector3>();

		/// <summary>
		/// Next icon per slot, read by ResetCubeList; SetUnitNext must fill it before StartExplore.
		/// </summary>
		private int[] m_iCubeGridNext = new int[25];

		/// <summary>
		/// Holds the units in slots 15 and 16, which the rotation loops overwrite before they can
		/// be moved.
		/// </summary>
		private CubeBonusUnit[] tempUnit = new CubeBonusUnit[2];

		/// <summary>
		/// Set when the hide-game transfer finishes; the next explore then darkens with
		/// HG_StartDark_Mat3, and the following boom round clears it.
		/// </summary>
		private bool m_bIsJustTransCube_HG;

		private List<int> m_BonusList = new List<int>();

		private List<Transform> m_BonusList_T = new List<Transform>();

		public CubesBonusMgr.m_delegate m_CallBack;

		/// <summary>
		/// m_iSetI, m_iSetJ and m_iSetK act as shared loop counters; m_iSetN also carries the
		/// highest explored slot from CheckNormalGameWin to StartMoveCube02.
		/// </summary>
		private int m_iSetI;

		private int m_iSetJ;

		private int m_iSetK;

		private int m_iSetN;

		private void Awake()
		{
			for (this.m_iSetJ = 0; this.m_iSetJ < 25; this.m_iSetJ++)
			{
				if (this.m_iSetJ < 16)
				{
					// Slots 0-15 come from the first side; the name suffix is the slot plus one.
					this.m_Cubes[this.m_iSetJ] = this.m_CubeSide[0].transform.Find(string.Format("Cube-{0}", this.m_iSetJ + 1)).GetComponent<CubeBonusUnit>();
				}
				else
				{
					this.m_Cubes[this.m_iSetJ] = this.m_CubeSide[1].transform.Find(string.Format("Cube-{0}", this.m_iSetJ + 1)).GetComponent<CubeBonusUnit>();
				}
				// Each unit's reports and the roller's reports all go through the same counter in
				// AnimStateOver.
				this.m_Cubes[this.m_iSetJ].m_CallBack = new CubeBonusUnit.m_delegate(this.AnimStateOver);
			}
			this.m_RollerMgr.m_CallBack = new BonusRollerMgr.m_delegate(this.AnimStateOver);
		}

		private void Start()
		{
			for (this.m_iSetI = 0; this.m_iSetI < 25; this.m_iSetI++)
			{
				// Unity runs Start after Awake, so m_Cubes is already filled here.
				this.m_InitPos.Add(this.m_Cubes[this.m_iSetI].GetInitPos());
			}
			this.SetGridState();
		}

		private void Update()
		{
			if (this.m_eAnimState == CubesBonusMgr.eAnimState.IDLE)
			{
				return;
			}
			if (this.m_eAnimState == CubesBonusMgr.eAnimState.ReadytoBoomDelay)
			{
				// Timer counts 0 to 20, so BG_ReadyToBoom fires on the 21st Update in this state.
				if (this.m_iTimer == 20)
				{
					this.m_iTimer = 0;
					this.m_eAnimState = CubesBonusMgr.eAnimState.IDLE;
					if (this.m_CallBack != null)
					{
						this.m_CallBack("BG_ReadyToBoom");
					}
				}
				else
				{
					this.m_iTimer++;
				}
			}
			else if (this.m_eAnimState == CubesBonusMgr.eAnimState.CubeCoverDelay)
			{
				// Grid groups are reassigned on frame 13, after ResetCubeList has moved units to
				// new slots. Frame 14 only increments, and covering starts on frame 15.
				if (this.m_iTimer == 13)
				{
					this.SetGridState();
					this.m_iTimer++;
				}
				else if (this.m_iTimer == 15)
				{
					this.m_iTimer = 0;
					this.m_eAnimState = CubesBonusMgr.eAnimState.IDLE;
					this.StartCoverCube();
					this.m_SoundMgr.PlaySound(5);
				}
				else
				{
					this.m_iTimer++;
				}
			}
			else if (this.m_eAnimState == CubesBonusMgr.eAnimState.HG_aStartDelay)
			{
				// Frame 0 shows the roller; it starts spinning 31 frames later, on frame 31.
				if (this.m_iTimer == 0)
				{
					this.m_RollerMgr.ActiveRoller(true);
					this.m_iTimer++;
				}
				else if (this.m_iTimer == 31)
				{
					this.m_RollerMgr.StartRoller();
					this.m_iTimer = 0;
					this.m_eAnimState = CubesBonusMgr.eAnimState.IDLE;
				}
				else
				{
					this.m_iTimer++;
				}
			}
			else if (this.m_eAnimState == CubesBonusMgr.eAnimState.HG_aRollerOverDelay)
			{
				// After the roller reports it is done, it stays visible 10 more frames before
				// being hidden and HG_RollerOver is sent.
				if (this.m_iTimer == 10)
				{
					this.m_iTimer = 0;
					this.m_eAnimState = CubesBonusMgr.eAnimState.IDLE;
					this.m_RollerMgr.ActiveRoller(false);
					if (this.m_CallBack != null)
					{
						this.m_CallBack("HG_RollerOver");
					}
				}
				else
				{
					this.m_iTimer++;
				}
			}
			else if (this.m_eAnimState == CubesBonusMgr.eAnimState.HG_aTransOverDelay)
			{
				if (this.m_iTimer == 30)
				{
					this.m_iTimer = 0;
					this.m_eAnimState = CubesBonusMgr.eAnimState.IDLE;
					// Set before the callback, so a caller that reacts to HG_TransOver by calling
					// StartExplore already gets the hide-game material.
					this.m_bIsJustTransCube_HG = true;
					if (this.m_CallBack != null)
					{
						this.m_CallBack("HG_TransOver");
					}
				}
				else
				{
					this.m_iTimer++;
				}
			}
			else if (this.m_eAnimState == CubesBonusMgr.eAnimState.BonusGameOverDelay)
			{
				if (this.m_iTimer == 15)
				{
					// Sound 19 plays at frame 15; the music stops and control passes to
					// IntoBonusMgr at frame 30.
					this.m_SoundMgr.PlaySound(19);
					this.m_iTimer++;
				}
				else if (this.m_iTimer == 30)
				{
					this.m_SoundMgr.StopMusic(3);
					this.m_SoundMgr.StopMusic(4);
					this.IntoBonusMgr.StartIntoNormal();
					this.m_iTimer = 0;
					this.m_eAnimState = CubesBonusMgr.eAnimState.IDLE;
				}
				else
				{
					this.m_iTimer++;
				}
			}
		}

		public void SetExploredMap(bool[] _boolmap)
		{
			this.m_bIsExplored = _boolmap;
		}

		public void SetUnitTarget(int[] _CubeGrid)
		{
			// Walks the input's length, so arrays longer than 25 run past m_Cubes.
			for (this.m_iSetJ = 0; this.m_iSetJ < _CubeGrid.Length; this.m_iSetJ++)
			{
				this.m_Cubes[this.m_iSetJ].TargetIcon = _CubeGrid[this.m_iSetJ];
			}
		}

		public void SetUnitNext(int[] _CubeGridNext)
		{
			// Copies the values, unlike SetExploredMap, so the caller may reuse its array.
			for (this.m_iSetI = 0; this.m_iSetI < _CubeGridNext.Length; this.m_iSetI++)
			{
				this.m_iCubeGridNext[this.m_iSetI] = _CubeGridNext[this.m_iSetI];
			}
		}

		public void StartTopPanelBoom(int[] _CubeGrid)
		{
			this.BoomTopPannel(_CubeGrid);
		}

		public void SetCoverCube(int[] _CubeGrid)
		{
			// Only explored slots get a new target icon; the explored map must be at least as long
			// as _CubeGrid.
			for (this.m_iSetJ = 0; this.m_iSetJ < _CubeGrid.Length; this.m_iSetJ++)
			{
				if (this.m_bIsExplored[this.m_iSetJ])
				{
					this.m_Cubes[this.m_iSetJ].TargetIcon = _CubeGrid[this.m_iSetJ];
				}
			}
		}

		public void StartExplore()
		{
			// Requires SetExploredMap and SetUnitNext beforehand, since the boom and the rotation
			// read both arrays.
			this.CheckNormalGameWin();
		}

		public void StartBacktoNormal()
		{
			// Update takes over from here; m_iTimer is expected to be 0.
			this.m_eAnimState = CubesBonusMgr.eAnimState.BonusGameOverDelay;
		}

		public void StartIntoHideGame(int[,] _HGdata, int _TartgetIcon)
		{
			this.StartHGPlay(_HGdata, _TartgetIcon);
		}

		public void StartRollerMgr()
		{
			this.m_eAnimState = CubesBonusMgr.eAnimState.HG_aStartDelay;
		}

		public void SetTranPos(int[,] _TransData)
		{
			this.SetIconTranMission(_TransData);
		}

		public void StartMoveCube()
		{
			for (this.m_iSetJ = 0; this.m_iSetJ < 25; this.m_iSetJ++)
			{
				// All 25 units move, which is why BG_CubeThisMoveOver waits for exactly 25
				// reports.
				this.m_Cubes[this.m_iSetJ].StartMoveCube(this.CoverMoveTime);
			}
		}

		public void StartMoveCube02()
		{
			// m_iSetN walks 13, 9, 5 and then 1, moving one cube per call, and after 1
			// it is set to 15, which none of these branches match. Every call still adds one to
			// the anim total.
			if (this.m_iSetN == 13)
			{
				this.m_Cubes[14].StartMoveCube(this.CoverMoveTime);
				this.m_iSetN = 9;
			}
			else if (this.m_iSetN == 9)
			{
				this.m_Cubes[10].StartMoveCube(this.CoverMoveTime);
				this.m_iSetN = 5;
			}
			else if (this.m_iSetN == 5)
			{
				this.m_Cubes[6].StartMoveCube(this.CoverMoveTime);
				this.m_iSetN = 1;
			}
			else if (this.m_iSetN == 1)
			{
				this.m_Cubes[2].StartMoveCube(this.CoverMoveTime);
				this.m_iSetN = 15;
			}
			this.m_iCubeAnimTotalCount++;
		}

		public void StartCoverCube()
		{
			for (this.m_iSetJ = 0; this.m_iSetJ < 25; this.m_iSetJ++)
			{
				this.m_Cubes[this.m_iSetJ].StartCoverCube(this.CoverMoveTime);
			}
		}

		private void BoomTopPannel(int[] _CubeGrid)
		{
			// Adds 25 to the total, so BG_TopPanelBoomOver needs 25 reports before the panel
			// raises.
			for (this.m_iSetI = 0; this.m_iSetI < this.m_Cubes.Length; this.m_iSetI++)
			{
				this.m_Cubes[this.m_iSetI].SpinToBoom(this.m_fCubeHeight, 30, this.EffectMgr.GetIndexEffect(this.m_iSetI), _CubeGrid[this.m_iSetI]);
				this.m_iCubeAnimTotalCount++;
			}
		}

		private void TopPannelRaise()
		{
			for (this.m_iSetI = 0; this.m_iSetI < this.m_Cubes.Length; this.m_iSetI++)
			{
				this.m_Cubes[this.m_iSetI].TopPanelRaise(this.CoverMoveTime, 0);
				this.m_iCubeAnimTotalCount++;
			}
		}

		/// <summary>
		/// Booms every explored slot, raising the total by one each, then rotates the units and
		/// darkens the board. For example, 5 explored cubes make the total 5, so the boom-round
		/// phases need 5 reports.
		/// </summary>
		private void CheckNormalGameWin()
		{
			this.m_iSetI = 0;
			this.m_iSetJ = 0;
			if (this.m_bIsExplored[24])
			{
				this.m_Cubes[24].StartBoom(this.m_fCubeHeight, this.WaitForBoomTime, this.EffectMgr.GetIndexEffect(24), this.EffectMgr.GetIndexFrame(24));
				this.m_iCubeAnimTotalCount++;
			}
			// Ring 16-23 is scanned upward. m_iSetJ takes the first explored slot rounded down to
			// even: slot 19 gives 18.
			this.m_iSetK = 16;
			while (this.m_iSetK < 24)
			{
				if (this.m_bIsExplored[this.m_iSetK])
				{
					if (this.m_iSetJ == 0)
					{
						if (this.m_iSetK % 2 == 1)
						{
							this.m_iSetJ = this.m_iSetK - 1;
						}
						else
						{
							this.m_iSetJ = this.m_iSetK;
						}
					}
					this.m_Cubes[this.m_iSetK].StartBoom(this.m_fCubeHeight, this.WaitForBoomTime, this.EffectMgr.GetIndexEffect(this.m_iSetK), this.EffectMgr.GetIndexFrame(this.m_iSetK));
					this.m_iCubeAnimTotalCount++;
				}
				this.m_iSetK++;
			}
			// Ring 0-15 is scanned downward, so the first hit is the highest explored slot. If
			// slot 13 is the highest, m_iSetN becomes 13 and StartMoveCube02 walks 14, 10, 6, 2.
			for (this.m_iSetK = 15; this.m_iSetK >= 0; this.m_iSetK--)
			{
				if (this.m_bIsExplored[this.m_iSetK])
				{
					if (this.m_iSetI == 0)
					{
						this.m_iSetI = this.m_iSetK;
						this.m_iSetN = this.m_iSetK;
					}
					this.m_Cubes[this.m_iSetK].StartBoom(this.m_fCubeHeight, this.WaitForBoomTime, this.EffectMgr.GetIndexEffect(this.m_iSetK), this.EffectMgr.GetIndexFrame(this.m_iSetK));
					this.m_iCubeAnimTotalCount++;
				}
			}
			this.m_iSetK = 0;
			// Must run after the booms are started, because the booms go to the units in their
			// current slots.
			this.ResetCubeList();
			if (!this.m_bIsJustTransCube_HG)
			{
				this.MatChanger.StartDark_mat1();
			}
			else
			{
				this.MatChanger.HG_StartDark_Mat3();
			}
		}

		private void ResetCubeList()
		{
			// Slot 15 is overwritten first in the downward loop and slot 16 first in the upward
			// loop, so both units are saved here.
			this.tempUnit[0] = this.m_Cubes[15];
			this.tempUnit[1] = this.m_Cubes[16];
			// Ring 0-15 shifts up one slot: the unit in slot i moves to i+1, and the one in slot
			// 15 wraps to slot 0.
			for (this.m_iSetI = 15; this.m_iSetI >= 0; this.m_iSetI--)
			{
				if (this.m_iSetI == 0)
				{
					this.m_Cubes[this.m_iSetI] = this.tempUnit[0];
				}
				else
				{
					this.m_Cubes[this.m_iSetI] = this.m_Cubes[this.m_iSetI - 1];
				}
				this.m_Cubes[this.m_iSetI].SetInitPos(this.m_InitPos[this.m_iSetI]);
				this.m_Cubes[this.m_iSetI].SetNextIcon(this.m_iCubeGridNext[this.m_iSetI]);
			}
			// Ring 16-23 shifts the other way: the unit in slot i+1 moves to i, and the one in
			// slot 16 wraps to slot 23.
			for (this.m_iSetI = 16; this.m_iSetI < 24; this.m_iSetI++)
			{
				if (this.m_iSetI == 23)
				{
					this.m_Cubes[this.m_iSetI] = this.tempUnit[1];
				}
				else
				{
					this.m_Cubes[this.m_iSetI] = this.m_Cubes[this.m_iSetI + 1];
				}
				this.m_Cubes[this.m_iSetI].SetInitPos(this.m_InitPos[this.m_iSetI]);
				this.m_Cubes[this.m_iSetI].SetNextIcon(this.m_iCubeGridNext[this.m_iSetI]);
			}
			// Slot 24 keeps its unit and only gets the next icon.
			this.m_Cubes[24].SetNextIcon(this.m_iCubeGridNext[24]);
		}

		private void SetGridState()
		{
			for (this.m_iSetI = 0; this.m_iSetI < 25; this.m_iSetI++)
			{
				// Groups by slot: 0-2 and 15 are 1, 3-6 are 2, 7-10 are 3, 11-14 are 4. On the
				// second side, 17-18 are 3, 19-20 are 4, 21-22 are 1, and 16 and 23 are 2. Slot 24
				// is never set.
				if ((this.m_iSetI < 3 && this.m_iSetI >= 0) || this.m_iSetI == 15)
				{
					this.m_Cubes[this.m_iSetI].SetGridState(1);
				}
				else if (this.m_iSetI < 7 && this.m_iSetI >= 3)
				{
					this.m_Cubes[this.m_iSetI].SetGridState(2);
				}
				else if (this.m_iSetI < 11 && this.m_iSetI >= 7)
				{
					this.m_Cubes[this.m_iSetI].SetGridState(3);
				}
				else if (this.m_iSetI < 15 && this.m_iSetI >= 11)
				{
					this.m_Cubes[this.m_iSetI].SetGridState(4);
				}
				else if (this.m_iSetI == 17 || this.m_iSetI == 18)
				{
					this.m_Cubes[this.m_iSetI].SetGridState(3);
				}
				else if (this.m_iSetI == 20 || this.m_iSetI == 19)
				{
					this.m_Cubes[this.m_iSetI].SetGridState(4);
				}
				else if (this.m_iSetI == 22 || this.m_iSetI == 21)
				{
					this.m_Cubes[this.m_iSetI].SetGridState(1);
				}
				else if (this.m_iSetI == 16 || this.m_iSetI == 23)
				{
					this.m_Cubes[this.m_iSetI].SetGridState(2);
				}
			}
		}

		private void StartHGPlay(int[,] _RollerState, int _TartgetIcon)
		{
			this.m_BonusList.Clear();
			this.m_BonusList_T.Clear();
			this.MatChanger.HG_StartDark_Mat1();
			// Bit i of this mask selects slot i. For example, 0b101 picks slots 0 and 2, which get
			// material 3 and are listed in slot order.
			int bonusMask = _RollerState[0, 0];
			for (this.m_iSetI = 0; this.m_iSetI < 25; this.m_iSetI++)
			{
				if ((bonusMask >> 0 & 1) == 1)
				{
					this.m_Cubes[this.m_iSetI].StartChangeMat_HG(3);
					this.m_BonusList.Add(this.m_iSetI);
					this.m_BonusList_T.Add(this.m_Cubes[this.m_iSetI].transform);
				}
				bonusMask >>= 1;
			}
			this.IntoBonusMgr.StartIntoHG(this.m_BonusList_T, this.m_BonusList, 0, _TartgetIcon, _RollerState[0, 1]);
			// _RollerState[0, 1] goes to both IntoBonusMgr and the roller, so they start from the
			// same value.
			this.m_RollerMgr.SetRoller(_TartgetIcon, _RollerState[0, 1]);
		}

		private void SetIconTranMission(int[,] _TransData)
		{
			int lastIndex = 0;
			// Bit i selects slot i, and _TransData[0, 0] is the icon each selected cube changes
			// to.
			int transMask = _TransData[0, 1];
			for (this.m_iSetI = 0; this.m_iSetI < 25; this.m_iSetI++)
			{
				if ((transMask >> 0 & 1) == 1)
				{
					lastIndex = this.m_iSetI;
					// The current total is passed to each cube before it is raised, so the
					// selected cubes get 0, 1, 2 and so on in slot order when starting from zero.
					this.m_Cubes[this.m_iSetI].StartTranPosIcon_HG(_TransData[0, 0], this.m_iCubeAnimTotalCount, this.EffectMgr.GetIndexEffect(this.m_iSetI));
					this.m_iCubeAnimTotalCount++;
				}
				transMask >>= 1;
			}
			// Only the highest selected slot gets this; with an all-zero mask it falls on slot 0.
			this.m_Cubes[lastIndex].SetLastThunder();
		}

		public void SetBonusCubeIcon()
		{
			for (this.m_iSetI = 0; this.m_iSetI < 25; this.m_iSetI++)
			{
				// Each of the 25 slots falls in exactly one branch, five slots per icon from 8 to
				// 12.
				if (this.m_iSetI < 4 || this.m_iSetI == 15)
				{
					this.m_Cubes[this.m_iSetI].SetBonusIcon(8);
				}
				else if (this.m_iSetI == 4 || this.m_iSetI == 18 || this.m_iSetI == 17 || this.m_iSetI == 16 || this.m_iSetI == 14)
				{
					this.m_Cubes[this.m_iSetI].SetBonusIcon(9);
				}
				else if (this.m_iSetI == 5 || this.m_iSetI == 19 || this.m_iSetI == 24 || this.m_iSetI == 23 || this.m_iSetI == 13)
				{
					this.m_Cubes[this.m_iSetI].SetBonusIcon(10);
				}
				else if (this.m_iSetI == 6 || this.m_iSetI == 20 || this.m_iSetI == 21 || this.m_iSetI == 22 || this.m_iSetI == 12)
				{
					this.m_Cubes[this.m_iSetI].SetBonusIcon(11);
				}
				else if (this.m_iSetI >= 7 && this.m_iSetI <= 11)
				{
					this.m_Cubes[this.m_iSetI].SetBonusIcon(12);
				}
			}
		}

		private void AnimStateOver(string _state)
		{
			// Incremented for every report whatever its string, so all reports in a phase share
			// one counter.
			this.m_iCubeAnimCount++;
			if (_state == "BG_TopPanelBoomOver")
			{
				if (this.m_iCubeAnimCount == this.m_iCubeAnimTotalCount)
				{
					this.m_iCubeAnimCount = 0;
					this.m_iCubeAnimTotalCount = 0;
					this.TopPannelRaise();
				}
			}
			else if (_state == "BG_TopPanelRaiseOver")
			{
				if (this.m_iCubeAnimCount == this.m_iCubeAnimTotalCount)
				{
					this.m_iCubeAnimCount = 0;
					this.m_iCubeAnimTotalCount = 0;
					this.m_eAnimState = CubesBonusMgr.eAnimState.ReadytoBoomDelay;
				}
			}
			else if (_state == "BG_CubeBoomEffectPlay")
			{
				// Only the count is reset here; the total is kept so that BG_CubeBoomRoundOver
				// compares against the same number of booms.
				if (this.m_iCubeAnimCount == this.m_iCubeAnimTotalCount)
				{
					this.m_iCubeAnimCount = 0;
					this.MatChanger.StartDark_mat2();
					if (this.m_CallBack != null)
					{
						this.m_CallBack("ShowCombo");
					}
				}
			}
			else if (_state == "BG_CubeBoomRoundOver")
			{
				if (this.m_iCubeAnimCount == this.m_iCubeAnimTotalCount)
				{
					if (this.m_bIsJustTransCube_HG)
					{
						this.m_bIsJustTransCube_HG = false;
						for (this.m_iSetI = 0; this.m_iSetI < 25; this.m_iSetI++)
						{
							this.m_Cubes[this.m_iSetI].StartChangeMat_HG(1);
						}
						this.MatChanger.HG_SetShine_Mat3();
					}
					this.StartMoveCube();
					// The total still holds the boom count here: sound 4 plays unless all 25 slots
					// exploded.
					if (this.m_iCubeAnimTotalCount < 25)
					{
						this.m_SoundMgr.PlaySound(4);
					}
					this.m_iCubeAnimCount = 0;
					this.m_iCubeAnimTotalCount = 0;
					this.m_iTimer = 0;
				}
			}
			else if (_state == "BG_CubePlayBumpSound")
			{
				// The count is cleared after 25 bump reports, so they do not add to the next
				// comparison.
				if (this.m_iCubeAnimCount == 25)
				{
					this.m_iCubeAnimCount = 0;
				}
			}
			else if (_state == "BG_CubeThisMoveOver")
			{
				if (this.m_iCubeAnimCount == 25)
				{
					this.m_eAnimState = CubesBonusMgr.eAnimState.CubeCoverDelay;
					this.m_iCubeAnimCount = 0;
					this.m_iCubeAnimTotalCount = 0;
				}
			}
			else if (_state == "BG_CubeCoverOver")
			{
				if (this.m_iCubeAnimCount == 25)
				{
					this.m_iCubeAnimCount = 0;
					this.m_iCubeAnimTotalCount = 0;
					this.m_eAnimState = CubesBonusMgr.eAnimState.ReadytoBoomDelay;
				}
			}
			else if (_state == "HG_RollerAnimOver")
			{
				// The roller sends a single report, so there is no comparison with the total.
				this.m_iCubeAnimCount = 0;
				this.m_eAnimState = CubesBonusMgr.eAnimState.HG_aRollerOverDelay;
			}
			else if (_state == "HG_TransEffectOver" && this.m_iCubeAnimCount == this.m_iCubeAnimTotalCount)
			{
				this.m_iCubeAnimCount = 0;
				this.m_iCubeAnimTotalCount = 0;
				this.m_eAnimState = CubesBonusMgr.eAnimState.HG_aTransOverDelay;
			}
		}

		public enum eAnimState
		{
			IDLE,
			ReadytoBoomDelay,
			CubeCoverDelay,
			HG_aStartDelay,
			HG_aRollerOverDelay,
			HG_aTransOverDelay,
			BingoDelay,
			BonusGameOverDelay
		}

		public delegate void m_delegate(string _State);
	}
}
