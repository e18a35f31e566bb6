using System.Collections.Generic;

namespace Dalnetro
{
    /// <summary>
    /// ボーナスミッション情報.
    /// </summary>
    public class BonusGameMission
    {
        /// <summary>
        /// ボーナスモード.
        /// </summary>
        public eRoundMode m_currentBonusMode;

        /// <summary>
        /// 4コマ目出目管理データ.
        /// </summary>
        public List<RunnerData> m_listRummerData = new List<RunnerData>();
    }
}
