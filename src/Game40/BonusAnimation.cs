/*
 * Turns two parameterless calls into the Finish and Close callbacks, invoking each only when a
 * handler is assigned and doing nothing otherwise.
 */
using UnityEngine;

namespace Game40
{
    public class BonusAnimation : MonoBehaviour
	{
        public Delegate Finish;
		public Delegate Close;

        public delegate void Delegate();

        public void AnimationEnd()
        {
            if (Finish != null)
                Finish();
        }

		public void CloseWall()
		{
			if(Close != null)
				Close();
		}
	}
}
