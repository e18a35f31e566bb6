using UnityEngine;

namespace Game12
{
	/// <summary>
	/// A drawn game (message 61): shows the drawn-game word for 60 frames, then both hands are
	/// revealed by ActionMaEndShow, which ends the round.
	/// </summary>
	public class ActionMaNoGoal : MonoBehaviour
	{
		public PlayGame mother;
		public int dTime;
		public bool accepTick;

		public void initActionMaNoGoal(GameObject mom)
		{
			mother = mom.GetComponentInChildren<PlayGame>();
		}

		public void Play()
		{
			mother.actionTextAni[5].gameObject.SetActive(true);
			mother.actionTextAni[5].setPlay();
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
			if (dTime == 60)
			{
				accepTick = false;
				mother.actionTextAni[5].Stop();
				mother.actionTextAni[5].gameObject.SetActive(false);
				mother.actionMaEndShow.Play(0);
			}
		}
	}
}
