using System.Collections.Generic;

namespace Dalnetro
{
    /// <summary>
    /// ボーナスゲーム情報.
    /// </summary>
    public class BonusGameData
    {
        /// <summary>
        /// ゲーム数.
        /// </summary>
        public int m_iRountTimes;

        /// <summary>
        /// ボーナス回数.
        /// </summary>
        public int m_iBonusAllTimes;

        /// <summary>
        /// 総獲得枚数.
        /// </summary>
        public long m_lTotalMoney;

        /// <summary>
        /// ボーナスゲームモード配列.
        /// </summary>
        public List<int> m_aryBonusGameMode = new List<int>();

        /// <summary>
        /// 現在のボーナスミッション.
        /// </summary>
        public BonusGameMission m_currentBonusGameMission = new BonusGameMission();

        /// <summary>
        /// ボーナスミッションリスト.
        /// </summary>
        public List<BonusGameMission> m_bonusGameMission = new List<BonusGameMission>();
    }
}
