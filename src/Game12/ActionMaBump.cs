using UnityEngine;

namespace Game12
{
	/// <summary>
	/// Performs a pong: plays the word animation for 30 frames, then merges the two hand tiles
	/// (co[0], co[1]) and the claimed discard (co[2]) into a pong and waits for the player's
	/// discard.
	/// </summary>
	public class ActionMaBump : MonoBehaviour
	{
		public System.Collections.Generic.List<Mahjong> co = new System.Collections.Generic.List<Mahjong>();
		public PlayGame mother;
		public int dTime;
		public bool accepTick;

		public void initActionMaBump(GameObject mom)
		{
			mother = mom.GetComponentInChildren<PlayGame>();
		}

		public void SetCo(System.Collections.Generic.List<Mahjong> arr)
		{
			co = arr;
		}

		public void Play()
		{
			mother.actionTextAni[1].gameObject.SetActive(true);
			mother.actionTextAni[1].setPlay();
			mother.actionSate = 9;
			dTime = 0;
			accepTick = true;
		}

		public void Stop()
		{
			mother.playerMa[13].mahjongState.SetKind(co[2].mahjongState.GetKind());
			mother.playerMa[13].mahjongState.SetNum(co[2].mahjongState.GetNum());
			mother.allMaAction.SetMaState(mother.playerMa, co[0], 2);
			mother.allMaAction.SetMaState(mother.playerMa, co[1], 2);
			mother.allMaAction.SetMaState(mother.playerMa, mother.playerMa[13], 2);
			mother.playerMa = mother.allMaAction.DoSort(mother.playerMa, true, false);
			co[2].mahjongState.SetKind(0);
			co[2].mahjongState.SetNum(0);
			mother.allMaAction.ShowOceanMa();
			mother.allMaAction.ShowMyself();
			mother.actionTextAni[1].Stop();
			mother.actionTextAni[1].gameObject.SetActive(false);
			mother.actionSate = 2;
			for (int i = 0; i < mother.playerMa.Count; i++)
			{
				mother.playerMa[i].MaControl(mother.playerMa[i].mahjongState.GetState() == 0);
			}
			mother.okButton.isEnabled = true;
			mother.mother.SetOkBtn(1);
		}

		private void Update()
		{
			if (!accepTick)
			{
				return;
			}
			dTime++;
			if (dTime == 30)
			{
				accepTick = false;
				Stop();
			}
		}
	}
}
