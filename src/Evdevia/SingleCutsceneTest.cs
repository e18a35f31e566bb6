/*
 * Drives a GameManager by hand to preview one cutscene at a time, taking the place of a server
 * connection. Start fills the popups from CutsceneDB's children, and the change handlers keep the
 * cutscene list and mSelectedCutName current. SendGameBet turns the selected name, the four
 * argument rows and the toggles into a RoundData and starts a game. SendGameResult builds a
 * ResultData from the prize, ends the game and can move on to the next cutscene. mBonusScore and
 * mBonusRound carry totals between rounds, so bonus endings can show what the earlier bonus rounds
 * paid.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using PachiSlot;
using PachiSlot.CutsceneTool;
using History = PachiSlot.History;


namespace Evdevia
{
    public class SingleCutsceneTest : MonoBehaviour, IGameConnection
    {
        public GameManager GameManager
        {
            get { return mGameManager; }
            set { mGameManager = value; }
        }

        public CGameControlMgr_Pachi ControlPanel;

        public CCutsceneDB CutsceneDB;
        public UIPopupList PrizeList;
        public UIPopupList TypeList;
        public UIPopupList CutsceneList;
        /// <summary>
        /// Slot i pairs ArgNames[i] with ArgValues[i]; SendGameBet reads exactly four slots, so
        /// both arrays need at least four entries.
        /// </summary>
        public UIPopupList[] ArgNames = new UIPopupList[4];
        public UIInput[] ArgValues = new UIInput[4];
        public UIToggle AutoSelectNext;
        public UIToggle Omen;
        public UIToggle Reminder;
        public UIToggle Catcher;

        private Dictionary<string, List<string>> mCutsceneRoot;
        private GameManager mGameManager;
        private string mSelectedCutName;
        /// <summary>
        /// These objects are reused for every round and cleared with Reset before they are
        /// refilled.
        /// </summary>
        private RoundData mRoundData = new RoundData();
        private ResultData mResultData = new ResultData();
        /// <summary>
        /// Running totals of the bonus rounds played and the score won since the last bonus entry
        /// or normal game.
        /// </summary>
        private int mBonusScore;
        private int mBonusRound;

        public void RecvInit(Byte[] data)
        {
        }

        public void RecvData(Byte[] data)
        {
        }

        void Start()
        {
            EventDelegate.Add(TypeList.onChange, OnSelectedType);
            EventDelegate.Add(CutsceneList.onChange, OnSelectedCutscene);

            InitCutsceneRoot();
            foreach (string key in mCutsceneRoot.Keys)
            {
                TypeList.items.Add(key);
            }
            // This uses the raw name of the first type child, which matches a key only if that
            // type has children and was not split into tabs.
            TypeList.value = CutsceneDB.transform.GetChild(0).name;

            PrizeList.items.Add(Prize.NONE_PRIZE.ToString());
            PrizeList.items.Add(Prize.REPLAY.ToString());
            PrizeList.items.Add(Prize.WATERMELON.ToString());
            PrizeList.items.Add(Prize.RED_SEVEN_BONUS.ToString());
            PrizeList.items.Add(Prize.BLUE_SEVEN_BONUS.ToString());
            PrizeList.items.Add(Prize.BLACK_BAR_BONUS.ToString());
            PrizeList.items.Add(Prize.BELL.ToString());
            PrizeList.items.Add(Prize.CHERRY_2_SCORE.ToString());
            PrizeList.items.Add(Prize.CHERRY_4_SCORE.ToString());
            PrizeList.value = PrizeList.items[0];
        }

        private void InitCutsceneRoot()
        {
            mCutsceneRoot = new Dictionary<string, List<string>>();
            Transform cutRoot = CutsceneDB.transform;
            // Groups cutscene names by their type child, with at most 20 per popup entry. When a
            // list reaches 20, later names go under a new key built from the current key, so 45
            // children of "Foo" give "Foo" (20), "Foo (2)" (20) and "Foo (2) (3)" (5). A type with
            // no children never gets a key and does not appear in TypeList.
            for (int i = 0, imax = cutRoot.childCount; i < imax; ++i)
            {
                Transform typeRoot = cutRoot.GetChild(i);
                string typeName = typeRoot.name;
                int childcount = typeRoot.childCount;
                int tabNo = 1;

                for (int j = 0; j < childcount; ++j)
                {
                    if (!mCutsceneRoot.ContainsKey(typeName))
                    {
                        mCutsceneRoot.Add(typeName, new List<string>());
                    }

                    var cutList = mCutsceneRoot[typeName];
                    // Cutscene children are listed without "Cut", so "CutA_01" shows as "A_01".
                    cutList.Add(typeRoot.GetChild(j).name.Replace("Cut", string.Empty));
                    if (cutList.Count >= 20)
                    {
                        ++tabNo;
                        typeName = string.Format("{0} ({1})", typeName, tabNo);
                    }                    
                }
            }
        }

        private void OnSelectedType()
        {
            CutsceneList.items.Clear();
            // Changing the type rebuilds CutsceneList and selects its first entry, which runs
            // OnSelectedCutscene through the list's change event.
            if (mCutsceneRoot.ContainsKey(TypeList.value))
            {
                var list = mCutsceneRoot[TypeList.value];
                int count = list.Count;
                for (int i = 0; i < count; ++i)
                {
                    CutsceneList.items.Add(list[i]);
                }
                if (count > 0)
                {
                    CutsceneList.value = list[0];
                }
            }
        }

        private void OnSelectedCutscene()
        {
            mSelectedCutName = CutsceneList.value;
            if (string.IsNullOrEmpty(mSelectedCutName))
            {
                // An empty selection falls back to the normal-game cutscene "A_01".
                mSelectedCutName = "A_01";
            }
        }

        public void OnEnable()
        {
            InitializationData init = new InitializationData();
            init.MachineNo = 999;
            init.BetRatio = 100;

            // Without a GameManager assigned, enabling does nothing; otherwise the state is reset
            // and re-initialised with machine 999 and bet ratio 100.
            if (mGameManager != null)
            {
                mGameManager.ResetSate();
                mGameManager.InitState(init);
            }
        }

        void RandomData(History.GenericData data)
        {
            // Fills history data with plausible random totals. With random = 300000, bb falls
            // between 1000 and 3000 and sb between 500 and 750; pay score is three times their
            // sum, and total win is both bonus scores plus 1.2 × random.
            int random = UnityEngine.Random.Range(0, 999999);
            int bb = (int)(random / UnityEngine.Random.Range(100f, 300f));
            int sb = (int)(random / UnityEngine.Random.Range(400f, 600f));

            data.TotalPayScore = (random + bb + sb) * 3;
            data.TotalBBRounds = bb;
            data.TotalBBScore = bb * UnityEngine.Random.Range(10, 30) * 12;
            data.TotalSBRounds = sb;
            data.TotalSBScore = sb * UnityEngine.Random.Range(40, 80) * 12;
            data.BonusMaxRounds = UnityEngine.Random.Range(10, 60);
            data.BonusMaxScore = UnityEngine.Random.Range(10, 60) * 12;
            data.TotalNormalRounds = random;
            data.TotalWinScore = (int)(data.TotalBBScore + data.TotalSBScore + random * 1.2f);
        }

        public void SendGameBet()
        {
            mRoundData.Reset();
            // Names containing "Y" play directly on the bet, and any argument row set to "None" is
            // skipped.
            if (mSelectedCutName.Contains("Y"))
            {
                mRoundData.BetArgument.CutsceneName = mSelectedCutName;
                for (int i = 0; i < 4; ++i)
                {
                    string key = ArgNames[i].value;
                    int value;
                    if (!int.TryParse(ArgValues[i].value, out value))
                    {
                        value = 0;
                    }
                    if (!key.Equals("None"))
                    {
                        mRoundData.BetArgument.AddExtraArg(key, value);
                    }
                }
            }
            else if (!IsBonus(mSelectedCutName))              // 일반게임
            {
                // A normal game always bets with "A_01" and plays the selected cutscene at start,
                // with the arguments on the start side; it also ends any running bonus tally.
                mRoundData.BetArgument.CutsceneName = "A_01";
                mRoundData.StartArgument.CutsceneName = mSelectedCutName;

                for (int i = 0; i < 4; ++i)
                {
                    string key = ArgNames[i].value;
                    int value;
                    if (!int.TryParse(ArgValues[i].value, out value))
                    {
                        value = 0;
                    }
                    if (!key.Equals("None"))
                    {
                        mRoundData.StartArgument.AddExtraArg(key, value);
                    }
                }
                mBonusScore = 0;
                mBonusRound = 0;
            }
            else                       // 보너스 게임
            {
                // In the bonus branch every row is passed, including keys equal to "None".
                mRoundData.BetArgument.CutsceneName = mSelectedCutName;
                for (int i = 0; i < 4; ++i)
                {
                    string key = ArgNames[i].value;
                    int value;
                    if (!int.TryParse(ArgValues[i].value, out value))
                    {
                        value = 0;
                    }
                    mRoundData.BetArgument.AddExtraArg(key, value);
                }

                // A "Z0" name starts a new bonus, so the tallies restart from zero.
                if (IsBonusEntry(mSelectedCutName))
                {
                    mRoundData.IsBonusEntry = true;
                    mBonusScore = 0;
                    mBonusRound = 0;
                }
                else if (IsBonusEnding(mSelectedCutName))
                {
                    // For a "K" ending, the accumulated score and round count are injected unless
                    // an argument row already supplies them; TotalBonusScore is set only when the
                    // score was not supplied by hand.
                    bool bonusScoreInArg = false;
                    bool bonusRoundInArg = false;
                    for (int i = 0, imax = ArgNames.Length; i < imax; ++i)
                    {
                        string name = ArgNames[i].value;
                        if (name == Constant.StringValue.BONUS_SCORE_NUMBER)
                        {
                            bonusScoreInArg = true;
                        }
                        if (name == Constant.StringValue.BONUS_ROUND_NUMBER)
                        {
                            bonusRoundInArg = true;
                        }
                    }

                    if (!bonusScoreInArg)
                    {
                        mRoundData.BetArgument.AddExtraArg(Constant.StringValue.BONUS_SCORE_NUMBER, mBonusScore);
                    }
                    if (!bonusRoundInArg)
                    {
                        mRoundData.BetArgument.AddExtraArg(Constant.StringValue.BONUS_ROUND_NUMBER, mBonusRound);
                    }
                    if (!bonusScoreInArg)
                    {
                        mRoundData.TotalBonusScore = mBonusScore;
                    }
                }
                else
                {
                    mRoundData.TotalBonusScore = mBonusScore;                    
                }
            }

            // The omen flag is always sent, as 1 or 0.
            if (Omen.value)
            {
                mRoundData.StartArgument.AddExtraArg(Constant.StringValue.Omen, 1);
            }
            else
            {
                mRoundData.StartArgument.AddExtraArg(Constant.StringValue.Omen, 0);
            }

            // The popup holds only Prize names written in Start, so Enum.Parse maps the text back
            // to its value.
            mRoundData.GamePrize = (Prize)Enum.Parse(typeof(Prize), PrizeList.value);
            mRoundData.ShouldActiveReminder = Reminder.value;
            mRoundData.ShouldActiveCatcher = Catcher.value;
            mGameManager.StartGame(mRoundData);
        }

        /// <summary>
        /// A name is a bonus cutscene only if it contains none of A–F or Y; "K03" counts as bonus,
        /// "A_01" does not.
        /// </summary>
        bool IsBonus(string cutName)
        {
            if (cutName.Contains("A")) return false;
            if (cutName.Contains("B")) return false;
            if (cutName.Contains("C")) return false;
            if (cutName.Contains("D")) return false;
            if (cutName.Contains("E")) return false;
            if (cutName.Contains("F")) return false;
            if (cutName.Contains("Y")) return false;
            return true;
        }

        bool IsBonusEntry(string cutName)
        {
            if (cutName.Contains("Z0")) return true;
            return false;
        }

        bool IsBonusEnding(string cutName)
        {
            if (cutName.Contains("K")) return true;
            return false;
        }

        public void SendGameResult(Prize prize, int[] stopLocation)
        {
            mResultData.Reset();

            // Win score comes from the fixed table in GetPrizeScore, so it ignores stopLocation.
            mResultData.WinScore = GetPrizeScore(prize);
            // RentetiaScore is the panel's current value; the win is multiplied by 100 before it is
            // added.
            mResultData.FinalRentetiaScore = ControlPanel.RentetiaScore + mResultData.WinScore * 100;
            mResultData.IsReplay = prize == Prize.REPLAY;
            mResultData.IsValidGame = true;
            mResultData.IsBonusStarted = false;
            mResultData.ShouldUpdateHistory = true;

            // Only bonus rounds that are neither entry nor ending add to the tallies and mark the
            // bonus as started.
            if (IsBonus(mSelectedCutName))
            {
                if (!IsBonusEntry(mSelectedCutName))
                {
                    if (!IsBonusEnding(mSelectedCutName))
                    {
                        ++mBonusRound;
                        mBonusScore += mResultData.WinScore;
                        mResultData.IsBonusStarted = true;
                    }
                }
            }

            GameManager.EndGame(mResultData);

            // Moves to the next cutscene, and after the last one moves to the next type and wraps
            // to the first type. Changing TypeList repopulates CutsceneList before index 0 is
            // chosen; with 3 cutscenes selected at index 2, the next index 3 wraps to 0 of the
            // next type.
            if (AutoSelectNext.value)
            {
                int nextCutIndex = CutsceneList.items.IndexOf(mSelectedCutName) + 1;
                if (nextCutIndex >= CutsceneList.items.Count)
                {
                    nextCutIndex = 0;
                    int nextTypeIndex = TypeList.items.IndexOf(TypeList.value) + 1;
                    if (nextTypeIndex >= TypeList.items.Count) nextTypeIndex = 0;
                    TypeList.value = TypeList.items[nextTypeIndex];
                }
                CutsceneList.value = CutsceneList.items[nextCutIndex];
            }
        }

        private int GetPrizeScore(Prize prize)
        {
            // The three bonus prizes each score 3; REPLAY and any unlisted prize score 0.
            switch (prize)
            {
                case Prize.BELL: return 10;
                case Prize.CHERRY_2_SCORE: return 2;
                case Prize.CHERRY_4_SCORE: return 4;
                case Prize.WATERMELON: return 5;
                case Prize.REPLAY: return 0;
                case Prize.BLACK_BAR_BONUS:
                case Prize.BLUE_SEVEN_BONUS:
                case Prize.RED_SEVEN_BONUS: return 3;
                default: return 0;
            }
        }
    }
}
