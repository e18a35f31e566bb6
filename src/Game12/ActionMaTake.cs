using UnityEngine;

namespace Game12
{
	/// <summary>
	/// The player's draw: Play puts the tile named by the tag (RcvDraw, RcvGun) into slot 13 and
	/// lifts it in over 10 frames; tag "00" is the magic draw, which runs the shuffle
	/// (ActionMaMagic) and comes back through Stop. Stop opens the player's turn: win and kong are
	/// offered when the hand allows them; a listening player without a win discards the drawn tile
	/// at once.
	/// </summary>
	public class ActionMaTake : MonoBehaviour
	{
		public string m_tag = string.Empty;
		public PlayGame mother;
		public int dTime;
		public bool accepTick;

		private Vector2 posVec2 = new Vector2(0, 0);

		public void initActionMaTake(GameObject mom)
		{
			mother = mom.GetComponentInChildren<PlayGame>();
		}

		public void SetTag(string str)
		{
			m_tag = str;
		}

		public void Play()
		{
			if (m_tag == "00")
			{
				mother.actionMaMagic.Play();
				return;
			}
			mother.playerMa[13].mahjongState.SetName(m_tag);
			mother.playerMa[13].mahjongState.SetState(0);
			mother.playerMa[13].mahjongState.SetSort(0);
			mother.playerMa[13].SelectMaType(1);
			mother.playerMa[13].SelectMa(mother.playerMa[13].mahjongState.GetKind(), mother.playerMa[13].mahjongState.GetNum());
			posVec2.x = 1046;
			posVec2.y = -473;
			mother.playerMa[13].transform.localPosition = posVec2;
			mother.playerMa[13].gameObject.SetActive(true);
			mother.mother.playSound(7, false);
			dTime = 0;
			accepTick = true;
		}

		public void Stop()
		{
			accepTick = false;
			posVec2.x = 1046;
			posVec2.y = -523;
			mother.playerMa[13].transform.localPosition = posVec2;
			mother.playerMa[13].gameObject.SetActive(true);
			mother.allMaAction.ShowMyself();
			mother.actionSate = 2;
			bool goal = mother.analyze.IsGoal(mother.playerMa);
			if (goal)
			{
				mother.goalButton.isEnabled = true;
			}
			if (mother.playerListen.isVisible)
			{
				if (goal)
				{
					mother.allMaAction.ShowText(true, 3);
				}
				else
				{
					mother.Discard(13);
				}
				return;
			}
			if (mother.analyze.IsGunMyself(mother.playerMa).Count > 0)
			{
				mother.gunButton.isEnabled = true;
			}
			for (int i = 0; i < mother.playerMa.Count; i++)
			{
				mother.playerMa[i].MaControl(mother.playerMa[i].mahjongState.GetState() == 0);
			}
			mother.okButton.isEnabled = true;
			mother.timeControl.Play();
		}

		private void Update()
		{
			if (!accepTick)
			{
				return;
			}
			dTime++;
			if (dTime <= 10)
			{
				posVec2.x = 1046;
				posVec2.y = -473 - dTime * 5;
				mother.playerMa[13].transform.localPosition = posVec2;
			}
			else
			{
				Stop();
			}
		}
	}
}
