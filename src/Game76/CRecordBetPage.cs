/*
 * Shows the player's bet records in a SliderPanel scrolled list and serves as that panel's data
 * center. setRecordBetData stores the records and refills m_aryItem with one entry per record,
 * then updateAllUnit adds one panel row per entry. The panel calls repaintAsk to fill each row's
 * CRecordBetItem children from mData. Item clicks are passed on through OnClickIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game76
{
	public class CRecordBetPage : MonoBehaviour, ScrolledPanelDataCenter
	{
		public delegate void Delegate(CRecordBetItem item);

		private Game76.RecordItemData m_temp;

		public CRecordBetPage.Delegate OnClickIndex;

		public SliderPanel m_List;

		/// <summary>
		/// Row count used before any data arrives; setRecordBetData overwrites it with the record
		/// count.
		/// </summary>
		private int iIndex = 5;

		/// <summary>
		/// Only the number of entries matters: each entry stands for one row, and updateAllUnit
		/// adds one panel item per entry.
		/// </summary>
		private List<string> m_aryItem = new List<string>();

		private List<Game76.RecordItemData> mData = new List<Game76.RecordItemData>();

		private void Awake()
		{
			this.m_List.m_DataCenter = this;
			this.m_List.m_OnInitialized = new SliderPanel.voidCallbackFunc(this.OnInitialized);
			this.m_List.AddItem(false);
			this.m_aryItem.Clear();
			for (int i = 0; i < this.iIndex; i++)
			{
				base.name = "RecordBetPage";
				this.m_aryItem.Add(base.name);
			}
		}

		/// <summary>
		/// Called by the panel with the record index for a row. Every CRecordBetItem under that row
		/// is reset and then given mData[dataIndex]. With no data the row is left as it was.
		/// </summary>
		public void repaintAsk(int dataIndex, GameObject displayer)
		{
			if (this.mData != null && this.mData.Count > 0)
			{
				CRecordBetItem[] betItems = displayer.GetComponentsInChildren<CRecordBetItem>(true);
				int itemIndex = 0;
				while (itemIndex < betItems.Length)
				{
					betItems[itemIndex].initRecordBetItem();
					this.m_temp = this.mData[dataIndex];
					if (this.m_temp != null)
					{
						betItems[itemIndex].setItems(this.m_temp);
					}
					itemIndex++;
				}
			}
		}

		private void OnInitialized()
		{
			int i = 0;
			while (i < this.m_List.m_Container.transform.childCount)
			{
				GameObject rowObject = this.m_List.m_Container.transform.GetChild(i).gameObject;
				int childCount = this.m_List.m_Container.transform.GetChild(i).childCount;
				CRecordBetItem[] betItems = rowObject.GetComponentsInChildren<CRecordBetItem>();
				for (int j = 0; j < childCount; j++)
				{
					if (betItems[j] != null)
					{
						betItems[j].OnClickIndex += new CRecordBetItem.Delegate(this.OnClick);
					}
					// Only rows below iIndex are reset here; with the default of 5, a sixth
					// container child keeps its current contents.
					if (i < this.iIndex)
					{
						betItems[j].initRecordBetItem();
					}
				}
				i++;
			}
			this.updateAllUnit();
		}

		public void updateAllUnit()
		{
			this.m_List.ClearItem();
			int i = 0;
			while (i < this.m_aryItem.Count)
			{
				this.m_List.AddItem(false);
				i++;
			}
			this.m_List.ResizeContainer();
			this.m_List.m_SliderBar.value = 0f;
		}

		private void OnClick(CRecordBetItem tempItemp)
		{
			if (this.OnClickIndex != null)
			{
				this.OnClickIndex(tempItemp);
			}
		}

		private void open()
		{
			this.m_List.ClearItem();
			this.m_List.ResizeContainer();
			this.updateAllUnit();
			this.m_List.m_SliderBar.value = 0f;
		}

		public void setRecordBetData(List<Game76.RecordItemData> data)
		{
			this.iIndex = data.Count;
			this.mData = data;
			this.m_aryItem.Clear();
			for (int i = 0; i < this.iIndex; i++)
			{
				base.name = "RecordBetPage";
				this.m_aryItem.Add(base.name);
			}
			this.open();
		}

		private void Clear()
		{
			this.m_List.ClearItem();
		}
	}
}
