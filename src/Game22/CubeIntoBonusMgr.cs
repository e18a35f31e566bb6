/*
 * Runs the transition into the bonus game as a state machine that counts frames in Update.
 * StartIntoHG spawns one hidden light-ball unit per cube and arms the start delay. Update then
 * shows the units, raises this rig and spins it upward while the units animate. Each unit reports
 * back through UnitAnimOver, and once every unit has reported, an end state destroys the units,
 * sends "HG_IntoAnimOver" through m_CallBack, plays the centre effect and resets the rig.
 * PanelAnimOver receives SceneMgr's panel-animation results and passes them on through the same
 * callback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game22
{
	public class CubeIntoBonusMgr : MonoBehaviour {

		public Transform m_Self;

		public SoundMgr m_SoundMgr;

		public SceneMgr m_SceneMgr;

		public enum eAnimState
		{
			IDLE = 0,	//　閒置状態
			HG_StartDelay,  // 延遲
			HG_LightBallRaise,	// 光球放大
			HG_LightBallGather, // 光球集合
			HG_ShowAnimOverDelay_noBingo,	// 全部集合到終點後一秒結束動畫
			HG_ShowAnimOverDelay_isBingo,	// 全部集合到終點後一秒結束動畫
		}
		/// <summary>
		/// The current animation step. IDLE makes Update return at once.
		/// </summary>
		private eAnimState m_eAnimState;

		public delegate void m_delegate( string _State );
		/// <summary>
		/// Receives "HG_IntoAnimOver", "IntoNG_AnimOver" and "IntoBG_AnimOver". When it is null,
		/// nothing is sent.
		/// </summary>
		public m_delegate m_CallBack;


		/// <summary>
		/// Filled by StartIntoHG and emptied only when an end state destroys the units.
		/// </summary>
		List<CubeIntoBonusUnit> BonusOBJList = new List<CubeIntoBonusUnit>();
		public CubeIntoBonusUnit[] BonusLightBallPrefab = new CubeIntoBonusUnit[6];
		int BonusLightBallIconNum;

		public GameObject NormalPanel;
		public GameObject BonusPanel;

		public GameObject[] HG_Magic = new GameObject[2];
		public GameObject[] HG_MagicCenter = new GameObject[2];

		public ParticleSystem m_Firebobo01;	// 進入紅利前的火焰爆開
		public ParticleSystem m_Firebobo01_2;	// 進入正常時的火焰
		public ParticleSystem m_Firebobo02;	// 正常時的火焰

		/// <summary>
		/// A frame counter shared by every state. Each transition resets it to 0, so the next state
		/// counts from its first frame.
		/// </summary>
		private int m_iTimer;
		/// <summary>
		/// The number of units expected to call UnitAnimOver. It grows with each spawned unit and
		/// is reset only after all of them have reported.
		/// </summary>
		private int m_iCubeAnimCount;
		private int CallBackCount;

		/// <summary>
		/// A snapshot of the unit count, used when the units are activated after the start delay.
		/// </summary>
		private int TempInt;
		private bool isBingo;

		public int m_AnimTime_StartUp;
		public int m_AnimTime_Rotate;
		public int m_AnimTime_Fall_Normal;
		public int m_AnimTime_Fall_Bonus;
		public int m_AnimTime_Fall_BtoN;

		private float m_AnimSpeed;
		public float m_TargetHeight_01;
		public float m_TargetHeight_02;

		private float SetPosX = -0.077f;
		public Vector3 m_InitPos = Vector3.zero;
		private Vector3 m_NowPos = Vector3.zero;
		private Vector3 m_SetPos = Vector3.zero;
		private Vector3 m_SetRot = Vector3.zero;

		public int m_CircleCount;
		private float m_RotSpeed;
		private int SetIndex;
		private float Temp;

		void Start () {
			// Plain assignment replaces any earlier SceneMgr callback, so scene panel animations
			// report only to PanelAnimOver.
			m_SceneMgr.m_CallBack = PanelAnimOver;
			m_SetPos = m_InitPos;
			BonusOBJList.Clear();
		}

		/// <summary>
		/// 進入正常模式
		/// </summary>
		public void StartIntoNormal()
		{
			
			m_Firebobo01.gameObject.SetActive( false );
			m_Firebobo01_2.gameObject.SetActive( false );
			m_Firebobo02.gameObject.SetActive( true );
			m_SceneMgr.StopSceneShake( false, true );
			m_SceneMgr.StartBonusOverAnim();
		}

		/// <summary>
		/// 開始 紅利胡的動畫 進入紅利模式
		/// </summary>
		public void StartIntoHG( List<Transform> _CubeList, List<int> _CubeNumList, int _OutRotCount, int _TargetIcon, int _IconArray)
		{
			// 神力值方塊生成後 動畫順序
			// 基準點往上到達目標位置 ( 神力值方塊會跟著移動 )
			// 神力值方塊開始移動到中間 光球會自己位移 到達中心後放大
			BonusLightBallIconNum = _TargetIcon;
			m_Firebobo01.gameObject.SetActive( false );
			m_Firebobo01_2.gameObject.SetActive( true );
			isBingo = GetIsBingo ( _IconArray );

			m_SetPos.x = SetPosX;
			m_SetPos.y = m_InitPos.y;
			m_Self.localPosition = m_SetPos;	// 紅利區域移動到光球上方


			// One unit per entry in _CubeList; _CubeNumList must be at least as long.
			for ( SetIndex = 0; SetIndex < _CubeList.Count; SetIndex++ )
			{
				// Cubes numbered above 15 are rotated about Y by _OutRotCount quarter turns;
				// others keep their position. For example, (x,z)=(1,2) becomes (2,-1) for a count
				// of 1, (-1,-2) for 2 and (-2,1) for 3. Any other count leaves it unchanged.
				if ( _CubeNumList[SetIndex] > 15 )
				{
					m_NowPos = _CubeList[SetIndex].localPosition;
					if (_OutRotCount == 1)
					{
						Temp = m_NowPos.x;
						m_NowPos.x = m_NowPos.z;
						m_NowPos.z = Temp * -1;
					}
					else if (_OutRotCount == 2)
					{
						m_NowPos.x *= -1;
						m_NowPos.z *= -1;
					}
					else if (_OutRotCount == 3)
					{
						Temp = m_NowPos.x;
						m_NowPos.x = m_NowPos.z * -1;
						m_NowPos.z = Temp;
					}

					// Every unit uses the same prefab, selected by _TargetIcon, which must be a
					// valid BonusLightBallPrefab index.
					CubeIntoBonusUnit TempUnit = Instantiate (BonusLightBallPrefab[BonusLightBallIconNum], Vector3.zero, Quaternion.identity);
					TempUnit.transform.parent = transform;
					TempUnit.SetUnitAnim ( m_NowPos, m_AnimTime_Rotate,  this );
					// Kept hidden until the start delay in Update ends.
					TempUnit.gameObject.SetActive (false);
					BonusOBJList.Add ( TempUnit );
				}
				else
				{
					CubeIntoBonusUnit TempUnit = Instantiate (BonusLightBallPrefab[BonusLightBallIconNum], Vector3.zero, Quaternion.identity);
					TempUnit.transform.parent = transform;
					TempUnit.SetUnitAnim ( _CubeList[SetIndex].localPosition, m_AnimTime_Rotate,  this );
					TempUnit.gameObject.SetActive (false);
					BonusOBJList.Add ( TempUnit );
				}
				m_iCubeAnimCount++; 
			}
			TempInt = m_iCubeAnimCount;

			// Rise per frame. For example, a height of 3 over 60 frames gives 0.05 per frame.
			m_AnimSpeed = ( m_TargetHeight_01 ) / m_AnimTime_StartUp;
			m_eAnimState = eAnimState.HG_StartDelay;
		}

		/// <summary>
		/// 取得是否為全部相同的神力方塊
		/// </summary>
		bool GetIsBingo( int m_TargetNumber )
		{
			// True only when the hundreds, tens and ones digits are all equal, for values 0 to
			// 999. For example, 777 gives true and 774 gives false.
			if ( m_TargetNumber / 100 == m_TargetNumber % 100 / 10 )
			{
				if ( m_TargetNumber / 100 == m_TargetNumber % 100 / 10 &&
					m_TargetNumber % 100 / 10 == m_TargetNumber % 10 )
				{
					return true;
				}
			}
			return false;
		}
			
		void Update()
		{
			// All timing counts Update calls, so durations are measured in frames and depend on
			// the frame rate.
			if ( m_eAnimState == eAnimState.IDLE)
				return ;

			// 進入動畫
			if ( m_eAnimState == eAnimState.HG_StartDelay ) 
			{
				// After 30 frames, shows the units and starts the rise.
				if ( m_iTimer == 30)
				{
					for ( SetIndex = 0; SetIndex < TempInt; SetIndex++ )
					{
						BonusOBJList[SetIndex].gameObject.SetActive (true);
					}
					m_eAnimState = eAnimState.HG_LightBallRaise;
					m_iTimer = 0;
				}
				else
				{
					m_iTimer++;
				}
			}
			else if ( m_eAnimState == eAnimState.HG_LightBallRaise )
			{
				if( m_iTimer < m_AnimTime_StartUp ) 
				{
					if ( m_iTimer == 15 )
					{
						m_SoundMgr.PlaySound( 10 );
					}
					m_SetPos.y += m_AnimSpeed;
					m_Self.localPosition = m_SetPos;
				}
				else
				{ 
					// Units start their own animation only after the rise ends, and each one is
					// expected to call UnitAnimOver when it finishes.
					for ( SetIndex = 0; SetIndex < m_iCubeAnimCount; SetIndex++ )
					{
						BonusOBJList[SetIndex].StartAnim();
					}
					// Snaps to the exact target height to remove float drift from the per-frame
					// steps.
					m_SetPos.y = m_TargetHeight_01;
					m_Self.localPosition = m_SetPos;

					m_AnimSpeed = ( m_TargetHeight_02 - m_TargetHeight_01 ) / m_AnimTime_Rotate;
					// Degrees per frame. For example, 2 circles over 60 frames gives 12 degrees
					// per frame.
					m_RotSpeed = ( 360f * m_CircleCount / m_AnimTime_Rotate );
					m_iTimer = 0;
					m_eAnimState = eAnimState.HG_LightBallGather;
					return;
				} 
				m_iTimer++;
			}
			else if ( m_eAnimState == eAnimState.HG_LightBallGather )
			{
				if( m_iTimer < m_AnimTime_Rotate ) 
				{
					m_SetPos.y += m_AnimSpeed;
					m_Self.localPosition = m_SetPos;

					m_SetRot.y += m_RotSpeed;
					m_Self.localEulerAngles = m_SetRot;

					// Five frames before the spin ends, shows the magic effect that matches the
					// bingo result.
					if ( m_iTimer == m_AnimTime_Rotate - 5 )
					{
						if ( isBingo )
						{
							HG_Magic [1].SetActive( true );
						}
						else
						{
							HG_Magic [0].SetActive( true );
						}
						m_SoundMgr.PlaySound( 11 );
					}
				}
				else
				{ 
					m_SetPos.y = m_TargetHeight_02;
					m_Self.localPosition = m_SetPos;
 
					m_SetRot.y = 0;
					m_Self.localEulerAngles = m_SetRot;
					m_iTimer = 0;
					// The rig goes idle here. The end states are entered from UnitAnimOver once
					// every unit has reported, not from this branch.
					m_eAnimState = eAnimState.IDLE;
					return;
				} 
				m_iTimer++;
			}
			else if ( m_eAnimState == eAnimState.HG_ShowAnimOverDelay_noBingo )
			{
				// 删除光祖intobonus
				if ( m_iTimer == 15 )
				{
					// Frame 15 destroys the units, frame 20 reports to the caller and frame 300
					// shows the centre effect. After frame 450, the effects are hidden and the rig
					// returns to m_InitPos.
					for ( SetIndex = 0; SetIndex < BonusOBJList.Count; SetIndex++ )
					{
						Destroy( BonusOBJList[SetIndex].gameObject );
					}
					BonusOBJList.Clear();
				}
				// 回送主遊戲
				else if ( m_iTimer == 20 )
				{
					if ( m_CallBack != null ) 
					{
						m_CallBack("HG_IntoAnimOver"); 
					}
				}
				else if ( m_iTimer == 300 )
				{
					HG_MagicCenter [0].SetActive( true );
				}
				else if ( m_iTimer > 450 )
				{
					HG_Magic [0].SetActive( false );
					HG_MagicCenter [0].SetActive( false );
					m_iTimer = 0;
					m_eAnimState = eAnimState.IDLE;
					m_Self.localPosition = m_InitPos;
					return;
				}
				m_iTimer++;
			}
			else if ( m_eAnimState == eAnimState.HG_ShowAnimOverDelay_isBingo )
			{

				// 删除光祖intobonus
				if ( m_iTimer == 15 )
				{
					// Same sequence as the no-bingo branch, but with the second effect pair and
					// the end moved to after frame 590.
					for ( SetIndex = 0; SetIndex < BonusOBJList.Count; SetIndex++ )
					{
						Destroy( BonusOBJList[SetIndex].gameObject );
					}
					BonusOBJList.Clear();
				}
				// 回送主遊戲
				else if ( m_iTimer == 20 )
				{
					if ( m_CallBack != null ) 
					{
						m_CallBack("HG_IntoAnimOver"); 
					}
				}
				else if ( m_iTimer == 300 )
				{
					HG_MagicCenter [1].SetActive( true );
				}
				else if ( m_iTimer > 590 )
				{
					HG_Magic [1].SetActive( false );
					HG_MagicCenter [1].SetActive( false );
					m_iTimer = 0;
					m_eAnimState = eAnimState.IDLE;
					m_Self.localPosition = m_InitPos;
					return;
				}
				m_iTimer++;
			}
		}

		/// <summary>
		/// 等到所有球往中心集中後的動畫 集中結束 計數
		/// </summary>
		public void UnitAnimOver()
		{
			// When the count reaches the expected number, both counters reset so the next
			// StartIntoHG starts from zero, and isBingo picks the end state.
			CallBackCount++;
			if (CallBackCount == m_iCubeAnimCount)
			{
				CallBackCount = 0;
				m_iCubeAnimCount = 0;

				if (isBingo == false )
				{
					m_eAnimState = eAnimState.HG_ShowAnimOverDelay_noBingo;
				}
				else
				{
					m_eAnimState = eAnimState.HG_ShowAnimOverDelay_isBingo;
				}
			}
		}

		/// <summary>
		/// 主遊戲切換的動畫結束，回送給BonusMainCtrl
		/// </summary>
		/// <param name="_state">State.</param>
		public void PanelAnimOver( string _state )
		{
			// Strings other than these three are ignored.
			if ( _state == "IntoNormalAnimOver" )
			{
				m_SceneMgr.SetLight( 1 );
				if ( m_CallBack != null ) 
				{
					m_CallBack("IntoNG_AnimOver");
				}
				
			}
			else if ( _state == "IntoBonusAnimOver" )
			{
				m_SceneMgr.StopSceneShake( true, false );
				if ( m_CallBack != null ) 
				{
					m_CallBack("IntoBG_AnimOver");
				} 
			}
			else if (_state == "BonusGameOverAnimOver" )
			{
				// Swaps the panels back to normal before the scene starts its into-normal
				// animation.
				NormalPanel.gameObject.SetActive (true);
				BonusPanel.gameObject.SetActive (false);
				m_SceneMgr.SetLight( 3 );
				m_SceneMgr.StartIntoNormalAnim();
			}

		}

		/// <summary>
		/// 設定進入紅利前的燈光
		/// </summary>
		public void SetBonusIntoLight()
		{
			m_SceneMgr.SetLight( 11 );
		}

		/// <summary>
		/// 進入紅利動畫開始
		/// 預設遊戲中->按下免費轉動按鈕->進入遊戲前，播放切換動畫 
		/// ( 點特殊玩法為遊戲直接開始，畫面選項打開時需關閉，沒有動畫 )
		/// </summary>
		public void StartIntoBonus_Anim()
		{
			// Fire setup for entering the bonus: the burst is on and the other two are off.
			// StartIntoNormal sets the reverse.
			m_Firebobo01.gameObject.SetActive( true );
			m_Firebobo01_2.gameObject.SetActive( false );
			m_Firebobo02.gameObject.SetActive( false );
			m_SceneMgr.SetLight( 2 );
			m_SceneMgr.StartSceneShake(0);
			m_SceneMgr.StartBonusAnim();
		}

		/// <summary>
		/// 關閉正常面板
		/// </summary>
		public void CloseNormalPanel()
		{
			NormalPanel.gameObject.SetActive (false);
			BonusPanel.gameObject.SetActive (true);
		}
	}

}
