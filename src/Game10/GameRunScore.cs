/*
 * Animates a score readout of up to seven digit sprites. A caller gives it a value with SetScore
 * and starts it with StartShow, and Update then counts a drawn number up from 0 to that value over
 * several frames. After that, SetScoreMove flies the whole readout off toward EndPoint. Update is
 * a per-frame state machine: DelayStart waits five frames and calls ShowScore, which picks one
 * RunScore_* state from the digit count of the value. Each counting state moves a step from
 * GetScore into RunScore every frame and redraws the digits centred on x = 0. Callers poll
 * IsRunOver_Add and IsRunOver_Move, and Reset brings back the hidden, unscaled start state; every
 * state shares the single frame counter Time_Count.
 */
using UnityEngine;

namespace Game10
{
	public class GameRunScore : MonoBehaviour
	{
		/// <summary>
		/// Target of the fly-off in ScoreMove; only its localPosition is read, and it is compared
		/// directly with Nums' localPosition.
		/// </summary>
		public Transform EndPoint;
		/// <summary>
		/// Number of digit sprites, Nums/Num1 to Nums/Num7; a value with more digits than this gets
		/// no counting state in ShowScore.
		/// </summary>
		private const int ScoreDigit = 7;

		/// <summary>
		/// A RunScore_UnderN state is chosen by digit count: 4321 has four characters, so it is
		/// counted in RunScore_Under10000.
		/// </summary>
		public enum STATE
		{
			IDLE,
			ScoreMove,
			DelayStart,
			RunScore_Under10,
			RunScore_Under100,
			RunScore_Under1000,
			RunScore_Under10000,
			RunScore_Under100000,
			RunScore_Under1000000,
			RunScore_Under10000000
		}

		private STATE m_State;
		/// <summary>
		/// Amount still to be counted; SetScore loads it and each counting frame subtracts the step
		/// from it.
		/// </summary>
		private long GetScore;
		/// <summary>
		/// The step moved from GetScore to RunScore on the current frame.
		/// </summary>
		private long SaveScore;
		/// <summary>
		/// Value currently drawn; every counting frame subtracts and adds the same step, so
		/// GetScore + RunScore stays equal to the value given to SetScore.
		/// </summary>
		private long RunScore;
		/// <summary>
		/// Index 0 is the units digit, drawn rightmost; higher indices go leftward.
		/// </summary>
		private UISprite[] ScoreNums = new UISprite[ScoreDigit];
		private UISprite Nums;
		/// <summary>
		/// SetScore fills this with the target's decimal text so ShowScore can count digits; while
		/// counting it holds the text of RunScore instead.
		/// </summary>
		private string StrScroe = string.Empty;
		/// <summary>
		/// Loop index kept as a field and reused by every loop in the class.
		/// </summary>
		private int setIndex = 0;
		/// <summary>
		/// Frame counter shared by ScoreMove, DelayStart and the counting states; each state sets
		/// it back to 0 when it ends, so the next state starts from zero.
		/// </summary>
		private int Time_Count;
		/// <summary>
		/// False until a counting state's first frame sets the readout to "0"; it stays true until
		/// Reset, so a second ShowScore without Reset skips that first-frame setup.
		/// </summary>
		private bool CanRun = false;
		private bool RunOver_Add = false;
		private bool RunOver_Move = false;
		/// <summary>
		/// Scratch position for digits; only x is ever written, so y and z stay 0.
		/// </summary>
		private Vector3 V_Position = new Vector3(0, 0, 0);
		/// <summary>
		/// Nums' authored local position, put back by Reset after ScoreMove has moved it.
		/// </summary>
		private Vector3 OriginalVec = new Vector3(0, 0, 0);
		/// <summary>
		/// Width of one digit, read from the first digit sprite; every layout below assumes all
		/// digits have this width.
		/// </summary>
		private float SpriteWidth = 0;
		/// <summary>
		/// Scale written to Nums during ScoreMove; Reset sets x and y back to 1.
		/// </summary>
		private Vector3 SetVector = new Vector3(0, 0, 0);
		private void Awake()
		{
			var tran = gameObject.transform;

			for (setIndex = 0; setIndex < ScoreDigit; setIndex++)
			{
				// Transform.Find returns null for a missing child, so every one of Nums/Num1 to
				// Nums/Num7 must exist or GetComponent throws.
				ScoreNums[setIndex] = tran.Find(string.Format("Nums/Num{0}", setIndex + 1)).GetComponent<UISprite>();
			}

			SpriteWidth = ScoreNums[0].width;
			Nums = tran.Find("Nums").transform.GetComponent<UISprite>();
			// This is read before Reset(), so Reset puts Nums back at its authored position.
			OriginalVec = Nums.transform.localPosition;
			Reset();

		}

		private void Update()
		{
			// Runs once per rendered frame, so all timings here are counted in frames, not
			// seconds.
			switch (m_State)
			{
				case STATE.IDLE:
					{
						break;
					}
				case STATE.ScoreMove:
					{
						Time_Count++;
						// Fifteen-frame fly-off. Frames 1 to 4 grow the scale by 10% each,
						// reaching about 1.46. Frames 5 to 14 slide Nums toward EndPoint, shrink
						// it by 25% and fade it by 10% per frame. Frame 15 hides it and raises
						// RunOver_Move.
						if (Time_Count < 15)
						{
							if (Time_Count < 5)
							{
								SetVector.x *= 1.1f;
								SetVector.y *= 1.1f;
							}
							else
							{
								// The allowed step is Time_Count squared, so the slide speeds up:
								// 25 units on frame 5 and 196 on frame 14.
								Nums.transform.localPosition = Vector3.MoveTowards(Nums.transform.localPosition, EndPoint.localPosition, Time_Count * Time_Count);
								SetVector.x *= 0.75f;
								SetVector.y *= 0.75f;
								Nums.alpha *= 0.9f;
							}
							Nums.transform.localScale = SetVector;
						}
						else
						{
							Time_Count = 0;
							Nums.alpha = 0.0f;
							m_State = STATE.IDLE;
							RunOver_Move = true;
						}
						break;
					}
				case STATE.DelayStart:
					{
						Time_Count++;
						// Five-frame pause. Time_Count is cleared before ShowScore so the counting
						// state's first-frame check sees it go from 0 to 1. If ShowScore finds no
						// matching digit count, the state stays DelayStart and the call repeats
						// every five frames.
						if (Time_Count == 5)
						{
							Time_Count = 0;
							ShowScore();
						}
						break;
					}
				case STATE.RunScore_Under10:
					{
						// Every counting state spends its first frame here, showing one centred
						// "0". The Time_Count == 1 test needs Time_Count to be 0 on entry, which
						// DelayStart and Reset both leave it at.
						if (!CanRun)
						{
							Time_Count++;
							if (Time_Count == 1)
							{
								CanRun = true;
								Time_Count = 0;
								RunScore = 0;
								StrScroe = RunScore.ToString();
								ScoreNums[0].spriteName = StrScroe;
								V_Position.x = 0;
								ScoreNums[0].transform.localPosition = V_Position;
							}
						}
						else
						{
							// Counts one per frame, so a score of 7 takes seven frames to reach 7
							// and one more to go idle.
							if (GetScore > 0)
							{
								SaveScore = 1;
								GetScore -= SaveScore;
								RunScore += SaveScore;
								StrScroe = RunScore.ToString();
								ScoreNums[0].spriteName = StrScroe.Substring(0, 1);
							}
							else
							{
								// Counting ends only once GetScore is no longer positive;
								// RunOver_Add tells the caller that ScoreMove may start.
								Time_Count = 0;
								RunOver_Add = true;
								m_State = STATE.IDLE;
							}
						}
						break;
					}
				case STATE.RunScore_Under100:
					{
						if (!CanRun)
						{
							Time_Count++;
							if (Time_Count == 1)
							{
								CanRun = true;
								Time_Count = 0;
								RunScore = 0;
								StrScroe = RunScore.ToString();
								ScoreNums[0].spriteName = StrScroe;
								V_Position.x = 0;

								ScoreNums[0].transform.localPosition = V_Position;
							}
						}
						else
						{
							if (GetScore > 0)
							{
								// Moves a tenth of what remains, so the count slows as it nears
								// the target. For 57 the steps are 5, 5, 4 and so on, and from 10
								// down it moves one per frame.
								if (GetScore > 10)
								{
									SaveScore = GetScore / 10;
								}
								else
								{
									SaveScore = 1;
								}
								GetScore -= SaveScore;
								RunScore += SaveScore;
								StrScroe = RunScore.ToString();

								if (RunScore < 10)
								{
									ScoreNums[0].spriteName = StrScroe;
								}
								else if (RunScore >= 10 && RunScore < 100)
								{
									// Digits are written right to left: index i takes the i-th
									// character from the end and sits at x = W/2 - i*W. Two digits
									// therefore sit at +W/2 and -W/2, centred on 0.
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
							}
							else
							{
								Time_Count = 0;
								RunOver_Add = true;
								m_State = STATE.IDLE;
							}
						}
						break;
					}
				case STATE.RunScore_Under1000:
					{
						if (!CanRun)
						{
							Time_Count++;
							if (Time_Count == 1)
							{
								CanRun = true;
								Time_Count = 0;
								RunScore = 0;
								StrScroe = RunScore.ToString();
								ScoreNums[0].spriteName = StrScroe;
								V_Position.x = 0;

								ScoreNums[0].transform.localPosition = V_Position;
							}
						}
						else
						{
							if (GetScore > 0)
							{
								Time_Count++;
								// Above 100, the step is 7% of the remainder times the frame
								// count, so it grows each frame; for 500 the first steps are 35,
								// then (int)(465 * 0.14) = 65. From 11 to 100 a tenth moves, and
								// 10 or less moves at once.
								if (GetScore > 100)
								{
									SaveScore = (int)(GetScore * 0.07f * Time_Count);
								}
								else if (GetScore > 10 && GetScore <= 100)
								{
									SaveScore = GetScore / 10;
								}
								else
								{
									SaveScore = GetScore;
								}
								GetScore -= SaveScore;
								RunScore += SaveScore;
								StrScroe = RunScore.ToString();

								if (RunScore >= 10 && RunScore < 100)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 100 && RunScore < 1000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										// An n-digit row starts at (n - 1)/2 * W and steps left by
										// W, so three digits put the units at +W and the hundreds
										// at -W; every layout branch in this class follows this
										// pattern.
										V_Position.x = 1 * SpriteWidth - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
							}
							else
							{
								Time_Count = 0;
								RunOver_Add = true;
								m_State = STATE.IDLE;
							}
						}
						break;
					}
				case STATE.RunScore_Under10000:
					{
						if (!CanRun)
						{
							Time_Count++;
							if (Time_Count == 1)
							{
								CanRun = true;
								Time_Count = 0;
								RunScore = 0;
								StrScroe = RunScore.ToString();
								ScoreNums[0].spriteName = StrScroe;
								V_Position.x = 0;

								ScoreNums[0].transform.localPosition = V_Position;
							}
						}
						else
						{
							if (GetScore > 0)
							{
								Time_Count++;
								// Steps are cast to whole numbers, so a small product truncates to
								// 0: with 101 remaining on frame 1, 101 * 0.006 = 0.6 gives 0.
								// Such a frame moves nothing, but Time_Count keeps climbing until
								// the step reaches at least 1. From 51 to 100 half moves, and 50
								// or less moves in one step.
								if (GetScore > 1000)
								{
									SaveScore = (int)(GetScore * 0.04f * Time_Count);
								}
								else if (GetScore > 100 && GetScore <= 1000)
								{
									SaveScore = (int)(GetScore * 0.006f * Time_Count);
								}
								else if (GetScore > 50 && GetScore <= 100)
								{
									SaveScore = GetScore / 2;
								}
								else
								{
									SaveScore = GetScore;
								}
								GetScore -= SaveScore;
								RunScore += SaveScore;
								StrScroe = RunScore.ToString();

								if (RunScore >= 10 && RunScore < 100)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 100 && RunScore < 1000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = 1 * SpriteWidth - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 1000 && RunScore < 10000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										// Four digits: the units digit sits at +1.5W and the
										// thousands digit at -1.5W.
										V_Position.x = SpriteWidth / 2 + 1 * SpriteWidth - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
							}
							else
							{
								Time_Count = 0;
								RunOver_Add = true;
								m_State = STATE.IDLE;
							}
						}
						break;
					}
				case STATE.RunScore_Under100000:
					{
						if (!CanRun)
						{
							Time_Count++;
							if (Time_Count == 1)
							{
								CanRun = true;
								Time_Count = 0;
								RunScore = 0;
								StrScroe = RunScore.ToString();
								ScoreNums[0].spriteName = StrScroe;
								V_Position.x = 0;

								ScoreNums[0].transform.localPosition = V_Position;
							}
						}
						else
						{
							if (GetScore > 0)
							{
								Time_Count++;
								// Same scheme as the four-digit count, with 4% above 10,000 and 1%
								// from 101 to 10,000.
								if (GetScore > 10000)
								{
									SaveScore = (int)(GetScore * 0.04f * Time_Count);
								}
								else if (GetScore > 100 && GetScore <= 10000)
								{
									SaveScore = (int)(GetScore * 0.01f * Time_Count);
								}
								else if (GetScore > 50 && GetScore <= 100)
								{
									SaveScore = GetScore / 2;
								}
								else
								{
									SaveScore = GetScore;
								}
								GetScore -= SaveScore;
								RunScore += SaveScore;
								StrScroe = RunScore.ToString();

								if (RunScore >= 10 && RunScore < 100)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 100 && RunScore < 1000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = 1 * SpriteWidth - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 1000 && RunScore < 10000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 + 1 * SpriteWidth - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 10000 && RunScore < 100000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										// A five-digit row starts at +2W.
										V_Position.x = 2 * SpriteWidth - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
							}
							else
							{
								Time_Count = 0;
								RunOver_Add = true;
								m_State = STATE.IDLE;
							}
						}
						break;
					}
				case STATE.RunScore_Under1000000:
					{
						if (!CanRun)
						{
							Time_Count++;
							if (Time_Count == 1)
							{
								CanRun = true;
								Time_Count = 0;
								RunScore = 0;
								StrScroe = RunScore.ToString();
								ScoreNums[0].spriteName = StrScroe;
								V_Position.x = 0;

								ScoreNums[0].transform.localPosition = V_Position;
							}
						}
						else
						{
							if (GetScore > 0)
							{
								Time_Count++;
								// Six-digit values use 6% above 100,000 and 1.5% from 101 to
								// 100,000.
								if (GetScore > 100000)
								{
									SaveScore = (int)(GetScore * 0.06f * Time_Count);
								}
								else if (GetScore > 100 && GetScore <= 100000)
								{
									SaveScore = (int)(GetScore * 0.015f * Time_Count);
								}
								else if (GetScore > 50 && GetScore <= 100)
								{
									SaveScore = GetScore / 2;
								}
								else
								{
									SaveScore = GetScore;
								}
								GetScore -= SaveScore;
								RunScore += SaveScore;
								StrScroe = RunScore.ToString();

								if (RunScore >= 10 && RunScore < 100)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 100 && RunScore < 1000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = 1 * SpriteWidth - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 1000 && RunScore < 10000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 + 1 * SpriteWidth - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 10000 && RunScore < 100000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = 2 * SpriteWidth - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 100000 && RunScore < 1000000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										// A six-digit row starts at +2.5W.
										V_Position.x = SpriteWidth / 2 + 2 * SpriteWidth - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
							}
							else
							{
								Time_Count = 0;
								RunOver_Add = true;
								m_State = STATE.IDLE;
							}
						}
						break;
					}
				case STATE.RunScore_Under10000000:
					{
						if (!CanRun)
						{
							Time_Count++;
							if (Time_Count == 1)
							{
								CanRun = true;
								Time_Count = 0;
								RunScore = 0;
								StrScroe = RunScore.ToString();
								ScoreNums[0].spriteName = StrScroe;
								V_Position.x = 0;

								ScoreNums[0].transform.localPosition = V_Position;
							}
						}
						else
						{
							if (GetScore > 0)
							{
								Time_Count++;
								// Seven-digit values use 6% above 1,000,000 and 1.8% from 101 to
								// 1,000,000.
								if (GetScore > 1000000)
								{
									SaveScore = (int)(GetScore * 0.06f * Time_Count);
								}
								else if (GetScore > 100 && GetScore <= 1000000)
								{
									SaveScore = (int)(GetScore * 0.018f * Time_Count);
								}
								else if (GetScore > 50 && GetScore <= 100)
								{
									SaveScore = GetScore / 2;
								}
								else
								{
									SaveScore = GetScore;
								}
								GetScore -= SaveScore;
								RunScore += SaveScore;
								StrScroe = RunScore.ToString();

								if (RunScore >= 10 && RunScore < 100)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 100 && RunScore < 1000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = 1 * SpriteWidth - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 1000 && RunScore < 10000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 + 1 * SpriteWidth - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 10000 && RunScore < 100000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = 2 * SpriteWidth - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 100000 && RunScore < 1000000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 + 2 * SpriteWidth - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 1000000 && RunScore < 10000000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										// A seven-digit row starts at +3W and fills every sprite
										// in ScoreNums.
										V_Position.x = 3 * SpriteWidth - setIndex * SpriteWidth;
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
							}
							else
							{
								Time_Count = 0;
								RunOver_Add = true;
								m_State = STATE.IDLE;
							}
						}
						break;
					}
			}
		}

		/// <summary>
		/// Call after SetScore; counting begins five frames later through DelayStart.
		/// </summary>
		public void StartShow()
		{
			m_State = STATE.DelayStart;
		}

		/// <summary>
		/// Blanks and shows only the first StrScroe.Length digit sprites, so the rest keep the zero
		/// alpha Reset gave them. It then chooses the counting state by digit count, or leaves the
		/// state unchanged for an empty or over-long value.
		/// </summary>
		public void ShowScore()
		{
			Nums.alpha = 1.0f;
			for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
			{
				ScoreNums[setIndex].spriteName = string.Empty;
				ScoreNums[setIndex].alpha = 1;
			}

			if (StrScroe.Length == 1)
			{
				m_State = STATE.RunScore_Under10;
			}
			else if (StrScroe.Length == 2)
			{
				m_State = STATE.RunScore_Under100;
			}
			else if (StrScroe.Length == 3)
			{
				m_State = STATE.RunScore_Under1000;
			}
			else if (StrScroe.Length == 4)
			{
				m_State = STATE.RunScore_Under10000;
			}
			else if (StrScroe.Length == 5)
			{
				m_State = STATE.RunScore_Under100000;
			}
			else if (StrScroe.Length == 6)
			{
				m_State = STATE.RunScore_Under1000000;
			}
			else if (StrScroe.Length == 7)
			{
				m_State = STATE.RunScore_Under10000000;
			}
		}

		/// <summary>
		/// ScoreMove starts from the current Time_Count and SetVector; a finished count leaves
		/// Time_Count at 0, and Reset leaves SetVector at 1.
		/// </summary>
		public void SetScoreMove()
		{
			m_State = STATE.ScoreMove;
		}

		/// <summary>
		/// Hides the readout, puts back Nums' scale and authored position, and clears every counter
		/// and flag. StrScroe is emptied too, so SetScore has to follow Reset before the next
		/// StartShow.
		/// </summary>
		public void Reset()
		{
			Nums.alpha = 0.0f;

			for (setIndex = 0; setIndex < ScoreDigit; setIndex++)
			{
				ScoreNums[setIndex].alpha = 0.0f;
			}

			SetVector.x = 1;
			SetVector.y = 1;

			Nums.transform.localScale = SetVector;
			Nums.transform.localPosition = OriginalVec;

			m_State = STATE.IDLE;
			GetScore = 0;
			StrScroe = string.Empty;
			SaveScore = 0;
			RunScore = 0;
			Time_Count = 0;
			CanRun = false;
			RunOver_Add = false;
			RunOver_Move = false;
		}

		/// <summary>
		/// True once counting has finished; only Reset clears it.
		/// </summary>
		public bool IsRunOver_Add()
		{
			return RunOver_Add;
		}

		/// <summary>
		/// True after the fifteenth ScoreMove frame; only Reset clears it.
		/// </summary>
		public bool IsRunOver_Move()
		{
			return RunOver_Move;
		}

		/// <summary>
		/// Stores the target and its decimal text; the text length later chooses the counting
		/// state.
		/// </summary>
		public void SetScore(long Score)
		{
			GetScore = Score;
			StrScroe = GetScore.ToString();
		}
	}

}
