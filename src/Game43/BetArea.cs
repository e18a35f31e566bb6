/*
 * Lets the player build a bet on five areas by choosing a chip and tapping areas, keeping every
 * amount as a count of 500-unit steps and multiplying by 500 only for money checks and display.
 * Start wires area and chip-button clicks, and onButtonClick routes each click to chip selection,
 * onClickBet, onClickAgain or onClickCancel. curBets holds this round's counts. m_nTempCurBets
 * trails it as fly animations land, so the self stacks change after the chip arrives, and preBets
 * keeps the last sent round for rebetting. doBet validates and transmits the counts,
 * recvPlayerSelfBet then moves them into preBets, and m_bSelectChip gates area taps and chip
 * flights throughout.
 */
using UnityEngine;
using System;
using Utility;

namespace Game43
{
	/// <summary>
	/// 下注相關
	/// </summary>
	public class BetArea : MonoBehaviour
	{
		///////////////////////////////////////////////////////
		/// <summary>
		/// 押注5個區域
		/// </summary>
		public GameObject[] betAreas;
		
		/// <summary>
		/// 押注限制5個區域
		/// </summary>
		public static int[] betLimit = new int[] { 5, 5, 1, 1, 1 };
		/// <summary>
		/// 其他人押注限制5個區域
		/// </summary>
		public static int[] betLimitOthers = new int[] { 2032, 2032, 432, 432, 432 };
		
		/// <summary>
		/// 區域下注總碼
		/// </summary>
		[HideInInspector]
		public int curBetMoney;
		/// <summary>
		/// Multiplier on every betLimit entry, used in onClickArea and doBet; while it stays 0
		/// every cap is 0 and each tap is refused. curBetMoney above is the sum of curBets in
		/// 500-unit steps and is multiplied by 500 for the panel total.
		/// </summary>
		[HideInInspector]
		public int betLimitFlag = 0;
		
		/// <summary>
		/// 押注總碼Label
		/// </summary>
		public UILabel[] lblBetMoney;

		/// <summary>
		/// 有使用的籌碼圖
		/// </summary>
		public GameObject[] chips;
		/// <summary>
		/// 自己押注數物件
		/// </summary>
		public BetChips[] betChipsSelf;
		/// <summary>
		/// 其它人押注數物件
		/// </summary>
		public BetChips[] betChipsOthers;
		
		/// <summary>
		/// 選碼5個按鈕
		/// </summary>
		public BoxCollider[] chipButtons;
		
		/// <summary>
		/// 籌碼動畫類
		/// </summary>
		public ChipAnimationMag m_ChipAnimationMag;
		
		/// <summary>
		/// 5個押注區域做動畫的位置
		/// </summary>
		public Transform[] m_transBetAreas;
		///////////////////////////////////////////////////////
		/// <summary>
		/// 籌碼背景的位置變更動畫
		/// </summary>
		public TweenPosition	m_tpBg;
		/// <summary>
		/// 籌碼選擇圖的位置變更動畫
		/// </summary>
		public TweenPosition	m_tpChipBoard;
		/// <summary>
		/// 押注區域的燈光
		/// </summary>
		public BetAreaLight[]	m_BetAreaLights = new BetAreaLight[5];
		/// <summary>
		/// 進入押注狀態時可按的Collider
		/// </summary>
		public GameObject		m_goEnterBetCollider;
		///////////////////////////////////////////////////////
		/// <summary>
		/// 押注失敗
		/// </summary>
		private bool			m_bBetFail;
		
		/// <summary>
		/// Class-wide loop counter reused by most loops here; flyChip declares its own local i, so
		/// clearBet and doBetAgain can call it mid-loop without their count being changed.
		/// </summary>
		private int				i;
		
		/// <summary>
		/// 選碼籌碼編號
		/// </summary>
		private int				m_nChipIndex;
		
		/// <summary>
		/// 是否可選碼下注
		/// </summary>
		public bool				m_bSelectChip;
		
		/// <summary>
		/// 上一輪的玩家各區域的總押注籌碼數
		/// </summary>
		private int[]			preBets = new int[5];
		/// <summary>
		/// 此輪的玩家各區域的總押注籌碼數 
		/// </summary>
		private int[]			curBets = new int[5];
		
		/// <summary>
		/// 暫存區域下注總碼
		/// </summary>
		private int[]			m_nTempCurBets = new int[5];
		
		/// <summary>
		/// 4種籌碼選碼按鈕的動畫類，1為500，2為1000，3為5000，4為10000
		/// </summary>
		public ChipButtonAni[]	m_ChipButtonAnis = new ChipButtonAni[4];

		/////////////////////////////////////////////////////////////
		/// <summary>
		/// 各籌碼的值，1為500，2為1000，3為5000，4為10000
		/// </summary>
		private int[]			m_nChipValue = new int[]{ 500, 1000, 5000, 10000 };

		/// <summary>
		/// 暫存的選碼編號
		/// </summary>
		private int				m_nTempChipIndex = 1;
		
		/// <summary>
		/// 籌碼背景的原始位置
		/// </summary>
		private Vector3			m_vecBgPos1 = new Vector3(-640, 328, 0);
		/// <summary>
		/// 籌碼背景的另一個位置
		/// </summary>
		private Vector3			m_vecBgPos2 = new Vector3(-640, 430, 0);

		/// <summary>
		/// 籌碼選項的原始位置
		/// </summary>
		private Vector3			m_vecChipBoardPos1 = new Vector3(640, -761, 0);
		/// <summary>
		/// 籌碼選項的另一個位置
		/// </summary>
		private Vector3			m_vecChipBoardPos2 = new Vector3(640, -638, 0);
		
		/// <summary>
		/// 重置變數
		/// </summary>
		public void reset()
		{
			// Clearing the fail flag lets clickBetAniFinish and clickContuineAniFinish update the
			// stacks again after checkBet set it.
			m_bBetFail = false;
			
			for( i=0; i<5; i++ )
			{
				// Only the trailing display counts are cleared; curBets and preBets keep their
				// values.
				m_nTempCurBets[i] = 0;
			}
		}

		/// <summary>
		/// 開啟或關閉區域下注
		/// </summary>
		public bool isEnabled
		{
			get
			{
				return gameObject.activeSelf;
			}
			set
			{
				// Toggling the object also hides or shows everything under it. chipButtons and
				// m_ChipButtonAnis are walked with the same index, so m_ChipButtonAnis needs at
				// least as many entries as chipButtons. Turning it off also drops the chip
				// selection (selectChip(0) remembers it in m_nTempChipIndex), resets the area
				// lights and clears m_bSelectChip, so area taps are ignored.
				gameObject.SetActive( value );
				
				for( i = 0; i < chipButtons.Length; ++i )
				{
					// panel active時 就會Enable for loop裡的東西
					chipButtons[i].enabled = value;
					
					// 呼叫按鈕的Enable
					m_ChipButtonAnis[i].setEnable( value );
				}
				
				// 下注關閉時押注鈕變無效
				if( value == false )
				{
					// 重置選碼
					selectChip( 0 );
					
					// 關閉所有燈光
					hideLight();
										
					// 關閉選碼更改
					setSelectChipEnable(false);
				}
			}
		}
		
		// 選碼的值，1為500元，2為1000元，3為5000元，4為10000元
		public int chipFlag
		{
			get
			{
				// Maps the selected button to its size in 500-unit steps: index 1 (500) gives 1,
				// index 3 (5000) gives 10 and index 4 (10000) gives 20. A result of 0 means
				// nothing is selected and makes onClickArea ignore taps.
				if( m_nChipIndex == 1 )
					return 1;

				if( m_nChipIndex == 2 )
					return 2;
				
				if( m_nChipIndex == 3 )
					return 10;
				
				if( m_nChipIndex == 4 )
					return 20;
				
				return 0;
			}
		}
		
		// 選碼的編號，0為無選，1為500元，2為1000元，3為5000元，4為10000元
		public int chipSelectIndex
		{
			get
			{
				// Turns the 1-based selection into an index into m_ChipButtonAnis. With nothing
				// selected it also returns 0, the same as the 500 button, so callers check
				// chipFlag first, as onClickArea does.
				if( m_nChipIndex > 0 )
				{
					return m_nChipIndex - 1;
				}
				
				return 0;
			}
		}
		
		void Start()
		{
			// 區域選擇事件
			for( i = 0; i < betAreas.Length; ++i )
			{
				// Each area's GameObject name must parse to its index 0–4, because onClickArea
				// reads the area number from go.name.
				UIEventListener.Get(betAreas[i]).onClick = onClickArea;
			}
			
			// 選碼按鈕事件
			for( i = 0; i < m_ChipButtonAnis.Length; ++i )
			{
				// onButtonClick picks the action from the clicked object's name, so these objects
				// must be named btnChip500 through btnChip10000 to select chips.
				UIEventListener.Get(m_ChipButtonAnis[i].gameObject).onClick = onButtonClick;
			}
			
			// The animation manager is handed this BetArea in Start, before any click can reach
			// showAndFly.
			m_ChipAnimationMag.init( this );
		}

		/// <summary>
		/// 選碼按鈕事件
		/// </summary>
		public void onButtonClick( GameObject go )
		{
			// Dispatch is by exact GameObject name; a name that matches none of these does
			// nothing.
			if( go.name == "btnBet" )
			{
				// 下注
				onClickBet();
			}
			else if( go.name == "btnAgain" )
			{
				// 續押
				onClickAgain();
			}
			else if( go.name == "btnCancel" )
			{
				// 取消
				onClickCancel();
			}
			else if( go.name == "btnChip500" )
			{
				// 選碼按鈕
				playChipSound();
				
				// Indices 1–4 follow m_nChipValue and m_ChipButtonAnis offset by one: btnChip500
				// is index 1 and animates m_ChipButtonAnis[0].
				selectChip(1);
			}
			else if( go.name == "btnChip1000" )
			{
				// 選碼按鈕
				playChipSound();
				
				selectChip(2);
			}
			else if( go.name == "btnChip5000" )
			{
				// 選碼按鈕
				playChipSound();
				
				selectChip(3);
			}
			else if( go.name == "btnChip10000" )
			{
				// 選碼按鈕
				playChipSound();
				
				selectChip(4);
			}
		}
		
		/// <summary>
		/// 選擇籌碼
		/// </summary>
		public void selectChip( int index )
		{
			// Negative indices are ignored.
			if( index < 0 )
				return;
			
			if( index == 0 )
			{
				// 重置舊的選碼
				if( m_nChipIndex > 0 )
				{
					// Clearing remembers the last real choice so that onEnableFinished can restore
					// it when betting opens again; a second clear keeps that memory because
					// m_nChipIndex is already 0.
					m_nTempChipIndex = m_nChipIndex;
				}
				
				m_nChipIndex = index;
				resetChipsButton();
			}
			else
			{
				// Picking a chip needs the panel's m_bCanBet, but clearing with 0 does not.
				if( GameCenter.instance.gamePanel.m_bCanBet == false )
					return;
				
				// 重置舊的選碼
				if( m_nChipIndex != index )
				{
					if( m_nChipIndex != 0 )
					{
						// Only the previously selected button is reset; picking the same chip
						// again skips this and just replays its animation.
						m_ChipButtonAnis[m_nChipIndex-1].finisheReset();
					}
				}
				
				m_nChipIndex = index;
				m_nTempChipIndex = m_nChipIndex;
				
				// 播放動畫
				m_ChipButtonAnis[m_nChipIndex-1].play();
			}
		}

		/// <summary>
		/// 下注區域點選要飛籌碼
		/// </summary>
		private void onClickArea( GameObject go )
		{
			// 不可下注
			if( m_bSelectChip == false )
				return;
			
			// 未選碼
			if( chipFlag == 0 )
				return;
			
			// 取得區域編號
			int nIndex = 0;
			
			// Areas whose names are not integers are ignored. Names 0–4 index curBets, betLimit,
			// m_BetAreaLights and m_transBetAreas.
			if( !int.TryParse( go.name, out nIndex ) )
				return;
			
			// Areas 0 and 1 exclude each other: once one holds chips, taps on the other are
			// dropped, and doBet checks the same rule again.
			if( nIndex == 0 )
			{
				if( curBets[1] > 0 )
					return;
			}
			else if( nIndex == 1 )
			{
				if( curBets[0] > 0 )
					return;
			}
			

			// 選碼值
			int nSelectChip = chipFlag;
			
			// 若有餘額不足時，不能押注
			long nMoney = 0;
			
			// Offline play checks against a fixed balance instead of the lobby balance.
			if( GameCenter.instance.m_bOfflineMode )
				nMoney = 10000000;
			else
                nMoney = Lobby.BasicInfo.Money;

            // Balance check in money: with curBetMoney 3 and a 1000 chip (2), 5 * 500 = 2500 must
            // not exceed the balance.
            if ((curBetMoney + nSelectChip) * 500 > nMoney)
            {
                if (GameCenter.instance.m_bOfflineMode)
                    Debug.Log("星幣餘額不足");
                else
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);

                return;
            }

            // 下注超過上限時，不可下注
            if ( curBets[nIndex] + nSelectChip > betLimit[nIndex] * betLimitFlag  )
			{
				// Cap example with betLimitFlag 1 on area 2 (cap 1): curBets 0 plus a 1000 chip
				// (2) exceeds 1, so the tap is refused, while a 500 chip (1) passes.
				if( GameCenter.instance.m_bOfflineMode )
					Debug.Log("超過該下注區域最大押注額");
				else
                    // 超過該下注區域最大押注額
					UIMsgBox.Show( RentetiaUtility.GetSystemMsg( 678 ), null, null, MsgBoxType.MsgBoxType_Ok, 0f );

				return;
			}

            // 開啟燈光
            m_BetAreaLights[nIndex].playFadeBG( true, true, 0.25f );
			
			// 區域累積下注
            curBets[nIndex] += nSelectChip;

            // 區域下注總碼 用畫面顯示的
            curBetMoney += nSelectChip;
			
			// 區域總下注額
			GameCenter.instance.gamePanel.setTotalBet( curBetMoney * 500 );
			
			// 可下注時，且按下可下注的區域時才飛碼
			int nChipSelectIndex = chipSelectIndex;
			
            // 玩家自己下注
            m_ChipAnimationMag.showAndFly(nIndex, nSelectChip * 500, m_ChipButtonAnis[nChipSelectIndex].transform.position, m_transBetAreas[nIndex].position, false, clickBetAniFinish);
			
			// curBets and curBetMoney change at once, but the stack in betChipsSelf changes only
			// when clickBetAniFinish runs after the chip lands.
			GameCenter.instance.playOnceSound( "chipBet" );
		}
		
		/// <summary>
		/// 大廳點擊下注時的飛碼結束事件
		/// </summary>
		public void clickBetAniFinish(int index, int selectChipValue)
		{
			// Once checkBet has marked a failed bet, landing chips no longer touch the display.
			if( m_bBetFail )
				return;
			
			// If the area was cleared while the chip was in flight, curBets is 0 and the landing
			// is ignored, so the stack stays empty.
			if( curBets[index] > 0 )
			{
                // 籌碼顯示
                m_nTempCurBets[index] += (selectChipValue / 500);
                // Converts the landed money back to 500-unit steps: a 5000 chip adds 10 to the
                // trailing count shown.
                betChipsSelf[index].bet = m_nTempCurBets[index];
            }
		}
		
		/// <summary>
		/// 大廳續壓時的飛碼結束事件
		/// </summary>
		public void clickContuineAniFinish(int index, int selectChipValue)
		{
			// Same fail guard as clickBetAniFinish.
			if( m_bBetFail )
				return;

			// 押注失敗時不更新籌碼
			if( GameCenter.instance.gamePanel.isBet == false )
			{
				// 自動押注時的籌碼顯示
				if ( GameCenter.instance.gamePanel.m_bAutoMode )
				{
                    // Runs only for the first flight of a rebet (see flyChip). In auto mode it
                    // refreshes just the label from the trailing count; otherwise it redraws the
                    // full stack from curBets, which doBetAgain has already set.
                    betChipsSelf[index].setLabel(m_nTempCurBets[index]);
                }
				else
				{
                    // 籌碼顯示
                    betChipsSelf[index].bet = curBets[index];
                }
			}
		}

		/// <summary>
		/// 重置選碼按鈕
		/// </summary>
		public void resetChipsButton()
		{
			// Every button is reset, not only the selected one.
			for( i = 0; i < m_ChipButtonAnis.Length; ++i )
			{
				m_ChipButtonAnis[i].directReset();
			}
		}
		
		/// <summary>
		/// 初始化變數
		/// </summary>
		public void init()
		{
			// Zeros this round, the trailing display, last round and both stacks, so a rebet right
			// after init has nothing to repeat. initBetStatePos then clears m_bSelectChip and
			// snaps the chip board back without a tween.
			for( i = 0; i < 5; ++i )
			{
				curBets[i] = 0;
				m_nTempCurBets[i] = 0;
				
				preBets[i] = 0;
				
				betChipsSelf[i].bet = 0;
				betChipsOthers[i].bet = 0;
			}
			
			initBetStatePos();
		}

		/// <summary>
		/// 清除下注額
		/// </summary>
		public void clearCurrentBet()
		{
			for( i = 0; i < 5; ++i )
			{
				// 清空籌碼View
				lblBetMoney[i].text = string.Empty;
				// Hides each total label's parent as well, so the label background disappears with
				// the text.
				lblBetMoney[i].transform.parent.gameObject.SetActive( false );
			}
		}

		/// <summary>
		/// Expects every curBets entry to be zero by the time it runs, which is how
		/// recvPlayerSelfBet leaves them. Any leftover count marks the bet failed, shows system
		/// message 143002 and clears the areas.
		/// </summary>
		public void checkBet()
		{
			// 確認下注數量是否就等於所下的籌碼(錯誤碼：143002)
			if( GameCenter.instance.m_bOfflineMode )
				return;
			
			// 若有status OK，自動遊戲時無法押注而造成的下注籌碼為0
			for( i = 0; i < 5; ++i )
			{
				if( curBets[i] != 0 )
				{
					// 標記押注失敗
					m_bBetFail = true;
					
					// 標記下注鈕狀態
					GameCenter.instance.gamePanel.isBet = false;
						
					// 押注籌碼不對
					UIMsgBox.Show( RentetiaUtility.GetSystemMsg( 143002 ), null, null, MsgBoxType.MsgBoxType_Ok, 0f );
					
					// 清除押注額
					clearBet();
					
					// Stops at the first non-zero area, because clearBet has already zeroed the
					// rest and reused the shared loop counter.
					return;
				}
			}
		}

		#region operations 玩家自行操作相關

		/// <summary>
		/// 進行下注
		/// </summary>
		public bool doBet()
		{
			// Checks run in order: some area holds a bet, areas 0 and 1 are not both used, every
			// area is within its cap, and m_bCanBet is set. The first failure returns false before
			// anything is sent.
			bool bCanBet = false;
			
			for( i = 0; i < curBets.Length; ++i )
			{
				if( curBets[i] > 0 )
				{
					bCanBet = true;
					break;
				}
			}

			// 強制玩家必須下注任意一個區域
			if ( !bCanBet )
			{
				// 必須壓任意一個區域
				UIMsgBox.Show ( RentetiaUtility.GetSystemMsg ( 31 ), null, null, MsgBoxType.MsgBoxType_Ok, 0f );

				// 下注失敗
				return false;
			}

			// 莊閒不能合併下注
			if( curBets[0] > 0 && curBets[1] > 0)
			{
				// 莊閒不能合併下注
				UIMsgBox.Show ( RentetiaUtility.GetSystemMsg(33), null, null, MsgBoxType.MsgBoxType_Ok, 0f );
				
				// 下注失敗
				return false;
			}			
			
			
			
			// 檢查是否超過限注
			for( i = 0; i < curBets.Length; ++i )
			{
				if( curBets[i] > betLimit[i] * betLimitFlag  )
				{
					// 下注總額不可超過該下注區域最大押注額
					UIMsgBox.Show ( RentetiaUtility.GetSystemMsg(33), null, null, MsgBoxType.MsgBoxType_Ok, 0f );

					// 下注失敗
					return false;
				}
			}

			// Unlike the checks above, this refusal shows no message.
			if( GameCenter.instance.gamePanel.m_bCanBet == false )
			{
				// 下注失敗
				return false;
			}
			
			// 讀秒結束前不可再調整籌碼
			GameCenter.instance.gamePanel.m_CheckFlow = string.Empty;
			
			// The packet is a leading 21 followed by the five area counts, each cast to a byte.
			byte[] message = new byte[] {
				21, ( byte )curBets[0], ( byte )curBets[1], ( byte )curBets[2],	( byte )curBets[3], ( byte )curBets[4]
			};
			
			// 儲存玩家下注資訊
			for( i = 0; i < curBets.Length; ++i )
			{
				// The sent counts are stored on the game panel before transmitting.
				GameCenter.instance.gamePanel.clientPlayerBet[i] = curBets[i];
			}
			
			// 確認是否下對注
			GameCenter.instance.gamePanel.m_CheckFlow += ", betArea Send curBets :  Banker: " +curBets[0]+ ", Player: " +curBets[1]+ ", Tie: " +curBets[2]+ ", BankerPair: " +curBets[3]+ ", PlayerPair: " +curBets[4];

			// 發送封包
			bool bSended = GameCenter.instance.service.Transmit ( message );
			
			// Setting isEnabled to false hides the area, clears the chip selection and clears
			// m_bSelectChip, so further taps are dropped until betting reopens.
			isEnabled = false;
			
			// 不可下注
			GameCenter.instance.gamePanel.m_bCanBet = false;
			
			// 下注後動畫
			GameCenter.instance.gamePanel.doFlowHintEffect ( 2 );
			
			// 下注後按鈕狀態
			GameCenter.instance.gamePanel.controller.btnBet.isEnabled = false;
			// Bet, rebet and cancel are all disabled and back navigation is blocked after sending.
			GameCenter.instance.gamePanel.controller.btnBetAgain.isEnabled = false;
			GameCenter.instance.gamePanel.controller.btnBetCancel.isEnabled = false;
			Lobby.BasicInfo.BackEnabled = false;
			
			return true;
		}
		
		/// <summary>
		/// 收到自己押注成功或失敗，更改回合數
		/// </summary>
		public void recvPlayerSelfBet()
		{
			// 回合數
			GameCenter.instance.gamePanel.earnPanel.round++;
			
			// 更新押注資料
			for( i = 0; i < 5; ++i )
			{
				// The sent counts become preBets for doBetAgain, and curBets returns to zero,
				// which checkBet relies on. The round counter incremented above is what
				// onClickCancel checks before offering rebet.
				preBets[i] = curBets[i];
				curBets[i] = 0;
			}
		}
		
		/// <summary>
		/// 小鍵盤下注按鈕事件
		/// </summary>
		public void onClickBet()
		{
			//判斷是否為offline
			if(GameCenter.instance.m_bOfflineMode == true)
			{
				//模擬網路回應
				GameCenter.instance.gamePanel.recvNormalStep4Test ();
				
				// Offline play skips validation and sending and goes straight to the panel's
				// simulated reply.
				return;
			}
			
			// 玩家自行操作下注
			if ( !doBet() )
			{
				// 下注失敗時，啟動物品鈕
				Lobby.BasicInfo.BackEnabled = true;
				// A failed doBet returns before it would block back navigation, and back
				// navigation is turned on again here.
				return;
			}
			
			// 生命周期判斷
			GameCenter.instance.gamePanel.controller.btnBetAuto.isEnabled = true;

			GameCenter.instance.playOnceSound( "betBt" );
		}
		
		/// <summary>
		/// 執行續注
		/// </summary>
		public bool doBetAgain()
		{
			// 可用餘額不足續壓時
			int nTotalPreBets = 0;
			
			for( i = 0; i < preBets.Length; ++i )
			{
				nTotalPreBets += preBets[i];
			}
			
			// Rebet is refused when last round's total in money exceeds the lobby balance; for
			// example, preBets summing to 6 needs at least 3000.
			if ( nTotalPreBets * 500 > Lobby.BasicInfo.Money )
			{
				// 星幣餘額不足續壓
				UIMsgBox.Show( RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f );
				return false;
			}
			
			// 重設區域籌碼值
			curBetMoney = 0;
			
			// 飛碼
			for( i = 0; i < preBets.Length; ++i )
			{
				// Areas whose count already matches last round are left alone but are still added
				// to curBetMoney below.
				if( curBets[i] != preBets[i] )
				{
					int subValue = 0;
					bool bIsBack = false;
					
					// A positive difference means the area holds more than last round, so the
					// surplus flies back to the buttons (flyType 1) and the stack is redrawn at
					// once. Otherwise the shortfall flies in (flyType 0) and the stack updates
					// when clickContuineAniFinish runs for the first flight.
					if( curBets[i] - preBets[i] > 0 )
					{
						bIsBack = false;
						
						subValue = curBets[i] - preBets[i];
					}
					else
					{
						bIsBack = true;
						
						subValue = preBets[i] - curBets[i];
					}
					
					curBets[i] = preBets[i];
					// The trailing count jumps straight to the target, so later taps handled in
					// clickBetAniFinish add on top of it.
					m_nTempCurBets[i] = curBets[i];
					
					if( bIsBack == false )
					{
						betChipsSelf[i].bet = curBets[i];
					}
					
					// Example: curBets 2 and preBets 6 give subValue 4, so flyChip receives 2000
					// with type 0. Without m_bSelectChip nothing flies and the stack is set
					// directly.
					if ( m_bSelectChip )
					{
						// 可下注狀態時，飛籌碼
						int nTotalValue = subValue * 500;
						
						int nBetIndex = i;
						int nFlyType;
						
						if( bIsBack == true )
						{
							nFlyType = 0;
						}
						else
						{
							nFlyType = 1;
						}
						
						// 飛籌碼
						flyChip( nTotalValue, nBetIndex, nFlyType );
					}
					else
					{
						// 初始畫面中，直接顯示籌碼
						betChipsSelf[i].bet = curBets[i];
					}
				}
				
				// curBetMoney is rebuilt from all five areas, whether they changed or not.
				curBetMoney += curBets[i];
			}
			
			// 總押注數
			GameCenter.instance.gamePanel.setTotalBet( curBetMoney * 500 );
			
			return true;
		}
		
		/// <summary>
		/// 小鍵盤續壓按鈕事件
		/// </summary>
		public void onClickAgain()
		{
			if ( !doBetAgain() )
			{
				// 重壓失敗，啟動物品鈕
				Lobby.BasicInfo.BackEnabled = true;
				return;
			}
			
			// 生命周期判斷
			GameCenter.instance.gamePanel.controller.btnBet.isEnabled = true;
			// After a rebet, sending and cancelling are allowed but a second rebet is not.
			GameCenter.instance.gamePanel.controller.btnBetAgain.isEnabled = false;
			GameCenter.instance.gamePanel.controller.btnBetCancel.isEnabled = true;
			
			GameCenter.instance.playOnceSound( "betBt" );
		}
		
		/// <summary>
		/// 小鍵盤取消鈕事件
		/// </summary>
		public void onClickCancel()
		{
			// While betting is open, cancel acts only if the panel total is above zero. Running
			// flights are stopped first so none lands after clearBet, and then the placed chips
			// fly back.
			if( m_bSelectChip )
			{
				// 有押注時
				if( GameCenter.instance.gamePanel.getTotalBet() > 0 )
				{
					// 停止所有下注動畫
					m_ChipAnimationMag.stopAll();
					
					// 清除粗線的下注資訊
					clearBet();
				
					// 生命周期判斷
					GameCenter.instance.gamePanel.controller.btnBet.isEnabled = false;
					GameCenter.instance.gamePanel.controller.btnBetCancel.isEnabled = false;
					// Rebet is offered only once round is non-zero, that is, after
					// recvPlayerSelfBet has run at least once.
					GameCenter.instance.gamePanel.controller.btnBetAgain.isEnabled = GameCenter.instance.gamePanel.earnPanel.round != 0;
					
					GameCenter.instance.playOnceSound( "betBt" );
				}
			}
			else
			{
				// 清除粗線的下注資訊
				clearBet();
			
				// 生命周期判斷
				GameCenter.instance.gamePanel.controller.btnBet.isEnabled = false;
				// Outside betting, clearBet zeros the areas without flying chips, and auto is
				// switched off as well.
				GameCenter.instance.gamePanel.controller.btnBetAgain.isEnabled = GameCenter.instance.gamePanel.earnPanel.round != 0;
				GameCenter.instance.gamePanel.controller.btnBetCancel.isEnabled = false;
				GameCenter.instance.gamePanel.controller.btnBetAuto.isEnabled = false;
				
				GameCenter.instance.playOnceSound( "betBt" );
			}
		}
		
		/// <summary>
		/// 收到下注失敗時，清除押注資訊
		/// </summary>
		public void recvBetFailed()
		{
			// 清除所有押注狀態
			clearBet();
			
			// 無法下注
			// 無法續押
			// 無法取消
			// 無法代打
			GameCenter.instance.gamePanel.controller.btnBet.isEnabled = false;
			// All four betting buttons are disabled; unlike onClickCancel, rebet stays off
			// regardless of round.
			GameCenter.instance.gamePanel.controller.btnBetAgain.isEnabled = false;
			GameCenter.instance.gamePanel.controller.btnBetCancel.isEnabled = false;
			GameCenter.instance.gamePanel.controller.btnBetAuto.isEnabled = false;
		}
		
		/// <summary>
		/// 清除下注物件
		/// </summary>
		private void clearBet()
		{
			// Zeros curBetMoney and the panel total first. Each area holding chips flies its whole
			// amount back to the buttons only while m_bSelectChip holds, and then counts and
			// stacks are zeroed either way.
			curBetMoney = 0;
			GameCenter.instance.gamePanel.setTotalBet( 0 );
			
			for( i = 0; i < curBets.Length; ++i )
			{
				if( curBets[i] > 0 )
				{
					if ( m_bSelectChip )
					{
						// 可下注狀態時，飛籌碼
						flyChip( curBets[i] * 500, i, 1 );
					}
				}
				
				curBets[i] = 0;
				m_nTempCurBets[i] = 0;
				betChipsSelf[i].bet = 0;
			}
		}
		
		/// <summary>
		/// 飛籌碼
		/// </summary>
		private void flyChip( int money, int betAreaIndex, int flyType )
		{
			// Splits the money greedily from the largest chip down: 16500 gives one each of 10000,
			// 5000, 1000 and 500. nChipNum, m_nChipValue and m_ChipButtonAnis share index order, 0
			// for 500 through 3 for 10000.
			int			nShow = 0;
			int[] 		nChipNum = new int[4];
			
			nChipNum[3] = money / 10000;
			money -= 10000 * nChipNum[3];
			
			nChipNum[2] = money / 5000;
			money -= 5000 * nChipNum[2];
			
			nChipNum[1] = money / 1000;
			money -= 1000 * nChipNum[1];
			
			nChipNum[0] = money / 500;
			
			// 飛碼動畫：0為籌碼飛到區域
			if( flyType == 0 )
			{
				// There is one flight per denomination present, showing that chip's value rather
				// than its count. Only the first flight started, the largest denomination, carries
				// clickContuineAniFinish, so the stack is redrawn once.
				bool bFirstAni = false;
				
				// 4為10000, 3為5000, 2為1000, 1為500
				for( int i = 3; i >= 0; --i )
				{
					// 值大於0才做動畫
					if( nChipNum[i] > 0 )
					{
						nShow = m_nChipValue[i];

						// 只有第一個動畫帶入結束函式
						ChipAnimationMag.voidFlyFinished flyFinish = null;
						
						if( bFirstAni == false )
						{
							flyFinish = clickContuineAniFinish;
							bFirstAni = true;
						}

                        m_ChipAnimationMag.showAndFly(betAreaIndex, nShow, m_ChipButtonAnis[i].transform.position, m_transBetAreas[betAreaIndex].transform.position, false, flyFinish);
					}
				}
			}
			// 飛碼動畫：1為區域飛到籌碼
			else if( flyType == 1 )
			{
				for( int i = 3; i >= 0; --i )
				{
					// 值大於0才做動畫
					if( nChipNum[i] > 0 )
					{
						nShow = m_nChipValue[i];
						
						// Return flights carry no callback, so nothing is redrawn when they land.
						m_ChipAnimationMag.showAndFly( betAreaIndex, nShow, m_transBetAreas[betAreaIndex].position, m_ChipButtonAnis[i].transform.position, false, null );
					}
				}
			}
		}

		#endregion
		
		#region Action 秀控制相關

		/// <summary>
		/// 播放選碼音效
		/// </summary>
		public void playChipSound()
		{
			GameCenter.instance.playOnceSound( "chipBet" );
		}
		
		/// <summary>
		/// 隱藏區域的光線
		/// </summary>
		private void hideLight()
		{
			for( i = 0; i < m_BetAreaLights.Length; ++i )
			{
				// Every light is reset, including lights on areas that were never lit.
				m_BetAreaLights[i].reset();
			}
		}
		
		/// <summary>
		/// 初始化籌碼背景及選項板的位置
		/// </summary>
		private void initBetStatePos()
		{
			// Also clears m_bSelectChip, so taps and chip flights stop until
			// setSelectChipEnable(true).
			m_bSelectChip = false;
			
			// Positions are set directly with no tween, unlike setShowChipUnitEffect.
			m_tpBg.transform.localPosition = m_vecBgPos1;
			m_tpChipBoard.transform.localPosition = m_vecChipBoardPos1;
		}
		
		/// <summary>
		/// 開啟或關閉可下注狀態
		/// </summary>
		public void setSelectChipEnable( bool bEnable )
		{
			if( bEnable )
			{
				m_bSelectChip = true;
			}
			else
			{
				m_bSelectChip = false;
			}
		}
		
		/// <summary>
		/// 設定或取消背景顯示效果：顯示籌碼原色及顯示下注部份
		/// </summary>
		public void setShowChipUnitEffect( bool bShow )
		{
			if( bShow )
			{
				// Tweens the background and board from wherever they are to the raised positions
				// over 0.3 s. The exact Vector3 comparison skips the tween only when they are
				// already at the target, so a call made mid-tween restarts from the current spot.
				if ( !m_tpBg.transform.localPosition.Equals ( m_vecBgPos2 ) )
				{
					m_tpBg.from = m_tpBg.transform.localPosition;
					m_tpBg.to = m_vecBgPos2;
					m_tpBg.duration = 0.3f;
					m_tpBg.delay = 0f;
					
					m_tpBg.ResetToBeginning();
					m_tpBg.PlayForward();
					
					m_tpChipBoard.from = m_tpChipBoard.transform.localPosition;
					m_tpChipBoard.to = m_vecChipBoardPos2;
					m_tpChipBoard.duration = 0.3f;
					m_tpChipBoard.delay = 0f;
					
					m_tpChipBoard.ResetToBeginning();
					m_tpChipBoard.PlayForward();
				}
			}
			else
			{
				// Reverse tween back to the original positions, following the same rules.
				if( !m_tpBg.transform.localPosition.Equals( m_vecBgPos1 ) )
				{
					m_tpBg.from = m_tpBg.transform.localPosition;
					m_tpBg.to = m_vecBgPos1;
					m_tpBg.duration = 0.3f;
					m_tpBg.delay = 0f;
					
					m_tpBg.ResetToBeginning();
					m_tpBg.PlayForward();
					
					m_tpChipBoard.from = m_tpChipBoard.transform.localPosition;
					m_tpChipBoard.to = m_vecChipBoardPos1;
					m_tpChipBoard.duration = 0.3f;
					m_tpChipBoard.delay = 0f;
					
					m_tpChipBoard.ResetToBeginning();
					m_tpChipBoard.PlayForward();
				}
			}
		}
		
		/// <summary>
		/// 能點籌碼及下注區域動作
		/// </summary>
		public void onClickEnterBetCollider( GameObject go )
		{
			// 不可下注時，不進行動作
			if( GameCenter.instance.gamePanel.m_bCanBet == false )
				return;
		}
		
		/// <summary>
		/// 可選碼、及下注動作後
		/// </summary>
		public void onEnableFinished()
		{
			// Acts only when betting is open: it plays the flow hint, starts other players' chips
			// and restores the remembered chip from m_nTempChipIndex, which starts at 1.
			// selectChip ignores that restore if m_bCanBet is false. Auto play is checked last.
			if ( m_bSelectChip )
			{
				// 下注UI動作
				GameCenter.instance.gamePanel.doFlowHintEffect( 1 );
				
				// 飛他人籌碼
				GameCenter.instance.gamePanel.otherPlayerChipMag.play();

				// 只在可下注時才顯示
				selectChip( m_nTempChipIndex );
				
				// 檢查自動下注
				GameCenter.instance.gamePanel.controller.checkAutoPlay();
			}
		}
		
		#endregion
	}
}
