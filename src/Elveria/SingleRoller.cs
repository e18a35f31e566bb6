/*
 * Holds one roller's fixed-size list of icon entries and a count of how many have been shown. The
 * constructor allocates every entry, and setAllIconData overwrites their fields in place. Callers
 * advance the count with addShowEndCount or setShowEndCount. getNextIconArrayIndex walks from the
 * last entry toward the first as the count grows, and isShowToEnd reports when the count covers
 * the whole array.
 */
using UnityEngine;

namespace Elveria
{
	/// <summary>
	/// 滚动器
	/// 
	/// </summary>
	public class SingleRoller
	{
		private SingleRoller.IconData[] m_IconData;

		private int m_nShowEndCount;

		private int i;

		public SingleRoller(int dataNum)
		{
			this.m_IconData = new SingleRoller.IconData[dataNum];
			for (i = 0; i < dataNum; i++)
			{
				this.m_IconData[i] = new SingleRoller.IconData();
			}
		}
		/// <summary>
		/// 根据索引取数据
		/// 
		/// </summary>
		public SingleRoller.IconData getOneIconData(int arrayIndex)
		{
			if (arrayIndex < 0 || arrayIndex >= this.m_IconData.Length)
			{
				// An out-of-range index falls back to entry 0 instead of throwing.
				arrayIndex = 0;
			}
			return this.m_IconData[arrayIndex];
		}
		/// <summary>
		/// 取全部数据
		/// 
		/// </summary>
		public SingleRoller.IconData[] getAllIconData()
		{
			return this.m_IconData;
		}
		/// <summary>
		/// 设置全部数据
		/// 
		/// </summary>
		public void setAllIconData(SingleRoller.IconData[] iconDatas)
		{
			for (i = 0; i < iconDatas.Length; i++)
			{
				// Fields are copied into the existing entries, so arrays already returned by
				// getAllIconData see the new values.
				this.m_IconData[i].m_Icon = iconDatas[i].m_Icon;
				this.m_IconData[i].m_Show20Percent = iconDatas[i].m_Show20Percent;
			}
		}
        /// <summary>
        /// 下个icon索引位置
        /// 
        /// </summary>
        public int getNextIconArrayIndex()
        {
            if (m_IconData == null)
            {
                return 0;
            }
            // With 5 entries, a count of 0 gives index 4 and a count of 4 gives 0. A count of 5
            // gives −1, which getOneIconData maps to 0.
            return m_IconData.Length - m_nShowEndCount - 1;
        }
        /// <summary>
        /// 滚动器未显示完的icon数
        /// 
        /// </summary>
        public int getNoShowEndCount()
		{
			return this.m_IconData.Length - this.m_nShowEndCount;
		}

		public int getShowEndCount()
		{
			return this.m_nShowEndCount;
		}

		public void addShowEndCount()
		{
			this.m_nShowEndCount++;
		}

		public void setShowEndCount(int count)
		{
			this.m_nShowEndCount = count;
		}
		/// <summary>
		/// 判断滚动器是否全部显示完
		/// 
		/// </summary>
		public bool isShowToEnd()
		{
			bool result;
			if (this.m_nShowEndCount >= this.m_IconData.Length)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
		/// <summary>
		/// 滚动器数据
		/// 
		/// </summary>
		public class IconData
		{
			public int m_Icon;
			public bool m_Show20Percent;
		}
	}
}
