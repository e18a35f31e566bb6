using System.Collections.Generic;
using UnityEngine;

namespace Game09
{
	/// <summary>
	/// The ring of grid places round the reels and the order of its shows. A light chases round
	/// the ring while waiting, lands on the result place, then the car run, the extra grids, the
	/// jackpot show and the payout follow, each started by Game09Main once bActionRun is false.
	/// iGridWin holds the symbol of each ring place, iIconWin the pay of a symbol hit on the grid
	/// and iLineWin the pay of a three-of-a-kind line (set on the scene's object).
	/// </summary>
	public class GridAction : MonoBehaviour
	{
		public enum STBUTTON
		{
			STOP0,
			STOP1,
			STOP2,
			STOPALL
		}

		enum ACTION
		{
			NONE,
			INTO,
			BEFORE_RESULT,
			TURN,
			CAR,
			SEND,
			BONUS,
			GET_POINT
		}

		/// <summary>
		/// Ring lamps, one per place; place n is grids[n - 1].
		/// </summary>
		public UISprite[] grids;
		public string lampOn = "grid_on";
		public string lampOff = "grid_off";
		public int[] iGridWin = new int[29];
		public int[] iIconWin = new int[7];
		public int[] iLineWin = new int[7];
		public UISprite bmpGame1;
		/// <summary>
		/// Frames a show stays up before the next one may start.
		/// </summary>
		public int showFrames = 60;

		public bool bAddCar;
		public bool bAddSend;
		public bool bAddBonus;
		public bool bActionRun;
		public System.Action NewGame;

		/// <summary>
		/// What the last result pays, part by part, as SetTurnAction and the later shows got it.
		/// </summary>
		public long turnPoint;
		public long carPoint;
		public long sendPoint;
		public long bonusPoint;

		UILabel m_BonusPoint, m_BonusPoint2, m_BonusPoint3, m_BonusSum2, m_BonusSum3;
		UIButton[] m_Stops;
		Finger[] m_Fingers;

		ACTION m_Action = ACTION.NONE;
		int m_Frame;
		int m_Light = 1;
		int m_Target = 1;
		int m_BonusIcon;
		bool m_Stopped;
		List<int> m_ShowGrids = new List<int>();

		static GridAction s_Instance;

		/// <summary>
		/// Hands the labels, stop buttons and finger hints to the scene's GridAction.
		/// </summary>
		public static GridAction getGridAction(UILabel bonusPoint, UILabel bonusPoint2, UILabel bonusPoint3,
			UILabel bonusSum2, UILabel bonusSum3, UIButton stop1, UIButton stop2, UIButton stop3,
			Finger finger1, Finger finger2, Finger finger3)
		{
			if (s_Instance == null)
			{
				s_Instance = GameObject.FindObjectOfType<GridAction>();
			}
			s_Instance.m_BonusPoint = bonusPoint;
			s_Instance.m_BonusPoint2 = bonusPoint2;
			s_Instance.m_BonusPoint3 = bonusPoint3;
			s_Instance.m_BonusSum2 = bonusSum2;
			s_Instance.m_BonusSum3 = bonusSum3;
			s_Instance.m_Stops = new UIButton[] { stop1, stop2, stop3 };
			s_Instance.m_Fingers = new Finger[] { finger1, finger2, finger3 };
			return s_Instance;
		}

		void OnDestroy()
		{
			if (s_Instance == this)
				s_Instance = null;
		}

		public void Init()
		{
			m_Light = 1;
			Reset();
		}

		public void Reset()
		{
			bAddCar = false;
			bAddSend = false;
			bAddBonus = false;
			bActionRun = false;
			turnPoint = carPoint = sendPoint = bonusPoint = 0;
			m_ShowGrids.Clear();
			m_Action = ACTION.NONE;
			ShowLamps();
		}

		/// <summary>
		/// Attract mode: the light walks round the ring slowly.
		/// </summary>
		public void SetIntoAction()
		{
			Begin(ACTION.INTO, false);
		}

		/// <summary>
		/// The spin was sent: the light races until the result lands.
		/// </summary>
		public void SetBeforResultAction()
		{
			m_Stopped = false;
			Begin(ACTION.BEFORE_RESULT, true);
		}

		/// <summary>
		/// The result: the light slows onto place grid and stays there until the reels stand; the
		/// stop buttons wake. bJack starts the car
		/// run afterwards, bBonus the jackpot show of the line's symbol.
		/// </summary>
		public void SetTurnAction(int grid, bool bReal, long iconPoint, bool[] bIcon, bool bLine, long linePoint,
			bool bBonus, int lineIcon, long bonus, bool bHit, bool bSend, bool bJack)
		{
			m_Target = grid;
			turnPoint = iconPoint + linePoint;
			carPoint = sendPoint = 0;
			bonusPoint = bBonus ? bonus : 0;
			m_BonusIcon = lineIcon;
			bAddCar = bJack;
			bAddBonus = bBonus;
			if (bSend)
				bAddSend = true;
			for (int i = 0; i < 3; i++)
			{
				if (m_Stops != null && m_Stops[i] != null)
					m_Stops[i].isEnabled = true;
				if (m_Fingers != null && m_Fingers[i] != null)
					m_Fingers[i].play();
			}
			Begin(ACTION.TURN, true);
		}

		/// <summary>
		/// Stop-all: the light lands at once.
		/// </summary>
		public void StopTurn()
		{
			m_Stopped = true;
		}

		/// <summary>
		/// The six places from the bonus place backwards light up, the winning ones stay lit.
		/// </summary>
		public void SetCarAction(int[] carGrid, bool[] carWin, long[] point, bool[,] carBar)
		{
			m_ShowGrids.Clear();
			carPoint = 0;
			for (int i = 0; i < carGrid.Length; i++)
			{
				if (carWin[i])
					m_ShowGrids.Add(carGrid[i]);
				carPoint += point[i];
			}
			Begin(ACTION.CAR, true);
		}

		public void SetSendAction(List<int> sendGrid, List<bool> sendWin, List<long> point, List<bool>[] sendBar)
		{
			m_ShowGrids.Clear();
			sendPoint = 0;
			for (int i = 0; i < sendGrid.Count; i++)
			{
				if (sendWin[i])
					m_ShowGrids.Add(sendGrid[i]);
				sendPoint += point[i];
			}
			Begin(ACTION.SEND, true);
		}

		/// <summary>
		/// The jackpot show of the line's symbol (NAL 1, ERU 2, LAS 3); when it ends the server is
		/// told the jackpot was shown.
		/// </summary>
		public void SetBonusAction()
		{
			int style = m_BonusIcon == (int)FINAL_ID.NAL_GRID ? 1 : m_BonusIcon == (int)FINAL_ID.ERU_GRID ? 2 : 3;
			if (m_BonusPoint != null)
			{
				m_BonusPoint.enabled = false;
				m_BonusPoint2.enabled = false;
				m_BonusPoint3.enabled = false;
				m_BonusSum2.enabled = false;
				m_BonusSum3.enabled = false;
			}
			Game09Main.m_instance.showBouns(style);
			Begin(ACTION.BONUS, true);
		}

		/// <summary>
		/// Pays the round: every part is added to the score, which runs up; the round then ends.
		/// </summary>
		public void SetGetPointAction()
		{
			long total = turnPoint + carPoint + sendPoint + bonusPoint;
			if (bmpGame1 != null && total > 0)
				bmpGame1.alpha = 1;
			if (total > 0 && Game09Main.m_instance != null)
			{
				Game09Main.m_instance.m_GameControl.AddScore(total);
				Game09Main.m_instance.m_GameControl.RunScore();
			}
			Begin(ACTION.GET_POINT, true);
		}

		void Begin(ACTION action, bool run)
		{
			m_Action = action;
			m_Frame = 0;
			bActionRun = run;
		}

		/// <summary>
		/// One frame of the current show; true while a show runs.
		/// </summary>
		public bool tick()
		{
			m_Frame++;
			switch (m_Action)
			{
				case ACTION.INTO:
					if (m_Frame % 10 == 0)
						StepLight();
					break;
				case ACTION.BEFORE_RESULT:
					if (m_Frame % 2 == 0)
						StepLight();
					break;
				case ACTION.TURN:
					if (m_Stopped || m_Frame > showFrames * 2)
						m_Light = m_Target;
					if (m_Light != m_Target)
					{
						StepLight();
					}
					else if (!Game09Main.m_instance.iconScroll.bShowingResult)
					{
						ShowLamps();
						m_ShowGrids.Clear();
						m_ShowGrids.Add(m_Target);
						Finish();
					}
					break;
				case ACTION.CAR:
				case ACTION.SEND:
					if (m_Frame == 1)
						ShowLamps();
					if (m_Frame >= showFrames)
						Finish();
					break;
				case ACTION.BONUS:
					if (m_Frame >= showFrames * 3)
					{
						Game09Main.m_instance.hideBouns();
						Game09Main.m_instance.txJPEnd();
						Finish();
					}
					break;
				case ACTION.GET_POINT:
					if (m_Frame >= showFrames)
					{
						Finish();
						if (NewGame != null)
							NewGame();
					}
					break;
			}
			return bActionRun;
		}

		void Finish()
		{
			m_Action = ACTION.NONE;
			bActionRun = false;
		}

		void StepLight()
		{
			m_Light = m_Light % iGridWin.Length + 1;
			m_ShowGrids.Clear();
			m_ShowGrids.Add(m_Light);
			ShowLamps();
		}

		void ShowLamps()
		{
			if (grids == null)
				return;
			for (int i = 0; i < grids.Length; i++)
			{
				if (grids[i] != null)
					grids[i].spriteName = m_ShowGrids.Contains(i + 1) ? lampOn : lampOff;
			}
		}
	}
}
