/*
 * Declares plain data holders: an abstract base with a special-game flag and rate, and three
 * nested subclasses that add one prize result, two int lists, or a list of row records.
 */
namespace Elmetra {

    public abstract class BaseDataType {
		public bool   m_bSpecialGame;
		public int    m_iSpecialRate;

        /// <summary>
        /// 로우별 당첨금을 기록한다.
        /// </summary>
		public class RecordAllItemMoney {
			public bool			isWin;
			public int			itemMoney;
		    public int			useSignIndex;
			public int			rate;
			public int			firstPrize;
		}

        /// <summary>
        /// Nested subclasses also derive from BaseDataType, so each inherits m_bSpecialGame and
        /// m_iSpecialRate.
        /// </summary>
        public class DataType0 : BaseDataType {
			public bool				m_bWinMoney;
			public int				m_iPrize;
		}
        public class DataType1 : BaseDataType {
			/// <summary>
			/// Both lists start empty, not null, on each new instance.
			/// </summary>
			public System.Collections.Generic.List<int>	m_listPrize = new System.Collections.Generic.List<int>();
			public System.Collections.Generic.List<int>	m_listWinMoney = new System.Collections.Generic.List<int>();
		}
        public class DataType2 : BaseDataType {
			public System.Collections.Generic.List<RecordAllItemMoney>	m_listItemMoney = new System.Collections.Generic.List<RecordAllItemMoney>();
		}
    }
}
