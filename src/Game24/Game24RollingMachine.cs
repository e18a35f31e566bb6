/*
 * Drives three reels (the RollingBar0..2 children), spinning them in OnStart and stopping each
 * when Update's frame counter reaches its threshold. Each reel stops at a destination asked from
 * game24Main.game24CentralDogma for its current position, kept in mainResult. The reels report
 * back through jobDone, and the third report calls finished, which asks game24Main for the result.
 * Separately, SetBarDarkInit starts a counter that dims all reels to picture state 2 after 300
 * frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game24
{
	public class Game24RollingMachine : MonoBehaviour
	{
		public Game24Main game24Main;
		private Game24RollingBar[] rollingBar;
		public static int Max_bar_Num;
		public int[] mainResult = new int[3];
		public bool[] barStopState = new bool[3];
		public bool allowAutoStop;
		public bool lightOn;
		public int powerSavingCounter;
		public int finishBarNum;
		public int waitStopBar;
		public int waitStopIndex;
		public int allowAutoStopCounter;
		private int[] stopSpeed;
		private int done;

		/// <summary>
		/// Expects children RollingBar0, RollingBar1 and RollingBar2, each carrying a
		/// Game24RollingBar; construct gives each reel a back-reference so it can call jobDone.
		/// </summary>
		private void Awake()
		{
			rollingBar = new Game24RollingBar[3];
			stopSpeed = new int[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject gameObject = transform.Find("RollingBar" + i).gameObject;
				rollingBar[i] = gameObject.GetComponent<Game24RollingBar>();
				rollingBar[i].construct(this);
			}
		}

		private void Start()
		{
			if (game24Main.OfflineMode)
			{
				SetRoll0StartIndex(0);
				SetRoll1StartIndex(5);
				SetRoll2StartIndex(24);
			}
		}

		private void Update()
		{
			// Frames are counted only while allowAutoStop is set, which Get22SetStopActive turns
			// on and finished turns off; barStopState keeps an already stopped reel from being
			// stopped again.
			if (allowAutoStop)
			{
				allowAutoStopCounter++;
				// Reel 0 fires one frame before its threshold: with the auto values 60, 80, 100
				// the reels stop on frames 59, 80 and 100; with 550 each, reel 0 stops on 549 and
				// the other two together on 550.
				if (allowAutoStopCounter == stopSpeed[0] - 1 && !barStopState[0])
				{
					if (!game24Main.isAutoGame)
					{
						game24Main.SetStopActive(_state: false);
						game24Main.stop0();
					}
					else
					{
						// In auto play the stop button is left active here and disabled 0.1 s
						// later by StopLineChangeEnabled.
						game24Main.stop0();
						Coroutine coroutine = CoroutineMgr.GetInstance.StartCoroutine(StopLineChangeEnabled(0));
					}
				}
				if (allowAutoStopCounter == stopSpeed[1] && !barStopState[1])
				{
					if (!game24Main.isAutoGame)
					{
						game24Main.SetStopActive(_state: false, 1);
						game24Main.stop1();
					}
					else
					{
						game24Main.stop1();
						Coroutine coroutine2 = CoroutineMgr.GetInstance.StartCoroutine(StopLineChangeEnabled(1));
					}
				}
				if (allowAutoStopCounter == stopSpeed[2] && !barStopState[2])
				{
					if (!game24Main.isAutoGame)
					{
						game24Main.SetStopActive(_state: false, 2);
						game24Main.stop2();
					}
					else
					{
						game24Main.stop2();
						Coroutine coroutine3 = CoroutineMgr.GetInstance.StartCoroutine(StopLineChangeEnabled(2));
					}
				}
			}
			if (lightOn)
			{
				// Counts frames after SetBarDarkInit; at 300 frames every reel switches to picture
				// state 2 and counting stops until SetBarDarkInit is called again.
				powerSavingCounter++;
				if (powerSavingCounter >= 300)
				{
					SetBarState(2);
					lightOn = false;
					powerSavingCounter = 0;
				}
			}
		}

		public void OnReset()
		{
			for (int i = 0; i < 3; i++)
			{
				rollingBar[i].Reset();
			}
		}

		public void OnStart()
		{
			// done must be cleared here so jobDone counts up to three again for this spin.
			done = 0;
			for (int i = 0; i < 3; i++)
			{
				rollingBar[i].StartRoll();
			}
			allowAutoStopCounter = 0;
			SoundManager.GetInstance.LoopSoundPlay(SoundManager.AllLoopSoundName.barRunSound, 4);
			if (!game24Main.isAutoGame)
			{
				stopSpeed = new int[3] { 550, 550, 550 };
			}
			else
			{
				stopSpeed = new int[3] { 60, 80, 100 };
			}
		}

		public void SetBarState(int _state)
		{
			for (int i = 0; i < 3; i++)
			{
				rollingBar[i].SetPicState(_state);
			}
		}

		public void jobDone(string _barName)
		{
			switch (_barName)
			{
			// Each stopped reel keeps its landing index as the start index for the next spin and
			// marks itself stopped.
			case "Bar0":
				SetRoll0StartIndex(mainResult[0]);
				barStopState[0] = true;
				game24Main.SetStopActive(_state: false);
				game24Main.tryToEndGame();
				break;
			case "Bar1":
				SetRoll1StartIndex(mainResult[1]);
				barStopState[1] = true;
				game24Main.SetStopActive(_state: false, 1);
				game24Main.tryToEndGame();
				break;
			case "Bar2":
				SetRoll2StartIndex(mainResult[2]);
				barStopState[2] = true;
				game24Main.SetStopActive(_state: false, 2);
				game24Main.tryToEndGame();
				break;
			}
			// done is incremented for any name, including unmatched ones, so finished runs on the
			// third report.
			done++;
			if (done == 3)
			{
				finished();
			}
		}

		public void barStopStateInit(bool _isStop)
		{
			for (int i = 0; i < 3; i++)
			{
				barStopState[i] = _isStop;
			}
		}

		public void finished()
		{
			game24Main.GetGameResult();
			SoundManager.GetInstance.LoopSoundStop(SoundManager.AllLoopSoundName.barRunSound);
			allowAutoStop = false;
		}

		public void SetRoll0StartIndex(int index)
		{
			rollingBar[0].SetStartIndex(index);
		}

		public void SetRoll1StartIndex(int index)
		{
			rollingBar[1].SetStartIndex(index);
		}

		public void SetRoll2StartIndex(int index)
		{
			rollingBar[2].SetStartIndex(index);
		}

		public void StopAll()
		{
			// The stop sound plays once here, so each StopBar call below is told not to play it.
			SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(10));
			// If any reel was already stopped by its own button, only the remaining ones are
			// stopped; otherwise all three stop in one of three rotated orders chosen at random,
			// e.g. case 1 gives reels 1, 2, 0.
			if (game24Main.stopLineState[0] || game24Main.stopLineState[1] || game24Main.stopLineState[2])
			{
				if (!game24Main.stopLineState[0])
				{
					StopBar0(isSoundPlay: false);
				}
				if (!game24Main.stopLineState[1])
				{
					StopBar1(isSoundPlay: false);
				}
				if (!game24Main.stopLineState[2])
				{
					StopBar2(isSoundPlay: false);
				}
			}
			else
			{
				switch (UnityEngine.Random.Range(0, 3))
				{
				case 0:
					StopBar0(isSoundPlay: false);
					StopBar1(isSoundPlay: false);
					StopBar2(isSoundPlay: false);
					break;
				case 1:
					StopBar1(isSoundPlay: false);
					StopBar2(isSoundPlay: false);
					StopBar0(isSoundPlay: false);
					break;
				case 2:
					StopBar2(isSoundPlay: false);
					StopBar0(isSoundPlay: false);
					StopBar1(isSoundPlay: false);
					break;
				}
			}
		}

		public void StopBar0(bool isSoundPlay = true)
		{
			if (isSoundPlay)
			{
				SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(10));
			}
			// The destination is requested for the reel's current position and saved in mainResult
			// so jobDone can reuse it as the next start index.
			mainResult[0] = game24Main.game24CentralDogma.requireRoll0Destination(rollingBar[0].GetCurrentPosition());
			rollingBar[0].StopRoll(mainResult[0]);
		}

		public void StopBar1(bool isSoundPlay = true)
		{
			if (isSoundPlay)
			{
				SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(10));
			}
			mainResult[1] = game24Main.game24CentralDogma.requireRoll1Destination(rollingBar[1].GetCurrentPosition());
			rollingBar[1].StopRoll(mainResult[1]);
		}

		public void StopBar2(bool isSoundPlay = true)
		{
			if (isSoundPlay)
			{
				SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(10));
			}
			mainResult[2] = game24Main.game24CentralDogma.requireRoll2Destination(rollingBar[2].GetCurrentPosition());
			rollingBar[2].StopRoll(mainResult[2]);
		}

		/// <summary>
		/// Fills mainResult for all three reels from their current positions without stopping any
		/// of them.
		/// </summary>
		public void SetStopIndex()
		{
			mainResult[0] = game24Main.game24CentralDogma.requireRoll0Destination(rollingBar[0].GetCurrentPosition());
			mainResult[1] = game24Main.game24CentralDogma.requireRoll1Destination(rollingBar[1].GetCurrentPosition());
			mainResult[2] = game24Main.game24CentralDogma.requireRoll2Destination(rollingBar[2].GetCurrentPosition());
		}

		public void Get22SetStopActive()
		{
			allowAutoStop = true;
			Coroutine coroutine = CoroutineMgr.GetInstance.StartCoroutine(SetStopLineShow());
		}

		/// <summary>
		/// Waits 1 s, then shows the stop lines, starts their animation and enables stopping, and
		/// ends the animation 2 s later.
		/// </summary>
		private IEnumerator SetStopLineShow()
		{
			yield return new WaitForSeconds(1f);
			game24Main.SetStopLineActive(true);
			game24Main.SetStopAni(_state: true);
			game24Main.SetStopActive();
			yield return new WaitForSeconds(2f);
			game24Main.SetStopAni(false);
		}

		public IEnumerator StopLineChangeEnabled(int _buttonIndex)
		{
			yield return new WaitForSeconds(0.1f);
			game24Main.stopLine[_buttonIndex].isEnabled = false;
		}

		public void SetBarDarkInit()
		{
			powerSavingCounter = 0;
			lightOn = true;
		}
	}
}
