/*
 * Drives the bonus-game reel grid. It spawns seven BonusBar children and lays out as many bars as
 * the current bonus state uses. It then turns grid data from BonusMgr into per-bar run-in, run-out
 * and effect animations. Each public action records a state string in m_GridState, sends Init,
 * SetIndex and SetDone style calls to the affected bars, and resets m_iDoneCount. Bars report back
 * through onBarStop or onBarEffectStop, and once every expected bar has reported, the state goes
 * to m_GridRunEnd or m_GridEffectEnd, sometimes after an extra character-animation round. Start
 * wires the manager callbacks, and AwakeInit must run before the first Update because Update ticks
 * the bar list that AwakeInit creates.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game54
{
	public class BonusGrid: MonoBehaviour
	{
        /// <summary>
        /// Both delegates carry a state string that tells the listener which grid action has
        /// finished.
        /// </summary>
        public delegate void m_delegate(string _state);
        /// <summary>
        /// Raised from onBarStop once every bar of the current state has finished its run-in or
        /// run-out, carrying m_GridState.
        /// </summary>
        public m_delegate m_GridRunEnd;				//網格執行完動畫產生結束的動作
        /// <summary>
        /// Raised from onBarEffectStop, onSkillAttackEffecEnd and onGoldSword_BigAttackEnd; it may
        /// carry m_GridState, "CheckLionSpecialAttack" or a sword animation state.
        /// </summary>
        public m_delegate m_GridEffectEnd;			//網格執行完動畫/特效結束的動作

        /// <summary>
        /// Only the reverse run-in is staged frame by frame in Update; every other action is driven
        /// by the bars themselves.
        /// </summary>
        public enum enuBonusGridStep                //目前Idle階段觸發的動畫
        {
            Idle,

            Reverse_RunIn_Delay,
            Reverse_RunIn,
        }
        public enuBonusGridStep m_eBonusGridStep;   //當前轉軸的動作階段
        /// <summary>
        /// Set by each action method and read back when completion callbacks fire; onBarEffectStop
        /// and some action methods rewrite it to chain a follow-up stage.
        /// </summary>
        public string m_GridState = string.Empty;  //當前轉軸的狀態

        /// <summary>
        /// Bars are created once for this count, which is the highest count GetBarCount returns (7
        /// in Gimmick).
        /// </summary>
        private int BarCount = 7;               //轉軸數量

        private BonusMgr m_BonusMgr;
        public GameObject m_pBonusBar;
        public SkillAttackMgr m_SkillAttackMgr;
        public MaxMagicMgr m_MaxMagicMgr;

        public SwordAnimEvent m_GoldSword_StopBigAttack_SuccessFX;

        public int BarWidth;                    //單一轉軸的總寬度
        public int BarHeight;                   //單一轉軸的高度
        public int IconHeight;                  //單一轉軸Icon的高度
        public int BarOffset_Vertical;          //轉軸起始位置垂直設定
        public int BarOffset_Horizontal;        //轉軸起始位置水平設定
        public int Icon_Depth;                  //一般Icon深度
        public int IconEffect_Depth;            //特效Icon深度
        /// <summary>
        /// Zero for odd bar counts and half a BarWidth for even ones; see GetBarAdjust.
        /// </summary>
        private int BarAdjust;          		//依照轉軸數量修正起始位置
        /// <summary>
        /// Counts completion callbacks from bars; each action resets it to 0, and onBarStop and
        /// onBarEffectStop reset it when their expected total is reached.
        /// </summary>
        public int m_iDoneCount;				//一般動作執行中數量

        /// <summary>
        /// Passed by ref to every bar in AwakeInit.
        /// </summary>
        public string[] m_arySName;				//轉軸每一層戳記名稱

		private List<BonusBar> m_BonusBar;      //轉軸行為
		private List<int> m_DynamicBar;			//網格Icon與戳記顯示
        /// <summary>
        /// Distinct bar indices that were sent SetDone or a fade and are expected to call
        /// onBarEffectStop; its Count is the completion target.
        /// </summary>
        public List<int> m_EffectTempCount = new List<int>(); //多角度執行中的動作數量
        /// <summary>
        /// Filled by SetInitGameIcon with a 6 x 6 grid of zeros.
        /// </summary>
        private List<List<int>> m_BonusGridIcon = new List<List<int>>();    //網格Icon顯示

        /// <summary>
        /// Index of the next bar to release during the staged reverse run-in.
        /// </summary>
        private int m_AnimCount;
        
        /// <summary>
        /// The index_* counters are fields shared by all methods, so a method that loops on one
        /// must not be called from inside another loop on the same counter. index_tick is kept
        /// apart from index_i, so an action started by a callback during a bar's tick leaves the
        /// Update loop alone.
        /// </summary>
        private int index_tick;
        private int index_i;
        private int index_j;
        /// <summary>
        /// Frame counter for the staged run-in, reset to 0 each time a bar is released.
        /// </summary>
        private int Timer;
        private int tempNum;

        /// <summary>
        /// Holds 6 * 7 entries; the whole table is passed by ref to each bar's SetBarIcon together
        /// with the bar index, and the bar reads it there.
        /// </summary>
        float[] SilverSwordAngleTable = new float[6 * 7]            //銀劍角度
            {
                15, 25, 35, 35, 45, 55,     5, 15, 25, 45, 55, 65,      -5, 5, 15, 55, 65, 75,      -55, -60, -65, 115, 120, 125,      -105, -115, -125, 195, 185, 175,
               -115, -125, -135, 205, 195, 185,     -125, -135, -145, 215, 205, 195
            };


        /// <summary>
        /// Makes sure skill-attack unit positions are registered only on the first SetInitGameIcon
        /// call.
        /// </summary>
        private bool m_isInitSkillAttack;		//技能施放初始化確認
	
		void Start ()
        {
            // Per-unit events and the completion of skill attacks arrive in onSkillAttackEffecEnd.
            m_SkillAttackMgr.m_SkillAttackEnd = new SkillAttackMgr.m_delegate(onSkillAttackEffecEnd);
            // The gold-sword success effect reports its end here rather than through the bars.
            m_GoldSword_StopBigAttack_SuccessFX.m_SwordAnimEnd = new SwordAnimEvent.m_delegate(onGoldSword_BigAttackEnd);
        }

		void Update ()
        {
            //有進轉軸就拉bar
            for (index_tick = 0; index_tick < m_BonusBar.Count; index_tick++)
            {
                // Every bar ticks each frame whatever the grid step is, so bar animations keep
                // advancing while the grid is Idle.
                m_BonusBar[index_tick].tick();
            }

            switch (m_eBonusGridStep)
            {
                case enuBonusGridStep.Idle: //等待中
                    break;
                //回灌3 RunIn 延遲
                case enuBonusGridStep.Reverse_RunIn_Delay:
                    Timer++;
                    // Waits 10 frames, releases bar 0, then switches to the regular run-in
                    // interval.
                    if (Timer == 10)
                    {
                        Timer = 0;
                        m_eBonusGridStep = enuBonusGridStep.Reverse_RunIn;

                        m_BonusBar[m_AnimCount].setRunIn(true);
                        m_AnimCount++;
                    }
                    break;

                //回灌3 RunIn
                case enuBonusGridStep.Reverse_RunIn:
                    Timer++;
                    // Releases one further bar every 6 frames; with Main (5 bars), bar 0 goes at
                    // frame 10 and bars 1 to 4 at frames 16, 22, 28 and 34, then the step returns
                    // to Idle.
                    if (Timer == 6)
                    {
                        Timer = 0;

                        m_BonusBar[m_AnimCount].setRunIn(true);
                        m_AnimCount++;

                        //下一階段或結束
                        if (m_AnimCount == GetBarCount(m_BonusMgr.NowBonusState))
                        {
                            // Ends once the released count equals the current state's bar count,
                            // which is re-read from BonusMgr on every release.
                            m_AnimCount = 0;
                            m_eBonusGridStep = enuBonusGridStep.Idle;
                        }
                    }
                    break;
            }
		}

		public void AwakeInit( BonusMgr _BonusMgr ) {
			m_BonusMgr = _BonusMgr;

            //生成轉軸
			m_BonusBar = new List<BonusBar>();
			for( index_i = 0 ; index_i < BarCount ; index_i++ ) {
				// NGUITools.AddChild instantiates the prefab under this object, and the prefab
				// must carry a BonusBar component.
				BonusBar BarTemplate = NGUITools.AddChild( this.gameObject , m_pBonusBar).GetComponent<BonusBar>();
				BarTemplate.AwakeInit( _BonusMgr , BarHeight , ref m_arySName , Icon_Depth , IconEffect_Depth );
				BarTemplate.name = "BonusBar" + index_i;
                // Run-in and run-out completions go to onBarStop, and effect completions go to
                // onBarEffectStop.
                BarTemplate.m_BarEnd = new BonusBar.m_delegate(onBarStop);
                BarTemplate.m_EffectEnd = new BonusBar.m_delegate(onBarEffectStop);
				m_BonusBar.Add( BarTemplate );
			}
		}

		/// <summary>
		/// Does nothing unless _isChange is true; in that case it positions and resets only the
		/// bars the current state uses.
		/// </summary>
		public void SetBonusGameState( bool _isChange = false ) {
			if( _isChange )
            {	//轉場
				SetBarPos( GetBarCount( m_BonusMgr.NowBonusState ) );	//轉軸數量
				SetBarInitPos();	//設定初始位置
			}
		}

        public void SetInitGameIcon()
        {
            // Rebuilds a 6 x 6 grid of zeros and applies it hidden, so bars 0 to 5 get zero icons
            // and bar 6 is set to alpha 0.
            m_BonusGridIcon.Clear();

            for (index_i = 0; index_i < 6; index_i++)
            {
                // A new list per row keeps the six rows as distinct objects.
                m_DynamicBar = new List<int>();

                for (index_j = 0; index_j < 6; index_j++)
                {
                    m_DynamicBar.Add(0);
                }

                m_BonusGridIcon.Add(m_DynamicBar);
            }

            SetBonusGridIcon( m_BonusGridIcon , false );


            //第一次進入技能施放轉軸初始化使用
            if ( !m_isInitSkillAttack )
            {
                m_isInitSkillAttack = true;

                for ( index_i = 0 ; index_i < 6 ; index_i++ )
                {
                    for ( index_j = 0 ; index_j < 6 ; index_j++ )
                    {
                        // Registers 36 units, one per bar 0 to 5 and row 0 to 5, using each bar's
                        // X and row Y as they stand on the first call, so the bars should already
                        // be laid out.
                        m_SkillAttackMgr.SetInitSkillAttackUnit( index_i , index_j , m_BonusBar[index_i].GetBarPosX() , m_BonusBar[index_i].GetBarUnitPosY( index_j ) );
                    }
                }
            }
        }
		
		public void SetBarPos( int _barCount ) {
			BarAdjust = GetBarAdjust( m_BonusMgr.NowBonusState );
			for( index_i = 0 ; index_i < _barCount ; index_i++ ) {
                // Worked example with BarWidth 100 and no offsets: for 5 bars, -1 * 5 / 2 is -2
                // under integer division, giving -200, -100, 0, 100, 200. For 6 bars, -300 + 50
                // gives -250 to 250, and for 7 bars the range is -300 to 300. In each case the
                // group is centred on BarOffset_Horizontal.
                m_BonusBar[index_i].SetBarPos(-1 * _barCount / 2 * BarWidth + BarAdjust + index_i * BarWidth + BarOffset_Horizontal , BarOffset_Vertical , 0);
			}
		}

		public void SetBarInitPos() {
            for (index_i = 0; index_i < GetBarCount(m_BonusMgr.NowBonusState); index_i++)
            {
				m_BonusBar[index_i].SetInitPos();
			}
		}
		
		public void GridRunOut( string _state ) {
            m_GridState = _state;
            // Only "Reverse_RunOut" and "NewRound_RunOut" start animations; any other state is
            // only recorded. Each bar of the current state is later counted by onBarStop.
            if (_state == "Reverse_RunOut" )
            {	//回灌3 RunOut

                for (index_i = 0; index_i < GetBarCount(m_BonusMgr.NowBonusState); index_i++)
                {
                    m_BonusBar[index_i].setRunOut_Reverse();
                }

                GameMain.GetInstance.m_SoundMgr.PlaySound((int)eSoundName.BonusGame_ReverseOut);
            }
            else if (_state == "NewRound_RunOut")
            {	//新局 RunOut
                for (index_i = 0; index_i < GetBarCount(m_BonusMgr.NowBonusState); index_i++)
                {
                    m_BonusBar[index_i].setRunOut();
                }
            }
            m_iDoneCount = 0;
		}

		public void GridRunIn_SetGrid( string _state , List<List<int>> _bonusGrid ) {
            m_GridState = _state;
            // Icons are applied shown before any run-in starts.
            SetBonusGridIcon( _bonusGrid , true);

            if( _state == "Reverse_RunIn" )
            {
                // The reverse run-in is staggered by Update rather than started here.
                m_AnimCount = 0;
                m_eBonusGridStep = enuBonusGridStep.Reverse_RunIn_Delay;
            }
            else if( _state == "NewRound_RunIn" )
            {
                // A new round closes max magic first, then starts all current bars at once.
                m_MaxMagicMgr.CheckAndCloseMaxMagic();

                for (index_i = 0; index_i < GetBarCount(m_BonusMgr.NowBonusState); index_i++)
                {
                    m_BonusBar[index_i].setRunIn(false);
                }

                GameMain.GetInstance.m_SoundMgr.PlaySound((int)eSoundName.SpecialGameIcon_InNormalGame);
            }
            m_iDoneCount = 0;
        }

		/// <summary>
		/// Row i goes to bar i, so the grid must have no more rows than m_BonusBar (7); bars past
		/// the last row are set to alpha 0. index_i is passed by ref, so SetBarIcon receives the
		/// loop counter itself.
		/// </summary>
		private void SetBonusGridIcon( List<List<int>> _bonusGridIcon , bool _isShow ) {
			//設定轉軸Icon
            for (index_i = 0; index_i < _bonusGridIcon.Count; index_i++)
            {
                m_BonusBar[index_i].SetBarIcon(_bonusGridIcon[index_i], _isShow, ref SilverSwordAngleTable, ref index_i);
            }

            //其他空轉軸設為0
            for (index_i = _bonusGridIcon.Count; index_i < m_BonusBar.Count; index_i++)
            {
                m_BonusBar[index_i].SetBarAlpha( 0 );
			}
        }

        public void SetMedalAnim(string _state, List<int> _medalData)
        {	//戳章動畫
            // _medalData[0] is not read, and [1] is the target passed to every affected bar. From
            // [2] on, each entry is a cell encoded as bar * 6 + row, so 14 means bar 2, row 2.
            m_GridState = _state;
            m_EffectTempCount.Clear();

            for (index_i = 0; index_i < GetBarCount(m_BonusMgr.NowBonusState); index_i++)
            {
                // Every bar of the current state is reset first; after that only the affected bars
                // get a target, indices and one SetDone each.
                m_BonusBar[index_i].SetMedalAnim("Init", -1);
            }

            for (index_i = 2; index_i < _medalData.Count; index_i++)
            {
                tempNum = _medalData[index_i] / 6;
                // A bar with several cells gets SetTarget once per cell but is listed only once,
                // so onBarEffectStop waits for one report per distinct bar.
                if( !m_EffectTempCount.Contains( tempNum ) )
                {
                    m_EffectTempCount.Add( tempNum );
                }
                m_BonusBar[tempNum].SetMedalAnim("SetTarget", _medalData[1]);
            }

            // Indices are set in a second pass, after every target has been set.
            for (index_i = 2; index_i < _medalData.Count; index_i++)
            {
                m_BonusBar[_medalData[index_i] / 6].SetMedalAnim("SetIndex", _medalData[index_i] % 6);
            }

            for (index_i = 0; index_i < m_EffectTempCount.Count; index_i++)
            {
                m_BonusBar[m_EffectTempCount[index_i]].SetMedalAnim("SetDone", -1);
            }

            GameMain.GetInstance.m_SoundMgr.PlaySound((int)eSoundName.BonusGame_Medal);

            m_iDoneCount = 0;
        }
		
		public void SetGridBoom( string _state , bool _isCrystalBall , List<List<int>> _bonusGridBoom ) {	//轉換炸彈動畫/水晶球
			m_GridState = _state;
            m_EffectTempCount.Clear();

            // In Pop and Gimmick the state gets an _Attack suffix, so the first completion
            // triggers a character attack. In Main a normal boom goes straight to RunMagic, and a
            // crystal-ball boom stays unchanged.
            if( m_BonusMgr.NowBonusState == (int)BonusMgr.enuBonusGameState.Pop
                || m_BonusMgr.NowBonusState == (int)BonusMgr.enuBonusGameState.Gimmick )
            {	//彈餅&機關遊戲 特殊處理
                if( m_GridState == "GridBoom_Normal" )
                {
                    m_GridState = "GridBoom_Normal_Attack";
                }else if( m_GridState == "GridBoom_CrystalBall")
                {
                    m_GridState = "GridBoom_CrystalBall_Attack";
                }
            }else if( m_BonusMgr.NowBonusState == (int)BonusMgr.enuBonusGameState.Main )
            {	//主遊戲
                if (m_GridState == "GridBoom_Normal")
                {
                    m_GridState = "GridBoom_Normal_RunMagic";
                }
            }


            for (index_i = 0; index_i < _bonusGridBoom.Count; index_i++)
            {
                m_BonusBar[index_i].SetGridBoom("Init", -1, false);
                // Every row's bar is listed even when it has no matching icon, so every row must
                // report an effect end.
                m_EffectTempCount.Add(index_i);
                for (index_j = 0; index_j < _bonusGridBoom[index_i].Count; index_j++)
                {
                    // The crystal-ball flag decides which icon code marks a cell.
                    if( !_isCrystalBall )
                    {
                        if (_bonusGridBoom[index_i][index_j] == (int)BonusInGrid.enuGridIcon.Boom)
                        {
                            m_BonusBar[index_i].SetGridBoom("SetIndex", index_j, false);
                        }
                    }
                    else
                    {
                        if (_bonusGridBoom[index_i][index_j] == (int)BonusInGrid.enuGridIcon.CrystalBall)
                        {
                            m_BonusBar[index_i].SetGridBoom("SetIndex", index_j, false);
                        }
                    }
                }
            }

            for (index_i = 0; index_i < m_EffectTempCount.Count; index_i++)
            {
                m_BonusBar[m_EffectTempCount[index_i]].SetGridBoom("SetDone", -1 , _isCrystalBall);
            }

            // Each of the three states has its own sound; any other state plays none.
            if ( m_BonusMgr.NowBonusState == (int)BonusMgr.enuBonusGameState.Main )
            {
                GameMain.GetInstance.m_SoundMgr.PlaySound((int)eSoundName.BonusGame_Bomb);
            }
            else if ( m_BonusMgr.NowBonusState == (int)BonusMgr.enuBonusGameState.Pop )
            {
                GameMain.GetInstance.m_SoundMgr.PlaySound((int)eSoundName.BonusGame_Nian_Effect2);
            }
            else if ( m_BonusMgr.NowBonusState == (int)BonusMgr.enuBonusGameState.Gimmick )
            {
                GameMain.GetInstance.m_SoundMgr.PlaySound((int)eSoundName.BonusGame_Gimmick_Effect1);
            }

            m_iDoneCount = 0;
		}

        public void SetGridFill(string _state, List<List<int>> _bonusGridFill)
        {	//轉換魔力藍動畫
            m_GridState = _state;
            m_EffectTempCount.Clear();

            for (index_i = 0; index_i < _bonusGridFill.Count; index_i++)
            {
                m_BonusBar[index_i].SetGridFill("Init", -1);
                m_EffectTempCount.Add(index_i);
                for (index_j = 0; index_j < _bonusGridFill[index_i].Count; index_j++)
                {
                    // Unlike the boom, row values are passed straight through as indices and are
                    // not compared with icon codes.
                    m_BonusBar[index_i].SetGridFill("SetIndex", _bonusGridFill[index_i][index_j]);
                }
            }

            for (index_i = 0; index_i < m_EffectTempCount.Count; index_i++)
            {
                m_BonusBar[m_EffectTempCount[index_i]].SetGridFill("SetDone", -1);
            }

            GameMain.GetInstance.m_SoundMgr.PlaySound((int)eSoundName.WinActMagic);

            m_iDoneCount = 0;
        }

        public void SetCrystalBall(string _state, List<int> _crystalBallData)
        {
            m_GridState = _state;
            m_EffectTempCount.Clear();

            // Init always covers bars 0 to 5, not the current state's bar count. Entry [0] is not
            // read, and entries from [1] on use the bar * 6 + row encoding.
            for (index_i = 0; index_i < 6; index_i++)
            {
                m_BonusBar[index_i].SetCrystalBall("Init", -1);
            }

            for (index_i = 1; index_i < _crystalBallData.Count; index_i++)
            {
                tempNum = _crystalBallData[index_i] / 6;
                if ( !m_EffectTempCount.Contains(tempNum) )
                {
                    m_EffectTempCount.Add( tempNum );
                }
                m_BonusBar[_crystalBallData[index_i] / 6].SetCrystalBall("SetIndex", _crystalBallData[index_i] % 6);
            }

            for (index_i = 0; index_i < m_EffectTempCount.Count; index_i++)
            {
                m_BonusBar[m_EffectTempCount[index_i]].SetCrystalBall("SetDone", -1);
            }

            GameMain.GetInstance.m_SoundMgr.PlaySound((int)eSoundName.CrystalBall_Decision);

            m_iDoneCount = 0;
        }
		
		public void SetChange( string _state , List<List<int>> _bonusGridData ) {	//轉軸改變 角度&初始位置&轉換顯示
			m_GridState = _state;
            m_EffectTempCount.Clear();

            // FadeIn lays out the current state's bars, applies icons hidden, then fades and
            // counts bars 0 to 5. FadeOut fades and counts only the current state's bars.
            // m_iDoneCount is not reset in this method.
            if (_state == "ChangeFadeIn" )
            {	//轉軸淡入動畫
                SetBarPos(GetBarCount(m_BonusMgr.NowBonusState));
                SetBonusGridIcon(_bonusGridData, false);

                for (index_i = 0; index_i < 6; index_i++)
                {
                    m_EffectTempCount.Add(index_i);
                    m_BonusBar[index_i].SetChange("FadeIn");
                }
            }
            else if (_state == "ChangeFadeOut" )
            {	//轉軸淡出動畫
                for (index_i = 0; index_i < GetBarCount(m_BonusMgr.NowBonusState); index_i++)
                {
                    m_EffectTempCount.Add(index_i);
                    m_BonusBar[index_i].SetChange("FadeOut");
                }
            }
		}

        public void SetSword_LionMouse( string _state , List<int> _bonusSword_LionMouse )
        {	//銀劍被啃 獅子/老鼠
            m_GridState = _state;
            m_EffectTempCount.Clear();

            for (index_i = 0; index_i < GetBarCount(m_BonusMgr.NowBonusState); index_i++)
            {
                m_BonusBar[index_i].SetSword_LionMouseAnim("Init", -1 , false );
            }

            // Entries from [1] on use the bar * 6 + row encoding; [0] is not read.
            for (index_i = 1; index_i < _bonusSword_LionMouse.Count; index_i++)
            {
                tempNum = _bonusSword_LionMouse[index_i] / 6;
                if (!m_EffectTempCount.Contains(tempNum))
                {
                    m_EffectTempCount.Add(tempNum);
                }
                m_BonusBar[tempNum].SetSword_LionMouseAnim("SetIndex", _bonusSword_LionMouse[index_i] % 6 , false);
            }

            for (index_i = 0; index_i < m_EffectTempCount.Count; index_i++)
            {
                // The SetDone flag is true for Lion and false for Mouse; any other state sends no
                // SetDone.
                if( _state == "Sword_Lion" )
                {
                    m_BonusBar[m_EffectTempCount[index_i]].SetSword_LionMouseAnim("SetDone", -1 , true);
                }else if ( _state == "Sword_Mouse" )
                {
                    m_BonusBar[m_EffectTempCount[index_i]].SetSword_LionMouseAnim("SetDone", -1 , false );
                }
            }

            // The state is rewritten with an _onHit suffix, so the first completed round plays the
            // character onHit animation.
            if (m_GridState == "Sword_Lion")
            {
                m_GridState = "Sword_Lion_onHit";
                GameMain.GetInstance.m_SoundMgr.PlaySound((int)eSoundName.LionMouseProcess_Lion);
            }
            else if (m_GridState == "Sword_Mouse")
            {
                m_GridState = "Sword_Mouse_onHit";
                GameMain.GetInstance.m_SoundMgr.PlaySound((int)eSoundName.LionMouseProcess_Mouse);
            }

            m_iDoneCount = 0;
        }

        public void SetLionSpecialAttackAnim( string _state , List<int> _specialAttack )
        {	//獅群特殊攻擊
            m_GridState = _state;
            m_EffectTempCount.Clear();

            for (index_i = 0; index_i < GetBarCount(m_BonusMgr.NowBonusState); index_i++)
            {
                m_BonusBar[index_i].SetSpecialAttack("Init", -1);
            }

            for (index_i = 1; index_i < _specialAttack.Count; index_i++)
            {
                // This data uses base 10 instead of 6, so 23 means bar 2, slot 3. Entry [0] is not
                // read.
                tempNum = _specialAttack[index_i] / 10;
                if( !m_EffectTempCount.Contains(tempNum) )
                {
                    m_EffectTempCount.Add(tempNum);
                }
                m_BonusBar[tempNum].SetSpecialAttack("SetIndex", _specialAttack[index_i] % 10);
            }

            for (index_i = 0; index_i < m_EffectTempCount.Count; index_i++)
            {
                m_BonusBar[m_EffectTempCount[index_i]].SetSpecialAttack("SetDone", -1);
            }
            m_iDoneCount = 0;
        }

        public void SetSkillAttackAnim( string _state , int _attackLv , List<int> _skillAttack )
        {	//技能施放動畫
            m_GridState = _state;

            // The list is passed by ref to SkillAttackMgr, and progress comes back through
            // onSkillAttackEffecEnd rather than onBarEffectStop.
            m_SkillAttackMgr.SetSkillAttackData( ref _skillAttack );
            m_SkillAttackMgr.StartSkillAttack( _attackLv );

            m_iDoneCount = 0;
        }

        public void SetGoldSword( string _state , List<List<int>> _bonusGoldSword )
        {	//金劍大攻擊
            m_GridState = _state;
            m_EffectTempCount.Clear();

            for (index_i = 0; index_i < _bonusGoldSword.Count; index_i++)
            {
                m_BonusBar[index_i].SetGoldSword("Init", -1);
                for (index_j = 0; index_j < _bonusGoldSword[index_i].Count; index_j++)
                {
                    // Only bars holding a GoldSword icon are counted; if none hold one, no SetDone
                    // is sent and m_EffectTempCount stays empty.
                    if (_bonusGoldSword[index_i][index_j] == (int)BonusInGrid.enuGridIcon.GoldSword)
                    {
                        m_BonusBar[index_i].SetGoldSword("SetIndex", index_j );
                        if (!m_EffectTempCount.Contains(index_i))
                        {
                            m_EffectTempCount.Add(index_i);
                        }
                    }
                }
            }

            // Success and Fail send different fixed values with SetDone and play different sounds;
            // any other state sends no SetDone.
            if (_state == "GoldSword_Success")
            {
                for (index_i = 0; index_i < m_EffectTempCount.Count; index_i++)
                {
                    m_BonusBar[m_EffectTempCount[index_i]].SetGoldSword("SetDone", -666);
                }
                GameMain.GetInstance.m_SoundMgr.PlaySound((int)eSoundName.BonusGame_BigWin);
            }else if( _state == "GoldSword_Fail" )
            {
                for (index_i = 0; index_i < m_EffectTempCount.Count; index_i++)
                {
                    m_BonusBar[m_EffectTempCount[index_i]].SetGoldSword("SetDone", -987 );
                }
                GameMain.GetInstance.m_SoundMgr.PlaySound((int)eSoundName.BonusGame_MissAttack);
            }

            m_iDoneCount = 0;
        }

        public void ActiveGoldSword_StopBigAttack_Success( bool _active )
        {	//金劍大攻擊成功的特效
            m_GoldSword_StopBigAttack_SuccessFX.gameObject.SetActive(_active);
        }

        public MaxMagicMgr GetMaxMagicMgr()
        {
            return m_MaxMagicMgr;
        }

		public void ResetGrid_Sword()
        {	//重置劍聖與金劍大攻擊
            // Resets all seven bars, not only the current state's bars, then hides the success
            // effect.
            for (index_i = 0; index_i < m_BonusBar.Count; index_i++)
            {
                m_BonusBar[index_i].ResetSword();
            }
            ActiveGoldSword_StopBigAttack_Success(false);
        }
		
		public void ResetGrid_SkillAttack()
        {	//重置技能施放
            m_SkillAttackMgr.ResetSkillAttack();
        }

		private void onBarStop()
        {	//轉軸進場與退場
            m_iDoneCount++;
            // When the count reaches the current state's bar count (5 in Main), it fires
            // m_GridRunEnd with m_GridState.
            if (m_iDoneCount == GetBarCount(m_BonusMgr.NowBonusState))
            {
                m_iDoneCount = 0;

                if( m_GridRunEnd != null )
                {
                    m_GridRunEnd(m_GridState);
                }
            }
        }

		private void onBarEffectStop()
        {	//轉軸中的動畫與轉軸動畫完成的行為
            m_iDoneCount++;
            // The target is the number of distinct bars listed by the action that started this
            // round.
            if ( m_iDoneCount == m_EffectTempCount.Count )
            {
                m_iDoneCount = 0;

                // Shows the success effect and stops the music; the end is reported later by
                // onGoldSword_BigAttackEnd, not here.
                if (m_GridState == "GoldSword_Success")
                {
                    ActiveGoldSword_StopBigAttack_Success(true);
                    GameMain.GetInstance.m_SoundMgr.StopMusic((int)eMusicName.BonusGame_Effect_Pop , false );
                }
                else if (m_GridState == "GridBoom_Normal_Attack")
                {
                    // For a normal boom in Pop or Gimmick, the first round plays the attack and
                    // moves to RunMagic. The next round completed in RunMagic restores
                    // GridBoom_Normal and reports "CheckLionSpecialAttack" instead of the state.
                    m_GridState = "GridBoom_Normal_RunMagic";
                    m_BonusMgr.onPlayCharAnim("Attack");
                }
                else if (m_GridState == "GridBoom_Normal_RunMagic")
                {
                    m_GridState = "GridBoom_Normal";
                    if (m_GridEffectEnd != null)
                    {
                        m_GridEffectEnd("CheckLionSpecialAttack");
                    }
                }
                else if (m_GridState == "GridBoom_CrystalBall_Attack")
                {
                    // After the attack animation the state is restored, so the next completed
                    // round falls to the last branch and reports "GridBoom_CrystalBall".
                    m_GridState = "GridBoom_CrystalBall";
                    m_BonusMgr.onPlayCharAnim("Attack");
                }
                else if (m_GridState == "Sword_Lion_onHit")
                {
                    // Lion and Mouse work the same way: the first round plays onHit, and the next
                    // round reports the plain state.
                    m_GridState = "Sword_Lion";
                    m_BonusMgr.onPlayCharAnim("onHit");
                }
                else if (m_GridState == "Sword_Mouse_onHit")
                {
                    m_GridState = "Sword_Mouse";
                    m_BonusMgr.onPlayCharAnim("onHit");
                }
                else if (m_GridEffectEnd != null)
                {
                    m_GridEffectEnd(m_GridState);
                }
            }
        }

		private void onSkillAttackEffecEnd( int _target )
        {	//技能施放中產生的動畫
            // 999 is treated as completion; any other value is decoded in base 10, so 34 goes to
            // bar 3, slot 4.
            if (_target == 999)
            {	//完成
                if ( m_GridEffectEnd != null )
                {
                    m_GridEffectEnd( m_GridState );
                }
            }
            else
            {	//轉軸中動畫
                m_BonusBar[_target / 10].SetSkillAttack("SetIndex", _target % 10);
            }
        }

        private void onGoldSword_BigAttackEnd(string _state)
        {
            // Hides the effect only on its end state, but every state is forwarded to
            // m_GridEffectEnd.
            if (_state == "GoldSword_StopBigAttackEffect_End")
            {	//關閉 劍聖(金劍)大攻擊特效
                ActiveGoldSword_StopBigAttack_Success(false);
            }

            if (m_GridEffectEnd != null)
            {
                m_GridEffectEnd(_state);
            }
        }
		
		private int GetBarAdjust( int _bonusGameState ) {
			//雙數轉軸調整半個BarWidth寬度量
			if( GetBarCount( _bonusGameState ) % 2 == 1 ) {
				return 0;
			}
            return BarWidth / 2;
		}
		
		private int GetBarCount( int _bonusGameState )
        {	//轉軸數量
            // Any state other than Gimmick or Main, Pop included, gives 6.
            if (_bonusGameState == (int)BonusMgr.enuBonusGameState.Gimmick)
            {	//獅馬 (7軸)
                return 7;
			}else if( _bonusGameState == (int)BonusMgr.enuBonusGameState.Main )
            {	//主要 (5軸)
                return 5;
			}else{	//小遊戲 (6軸)
				return 6;
			}
		}
		
		private int GetUnitCount( int _bonusGameState , int _BarNum )
        {	//單一軸Icon數量
            // In each state the outer bars hold 6 icons, the next pair 4 and the centre bars 2.
            // For example, Gimmick bar 3 gives 2 and bar 7 gives 0, and any other state gives 0.
            if (_bonusGameState == (int)BonusMgr.enuBonusGameState.Main)
            {	//主要 (5軸)
                if( _BarNum == 0 || _BarNum == 4 )
                {
                    return 6;
                }else if( _BarNum == 1 || _BarNum == 3 )
                {
                    return 4;
                }else if( _BarNum == 2 )
                {
                    return 2;
                }
                return 0;
            }else if( _bonusGameState == (int)BonusMgr.enuBonusGameState.Pop)
            {	//新年彈餅 (6軸)
                if (_BarNum == 0 || _BarNum == 5)
                {
                    return 6;
                }
                else if (_BarNum == 1 || _BarNum == 4)
                {
                    return 4;
                }
                else if (_BarNum == 2 || _BarNum == 3)
                {
                    return 2;
                }
                return 0;
            }
            else if (_bonusGameState == (int)BonusMgr.enuBonusGameState.Gimmick)
            {	//獅馬 (7軸)
                if (_BarNum == 0 || _BarNum == 6)
                {
                    return 6;
                }
                else if (_BarNum == 1 || _BarNum == 5)
                {
                    return 4;
                }
                else if (_BarNum == 2 || _BarNum == 3 || _BarNum == 4 )
                {
                    return 2;
                }
                return 0;
            }
            return 0;
		}
	}
}
