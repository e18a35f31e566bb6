/*
 * Holds the bonus game's shared data: enums for foods, eating speeds and wheel prizes,
 * serializable structs for one animal's actions, per-animal results and the wheel payout, and
 * tables of score, satiety and time values. Byte decoders turn raw packet values into enum
 * members, and lookup methods turn those members into numbers that DramaSolver adds up into a
 * GameInfo. The other static methods only build text logs from a GameInfo or from drama arrays.
 * GetTestDramaLog reads the static IsError flag, which GetCheck sets just before.
 */
using System;
using UnityEngine;
using UniRx;
using Game60.BonusGame;

namespace Game60.BonusGame
{
    public class BonusData
    {
        /// <summary>
        /// Foods an animal can eat; GetFood returns NONE for any byte above 7.
        /// </summary>
        public enum EFood
        {
            NONE,
            GOLD_APPLE,
            CARROT,
            CORN,
            EGGPLANT,
            POTATO,
            TOMATO,
            CABBAGE,
            PUMPKIN
        }

        /// <summary>
        /// The enum runs from fast to slow, while GetSpeed maps byte 0 to SLOW and byte 2 to FAST.
        /// </summary>
        public enum ESpeed
        {
            NONE,
            FAST,
            NORMAL,
            SLOW
        }

        /// <summary>
        /// Wheel prizes: five multipliers, four single animals and one that covers all animals;
        /// GetWheelUnit returns NONE for any byte above 9.
        /// </summary>
        public enum EWheelUnit
        {
            NONE,
            MULTI_1,
            MULTI_2,
            MULTI_3,
            MULTI_4,
            MULTI_5,
            ANIMAL_1,
            ANIMAL_2,
            ANIMAL_3,
            ANIMAL_4,
            ANIMAL_All,
        }

        /// <summary>
        /// Wheel payout for the player: iPlayer is the player's animal slot (-1 if none), iBaseWin
        /// holds the score or scores that are added or multiplied, and iTotalWin is the final
        /// payout.
        /// </summary>
        [Serializable]
        public struct WheelResultInfo
        {
            public int iPlayer;
            public int iRank;
            public EWheelUnit eWin;
            public int[] iBaseWin;
            public int iTotalWin;
        }

        /// <summary>
        /// One animal's final standing; iRank counts the animals with a strictly higher score, so 0
        /// is first place and tied animals share a rank.
        /// </summary>
        [Serializable]
        public struct ResultInfo
        {
            public int iRank;
            public int iScore;
            public bool bIsPlayer;

            /// <summary>
            /// True for rank 0; with ties, more than one animal can be champion.
            /// </summary>
            public bool IsChampion()
            {
                return iRank == 0;
            }
        }

        /// <summary>
        /// One animal's actions in order; each ActionInfo carries the running totals up to that
        /// step.
        /// </summary>
        [Serializable]
        public struct AnimalDrama
        {
            public ActionInfo[] drama;

            /// <summary>
            /// The last action's iNowScore is the running total, so it is the animal's final score;
            /// a null array gives 0, and a non-null array must have at least one entry.
            /// </summary>
            public int GetLastScore()
            {
                int totalScore = 0;

                if (drama != null)
                {
                    totalScore = drama[drama.Length - 1].iNowScore;
                }

                return totalScore;
            }
        }

        /// <summary>
        /// Full result of one bonus round; drama, rank and resultInfo are indexed by the same
        /// animal slot.
        /// </summary>
        [Serializable]
        public struct GameInfo
        {
            public AnimalDrama[] drama;
            public int[] rank;
            public ResultInfo[] resultInfo;
            public WheelResultInfo wheelResultInfo;

            /// <summary>
            /// Returns the rank of the first entry flagged as the player, or -1 when none is;
            /// resultInfo must not be null.
            /// </summary>
            public int GetPlayerRank()
            {
                int playerRank = -1;

                for (int i = 0; i < resultInfo.Length; i++)
                {
                    if (resultInfo[i].bIsPlayer)
                    {
                        playerRank = resultInfo[i].iRank;
                        break;
                    }
                }

                return playerRank;
            }
        }

        /// <summary>
        /// One step of an animal's drama: iTime is in hundredths of a second and fTime is the same
        /// value in seconds. iNowScore is the running score and iNowSatiety is the clamped satiety
        /// after this food, which can read 100 even though the next step starts again from 0.
        /// </summary>
        [Serializable]
        public struct ActionInfo
        {
            public EFood eFood;
            public ESpeed eSpeed;
            public float fTime;
            public int iTime;
            public int iNowScore;
            public int iNowSatiety;
        }

        /// <summary>
        /// Satiety bounds and a countdown value; DramaSolver writes the 100 and 0 bounds as
        /// literals rather than reading these fields.
        /// </summary>
        public static int FAT_SATIETY = 100;
        public static int SLEEP_SATIETY = 0;
        public static int COUNT_DOWN = 30;

        /// <summary>
        /// Per-food score and satiety tables; GetScore and GetSatiety repeat these numbers as
        /// literals, so changing a field alone does not change what they return.
        /// </summary>
        public static int SCORE_GOLD_APPLE = 100;
        public static int SCORE_CARROT = 100;
        public static int SCORE_CORN = 200;
        public static int SCORE_EGGPLANT = 300;
        public static int SCORE_POTATO = 500;
        public static int SCORE_TOMATO = 600;
        public static int SCORE_CABBAGE = 800;
        public static int SCORE_PUMPKIN = 1000;

        public static int SATIETY_GOLD_APPLE = -100;
        public static int SATIETY_CARROT = 5;
        public static int SATIETY_CORN = 10;
        public static int SATIETY_EGGPLANT = 15;
        public static int SATIETY_POTATO = 20;
        public static int SATIETY_TOMATO = 25;
        public static int SATIETY_CABBAGE = 30;
        public static int SATIETY_PUMPKIN = 35;

        /// <summary>
        /// Durations in hundredths of a second that DramaSolver uses: base eating time per speed,
        /// the gold apple and after-sleep extras, and the sleep length for a middle or a final
        /// step.
        /// </summary>
        public static int TIME_FAST = 172;
        public static int TIME_NORMAL = 200;
        public static int TIME_SLOW = 267;

        public static int TIME_GOLD_APPLE = 75;
        public static int TIME_SLEEP = 50;
        public static int TIME_AWAKE = 1270;
        public static int TIME_LAST = 300;

        /// <summary>
        /// Multiplier values for MULTI_1 to MULTI_5, repeated as literals in GetMultiValue.
        /// </summary>
        public static int MULTI_1 = 2;
        public static int MULTI_2 = 3;
        public static int MULTI_3 = 5;
        public static int MULTI_4 = 10;
        public static int MULTI_5 = 100;

        /// <summary>
        /// Splits wheel prizes into the multiplier branch and the animal branch in the lookups and
        /// the payout.
        /// </summary>
        public static bool IsMulti(EWheelUnit eWheelWin)
        {
            return
                eWheelWin == EWheelUnit.MULTI_1 ||
                eWheelWin == EWheelUnit.MULTI_2 ||
                eWheelWin == EWheelUnit.MULTI_3 ||
                eWheelWin == EWheelUnit.MULTI_4 ||
                eWheelWin == EWheelUnit.MULTI_5;
        }

        /// <summary>
        /// Byte layout of the wheel prize: 0 to 3 are the four animals, 4 to 8 the multipliers, 9
        /// is all animals, and any other value gives NONE.
        /// </summary>
        public static EWheelUnit GetWheelUnit(byte data)
        {
            var result = EWheelUnit.NONE;

            switch (data)
            {
                case 0: result = EWheelUnit.ANIMAL_1; break;
                case 1: result = EWheelUnit.ANIMAL_2; break;
                case 2: result = EWheelUnit.ANIMAL_3; break;
                case 3: result = EWheelUnit.ANIMAL_4; break;

                case 4: result = EWheelUnit.MULTI_1; break;
                case 5: result = EWheelUnit.MULTI_2; break;
                case 6: result = EWheelUnit.MULTI_3; break;
                case 7: result = EWheelUnit.MULTI_4; break;
                case 8: result = EWheelUnit.MULTI_5; break;

                case 9: result = EWheelUnit.ANIMAL_All; break;
            }

            return result;
        }

        /// <summary>
        /// Bytes 0 to 7 map in enum order from GOLD_APPLE to PUMPKIN; any other byte gives NONE,
        /// which scores 0, adds no satiety and gets no gold apple time.
        /// </summary>
        public static EFood GetFood(byte data)
        {
            var result = EFood.NONE;

            switch (data)
            {
                case 0: result = EFood.GOLD_APPLE; break;
                case 1: result = EFood.CARROT; break;
                case 2: result = EFood.CORN; break;
                case 3: result = EFood.EGGPLANT; break;
                case 4: result = EFood.POTATO; break;
                case 5: result = EFood.TOMATO; break;
                case 6: result = EFood.CABBAGE; break;
                case 7: result = EFood.PUMPKIN; break;
            }

            return result;
        }

        /// <summary>
        /// Byte 0 is SLOW, 1 is NORMAL and 2 is FAST; any other byte gives NONE, whose eating time
        /// from GetEatTime is 0.
        /// </summary>
        public static ESpeed GetSpeed(byte data)
        {
            var result = ESpeed.NONE;

            switch (data)
            {
                case 0: result = ESpeed.SLOW; break;
                case 1: result = ESpeed.NORMAL; break;
                case 2: result = ESpeed.FAST; break;
            }

            return result;
        }

        /// <summary>
        /// Maps ANIMAL_1 to ANIMAL_4 onto slots 0 to 3; multipliers, ANIMAL_All and NONE give -1,
        /// which GetWheelResultInfo treats as no animal payout.
        /// </summary>
        public static int GetAnimalIndex(EWheelUnit eWheelWin)
        {
            var iAnimalIndex = -1;

            if (!IsMulti(eWheelWin))
            {
                switch (eWheelWin)
                {
                    case EWheelUnit.ANIMAL_1: iAnimalIndex = 0; break;
                    case EWheelUnit.ANIMAL_2: iAnimalIndex = 1; break;
                    case EWheelUnit.ANIMAL_3: iAnimalIndex = 2; break;
                    case EWheelUnit.ANIMAL_4: iAnimalIndex = 3; break;
                }
            }

            return iAnimalIndex;
        }

        /// <summary>
        /// Multiplier for a MULTI prize; for example MULTI_3 gives 5, so a player score of 1200
        /// pays 6000. Every other prize gives 0.
        /// </summary>
        public static int GetMultiValue(EWheelUnit eWheelWin)
        {
            var iMultiValue = 0;

            if (IsMulti(eWheelWin))
            {
                switch (eWheelWin)
                {
                    case EWheelUnit.MULTI_1: iMultiValue = 2; break;
                    case EWheelUnit.MULTI_2: iMultiValue = 3; break;
                    case EWheelUnit.MULTI_3: iMultiValue = 5; break;
                    case EWheelUnit.MULTI_4: iMultiValue = 10; break;
                    case EWheelUnit.MULTI_5: iMultiValue = 100; break;
                }
            }

            return iMultiValue;
        }

        /// <summary>
        /// Base score per food, before DramaSolver's packet path multiplies it by the bet; NONE
        /// gives 0.
        /// </summary>
        public static int GetScore(EFood _eFood)
        {
            int iScore = 0;
            switch (_eFood)
            {
                case EFood.GOLD_APPLE: iScore = 100; break;
                case EFood.CARROT: iScore = 100; break;
                case EFood.CORN: iScore = 200; break;
                case EFood.EGGPLANT: iScore = 300; break;
                case EFood.POTATO: iScore = 500; break;
                case EFood.TOMATO: iScore = 600; break;
                case EFood.CABBAGE: iScore = 800; break;
                case EFood.PUMPKIN: iScore = 1000; break;
            }
            return iScore;
        }

        /// <summary>
        /// Satiety change per food; the gold apple's -100 empties the meter because DramaSolver
        /// clamps the sum at 0.
        /// </summary>
        public static int GetSatiety(EFood _eFood)
        {
            int iSatiety = 0;
            switch (_eFood)
            {
                case EFood.GOLD_APPLE: iSatiety = -100; break;
                case EFood.CARROT: iSatiety = 5; break;
                case EFood.CORN: iSatiety = 10; break;
                case EFood.EGGPLANT: iSatiety = 15; break;
                case EFood.POTATO: iSatiety = 20; break;
                case EFood.TOMATO: iSatiety = 25; break;
                case EFood.CABBAGE: iSatiety = 30; break;
                case EFood.PUMPKIN: iSatiety = 35; break;
            }
            return iSatiety;
        }

        /// <summary>
        /// Base eating duration in hundredths of a second; NONE gives 0.
        /// </summary>
        public static int GetEatTime(ESpeed _eSpeed)
        {
            int iTime = 0;
            switch (_eSpeed)
            {
                case ESpeed.FAST: iTime = 172; break;
                case ESpeed.NORMAL: iTime = 200; break;
                case ESpeed.SLOW: iTime = 267; break;
            }
            return iTime;
        }

        /// <summary>
        /// Builds a timeline string for each animal and reports the time positions where all four
        /// are in the long sleep stretch at once. The packet bytes and the four timelines are
        /// appended only when such a position exists. drama needs at least four entries, each with
        /// a non-null action array.
        /// </summary>
        public static string GetTestDramaLog(byte[] data, AnimalDrama[] drama)
        {
            var animal1 = GetBonusLog(drama[0].drama) + "\n";
            var animal2 = GetBonusLog(drama[1].drama) + "\n";
            var animal3 = GetBonusLog(drama[2].drama) + "\n";
            var animal4 = GetBonusLog(drama[3].drama) + "\n";

            // GetCheck must run before IsError is read below, since it resets the flag and then
            // sets it.
            var COMPLEX_ERROR_CHECK = GetCheck(animal1, animal2, animal3, animal4);

            var final = "\n";

            final += COMPLEX_ERROR_CHECK;

            if (IsError)
            {
                final += TestDebug.GetText(data) + "\n";
                final += animal1 + animal2 + animal3 + animal4;
            }

            return final;
        }

        /// <summary>
        /// Shared by GetCheck and GetTestDramaLog; it holds the result of the latest GetCheck call.
        /// </summary>
        private static bool IsError = false;

        /// <summary>
        /// Walks the four strips up to the shortest length and lists each index where all four hold
        /// 'Z'. With strips of lengths 5000, 4800, 5200 and 4900, only the first 4800 characters
        /// are compared.
        /// </summary>
        private static string GetCheck(string strip0, string strip1, string strip2, string strip3)
        {
            var result = "\nError Sleep: \n";
            IsError = false;

            int minLength = strip0.Length;
            if (minLength > strip1.Length)
            {
                minLength = strip1.Length;
            }

            if (minLength > strip2.Length)
            {
                minLength = strip2.Length;
            }

            if (minLength > strip3.Length)
            {
                minLength = strip3.Length;
            }

            for (var i = 0; i < minLength; i++)
            {
                if (strip0[i] == strip1[i] && strip1[i] == strip2[i] && strip2[i] == strip3[i])
                {
                    if (strip0[i] == 'Z')
                    {
                        result += i + "\n";
                        IsError = true;
                    }
                }
            }

            result += "IsError: " + IsError + "\n";
            return result;
        }

        /// <summary>
        /// Draws one animal's drama with one character per hundredth of a second. An eating step
        /// with iTime 200 becomes '&lt;', 198 underscores and '&gt;', 200 characters in all. A
        /// middle sleep step becomes 430 '#' and then 840 'Z', 1270 characters to match its sleep
        /// time. A final sleep step becomes only "&amp;END".
        /// </summary>
        private static string GetBonusLog(ActionInfo[] drama)
        {
            var log = string.Empty;

            int iNowSatiety = 0;

            for (var i = 0; i < drama.Length; i++)
            {
                iNowSatiety = drama[i].iNowSatiety;

                if(iNowSatiety >= 100)
                {
                    iNowSatiety = 0;

                    if(i == drama.Length - 1)
                    {
                        log += "&END";
                    }
                    else
                    {
                        log += GetShape("#", 430);
                        log += GetShape("Z", 840);
                    }
                }
                else
                {
                    log += "<" + GetShape("_", drama[i].iTime - 2) + ">";
                }
            }

            return log;
        }

        /// <summary>
        /// Repeats mark count times; a count of zero or less gives an empty string.
        /// </summary>
        private static string GetShape(string mark, int count)
        {
            var result = string.Empty;

            for (var i = 0; i < count; i++)
            {
                result += mark;
            }

            return result;
        }

        /// <summary>
        /// Formats a readable summary with Chinese labels. It prints the wheel prize with its base
        /// and total win, then each animal's one-based place, final score and player flag. It can
        /// also print each animal's (satiety, score) pairs, ten per line, with the total time in
        /// seconds.
        /// </summary>
        public static string GetTestLog(GameInfo data, bool _bPrintDramaDetail)
        {
            var log = string.Empty;

            log += "輪盤獎勵: " + data.wheelResultInfo.eWin + " 基底分: " + TestDebug.GetText(data.wheelResultInfo.iBaseWin) + " 總分: " + data.wheelResultInfo.iTotalWin + "\n";
            log += "動物排名: " + TestDebug.GetText(data.rank) + "\n";

            // Loops over drama but reads resultInfo at the same index, so resultInfo must be at
            // least as long as drama, as DramaSolver builds them.
            for (var i = 0; i < data.drama.Length; i++)
            {
                log += " 動物" + i + ": 第" + (data.resultInfo[i].iRank + 1) + "名" + " 總分: " + data.resultInfo[i].iScore + " 是否為玩家: " + data.resultInfo[i].bIsPlayer + "\n";

                if (_bPrintDramaDetail)
                {
                    log += " 演出細節:";

                    var totalTime = 0f;
                    for (var j = 0; j < data.drama[i].drama.Length; j++)
                    {
                        if (j % 10 == 0)
                        {
                            log += "\n  ";
                        }
                        else
                        {
                            log += ", ";
                        }

                        log += "(" + data.drama[i].drama[j].iNowSatiety + ", " + data.drama[i].drama[j].iNowScore + ")";

                        // Summing fTime gives seconds; for example steps of 2.00, 2.75 and 12.70
                        // total 17.45.
                        totalTime += data.drama[i].drama[j].fTime;
                    }

                    log += "\n";
                    log += " 總花費時間: " + totalTime + " 秒\n";
                }
            }

            return log;
        }
    }
}
