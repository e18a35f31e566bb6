using UnityEngine;

namespace Game12
{
	/// <summary>
	/// The last draw from the sea bottom (message 49): the tag lists up to ten tiles, two digits
	/// each, laid face down in lastOceanMa and turned up one every 20 frames; then the payout the
	/// message carried (Game12Main.dealyMoney) goes into the money and the credit, and both hands
	/// are revealed by ActionMaEndShow, which ends the round. SetItem keeps the message itself.
	/// </summary>
	public class ActionMaOcean : MonoBehaviour
	{
		public string m_tag = string.Empty;
		public ByteArray m_Item;
		public PlayGame mother;
		public int dTime;
		public bool accepTick;

		private int m_iCount;

		public void initActionMaOcean(GameObject mom)
		{
			mother = mom.GetComponentInChildren<PlayGame>();
		}

		public void SetTag(string str)
		{
			m_tag = str;
		}

		public void SetItem(ByteArray bt)
		{
			m_Item = bt;
		}

		public void Play()
		{
			m_iCount = Mathf.Min(m_tag.Length / 2, mother.lastOceanMa.Count);
			for (int i = 0; i < m_iCount; i++)
			{
				mother.lastOceanMa[i].mahjongState.SetName(m_tag.Substring(i * 2, 2));
				mother.lastOceanMa[i].SelectMaType(0);
				mother.lastOceanMa[i].SelectMa(0, 0);
				mother.lastOceanMa[i].gameObject.SetActive(true);
			}
			mother.oceanCover.gameObject.SetActive(true);
			mother.timeControl.TimeVisible(false);
			mother.actionSate = 0;
			dTime = 0;
			accepTick = true;
		}

		private void Update()
		{
			if (!accepTick)
			{
				return;
			}
			dTime++;
			if (dTime % 20 != 0)
			{
				return;
			}
			int index = dTime / 20 - 1;
			if (index < m_iCount)
			{
				Mahjong ma = mother.lastOceanMa[index];
				ma.SelectMa(ma.mahjongState.GetKind(), ma.mahjongState.GetNum());
				mother.mother.playMaSound(ma.mahjongState.GetKind(), ma.mahjongState.GetNum());
			}
			else if (index == m_iCount + 2)
			{
				accepTick = false;
				Lobby.BasicInfo.Money += mother.mother.dealyMoney;
				mother.mother.dealyMoney = 0;
				mother.mother.ShowCredit();
				mother.actionMaEndShow.Play(0);
			}
		}
	}
}
