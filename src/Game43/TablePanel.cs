/*
 * Manages the lobby's tables as children of a grid, each identified by a child name equal to its
 * index. addTable creates or updates a table. The increase and decrease calls adjust its head
 * count. Selecting a table sends an enter request and locks every table's enter button until the
 * table list arrives or the login fails.
 */
using UnityEngine;

namespace Game43
{
	public class TablePanel : MonoBehaviour
	{
		public UIGrid grid;
		public GameObject tablePrefab;
		public UILabel m_txtTitleName;
		private int m_nMaxShowNum = 4;

		public void setTitle(string igameName, int color)
		{
			m_txtTitleName.text = igameName;
		}

		public void onSelectTable(int tableNumber)
		{
			if (GameCenter.instance == null)
				return;

			if (GameCenter.instance.service == null)
				return;

			// The request is two bytes: a leading 11, then the table number cast to a byte.
			byte[] data = new byte[]{11, (byte)tableNumber
			};
			GameCenter.instance.service.Transmit(data);
			// Locks every enter button so no second request can be sent before a reply arrives.
			SetAllTablesIsSendEnterTable(true);
		}


        public void RecvTableList()
        {
			SetAllTablesIsSendEnterTable(false);
        }
		public void RecvLoginTableFailed()
		{
			SetAllTablesIsSendEnterTable(false);
		}


		private void SetAllTablesIsSendEnterTable(bool isSend)
        {
			for (int i = 0; i < grid.transform.childCount; i++)
			{
				Table table = grid.transform.GetChild(i).GetComponent<Table>();
				table.IsSendEnterTable = isSend;
			}
		}


		public void addTable(int index, bool fixedType, int number)
		{
			GameObject table = null;
			for (int i = 0; i < grid.transform.childCount; i++)
			{
				Transform child = grid.transform.GetChild(i);
				if (child.name.Equals(index.ToString()))
				{
					table = child.gameObject;
					break;
				}
			}
			// New tables start with all person icons hidden, so updateUI later shows exactly as
			// many as the count.
			if (table == null)	// 表示沒有這張桌子, 就新增一個
			{
				table = Instantiate(tablePrefab);
				table.transform.parent = grid.transform;
				table.transform.localScale = new Vector3(1, 1, 1);
				table.transform.localPosition = new Vector3(0, 0, 0);
				table.name = index.ToString();

				Table t = table.GetComponent<Table>();
				t.hidePlayerIcon();
				t.monter = this;
			}
			// Index, style and count are rewritten on every call, for new and existing tables
			// alike.
			table.GetComponent<Table>().index = index;
			table.GetComponent<Table>().fixedType = fixedType;
			table.GetComponent<Table>().number = number;
		}

		public void increaseTableNumber(int index)
		{
			for (int i = 0; i < grid.transform.childCount; i++)
			{
				if (grid.transform.GetChild(i).name.Equals(index.ToString()))
				{
					Table table = grid.transform.GetChild(i).GetComponent<Table>();
					// An unknown index changes nothing. Going past 100 is ignored by the Table
					// setter.
					table.number += 1;
					break;
				}
			}
		}

		public void decreaseTableNumber(int index)
		{
			for (int i = 0; i < grid.transform.childCount; i++)
			{
				if (grid.transform.GetChild(i).name.Equals(index.ToString()))
				{
					Table table = grid.transform.GetChild(i).GetComponent<Table>();
					table.number -= 1;
					break;
				}
			}
		}

		public bool isTableFixedType(int index)
		{
			for (int i = 0; i < grid.transform.childCount; i++)
			{
				Transform trans = grid.transform.GetChild(i);
				if (trans.name.Equals(index.ToString()))
				{
					return trans.gameObject.GetComponent<Table>().fixedType;
				}
			}
			// An index with no matching table reports true.
			return true;
		}
	}
}
