/*
 * Serves as the scene-wide entry point for the main reels. Game32Main and the buttons call it to
 * start a spin, stop all reels or stop single columns, and it forwards these calls to its
 * Game32FrameMachine. It also handles the looping roll sound and the timing of the stop buttons.
 * The instance is found once through FindObjectOfType and cached until OnDestroy clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game32
{
    public class MainFrame : MonoBehaviour
	{
        public Game32FrameMachine frameMachina;

		private AudioSource slotRollSound;

		private bool isSlotTriggerStopAll;
		private static MainFrame _instance = null;
		public static MainFrame GetInstance
		{
			get
			{
				if (_instance == null)
				{
					MainFrame mainFrame = UnityEngine.Object.FindObjectOfType (typeof(MainFrame)) as MainFrame;
					if (mainFrame != null)
					{
						_instance = mainFrame;
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// Stores the result in the reels. SetHandAni then shows the stop buttons 1.4 s later and
		/// ends the stop animation 1.3 s after that.
		/// </summary>
		public void SetFrameMachinaResult(int[] _mainResult)
		{
			this.frameMachina.SetResult(_mainResult);
			base.StartCoroutine(this.SetHandAni());
		}

		public void start1(int[] _mainResult)
		{
			// Starts all units in one frame with the destinations the machine already holds.
			this.frameMachina.start(1);
		}

		public void start0()
		{
			// The roll sound loops until StopSlotRollSound runs, or until SetSlotRollSoundRoop
			// turns looping off as the units settle.
			this.slotRollSound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(10), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
			this.frameMachina.start(0);
		}

		public void stopAll()
		{
			AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(1), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
			// The reels stop 0.03 s later through WaitStop, while the buttons and the roll sound
			// are handled right away.
			base.StartCoroutine(this.WaitStop());
			Game32Main.GetInstance.SetStopActive(false, new int?(-1));
			this.StopSlotRollSound();
		}

		public void stop0()
		{
			AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(6), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
			// stop0 to stop4 each stop one column of the 5-wide grid and switch off that column's
			// button.
			this.frameMachina.stopLine(0);
			Game32Main.GetInstance.SetStopActive(false, new int?(0));
		}

		public void stop1()
		{
			AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(6), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
			this.frameMachina.stopLine(1);
			Game32Main.GetInstance.SetStopActive(false, new int?(1));
		}

		public void stop2()
		{
			AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(6), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
			this.frameMachina.stopLine(2);
			Game32Main.GetInstance.SetStopActive(false, new int?(2));
		}

		public void stop3()
		{
			AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(6), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
			this.frameMachina.stopLine(3);
			Game32Main.GetInstance.SetStopActive(false, new int?(3));
		}

		public void stop4()
		{
			AudioSource source = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(6), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
			this.frameMachina.stopLine(4);
			Game32Main.GetInstance.SetStopActive(false, new int?(4));
		}

		public bool GetSlotTriggerStopAll()
		{
			return this.isSlotTriggerStopAll;
		}

		public void SetSlotTriggerStopAll(bool isTrigger)
		{
			this.isSlotTriggerStopAll = isTrigger;
		}

		public void finished()
		{
			Debug.Log("完成");
		}

		public void SetItemInit()
		{
			this.frameMachina.SetItemInit();
		}

		private IEnumerator SetHandAni()
		{
			yield return new WaitForSeconds(1.4f);
			Game32Main.GetInstance.SetStopActive(true, new int?(-1));
			Game32Main.GetInstance.ChangeButton();
			yield return new WaitForSeconds(1.3f);
			Game32Main.GetInstance.SetStopAni(false);
		}

		private IEnumerator WaitStop()
		{
			yield return new WaitForSeconds(0.03f);
			this.frameMachina.stopAll();
			Game32Main.GetInstance.SetStopActive(false, new int?(-1));
		}

		public void SetSlotRollSoundRoop()
		{
			if (this.slotRollSound != null)
			{
				this.slotRollSound.loop = false;
			}
		}

		public void StopSlotRollSound()
		{
			if (this.slotRollSound != null)
			{
				this.slotRollSound.loop = true;
				this.slotRollSound.Stop();
			}
		}

		public void Reset()
		{
			// Clears the turbo stop-all guard so the next spin can trigger it again, and restarts
			// the machine's 48-frame count.
			this.SetSlotTriggerStopAll(false);
			this.frameMachina.Reset();
		}

		private void OnDestroy()
		{
			// Clearing the cache lets GetInstance search the scene again after this object is
			// destroyed.
			_instance = null;
			this.StopSlotRollSound();
		}
	}
}
