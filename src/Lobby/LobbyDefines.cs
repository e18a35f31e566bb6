using System.Collections.Generic;

namespace Lobby
{
    public static class GameEnum
    {
        /// <summary>
        /// Column 4 of the item table (Creator.itemFile).
        /// </summary>
        public enum ItemType
        {
            Normal = 0,
            Game = 1,
            UpCard = 2,
            Gift = 4,
        }

        /// <summary>
        /// Item codes of the high-stake game cards kept out of the usable-card lists.
        /// </summary>
        public enum UpCards
        {
            OneBag = 29,
            RentCarCard = 30,
        }
    }

    public static class ShopMainPanel
    {
        public const int TAB_ITEM = 0;
    }

    public static class Defines
    {
        /// <summary>
        /// Games whose own item panel replaces the lobby's gain panel: Carrot is Game60 (its bonus
        /// game feeds carrots); the Wonka game is not among the folders here, so 0 matches none.
        /// </summary>
        public const int CarrotID = 60;
        public const int WonkaID = 0;
    }

    /// <summary>
    /// Teach numbers of TeachMgr not given by a literal elsewhere.
    /// </summary>
    public enum TEACH_MODE
    {
        TEACH_PALYERINFO = 14,
    }

    /// <summary>
    /// The sticker slot a shared picture is uploaded into: slot 8, the one GrabEggActivity and
    /// GoldPigRewardMain give by number for their shared screenshots.
    /// </summary>
    public enum WsPhotoKind
    {
        Private = 8,
    }

    public enum eFileType
    {
        FILE_TYPE_IMAGE = 8,
    }

    /// <summary>
    /// The achievement table: one entry per game with its achievement titles by id.
    /// </summary>
    public class CAchievementFileMgr
    {
        public class AchievementInfo
        {
            public int GameNo;
            public Dictionary<int, string> Titles = new Dictionary<int, string>();
        }

        private static CAchievementFileMgr sInstance;
        public List<AchievementInfo> m_AllAchievementInfo = new List<AchievementInfo>();

        public static CAchievementFileMgr instance
        {
            get
            {
                if (sInstance == null)
                    sInstance = new CAchievementFileMgr();
                return sInstance;
            }
        }

        /// <summary>
        /// The title of achievement id of game gameNo, or an empty string when the table has none.
        /// </summary>
        public string GetAchieveTitle(int gameNo, int id)
        {
            var info = m_AllAchievementInfo.Find(x => x.GameNo == gameNo);
            string title;
            if (info != null && info.Titles.TryGetValue(id, out title))
                return title;
            return string.Empty;
        }
    }
}
