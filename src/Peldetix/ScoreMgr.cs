/*
 * Drives a score counter and a combo-number panel as a per-frame state machine run from Update.
 * SetRunScore stores the target, lays out the combo digits and an optional X2/X4 badge, and enters
 * RunScore_SlotGame or RunScore_BonusGame. The shown value eases toward the target, then goes
 * through a combo fade-in wait or the multiplier reveal, a coin delay and a combo fade-out wait,
 * before returning to Idle and passing the final total to m_ScoreAnimEnd. OnComboAnimEnd sets
 * m_isComboAnimEnd, and each state that reads the flag clears it. A second switch in Update scales
 * and fades the score widget in or out over ten frames, separately from the state.
 */
using UnityEngine;

#pragma warning disable 0168
#pragma warning disable 0219

namespace Peldetix
{
	public class ScoreMgr: MonoBehaviour
	{	public delegate void m_delegateScore(int _score);	public m_delegateScore m_ScoreAnimEnd=null;		public delegate void m_delegateCombo();	public m_delegateCombo m_ComboAnimEnd=null;	public enum enumScoreAnim {Idle=0,RunScore_SlotGame,RunScore_BonusGame,RunScoreX2X4,WaitComboFadeIn,RunScoreDelay,WaitComboFadeOut}	public enumScoreAnim m_eScoreAnim=enumScoreAnim.Idle;		public CParticleEffect m_CoinEffect;		private int RunCoinTime=0;	public int[] CoinTime;			public AnimationEvent m_ComboAnim;	public Transform m_tranCombo;	public UISprite[] m_ComboNum_Normal;	public UISprite[] m_ComboNum_Scale;	public UISprite[] m_ComboNum_Add;	public int m_ComboNumWidth=0;	public string m_ComboNumSprName=string.Empty;	private string m_strCombo=string.Empty;	private bool m_isComboAnimEnd=false;		public Transform m_tranScore;	public UIWidget m_widgetScore;	public UISprite[] m_ScoreNum;	public UISprite m_ScoreX2X4;	private int m_TotalScore=0;	public int m_ScoreWidth=0;	public string m_ScoreSprName=string.Empty;	private string m_strScore=string.Empty;	private int m_ScoreAnimFadeType=0;		private float m_tempScore=0.0f;	public float m_RunSpeed=0.0f;	private float fVelocity=0.0f;	private bool m_isSlotGame=true;	private int m_X2X4Type=0;		private int m_Tick=0;	private int m_TickAnim=0;
	/// <summary>
	/// Fades last ten frames in steps of 0.1: ticks 1–9 move scale and alpha to 0.9, and tick 10
	/// snaps them to the end value.
	/// </summary>
	private const int gTickAmount=10;
	private const float gTickUnit=0.1f;
	/// <summary>
	/// Y positions of the score digits: -50 under the combo panel in slot games, 60 in free games.
	/// </summary>
	private const float gComAnimPosY_Slot=-50.0f;
	private const float gComAnimPosY_Free=60.0f;
	/// <summary>
	/// Moves the digits 35 units left when the X2/X4 badge is shown, and the badge moves with them.
	/// </summary>
	private const float gScoreSPrintX=-35.0f;
	/// <summary>
	/// RunScoreX2X4 shrinks on frames 21–25, multiplies the total on frame 25, grows on frames
	/// 26–29 and settles on frame 30.
	/// </summary>
	private const int gX2X4WaitTime=25;
	/// <summary>
	/// Frames after RunCoinTime before the coin particles are reset and the sequence can finish.
	/// </summary>
	private const int gParticleClearTime=10;
	/// <summary>
	/// Loop counter shared by every method here, so no method may call another that loops while its
	/// own loop is running.
	/// </summary>
	private int index_x=0;
	
	void Start()
	{
		// Without this registration, a slot game whose combo fade-in has not finished stays in
		// WaitComboFadeIn, because nothing else sets the flag on that path.
		m_ComboAnim.m_AnimatorEnd=new AnimationEvent.m_delegate(OnComboAnimEnd);
	}
	
	void Update() 
	{			
		// The tick counters count Update calls, so every delay here is measured in frames.
		switch(m_eScoreAnim)
		{
			case enumScoreAnim.Idle: 
				break;
			case enumScoreAnim.RunScore_SlotGame: 
				RunScore_SlotGame();
				break;
			case enumScoreAnim.RunScore_BonusGame: 
				RunScore_BonusGame();
				break;
			case enumScoreAnim.RunScoreX2X4: 
				RunScoreX2X4();
				break;
			case enumScoreAnim.WaitComboFadeIn: 
				WaitComboFadeIn();
				break;
			case enumScoreAnim.RunScoreDelay: 
				RunScoreDelay();
				break;
			case enumScoreAnim.WaitComboFadeOut: 
				WaitComboFadeOut();
				break;
		}
		
		// 1 grows the score from scale 0 and alpha 0 up to 1, 2 shrinks it to 0, and 0 is idle;
		// both reset m_TickAnim when done.
		switch(m_ScoreAnimFadeType)
		{
			case 0: 
				break;
			case 1: 
				m_TickAnim++;
				if(m_TickAnim<gTickAmount)
				{
					SetScale.x+=gTickUnit;
					SetScale.y+=gTickUnit;
					SetScale.z+=gTickUnit;
												
					m_tranScore.localScale=SetScale;
					m_widgetScore.alpha+=gTickUnit;
				}
				else
				{
					SetScale.x=1f;
					SetScale.y=1f;
					SetScale.z=1f;		
											
					m_tranScore.localScale=SetScale;					
					m_widgetScore.alpha=1f;

					m_TickAnim=0;
					m_ScoreAnimFadeType=0;
				}								
				break;
			case 2: 
				m_TickAnim++;
				if(m_TickAnim<gTickAmount)
				{
					SetScale.x-=gTickUnit;
					SetScale.y-=gTickUnit;
					SetScale.z-=gTickUnit;
										
					m_tranScore.localScale=SetScale;
					m_widgetScore.alpha-=gTickUnit;
				}
				else
				{
					SetScale.x=0f;
					SetScale.y=0f;
					SetScale.z=0f;		
										
					m_tranScore.localScale=SetScale;					
					m_widgetScore.alpha=0f;

					m_TickAnim=0;
					m_ScoreAnimFadeType=0;
				}								
				break;
		}
									
	}
	
	/// <summary>
	/// Scratch vectors shared by every layout and fade step; each writer sets the components it
	/// relies on before assigning them.
	/// </summary>
	Vector3 SetPos=new Vector3(0.0f,0.0f,0.0f);
	Vector3 SetScale=new Vector3(0.0f,0.0f,0.0f);
	//主要設定分數
	public void SetRunScore(int _ScoreNum,bool _isSlotGame,int _ComboNum,int _X2X4Type=0)
	{
		m_TotalScore=_ScoreNum;
		fVelocity=0.0f;
		SetPos.z=0.0f;
		
		m_isSlotGame=_isSlotGame;
		if(_isSlotGame)
		{		
			m_isComboAnimEnd=false;
			SetComboNum(_ComboNum);
			m_ComboAnim.gameObject.SetActive(true);
			
			// SetComboNum sets SetPos.y to 20 for the combo digits, so this line must come after
			// it, leaving -50 for the score digits.
			SetPos.y=gComAnimPosY_Slot;						
		}
		else
		{				
			m_ComboAnim.gameObject.SetActive(false);
			
			SetPos.y=gComAnimPosY_Free;			
		}
		
		m_X2X4Type=_X2X4Type;
		if(_X2X4Type==0)
		{
			// With a multiplier, the coins are played later in RunScoreX2X4 with the multiplied
			// total instead.
			m_CoinEffect.PlayParticle(_ScoreNum,_isSlotGame);
		}
		else if(_X2X4Type==1)
		{			
			m_TotalScore=m_TotalScore/2;
			m_ScoreX2X4.spriteName="bonusiconX2";
		}
		else if(_X2X4Type==2)
		{
			m_TotalScore=m_TotalScore/4;
			m_ScoreX2X4.spriteName="bonusiconX4";
		}
		
		m_tempScore=0;
		//先設定好
		SetScale.x=0f;
		SetScale.y=0f;
		SetScale.z=0f;		
									
		m_tranScore.localScale=SetScale;		
		
		if(_isSlotGame)
			m_eScoreAnim=enumScoreAnim.RunScore_SlotGame;
		else
			m_eScoreAnim=enumScoreAnim.RunScore_BonusGame;
		
		m_Tick=0;			
		
		// Scale and alpha both start at 0, so fade type 1 grows the score from nothing.
		m_ScoreAnimFadeType=1;
			
		m_widgetScore.alpha=0.0f;
		m_TickAnim=0;
	}
	
	/// <summary>
	/// For combo 12 the length is 2, so the container sits at x -95 and the digits at 145 and
	/// 145+m_ComboNumWidth. Each sprite name is m_ComboNumSprName plus the digit character.
	/// </summary>
	private void SetComboNum(int _ComboNum)
	{
		m_strCombo=_ComboNum.ToString();
		
		SetPos.y=20.0f;
		if(m_strCombo.Length>=3)
		{			
			SetPos.x=-135.0f;
			m_tranCombo.transform.localPosition=SetPos;
		}
		else
		if(m_strCombo.Length>=2)
		{			
			SetPos.x=-95.0f;
			m_tranCombo.transform.localPosition=SetPos;
		}
		else
		if(m_strCombo.Length>=1)
		{			
			SetPos.x=-55.0f;			
			m_tranCombo.transform.localPosition=SetPos;
		}
									
		for(index_x=0;index_x<m_strCombo.Length;index_x++)
		{
			SetPos.x=GetComNumStartX(m_strCombo.Length)+(index_x*m_ComboNumWidth);
			m_ComboNum_Normal[index_x].transform.localPosition=SetPos;	
			
			m_ComboNum_Normal[index_x].spriteName=m_ComboNumSprName+m_strCombo[index_x];
			m_ComboNum_Scale[index_x].spriteName=m_ComboNumSprName+m_strCombo[index_x];
			m_ComboNum_Add[index_x].spriteName=m_ComboNumSprName+m_strCombo[index_x];
			
			m_ComboNum_Normal[index_x].gameObject.SetActive(true);			
		}	
									
		// Hides the leftover slots from a longer earlier combo.
		for(index_x=m_strCombo.Length;index_x<m_ComboNum_Normal.Length;index_x++)
		{
			m_ComboNum_Normal[index_x].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The digit objects stay active and only their alpha is cleared, so SetScoreNum can show them
	/// again by setting alpha alone.
	/// </summary>
	public void CloseScoreMgr()
	{
		m_ComboAnim.gameObject.SetActive(false);
							
		for(index_x=0;index_x<m_ComboNum_Normal.Length;index_x++)
		{
			m_ComboNum_Normal[index_x].alpha=0.0f;	
			m_ComboNum_Scale[index_x].alpha=0.0f;	
			m_ComboNum_Add[index_x].alpha=0.0f;						
		}	
		
		for(index_x=0;index_x<m_ScoreNum.Length;index_x++)
		{
			m_ScoreNum[index_x].alpha=0.0f;									
		}	
		m_ScoreX2X4.alpha=0.0f;		
	}
	
	/// <summary>
	/// Centres the digits on x 0. With width 40, "1234" gives count 1 and adjust 20, so the digits
	/// sit at -60, -20, 20 and 60. "123" gives -40, 0 and 40.
	/// </summary>
	private void SetScoreNum(int _ScoreNum,int _X2X4Type)
	{
		m_strScore=_ScoreNum.ToString();
		int _AdjustPos=GetScoreAdjust(m_strScore.Length);
					
		if(_X2X4Type==0)
		{			
			for(index_x=0;index_x<m_strScore.Length;index_x++)
			{
				SetPos.x=(-1*GetScoreCount(m_strScore.Length)*m_ScoreWidth)-_AdjustPos+(index_x*m_ScoreWidth);
				m_ScoreNum[index_x].transform.localPosition=SetPos;	
				
				m_ScoreNum[index_x].spriteName=m_ScoreSprName+m_strScore[index_x];
				m_ScoreNum[index_x].alpha=1.0f;							
			}						
			
			for(index_x=m_strScore.Length;index_x<m_ScoreNum.Length;index_x++)
			{			
				m_ScoreNum[index_x].alpha=0.0f;			
			}
			m_ScoreX2X4.alpha=0.0f;		
		}
		else
		{						
			for(index_x=0;index_x<m_strScore.Length;index_x++)
			{
				SetPos.x=(-1*GetScoreCount(m_strScore.Length)*m_ScoreWidth)-_AdjustPos+(index_x*m_ScoreWidth)+gScoreSPrintX;
				m_ScoreNum[index_x].transform.localPosition=SetPos;	
				
				m_ScoreNum[index_x].spriteName=m_ScoreSprName+m_strScore[index_x];
				m_ScoreNum[index_x].alpha=1.0f;
			}	
	
			// The badge sits at a table position right of the last digit, shifted left like the
			// digits.
			SetPos.x=GetScoreX2X4PosX(m_strScore.Length)+gScoreSPrintX;
			m_ScoreX2X4.transform.localPosition=SetPos;		
			m_ScoreX2X4.alpha=1.0f;
	
			for(index_x=m_strScore.Length;index_x<m_ScoreNum.Length;index_x++)
			{			
				m_ScoreNum[index_x].alpha=0.0f;			
			}
		}
	}
	
	private void RunScore_SlotGame()
	{
		// fVelocity carries state between frames and is reset by SetRunScore. m_RunSpeed acts as
		// the SmoothDamp smooth time.
		m_tempScore=Mathf.SmoothDamp(m_tempScore, m_TotalScore, ref fVelocity, m_RunSpeed);
		SetScoreNum(Mathf.FloorToInt(m_tempScore),m_X2X4Type);
				
		// SmoothDamp only approaches the target, so a size-based margin ends the run. For a total
		// of 5000 the margin is 30, so once 4970 is shown the exact 5000 is drawn.
		if((m_TotalScore-((int)m_tempScore))<=GetScoreArea(m_TotalScore))
		{
			SetScoreNum(m_TotalScore,m_X2X4Type);
			
			m_Tick=0;
									
			// If the combo fade-in has already finished, go straight to the delay; otherwise wait
			// for it.
			if(m_isComboAnimEnd)
			{						
				m_isComboAnimEnd=false;
				// The coin delay depends on the total's size, so CoinTime needs at least three
				// entries.
				if(m_TotalScore<10)
			    {			    				
					RunCoinTime=CoinTime[0];
			    }
				else if(m_TotalScore<20000)
			    {			        
					RunCoinTime=CoinTime[1];
				}
				else
				{
					RunCoinTime=CoinTime[2];
				}
				
								
			    m_eScoreAnim=enumScoreAnim.RunScoreDelay;
			}			
			else
			{				
				m_eScoreAnim=enumScoreAnim.WaitComboFadeIn;
			}
		}				
	}
	
	private void RunScore_BonusGame()
	{
		m_tempScore=Mathf.SmoothDamp(m_tempScore, m_TotalScore, ref fVelocity, m_RunSpeed);
		SetScoreNum(Mathf.FloorToInt(m_tempScore),m_X2X4Type);
			
		if((m_TotalScore-((int)m_tempScore))<=GetScoreArea(m_TotalScore))
		{
			//最後總金額設定
			SetScoreNum(m_TotalScore,m_X2X4Type);
			
			m_Tick=0;
			// Bonus games skip the combo wait and add 30, 40 or 50 extra frames to the coin delay.
			if(m_X2X4Type==0)
			{					
				m_isComboAnimEnd=false;
				if(m_TotalScore<10)
			    {				    
					RunCoinTime=(CoinTime[0]+30);			    
			    }
				else if(m_TotalScore<20000)
			    {			       
					RunCoinTime=(CoinTime[1]+40);
				}
				else
				{
					RunCoinTime=(CoinTime[2]+50);
				}
				
			    m_eScoreAnim=enumScoreAnim.RunScoreDelay;
			}
			else
			{
				m_eScoreAnim=enumScoreAnim.RunScoreX2X4;
			}
		}				
	}

	private void RunScoreX2X4()
	{
		// m_Tick starts at 0 here because RunScore_BonusGame clears it before entering.
		m_Tick++;
		
		// Five steps of 0.2 take scale and alpha from 1 to 0 by frame 25. Clearing m_X2X4Type
		// there makes SetScoreNum lay out the multiplied total without the badge and hide it.
		if(m_Tick>(gX2X4WaitTime-5) && m_Tick<=gX2X4WaitTime)
		{
			SetScale.x-=0.2f;
			SetScale.y-=0.2f;
			SetScale.z-=0.2f;
									
			m_tranScore.localScale=SetScale;
			m_widgetScore.alpha-=0.2f;
			//如果到達了就先改數值並且
			
			if(m_Tick==gX2X4WaitTime)
			{
				//增加分數
				if(m_X2X4Type==1)
				{			
					m_TotalScore=m_TotalScore*2;
				}
				else
				{
					m_TotalScore=m_TotalScore*4;
				}
				m_X2X4Type=0;
				//改變射線coin的數量 (因為他是後面增加的,所以不會有retrigger)
				SetScoreNum(m_TotalScore,m_X2X4Type);
				m_CoinEffect.PlayParticle(m_TotalScore,false);				
			}			
		}
		else if(m_Tick>gX2X4WaitTime && m_Tick<(gX2X4WaitTime+5))
		{
			SetScale.x+=0.2f;
			SetScale.y+=0.2f;
			SetScale.z+=0.2f;
									
			m_tranScore.localScale=SetScale;
			m_widgetScore.alpha+=0.2f;
		}
		else if(m_Tick==(gX2X4WaitTime+5))
		{
			SetScale.x=1f;
			SetScale.y=1f;
			SetScale.z=1f;		
										
			m_tranScore.localScale=SetScale;					
			m_widgetScore.alpha=1f;
			
			m_Tick=0;
			if(m_TotalScore<10)
			{				    
				RunCoinTime=(CoinTime[0]+30);			  
			}
			else if(m_TotalScore<20000)
			{			     
				RunCoinTime=(CoinTime[1]+40);
			}
			else
			{
				RunCoinTime=(CoinTime[2]+50);
			}
				
			m_eScoreAnim=enumScoreAnim.RunScoreDelay;
		}					
	}
		
	private void WaitComboFadeIn()
	{
		if(m_isComboAnimEnd)
		{			
			m_isComboAnimEnd=false;
			m_eScoreAnim=enumScoreAnim.RunScoreDelay;
								
			if(m_TotalScore<10)
			{				    
				RunCoinTime=CoinTime[0];			  
			}
			else if(m_TotalScore<20000)
			{			     
				RunCoinTime=CoinTime[1];
			}
			else
			{
				RunCoinTime=CoinTime[2];
			}
		}		
	}
	
	/// <summary>
	/// At RunCoinTime this starts the combo fade-out, or marks it done when the combo is hidden as
	/// in bonus games. It also notifies slot listeners, sends the coins flying and shrinks the
	/// score. gParticleClearTime frames later the coins are reset, and the sequence either ends or
	/// waits for the fade-out.
	/// </summary>
	private void RunScoreDelay()
	{
		m_Tick++;
		
		if(m_Tick==RunCoinTime)
		{
			//還在播放中 以及轉fade out寫這邊
			if(m_ComboAnim.gameObject.activeSelf)
				m_ComboAnim.StartFadeOut();
			else
				m_isComboAnimEnd=true;
				
			if(m_isSlotGame && m_ComboAnimEnd!=null)		
				m_ComboAnimEnd();
			
			//在把錢放進去後播放 Flying到右上角
			m_CoinEffect.MoveToTarget();
		
			// The scale is reset to 1 so that fade type 2 shrinks from full size.
			SetScale.x=1f;
			SetScale.y=1f;
			SetScale.z=1f;						
									
			m_tranScore.localScale=SetScale;	
			m_ScoreAnimFadeType=2;
				
			m_widgetScore.alpha=1.0f;					
			m_TickAnim=0;
		}
		else if(m_Tick==(RunCoinTime+gParticleClearTime))
		{									
			//Clear掉所有金幣
			m_CoinEffect.Reset();
																
			m_Tick=0;
			if(m_isComboAnimEnd)
			{
				m_eScoreAnim=enumScoreAnim.Idle;
				CloseScoreMgr();
												
				// After a multiplier this is the multiplied total.
				if(m_ScoreAnimEnd!=null)
					m_ScoreAnimEnd(m_TotalScore);
			}
			else
			{
				m_eScoreAnim=enumScoreAnim.WaitComboFadeOut;				
			}
		}
	}
	
	private void WaitComboFadeOut()
	{
		if(m_isComboAnimEnd)
		{			
			m_eScoreAnim=enumScoreAnim.Idle;						
			CloseScoreMgr();
														
			if(m_ScoreAnimEnd!=null)
				m_ScoreAnimEnd(m_TotalScore);
		}		
	}
	
	/// <summary>
	/// Both fade-in and fade-out end in the same flag; the current state decides which one it
	/// means, and other state names are ignored.
	/// </summary>
	private void OnComboAnimEnd(string _state)
	{
		if(_state=="ComboNumEnd_FadeIn")	//記得先結束進框動畫
		{			
			m_isComboAnimEnd=true;	
		}
		else if(_state=="ComboNumEnd_FadeOut")
		{			
			m_isComboAnimEnd=true;	
		}
	}

	/// <summary>
	/// These are start offsets inside the combo container, which SetComboNum also moves by digit
	/// count.
	/// </summary>
	private float GetComNumStartX(int _ComboLenth)
	{
		float StartX=0;
		if(_ComboLenth>=3)
		{
			StartX=105;
		}
		else if(_ComboLenth>=2)
		{
			StartX=145;
		}
		else
		{
			StartX=185;  
		}	
		
		return StartX;
	}
	
	/// <summary>
	/// This is the number of digit widths left of centre: 4 digits give 1, 5 digits give 2.
	/// </summary>
	private int GetScoreCount(int _ScoreLength)
	{
		int ScoreCount=0;
		if(_ScoreLength%2==0)
		{			
			ScoreCount=(_ScoreLength/2)-1;
		}
		else
		{
			ScoreCount=(_ScoreLength/2);
		}	
		
		return ScoreCount;
	}
	
	private int GetScoreAdjust(int _ScoreLength)
	{
		int _PosAdjust=0;
		if(_ScoreLength%2==0)
		{			
			_PosAdjust=m_ScoreWidth/2;
		}
		
		return _PosAdjust;
	}
	
	
	/// <summary>
	/// The catch-up margin grows with the total's size, from 1 below 10 up to 60 at 100000000 or
	/// more.
	/// </summary>
	private int GetScoreArea(int _ScoreNum)
	{
		int _ScoreArea=0;
		
		if(_ScoreNum>=100000000)
		{			
			_ScoreArea=60;
		}
		else
		if(_ScoreNum>=100000)
		{
			_ScoreArea=50;
		}
		else
		if(_ScoreNum>=10000)
		{
			_ScoreArea=40;
		}
		else
		if(_ScoreNum>=1000)
		{
			_ScoreArea=30;
		}
		else
		if(_ScoreNum>=100)
		{
			_ScoreArea=20;
		}
		else
		if(_ScoreNum>=10)
		{
			_ScoreArea=2;
		}
		else
		{
			_ScoreArea=1;
		}
		
		return _ScoreArea;
	}
	
	/// <summary>
	/// The position grows by 37 per digit, from 81 for one digit to 340 for eight; any length
	/// outside 2–8 uses 81.
	/// </summary>
	private float GetScoreX2X4PosX(int _ScoreLength)
	{
		float _PosX=0;
		if(_ScoreLength==8)
		{							
			_PosX=340.0f;
		}
		else if(_ScoreLength==7)
		{			
			_PosX=303.0f;
		}		
		else if(_ScoreLength==6)
		{			
			_PosX=266.0f;
		}
		else if(_ScoreLength==5)
		{			
			_PosX=229.0f;
		}
		else if(_ScoreLength==4)
		{						
			_PosX=192.0f;
		}
		else if(_ScoreLength==3)
		{			
			_PosX=155.0f;
		}
		else if(_ScoreLength==2)
		{			
			_PosX=118.0f;
		}
		else
		{			
			_PosX=81.0f;
		}
		
		return _PosX;
	}
}
}
