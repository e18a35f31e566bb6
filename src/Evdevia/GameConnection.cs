/*
 * Translates the server's binary game protocol into the data objects GameManager uses, and sends
 * the player's bet and reel results back through GameNetworkMgr. RecvInit parses the startup
 * packet. RecvData then dispatches on its first byte to the bet-response, result or history
 * parser, and each parser fills a reused data object and hands it to the manager. A round runs as
 * SendGameBet, bet response, SendGameResult, result response. State carried between those steps
 * (mState, mPrizeCode, mLastPrize) shapes the later messages. The GameManager property must be set
 * before any packet arrives, since every parser calls into it.
 */
using System;
using UnityEngine;
using PachiSlot;
using static Evdevia.Constant;

namespace Evdevia
{
    public class GameConnection : MonoBehaviour, IGameConnection
    {
        /// <summary>
        /// Round mode taken from the mode byte of the last bet response; RecvResultResponse reads
        /// it later to derive the bonus and history flags.
        /// </summary>
        private enum GameState
        {
            Normal,
            Battle,
            BonusEntry,
            Bonus,
            BonusEnd
        }

        // ========================================[Const]==========================================
        private const int kBetRequestOP = 21;
        /// <summary>
        /// Has the same value as the request opcode, so a reply is recognised by the same byte the
        /// bet request sends.
        /// </summary>
        private const int kBetResponseOP = 21;
        private const int kResultOP = 22;
        private const int kHistoryOP = 23;

        // ========================================[Var]============================================
        private GameManager mManager = null;
        private GameState mState = GameState.Normal;
        private InitializationData mInitData = new InitializationData();
        private HistoryData mHistoryData = new HistoryData();
        private RoundData mRoundData = new RoundData();
        private ResultData mResultData = new ResultData();
        /// <summary>
        /// Prize the client reported in its last SendGameResult; the next result response compares
        /// it with REPLAY.
        /// </summary>
        private Prize mLastPrize = Prize.NONE;
        /// <summary>
        /// Raw prize code from the last bet response, kept so SendGameResult can send it back when
        /// the local prize maps to bell.
        /// </summary>
        private int mPrizeCode = 0;
        /// <summary>
        /// Set on each bet response from the special flag and copied into every cutscene of that
        /// round as the Omen argument.
        /// </summary>
        private bool mShowOmen = false;
        // Cutscene中的Minion/Round/Battle Win(Defeated)
        private class BattleData
        {
            public int iMinion = 0;
            public int iRound = 0;
            public int iDefeated = 0;
            public override string ToString()
            {
                return "Minion : " + iMinion + "\nRound : " + iRound + "\nDefeated : " + iDefeated;
            }
        }
        // Cutscene中的Bonus已遊戲的局數和總分數
        private class BonusEndingData
        {
            public int iRound = 0;
            public int iScore = 0;
        }

        // ========================================[API]============================================
        public GameConnection() : base() { }

        public GameManager GameManager
        {
            get { return mManager; }
            set
            {
                if (mManager != value)
                {
                    mManager = value;
                }
            }
        }

        /// <summary>
        /// Clears the round state first, so a new init starts in Normal with no prize carried over
        /// from an earlier round.
        /// </summary>
        public void RecvInit(byte[] data)
        {
            mState = GameState.Normal;
            mLastPrize = Prize.NONE;
            mPrizeCode = 0;

            ByteArray byteArray = new ByteArray(data);
            // Skips the leading byte, the same position RecvData reads as the opcode.
            byteArray.position = 1;

            mInitData.Reset();
            mInitData.MachineNo = byteArray.readInt(2);
            mInitData.BetRatio = byteArray.readInt(2);
            mInitData.IsReplay = byteArray.readInt(1) > 0;
            // Raw value is lowered by 3 and clamped at zero: 5 gives 2, while 1 or 2 give 0.
            mInitData.HammerValue = Mathf.Max(byteArray.readInt(1) - 3, 0);
            mInitData.SlotLocation[0] = byteArray.readInt(1);
            mInitData.SlotLocation[1] = byteArray.readInt(1);
            mInitData.SlotLocation[2] = byteArray.readInt(1);

            mManager.InitState(mInitData);
        }

        public void RecvData(byte[] data)
        {
            ByteArray byteArray = new ByteArray(data);
            // The first byte selects the parser; an opcode not listed here is ignored without
            // error.
            switch (byteArray.readInt(1))
            {
                case kBetResponseOP:
                    RecvBetResponse(byteArray);
                    break;

                case kResultOP:
                    RecvResultResponse(byteArray);
                    break;

                case kHistoryOP:
                    RecvUpdatingHistory(byteArray);
                    break;
            }
        }

        /// <summary>接收>> 下注後的遊戲回應</summary>
        private void RecvBetResponse(ByteArray byteArray)
        {
            // Fields are read in fixed order: flags byte, special byte, 2-byte prize code, mode
            // byte, the mode's own fields, then the length-prefixed cutscene string.
            mRoundData.Reset();
            try
            {
                int iOmenFlag = byteArray.readUnsignedByte();
                int iSpecialFlag = byteArray.readUnsignedByte();
                int iPrizeCode = byteArray.readInt(2);

                // Bit 0 of the omen flags enables the press reminder and bit 1 the prize catcher;
                // for example 3 sets both, 2 only the catcher.
                mRoundData.ShouldActiveReminder = ((iOmenFlag & (1 << 0)) > 0);
                mRoundData.ShouldActiveCatcher = ((iOmenFlag & (1 << 1)) > 0);
                mRoundData.GamePrize = ConvertToPrize(iPrizeCode);
                // Must be set before the SetCutsceneData calls below, which copy it into each
                // cutscene.
                mShowOmen = (iSpecialFlag == 1);
                mPrizeCode = iPrizeCode;

                BattleData sBattle = null;
                BonusEndingData sBonus = null;

                // Modes 1 to 3 carry extra fields that have to be consumed here before the
                // cutscene length can be read; mode 4 and unknown values carry none.
                switch (byteArray.readInt(1))
                {
                    // Battle Ending
                    case 1:
                        mState = GameState.Battle;
                        ///get Cutscene Compare Data
                        sBattle = new BattleData();
                        sBattle.iMinion = byteArray.readInt(1);
                        sBattle.iRound = byteArray.readInt(1);
                        sBattle.iDefeated = byteArray.readInt(1);
                        break;
                    // Bonus Ongoing (Not Ending)
                    case 2:
                        mState = GameState.Bonus;
                        ///get Cutscene Compare Data
                        sBonus = new BonusEndingData();
                        sBonus.iRound = byteArray.readInt(2);
                        sBonus.iScore = byteArray.readInt(2);
                        break;
                    // Bonus Ending
                    case 3:
                        mState = GameState.BonusEnd;
                        mRoundData.IsBonusEnding = true;
                        ///get Cutscene Compare Data
                        sBonus = new BonusEndingData();
                        sBonus.iRound = byteArray.readInt(2);
                        sBonus.iScore = byteArray.readInt(2);
                        break;
                    // Bonus Entry
                    case 4:
                        mState = GameState.BonusEntry;
                        mRoundData.IsBonusEntry = true;
                        break;

                    default:
                        mState = GameState.Normal;
                        break;
                }

                // Only modes 2 and 3 produce a bonus score; in other modes TotalBonusScore keeps
                // the value Reset gave it.
                if (sBonus != null)
                {
                    mRoundData.TotalBonusScore = sBonus.iScore;
                }

                // 取出Cutscene Name
                int iLen = byteArray.readInt(2);
                // Holds up to five ':'-separated specs in stage order: bet, start, stop 1, stop 2,
                // stop 3. A stage with no spec keeps its reset arguments, and any spec past the
                // fifth is ignored.
                string[] cutscenes = byteArray.readString(iLen).Split(':');
                if (cutscenes.Length > 0) SetCutsceneData(mRoundData.BetArgument, cutscenes[0], sBattle, sBonus);
                if (cutscenes.Length > 1) SetCutsceneData(mRoundData.StartArgument, cutscenes[1], sBattle, sBonus);
                if (cutscenes.Length > 2) SetCutsceneData(mRoundData.Stop1Argument, cutscenes[2], sBattle, sBonus);
                if (cutscenes.Length > 3) SetCutsceneData(mRoundData.Stop2Argument, cutscenes[3], sBattle, sBonus);
                if (cutscenes.Length > 4) SetCutsceneData(mRoundData.Stop3Argument, cutscenes[4], sBattle, sBonus);
            }
            catch (Exception e)
            {
                // Any read or parse failure, including a colour that is not a number, surfaces as
                // FormatException, so StartGame below is never reached for a malformed packet.
                throw new FormatException("Wrong Evdevia Bet Response : " + e.Message);
            }

            mManager.StartGame(mRoundData);
        }

        /// <summary>
        /// Fills one stage's arguments from a spec such as "name-2". The text before the first '-'
        /// is the cutscene name and the next part is the colour, 0 when absent. The omen value and
        /// any battle or bonus counters are attached to every stage of the round.
        /// </summary>
        private void SetCutsceneData(PlayCutsceneArguments args, string sData, BattleData SBattle, BonusEndingData SBonus)
        {
            string[] strs = sData.Split(new char[] { '-' });
            string cutsceneName = strs[0];
            int iColor = ((strs.Length > 1) ? int.Parse(strs[1]) : 0);
            int iOmen = ((this.mShowOmen) ? 1 : 0);

            args.CutsceneName = cutsceneName;
            args.AddExtraArg(StringValue.Prize_Color, iColor);
            args.AddExtraArg(StringValue.Omen, iOmen);
            if (SBattle != null)
            {
                args.AddExtraArg(StringValue.BATTLE_MINION_NUMBER, SBattle.iMinion);
                args.AddExtraArg(StringValue.BATTLE_ROUND_NUMBER, SBattle.iRound);
                args.AddExtraArg(StringValue.BATTLE_DEFEATED_NUMBER, SBattle.iDefeated);
            }
            if (SBonus != null)
            {
                args.AddExtraArg(StringValue.BONUS_ROUND_NUMBER, SBonus.iRound);
                args.AddExtraArg(StringValue.BONUS_SCORE_NUMBER, SBonus.iScore);
            }
        }

        /// <summary>接收>> 遊戲結束後的回應</summary>
        private void RecvResultResponse(ByteArray byteArray)
        {
            // Only the first three flags come from the packet. Replay follows the prize last sent,
            // bonus started follows mode 2, and history is skipped only for the bonus-ending
            // round.
            mResultData.Reset();
            mResultData.IsValidGame = (byteArray.readUnsignedByte() != 0);
            mResultData.WinScore = byteArray.readInt(2);
            mResultData.FinalRentetiaScore = byteArray.readInt(4);
            mResultData.IsReplay = (mLastPrize == Prize.REPLAY);
            mResultData.IsBonusStarted = (mState == GameState.Bonus);
            mResultData.ShouldUpdateHistory = (mState != GameState.BonusEnd);

            mManager.EndGame(mResultData);
        }

        /// <summary>接收>> 遊戲更新的歷史資料</summary>
        private void RecvUpdatingHistory(ByteArray byteArray)
        {
            // Layout is fixed: 15 bonus entries of 6 bytes each (1+2+2+1), then the machine block,
            // the player block and 8 previous blocks.
            mHistoryData.Reset();

            int historyLen = mHistoryData.BonusHistory.Length;
            // All 15 entries are always walked; those beyond BonusHistory's length are stepped
            // over, so the blocks that follow stay aligned.
            for (int i = 0; i < 15; i++)
            {
                if (i < historyLen)
                {
                    ParseBonusHistory(byteArray, mHistoryData.BonusHistory[i]);
                }
                else
                {
                    // 略過6Byte資料
                    byteArray.position += 6;
                }
            }

            ParseGenericHistory(byteArray, mHistoryData.MachineData);
            ParseGenericHistory(byteArray, mHistoryData.PlayerData);

            for (int i = 0; i < 8; i++)
            {
                ParseGenericHistory(byteArray, mHistoryData.PreviousData[i]);
            }

            mManager.UpdateHistory(mHistoryData);
        }

        private void ParseBonusHistory(ByteArray src, PachiSlot.History.BonusData dest)
        {
            dest.Bonus = ConvertToBonusType(src.readInt(1));
            dest.ConsumedRound = src.readInt(2);
            dest.WinScore = src.readInt(2);
            dest.IsTenjoReached = (src.readInt(1) == 1);
        }

        /// <summary>
        /// Each generic block is 30 bytes: five 4-byte totals, 2 skipped bytes, then four 2-byte
        /// values.
        /// </summary>
        private void ParseGenericHistory(ByteArray src, PachiSlot.History.GenericData dest)
        {
            dest.TotalPayScore = src.readInt(4);
            dest.TotalWinScore = src.readInt(4);
            dest.TotalBBScore = src.readInt(4);
            dest.TotalSBScore = src.readInt(4);
            dest.TotalNormalRounds = src.readInt(4);
            src.position += 2;
            dest.TotalBBRounds = src.readInt(2);
            dest.TotalSBRounds = src.readInt(2);
            dest.BonusMaxScore = src.readInt(2);
            dest.BonusMaxRounds = src.readInt(2);
        }

        /// <summary>Evdevia PrizeCode 轉成 PachiSlot Prize Enum</summary>
        private Prize ConvertToPrize(int prizeCode)
        {
            switch (prizeCode)
            {
                case 0:
                    return Prize.NONE_PRIZE;

                case 2:
                    return Prize.CHERRY_2_SCORE;

                case 3:
                    return Prize.REPLAY;

                case 4:
                    return Prize.CHERRY_4_SCORE;

                case 5:
                    return Prize.WATERMELON;

                case 9:
                case 12:
                    return Prize.BELL;

                case 103:
                    return Prize.BLACK_BAR_BONUS;

                case 203:
                    return Prize.BLUE_SEVEN_BONUS;

                case 303:
                    return Prize.RED_SEVEN_BONUS;

                default:
                    return Prize.NONE_PRIZE;
            }
        }

        /// <summary>PachiSlot Prize Enum 轉成 Evdevia PrizeCode</summary>
        private int ConvertToPrizeCode(Prize prize)
        {
            switch (prize)
            {
                case Prize.NONE_PRIZE:
                    return 0;

                case Prize.REPLAY:
                    return 3;

                case Prize.CHERRY_2_SCORE:
                    return 2;

                case Prize.CHERRY_4_SCORE:
                    return 4;

                case Prize.WATERMELON:
                    return 5;

                case Prize.BELL:
                    return 9;

                case Prize.BLACK_BAR_BONUS:
                    return 103;

                case Prize.BLUE_SEVEN_BONUS:
                    return 203;

                case Prize.RED_SEVEN_BONUS:
                    return 303;

                default:
                    return -1;
            }
        }

        /// <summary>
        /// 1 and 2 map to the two bonus types; every other code, including 0, becomes NONE.
        /// </summary>
        private BonusType ConvertToBonusType(int bonusCode)
        {
            switch (bonusCode)
            {
                case 1:
                    return BonusType.BIG_BONUS;

                case 2:
                    return BonusType.SUPER_BONUS;

                default:
                    return BonusType.NONE;
            }
        }

        /// <summary>
        /// The bet request is the opcode byte alone, and the same array is sent each time.
        /// </summary>
        private byte[] mSendBetData = new byte[] { kBetRequestOP };
        /// <summary>
        /// Reused result buffer: opcode, three stop positions, then the prize code with the high
        /// byte first.
        /// </summary>
        private byte[] mSendResultData = new byte[6];
        public void SendGameBet()
        {
            GameNetworkMgr.Current.Send(mSendBetData);
        }

        public void SendGameResult(Prize prize, int[] stopLocation)
        {
            int prizeCode = ConvertToPrizeCode(prize);
            // Bell is the only prize with two server codes, so sending mPrizeCode back returns 12
            // when the bet response carried 12.
            if (prizeCode == 9)
            {
                prizeCode = mPrizeCode; // 自2015/11/12 Evdevia 新需求
            }
            // Remembered so that the coming result response can flag a replay.
            mLastPrize = prize;

            mSendResultData[0] = kResultOP;
            // Each stop position is cast to a single byte.
            mSendResultData[1] = (byte)stopLocation[0];
            mSendResultData[2] = (byte)stopLocation[1];
            mSendResultData[3] = (byte)stopLocation[2];
            // Big-endian split of the code: 303 becomes 0x01 then 0x2F.
            mSendResultData[4] = (byte)((prizeCode >> 8) & 0xFF);
            mSendResultData[5] = (byte)((prizeCode >> 0) & 0xFF);

            GameNetworkMgr.Current.Send(mSendResultData);
        }
    }
}
