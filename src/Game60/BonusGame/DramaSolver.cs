/*
 * Turns server data into a GameInfo for the bonus round, from either a parsed PacketInfo or a raw
 * byte array. Both paths first build each animal's actions with a running score, clamped satiety
 * and step times. They then take each animal's final score, rank the animals by how many scored
 * strictly more, flag the player's slot and compute the wheel payout from the player's score. Only
 * the packet path places the player's drama in the chosen slot, shuffles the others with the
 * instance's random generator, multiplies scores by the bet and remaps single-animal wheel prizes
 * by rank.
 */
using System.Collections.Generic;

namespace Game60.BonusGame
{
    public class DramaSolver
    {
        /// <summary>
        /// Seeded from a new GUID's hash, so each solver instance shuffles dramas differently.
        /// </summary>
        private System.Random m_random;

        public DramaSolver()
        {
            m_random = new System.Random(System.Guid.NewGuid().GetHashCode());
        }

        public BonusData.GameInfo GetGameInfo(PacketData.PacketInfo packetInfo, int _iBetValue, byte _playerChoose)
        {
            var gameInfo = new BonusData.GameInfo();

            // Order matters: rank needs drama, resultInfo needs rank, and the wheel remap and
            // payout need both.
            gameInfo.drama = GetDrama(packetInfo.dramaInfo, packetInfo.playerIndex, _playerChoose, _iBetValue);
            gameInfo.rank = GetRank(gameInfo.drama);
            gameInfo.resultInfo = GetResultInfo(gameInfo.drama, gameInfo.rank, _playerChoose);
            gameInfo.wheelResultInfo = GetWheelResultInfo(GetWheelUnit(packetInfo.wheelID, gameInfo.rank), gameInfo.resultInfo);
            return gameInfo;
        }

        /// <summary>
        /// For a single-animal prize, treats the wheel byte as a place rather than a slot: it finds
        /// the first animal whose rank equals that byte and returns that animal's prize. For
        /// example, wheel byte 1 with ranks {2, 0, 1, 3} matches slot 2 and gives ANIMAL_3.
        /// Multipliers and ANIMAL_All pass through unchanged. So does a byte that maps to NONE, or
        /// a place that no animal holds exactly because of ties.
        /// </summary>
        private BonusData.EWheelUnit GetWheelUnit(byte _wheelID, int[] _rank)
        {
            var eWheelUnit = BonusData.GetWheelUnit(_wheelID);

            if (!BonusData.IsMulti(eWheelUnit))
            {
                if (eWheelUnit != BonusData.EWheelUnit.ANIMAL_All)
                {
                    for (var i = 0; i < _rank.Length; i++)
                    {
                        if (_rank[i] == _wheelID)
                        {
                            eWheelUnit = BonusData.GetWheelUnit((byte)i);
                            break;
                        }
                    }
                }
            }

            return eWheelUnit;
        }

        /// <summary>
        /// Removes and returns the item at the index; List.RemoveAt throws for an index outside the
        /// list.
        /// </summary>
        private T DequeueListData<T>(ref List<T> _list, int _iIndex)
        {
            var data = _list[_iIndex];
            _list.RemoveAt(_iIndex);
            return data;
        }

        /// <summary>
        /// The player's drama is taken out first by playerIndex, so only the others are shuffled,
        /// and each other slot then takes a random leftover entry. With four dramas, three are left
        /// for the three non-player slots. playerChoose must therefore be below the array length,
        /// or the last random take reaches an empty list.
        /// </summary>
        private BonusData.AnimalDrama[] GetDrama(PacketData.DramaInfo[] dramaInfo, int playerIndex, byte playerChoose, int _iBetValue)
        {
            BonusData.AnimalDrama[] action = new BonusData.AnimalDrama[dramaInfo.Length];
            var listDramaInfo = new List<PacketData.DramaInfo>(dramaInfo);
            var playerDrama = DequeueListData(ref listDramaInfo, playerIndex);

            for (var i = 0; i < action.Length; i++)
            {
                var currentDrama = (i == playerChoose) ? playerDrama : DequeueListData(ref listDramaInfo, m_random.Next(0, listDramaInfo.Count));
                action[i].drama = GetActionInfo(currentDrama.drama, _iBetValue);
            }

            return action;
        }

        /// <summary>
        /// Each step adds the food's score times the bet to the running score and its satiety to
        /// the running meter, clamped to 0 to 100. Reaching 100 turns the step into a sleep of
        /// 1270, or 300 if it is the last step. Otherwise the step takes its eating time, plus 50
        /// right after a sleep. Example: a meter of 90 plus a pumpkin's 35 clamps to 100 and
        /// sleeps, and a NORMAL gold apple after it takes 200 + 75 + 50 = 325, or 3.25 seconds.
        /// </summary>
        private BonusData.ActionInfo[] GetActionInfo(PacketData.DramaUnit[] drama, int _iBetValue)
        {
            BonusData.ActionInfo[] action = new BonusData.ActionInfo[drama.Length];

            BonusData.ActionInfo info;
            PacketData.DramaUnit unit;

            var iNowSatiety = 0;
            var iNowScore = 0;
            var isSleep = false;

            for (var i = 0; i < action.Length; i++)
            {
                unit = drama[i];
                info = new BonusData.ActionInfo();
                info.eFood = BonusData.GetFood(unit.food);
                info.eSpeed = BonusData.GetSpeed(unit.speed);

                iNowScore += BonusData.GetScore(info.eFood) * _iBetValue;
                info.iNowScore = iNowScore;

                iNowSatiety = GetLegalSatiety(iNowSatiety + BonusData.GetSatiety(info.eFood));
                info.iNowSatiety = iNowSatiety;

                if (iNowSatiety >= 100)
                {
                    info.iTime = GetSleepTime(i == (action.Length - 1));
                    // Reset after storing, so this step still reports 100 while the next step
                    // starts from an empty meter.
                    iNowSatiety = 0;
                    isSleep = true;
                }
                else
                {
                    info.iTime = GetEatTime(info.eSpeed, info.eFood, isSleep);
                    isSleep = false;
                }

                info.fTime = info.iTime / 100f;
                action[i] = info;
            }

            return action;
        }

        /// <summary>
        /// Reads the wheel byte first, then four animal blocks from the same stream; scores here
        /// are not multiplied by a bet, and the wheel unit is used without rank remapping.
        /// </summary>
        public BonusData.GameInfo GetGameInfo(byte[] data, byte _playerChoose)
        {
            var gameInfo = new BonusData.GameInfo();
            var btArray = new ByteArray(data);

            btArray.position = 0;
            var eWheelUnit = BonusData.GetWheelUnit(btArray.readUnsignedByte());

            gameInfo.drama = GetDrama(ref btArray);
            gameInfo.rank = GetRank(gameInfo.drama);
            gameInfo.resultInfo = GetResultInfo(gameInfo.drama, gameInfo.rank, _playerChoose);
            gameInfo.wheelResultInfo = GetWheelResultInfo(eWheelUnit, gameInfo.resultInfo);

            return gameInfo;
        }

        /// <summary>
        /// Fixed at four animals, read one after another so the stream position carries over from
        /// block to block.
        /// </summary>
        private BonusData.AnimalDrama[] GetDrama(ref ByteArray btArray)
        {
            BonusData.AnimalDrama[] action = new BonusData.AnimalDrama[4];

            for(var i = 0; i < action.Length; i ++)
            {
                action[i].drama = GetActionInfo(ref btArray);
            }

            return action;
        }

        /// <summary>
        /// The leading byte counts bytes at two per step, and each step reads food first, then
        /// speed. Integer division drops the remainder of an odd count, so 7 gives 3 steps and only
        /// 6 bytes are read. The score, satiety and time rules match the packet version, without
        /// the bet.
        /// </summary>
        private BonusData.ActionInfo[] GetActionInfo(ref ByteArray btArray)
        {
            var len = btArray.readUnsignedByte() / 2;
            BonusData.ActionInfo[] action = new BonusData.ActionInfo[len];

            BonusData.ActionInfo info;

            var iNowSatiety = 0;
            var iNowScore = 0;
            var isSleep = false;

            for (var i = 0; i < len; i++)
            {
                info = new BonusData.ActionInfo();
                info.eFood = BonusData.GetFood(btArray.readUnsignedByte());
                info.eSpeed = BonusData.GetSpeed(btArray.readUnsignedByte());

                iNowScore += BonusData.GetScore(info.eFood);
                info.iNowScore = iNowScore;

                iNowSatiety = GetLegalSatiety(iNowSatiety + BonusData.GetSatiety(info.eFood));
                info.iNowSatiety = iNowSatiety;

                if (iNowSatiety >= 100)
                {
                    info.iTime = GetSleepTime(i == (len - 1));
                    iNowSatiety = 0;
                    isSleep = true;
                }
                else
                {
                    info.iTime = GetEatTime(info.eSpeed, info.eFood, isSleep);
                    isSleep = false;
                }

                info.fTime = info.iTime / 100f;
                action[i] = info;
            }

            return action;
        }

        /// <summary>
        /// Clamps to 0 to 100; for example 30 - 100 gives 0 and 90 + 35 gives 100.
        /// </summary>
        private int GetLegalSatiety(int _iSatiety)
        {
            var iLegalSatiety = _iSatiety;

            if (iLegalSatiety < 0)
            {
                iLegalSatiety = 0;
            }

            if (iLegalSatiety > 100)
            {
                iLegalSatiety = 100;
            }

            return iLegalSatiety;
        }

        /// <summary>
        /// 300 for the final step and 1270 otherwise, the same values as TIME_LAST and TIME_AWAKE.
        /// </summary>
        private int GetSleepTime(bool _bIsLast)
        {
            if (_bIsLast)
            {
                return 300;
            }

            return 1270;
        }

        /// <summary>
        /// Base time for the speed, plus 75 for a gold apple and 50 right after a sleep, matching
        /// TIME_GOLD_APPLE and TIME_SLEEP.
        /// </summary>
        private int GetEatTime(BonusData.ESpeed _eSpeed, BonusData.EFood _eFood, bool _bIsSleep)
        {
            var iEatTime = BonusData.GetEatTime(_eSpeed);

            if(_eFood == BonusData.EFood.GOLD_APPLE)
            {
                iEatTime += 75;
            }

            if (_bIsSleep)
            {
                iEatTime += 50;
            }

            return iEatTime;
        }

        private int[] GetRank(BonusData.AnimalDrama[] _action)
        {
            int[] iArrScore = GetScore(_action);
            int[] iArrRank = GetRankByScore(iArrScore);
            return iArrRank;
        }

        private int[] GetScore(BonusData.AnimalDrama[] _action)
        {
            int[] iArrScore = new int[_action.Length];

            for(var i = 0; i < iArrScore.Length; i ++)
            {
                iArrScore[i] = _action[i].GetLastScore();
            }

            return iArrScore;
        }

        /// <summary>
        /// Rank is the number of strictly higher scores, so scores {500, 800, 500, 200} give ranks
        /// {1, 0, 1, 3}; tied animals share a rank and the next rank is skipped.
        /// </summary>
        private int[] GetRankByScore(int[] _iArrScore)
        {
            var iLength = _iArrScore.Length;
            var iArrRank = new int[iLength];

            for (var i = 0; i < iLength; i++)
            {
                iArrRank[i] = GetBiggerCount(_iArrScore[i], _iArrScore);
            }

            return iArrRank;
        }

        private int GetBiggerCount(int _iValue, int[] _iArrData)
        {
            var iCount = 0;

            for (var i = 0; i < _iArrData.Length; i++)
            {
                if (_iArrData[i] > _iValue)
                {
                    iCount++;
                }
            }

            return iCount;
        }

        /// <summary>
        /// With no player flagged, only eWin and iPlayer = -1 are set, iRank stays 0, iBaseWin
        /// stays null and iTotalWin is 0. Otherwise a multiplier pays the player's score times the
        /// multiplier, and ANIMAL_All adds all non-player scores to the player's. A single animal
        /// adds that animal's score, which doubles it when that animal is the player's own slot.
        /// NONE leaves no base win and a total of 0.
        /// </summary>
        private BonusData.WheelResultInfo GetWheelResultInfo(BonusData.EWheelUnit eWheelWin, BonusData.ResultInfo[] resultInfo)
        {
            var wheelResultInfo = new BonusData.WheelResultInfo();

            wheelResultInfo.eWin = eWheelWin;

            wheelResultInfo.iPlayer = GetPlayer(resultInfo);

            var playerRank = GetPlayerRank(resultInfo);

            if (playerRank >= 0)
            {
                wheelResultInfo.iRank = playerRank;

                var playerScore = resultInfo[wheelResultInfo.iPlayer].iScore;

                if (BonusData.IsMulti(eWheelWin))
                {
                    wheelResultInfo.iBaseWin = new[] { playerScore };
                    wheelResultInfo.iTotalWin = playerScore * BonusData.GetMultiValue(eWheelWin);
                }
                else if (eWheelWin == BonusData.EWheelUnit.ANIMAL_All)
                {
                    wheelResultInfo.iBaseWin = GetAllScore(resultInfo);
                    wheelResultInfo.iTotalWin = playerScore + GetSum(wheelResultInfo.iBaseWin);
                }
                else
                {
                    var iAnimalIndex = BonusData.GetAnimalIndex(eWheelWin);

                    if (iAnimalIndex >= 0 && iAnimalIndex < resultInfo.Length)
                    {
                        var animalScore = resultInfo[iAnimalIndex].iScore;
                        wheelResultInfo.iBaseWin = new[] { animalScore };
                        wheelResultInfo.iTotalWin = playerScore + animalScore;
                    }
                }
            }

            return wheelResultInfo;
        }

        private int GetSum(int[] data)
        {
            var sum = 0;

            for(var i = 0; i < data.Length; i++)
            {
                sum += data[i];
            }

            return sum;
        }

        /// <summary>
        /// Non-player scores in slot order; with four animals and one player this gives three
        /// entries.
        /// </summary>
        private int[] GetAllScore(BonusData.ResultInfo[] resultInfo)
        {
            var List = new List<int>();

            for (var i = 0; i < resultInfo.Length; i++)
            {
                if (!resultInfo[i].bIsPlayer)
                {
                    List.Add(resultInfo[i].iScore);
                }
            }

            return List.ToArray();
        }

        /// <summary>
        /// First flagged slot, or -1 when no slot is flagged.
        /// </summary>
        private int GetPlayer(BonusData.ResultInfo[] resultInfo)
        {
            var iPlayer = -1;

            for (var i = 0; i < resultInfo.Length; i++)
            {
                if (resultInfo[i].bIsPlayer)
                {
                    iPlayer = i;
                    break;
                }
            }

            return iPlayer;
        }

        private int GetPlayerRank(BonusData.ResultInfo[] resultInfo)
        {
            var playerRank = -1;

            for(var i = 0; i < resultInfo.Length; i ++)
            {
                if (resultInfo[i].bIsPlayer)
                {
                    playerRank = resultInfo[i].iRank;
                    break;
                }
            }

            return playerRank;
        }

        /// <summary>
        /// rank must be at least as long as _action; the player flag goes to the slot equal to
        /// _iPlayerChoose, so a choice outside the range flags no slot.
        /// </summary>
        private BonusData.ResultInfo[] GetResultInfo(BonusData.AnimalDrama[] _action, int[] rank, int _iPlayerChoose)
        {
            BonusData.ResultInfo[] resultInfo = new BonusData.ResultInfo[_action.Length];

            for (var i = 0; i < resultInfo.Length; i++)
            {
                resultInfo[i].iScore = _action[i].GetLastScore();
                resultInfo[i].iRank = rank[i];
                resultInfo[i].bIsPlayer = (i == _iPlayerChoose);
            }

            return resultInfo;
        }
    }
}
