/*
 * Handles the betting buttons for a two-sided wager: light, dark, or both at once. The two label
 * texts hold the amounts on each side and are re-parsed whenever the code needs them. Awake wires
 * the button listeners. A tap runs onBtnClick; holding a side button sets m_bPress, and each call
 * to tick then repeats onBtnBetClick. Both paths go through SetBtn, setTipSprite and ResetBet
 * before addBetNumber checks the level and money limits and adds one step. OnMaxClick sets a whole
 * capped amount in one go. After a spin, setReBet makes the next bet start from zero, and every
 * change pushes the total and the play-button state to the game control manager.
 */
using UnityEngine;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Utility;

namespace Game29
{
    public class CBtnBetControl : MonoBehaviour
    {
    	/// <summary>
    	/// Label index of the single side picked by SetBtn: 0 for light, 1 for dark. Choosing both
    	/// leaves it unchanged.
    	/// </summary>
    	int m_iNo;
    	/// <summary>
    	/// Set through _bPlaying and cleared by ReSet. While it is true, the press, click and bet
    	/// handlers return at once.
    	/// </summary>
    	bool m_bPlaying;
    	
    	public UIButton m_Clearbtn;
    	public UIButton m_Maxbtn;
    	public UIButton m_Lightbtn;
    	public UIButton m_Centertbtn;
    	public UIButton m_Darkbtn;
    	public UIButton m_btnPlay;
    	
    	public UISprite m_picDark;
    	public UISprite m_picLight;
    	public UISprite m_picBoth;

        /// <summary>
        /// Index 0 holds the light amount and index 1 the dark amount, as integer text. The getters
        /// and setSingelText use int.Parse on it, so any other text makes them throw.
        /// </summary>
        public UILabel[]    textLabel;
    	
    	/// <summary>
    	/// SetBtn sets these flags together: m_bCenter means both sides, and otherwise m_bLight
    	/// picks light over dark.
    	/// </summary>
    	bool	m_bLight;
    	bool	m_bCenter;
    	/// <summary>
    	/// True from the press until the first repeat, which holds repeating back for the first
    	/// half second.
    	/// </summary>
    	bool	m_bClick;
    	float	m_fPressTime;
    	/// <summary>
    	/// Time at which repeating began. tick uses it to pick a slower or faster repeat interval.
    	/// </summary>
    	float	m_fActionTime;
    	long	m_iBothBetMoney;
		/// <summary>
		/// Target of OnMaxClick: 0 light, 1 dark, 2 both. Set by setTipSprite and setTipMode.
		/// </summary>
		int		m_iMaxChoose;
        /// <summary>
        /// Step counts: [0] is light units, [1] is both-side steps, [2] is dark units. Side labels
        /// are rebuilt as m_iBetUnit times these counts.
        /// </summary>
        int[] m_iTime = new int[3];
    	[HideInInspector]
    	public bool	m_bPress;
    	[HideInInspector]
    	public bool	m_bReBet;

        [HideInInspector]
        private int     m_iBetUnit = 100;
        [HideInInspector]
        private int     m_iMaxBet = 20;
        [HideInInspector]
        private int     m_iMaxBet_Unlimit = 5000;

    	[SerializeField]
    	[HideInInspector]
        int               m_iLevelBet = 1;
    	
    	/// <summary>
    	/// Light, both and dark each get a press and a click handler, so one tap runs both
    	/// onBtnPress and onBtnClick. All three tip sprites start hidden.
    	/// </summary>
    	void Awake()
    	{
    		UIEventListener.Get(m_Lightbtn.gameObject).onPress = onBtnPress;
    		UIEventListener.Get(m_Lightbtn.gameObject).onClick = onBtnClick;
    		UIEventListener.Get(m_Centertbtn.gameObject).onPress = onBtnPress;
    		UIEventListener.Get(m_Centertbtn.gameObject).onClick = onBtnClick;
    		UIEventListener.Get(m_Darkbtn.gameObject).onPress = onBtnPress;
    		UIEventListener.Get(m_Darkbtn.gameObject).onClick = onBtnClick;
    		UIEventListener.Get(m_btnPlay.gameObject).onClick = onBtnSpinClick;
    		UIEventListener.Get(m_Clearbtn.gameObject).onClick = OnClearClick;
    		UIEventListener.Get(m_Maxbtn.gameObject).onClick = OnMaxClick;
    		
    		m_iTime[0] = 0;
    		m_iTime[1] = 0;
    		m_iTime[2] = 0;
    		
    	    m_picDark.gameObject.SetActive(false);
    		m_picLight.gameObject.SetActive(false);
    		m_picBoth.gameObject.SetActive(false);
    	}
    	
    	/// <summary>
    	/// Repeats bets while a button is held, and does so only when this is called. Example:
    	/// press at 10.0 s, first repeat at 10.5 s, then every 0.1 s until 12.5 s, then every 0.05
    	/// s.
    	/// </summary>
    	public void tick()
    	{
    		if(m_bPress)
    		{
    			if(m_bClick)
    			{
    				if(Time.time - m_fPressTime < 0.5f)
    					return;
    					
    				m_bClick = false;
    				m_fActionTime = Time.time;
    			}

                // Online, an open message box means a limit message was shown, so the hold ends.
                if(!GameRoot.instance.m_MainGame.OfflineMode)
                {
                    if (UIMsgBox.IsShow())
                    {
                        m_bPress = false;
                        return;
                    }
                }

                float iCheckTime;
                
                if(Time.time - m_fActionTime < 2)
                {
                    iCheckTime = 0.1f;
                }
                else
                {
                    iCheckTime = 0.05f;
                }
    			
    			// Resetting m_fPressTime after each bet sets the spacing for the next repeat.
    			if(Time.time - m_fPressTime >= iCheckTime)
    			{
    				onBtnBetClick();
    				
    				m_fPressTime = Time.time;
    			}
    		}
    	}

        /// <summary>
        /// One bet step as used by press-and-hold. It notifies the manager, refreshes the limit,
        /// and then adds.
        /// </summary>
        public void onBtnBetClick()
        {
            if(m_bPlaying)
    			return;
                        
            GameRoot.instance.m_GameControlMgr.onBtnBetClick();
			
			// Must come before addBetNumber, which compares label sums and totals against
			// m_iMaxBet_Unlimit.
			CheckUnlimitBet();

            addBetNumber();

            return;
        }

    	/// <summary>
    	/// Adds one step to the chosen side, or half a both-step to each label, after a chain of
    	/// limit checks. A failed check shows a system message (online only), clears m_bPress and
    	/// returns with the labels unchanged. On success it updates counts and labels, sets the
    	/// play button and pushes the total.
    	/// </summary>
    	void addBetNumber()
    	{
    		if(m_bReBet)
    		{
    		    GameRoot.instance.m_GameControlMgr.totalBetValue = 0;
    			m_bReBet = false;

                m_iTime[0] = 0;
                m_iTime[1] = 0;
                m_iTime[2] = 0;
                m_iBothBetMoney = 0;

                textLabel[0].text = "0";
                textLabel[1].text = "0";
    		}
    		
		    // The running total is reloaded from the main game. level1_2 is the player's money
		    // rounded down to a hundred: 1234 gives 1200.
		    iTotalBet = GameRoot.instance.m_MainGame.getTotlaBet;
			long level1_2 = (Lobby.BasicInfo.Money /100 *100);
            
          	// Resyncs the single side's count from its label text, for example "700" / 100 = 7.
          	if(!m_bCenter)											//點亮或黑闇
			{
				if(m_bLight)										//點亮
				{
                    m_iTime[0] = int.Parse(textLabel[m_iNo].text) / 100;
				}
				else												//黑闇
				{
                    m_iTime[2] = int.Parse(textLabel[m_iNo].text) / 100;
				}
			}
			
            // In either mode the outer test compares the combined labels with m_iMaxBet_Unlimit.
            // The inner test decides whether the current choice is actually full.
            if((GameFramework.isUnlimitBet && (GetLeftLabel() + GetRightLabel() >= m_iMaxBet_Unlimit))	//如果為無限次，到了最高金額；或為有限次，到了最大有限次。
                || (!GameFramework.isUnlimitBet && (GetLeftLabel() + GetRightLabel() >= m_iMaxBet_Unlimit)))	//是否兩邊都超過各自可下最大有限注
			{
                // With both selected, any full sum blocks. For one side, only that side reaching
                // the limit blocks.
                if(m_bCenter || (m_bLight && GetLeftLabel() >= m_iMaxBet_Unlimit) || (!m_bCenter && !m_bLight && GetRightLabel() >= m_iMaxBet_Unlimit))	//如果兩邊已下總和已超過最大可下注
    			{
    			    //無法在下注了，顯示訊息，不可再下注
                    if(!GameRoot.instance.m_MainGame.OfflineMode)
                    {
    					UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(999), null,null, MsgBoxType.MsgBoxType_Ok, 0);
    				}
    				m_bPress = false;
    				return;
    			}
			}

            //-----------------------------------------------------------------------
            //------------------------------下注限制---------------------------------
            //-----------------------------------------------------------------------
    		int level;
    		
    		// The level is clamped so that 0 becomes 1 and anything from 20 up becomes 20. Offline
    		// play uses 999 and so always ends at 20.
    		if(GameRoot.instance.m_MainGame.OfflineMode)
    		{
    			level = 999;
    		}
    		else
    		{
    			level = Lobby.BasicInfo.Level;
    		}
    		
    		if(level == 0)
    			level = 1;
    		
    		if(level >= 20)
    			level = 20;
       
    		// At levels 1–2 the cap is 200. With both selected m_bLight is false, so the dark
    		// label alone reaching 200 also blocks.
    		if(level <= 2)				//如果是玩家等級在2級以下
    		{       
                if ((m_bLight == true && GetLeftLabel() >= 200) ||
                    (m_bLight == false && GetRightLabel() >= 200) ||
                    (m_bCenter == true && GetTotalLabel() >= 200))
                    {

    					if (!GameRoot.instance.m_MainGame.OfflineMode)
    					{
                            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + GameRoot.instance.m_MainGame.getTotlaBet,null,null, MsgBoxType.MsgBoxType_Ok, 0);
    					}
    					m_bPress = false;
    					return;
    				}
    			}
			else					//大於2級則判斷以下
			{
               	// Limited mode above level 2 caps one side at level × unit × m_iLevelBet. For
               	// example, level 5 with unit 100 gives 500.
               	if (((m_bLight == true && GetLeftLabel() >= (level * m_iBetUnit * m_iLevelBet)) && (GameFramework.isUnlimitBet == false))			//不為無限次，並且達到等級有限次
               		|| ((m_bLight == false && GetRightLabel() >= (level * m_iBetUnit * m_iLevelBet)) && (GameFramework.isUnlimitBet == false)))
                {
					if (!GameRoot.instance.m_MainGame.OfflineMode)
					{
						UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + GameRoot.instance.m_MainGame.getTotlaBet,null,null, MsgBoxType.MsgBoxType_Ok, 0);
					}
					
					m_bPress = false;
					return;
				}
                else if((m_bLight == true && GetLeftLabel() >= level1_2)			//剩餘金額有限次(20級以下)
					|| (m_bLight == false && GetRightLabel() >= level1_2))
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32),null,null, MsgBoxType.MsgBoxType_Ok, 0);

                    if (GetTotalLabel() <= 0)
                    {
                        GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(false);
                    }

					m_bPress = false;
					return;
				}
			}

			// Level 3 or higher with both selected: the next 100 is checked against half the level
			// cap. Level 6 with unit 200 gives 600, so adding stops once iTotalBet reaches 500.
			if(level > 2)
			{
	    		if(m_bCenter)
	    		{	
	                //已下注額已大於有限訊息金額時
    				if(iTotalBet >= m_iMaxBet_Unlimit)
    				{
    					if (!GameRoot.instance.m_MainGame.OfflineMode)
    					{
                            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + GameRoot.instance.m_MainGame.getTotlaBet, null, null, MsgBoxType.MsgBoxType_Ok, 0);
    					}
    					
    					m_bPress = false;
    					return;
    				}
    				//等級在20以下，已下注額已大於該級數總注，並且不是無限次
    				if(((iTotalBet + 100 >= (level * m_iBetUnit / 2) * m_iLevelBet) && (GameFramework.isUnlimitBet == false) )	

                        //已下注額已大於有限訊息金額，並且為無限次
	    		    || ( (iTotalBet + 100 >= m_iMaxBet_Unlimit) && (GameFramework.isUnlimitBet == true) ) )
	    			{
    					if (!GameRoot.instance.m_MainGame.OfflineMode)
    					{
    				        if(m_bCenter)
    				            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(999), null, null, MsgBoxType.MsgBoxType_Ok, 0);
    						else
    							UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + GameRoot.instance.m_MainGame.getTotlaBet, null, null, MsgBoxType.MsgBoxType_Ok, 0);
    					}
    					
    					m_bPress = false;
    					return;
    				}

                    // Returns without a message or clearing m_bPress, so held repeats keep
                    // arriving and returning here.
                    if(iTotalBet + 100 >= m_iMaxBet_Unlimit)				//剩餘金額大於有限次
    					return;
    			}
    			else
    			{
    				// When the pair or the total has hit a cap, one unit is taken off the light
    				// count and label while dark is selected. The branch below does the same to
    				// dark while light is selected. The add further down still runs unless the
    				// next check returns.
    				if((!m_bLight && GetLeftLabel() + GetRightLabel() >= m_iMaxBet_Unlimit && GameFramework.isUnlimitBet == true) 
    					|| (!m_bLight && GetLeftLabel() + GetRightLabel() >= m_iMaxBet_Unlimit && GameFramework.isUnlimitBet == false)
    					|| (!m_bLight && GetTotalLabel() >= (level * m_iBetUnit * m_iLevelBet) && GameFramework.isUnlimitBet == false)
    					|| (!m_bLight && level1_2 <= GetTotalLabel()))
    				{
    					m_iTime[0]--;
    					
    					iTotalBet -= 100;
    					
                        textLabel[0].text = m_iBetUnit * m_iTime[0] + string.Empty;

    					GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
    				}
                    else if ((m_bLight && GetLeftLabel() + GetRightLabel() >= m_iMaxBet_Unlimit && GameFramework.isUnlimitBet == true) 
                        || (m_bLight && GetLeftLabel() + GetRightLabel() >= m_iMaxBet_Unlimit && GameFramework.isUnlimitBet == false)
                        || (m_bLight && GetTotalLabel() >= (level * m_iBetUnit * m_iLevelBet) && GameFramework.isUnlimitBet == false)
                        || (m_bLight && level1_2 <= GetTotalLabel()))
    				{
    					m_iTime[2]--;
    					iTotalBet -= 100;

                        textLabel[1].text = m_iBetUnit * m_iTime[2] + string.Empty;

    					GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
    				}
    				
                    // The level cap is checked on iTotalBet after any take-back. Hitting it
                    // redraws the chosen label and shows the cap in the message.
                    if(iTotalBet >= (level * m_iBetUnit * m_iLevelBet) && GameFramework.isUnlimitBet == false)       //如果下注已超過可下注總額
    				{
    					if(!m_bCenter && m_bLight)
    					{
                            textLabel[0].text = m_iBetUnit * m_iTime[0] + string.Empty;
    					}
    					else if(!m_bCenter && !m_bLight)
    					{
                            textLabel[1].text = m_iBetUnit * m_iTime[2] + string.Empty;
    					}
    					
    					GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
    					
    				  	if(!GameRoot.instance.m_MainGame.OfflineMode)
    					{
                            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) +  level * m_iBetUnit * m_iLevelBet, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
    					}

    					m_bPress = false;
    					
    					return;
    				}
    			}
			}
			else	
			{
				// At levels 1–2 with a total of 200 or more, one unit comes off the opposite
				// label: light when dark or both is chosen, dark when light is chosen.
				if(!m_bLight)
				{
					if(GetTotalLabel() >= 200)
					{
						m_iTime[0]--;
						iTotalBet -= 100;
                        textLabel[0].text = m_iBetUnit * m_iTime[0] + string.Empty;
						GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
					}
				}
				
				if(m_bLight)
				{
					if(GetTotalLabel() >= 200) 
					{
						m_iTime[2]--;
						iTotalBet -= 100;
                        textLabel[1].text = m_iBetUnit * m_iTime[2] + string.Empty;
						GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
					}
				}
				
				// At levels 1–2 a running total of 200 stops the add.
				if(iTotalBet >= 200) 
				{
					if(!m_bCenter && m_bLight)
					{
                        textLabel[0].text = m_iBetUnit * m_iTime[0] + string.Empty;
					}
					else if(!m_bCenter && !m_bLight)
					{
                        textLabel[1].text = m_iBetUnit *m_iTime[2] + string.Empty;
					}
					
					GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
					
				  	if(!GameRoot.instance.m_MainGame.OfflineMode)
					{
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + level * m_iBetUnit * m_iLevelBet, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
					}

					m_bPress = false;
					
					return;
				}
				
				// With both selected, a step of 200 that takes the total above 200 is refused.
				// When the main total is 100 or less, the message shows that total plus 100.
				if(m_bCenter && iTotalBet + m_iBetUnit > 200)
				{
					if(!GameRoot.instance.m_MainGame.OfflineMode)
					{
						if(GameRoot.instance.m_MainGame.getTotlaBet <= 100)
						{
							UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + (GameRoot.instance.m_MainGame.getTotlaBet  + 100), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
						}
						else
						{
							UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + GameRoot.instance.m_MainGame.getTotlaBet, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
						}
					}

					m_bPress = false;
					
					return;
				}
			}
						
			// Both-side bets may not reach the money rounded down to a hundred.
			if(m_bCenter)
			{
				if(iTotalBet >= level1_2)
				{
					UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
					m_bPress = false;
					return;
				}
			}
						
			// Commits the step. A both-step advances all three counts, because each side gets half
			// of it.
			iTotalBet += m_iBetUnit;

			if(!m_bCenter && m_bLight)
			{
				m_iTime[0]++;
			}
			else if(!m_bCenter && !m_bLight)
			{
				m_iTime[2] = m_iTime[2]+1;
			}
			else
			{
				m_iTime[1]++;
				m_iTime[0]++;
				m_iTime[2] = m_iTime[2]+1;
			}
            // Online, play stays enabled only if money covers the new total. Otherwise play is
            // disabled when money could not cover the previous total, when this was the first
            // unit, or when the labels sum to zero. It then returns before the labels are written.
            if (!GameRoot.instance.m_MainGame.OfflineMode)
            {
                if (Lobby.BasicInfo.Money >= iTotalBet)
                {
                    GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(true);
                }
                else
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0);

                    if ((Lobby.BasicInfo.Money < (iTotalBet - m_iBetUnit)) || (iTotalBet == m_iBetUnit))
                    {
                        GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(false);
                    }
                    if (GetTotalLabel() <= 0)
                    {
                        GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(false);
                    }

                    m_bPress = false;
                    return;
                }
            }
            else
            {
                GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(true);
            }

    		// A single-side label becomes unit × count, so three units of 100 gives "300". For
    		// both, each label gains 200 / 2 = 100.
    		if(!m_bCenter && m_bLight)
    		{
                textLabel[0].text = m_iBetUnit * m_iTime[0] + string.Empty;
    			GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
    		}
    		else if(!m_bCenter && !m_bLight)
    		{
                textLabel[1].text = m_iBetUnit * m_iTime[2] + string.Empty;
    			GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
    		}
    		else
    		{
                setSingelText(textLabel[0], m_iBetUnit / 2);
                setSingelText(textLabel[1], m_iBetUnit / 2);
    			m_iBothBetMoney += m_iBetUnit;
    				
    			GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
    		}
    		
    		// The final pushed total is iTotalBet, replacing the label sum pushed just above.
    		GameRoot.instance.m_GameControlMgr.totalBetValue = iTotalBet;
    	}

    	/// <summary>
    	/// Release clears m_bPress, which stops tick. Press records the time so the first repeat
    	/// waits half a second.
    	/// </summary>
    	void onBtnPress(GameObject go, bool bPress)
    	{	
    		if (m_bPlaying)
    			return;
    		
    		SetBtn(go.name);
    		setTipSprite(go.name);
    		ResetBet();
    		
    		m_bPress = bPress;
    				
    		if(bPress)
    		{
    			m_bClick = true;
    			m_fPressTime = Time.time;
    		}
    	}
    	
    	/// <summary>
    	/// One bet step with its sound. Both branches make the same call.
    	/// </summary>
    	public void onBtnClick(GameObject go)
    	{ 
    		if (m_bPlaying)
    			return;
    	
    		SetBtn(go.name);
    		setTipSprite(go.name);
    		ResetBet();
			
			CheckUnlimitBet();
    			
    	  	AudioSource audioSource = SoundPlayer.PlaySound(GameRoot.instance.m_GameControlMgr.m_soundBtnBet);
    		if(m_bCenter)
    		{
    			addBetNumber();
    		}
    		else
    		{
    			addBetNumber();
    		}
    	}
    	
    	/// <summary>
    	/// Names other than the three listed leave the flags unchanged.
    	/// </summary>
    	void SetBtn(string btnName)
    	{
    		if(btnName == "btnBoth")
    		{
    			m_bCenter = true;
    			m_bLight = false;
    		}
    		else if(btnName == "btnLight")
    		{
    			m_bLight = true;
    			m_bCenter = false;
    			m_iNo = 0;
    		}
    		else if(btnName == "btnDark")
    		{
    			m_bLight = false;
    			m_bCenter = false;
    			m_iNo = 1;
    		}
    	}
    	
    	/// <summary>
    	/// Hides all three tips, then shows the one matching the name. An unknown name leaves all
    	/// hidden and m_iMaxChoose unchanged.
    	/// </summary>
    	void setTipSprite(string btnName)
    	{
    		m_picDark.gameObject.SetActive(false);
    		m_picLight.gameObject.SetActive(false);
    		m_picBoth.gameObject.SetActive(false);
    	
    		if(btnName == "btnBoth")
    		{
    			m_picBoth.gameObject.SetActive(true);
    			m_iMaxChoose = 2;
    		}
    		else if(btnName == "btnLight")
    		{
    	    	m_picLight.gameObject.SetActive(true);
    			m_iMaxChoose = 0;
    		}
    		else if(btnName == "btnDark")
    		{
    			m_picDark.gameObject.SetActive(true);
    			m_iMaxChoose = 1;
    		}
    	}
    	
    	/// <summary>
    	/// Clears amounts, counts and the manager total, then disables play. The side selection is
    	/// kept.
    	/// </summary>
    	void OnClearClick(GameObject go)
    	{
    		GameRoot.instance.m_GameControlMgr.totalBetValue = 0;
    		
    		m_bReBet = false;
    		
    		m_iTime[0] = 0;
    		m_iTime[1] = 0;
    		m_iTime[2] = 0;
    		
    		m_iBothBetMoney = 0;
    	
            textLabel[0].text = "0";
            textLabel[1].text = "0";
    		
    		if(GameRoot.instance.m_GameControlMgr.totalBetValue <= 0)
    		{
    			GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(false);
    		}
    		
			AudioSource audioSource = SoundPlayer.PlaySound(GameRoot.instance.m_GameControlMgr.m_soundBtnOpenInfo);
    	}
    	
    	/// <summary>
    	/// Puts the largest allowed amount on the m_iMaxChoose side in one step. For example, at
    	/// level 7 with 3450 money in limited mode (cap 2000) the base bet is 7 × 100 = 700.
    	/// </summary>
    	void OnMaxClick(GameObject go)
    	{
			CheckUnlimitBet();
			
    		if((GetLeftLabel() >= (m_iMaxBet_Unlimit / 2)) 			//如果兩邊都超過各自可下最大有限注
				&& (GetRightLabel() >= (m_iMaxBet_Unlimit / 2)) && m_iMaxChoose == 2)
    		{
	            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(999), null, null, MsgBoxType.MsgBoxType_Ok, 0);	//無法在下注了，顯示訊息，不可再下注
    			return;
    		}
    		
    		if((GetLeftLabel() >= m_iMaxBet_Unlimit && m_iMaxChoose == 0)|| (GetRightLabel() >= m_iMaxBet_Unlimit && m_iMaxChoose == 1))
    		{
	            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(999), null, null, MsgBoxType.MsgBoxType_Ok, 0);	//無法在下注了，顯示訊息，不可再下注
    			return;
    		}
// Cap used at levels 1–2.
const int	ONCE_SCORE = 200;
    		m_bReBet = false;
    		
    		int level;
    		
    		if(GameRoot.instance.m_MainGame.OfflineMode)
    		{
    			level = 999;
    		}
    		else
    		{
    			level = Lobby.BasicInfo.Level;
    		}
    		
    		// Unlike addBetNumber, the level is not clamped to 20 here, so offline 999 takes the
    		// level ≥ 20 branch.
    		if(level <= 0)
    			level = 1;
    		
    		long bet = 0;
    		
    		if(level >= 20)
    		{
    			bet = m_iMaxBet_Unlimit;
    		}
    		else if(level <= 2)
    		{
    			bet = ONCE_SCORE;
    		}
    		else
    		{
    			bet = level * 100;
    		}
    		
    		// Online, money below the limit becomes the bet, rounded down to a hundred: 1450 gives
    		// 1400.
    		if(!GameRoot.instance.m_MainGame.OfflineMode)
    		{
    			if(Lobby.BasicInfo.Money < m_iMaxBet_Unlimit)
    			{
    				bet = (Lobby.BasicInfo.Money / 100) * 100;
    			}
    		}
    		
    		if(bet >= m_iMaxBet_Unlimit)
    			bet = m_iMaxBet_Unlimit;
    		
    		//設部設定銀幕上所下注的金額
    		if(bet < 0)
    			bet = 0;
    		
    		if(bet <= 0)
    		{
    			GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(false);
    		}
    		else
    		{
    			GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(true);
    		}

    		// A single side gets the whole bet and the other label is zeroed.
    		if(m_iMaxChoose == 0)
    		{
                textLabel[0].text = bet + string.Empty;
                textLabel[1].text = "0";
    		}
    		else if(m_iMaxChoose == 1)
    		{
                textLabel[1].text = bet + string.Empty;
                textLabel[0].text = "0";
    		}
			else
			{
				// Both sides at the limit or at money: the bet becomes the smaller of the limit
				// and the rounded money. Each label gets half rounded down to a hundred, so 1300
				// gives 600 per side.
				if((GetRightLabel()+GetLeftLabel() >= m_iMaxBet_Unlimit) || (GetRightLabel()+GetLeftLabel() >= ((Lobby.BasicInfo.Money / 100) * 100)))
				{
					if(Lobby.BasicInfo.Money >= m_iMaxBet_Unlimit)
					{
						bet = m_iMaxBet_Unlimit;
					}
					else
					{
						bet = (Lobby.BasicInfo.Money /100) * 100;
					}
					
					textLabel[0].text = ((bet / 2) / 100 * 100).ToString();
					textLabel[1].text = ((bet / 2) / 100 * 100).ToString();
					
					m_iBothBetMoney = bet;
				}
				else 
				{
					// At level 20 or more with money above the bet, each label gets half. Money
					// under 200 with a bet of 100 disables play instead.
					if (Lobby.BasicInfo.Money > bet && level >= 20)
					{
						textLabel[0].text = ((bet / 2) / 100 * 100).ToString();
						textLabel[1].text = ((bet / 2) / 100 * 100).ToString();
					
						m_iBothBetMoney = bet;
					
						//下無限次
						if (level >= 20)
						{
							if(Lobby.BasicInfo.Money < 200 && bet == 100)
							{
								UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
								GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(false);
								return;
							}
						}
					}
					else
					{
						//下有限次
						
						if((level * 100) < bet)
						{
							bet = (level * 100);
						}
						
						textLabel[0].text = ((bet / 2) / 100 * 100).ToString();
						textLabel[1].text = ((bet / 2) / 100  * 100).ToString();
						
						m_iBothBetMoney = bet;
					}
				}
				
				// Counts Max presses made with both selected.
				m_iTime[1]++;
			}
			
        	AudioSource audioSource = SoundPlayer.PlaySound(GameRoot.instance.m_GameControlMgr.m_soundBtnBet);		
    		
    		// Rebuilds the side counts from the labels just written.
    		m_iTime[0] = GetLeftLabel() / 100;
    		m_iTime[2] = GetRightLabel() / 100;
    		
    		GameRoot.instance.m_GameControlMgr.totalBetValue = iTotalBet;

			// When money cannot cover the labels plus 100 (online, money under the limit), labels
			// above the level cap are cut down. The total is then re-pushed, the message shown,
			// and the method returns.
			if(Lobby.BasicInfo.Money < GetTotalLabel() + 100)	//修改至剩餘金額不超過指定的下注金額
			{
				if(!GameRoot.instance.m_MainGame.OfflineMode)
				{
					if(Lobby.BasicInfo.Money < m_iMaxBet_Unlimit)
					{
						//判斷兩注同點總和是否有超過所在等級的有限總額
						if((level * 100) < GameRoot.instance.m_GameControlMgr.totalBetValue)
						{
							GameRoot.instance.m_GameControlMgr.totalBetValue = (level * 100);
						}

						// Per-side cap: 200 at levels 1–2, otherwise level × 100.
						int singleCap = (level <= 2) ? ONCE_SCORE : level * 100;
						if(m_iMaxChoose == 0)		//如果是點亮
						{
							//判斷該注點下注額和剩餘金額
							if(singleCap < GetLeftLabel())		//已下點亮的單注大於有限次
							{	
								textLabel[0].text = singleCap.ToString();
								m_iTime[0] = GetLeftLabel() / 100;
							}
						}
						
						if(m_iMaxChoose == 1)		//如果是黑闇
						{
							//判斷該注黑闇下注額和剩餘金額
							if(singleCap < GetRightLabel())		//已下黑闇的單注大於有限次
							{
								textLabel[1].text = singleCap.ToString();
								m_iTime[2] = GetRightLabel() / 100;
							}
						}						
						else if(m_iMaxChoose == 2)	//如果是中和
						{
							//判斷該注點下注額和剩餘金額
							if((level * 100) < GetLeftLabel() + GetRightLabel())	//已下兩邊的單注大於有限次
							{
								m_iTime[0] = GetLeftLabel() / 100;		//修改點亮
								m_iTime[1] = (level);					//修改中間
								m_iTime[2] = GetRightLabel() / 100;		//修改黑闇
								
								bet = (level * 100) / 2 / 100 * 100;
								
								textLabel[0].text = bet.ToString();
								textLabel[1].text = bet.ToString();
							}
						}
						
						iTotalBet = GetTotalLabel();
						
						GameRoot.instance.m_GameControlMgr.totalBetValue = iTotalBet;
						
			            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
						
						if(GetTotalLabel() <= 0)
						{
							GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(false);
						}
					}
					
					// Play needs money of at least the label total and at least 100.
					if(Lobby.BasicInfo.Money < GetTotalLabel() || Lobby.BasicInfo.Money < 100)
					{//如果金額小於所下注總額或小於100元則不能按下Play
						GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(false);
					}
					
					return;
				}
			}

			// Below level 20, a side at its cap only triggers the message. With both selected the
			// labels are recomputed from the level bet.
			if(level < 20)
			{
				if(GetLeftLabel() >= (level * 100) || GetRightLabel() >= (level * 100))
				{
					if(level <= 2)
					{
						UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + "200", null, null, MsgBoxType.MsgBoxType_Ok, 0f);
					}
					else
					{
						UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + level * 100, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
					}
				}
				
				if(m_iMaxChoose == 2)
				{
					bet = level * 100;
					
					if(level <= 2)
					{
						bet = 200;
					}
					
					// When money is short, each label gets half the money rounded down to a
					// hundred: 350 gives 100.
					if(Lobby.BasicInfo.Money < bet)
					{
						long xbet = (Lobby.BasicInfo.Money / 2) / 100 * 100;
						
						textLabel[0].text = xbet.ToString();
						textLabel[1].text = xbet.ToString();
						
						m_iBothBetMoney = bet * 2;
						
			            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
					
						if(GetTotalLabel() <= 0)
						{
							GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(false);
						}
					}
					else
					{
						textLabel[0].text = ((bet / 2) / 100 * 100).ToString();
						textLabel[1].text = ((bet / 2) / 100 * 100).ToString();
						
						m_iBothBetMoney = bet;
						
						if(level <= 2)
						{
							UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + "200", null, null, MsgBoxType.MsgBoxType_Ok, 0f);
						}
						else
						{
							UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + level * 100, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
						}
					}
					
					iTotalBet = GetTotalLabel();
					
					GameRoot.instance.m_GameControlMgr.totalBetValue = iTotalBet;
					
                    m_iTime[0] = GetLeftLabel() / 100;
                    m_iTime[2] = GetRightLabel() / 100;
                    m_iTime[1] = GetRightLabel() / 100;
				}
			}
			
			// The final total comes from the labels. Play is enabled only when it is positive.
			iTotalBet = GetTotalLabel();
			
			GameRoot.instance.m_GameControlMgr.totalBetValue = iTotalBet;
			
			if(GameRoot.instance.m_GameControlMgr.totalBetValue <= 0)
			{
				GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(false);
			}
			else
			{
				GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(true);
			}
    	}
    	
    	/// <summary>
    	/// Starting a spin arms setReBet, so the labels stay visible until the next bet clears
    	/// them.
    	/// </summary>
    	public void onBtnSpinClick(GameObject go)
    	{
    		setReBet();
    	}
    	
    	#region utility
    	
    	/// <summary>
    	/// Adds bet to the label's integer value and writes it back as text.
    	/// </summary>
    	void setSingelText(UILabel mLabel, int bet)
    	{
    		int val = int.Parse(mLabel.text) + bet;
            mLabel.text = val + string.Empty;
    	}
    	
    	/// <summary>
    	/// Must run before CheckUnlimitBet so the limited cap matches the current step size.
    	/// </summary>
    	void ResetBet()
    	{
    		if(m_bCenter)
    		{
    			m_iBetUnit = 200;
    			m_iMaxBet = 10;
    		}
    		else
    		{
    			m_iBetUnit = 100;
    			m_iMaxBet = 20;
    		}
    	}
    	
    	int GetLeftLabel()
    	{
            return int.Parse(textLabel[0].text);
    	}
    	
    	int GetRightLabel()
    	{
            return int.Parse(textLabel[1].text);
    	}
    	
    	int GetTotalLabel()
    	{
            return int.Parse(textLabel[1].text) + int.Parse(textLabel[0].text);
    	}
    	
    	/// <summary>
    	/// Clears the selection and counts but not the labels. addBetNumber clears those on the
    	/// next bet because m_bReBet is set.
    	/// </summary>
    	public void setReBet()
    	{	
    		m_bCenter = false;
    		m_bLight = false;
    		
    		m_bClick = false;
    		
    		m_bReBet = true;
    		
    		m_iTime[0] = 0;
    		m_iTime[1] = 0;
    		m_iTime[2] = 0;
    		
    		m_iBothBetMoney = 0;
    	}
    	
    	/// <summary>
    	/// Running bet total. addBetNumber reloads it from the main game, and OnMaxClick rebuilds
    	/// it from the labels.
    	/// </summary>
    	int iTotalBet;
    	
    	/// <summary>
    	/// Full reset: amounts, labels, manager total, play button and playing flag.
    	/// </summary>
    	public void ReSet()
    	{
    		setReBet();
    		
            textLabel[0].text = "0";
            textLabel[1].text = "0";
    		
    		GameRoot.instance.m_GameControlMgr.totalBetValue = 0;
    		
    		if(GameRoot.instance.m_GameControlMgr.totalBetValue <= 0)
    		{
    			GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(false);
    		}
    		
    		m_bPlaying = false;
    	}
    	
    	public bool	_bPlaying
    	{
    		set
    		{
    			m_bPlaying = value;
    		}
    	}
    	
		/// <summary>
		/// The limit is 5000 in unlimited mode. Otherwise it is m_iMaxBet × m_iBetUnit, as last set
		/// by ResetBet.
		/// </summary>
		public void CheckUnlimitBet()
		{
		    if(GameFramework.isUnlimitBet)
			{
				m_iMaxBet_Unlimit = 5000;
			}
			else
			{
				m_iMaxBet_Unlimit = m_iMaxBet * m_iBetUnit;
			}
		}
		
		/// <summary>
		/// Passing true makes Max target both sides without changing m_bCenter. If money no longer
		/// covers the manager total, everything is reset. Passing false does nothing.
		/// </summary>
		public void setTipMode(bool bShow)
		{
			if(bShow)
			{
				m_picDark.gameObject.SetActive(false);
				m_picLight.gameObject.SetActive(false);
				m_picBoth.gameObject.SetActive(true);
				m_iMaxChoose = 2;
				
				if(Lobby.BasicInfo.Money < GameRoot.instance.m_GameControlMgr.totalBetValue)
				{
					ReSet();
				}
			}
		}
    	
    	#endregion
    }
}
