/*
 * Builds and serves the sticker catalogue from four text tables set in the inspector. Init loads
 * it once, run either from Awake or from whichever public accessor is used first. LoadInfo parses
 * emoji, normal and custom sticker rows into one array, in that order. LoadGroupInfo then buckets
 * those entries by group name and attaches each bucket to the matching row of the group table. The
 * accessors search or index these arrays, and OnDestroy disposes every sticker entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// 貼圖資訊提供者
    /// </summary>
    public class StickerInfoProvider : MonoBehaviour
    {
        [SerializeField]
        private TextAsset emojiStickerText;
        [SerializeField]
        private TextAsset normalStickerText;
        [SerializeField]
        private TextAsset customStickerText;
        [SerializeField]
        private TextAsset stickerGroupInfoText;

        private StickerInfo[] mAllStickerInfo;
        private StickerGroupInfo[] mAllStickerGroup;

        private System.IDisposable mLoadCustomStickerInfoTask;

        /// <summary>
        /// Set before loading, so the work is done once, whichever of Awake or an accessor calls
        /// Init first.
        /// </summary>
        private bool mInit;

        private void Awake()
        {
            if (!mInit)
            {
                Init();
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected void Init()
        {
            if (!mInit)
            {
                mInit = true;

                // LoadInfo must run first; LoadGroupInfo calls it too, and its null check makes
                // that second call return at once.
                LoadInfo();

                LoadGroupInfo();
            }
        }

        private void LoadInfo()
        {
            if (mAllStickerInfo != null)
            {
                return;
            }

            var allStickerInfo = new List<StickerInfo>();
            // "\r\n" is listed before "\n" so Windows line endings split as a single break, and
            // RemoveEmptyEntries drops blank lines.
            var separator = new string[] { "\r\n", "\n" };
            string[] sourceLines = null;

            // 表情
            sourceLines = emojiStickerText.text.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
            // Starting at 1 skips the first line of each table, which is never parsed as a
            // sticker.
            for (int i = 1; i < sourceLines.Length; i++)
            {
                StickerInfo stickerInfo = new EmojiStickerInfo(sourceLines[i]);
                allStickerInfo.Add(stickerInfo);
            }

            // 一般貼圖
            sourceLines = normalStickerText.text.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 1; i < sourceLines.Length; i++)
            {
                StickerInfo stickerInfo = new NormalStickerInfo(sourceLines[i]);
                allStickerInfo.Add(stickerInfo);
            }

            // 自訂貼圖
            sourceLines = customStickerText.text.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 1; i < sourceLines.Length; i++)
            {
                StickerInfo stickerInfo = new CustomStickerInfo(sourceLines[i]);
                allStickerInfo.Add(stickerInfo);
            }

            mAllStickerInfo = allStickerInfo.ToArray();
        }

        private void LoadGroupInfo()
        {
            if (mAllStickerGroup != null)
            {
                return;
            }

            LoadInfo();

            // 取得
            var tempGroupToInfo = new Dictionary<string, List<StickerInfo>>();
            // Each group name maps to its stickers in catalogue order; stickers whose group has no
            // row in the group table belong to no group.
            for (int i = 0; i < mAllStickerInfo.Length; i++)
            {
                StickerInfo stickerInfo = mAllStickerInfo[i];
                string groupName = stickerInfo.GroupName;
                if (!tempGroupToInfo.ContainsKey(groupName))
                {
                    tempGroupToInfo.Add(groupName, new List<StickerInfo>());
                }
                tempGroupToInfo[groupName].Add(stickerInfo);
            }

            var allStickerGroup = new List<StickerGroupInfo>();
            var separator = new string[] { "\r\n", "\n" };
            string[] sourceLines = null;
            sourceLines = stickerGroupInfoText.text.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
            // Group order follows the group table. A group with no matching stickers gets no
            // AllStickers assignment here.
            for (int i = 1; i < sourceLines.Length; i++)
            {
                StickerGroupInfo stickerGroupInfo = new StickerGroupInfo(sourceLines[i]);
                string groupName = stickerGroupInfo.Name;
                if (tempGroupToInfo.ContainsKey(groupName))
                {
                    var stickerInfoList = tempGroupToInfo[groupName];
                    stickerGroupInfo.AllStickers = stickerInfoList.ToArray();
                }
                allStickerGroup.Add(stickerGroupInfo);
            }
            mAllStickerGroup = allStickerGroup.ToArray();
        }

        /// <summary>
        /// 取得指定按鈕貼圖資訊
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public StickerInfo GetInfo(string name)
        {
            Init();

            StickerInfo info = null;
            // The loop does not stop at a match, so among duplicate names the last entry wins; no
            // match returns null.
            for (int i = 0; i < mAllStickerInfo.Length; i++)
            {
                StickerInfo tempInfo = mAllStickerInfo[i];
                if (string.Equals(tempInfo.Name, name))
                {
                    info = tempInfo;
                }
            }
            return info;
        }

        /// <summary>
        /// 貼圖資訊總數
        /// </summary>
        public int InfoCount
        {
            get
            {
                Init();

                return mAllStickerInfo.Length;
            }
        }

        /// <summary>
        /// 取得指定索引貼圖資訊
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public StickerInfo GetInfoAt(int index)
        {
            Init();

            // Indexes the combined array (emoji, then normal, then custom); an out-of-range index
            // throws.
            return mAllStickerInfo[index];
        }

        /// <summary>
        /// 取得指定索引指定類別貼圖資訊
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public T GetInfoAt<T>(int index) where T : StickerInfo
        {
            Init();

            // The index counts only entries castable to T, so the same index picks different
            // entries for different T; it returns null when fewer than index + 1 entries match.
            int count = 0;
            for (int i = 0; i < mAllStickerInfo.Length; i++)
            {
                T info = mAllStickerInfo[i] as T;
                if (info != null)
                {
                    if (count == index)
                    {
                        return info;
                    }
                    // add count
                    count++;
                }
            }
            return null;
        }

        /// <summary>
        /// 取得指定資料的索引
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public int IndexOf<T>(T info) where T : StickerInfo
        {
            Init();

            // Counts the T entries up to and including the match, giving its position among T
            // entries only, the same numbering GetInfoAt<T> uses.
            int index = -1;
            for (int i = 0; i < mAllStickerInfo.Length; i++)
            {
                T tempInfo = mAllStickerInfo[i] as T;
                if (tempInfo != null)
                {
                    index++;
                    if (tempInfo == info)
                    {
                        break;
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// 取得群組資訊
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public StickerGroupInfo GetGroupInfo(string name)
        {
            Init();

            StickerGroupInfo info = null;
            for (int i = 0; i < mAllStickerGroup.Length; i++)
            {
                StickerGroupInfo tempInfo = mAllStickerGroup[i];
                // As in GetInfo, the last group with the name wins.
                if (string.Equals(tempInfo.Name, name))
                {
                    info = tempInfo;
                }
            }
            return info;
        }

        /// <summary>
        /// 根群組總數
        /// </summary>
        public int GroupInfoCount
        {
            get
            {
                Init();

                return mAllStickerGroup.Length;
            }
        }

        /// <summary>
        /// 取得指定索引根群組
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public StickerGroupInfo GetGroupInfoAt(int index)
        {
            Init();

            return mAllStickerGroup[index];
        }

        private void OnDestroy()
        {
            // Only sticker entries are disposed; the group array, whose groups hold these same
            // entries, is left as it is.
            for (int i = 0; i < mAllStickerInfo.Length; i++)
            {
                StickerInfo info = mAllStickerInfo[i];
                info.Dispose();
            }

            mAllStickerInfo = null;
        }
    }
}
