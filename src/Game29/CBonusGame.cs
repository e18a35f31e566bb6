/*
 * Runs the bonus round as a step machine that advances only when tick is called while m_bOpen is
 * set, with m_iTime counting ticks since the last SetGameStep. OpenBonus stores the award list,
 * choice list and bets, then goes through LOOPSTOP and ROLLREADY into LIGHT, where the top wheel
 * spins to the award at m_iAwardTime. The wheel's stop leads through WAITTIME to WaitEnd. WaitEnd
 * pays a multiple of the bet, ends the round, or starts the free-game sequence, which spins the
 * lower wheel on the choice at m_iChooseTime. Callbacks subscribed in Start move the steps on, and
 * END reports the finish type and free-game count through BonusGameFinish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace Game29
{
	public class CBonusGame : MonoBehaviour
	{
		private enum enumIBonusStep{
			STANDBY=0,						//初始化
			BONUSIN=1,						//Bonustime!!動畫
			BONUSLOOP=2,					//load 架構
			CHOOSESTOP=3,					//轉盤停分類
			LOOPSTOP=4,						//Award決定
			ROLLREADY=5,					//無限轉 停止 轉動(無時間限制)
			FREEWAIT=6,						//選了Free遊戲 動畫等待
			FREEBACK=7,						//Free遊戲 架構復位
			ROLL=8,							//轉動
			LIGHT=9,						//選取亮有
			DARK=10,						//選取暗有
			WAITTIME=11,					//獎項滾動完畢 等待時間
			SCORE=12,						//加分動效
			FREEGAME=13,					//Freegame 進入判定
			GAMEOVER=14,					//Intervene
			GOFREEGAME=15,					//GO FREEGAME
			END=16							//結束 
		}

		/// <summary>
		/// index receives m_iFinishType and freeGameTime receives m_iFreeTime when END is entered.
		/// </summary>
		public delegate void Delegate(int index,int freeGameTime = 0);
		/// <summary>
		/// Invoked only from SetGameStep on entering END, and only if a handler is attached.
		/// </summary>
		public Delegate 			BonusGameFinish;

		private CBonusGame.enumIBonusStep 	m_eBonusStep;
		/// <summary>
		/// 1 starts the mask fade and 2 stops it. In FREEBACK, 2 waits 30 ticks before LIGHT and
		/// any other value waits 65.
		/// </summary>
		private int m_iBackBonusIndex;

		//--gameObject--//
		public GameObject 			bonus_light;				//點亮用物件 用來隱藏點亮效果與Bonus_in
		public GameObject	 		bonus_in;					//初始進入Bonus
		public Animation 			m_BonusInAnimation;
		public Animation			m_LightAnimation;
		//--gameObject--//

		//--Info--//
		private int 				m_iWinMoney;
		/// <summary>
		/// Raw award value taken from the list. It picks the top wheel target and, through
		/// getAngelAw, the payout or outcome.
		/// </summary>
		private int 				m_iWinAward;
		private int 				m_Bet;
		/// <summary>
		/// A light or dark bet below 100 makes a choice of that side invalid, which sets
		/// m_bErrorSide in OnChooseFinish and light_Out.
		/// </summary>
		private int 				m_LightBet;
		private int 				m_DarkBet;
		public   UIWidget       	m_BonusInMsg;
		public 	 UISprite       	m_Nobet;

		public	UISprite			m_Light_Light;				//選取左移
		public	UISprite			m_Dark_Light;				//選取右移
		public 	CObjAlpha	 		m_wheelLight;				//Spine淡化
		//--Info--//

		//--Object--//
		public 	TurnTable			LightTurnTable;				//上方轉盤物件 
		public 	CBonusTurnTable 	m_ChooseTurnTable;			//下方轉盤物件
		public 	CWordAni 			m_GameOverAni;				//遊戲結束判定
		public 	CRunScore 			Score;						//贏分物件
		public	CParticleEffect		ParticleEffect;				//贏分光點
		public 	CFreeGameWordAni 	m_bonus_Msg;				//進入FREE遊戲
		public 	CObjAlpha			maskAlpha;					//進入模式淡化 

		//--Object--//

		//--TIME--//
		private int 				m_iTime;					//計時
		private int 				m_iScoreStep;				//加分判定
		private int 				m_iAwardTime;				//亮起的燈
		private int 				ChooseIndex;				//亮起的模式
		private int 				m_iChooseTime;				//獲獎模式次數
		/// <summary>
		/// 1 for a cash win, 2 or 3 for free games on choice 1 or 2 (0 if the choice is neither), 4
		/// for game over. GAMEOVER turns anything but 2 or 3 into 4.
		/// </summary>
		private int					m_iFinishType;				//結束類型
		private int 				m_iFreeTime;				//Free遊戲次數

		private bool				m_bOpen;					//執行與否
		private bool				m_bErrorSide;				//選到無效區域
		//--TIME--//

		//--ARRAY--//
		private List<int>			m_aryAward = new List<int>();
		private List<int>			m_aryChoose = new List<int>();
		//--ARRAY--//

		public	MainGame 			m_mother;

		/// <summary>
		/// Latch so that FREEBACK and ROLLREADY enter LIGHT only once. Both steps clear it on
		/// entry.
		/// </summary>
		private bool m_bROLLREADY = false;

		/// <summary>
		/// Must run before a round starts: it subscribes the wheel, Spine, word and mask callbacks
		/// that drive most step changes, then Reset leaves the game closed in STANDBY.
		/// </summary>
		void Start()
		{
			LightTurnTable.Finish += new TurnTable.Delegate(OnFinish);
			m_ChooseTurnTable.Finish += new CBonusTurnTable.Delegate(OnChooseFinish);
			m_ChooseTurnTable.PlayAniFinish += new CBonusTurnTable.AniDelegate(OnChooseAniFin);
			m_mother.m_Spine.FightEnd += new CSpine.Delegate(OnFightFinish);
			m_mother.m_Spine.SpineAniEnd += new CSpine.funDelegate(onSpineFinish);
			m_GameOverAni.WordFinish += new CWordAni.Delegate(GameOverFinish);
			maskAlpha.WordFinish += new CObjAlpha.Delegate(OnOverMaskAlpha);
			m_bonus_Msg.initFreeGameWordAni();
			ParticleEffect.m_iStatu = 3;
			Reset();
		}

		#region BonusSound
		public void PlayBonusSound(bool bFree = false){
			if(!bFree)
				SoundManager.GetInstance.PlaySound_BG(28, true);
		}
		#endregion

		#region OpenBonus
		/// <summary>
		/// Called when the mask fade reports finished. It hides the main game's line display.
		/// </summary>
		private void OnOverMaskAlpha(){
			GameRoot.instance.m_MainGame. m_Lines.gameObject.SetActive(false);
		}

		/// <summary>
		/// mom is dereferenced at once, so a GameObject with a MainGame must be passed despite the
		/// null default. The lists are kept by reference, so Reset's Clear also empties the
		/// caller's lists. The award and choice indexes are not zeroed here; only Reset does that.
		/// </summary>
		public	void	OpenBonus(List<int> award,List<int > choose,int LightBet,int DarkBet,int totalBet = 100,GameObject mom = null)
		{
			m_mother        = mom.GetComponent<MainGame>();
			m_aryChoose     = choose;
			m_aryAward      = award;
			m_LightBet      = LightBet;
			m_DarkBet       = DarkBet;
			m_Bet           = totalBet;
			maskAlpha.startAlpha();
			// LOOPSTOP sets m_bOpen, so tick starts advancing. After 5 ticks, SetSelect moves on
			// to ROLLREADY.
			SetGameStep(enumIBonusStep.LOOPSTOP);
		}

		public void backBonus(int index){
			m_iBackBonusIndex = index;
			if(index == 1)
				maskAlpha.startAlpha();
			else if(index == 2)
				maskAlpha.noAlpha();
			m_bErrorSide = false;
			SetGameStep(enumIBonusStep.FREEWAIT);
		}

		public void CloseBonusMsg(){
			m_mother. m_objBonusMeg.SetActive(false);
		}

		/// <summary>
		/// Every transition zeroes m_iTime, so each step's tick thresholds count from its own
		/// entry. The switch runs only the entry side effects.
		/// </summary>
		private void SetGameStep(CBonusGame.enumIBonusStep eBonusStep)
		{
			m_eBonusStep = eBonusStep;
			m_iTime = 0;

			switch(m_eBonusStep)
			{
			case CBonusGame.enumIBonusStep.STANDBY:
				break;
			case CBonusGame.enumIBonusStep.BONUSIN:		
				m_bOpen = true;
				break;
			case CBonusGame.enumIBonusStep.BONUSLOOP:		
				break;
			case CBonusGame.enumIBonusStep.CHOOSESTOP:
				break;
			case CBonusGame.enumIBonusStep.LOOPSTOP:		
				m_bOpen = true;
				break;
			case CBonusGame.enumIBonusStep.LIGHT:		
				// m_iAwardTime must be below the award list's count here. reMoveAward and the
				// wrong-side callback check this before entering LIGHT.
				m_iWinAward 	= m_aryAward[m_iAwardTime];
				// The wheel's Finish event calls OnFinish, which moves to WAITTIME.
				LightTurnTable.Play(LightTurnTable.getLightTarGet(m_iWinAward), 8);
				break;
			case CBonusGame.enumIBonusStep.DARK:		
				m_iWinAward 	= m_aryAward[m_iAwardTime];
				break;
			case CBonusGame.enumIBonusStep.FREEWAIT:		
				break;
			case CBonusGame.enumIBonusStep.FREEBACK:	
				m_bROLLREADY  = false;
				break;
			case CBonusGame.enumIBonusStep.ROLLREADY:
				m_bROLLREADY = false;
				break;
			case CBonusGame.enumIBonusStep.WAITTIME:	
				break;
			case CBonusGame.enumIBonusStep.SCORE:	
				m_iScoreStep = 0;
				break;
			case CBonusGame.enumIBonusStep.FREEGAME:
				break;
			case CBonusGame.enumIBonusStep.GOFREEGAME:
				break;
			case CBonusGame.enumIBonusStep.GAMEOVER:
				break;
			case CBonusGame.enumIBonusStep.END:
				bonus_light.SetActive(false);
				if(BonusGameFinish != null)
					BonusGameFinish(m_iFinishType,m_iFreeTime);
				break;
			}
		}
		#endregion OpenBonus

		#region tick
		public	void	tick()
		{
			if( m_bOpen )
			{
				// Child objects are ticked on every call, before the step logic, and only while
				// the round is open.
				Score.			tick();
				ParticleEffect.	tick();

				LightTurnTable.tick();					//亮有
				m_ChooseTurnTable.tick();				//分類

				switch (m_eBonusStep)
				{
				case CBonusGame.enumIBonusStep.STANDBY:	
					break;
				case CBonusGame.enumIBonusStep.BONUSIN:		
					m_iTime++;
					// m_iFreeTime is 5 or 8 here when the step is reached from a free-game award
					// through ChooseAward.
					if (m_iTime == 40) {
						m_mother.m_FreeNum.SetNumber (m_iFreeTime);
						m_bonus_Msg.SetFreeNum (m_iFreeTime);
						bonus_in.SetActive(true);
					}
					break;
				case CBonusGame.enumIBonusStep.BONUSLOOP:		
					m_iTime++;
					// Runs once on entry. setAward spins only for choice 1 or 2, and the wheel's
					// Finish then calls OnChooseFinish.
					if (m_iTime == 1) {
						m_ChooseTurnTable.setAward(m_aryChoose[m_iChooseTime]); 
					}
					break;
				case CBonusGame.enumIBonusStep.CHOOSESTOP:
					m_iTime++;
					if(m_iTime == 15){
						StartCoroutine(ChooseOver());
					}
					break;
				case CBonusGame.enumIBonusStep.LOOPSTOP:		
					m_iTime++;
					if (m_iTime == 5) {
						SetSelect ();
					}
					break;
				case CBonusGame.enumIBonusStep.FREEWAIT:		
					m_iTime++;
					// Hides both side highlights before FREEBACK waits to restart the top wheel.
					if(m_iTime == 5){
						setChooseSprite(1,false,"03_L");
						setChooseSprite(2,false,"03_R");
						bonus_light.SetActive(true);
						SetGameStep(enumIBonusStep.FREEBACK);
					}
					break;
				case CBonusGame.enumIBonusStep.FREEBACK:	
					m_iTime++;
					// Example: backBonus(2) re-enters LIGHT 30 ticks after FREEBACK begins, and
					// backBonus(1) after 65. The index is then cleared.
					if(m_iBackBonusIndex == 2){
						if(m_iTime >= 30 &&  !m_bROLLREADY){
							m_bROLLREADY = true;
							m_iBackBonusIndex = 0;
							SetGameStep(enumIBonusStep.LIGHT);
						}
					}else if(m_iTime >= 65 && !m_bROLLREADY){
						m_bROLLREADY = true;
						m_iBackBonusIndex = 0;
						SetGameStep(enumIBonusStep.LIGHT);
					}
					break;
				case CBonusGame.enumIBonusStep.ROLLREADY:	
					m_iTime++;
					// Tick 40 hides the bonus message and tick 120 spins the top wheel. Example:
					// from OpenBonus that is 5 LOOPSTOP ticks plus 120, so the first spin starts
					// on the 125th tick.
					if(m_iTime == 40){
						CloseBonusMsg();
					}else if(m_iTime >=120 && !m_bROLLREADY){
						m_bROLLREADY = true;
						SetGameStep(enumIBonusStep.LIGHT);
					}
					break;
				case CBonusGame.enumIBonusStep.WAITTIME:
					m_iTime++;
					if(m_iTime == 5){
						WaitEnd();
					}
					break;
				case CBonusGame.enumIBonusStep.SCORE:
					// Three sub-steps: 0 fades the wheel and shows the counted score, 1 fades back
					// and moves the particles, and 2 credits the win and moves to the next award.
					if(m_iScoreStep == 0){
						m_iTime++;
						if (m_iTime == 1) {
							m_wheelLight.startAlpha ();
						}
						if (m_iTime == 15) { 
							Score.SetScore (m_iWinMoney); 
							Score.StartShow ();
							ParticleEffect.PlayParticle(m_iWinMoney);
						}
						if (m_iTime == 75 ) { 
							if (Score.IsRunOver_Add ()) { 
								Score.SetScoreMove ();
								m_iScoreStep = 1;
								m_iTime = 0;
							} 
						}
					}else if(m_iScoreStep == 1){
						m_iTime++;
						if (m_iTime == 10) { 
							m_wheelLight.EndAlpha ();
							ParticleEffect.MoveToTarget ();
							m_iScoreStep = 2;
							m_iTime = 0;
						}
					}else if(m_iScoreStep == 2){
						m_iTime++;
						if (m_iTime== 10) { 
							if (Score.IsRunOver_Move ()) { 
								ParticleEffect.Reset ();
								Score.Reset ();
								// The win is added to the global score only if the move animation
								// has ended by tick 10 of sub-step 2.
								GameRoot.instance.m_GameControlMgr.scoreValue += m_iWinMoney;
							}
						}
						// reMoveAward runs at tick 30 whether or not the win was credited.
						if (m_iTime == 30)
							reMoveAward(); 
					}
					break;
				case CBonusGame.enumIBonusStep.FREEGAME:			
					m_iTime++;
					if(m_iTime == 20)
						ChooseAward();
					break;
				case CBonusGame.enumIBonusStep.GOFREEGAME:			
					m_iTime++;
					// Both indexes advance, so a later backBonus uses the next award and choice.
					if(m_iTime == 30){
						m_iChooseTime ++;
						m_iAwardTime++;
						SetGameStep(enumIBonusStep.END);
					}
					break;
				case CBonusGame.enumIBonusStep.GAMEOVER:		
					m_iTime++;
					if (m_iTime == 60) {
						bool result = m_LightAnimation.Play("bonus_light_fadeOut");
						m_GameOverAni.startEnd(); 
					} else if (m_iTime == 100) { 
						LightTurnTable.OverTurn();
						bonus_light.SetActive(false);  
						// Free-game finishes (2 and 3) step past the current award. Every other
						// type is reported as 4.
						if(m_iFinishType == 3 || m_iFinishType ==2)
							m_iAwardTime++;
						else{
							m_iFinishType =4;
						}
						m_mother.ReSetBonusAlpha();
						SetGameStep(CBonusGame.enumIBonusStep.END);
					}
					break;
				case CBonusGame.enumIBonusStep.END:
					break;
				}
			}
		}
		#endregion tick

		/// <summary>
		/// Turns the bonus lighting on and starts the ROLLREADY wait before the first spin.
		/// </summary>
		public void SetSelect(){
			bonus_light.SetActive (true);
			SetGameStep(enumIBonusStep.ROLLREADY);
		}

		#region Reset
		/// <summary>
		/// Zeroes both indexes, clears the lists and closes the round. With m_bOpen false, tick
		/// does nothing.
		/// </summary>
		public void Reset()
		{
			m_bErrorSide 		 = false;
			m_bROLLREADY		 = false;
			m_iFreeTime			 = 0;
			m_Bet                = 0;
			m_LightBet           = 0;
			m_DarkBet            = 0;
			m_iScoreStep    	 = 0;
			m_iTime		    	 = 0;
			m_bOpen         	 = false;
			m_iWinMoney    		 = 0;
			m_iWinAward    	 	 = 0;
			m_aryAward.Clear();
			m_iAwardTime    	 = 0;
			m_aryChoose.Clear();
			m_iChooseTime   	 = 0;
			m_iFinishType		 = 0;
			m_iBackBonusIndex    = 0;
			bonus_light.  SetActive (false);
			bonus_in.     SetActive (false);
			maskAlpha.Reset();
			m_GameOverAni.Reset();
			SetGameStep(enumIBonusStep.STANDBY);
		}
		#endregion

		#region Callback
		void	OnFinish()
		{
			SetGameStep(enumIBonusStep.WAITTIME);
		}

		/// <summary>
		/// Receives an animation index from the lower wheel's PlayAniFinish. 1 starts the spin
		/// step, 2 closes the entry screen and snaps the wheel to 0, and 3 does nothing.
		/// </summary>
		void	OnChooseAniFin(int index)
		{
			if(index == 1)
				SetGameStep(enumIBonusStep.BONUSLOOP);
			else if(index == 2){
				bonus_in		    .SetActive(false);
				m_BonusInMsg.gameObject.SetActive(true);
				m_Nobet.   gameObject.SetActive(false);
				m_ChooseTurnTable.directRotateTo(0);
				// An invalid side forfeits this award and choice: both indexes advance. The round
				// then ends if the awards are used up; otherwise backBonus(2) spins the next award
				// after 30 ticks.
				if(m_bErrorSide){
					m_wheelLight.ResetAlpha();
					m_iChooseTime++;
					m_iAwardTime++;
					m_mother.ResetNormalGame();
					if(m_iAwardTime >= m_aryAward.Count)
						GameOverFinish(3);
					else
						backBonus(2);
					m_mother.m_Spine.SpineReset();
					m_mother.m_3DPanel.gameObject.SetActive(false);
				}else{
					m_mother.m_3DPanel.gameObject.SetActive(true);
					if(m_iFinishType == 2){
						AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(44));
					}else if(m_iFinishType == 3){
						AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(43));
					}
				}
			}else if(index ==3){
				
			}
		}
			
		/// <summary>
		/// The Spine animation index is ignored, and any end moves on to GOFREEGAME.
		/// </summary>
		void	onSpineFinish(int index){
			SetGameStep(enumIBonusStep.GOFREEGAME);
		}
		#endregion

		#region MOVE
		/// <summary>
		/// Maps the award through getAngelAw. Example: award 10 gives 5, so with m_Bet 100 the win
		/// is 500 and SCORE starts. A result of 0 starts the game-over word, whose WordFinish leads
		/// to GameOverFinish. Results 100 and 101 grant 5 and 8 free games and go to FREEGAME.
		/// </summary>
		void	WaitEnd()
		{
			int _index = getAngelAw(m_iWinAward);
			if(_index <99)
			{
				if(_index == 0){
					SoundManager.GetInstance.StopSound_BG ();
					AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(32));
					m_iFinishType = 4;
					m_GameOverAni. startGameOver();
				}else{
					m_iFinishType = 1;
					m_iWinMoney = m_Bet*_index;
					SetGameStep(enumIBonusStep.SCORE);	
					AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(14));
				}
			}else{
				
				//Spine 進 下個模式

				AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(14));
				// The finish type follows the current choice: 1 gives 2, 2 gives 3, and anything
				// else gives 0.
				if(_index == 100){
					m_iFreeTime = 5;
					ChooseIndex = 0;
					if(m_aryChoose[m_iChooseTime] == 1)
						ChooseIndex = 2;
					else if (m_aryChoose[m_iChooseTime] == 2)
						ChooseIndex = 3;
					m_iFinishType = ChooseIndex;
				}else if(_index == 101){
					m_iFreeTime = 8;
					ChooseIndex = 0;
					if(m_aryChoose[m_iChooseTime] == 1)
						ChooseIndex = 2;
					else if (m_aryChoose[m_iChooseTime] == 2)
						ChooseIndex = 3;
					m_iFinishType = ChooseIndex;
				}

				SetGameStep(enumIBonusStep.FREEGAME);
			}
		}

		/// <summary>
		/// Waits 1.5 seconds only when the chosen side was invalid. It then clears the side
		/// highlights, plays the entry-off animation, and brings back the main game with the
		/// free-game background.
		/// </summary>
		IEnumerator ChooseOver(){
			if(m_bErrorSide)
				yield return new WaitForSeconds(1.5f); 
			setChooseSprite(1,false,"03_L");
			setChooseSprite(2,false,"03_R");
            bool result = m_BonusInAnimation.Play("bonus_entry_off");
			m_mother.gameObject.SetActive(true);
			m_mother. ResetNormalGame();
			m_mother.   m_FreebgNum.gameObject.SetActive(true);
			m_mother.   m_freeGameBg.gameObject.SetActive(true);
		}

		/// <summary>
		/// Called when the lower wheel stops. A side whose bet is 100 or more is lit normally.
		/// Below 100, the side gets the blocked sprite, the no-bet message and m_bErrorSide. A
		/// choice other than 1 or 2 lights nothing, but CHOOSESTOP still follows.
		/// </summary>
		void	OnChooseFinish()
		{
			AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(18));
            if (m_aryChoose[m_iChooseTime] == 1 && m_LightBet >= 100)
            {
                setChooseSprite(1, true, "03_L");
            }else if (m_aryChoose[m_iChooseTime] == 1 && m_LightBet < 100 )
            {
                setChooseSprite(1, true, "03_LB2");
                m_bErrorSide = true;
                m_BonusInMsg.gameObject.SetActive(false);
                m_Nobet.spriteName = "nobet_003";
                m_Nobet.gameObject.SetActive(true);
            }else if (m_aryChoose[m_iChooseTime] == 2 && m_DarkBet >= 100)
            {
                setChooseSprite(2, true, "03_R");
            }else if (m_aryChoose[m_iChooseTime] == 2 && m_DarkBet < 100)
            {
                setChooseSprite(2, true, "03_RB2");
                m_bErrorSide = true;
                m_BonusInMsg.gameObject.SetActive(false);
                m_Nobet.spriteName = "nobet_002";
                m_Nobet.gameObject.SetActive(true);
            }
            SetGameStep(enumIBonusStep.CHOOSESTOP);
		}					
		#endregion

		#region LightBack

		/// <summary>
		/// Called from the Spine FightEnd event. It restores the wheel fade, fades the bonus
		/// lighting out and ends the mask.
		/// </summary>
		public void OnFightFinish()
		{
			m_wheelLight.ResetAlpha();
			AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(19));
			bool result = m_LightAnimation.Play("bonus_light_fadeOut");
			maskAlpha.EndAlpha();
		}

		/// <summary>
		/// Applies the same bet-of-100 rule as OnChooseFinish, here to choose the Spine animation
		/// for the chosen side. It reads m_aryChoose at m_iChooseTime, which must be in range.
		/// </summary>
		void	light_Out()
		{
			m_wheelLight.startAlpha();
			if (m_aryChoose[m_iChooseTime] == 1 && m_LightBet >= 100)
				m_mother.m_Spine.init(1, "ani05_win");
			else if (m_aryChoose[m_iChooseTime] == 1 && m_LightBet < 100){
				m_mother.m_Spine.init(1, "nobet");
				m_bErrorSide = true;
			}else if (m_aryChoose[m_iChooseTime] == 2 && m_DarkBet >= 100)
				m_mother.m_Spine.init(2, "ani05_win");
			else if (m_aryChoose[m_iChooseTime] == 2 && m_DarkBet < 100){
				m_mother.m_Spine.init(2, "nobet");
				m_bErrorSide = true;
			}
		}

		/// <summary>
		/// Each award is consumed in order. When the list runs out, GameOverFinish(3) ends the round
		/// through the game-over step.
		/// </summary>
		void	reMoveAward() 
		{
			m_iAwardTime++;
			if(m_iAwardTime >= m_aryAward.Count)
				GameOverFinish(3);
			else 
				SetGameStep(enumIBonusStep.LIGHT);
		}
		#endregion	

		#region AWARD

		/// <summary>
		/// Runs 20 ticks into FREEGAME. It starts the Spine side animation, then enters BONUSIN,
		/// which reopens tick and shows the entry at tick 40.
		/// </summary>
		void	ChooseAward()
		{
			light_Out();
			AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(19));
			SetGameStep(enumIBonusStep.BONUSIN);
		}

		/// <summary>
		/// Index 1 (the game-over word has faded in) and 3 (the award list has run out) start the
		/// game-over step. Index 2 is accepted but does nothing.
		/// </summary>
		void 	GameOverFinish(int index)
		{
			switch(index){
			case 1:
				SetGameStep(enumIBonusStep.GAMEOVER);
				break;
			case 2:
				break;
			case 3:
				SetGameStep(enumIBonusStep.GAMEOVER);
				break;
			}
		}
		#endregion

		#region SetInfo

		/// <summary>
		/// Results: 0 ends the round, 100 and 101 grant 5 and 8 free games, and any other value
		/// multiplies m_Bet. Awards outside 0 to 14 fall to the default 0 and so end the round like
		/// a 0 result.
		/// </summary>
		int		getAngelAw(int index){
			int _index = 0;
			switch(index)
			{
			case 0:  _index = 101; break;
			case 1:  _index = 2; break;
			case 2:  _index = 4; break;
			case 3:  _index = 1; break;
			case 4:  _index = 0; break;
			case 5:  _index = 2; break;
			case 6:  _index = 3; break;
			case 7:  _index = 1; break;
			case 8:  _index =100; break;
			case 9:  _index = 2; break;
			case 10:  _index = 5; break;
			case 11:  _index = 1; break;
			case 12:  _index = 0; break;
			case 13:  _index = 3; break;
			case 14:  _index = 1; break;
			}
			return _index; 
		}

		public int getChooseTime(){
			return m_iChooseTime;
		}

		/// <summary>
		/// Index 1 sets the light-side sprite and 2 the dark side. Other indexes change nothing.
		/// </summary>
		void	setChooseSprite(int index,bool b,string name)
		{
			if(index == 1)
			{
				m_Light_Light.spriteName = name;
				m_Light_Light.gameObject.SetActive(b);
			}
			else if(index == 2)
			{	
				m_Dark_Light.spriteName = name;
				m_Dark_Light.gameObject.SetActive(b);
			}
		}
		#endregion
	}
}
