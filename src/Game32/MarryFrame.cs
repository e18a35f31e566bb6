/*
 * Gives scene-wide access to a second reel set whose spins start every cell at once with given
 * destinations; the instance is cached from FindObjectOfType until OnDestroy.
 */
using System;
using UnityEngine;

namespace Game32
{
    public class MarryFrame : MonoBehaviour
	{
        public Game32FrameMachine frameMachina;
		private static MarryFrame _instance = null;
		public static MarryFrame GetInstance
		{
			get
			{
				if (_instance == null)
				{
					MarryFrame marryFrame = UnityEngine.Object.FindObjectOfType (typeof(MarryFrame)) as MarryFrame;
					if (marryFrame != null)
					{
						_instance = marryFrame;
					}
				}
				return _instance;
			}
		}

		public void start1(int[] _mainResult)
		{
			// Reset zeroes the 48-frame count before marryStart copies the destinations unchanged
			// and starts every unit in the same frame.
			this.frameMachina.Reset();
			this.frameMachina.marryStart(1, _mainResult);
		}

		public void stopAll()
		{
			AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(2), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
		}

		public void finished()
		{
			Debug.Log("完成");
		}

		public void SetItemInit()
		{
			this.frameMachina.SetItemInit();
		}

		private void OnDestroy()
		{
			_instance = null;
		}
	}
}
