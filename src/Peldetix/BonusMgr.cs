/*
 * Runs the bonus game round by round as a frame-driven state machine, coordinating the slot row,
 * the single slot, the character animations, board effects and lives through string callbacks
 * wired in Start. Each round loads its data, derives per-bar win data, optionally plays the Dog
 * animation and lock frame, spins both slots, and waits for both slots and the Cat action before
 * scoring after a short delay. A scoring round waits for both the icon win animation and the score
 * count, and adds a life when both TaiChi halves appear. A losing round removes a life.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


namespace Peldetix {
   

    public class BonusMgr : MonoBehaviour
    {
        /// <summary>
        /// In Idle, Update waits for a callback to drive the next step; the other states either
        /// poll flags or count frames in m_Tick.
        /// </summary>
        public enum enuBonusGameStep
        {
            Idle,
            RoundNoWinDelay_Cat,
            RoundNoWinDelay_NoCat,
            WaitSlotAnimEnd,
            WaitRunScoreEnd,
            WaitLostOneLife
        }
        public enuBonusGameStep m_eBonusGameStep;
  
        public CharactorMgr m_CharactorMgr;
        public BGSlotMgr m_BGSlotMgr;
        public BGSingleSlotMgr m_BGSingleSlotMgr;
        public BGEffectMgr m_BGEffectMgr;
        public LifeMgr m_LifeMgr;
        public LifeFlyMgr m_LifeFlyMgr;


        public int m_BonusRound;
        /// <summary>
        /// Index 0 is the round type (1 or 3 add a lock section, 2 or 3 allow the Cat action) and
        /// index 1 is the score. Index 2 is either the lock count or, without locks, the
        /// single-slot value. For types 1 and 3 the single-slot value sits at 3 + lock count, and
        /// the bar values follow it.
        /// </summary>
        public List<int> m_NowRoundData;
        /// <summary>
        /// Six entries, one per bar: the bar's value where it counts toward the win, and -1 where
        /// it does not.
        /// </summary>
        public List<int> m_WinData = new List<int>();

        /// <summary>
        /// Completion flags for the slot row, the single slot and the Cat action; WaitSlotAnimEnd
        /// advances only when all three are set.
        /// </summary>
        bool SlotEnd;
        bool SingleSlotEnd;
        bool CatActionEnd;
        /// <summary>
        /// Set by RunScoreEnd and cleared when a scoring round begins, so the round moves on only
        /// after both the score count and the icon animation are done.
        /// </summary>
        bool m_isRunScoreEnd;
        int index_i;

        /// <summary>
        /// Chooses the 38-frame or the 15-frame pause before scoring.
        /// </summary>
        bool m_HasCatAnim;
        /// <summary>
        /// Set by SetWinData when a counted bar value has hundreds digit 1 or 2; both set together
        /// grant a life.
        /// </summary>
        bool m_HasTaiChi_Yin;
        bool m_HasTaiChi_Yang;

        int m_Tick;



        /// <summary>
        /// Callbacks are wired here before any round starts. Both slot managers share OnBGSlotEnd
        /// and are told apart by their state strings.
        /// </summary>
        void Start()
        {
            m_CharactorMgr.m_BGCharAnimEnd = OnCharAnimEnd;
            m_BGSlotMgr.m_BGSlotEnd = OnBGSlotEnd;
            m_BGSingleSlotMgr.m_BGSingleSlotEnd = OnBGSlotEnd;
            m_BGEffectMgr.m_BGEffectMgrEnd = OnBGEffectMgrEnd;
            m_LifeMgr.m_LifeMgrEnd = OnLifeMgrEnd;
            m_LifeFlyMgr.m_TaiChiFlyAnimEnd = OnLifeFlyAnimEnd;
        }

        void Update()
        {
            switch (m_eBonusGameStep)
            {
                case enuBonusGameStep.Idle:
                    break;
                case enuBonusGameStep.WaitSlotAnimEnd:
                    if (SlotEnd)
                    {
                        if (SingleSlotEnd && CatActionEnd)
                        {
                            Debug.Log("兩個滾輪 + 貓都結束動畫");
                            m_Tick = 0;
                            if (m_HasCatAnim)
                                m_eBonusGameStep = enuBonusGameStep.RoundNoWinDelay_Cat;
                            else
                                m_eBonusGameStep = enuBonusGameStep.RoundNoWinDelay_NoCat;
                        }
                    }
                    break;
                case enuBonusGameStep.RoundNoWinDelay_Cat:
                    m_Tick++;
                    // A round with the Cat animation waits 38 frames before scoring, one without
                    // it 15.
                    if (m_Tick >= 38)
                    {
                        m_Tick = 0;
                        m_eBonusGameStep = enuBonusGameStep.Idle;
                        CheckSlotWin();
                    }
                    break;

                case enuBonusGameStep.RoundNoWinDelay_NoCat:
                    m_Tick++;
                    if (m_Tick >= 15)
                    {
                        m_Tick = 0;
                        m_eBonusGameStep = enuBonusGameStep.Idle;
                        CheckSlotWin();
                    }
                    break;

                case enuBonusGameStep.WaitRunScoreEnd:
                    if(m_isRunScoreEnd)
                    {
                        Debug.Log("等待分數動畫結束，進入下一步");
                        m_eBonusGameStep = enuBonusGameStep.Idle;
                        
                        // Mirrors the OnWinIconAnimEnd branch for when the score finishes after
                        // the icon animation. With both TaiChi halves the next round does not
                        // start here; it follows OnLifeFlyAnimEnd and the "Add_OneLife" callback.
                        if (m_HasTaiChi_Yin&&m_HasTaiChi_Yang)
                        {
                            Debug.Log("有蒐集到太極! 增加一條命");
                            m_BGSlotMgr.SetBGSlotIconActive(true, m_WinData);                            
                            m_LifeFlyMgr.ShowTaiChiToSlot(m_WinData, m_LifeMgr.GetLifeCount);               
                            m_BGEffectMgr.ResetBGEffectMgr();
                            m_BGEffectMgr.FadeOutBGEffectTaiChi();
                        }
                        else
                        {
                            Debug.Log("沒有蒐集到太極!");
                            m_BGSlotMgr.SetBGSlotIconActive(true, m_WinData);
                            m_BGEffectMgr.ResetBGEffectMgr();
                            m_BGEffectMgr.FadeOutBGEffectTaiChi();
                            StartBonusNewRound();

                        }
                    }
                    break;
                case enuBonusGameStep.WaitLostOneLife:
                    m_Tick++;
                    // A 30-frame pause after a lost life, before the icons are un-darkened and the
                    // next round begins.
                    if (m_Tick >= 30)
                    {
                        m_Tick = 0;
                        m_eBonusGameStep = enuBonusGameStep.Idle;

                        m_BGEffectMgr.SetIconBlack(false);
                        StartBonusNewRound();
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns every sub-manager used by the bonus to its starting state.
        /// </summary>
        public void ResetBonusMgr()
        {
            m_BGSlotMgr.SetInit();
            m_BGSingleSlotMgr.SetInit();
            m_CharactorMgr.ResetCharAnim();
            m_BGEffectMgr.ResetBGEffectMgr();
            m_BGEffectMgr.ResetBGEffectTaiChi();
            m_LifeMgr.ResetLifeMgr();
            m_LifeFlyMgr.ResetLifeFlyMgr();
        }

        public void BonusInit()
        {
            m_BGSingleSlotMgr.ResetX2X4Effect(true);
            m_BGEffectMgr.ResetBGEffectMgr();
            m_BGEffectMgr.ResetBGEffectTaiChi();

            m_CharactorMgr.CharInit();
            m_LifeMgr.BGInitLifeMgr();

        }

        public void StartBonusGame()
        {
            Debug.Log("Bonus開始");          
            // The round counter starts at 0 and StartBonusNewRound increments it first, so the
            // first fetch asks for round 1.
            m_BonusRound = 0;       
            StartBonusNewRound();
        }

        public void RunScoreEnd()
        {
            Debug.Log("BG 分數動畫結束");
            m_isRunScoreEnd = true;
        }

        /// <summary>
        /// Valid only after a round has loaded m_NowRoundData.
        /// </summary>
        public int GetNowRoundType()
        {
            return m_NowRoundData[0];
        }

        /// <summary>
        /// The TaiChi flags are cleared before SetWinData, which only ever sets them. Slot data
        /// must be set before SetLockPosData, because GetLockPos returns the list SetBGSlotData
        /// fills. The single slot's target is the units digit of the single-slot value: for {1, s,
        /// 2, a, b, 34, ...} it reads index 5 and targets 4.
        /// </summary>
        void StartBonusNewRound()
        {
            Debug.Log("BG 新的一局開始");
            m_HasTaiChi_Yin = false;
            m_HasTaiChi_Yang = false;
            m_BGSingleSlotMgr.ResetX2X4Effect(false);
            m_BonusRound++;           
            m_NowRoundData = GameMain.GetInstance.m_GameData.GetBonusRoundData(m_BonusRound);
            SetWinData();
            
            m_BGSlotMgr.SetBGSlotData(m_NowRoundData);
            m_BGEffectMgr.SetLockPosData(m_BGSlotMgr.GetLockPos());
            if (m_NowRoundData[0] == 1 || m_NowRoundData[0] == 3)
                m_BGSingleSlotMgr.SetTargetIcon(m_NowRoundData[3+m_NowRoundData[2]]%10);
            else
                m_BGSingleSlotMgr.SetTargetIcon(m_NowRoundData[2] % 10);
            CheckDogGod();
        }

        /// <summary>
        /// Only types 1 and 3 with a lock count above zero play the Dog animation; their spin then
        /// starts from "OnLockAnimEnd" after the lock frame. All other rounds spin at once.
        /// </summary>
        void CheckDogGod()
        {

            if (m_NowRoundData[0] == 1 || m_NowRoundData[0] == 3)
            {               
                Debug.Log("有犬神動作");
                if (m_NowRoundData[2] > 0)
                {
                    Debug.Log("鎖定個數: " + m_NowRoundData[2]);
                    GameMain.GetInstance.m_SoundMgr.PlaySound(49);
                    m_CharactorMgr.StartCharAnim("Dog");
                }
                else
                {
                    Debug.Log("鎖定個數0個，所以不鎖定");
                    StartBGSlotRoll();
                }
            }
            else
            {
                Debug.Log("沒有犬神動作");
                StartBGSlotRoll();
            }
        }


        /// <summary>
        /// Clears the two slot flags before starting both slots, so flags left from the last round
        /// cannot pass WaitSlotAnimEnd. CatActionEnd is set by the "CheckCatAction" callback
        /// instead.
        /// </summary>
        void StartBGSlotRoll()
        {
            Debug.Log("盤面開始轉動");
            SingleSlotEnd = false;
            SlotEnd = false;
            m_eBonusGameStep = enuBonusGameStep.WaitSlotAnimEnd;
            m_BGSlotMgr.play();
            m_BGSingleSlotMgr.play();
        }


        /// <summary>
        /// A round with a score above zero takes one of two paths. If the single-slot value's tens
        /// digit is 3 (30 to 39), the single slot's fade runs and returns "X2X4CloseeEnd";
        /// otherwise the score and the icon win animation start now. A round without a score
        /// darkens the icons and takes a life.
        /// </summary>
        void CheckSlotWin()
        {
            if (m_NowRoundData[1] > 0)
            {
                Debug.Log("有得分");
                m_isRunScoreEnd = false;
                if (m_NowRoundData[0] == 1|| m_NowRoundData[0] == 3)
                {
                    if (m_NowRoundData[3 + m_NowRoundData[2]] / 10 == 3)
                    {
                        Debug.Log("BG 分數 X2: " + m_NowRoundData[1]);
                        m_BGSingleSlotMgr.StartSingleX2FadeOutToScore();
                    }
                    else
                    {
                        Debug.Log("BG 分數: " + m_NowRoundData[1]);
                        GameMain.GetInstance.ShowScore(m_NowRoundData[1], false);
                        if (m_HasTaiChi_Yin && m_HasTaiChi_Yang)
                        {
                            m_BGEffectMgr.StartIconWin(m_WinData, true);                            
                        }
                        else
                        {
                            m_BGEffectMgr.StartIconWin(m_WinData, false);
                        }
                    }
                }
                else
                {
                    if (m_NowRoundData[2] / 10 == 3)
                    {
                        Debug.Log("BG 分數 X2: " + m_NowRoundData[1]);
                        m_BGSingleSlotMgr.StartSingleX2FadeOutToScore();
                    }
                    else
                    {
                        Debug.Log("BG 分數: " + m_NowRoundData[1]);
                        GameMain.GetInstance.ShowScore(m_NowRoundData[1], false);
                        if (m_HasTaiChi_Yin && m_HasTaiChi_Yang)
                        {
                            m_BGEffectMgr.StartIconWin(m_WinData, true);
                        }
                        else
                        {
                            m_BGEffectMgr.StartIconWin(m_WinData, false);
                        }
                    }
                    
                }
            }
            else
            {
                Debug.Log("沒得分");
                m_BGEffectMgr.SetIconBlack(true);
                GameMain.GetInstance.m_SoundMgr.PlaySound(37);                
                CheckBonusGameOver();
            }
        }


        /// <summary>
        /// OnLifeMgrEnd handles the "NextRound" and "NoLife_GameOver" results.
        /// </summary>
        void CheckBonusGameOver()
        {
            Debug.Log("減一個生命");
            m_LifeMgr.LostOneLife();
        }


        /// <summary>
        /// A bar counts when the single-slot value is 0 to 7 or 30 to 37 and the bar's units digit
        /// equals the single value's units digit; for any other single value all six bars count. A
        /// counted value with hundreds digit 1 sets Yin, and 2 sets Yang. Example: single 34 with
        /// bars {104, 5, 214, 4, 7, 24} gives {104, -1, 214, 4, -1, 24}, with both flags set.
        /// </summary>
        void SetWinData()
        {
            m_WinData.Clear();

            int _Tmp = -1;
            if (m_NowRoundData[0] == 1 || m_NowRoundData[0] == 3)
            {
                _Tmp = m_NowRoundData[3 + m_NowRoundData[2]];
                // && binds tighter than ||, so this reads as _Tmp < 8, or 30 <= _Tmp < 38.
                if (_Tmp < 8
                    || _Tmp >= 30 && _Tmp < 38)
                {
                    // Six bars are read, starting at 4 + lock count.
                    for(index_i = 0; index_i < 6; index_i++)
                    {
                        if(m_NowRoundData[3 + m_NowRoundData[2] + 1 + index_i] % 10 == _Tmp % 10)
                        {
                            m_WinData.Add(m_NowRoundData[3 + m_NowRoundData[2] + 1 + index_i]);
                            if (m_NowRoundData[3 + m_NowRoundData[2] + 1 + index_i] / 100 == 1)
                                m_HasTaiChi_Yin = true;
                            else if(m_NowRoundData[3 + m_NowRoundData[2] + 1 + index_i] / 100 == 2)
                                m_HasTaiChi_Yang = true;
                        }
                        else
                        {
                            m_WinData.Add(-1);
                        }
                    }

                }
                else
                {
                    for (index_i = 0; index_i < 6; index_i++)
                    {
                        m_WinData.Add(m_NowRoundData[3 + m_NowRoundData[2] + 1 + index_i]);
                        if (m_NowRoundData[3 + m_NowRoundData[2] + 1 + index_i] / 100 == 1)
                            m_HasTaiChi_Yin = true;
                        else if (m_NowRoundData[3 + m_NowRoundData[2] + 1 + index_i] / 100 == 2)
                            m_HasTaiChi_Yang = true;
                    }
                }
            }
            else
            {
                // Without a lock section, the single value sits at index 2 and the bar values
                // start at index 3.
                _Tmp = m_NowRoundData[2];
                if (_Tmp < 8
                    || _Tmp >= 30 && _Tmp < 38)
                {
                    for (index_i = 0; index_i < 6; index_i++)
                    {
                        if (m_NowRoundData[3 + index_i] % 10 == _Tmp % 10)
                        {
                            m_WinData.Add(m_NowRoundData[3 + index_i]);
                            if (m_NowRoundData[3 + index_i] / 100 == 1)
                                m_HasTaiChi_Yin = true;
                            else if (m_NowRoundData[3 + index_i] / 100 == 2)
                                m_HasTaiChi_Yang = true;
                        }
                        else
                        {
                            m_WinData.Add(-1);
                        }
                    }
                }
                else
                {
                    for (index_i = 0; index_i < 6; index_i++)
                    {
                        m_WinData.Add(m_NowRoundData[3 + index_i]);
                        if (m_NowRoundData[3 + index_i] / 100 == 1)
                            m_HasTaiChi_Yin = true;
                        else if (m_NowRoundData[3 + index_i] / 100 == 2)
                            m_HasTaiChi_Yang = true;
                    }
                }
            }
        




        }

        #region Call Back
        private void OnCharAnimEnd(String _state)
        {
            switch (_state)
            {
                // After the Dog animation the lock frame effect runs, and its "OnLockAnimEnd"
                // starts the spin.
                case "DogEnd":

                    Debug.Log("犬神動作結束");
                    GameMain.GetInstance.m_SoundMgr.PlaySound(50);
                    m_BGEffectMgr.StartLockUnitFrame();
                    break;
              
                // The single slot receives the tens digit of the single-slot value.
                case "ChangeSingleIcon":
                    Debug.Log("貓又準備換ICON");
                    if (m_NowRoundData[0] == 1 || m_NowRoundData[0] == 3)
                        m_BGSingleSlotMgr.ChangeSingleIcon(m_NowRoundData[3+m_NowRoundData[2]]/10);
                    else
                        m_BGSingleSlotMgr.ChangeSingleIcon(m_NowRoundData[2] / 10);
                    break;
                case "CatEnd":
                    Debug.Log("貓又動作結束");
                    GameMain.GetInstance.m_SoundMgr.PlaySound(46);
                    GameMain.GetInstance.m_SoundMgr.PlaySound(52);
                    // Releases the CatActionEnd gate of WaitSlotAnimEnd.
                    CatActionEnd = true;
                   
                    break;
            }
        }

        private void OnBGEffectMgrEnd(String _state)
        {
            switch (_state)
            {
                // Hides the icons and TaiChi overlays of the counted bars.
                case "CloseSlotIcon":
                    Debug.Log("關閉SLOTICON");
                    m_BGSlotMgr.SetBGSlotIconActive(false, m_WinData);
                    

                    break;

                case "OnLockAnimEnd":
                    Debug.Log("鎖定動畫結束");
                    StartBGSlotRoll();
                    break;
                // Whichever of this animation and RunScoreEnd finishes second moves the round on;
                // if the score is still counting, WaitRunScoreEnd takes over.
                case "OnWinIconAnimEnd":
                    Debug.Log("Icon連線動畫結束");
                    if (m_isRunScoreEnd)
                    {
                        Debug.Log("分數動畫也結束了");
                        if (m_HasTaiChi_Yin && m_HasTaiChi_Yang)
                        {
                            Debug.Log("有蒐集到太極! 增加一條命");
                            m_BGSlotMgr.SetBGSlotIconActive(true, m_WinData);
                            m_LifeFlyMgr.ShowTaiChiToSlot(m_WinData, m_LifeMgr.GetLifeCount);
                            m_BGEffectMgr.FadeOutBGEffectTaiChi();
                            m_BGEffectMgr.ResetBGEffectMgr();
                        }
                        else
                        {
                            Debug.Log("沒有蒐集到太極!");
                            m_BGSlotMgr.SetBGSlotIconActive(true, m_WinData);
                            m_BGEffectMgr.ResetBGEffectMgr();
                            m_BGEffectMgr.FadeOutBGEffectTaiChi();
                            StartBonusNewRound();
                        }
                    }
                    else
                    {
                        Debug.Log("分數動畫還沒結束，進入等待");
                        m_eBonusGameStep = enuBonusGameStep.WaitRunScoreEnd;


                    }


                    break;
                
            }
        }

        private void OnBGSlotEnd(String _state)
        {
            switch (_state)
            {
                case "BGSlotRollEnd":
                    Debug.Log("下方滾輪動畫結束");
                    GameMain.GetInstance.m_SoundMgr.StopMusic(9);
                    
                    m_BGEffectMgr.CloseLockFrameAnim();
                    // Marks the row as done for WaitSlotAnimEnd.
                    SlotEnd = true;
                    break;
                // The Cat action runs only on types 2 and 3 with a score; otherwise CatActionEnd
                // is set at once, so WaitSlotAnimEnd is not held up.
                case "CheckCatAction":
                    if (m_NowRoundData[0] == 2 || m_NowRoundData[0] == 3)
                    {
                        
                        Debug.Log("有貓又動作");
                        if (m_NowRoundData[1] > 0)
                        {
                            Debug.Log("這局也有得分");
                            CatActionEnd = false;
                            m_HasCatAnim = true;
                            GameMain.GetInstance.m_SoundMgr.PlaySound(51);                       
                            m_CharactorMgr.StartCharAnim("Cat");
                        }
                        else
                        {
                            Debug.Log("這局沒得分，不演貓又");
                            m_HasCatAnim = false;
                            CatActionEnd = true;
                        }
                            
                    }
                    else
                    {
                        m_HasCatAnim = false;
                        CatActionEnd = true;
                        Debug.Log("沒有貓又動作");
                    }
                    break;
                case "BGSingleSlotEnd":
                    Debug.Log("單一滾輪動畫結束");

                    SingleSlotEnd = true;
                    break;

                // Continues the tens-digit-3 path: starts the icon win animation and shows the
                // score with 2 when the single slot's target icon is 9, and with 1 otherwise.
                case "X2X4CloseeEnd":
                    Debug.Log("單一滾輪的X2X4淡出完，準備跑分");
                    if (m_HasTaiChi_Yin && m_HasTaiChi_Yang)
                    {
                        m_BGEffectMgr.StartIconWin(m_WinData, true);
                    }
                    else
                    {
                        m_BGEffectMgr.StartIconWin(m_WinData, false);
                    }

                    if (m_BGSingleSlotMgr.GetSingleTargetIcon == 9)                                  
                        GameMain.GetInstance.ShowScore(m_NowRoundData[1], false, 2);             
                    else                   
                        GameMain.GetInstance.ShowScore(m_NowRoundData[1], false, 1);
                
                    break;
                    
            }
        }

        /// <summary>
        /// The added life comes back as "Add_OneLife", which starts the next round.
        /// </summary>
        private void OnLifeFlyAnimEnd()
        {
            Debug.Log("太極合體完畢!增加一個生命");
            m_LifeMgr.AddOneLife();
        }

        private void OnLifeMgrEnd(String _state)
        {
            switch (_state)
            {
                case "NoLife_GameOver":
                    Debug.Log("沒生命了，結束動畫");
                    // Game over clears the single slot's X2X4 effect before ending the bonus.
                    m_BGSingleSlotMgr.ResetX2X4Effect(false);
                    GameMain.GetInstance.BonusGameOver();
                    break;
                case "NextRound":
                    Debug.Log("扣完一個生命，新的一盤");
                    // Update waits 30 frames in WaitLostOneLife before the next round.
                    m_eBonusGameStep = enuBonusGameStep.WaitLostOneLife;
                    m_Tick = 0;
                    break;

                case "Add_OneLife":
                    Debug.Log("增加完一個生命，新的一盤");
                    StartBonusNewRound();
                    break;

            }
        }

        #endregion
    }
}
