using UnityEngine;

namespace Game12
{
	/// <summary>
	/// After the first change (message 22): turns the player's new tiles face up over 13 frames,
	/// sorts the hand, then asks the server for the round's first draw (12, 26).
	/// </summary>
	public class ActionMaSelectChange : MonoBehaviour
	{
		public PlayGame mother;
		public int dTime;
		public bool accepTick;

		public void initActionMaSelectChange(GameObject mom)
		{
			mother = mom.GetComponentInChildren<PlayGame>();
		}

		public void Play()
		{
			for (int i = 0; i < 13; i++)
			{
				mother.playerMa[i].MaControl(false);
				mother.playerMa[i].mahjongState.SetState(0);
				mother.playerMa[i].mahjongState.SetSort(0);
				mother.playerMa[i].SelectMa(0, 0);
			}
			mother.allMaAction.ShowText(false, 1);
			mother.timeControl.TimeVisible(false);
			dTime = 0;
			accepTick = true;
		}

		public void Stop()
		{
			accepTick = false;
			mother.playerMa = mother.allMaAction.DoSort(mother.playerMa, true, false);
			mother.allMaAction.ShowMyself();
			ByteArray ba = new ByteArray();
			ba.writeByte(12);
			ba.writeByte(26);
			mother.mother.SendMsg(ba.ToArray());
		}

		private void Update()
		{
			if (!accepTick)
			{
				return;
			}
			dTime++;
			if (dTime <= 13)
			{
				Mahjong ma = mother.playerMa[dTime - 1];
				ma.SelectMa(ma.mahjongState.GetKind(), ma.mahjongState.GetNum());
			}
			else
			{
				Stop();
			}
		}
	}
}
