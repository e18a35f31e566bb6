/*
 * Runs a bonus game as a three-step state machine (INIT, PLAY, OVER) that feeds round data one
 * round at a time to a Selector and raises an event when the rounds run out. SetBonusGameInit
 * starts it. It enters INIT, which resets the selector, and it builds one Round per round-data
 * entry. Each Round precomputes the ball values shown in five columns. Update then polls the
 * selector: SETDATA moves INIT to PLAY, and each finished round re-enters PLAY to advance the
 * index. Once the index passes the last entry, OVER tears down the selector row and notifies
 * subscribers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game41
{
    public class BonusGame : MonoBehaviour 
    {
        private enum enuGameStep
        {
            INIT,
            PLAY,
            OVER
        }  
        public bool m_bIsAutoPlay = false;
        /// <summary>
        /// Starts in INIT, but Update only moves on once the selector reports SETDATA.
        /// </summary>
        private enuGameStep m_eGameStep = enuGameStep.INIT;
        public GameCenter m_GameCenter = null;
        public delegate void BonusGameOver();

        public event BonusGameOver m_BonusGameOver;

        public Selector m_Selector = null;

        /// <summary>
        /// -1 means no round has started yet, because PLAY increments before it reads, so the first
        /// PLAY uses entry 0.
        /// </summary>
        private int RoundDataIndex = -1;
        /// <summary>
        /// Polls once per frame. OVER has no case here, so the component idles after the last round
        /// until SetBonusGameInit is called again.
        /// </summary>
        void Update()
        {
            switch (m_eGameStep)
            {
            case enuGameStep.INIT:
                if(m_Selector.m_enuStatus == Selector.enuStatus.SETDATA)
                    SwitchBonusGameStep(enuGameStep.PLAY);
                    break;
            case enuGameStep.PLAY:
                    if (m_Selector.m_bIsRoundOver) 
                    {
                        
                        // Re-entering PLAY is how the next round starts, since SwitchBonusGameStep
                        // increments RoundDataIndex on every PLAY entry.
                        SwitchBonusGameStep(enuGameStep.PLAY);                        
                    }                        
                    break;
            }
        }

        /// <summary>
        /// Stores the new step first and then runs its entry actions. Because PLAY can recurse into
        /// OVER, m_eGameStep ends as OVER when the rounds are exhausted.
        /// </summary>
        private void SwitchBonusGameStep(enuGameStep e_eGameStep)
        {
            m_eGameStep = e_eGameStep;
            switch (e_eGameStep)
            {
                case enuGameStep.INIT:   
                    RoundDataIndex = -1;    
                    m_Selector.SetSelectorInit();
                    SoundMgr.m_Instance.PlaySound(13);
                    break;
                case enuGameStep.PLAY:                                        
                    RoundDataIndex++;
                    // With three rounds, indexes 0, 1 and 2 start rounds and the fourth PLAY entry
                    // (index 3) goes to OVER. An empty list goes to OVER on the first PLAY.
                    if (RoundDataIndex < m_GameCenter.m_MainGameData._BonusGameData._RoundDataList.Count)
                    {
                        m_Selector.SetSelectStart(RoundDataIndex, m_GameCenter.m_MainGameData._BonusGameData._RoundDataList[RoundDataIndex]);
                    }
                    else
                    {
                        SwitchBonusGameStep(enuGameStep.OVER);
                    }
                    break;
                case enuGameStep.OVER:
                    SoundMgr.m_Instance.PlaySound(22);
                    m_Selector.DesstorySelectRow();
                    // Raises the event only when a handler is subscribed.
                    if (m_BonusGameOver != null)
                    {
                        this.m_BonusGameOver();                        
                    }
                    break;
            }
        }

        /// <summary>
        /// INIT must run first so RoundDataIndex is back at -1. m_RoundList is cleared and rebuilt
        /// from the same list PLAY reads, so its indexes line up with the round indexes. Each call
        /// creates new Round objects and therefore new random ball values.
        /// </summary>
        public void SetBonusGameInit(bool e_bIsAutoPlay)
        {
            this.m_bIsAutoPlay = e_bIsAutoPlay;
            SwitchBonusGameStep(enuGameStep.INIT);
            m_Selector.m_BonusAutoTimer.Init();
            m_RoundList.Clear();

            for(int i = 0;i<m_GameCenter.m_MainGameData._BonusGameData._RoundDataList.Count;i++)
            {
                Round obj = new Round(m_GameCenter.m_MainGameData._BonusGameData._RoundDataList[i],
                    m_GameCenter.m_MainGameData._BonusGameData._RoundDataList[i]._Money);
                m_RoundList.Add(obj);
            }
        }

        /// <summary>
        /// Sentinel values stored in BallResult in place of a rate value to mark special balls.
        /// They lie outside the range of the rate entries these sentinels stand beside.
        /// </summary>
        public static int BonusBallResultIndex_UnLock = 101;
        public static int BonusBallResultIndex_LevelUp = 102;
        public static int BonusBallResultIndex_LevelMax = 103;
        public static int BonusBallResultIndex_GameOver = 104;

        public List<Round> m_RoundList = new List<Round>();

        public class Round
        {
            /// <summary>
            /// Set to 1 for a column whose result is a level-up. This stops the later random
            /// level-up decoy for that column.
            /// </summary>
            public byte[] hasLevelUp = new byte[5];
            public long m_iRoundMoney = 0;
            public long[] m_TargetNumber = new long[5];
            /// <summary>
            /// Indexed [column 0–4][slot 0–5]. Slot 0 holds the decided outcome and slots 1–5 hold
            /// filler values.
            /// </summary>
            public long[][] BallResult = new long[5][]
            {
                new long[6], new long[6], new long[6], new long[6], new long[6]
            };
            public bool m_bHasScore = false;
            public bool m_bHasGameOver = false;
            public bool m_bHasMaxLevel = false;
            public bool m_bHasUnLock = false;
            public bool m_bHasLevelUp = false;

            public Round(MainGameData.BonusGameRoundData _BonusGameRoundData, long e_iRoundMoney)
            {
                m_iRoundMoney = e_iRoundMoney;
                m_bHasScore = false;
                m_bHasGameOver = false;
                m_bHasMaxLevel = false;
                m_bHasUnLock = false;
                m_bHasLevelUp = false;
                // Columns whose level is 0 keep all zeros, because the loop below skips them.
                for(int i=0;i<hasLevelUp.Length;i++)
                {
                    hasLevelUp[i] = 0;
                    m_TargetNumber[i] = 0;
                    for (int j = 0; j < BallResult[i].Length; j++)
                        BallResult[i][j] = 0;
                }
                Check = false;
                for(int i=0;i<5;i++)
                {
                    if (_BonusGameRoundData._Level[i] > 0)
                    {                       
                        // Unity's integer Random.Range excludes its max, so a default target is
                        // drawn from the first three rate entries, or from the first four at max
                        // level.
                        if (_BonusGameRoundData._Level[i] < MainGameData.BonusMaxLevel)
                            m_TargetNumber[i] = MainGameData.BonusGameLevelRate[_BonusGameRoundData._Level[i] - 1][Random.Range(0, 3)];
                        else
                        {
                            m_TargetNumber[i] = MainGameData.BonusGameLevelRate[_BonusGameRoundData._Level[i] - 1][Random.Range(0, 4)];
                        }
                            
                        if (_BonusGameRoundData._Result[i] <= MainGameData.BonusResult_NotGet4)
                        {
                            // k = (Result-1)/2 picks the rate entry and overrides the random
                            // target. For example, Result 4 gives k = 1, so the target is the
                            // level's rate[1].
                            m_TargetNumber[i] = MainGameData.BonusGameLevelRate[_BonusGameRoundData._Level[i] - 1][(_BonusGameRoundData._Result[i] - 1) / 2];
                            // An even offset (Result 1, 3, 5, 7) is a miss and an odd offset
                            // (Result 2, 4, 6, 8) is a score.
                            switch ((_BonusGameRoundData._Result[i] - 1) % 2)
                            {
                                case 0:
                                    // For a miss, slot 0 gets a different entry than the target.
                                    // With k = 1 it takes rate[(2+r)%3] for r in 0..1, which is
                                    // rate[2] or rate[0] and never rate[1]. With k = 3 it wraps
                                    // over four entries and gives one of rate[0..2].
                                    if ((_BonusGameRoundData._Result[i] - 1) / 2 == 3)
                                        BallResult[i][0] = MainGameData.BonusGameLevelRate[_BonusGameRoundData._Level[i] - 1][((_BonusGameRoundData._Result[i] - 1) / 2 + 1 + Random.Range(0, 3)) % 4];
                                    else
                                        BallResult[i][0] = MainGameData.BonusGameLevelRate[_BonusGameRoundData._Level[i] - 1][((_BonusGameRoundData._Result[i] - 1) / 2 + 1 + Random.Range(0, 2)) % 3];
                                    break;
                                default:
                                    m_bHasScore = true;
                                    // A score puts the target value itself in slot 0.
                                    BallResult[i][0] = MainGameData.BonusGameLevelRate[_BonusGameRoundData._Level[i] - 1][(_BonusGameRoundData._Result[i] - 1) / 2];
                                    break;
                            }
                        }
                        else if (_BonusGameRoundData._Result[i] <= MainGameData.BonusResult_UnLock7)
                        {
                            m_bHasUnLock = true;
                            BallResult[i][0] = BonusBallResultIndex_UnLock;
                        }
                        else if (_BonusGameRoundData._Result[i] == MainGameData.BonusResult_LevelUp)
                        {
                            m_bHasLevelUp = true;
                            hasLevelUp[i] = 1;
                            BallResult[i][0] = BonusBallResultIndex_LevelUp;
                        }
                        else if (_BonusGameRoundData._Result[i] == MainGameData.BonusResult_LevelMax)
                        {
                            m_bHasMaxLevel = true;
                            BallResult[i][0] = BonusBallResultIndex_LevelMax;
                        }
                        else if (_BonusGameRoundData._Result[i] == MainGameData.BonusResult_GameOver)
                        {
                            m_bHasGameOver = true;
                            BallResult[i][0] = BonusBallResultIndex_GameOver;
                    }
                        // Fillers draw from four entries when k is 3, otherwise from three. This
                        // also runs for the special results, using their own k.
                        for (int j = 1; j < 6; j++)
                        {
                            if ((_BonusGameRoundData._Result[i] - 1) / 2 == 3)
                            {
                                BallResult[i][j] = MainGameData.BonusGameLevelRate[_BonusGameRoundData._Level[i] - 1][Random.Range(0, 4)];
                            }
                            else
                            {                                
                                BallResult[i][j] = MainGameData.BonusGameLevelRate[_BonusGameRoundData._Level[i] - 1][Random.Range(0, 3)];
                            }
                        }
                    }
                }

                // 30% chance of one unlock decoy in a random column (0–4, whatever its level) and
                // filler slot (1–5), never in slot 0. It is skipped when column 0 is at max level,
                // column 4 is in use, or the round already unlocks.
                if (_BonusGameRoundData._Level[0] != MainGameData.BonusMaxLevel
                    && _BonusGameRoundData._Level[4] == 0
                    && m_bHasUnLock==false)
                {
                    if (Random.Range(0, 100) < 30)
                    {
                        int n = Random.Range(0, 5);
                        int m = Random.Range(0, 5) + 1;
                        BallResult[n][m] = BonusBallResultIndex_UnLock;
                    }
                }

                // The same kind of decoy for max level. A later decoy can overwrite an earlier one
                // if they land in the same slot.
                if (_BonusGameRoundData._Level[0] != MainGameData.BonusMaxLevel
                    && m_bHasMaxLevel == false)
                {
                    if (Random.Range(0, 100) < 30)
                    {
                        int n = Random.Range(0, 5);
                        int m = Random.Range(0, 5) + 1;
                        BallResult[n][m] = BonusBallResultIndex_LevelMax;
                    }
                }

                if (m_bHasGameOver == false)
                {
                    if (Random.Range(0,100) < 30)
                    {
                        int n = Random.Range(0, 5);
                        int m = Random.Range(0, 5) + 1;
                        BallResult[n][m] = BonusBallResultIndex_GameOver;
                    }
                }

                // This runs after every decoy, so a hit value written here can replace a decoy.
                // Max-level columns are skipped entirely.
                for(int i=0;i<5;i++)
                {                    
                    if(_BonusGameRoundData._Level[i]>0 && _BonusGameRoundData._Level[i] < MainGameData.BonusMaxLevel)
                    {
                        if (hasLevelUp[i] == 0)
                        {
                            // 5% level-up decoy, only for levels at least two below max and only
                            // when this column's real result is not a level-up.
                            if(Random.Range(0,100) < 5 && _BonusGameRoundData._Level[i] < MainGameData.BonusMaxLevel - 1)
                            {
                                int m = Random.Range(0, 5) + 1;
                                BallResult[i][m] = BonusBallResultIndex_LevelUp;
                            }
                        }

                        // For a scoring result, makes sure at least one filler also shows the
                        // target value. If none does, a random filler slot is overwritten.
                        if(_BonusGameRoundData._Result[i] <= MainGameData.BonusResult_NotGet4 && (_BonusGameRoundData._Result[i] - 1) % 2 == 1)
                        {
                            Check = false;
                            for (int j = 1; j < 6; j++)
                            {
                                if (BallResult[i][j] == MainGameData.BonusGameLevelRate[_BonusGameRoundData._Level[i] - 1][(_BonusGameRoundData._Result[i] - 1) / 2])
                                {
                                    Check = true;
                                    // Setting j to 6 ends the search at the first match.
                                    j = 6;
                                }
                            }
                            if (!Check) BallResult[i][Random.Range(0, 5) + 1] = MainGameData.BonusGameLevelRate[_BonusGameRoundData._Level[i] - 1][(_BonusGameRoundData._Result[i] - 1) / 2];
                        }
                    }
                }
            }
            /// <summary>
            /// Scratch flag for the filler search above. It keeps its last value after
            /// construction.
            /// </summary>
            public bool Check = false;
        }
    }
}
