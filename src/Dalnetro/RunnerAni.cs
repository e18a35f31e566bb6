/*
 * Animates one runner token around four base positions in a bonus game. Public calls choose a
 * state, and Update advances that state once per frame. RunnerAppear scales and fades the runner
 * in. BaseRunning walks it from base to base and collects each base's rate from
 * Game59Main.instance.m_bonusGame. A pop then leads either into a looping Wait pulse or, for a
 * runner that came round with m_bDisappear set, into Disappear, which deactivates it. Init must
 * run first, and m_iPathIndex keeps the runner's base across calls.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalnetro
{
	public class RunnerAni : MonoBehaviour
	{
		public enum eRunnerPosState
		{
			HomeBase,
			FirstBase,
			SecondBase,
			ThirdBase
		}

		public enum eRunnerAniState
		{
			Idle,
			Start,
			MoveStart,
			MoveStop,
			Fireball,
			Wait,
			Disappear
		}

		/// <summary>
		/// Local positions of the four stops, indexed by m_iPathIndex. Entry 0 is where Init and
		/// Reset place the runner, and a run that passes entry 3 returns to entry 0's position.
		/// </summary>
		private Vector2[] m_bagPos = new Vector2[]
		{
			new Vector2(-93f, -110f),
			new Vector2(139f, 43f),
			new Vector2(-90f, 142f),
			new Vector2(-320f, 43f)
		};

		/// <summary>
		/// Fireball effect positions, chosen by m_iPathIndex in FireballIsPlay.
		/// </summary>
		private Vector2[] m_fireballPos = new Vector2[]
		{
			new Vector2(33f, 110f),
			new Vector2(-199f, -43f),
			new Vector2(30f, -142f),
			new Vector2(260f, -43f)
		};

		public RunnerAni.eRunnerPosState m_runnerStartState;

		public RunnerAni.eRunnerPosState m_runnerEndState;

		public RunnerAni.eRunnerAniState m_runnerAniState;

		public Animation m_firballAni;

		private bool m_bUse;

		private bool m_bDisappear;

		private Vector2 m_runnerPos = Vector2.zero;

		private Vector2 m_startPos = Vector2.zero;

		private Vector2 m_endPos = Vector2.zero;

		private Vector2 m_runnerSize = Vector2.zero;

		private UISprite m_sprite;

		public float m_alphaDuration = 15f;

		private int m_iStep;

		private bool m_bLastRunner;

		private float m_endSize;

		private float m_currentSize;

		private float m_startAlpha = 0.5f;

		private float m_endAlpha = 1f;

		private float m_alphaTime;

		private float m_alphaClamp;

		/// <summary>
		/// Index of the base the runner is moving toward or standing on. BaseRunning increments it
		/// before motion starts, so after a run it equals the base reached; 4 means the runner came
		/// round to entry 0's position.
		/// </summary>
		private int m_iPathIndex;

		/// <summary>
		/// Distance per tick along a segment. The MoveTowards distance is m_iTick times this value,
		/// measured from m_startPos.
		/// </summary>
		public float m_fSpeed = 35f;

		private bool m_bPlay;

		private bool m_bMoveAni;

		private bool m_bStopAni;

		private int m_iTick;

		private int m_iMoveTick;

		/// <summary>
		/// Path index at which movement stops. It is capped at the array length, 4, when the run
		/// would pass the last base.
		/// </summary>
		private int m_iEndIndex;

		/// <summary>
		/// Rates collected at each base this run, summed later by GetTotalScore.
		/// </summary>
		private List<float> m_iRunnerScore = new List<float>();

		private float m_fSingleRunnerTotalScore;

		/// <summary>
		/// Caches the child sprite that every scale and alpha change uses, and places the runner on
		/// entry 0.
		/// </summary>
		public void Init(GameObject bonusGame)
		{
			this.m_sprite = base.gameObject.transform.Find("runner").GetComponent<UISprite>();
			base.gameObject.transform.localPosition = this.m_bagPos[0];
		}

		private void Update()
		{
			if (this.m_bPlay)
			{
				switch (this.m_runnerAniState)
				{
				case RunnerAni.eRunnerAniState.Start:
					// Alpha rises from 0.5 to 1 over m_alphaDuration frames (15 by default).
					// Meanwhile the size grows by 0.1 from 0.8 to 1.1, then shrinks by 0.08 back
					// to 1. The appearance ends only when alpha, step and size have all settled.
					this.m_alphaTime += 1f;
					this.m_alphaClamp = Mathf.Clamp01(this.m_alphaTime / this.m_alphaDuration);
					this.m_sprite.alpha = Mathf.SmoothStep(this.m_startAlpha, this.m_endAlpha, this.m_alphaClamp);
					if (this.m_iStep == 0)
					{
						if (this.m_currentSize + 0.1f < this.m_endSize)
						{
							this.m_currentSize += 0.1f;
						}
						else
						{
							this.m_iStep = 1;
							this.m_currentSize = this.m_endSize;
							this.m_endSize = 1f;
						}
					}
					else if (this.m_iStep == 1)
					{
						if (this.m_currentSize - 0.08f > this.m_endSize)
						{
							this.m_currentSize -= 0.08f;
						}
						else
						{
							this.m_currentSize = this.m_endSize;
						}
					}
					this.SetSize();
					if (this.m_sprite.alpha == 1f && this.m_iStep == 1 && this.m_currentSize == this.m_endSize)
					{
						this.m_runnerAniState = RunnerAni.eRunnerAniState.Idle;
						this.m_bPlay = false;
					}
					break;
				case RunnerAni.eRunnerAniState.MoveStart:
					this.m_iTick++;
					// A segment moves by m_iTick * m_fSpeed from its start. From entry 0 to entry
					// 1, about 278 units, the runner needs eight frames at speed 35, and
					// MoveTowards then lands exactly on the target. Comparing only x is enough
					// because every pair of consecutive base positions differs in x.
					if (this.m_runnerPos.x != this.m_endPos.x)
					{
						this.m_runnerPos = Vector2.MoveTowards(this.m_startPos, this.m_endPos, this.m_iTick * this.m_fSpeed);
						base.gameObject.transform.localPosition = this.m_runnerPos;
					}
					else if (this.m_iEndIndex <= this.m_iPathIndex)
					{
						if (this.m_bLastRunner)
						{
							SoundManager.GetInstance.PlayOnce(32);
						}
						Game59Main.instance.m_bonusGame.BasebagRateAniPlay(this.m_iPathIndex - 1, true);
						this.m_iRunnerScore.Add(Game59Main.instance.m_bonusGame.GetbasebagRate(this.m_iPathIndex - 1));
						this.m_bMoveAni = false;
						this.RunnerMoveStop();
					}
					else
					{
						// The runner is passing an intermediate base. After two frames on it, the
						// next segment starts from that base, its rate is requested with false and
						// recorded, and the path index advances. At index 3 the next target is
						// entry 0.
						this.m_iMoveTick++;
						if (this.m_iMoveTick == 2)
						{
							this.m_iTick = 0;
							this.m_startPos = this.m_bagPos[this.m_iPathIndex];
							Game59Main.instance.m_bonusGame.BasebagRateAniPlay(this.m_iPathIndex - 1, false);
							if (this.m_iPathIndex + 1 < this.m_bagPos.Length)
							{
								this.m_endPos = this.m_bagPos[this.m_iPathIndex + 1];
							}
							else
							{
								this.m_endPos = this.m_bagPos[0];
							}
							this.m_iRunnerScore.Add(Game59Main.instance.m_bonusGame.GetbasebagRate(this.m_iPathIndex - 1));
							this.m_iPathIndex++;
							this.m_iMoveTick = 0;
							if (this.m_bLastRunner)
							{
								SoundManager.GetInstance.PlayOnce(32);
							}
						}
					}
					break;
				// Pops the runner from 1 to 1.2 and back to 1 in steps of 0.08. Once settled, it
				// chooses Wait or Disappear and reports the run's total. m_bPlay stays true, so
				// the chosen state runs from the next frame.
				case RunnerAni.eRunnerAniState.MoveStop:
					if (this.m_iStep == 0)
					{
						if (this.m_currentSize + 0.08f < this.m_endSize)
						{
							this.m_currentSize += 0.08f;
						}
						else
						{
							this.m_iStep = 1;
							this.m_currentSize = this.m_endSize;
							this.m_endSize = 1f;
						}
					}
					else if (this.m_iStep == 1)
					{
						if (this.m_currentSize - 0.08f > this.m_endSize)
						{
							this.m_currentSize -= 0.08f;
						}
						else
						{
							this.m_currentSize = this.m_endSize;
						}
					}
					this.SetSize();
					if (this.m_iStep == 1 && this.m_currentSize == this.m_endSize)
					{
						this.m_bStopAni = false;
						this.GoBackHomeBaseFinished();
						this.GetTotalScore();
					}
					break;
				// Loops until WaitAniStop. It grows from 1 to 1.1 by 0.008 per frame (about 13
				// frames), shrinks back by 0.013 (about 8 frames), then holds for five frames and
				// repeats. When entered from MoveStop the step is already 1 at size 1, so the loop
				// begins with the hold.
				case RunnerAni.eRunnerAniState.Wait:
					if (this.m_iStep == 0)
					{
						if (this.m_currentSize + 0.008f < this.m_endSize)
						{
							this.m_currentSize += 0.008f;
						}
						else
						{
							this.m_iTick = 0;
							this.m_iStep = 1;
							this.m_currentSize = this.m_endSize;
							this.m_endSize = 1f;
						}
					}
					else if (this.m_iStep == 1)
					{
						if (this.m_currentSize - 0.013f > this.m_endSize)
						{
							this.m_currentSize -= 0.013f;
						}
						else
						{
							this.m_currentSize = this.m_endSize;
							this.m_endSize = 1.1f;
							this.m_iTick = 0;
							this.m_iStep = 2;
						}
					}
					else if (this.m_iStep == 2)
					{
						this.m_iTick++;
						if (this.m_iTick >= 5)
						{
							this.m_iStep = 0;
						}
					}
					this.SetSize();
					break;
				// When entered from MoveStop, the step and size are already settled, so the runner
				// is deactivated on the next frame. When started by DisappearAniPlay, it first
				// pulses to 1.2 and back.
				case RunnerAni.eRunnerAniState.Disappear:
					if (this.m_iStep == 0)
					{
						if (this.m_currentSize + 0.05f < this.m_endSize)
						{
							this.m_currentSize += 0.05f;
						}
						else
						{
							this.m_iStep = 1;
							this.m_currentSize = this.m_endSize;
							this.m_endSize = 1f;
						}
					}
					else if (this.m_iStep == 1)
					{
						if (this.m_currentSize - 0.05f > this.m_endSize)
						{
							this.m_currentSize -= 0.05f;
						}
						else
						{
							this.m_currentSize = this.m_endSize;
						}
					}
					this.SetSize();
					if (this.m_iStep == 1 && this.m_currentSize == this.m_endSize)
					{
						base.gameObject.SetActive(false);
						this.m_runnerAniState = RunnerAni.eRunnerAniState.Idle;
						this.m_bPlay = false;
					}
					break;
				}
			}
		}

		public void SetSize()
		{
			this.m_runnerSize.x = this.m_currentSize;
			this.m_runnerSize.y = this.m_currentSize;
			this.m_sprite.transform.localScale = this.m_runnerSize;
		}

		/// <summary>
		/// Starts the appearance at scale 0.8 and alpha 0.5. isLastRunner also makes each later
		/// base arrival or pass play sound 32.
		/// </summary>
		public void RunnerAppear(bool isLastRunner = false)
		{
			this.m_bLastRunner = isLastRunner;
			this.m_runnerAniState = RunnerAni.eRunnerAniState.Start;
			this.m_sprite.gameObject.SetActive(true);
			this.m_startAlpha = 0.5f;
			this.m_endAlpha = 1f;
			this.m_sprite.alpha = this.m_startAlpha;
			this.m_iStep = 0;
			this.m_currentSize = 0.8f;
			this.m_endSize = 1.1f;
			this.SetSize();
			this.m_bPlay = true;
		}

		/// <summary>
		/// Example: from index 1 with moveCount 2, the end index is 3, so the runner passes base 2
		/// and stops at base 3. From index 2 with moveCount 2 or more, the sum is not below 4, so
		/// the run is capped at 4, ending on entry 0's position and marked to disappear.
		/// </summary>
		public void BaseRunning(int moveCount)
		{
			this.m_bUse = true;
			this.m_bDisappear = false;
			// The rates are per run, so the list is emptied before collecting starts.
			this.m_iRunnerScore.Clear();
			// A runner that finished a lap (index 4) restarts from entry 0.
			if (this.m_iPathIndex >= 4)
			{
				this.m_iPathIndex = 0;
			}
			this.m_startPos = this.m_bagPos[this.m_iPathIndex];
			this.m_runnerPos = this.m_startPos;
			base.gameObject.transform.localPosition = this.m_runnerPos;
			if (this.m_iPathIndex + moveCount < this.m_bagPos.Length)
			{
				this.m_iEndIndex = this.m_iPathIndex + moveCount;
			}
			else
			{
				this.m_bDisappear = true;
				this.m_iEndIndex = this.m_bagPos.Length;
			}
			if (this.m_iPathIndex + 1 < this.m_bagPos.Length)
			{
				this.m_endPos = this.m_bagPos[this.m_iPathIndex + 1];
			}
			else
			{
				this.m_endPos = this.m_bagPos[0];
			}
			this.m_iPathIndex++;
			this.m_bMoveAni = true;
			this.m_iTick = 0;
			this.m_iMoveTick = 0;
			this.m_runnerAniState = RunnerAni.eRunnerAniState.MoveStart;
			this.m_bPlay = true;
		}

		public void SetIsDisappear(bool isDisappear)
		{
			this.m_bDisappear = isDisappear;
		}

		public bool GetIsDisappear()
		{
			return this.m_bDisappear;
		}

		/// <summary>
		/// Starts the arrival pop from scale 1 toward 1.2 and marks m_bStopAni until the pop
		/// settles.
		/// </summary>
		public void RunnerMoveStop()
		{
			this.m_runnerAniState = RunnerAni.eRunnerAniState.MoveStop;
			this.m_iStep = 0;
			this.m_currentSize = 1f;
			this.m_endSize = 1.2f;
			this.SetSize();
			this.m_iTick = 0;
			this.m_iMoveTick = 0;
			this.m_bStopAni = true;
			this.m_bPlay = true;
		}

		public void WaitAniPlay()
		{
			this.m_runnerAniState = RunnerAni.eRunnerAniState.Wait;
			this.m_iStep = 0;
			this.m_currentSize = 1f;
			this.m_endSize = 1.1f;
			this.SetSize();
			this.m_bPlay = true;
		}

		/// <summary>
		/// Ends the Wait loop at once and leaves the runner at scale 1.
		/// </summary>
		public void WaitAniStop()
		{
			this.m_bPlay = false;
			this.m_runnerAniState = RunnerAni.eRunnerAniState.Idle;
			this.m_iStep = 0;
			this.m_currentSize = 1f;
			this.m_endSize = 1.2f;
			this.SetSize();
		}

		public void DisappearAniPlay()
		{
			this.m_runnerAniState = RunnerAni.eRunnerAniState.Disappear;
			this.m_iStep = 0;
			this.m_currentSize = 1f;
			this.m_endSize = 1.2f;
			this.SetSize();
			this.m_bPlay = true;
		}

		/// <summary>
		/// Puts the fireball at the position for the current path index (index 4 uses entry 0). It
		/// then plays the clip whose name ends in the index as two digits, so index 3 plays
		/// "BG_Account_Fireball_03".
		/// </summary>
		public void FireballIsPlay(bool isPlay)
		{
			this.m_firballAni.gameObject.SetActive(isPlay);
			if (isPlay)
			{
				if (this.m_iPathIndex < 4)
				{
					this.m_firballAni.transform.parent.transform.localPosition = this.m_fireballPos[this.m_iPathIndex];
				}
				else
				{
					this.m_firballAni.transform.parent.transform.localPosition = this.m_fireballPos[0];
				}
				this.m_firballAni.Play("BG_Account_Fireball_" + this.m_iPathIndex.ToString("00"));
			}
		}

		/// <summary>
		/// m_bUse clears only at index 4. At that index, m_bDisappear chooses Disappear; in every
		/// other case the runner waits on its base.
		/// </summary>
		public void GoBackHomeBaseFinished()
		{
			if (this.m_iPathIndex == this.m_bagPos.Length)
			{
				this.m_bUse = false;
			}
			if (this.m_iPathIndex == this.m_bagPos.Length && this.m_bDisappear)
			{
				this.m_runnerAniState = RunnerAni.eRunnerAniState.Disappear;
			}
			else
			{
				this.m_runnerAniState = RunnerAni.eRunnerAniState.Wait;
			}
		}

		/// <summary>
		/// The fireball is skipped only for a runner that has come round to index 4 and is set to
		/// disappear.
		/// </summary>
		public void SetFireballPlay()
		{
			if (this.m_iPathIndex != this.m_bagPos.Length || !this.m_bDisappear)
			{
				this.FireballIsPlay(true);
			}
		}

		public int GetRunnerIndexPos()
		{
			return this.m_iPathIndex;
		}

		/// <summary>
		/// Adds up the rates recorded this run and passes the total to the bonus game. With no
		/// rates recorded, the total passed is 0.
		/// </summary>
		public void GetTotalScore()
		{
			this.m_fSingleRunnerTotalScore = 0f;
			for (int i = 0; i < this.m_iRunnerScore.Count; i++)
			{
				this.m_fSingleRunnerTotalScore += this.m_iRunnerScore[i];
			}
			Game59Main.instance.m_bonusGame.AddTotalNumPicMgr(this.m_fSingleRunnerTotalScore);
		}

		public bool GetIsPlay()
		{
			return this.m_bPlay;
		}

		public bool GetIsUse()
		{
			return this.m_bUse;
		}

		public bool GetIsMoveAni()
		{
			return this.m_bMoveAni;
		}

		public bool GetIsStopAni()
		{
			return this.m_bStopAni;
		}

		/// <summary>
		/// Hides the runner and restores the 0.8 scale that RunnerAppear starts from. It keeps
		/// m_iPathIndex, so the runner's base carries over to the next round.
		/// </summary>
		public void NextRoundResetRunner()
		{
			this.m_runnerAniState = RunnerAni.eRunnerAniState.Idle;
			this.m_currentSize = 0.8f;
			this.SetSize();
			base.gameObject.SetActive(false);
		}

		/// <summary>
		/// Full reset: path index 0, position at entry 0, fireball hidden and object inactive.
		/// </summary>
		public void Reset()
		{
			this.m_runnerAniState = RunnerAni.eRunnerAniState.Idle;
			this.m_startAlpha = 0.5f;
			this.m_endAlpha = 1f;
			this.m_iPathIndex = 0;
			base.gameObject.transform.localPosition = this.m_bagPos[0];
			this.m_iTick = 0;
			this.m_iMoveTick = 0;
			this.m_bUse = false;
			this.m_bPlay = false;
			this.m_firballAni.gameObject.SetActive(false);
			base.gameObject.SetActive(false);
		}
	}
}
