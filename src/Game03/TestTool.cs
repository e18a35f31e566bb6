/*
 * Builds a fixed table of named test spin codes and shows their names in a popup list. Choosing an
 * entry sends that entry's code string unchanged to Game03Center.testSpin. Names act as dictionary
 * keys, and a parallel list keeps them in insertion order for the popup.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game03
{
	public class TestTool : MonoBehaviour {

		int id;

		public UIPopupList m_PopupList;
		Dictionary<string, MissionData>   m_MissionDatas = new Dictionary<string, MissionData>();

		List<string>	m_MissionName = new List<string>();
		// Use this for initialization
		void Awake () {
			// The handler is registered before the items are filled in, so any change event raised
			// while setting items already reaches onSelectItem.
			EventDelegate onChange = EventDelegate.Add(m_PopupList.onChange, onSelectItem);
			InitData();
		}

		void InitData()
		{
			// The code strings are passed through as they are; this class never parses their
			// contents.
			AddData("No Win", "1234516789--0");
			AddData("Less Win", "1456543284-7-180");
			AddData("Win + Two Sca7", "1456543AA4-7-420");
			AddData("Two Sca7", "1BA9423456--80");
			AddData("Eight Sca7", "1BA9AAAA99-23568-9800");
			AddData("Line 7+ Sca7", "19996A96A2-15-4100");
			AddData("Bar", "1678614689-14-400");
            AddData("All Fruit", "1232414232--1200");
			AddData("All Fruit + Line", "1341314124-368-1340");
            AddData("All Grape", "1333333333--4800");
            AddData("All Same 7", "1999999999--40000");
			AddData("All Ran 7", "19A9A9A9A9--16000");
			AddData("All Ran Bar", "1786786786--3200");
			AddData("Litchi Two Line", "1212414932-5-50");
			AddData("Bell Three Line", "1232555232-2-200");


			AddData("All Fruit + JP Litchi", "1341341424-6-1340-X2110-2A00000000--0");
			AddData("JP Litchi + No 7", "1615214674-5-50-X2110-2A00000000--0");
			AddData("JP Litchi + Sca7 + 7", "119A123567-1247-190-X2110-2A000A0000--240");
			AddData("JP Litchi + All 7", "1123123567-1247-110-X129-2A9AA9A99A--16000");
			AddData("JP Litchi + All Fruit", "1214313422-5-1250-X211-2A090A0009-7-900");

			AddData("JP Bell", "1555355147-138-240-W9830-3600060700--0-3707000678-3-100-3800606060--0-3086600060--0-3608708066-6-100-3700080000--0-3700088078-7-100");
			AddData("JP Bell + Sca7", "1555355199-138-240-W68532-3600860700-4-100-3707000678-3-100-3800606060--0-3086600060--0-3608708066-6-100-3700088078-7-100-3068800007--0");
			AddData("JP Bell + Litchi", "1158153457-45-310-W32842-3600860700-4-100-3707000678-3-100-3800606060--0-3086600060--0-3608708066-6-100-3700088078-7-100-3700088078-7-100-X211-2A090A0009-7-900");

			AddData("JP Logo", "1B3B2B9B4B--0-L251670");
			AddData("JP Logo + Line", "1BBB1B9B4B-2-20-L25110");
			AddData("JP Logo + Line + 7", "1B1B2B9B9B-5-180-L1234567");
			AddData("JP Logo + 7", "1B2B2B9B9B--180-L1234567");

			SetPopupList();
		}

		void AddData(string name, string code)
		{
			MissionData md = new MissionData(id, name, code);
			// Dictionary.Add throws on a repeated name, so every label must be unique. IDs count
			// up from 0 in the order entries are added.
			m_MissionDatas.Add(name, md);

			m_MissionName.Add(name);

			id++;
		}

		void SetPopupList()
		{
			List<string> names = new List<string>();
			int i = 0;
			// m_MissionName grows in step with the dictionary inside AddData, so both have the
			// same count and this copies the names in insertion order.
			while(i < m_MissionDatas.Count)
			{
				names.Add(m_MissionName[i]);

				i++;
			}
			m_PopupList.items = names;
		}

		void onSelectItem()
		{
			string s = m_PopupList.value;
			// The indexer throws if the popup value is not one of the added names, for example
			// when nothing has been selected yet.
			Game03Center.GetInstance.testSpin(m_MissionDatas[s].m_Code);
		}

		public struct MissionData
		{
			public int m_nID;
			public string	m_Name;
			public string m_Code;

			public MissionData(int Id, string name, string code)
			{
				m_nID = Id;
				m_Name = name;
				m_Code = code;
			}
		}
	}
}
