using UnityEngine;

namespace Game12
{
	/// <summary>
	/// A step counter that drives a long animation: while StartAction is set, each frame not held
	/// by Pause counts _actionCount up by one and hands it to Action. Stop ends the run and calls
	/// ReadyStop. flag and flag1 are free for the action to keep its own values (the shuffle keeps
	/// the kind and number of the tile it shows). InitStart is the owner's start routine.
	/// </summary>
	public class CAni : MonoBehaviour
	{
		public delegate void VoidDelegate();
		public delegate void ActionDelegate(int time);

		public VoidDelegate InitStart;
		public VoidDelegate ReadyStop;
		public ActionDelegate Action;

		public bool StartAction;
		public int _actionCount;
		public int flag;
		public int flag1;

		private int m_iPause;

		/// <summary>Holds the count for the next val frames.</summary>
		public void Pause(int val)
		{
			m_iPause = val;
		}

		public void Stop()
		{
			StartAction = false;
			m_iPause = 0;
			if (ReadyStop != null)
			{
				ReadyStop();
			}
		}

		private void Update()
		{
			if (!StartAction)
			{
				return;
			}
			if (m_iPause > 0)
			{
				m_iPause--;
				return;
			}
			_actionCount++;
			if (Action != null)
			{
				Action(_actionCount);
			}
		}
	}
}
