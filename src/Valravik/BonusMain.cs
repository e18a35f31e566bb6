/*
 * Runs a candy bonus round: it loads a bonus result into GameData (from the server through
 * rxBonus, or from generated test data when offline and GetbRxMoney is false), fills the bonus
 * slot panel, and then moves forward only through callbacks and coroutines started on
 * CoroutineMgr. A panel finish triggers checkScore, candy bursts trigger scoring, score-display
 * callbacks advance to the next payline, and when no paylines remain the bubble threshold decides
 * whether cells are eliminated and refilled. The flags bAllState, m_bFirst, m_bIsScore and bClean
 * are shared by these handlers and decide which branch each callback takes. The owner must call
 * initBonusGame, then tick every frame, then setStartGame; the round ends in GameOver, which
 * raises m_FUNOver, while pending winnings are reported through m_FUNAddScore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Valravik
{
    public class BonusMain : MonoBehaviour
    {

        [HideInInspector]
        public CGameOver m_AniGameOverText;

        public UIWidget m_WidgetSlot;//下方舞台模版
	    public UIWidget m_WidgetBonus;//下方舞台模版
        public UIWidget m_WidgetBigWin;

	    public CandyMainCtrl m_CandyCtrl;
	    public CBonusCandyPanel      m_slotPanel     = null;
	    public GameData      m_GameData      = null;
	    public CandyEffect   m_CandyEffect   = null;

	    public CRunScore          m_Score         = null;
	    public GameObject m_scoreObj;
	    public CParticleEffect    m_ParticleEffect       = null;
	    public CRound       m_Round         = null;            
	    public CBubbleCtrl       m_BubbleCtrl   = null;

	    private MainBG MainBG;
        private Public.CGameControlMgr GameControlMgr;

        public CBonusAni m_BonusAni = null;
	    private CCombo m_bonusCombo;
        public CBigWin m_bigWin;
        public CCandle m_candle;

        private int iCount;
	    private int iWaitAddScore;
	    private long              iBet;
	    private int               iRound;

	    private int iCombo;//連消 第幾次連消
	    private int iClearCount;//該階段需消除的泡泡數
	    private int iClearTime;//泡泡階段 第幾次清泡
        private bool bClean;
        private bool bTick;

        private bool bAllState;

        private bool m_bStart;

        private bool m_bRunStart;
	    private bool m_bFirst;
    public bool m_bFirstInGame;

        private bool m_bIsScore;


	    private bool m_AllStartWait;
	    private int m_iTime;
	    private bool m_bInGame;

	    /// <summary>
	    /// Bubbles needed per clearing stage, indexed by iClearTime; setBonusNor and setBonusBoom
	    /// replace the list.
	    /// </summary>
	    private List<int> m_aryClear = new List<int> () { 4, 4, 6, 6, 8 };

	    public delegate void FUNDEF_GameOver();
	    public delegate void FUNDEF_AddScore(int iScore);

	    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    private FUNDEF_GameOver m_onGameOver;
	    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    private FUNDEF_AddScore m_onAddScore;

	    private enumIGameStep m_eGameStep;
	    private enum enumIGameStep
	    {
		    STANDBY = 0,
		    PLAYROOL,
		    SETDATA,
		    STOPROOL,
		    CHECKSCORE,
		    SCORE,
		    CHECKNEXTLINE,
		    CHECKALLSTATE,
		    GAMEOVER,
		    END
	    }

    

	    /// <summary>
	    /// Adds and removes handlers without a lock: each pass combines or removes against the
	    /// value it read, and CompareExchange stores the result only if the field still holds that
	    /// value, otherwise the loop retries with the newer value.
	    /// </summary>
	    public event FUNDEF_GameOver m_FUNOver
	    {
		    add {
			    FUNDEF_GameOver current = this.m_onGameOver;
			    FUNDEF_GameOver expected;
			    do {
				    expected = current;
				    current = System.Threading.Interlocked.CompareExchange<FUNDEF_GameOver> (ref this.m_onGameOver, (FUNDEF_GameOver)Delegate.Combine (expected, value), current);
			    } while (current != expected);
		    }
		    remove {
			    FUNDEF_GameOver current = this.m_onGameOver;
			    FUNDEF_GameOver expected;
			    do {
				    expected = current;
				    current = System.Threading.Interlocked.CompareExchange<FUNDEF_GameOver> (ref this.m_onGameOver, (FUNDEF_GameOver)Delegate.Remove (expected, value), current);
			    } while (current != expected);
			    return;
		    }
	    }

	    public event FUNDEF_AddScore m_FUNAddScore
	    {
		    add {
			    FUNDEF_AddScore current = this.m_onAddScore;
			    FUNDEF_AddScore expected;
			    do {
				    expected = current;
				    current = System.Threading.Interlocked.CompareExchange<FUNDEF_AddScore> (ref this.m_onAddScore, (FUNDEF_AddScore)Delegate.Combine (expected, value), current);
			    } while (current != expected);
			    return;
		    }
		    remove {
			    FUNDEF_AddScore current = this.m_onAddScore;
			    FUNDEF_AddScore expected;
			    do {
				    expected = current;
				    current = System.Threading.Interlocked.CompareExchange<FUNDEF_AddScore> (ref this.m_onAddScore, (FUNDEF_AddScore)Delegate.Remove (expected, value), current);
			    } while (current != expected);
			    return;
		    }
	    }



	    /// <summary>
	    /// Wires every callback that drives the round, so all serialized references must be
	    /// assigned before Awake runs; the game-over text and combo counter are found by transform
	    /// path instead.
	    /// </summary>
	    private void Awake()
        {
            // 處理Delegate
            m_slotPanel.m_FUNFinish += onFinish;
		    this.m_CandyEffect.m_FUNFinish += this.onIconBoom;
		    this.m_CandyEffect.m_FUNFinish2 += this.onBoom2Finish;
		    this.m_CandyEffect.m_FUNFinish3 += this.onBoom3Finish;

		    m_BonusAni.m_funInGameOut += onTitleEnd;
		    this.m_BubbleCtrl.onfunInGameAllEnd += new CBubbleCtrl.Delegate (this.onBubbleAllInEnd);
		    this.m_BubbleCtrl.onbubbleBoomStayEnd += new CBubbleCtrl.Delegate (this.onWitchAniEnd);
   

            this.MainBG = Game42MainGame.GetInstance.m_MainBG;
            m_AniGameOverText = Game42MainGame.GetInstance.transform.Find("WordWidget/GameState/GameOver").GetComponent<CGameOver>();

            m_bonusCombo = base.gameObject.transform.Find ("WordWidget/combo_num").GetComponent<CCombo> ();
		    this.m_bonusCombo.initStart ();

		    m_Score.m_funOverMove += onScoreOverMove;
		    m_Score.m_fuRunOver_Add += onScoreOverADD;
            m_bigWin.m_funBigWinOver += onScoreOverMove;
            m_bigWin.m_funBigWinInOver += onBigWinInOver;
            m_candle.initCandle();
            m_candle.setPic(true);
		    m_Round.initRound();

	    }
        /// <summary>
        /// Resets the round counters and picks the data source: online uses rxBonus with the total
        /// bet, offline uses rxBonus only when GetbRxMoney is true, otherwise test bonus data built
        /// from bet.
        /// </summary>
        public void initBonusGame(long bet, Public.CGameControlMgr Mgr)
	    {
        this.m_candle.StartCandle();

            m_WidgetBonus.gameObject.SetActive(true);

            this.iBet = bet;
        this.bTick = true;
        // With m_bInGame true, tick counts m_iTime up to 5 and then calls InGameAniFinish, which
        // delays the board setup by five ticks.
        this.m_bInGame = true;

        this.bClean = false;
        this.iRound = 0;
        this.iCombo = 0;
        this.iClearTime = 0;
        this.iClearCount = 0;
        GameControlMgr = Mgr;

        if (GameRoot.instance.m_MainGame.OfflineMode == false) 
		    {
			    this.m_GameData.rxBonus (GameControlMgr.totalBetValue);
		    }
        else if (GameRoot.instance.m_MainGame.OfflineMode == true) 
        {
            if (GameRoot.instance.GetbRxMoney () == true) 
            {
                this.m_GameData.rxBonus(GameControlMgr.totalBetValue);
            }
            else
                this.m_GameData.ProduceTestData(GameData.TestState.TestBonusData, this.iBet);
        }

        this.m_GameData.initBonusCandy();
        // The bubble icons come from the freshly loaded bonus data, so initBonusCandy must run
        // first.
        this.m_BubbleCtrl.ResetBubbleIcon (this.m_GameData.getBonusIndexAry ());

        this.m_BonusAni.InGameAni();
        reSetBubbleList ();


    }
    private void reSetBubbleList()
    {
		    if (this.iClearTime >= this.m_aryClear.Count) {
			    return;
		    }

    }
    /// <summary>
    /// Reached from tick after the five-tick intro delay; shows the slot widget and places a random
    /// starting board.
    /// </summary>
    public void InGameAniFinish()
	    {
      
		    this.m_iTime = 0;
      
		    this.m_WidgetSlot.gameObject.SetActive (true);

		    this.SetInitResult();
 
    }
        private void SetInitResult()
        {

		    // Builds a 5x5 board of random icon numbers, each Random.value * 7 truncated to an
		    // int; for example, 0.5 gives 3.5 and then 3.
		    List<List<int>> ary = new List<List<int>> ();
		    for (int i = 0; i < 5; i++) {
			    List<int> temp = new List<int> ();
			    for (int j = 0; j < 5; j++) {
				    temp.Add ((int)(UnityEngine.Random.value * 7.0f));
			    }
			    ary.Add (temp);
		    }
		    this.MainBG.enableMask (MainBG.BgState.Normal);

            m_slotPanel.reset(ary);
		    ary.Clear ();

       
        }

	    /// <summary>
	    /// Shows a running total and plays particles scaled by that total; index is forwarded to
	    /// CRunScore unchanged.
	    /// </summary>
	    public void showScore(int iScore,int index = 1)
	    {
		    m_Score.SetScore (iScore,index);
		    m_Score.StartShow ();
		    m_ParticleEffect.PlayParticle(iScore);

	    }




	    /// <summary>
	    /// Gate checked by BonusInGameEnd and onBubbleAllInEnd; until it is set, neither starts a
	    /// spin.
	    /// </summary>
	    public void setStartGame()
	    {
		    this.m_bStart = true;

	    }

		    /// <summary>
		    /// Puts the whole stored bonus result on the panel and loads the bubble bar with the
		    /// clear count GameData reports for the first bonus index.
		    /// </summary>
		    public void onBubbleAllStatu()
	    {
            m_slotPanel.setAllStart(m_GameData.BonusPanelResult());

		    int newIndex = m_GameData.getBonuslineTypeList (m_GameData.getBonusIndexFirst ());
		    this.iClearCount = newIndex;
		    int index = 6;

	    	m_BubbleCtrl.setNowBubbleState(index,this.iClearCount,1);
	    }


	    /// <summary>
	    /// Starts the first spin only once per entry: m_bFirstInGame is cleared here and set again
	    /// only at the end of GameOver.
	    /// </summary>
	    public void BonusInGameEnd()
	    {
		    if (!this.m_bStart) {
			    return;
		    }
		    if (this.m_bFirstInGame) {
			    CoroutineMgr.GetInstance.StartCoroutine (rxStartBonus ());
			    this.m_bFirstInGame = false;
		    }
	    }
	    
	    /// <summary>
	    /// m_bRunStart blocks a second copy while this one waits 1.8 seconds. The round counter
	    /// goes only from 0 to 1 here; later rounds are counted in ResetBubble.
	    /// </summary>
	    public IEnumerator rxStartBonus()//開分
	    {
		    if (!this.m_bRunStart) {
			    this.m_bRunStart = true;
			    if (this.iRound < 1) {
				    this.iRound++;
				    this.m_Round.showNo (this.iRound);
			    }
			    yield return new WaitForSeconds (1.8f);
			   
			    	int index = this.m_GameData.getBonuslineTypeList (this.m_GameData.getBonusIndexFirst ());
			    	this.iClearCount = index;
                    m_BubbleCtrl.setNowBubbleState(6, this.iClearCount, 1);
                    // Filling the panel leads to its finish callback, which is how checkScore is
                    // reached.
                    m_slotPanel.fillAll(m_GameData.BonusPanelResult());
            this.m_bRunStart = false;	
		    }
	    }


    
	    



        /// <summary>
        /// Stops the round-specific half of tick but leaves the shared animation ticks running, so
        /// effects already playing can finish.
        /// </summary>
        public void reSetBonusGame()
        {
		    this.bTick = false;
		    this.m_bStart = false;
		    this.m_WidgetSlot.gameObject.SetActive (false);
        }

	    public void AlphaEnd()
	    {
           this.m_WidgetSlot.gameObject.SetActive (false);

        this.m_WidgetBonus.gameObject.SetActive (false);

        m_WidgetBonus.alpha = 1.0f;

    }


	    /// <summary>
	    /// Entering a counting state zeroes iCount, so tick can measure frames spent in that state.
	    /// </summary>
	    private void setGameStep(enumIGameStep eGameStep)
	    {
		
            m_eGameStep = eGameStep;

		    switch (this.m_eGameStep) 
		    {
		    case enumIGameStep.STANDBY:
			    break;

		    case enumIGameStep.CHECKSCORE:
			    this.iCount = 0;
			    break;		        
 
		    case enumIGameStep.SCORE:
			    this.iCount = 0;
			    break;		        
      
		    case enumIGameStep.CHECKNEXTLINE:
			    this.iCount = 0;
			    break;		        
      
		    case enumIGameStep.CHECKALLSTATE:
			    this.iCount = 0;
			    break;		        
      
		    }


	    }

        /// <summary>
        /// Clears the stage counters and starts a new spin. When five or more bubbles have burst,
        /// the current result is simply refilled; otherwise fresh bonus data is loaded using the
        /// same online or offline choice as initBonusGame, and ResetBubble continues after a delay.
        /// </summary>
        private void ReInit()
        {
           
            this.iClearCount = 0;
            this.iClearTime = 0;
            iCombo = 0;
            m_bonusCombo.GameFinish();
            if (m_BubbleCtrl.m_aryBoom.Count >= 5)
            {
                m_slotPanel.fillAll(m_GameData.BonusPanelResult());
                m_BubbleCtrl.reSet(false);
            }
            else
            {
                m_GameData.initBonusCandy();
                m_GameData.SetAllTypeCount();
                if (GameRoot.instance.m_MainGame.OfflineMode == false)
                {
                    m_GameData.rxBonus(GameControlMgr.totalBetValue);
                }
                else if (GameRoot.instance.m_MainGame.OfflineMode == true) 
                {
                    if (GameRoot.instance.GetbRxMoney () == true) 
                    {
                        m_GameData.rxBonus(GameControlMgr.totalBetValue);
                    }
                    else
                        m_GameData.ProduceTestData(GameData.TestState.TestBonusData, this.iBet);
                }
                m_GameData.SetAllSeatData();
                m_BubbleCtrl.FillBubble();

                CoroutineMgr.GetInstance.StartCoroutine(ResetBubble());
            }
            m_BubbleCtrl.ResetBoomNum();
    }
        /// <summary>
        /// The waits of 1.3 and 0.2 seconds let the bubble reset play before icons reopen; the
        /// round number then goes up and a new spin starts.
        /// </summary>
        private IEnumerator ResetBubble()
        {
            yield return new WaitForSeconds(1.3f);
            m_BubbleCtrl.reSet(false);
            yield return new WaitForSeconds(0.2f);
            m_BubbleCtrl.ResetBubbleIcon(m_GameData.getBonusIndexAry());
            m_BubbleCtrl.OpenBubble(false);
            reSetBubbleList();
            this.iRound++;
            this.m_Round.showNo(this.iRound);
            CoroutineMgr.GetInstance.StartCoroutine(rxStartBonus());
        }
	    /// <summary>
	    /// The first six ticks always run so combo, score, particle, big-win, candle and bubble
	    /// animations keep moving even after bTick is turned off.
	    /// </summary>
	    public void tick()
	    {

		    this.m_bonusCombo.tick();
        this.m_Score.tick ();
		    this.m_ParticleEffect.tick ();
		    this.m_bigWin.tick ();
		    this.m_candle.tick ();
		    this.m_BubbleCtrl.tick ();
			
		    if (!this.bTick) {
			    return;
		    }
			
		    this.m_CandyEffect.tick();
			
		    // The slot panel is ticked only after the intro frames end, that is, after m_bInGame
		    // has gone false.
		    if (!this.m_bInGame) 
		    {
               m_slotPanel.tick();
			    
		    }
			
		    if (m_bInGame) {
			    this.m_iTime++;
			    if (m_iTime == 5) {

				    m_bInGame = false;
				    InGameAniFinish ();

			    }
		    }

            
            switch (this.m_eGameStep)
            {
            case enumIGameStep.STANDBY: //állapot - álló
                    break;
            
            case enumIGameStep.CHECKSCORE: //állapot - ?eredmény ellenőrzése?
                    this.iCount++;
                    break;
            
            case enumIGameStep.SCORE:
                    iCount++;

                    if (iCount == 35)
                    {
					
                    }
                    break;
            
            case enumIGameStep.CHECKNEXTLINE:
                    this.iCount++;
                    if (m_GameData.BonusHasMorePayline() == false)
                    {
                    }
				
				
                    break;

            // On the second tick in this state, new data is loaded (offline without GetbRxMoney
            // uses the no-win test set), bubble icons are refreshed and ReInit starts the next
            // spin.
            case enumIGameStep.CHECKALLSTATE:
                    this.iCount++;

                    if (this.iCount == 2)
                    {
                    this.m_bFirst = false;
                    this.m_slotPanel.m_bAll = true;

                        //這裡在進行轉輪

                        this.m_GameData.initBonusCandy();
                        this.m_GameData.SetAllTypeCount();

                        if (GameRoot.instance.m_MainGame.OfflineMode == false)
                        {
                            m_GameData.rxBonus(GameControlMgr.totalBetValue);
                        }
                        else if (GameRoot.instance.m_MainGame.OfflineMode == true) 
                        {
                            if (GameRoot.instance.GetbRxMoney () == true) 
                            {
                                m_GameData.rxBonus(GameControlMgr.totalBetValue);
                            }
                            else
                                this.m_GameData.ProduceTestData(GameData.TestState.TestBonusNoWin, this.iBet);
                        }
                        this.m_GameData.SetAllSeatData();
                        m_BubbleCtrl.ResetBubbleIcon(m_GameData.getBonusIndexAry());


                        ReInit();


                    }
                    break;

            }

	    }


	    /// <summary>
	    /// Only finish code 1 starts score checking, and nothing starts while m_AllStartWait is
	    /// set.
	    /// </summary>
	    private void onFinish(int index)
	    {
		    if (index == 1) {
			    if (!m_AllStartWait) {
				    CoroutineMgr.GetInstance.StartCoroutine (this.checkScore ());
			    }
		    }
	    }

	    /// <summary>
	    /// With no winning lines, the round continues through ReInit if a combo has scored since
	    /// the last such check (m_bFirst), or else ends with GameOver. With lines and no all-state,
	    /// the winning icons are darkened and burst, and the bubble bar lights up with the new
	    /// clear count; in all-state the big-win path runs instead.
	    /// </summary>
	    public IEnumerator checkScore()//確認有幾條線才消除
	    {


		    if (m_GameData.BonusLineList ().Count < 1) {//bonus找不到中獎線 但該次賞金的條件不足
			    yield return new WaitForSeconds (0.2f);
			    if (this.m_bFirst) {

				    this.m_bFirst = false;
				    this.ReInit ();
			    } else {				
				    CoroutineMgr.GetInstance.StartCoroutine (this.GameOver ());
			    }
		    } else {

			    yield return new WaitForSeconds (0.1f);
			    if (m_GameData.BonusHasMorePayline () == true && bAllState == false) {
		
				    this.MainBG.enableMask (Valravik.MainBG.BgState.Normal);
                    this.m_slotPanel.darkenColor(m_GameData.bonusAllPayLine);
                    this.m_CandyEffect.SetIconIndex(this.m_GameData.BonusPanelResult());
                    this.m_CandyEffect.playBoom(this.m_GameData.m_vBonusBoom);
                    int index = 0;
                    int newIndex = m_GameData.getBonuslineTypeList(m_GameData.getBonusIndexFirst());

                    if (newIndex > 0)
                    {
                        this.iClearCount = newIndex;
                        index++;
                        m_BubbleCtrl.setNowBubbleStateShine(4, this.iClearCount, index);
                    }

                    m_slotPanel.setBoomList();

                } else if (bAllState == true)
			    {
				    checkAllStateWin();
			    }
		    }
	    }

	    /// <summary>
	    /// Polls once per frame by starting a fresh copy of itself until the candy bursts finish.
	    /// It then clears m_bIsScore so the next burst can score again, and in all-state enters
	    /// CHECKALLSTATE after 0.5 seconds.
	    /// </summary>
	    public IEnumerator getCandyBoomStatus(int index )//確認Candy有無爆裂
	    {


		    yield return new WaitForEndOfFrame ();
		    if (this.m_CandyEffect.BoomStatus == false) {
			    this.m_bIsScore = false;
			    if (bAllState == true) {
				    yield return new WaitForSeconds (0.5f);
				    setGameStep (enumIGameStep.CHECKALLSTATE);
			    }

			    yield break;

		    }
		    CoroutineMgr.GetInstance.StartCoroutine (this.getCandyBoomStatus (1));
	    }

	    /// <summary>
	    /// Adds the current line score to the pending total and shows the whole pending total on
	    /// the big-win display, along with the burst and the last-bubble animation.
	    /// </summary>
	    public void checkAllStateWin()
	    {
		    int score = m_GameData.getCurrentBonuslineScore();

		    this.iWaitAddScore += score;


            m_slotPanel.darkenColor(this.m_GameData.bonusAllPayLine);
            this.m_CandyEffect.SetIconIndex(this.m_GameData.BonusPanelResult());

            this.m_CandyEffect.playBoom(this.m_GameData.m_vBonusBoom);
            m_BubbleCtrl.setLastBubbleOver();


            this.m_bigWin.setScore(this.iWaitAddScore);
        }
        
        private void onBigWinInOver(int index)
        {

		
        }

	    /// <summary>
	    /// Called for every burst icon. m_bIsScore lets only the first burst of a set score:
	    /// normally through onScoreCombo, and in all-state by showing the big-win widget and
	    /// resetting the candy data instead.
	    /// </summary>
	    public void onIconBoom(int index)
	    {
		    m_slotPanel.setIconAlpha(index);

		    if (!m_bIsScore && !bAllState)
		    {
			    m_bIsScore = true;
			    this.onScoreCombo ();

            }else if (!m_bIsScore && bAllState)

            {
			    m_bIsScore = true;

			    m_WidgetBigWin.gameObject.SetActive (true);

			    SoundPlayer.PlaySound (SoundManager.GetInstance.GetSound (36), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1f, false);
			    this.m_GameData.initBonusCandy ();
			    this.m_GameData.SetAllTypeCount ();

		    }


	    }

	    /// <summary>
	    /// Each scored line increases the combo count and the pending total, and the display shows
	    /// the total so far. From the second combo onward, the counter appears and the score and
	    /// particles move lower, to y -60 (plane at -208) instead of y -20 (plane at -252).
	    /// </summary>
	    public void onScoreCombo()
	    {
		    iCombo += 1;
            m_BubbleCtrl.setBubbleTick();

            int score = this.m_GameData.getCurrentBonuslineScore();

		    this.iWaitAddScore += score;
		    showScore (this.iWaitAddScore);//開分

		    SoundManager.GetInstance.PlayBonusComboSound ();

		    if (iCombo > 1) {
			    m_bonusCombo.setBonusComboNo (iCombo);
			    m_bonusCombo.Play ();

			    m_scoreObj.transform.localPosition = new Vector3 (-8, -60, 0);
			    m_ParticleEffect.gameObject.transform.localPosition = new Vector3 (-8, -60, 0);
			    m_ParticleEffect.m_Plane.transform.localPosition = new Vector3 (-8, -208, 0);


			    
		    } else {
			    m_scoreObj.transform.localPosition = new Vector3 (-8, -20, 0);
			    m_ParticleEffect.gameObject.transform.localPosition = new Vector3 (-8, -20, 0);
			    m_ParticleEffect.m_Plane.transform.localPosition = new Vector3 (-8, -252, 0);
		    }

		    // Marks that something scored, so the next check with no lines calls ReInit instead of
		    // GameOver.
		    m_bFirst = true;
	    }

	    public void onBoom2Finish()
	    {
        CoroutineMgr.GetInstance.StartCoroutine (this.getCandyBoomStatus (1) );
    }





	    public void onBoom3Finish()
	    {




	    }

	    public void onTitleEnd()
	    {
            m_BubbleCtrl.reSet(false);
            m_BubbleCtrl.OpenBubble(false);
	    }

	    /// <summary>
	    /// After the bubbles finish entering: outside all-state, a new spin starts unless this is
	    /// the first entry; in all-state, the all-state flags are cleared instead.
	    /// </summary>
	    public void onBubbleAllInEnd()
	    {

		    if (!this.m_bStart) {
			    return;
		    }

		    if (this.m_bFirstInGame == false && bAllState == false) {


			    CoroutineMgr.GetInstance.StartCoroutine (rxStartBonus ());
		    } else if (this.m_bStart == true && this.m_bFirstInGame == false && this.bAllState == true) {
			    this.bAllState = false;
			    this.m_AllStartWait = false;
		    }
            
        }
        public void IconBoom(List<int> list)
        {
		    CoroutineMgr.GetInstance.StartCoroutine (m_slotPanel.setIconAlpha ());

	    }


        /// <summary>
        /// Combo entries are cell numbers on a 5-wide grid, split into row x = n / 5 and column y =
        /// n % 5; for example, 12 gives row 2, column 2. The cell is added to that row of the
        /// payline list only if it is missing, and the row is kept sorted.
        /// </summary>
        public List<List<int>> AddEliminateBoom()
        {
            List<List<int>> Payline = m_GameData.bonusAllPayLine;
            List<int> aryCombo = m_GameData.getComboAry();
            int x = 0;
            int y = 0;

            for (int i = 0; i < aryCombo.Count; i++)
            {
                x = aryCombo[i] / 5;
                y = aryCombo[i] % 5;
                if (Payline[x].Contains(y) == false)
                {
                    Payline[x].Add(y);
                    Payline[x].Sort();
                }
            }

            return Payline;
	    }

	    /// <summary>
	    /// Eliminates the combo-extended paylines when bClean is set, otherwise the plain paylines,
	    /// then waits for the panel to report completion. The done flag is cleared for the next use
	    /// before the refill starts.
	    /// </summary>
	    IEnumerator eliminatePayline()
        {
		    while (bClean) {

			    m_slotPanel.eliminate (AddEliminateBoom ());
			    break;
		    }
		    while (!bClean) {
			    m_slotPanel.eliminate (m_GameData.bonusAllPayLine);
			    break;
		    }



		    while (m_slotPanel.m_bEliminateDone == false) {

			    yield return new WaitForEndOfFrame ();
		    }

		    m_slotPanel.m_bEliminateDone = false;

		    this.MainBG.enableMask (Valravik.MainBG.BgState.Normal);
		    
		    //產生新轉輪 轉輪填空
		    onEliminateDone();
    }

        /// <summary>
        /// Passes the clean flag on to GameData, loads the refill data using the same online or
        /// offline choice, and reads the all-state flag before the panel fills the empty cells.
        /// </summary>
        public void onEliminateDone()
        {
		    if (bClean) {

			    bClean = false;
			    m_GameData.m_bClean = true;
		    } 

		    if (GameRoot.instance.m_MainGame.OfflineMode == false)
		    {
			    m_GameData.produceBonusNewSlotPanel(GameControlMgr.totalBetValue);
		    }
		    else if (GameRoot.instance.m_MainGame.OfflineMode == true && GameRoot.instance.GetbRxMoney () == true)
		    {
			    m_GameData.produceBonusNewSlotPanel(GameControlMgr.totalBetValue);
		    }
		    else
			    m_GameData.ProduceTestData(GameData.TestState.TestBonusFillEmptyData, GameControlMgr.totalBetValue);

		    bAllState = this.m_GameData.getBonusAllStaus();
		    m_slotPanel.fillEmpty (m_GameData.BonusPanelResult ());

	    }
	
	    //結束所有連線 重置界面
    public void onScoreOverMove(int index)
    {
		    m_ParticleEffect.Reset ();
		    m_Score.Reset ();
		    switch (index) {
		    case 1:
			    break;
		    case 2:
			    break;
        case 3:
			    break;
		    case 4:
			    this.m_WidgetBigWin.gameObject.SetActive (false);
			    this.m_bigWin.reSet ();
			    CoroutineMgr.GetInstance.StartCoroutine (this.getRunScore (4));
			    break;
		    }
		    AddGameControlMgrTotel ();
    }

    /// <summary>
    /// Moves the score away, stops the payline display and advances GameData to the next payline.
    /// When none remain, bubble clearing is checked; the combo animation is left running for code
    /// 4.
    /// </summary>
    public IEnumerator getRunScore(int index)
    {
		    yield return new WaitForSeconds (0.8f);
		    this.m_Score.SetScoreMove (index);
		    if (this.m_bonusCombo.getAction == true && index != 4) {
			    this.m_bonusCombo.closeThisAni ();
		    }
		    this.m_CandyEffect.StopEffect ();
		    this.m_slotPanel.stopShowPayline ();
		    this.m_GameData.setBonusNextPayline ();
		    yield return new WaitForSeconds (0.3f);
		    this.m_ParticleEffect.MoveToTarget ();

		    if (this.m_GameData.BonusHasMorePayline () == false) {

			    CoroutineMgr.GetInstance.StartCoroutine (this.BoomBubble ());

		    }
    }

    public void onScoreOverADD(int index)
    {
		    CoroutineMgr.GetInstance.StartCoroutine (MovetoScore (index));
    }

    /// <summary>
    /// Runs the same sequence as getRunScore, started by the CRunScore add callback.
    /// </summary>
    public IEnumerator MovetoScore(int index)
    {
		    yield return new WaitForSeconds (0.8f);

		    this.m_Score.SetScoreMove (index);

		    if (this.m_bonusCombo.getAction == true && index != 4) {
			    this.m_bonusCombo.closeThisAni ();
		    }
		    this.m_CandyEffect.StopEffect ();
		    this.m_slotPanel.stopShowPayline ();
		    this.m_GameData.setBonusNextPayline ();
		    yield return new WaitForSeconds (0.3f);
		    this.m_ParticleEffect.MoveToTarget ();

		    if (this.m_GameData.BonusHasMorePayline () == false) {

			    CoroutineMgr.GetInstance.StartCoroutine (this.BoomBubble ());

		    }



	    }

	    /// <summary>
	    /// A clear starts only when the collected count reaches this stage's threshold; for
	    /// example, with setBonusNor, stage 0 needs iClearCount of at least 4.
	    /// </summary>
	    private IEnumerator BoomBubble()
	    {
		    yield return new WaitForEndOfFrame ();


		    if (this.iClearCount >= this.m_aryClear [this.iClearTime]) {

			    this.bClean = true;
			    m_BubbleCtrl.setBubbleBoomStay (this.iClearTime);
			    yield return new WaitForSeconds (0.8f);
			    CoroutineMgr.GetInstance.StartCoroutine (this.eliminatePayline ());
		    }
	    }


	    /// <summary>
	    /// Runs after the bubble burst hold animation: the combo cells burst, then
	    /// setBubbleBoomTime continues.
	    /// </summary>
	    private void onWitchAniEnd()
	    {
		    this.m_CandyEffect.PlayBonusBoom (this.m_GameData.getComboAry(), this.m_GameData.m_vBonusBoom);
		    CoroutineMgr.GetInstance.StartCoroutine (this.setBubbleBoomTime ());
	    }

	    /// <summary>
	    /// After the bubble-over animation, moves to the next threshold stage, bursts the combo
	    /// cells, zeroes the collected count and, after 1.2 seconds, eliminates paylines.
	    /// </summary>
	    private IEnumerator setBubbleBoomTime()
	    {
		    yield return new WaitForSeconds (0.3f);
		    m_BubbleCtrl.setBubbleOver (this.iClearTime);
		    yield return new WaitForSeconds (0.3f);
		    this.iClearTime++;

       m_slotPanel.ComboBoom(this.m_GameData.getComboAry());

		    this.iClearCount = 0;
		    this.reSetBubbleList ();
		    yield return new WaitForSeconds(1.2f);

		    CoroutineMgr.GetInstance.StartCoroutine (this.eliminatePayline ());

    }

    /// <summary>
    /// Reports the pending winnings to any subscriber and zeroes them, so no amount is reported
    /// twice.
    /// </summary>
    public void AddGameControlMgrTotel()
    {
		    if (this.m_onAddScore != null) {
			    this.m_onAddScore (this.iWaitAddScore);
		    }
		    this.iWaitAddScore = 0;
    }

    /// <summary>
    /// Plays the game-over text and sound, then after one second resets every flag and counter. It
    /// waits each frame until the bonus exit animation reports m_bOut before stopping effects,
    /// re-arming m_bFirstInGame and raising the game-over event.
    /// </summary>
    private IEnumerator GameOver()
    {
		    setGameStep(enumIGameStep.STANDBY);

		    this.m_AniGameOverText.AniPlay ();
		    SoundPlayer.PlaySound (SoundManager.GetInstance.GetSound (35), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0, 1f, false);
		    yield return new WaitForSeconds (1.0f);

		    this.m_bStart = false;
		    this.bTick = false;
		    this.m_bInGame = false;
		    this.bClean = false;
		    this.bAllState = false;
		    this.m_bFirst = false;

		    this.m_bIsScore = false;
		    this.m_bFirstInGame = false;
		    this.m_bRunStart = false;
		    iRound = 0;
		    iCombo = 0;
		    this.m_iTime = 0;
		    this.iCount = 0;
		    this.iClearCount = 0;
		    this.iClearTime = 0;
		    this.m_AllStartWait = false;

		    this.m_GameData.initBonusCandy ();
		    this.m_BonusAni.OutGameAni ();

		    this.m_BubbleCtrl.playAlpha ();
		    this.m_CandyEffect.ResetBoom ();


		    while (!this.m_BonusAni.m_bOut) {

			    yield return new WaitForEndOfFrame ();

		    }
            
		    this.m_candle.StopCandle ();
		    this.m_bonusCombo.GameFinish();
		    this.m_BubbleCtrl.reSet (false);
        this.m_candle.StopCandle();

        m_bFirstInGame = true;
		    if (this.m_onGameOver != null) {
			    this.m_onGameOver ();
		    }

    }




    /// <summary>
    /// Sets the normal bubble thresholds; because BoomBubble reads the list, call this or
    /// setBonusBoom before stages are checked.
    /// </summary>
    public void setBonusNor()//普通 一般 bonus
	    {
		    m_aryClear = new List<int>(){ 4,4,6,6,8 };
	    }

	    /// <summary>
	    /// Sets the thresholds for the burst variant: three bubbles in every stage.
	    /// </summary>
	    public void setBonusBoom()//泡泡 爆炸 bonus
	    {
		    m_aryClear = new List<int>(){ 3,3,3,3,3 };
	    }
    }
}
