namespace Game12
{
	/// <summary>
	/// What one tile slot holds. A tile is its two-digit name, kind then number, the same value as
	/// the server's tile byte (Numnum = kind * 10 + num): kinds 0 to 2 are the suits with numbers
	/// 1 to 9, kinds 3 to 9 the honours with number 0; "00" is an empty slot and "99" a slot with
	/// no tile in it (hidden). State is 0 for a loose tile in hand, 1 chow, 2 pong, 3 open kong, 4
	/// concealed kong; Sort orders melds before loose tiles (AllMaAction.SetMaState/DoSort).
	/// </summary>
	public class MahjongState
	{
		private int m_iKind;
		private int m_iNum;
		private int m_iState;
		private int m_iSort;

		public void Initial()
		{
			m_iKind = 0;
			m_iNum = 0;
			m_iState = 0;
			m_iSort = 0;
		}

		public void SetName(string str)
		{
			m_iKind = str[0] - '0';
			m_iNum = str[1] - '0';
		}

		public string GetName()
		{
			return string.Empty + m_iKind + m_iNum;
		}

		public void SetNumnum(int val)
		{
			m_iKind = val / 10;
			m_iNum = val % 10;
		}

		public int GetNumnum()
		{
			return m_iKind * 10 + m_iNum;
		}

		public void SetKind(int val) { m_iKind = val; }
		public int GetKind() { return m_iKind; }
		public void SetNum(int val) { m_iNum = val; }
		public int GetNum() { return m_iNum; }
		public void SetState(int val) { m_iState = val; }
		public int GetState() { return m_iState; }
		public void SetSort(int val) { m_iSort = val; }
		public int GetSort() { return m_iSort; }
	}
}
