/*
 * Animates a score readout made of up to seven digit sprites. A caller sets the amount with
 * SetScore, starts it with one of the StartShow methods and then drives it by calling tick, which
 * runs a per-call state machine. After a five-call delay, the digit count of the amount picks a
 * counting state. That state moves the amount from GetScore into RunScore in shrinking or
 * accelerating steps, redraws and centres the digits on each call, and raises m_fuRunOver_Add when
 * nothing is left. SetScoreMove then scales, fades and slides the digit group toward EndPoint and
 * raises m_funOverMove, while a separate TweenScale pops the whole object in and out.
 */
using System;
namespace Game49
{
	using UnityEngine;

	public class CRunScore : MonoBehaviour
	{
		/// <summary>
		/// States advanced by tick. Each RunScore_UnderN state is chosen from the digit count of
		/// the amount, from Under10 for one digit up to Under10000000 for seven, and each has its
		/// own step sizes and digit layouts.
		/// </summary>
		public enum STATE : int
		{
			IDLE = 0,
			ScoreMove,
			DelayStart,
			DelayBigStart,
			RunScore_Under10,
			RunScore_Under100,
			RunScore_Under1000,
			RunScore_Under10000,
			RunScore_Under100000,
			RunScore_Under1000000,
			RunScore_Under10000000,
		}

		public delegate void FUNDEF_CallBackOverAdd();
		public delegate void FUNDEF_CallBackOverMove();
		public delegate void FUNDEF_CallBackScaleEnd();

		/// <summary>
		/// These are raised from tick or onFinish on the call where a phase ends. m_funOverMove
		/// fires after the fifteenth ScoreMove call, m_fuRunOver_Add fires when the count has
		/// drained GetScore, and m_fuRunScaleEnd fires when a tween ends with iBigStatu at 3.
		/// </summary>
		public event FUNDEF_CallBackOverMove m_funOverMove;
		public event FUNDEF_CallBackOverAdd m_fuRunOver_Add;
		public event FUNDEF_CallBackScaleEnd m_fuRunScaleEnd;

		// 当前是否显示该得分，
		STATE m_State = STATE.IDLE;
		// 要增加的分数
		private long GetScore = 0;
		// 保存要增加的数字
		private long SaveScore = 0;
		// 当前展示数字
		private long RunScore = 0;

		/// <summary>
		/// Counts calls within the current state and is zeroed whenever a state hands over. In the
		/// counting states it also multiplies the step size, so steps grow with each call.
		/// </summary>
		int Time_Count = 0;

		// 分数是否已开始运算
		private bool CanRun = false;

		// 分数累加是否结束
		private bool RunOver_Add = false;

		// 分数是否已经移动完成
		private bool RunOver_Move = false;

		// sprite 的宽度
		float SpriteWidth = 0.0f;
		// 字符串
		string StrScroe = string.Empty;

		public int iBigStatu = 0;//0:初始没弹，1：弹，2：炸，3：缩小

		//缩放效果
		public bool bTweenScale = false;
		/// <summary>
		/// Digit count of the amount last passed through ShowScore. ShowBigScore compares the new
		/// total's length with it to decide which slots to blank. Reset clears it and Reset2 keeps
		/// it.
		/// </summary>
		int oldCount = 0;
		/// <summary>
		/// Fetched only in Awake when bTweenScale is set. StartShowBig, StartShowRainBowBig,
		/// StartShowRainBowSmall and StartShowSmall all use it, so they need bTweenScale true at
		/// Awake.
		/// </summary>
		TweenScale m_TweenScale = null;
		// 要移动的终点
		public Transform EndPoint;

		//数字父对象展示开关
		UISprite Nums = null;
		//数字sprite
		UISprite[] ScoreNums = new UISprite[7];
		/// <summary>
		/// Scratch position reused for every digit. Only x is ever changed, so each digit keeps y
		/// and z at 0 inside Nums.
		/// </summary>
		Vector3 V_Position = new Vector3(0f, 0f, 0f);

		Vector3 OriginalVec = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// Scale applied to Nums during ScoreMove. It is multiplied in place on every call, so it
		/// must be back at 1 (Reset or Reset2) before each move.
		/// </summary>
		Vector3 SetVector = new Vector3(0f, 0f, 0f);
		bool m_bPlay = false;
		/// <summary>
		/// Shared index for every loop in the class.
		/// </summary>
		int setIndex = 0;
		void Awake()
		{
			Transform tMyTrans = transform;
			// Slots are the children Nums/Num1 to Nums/Num7: slot 0 shows the ones digit, slot 1
			// the tens, and so on. The width of the first slot is then used as the spacing for all
			// seven. A missing child makes Find return null, and the GetComponent call on it
			// throws.
			for (setIndex = 0; setIndex < 7; setIndex++)
			{
				//得到每一个数字的component
				ScoreNums[setIndex] = tMyTrans.Find(string.Format("Nums/Num{0}", setIndex + 1)).GetComponent<UISprite>();
			}
			//计算宽度，用于滚动偏移
			SpriteWidth = ScoreNums[0].width;
			Nums = tMyTrans.Find("Nums").transform.GetComponent<UISprite>();
			//初始化
			// The position is read before Reset runs, so the position set in the editor is the
			// home position Reset returns to.
			OriginalVec = Nums.transform.localPosition;	
			Reset();
			//tween缩放对象得到，缩放参数设置
			if (bTweenScale == true)
			{
				// The tween starts disabled, running 0 to 1 over 0.5 s. The StartShow methods
				// overwrite from, to and duration before each play, and onFinish runs at the end
				// of every play.
				m_TweenScale = this.GetComponent<TweenScale>();
				m_TweenScale.from = new Vector3(0.0f, 0.0f, 0.0f);
				m_TweenScale.to = new Vector3(1.0f, 1.0f, 1.0f);
				m_TweenScale.duration = 0.5f;
				m_TweenScale.enabled = false;
				m_TweenScale.style = UITweener.Style.Once;
				m_TweenScale.method = UITweener.Method.Linear;
				m_TweenScale.SetOnFinished(onFinish);
			}
		}

		/// <summary>
		/// Advances the animation by one step. It is not a Unity message, so it runs only when a
		/// caller invokes it, and every count and duration below is in calls, not seconds. Nothing
		/// happens until StartShow, StartShowBig or StartShowRainBowBig sets m_bPlay; Reset and
		/// Reset2 clear it.
		/// </summary>
		public void tick()
		{
			if (m_bPlay == false)
				return;
			switch (m_State)
			{
				case STATE.IDLE:

					break;
				case STATE.ScoreMove:
					{
						// Fifteen-call sequence. Calls 1 to 4 grow the scale by 1.1 each, from 1
						// to about 1.46. Calls 5 to 14 move toward EndPoint and shrink by 0.75 and
						// fade by 0.9 each, ending near scale 0.08 and alpha 0.35. Call 15 hides
						// the group and finishes.
						Time_Count++;
						if (Time_Count < 15)
						{

							if (Time_Count < 5)
							{
								SetVector.x *= 1.1f;
								SetVector.y *= 1.1f;
							}
							else
							{
								// The step limit is Time_Count squared, so 25 units on call 5 up
								// to 196 on call 14. MoveTowards does not overshoot, so the group
								// stops on EndPoint's local position once the step exceeds the
								// remaining distance.
								Nums.transform.localPosition = Vector3.MoveTowards(Nums.transform.localPosition, EndPoint.localPosition, Time_Count * Time_Count);
								SetVector.x *= 0.75f;
								SetVector.y *= 0.75f;
								Nums.alpha *= 0.9f;
							}
							Nums.transform.localScale = SetVector;
						}
						else
						{
							// RunOver_Move is set before the callback, so a handler already sees
							// IsRunOver_Move as true.
							Time_Count = 0;
							Nums.alpha = 0;
							m_State = STATE.IDLE;
							RunOver_Move = true;
							if (m_funOverMove != null)
								m_funOverMove();
						}
					}
					break;
				case STATE.DelayStart:
					{
						// Waits five calls, then ShowScore picks the counting state within the
						// same call. The counting state does its first work on the next call.
						Time_Count++;
						if (Time_Count == 5)
						{
							Time_Count = 0;
							ShowScore();
						}
					}
					break;
				case STATE.DelayBigStart:
					{
						// Same five-call wait, but ShowBigScore sizes the count from GetScore plus
						// RunScore instead of StrScroe.
						Time_Count++;
						if (Time_Count == 5)
						{
							Time_Count = 0;
							ShowBigScore();
						}
					}
					break;
				case STATE.RunScore_Under10:
					{
						// While CanRun is false, the first call only zeroes RunScore and shows 0
						// in the ones slot at x 0. The Time_Count == 1 test passes at once when
						// the state was entered from DelayStart or DelayBigStart, since both zero
						// Time_Count. If CanRun is still true from an earlier count, this setup is
						// skipped and counting continues from the current RunScore.
						if (CanRun == false)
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
							// Adds one per call, so an amount of 7 finishes seven calls after the
							// setup call. An amount of 0 reaches the finish branch on the call
							// after setup.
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
								// Finishing returns the state to IDLE but leaves CanRun true.
								// RunOver_Add is set before the callback, and the digits stay as
								// drawn until SetScoreMove or a reset.
								Time_Count = 0;
								RunOver_Add = true;
								m_State = STATE.IDLE;
								if (m_fuRunOver_Add != null)
									m_fuRunOver_Add();
							}
						}

					}
					break;
				case STATE.RunScore_Under100:
					{
						if (CanRun == false)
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
								// Steps are a tenth of the remainder while more than 10 is left,
								// then 1. For 45 the remainder goes 41, 37, 34, 31, 28, 26, 24,
								// 22, 20, 18, then drops by one per call from 17 to 0.
								if (GetScore > 10)
									SaveScore = (GetScore / 10);
								else
									SaveScore = 1;

								GetScore -= SaveScore;
								RunScore += SaveScore;

								StrScroe = RunScore.ToString();
								if (RunScore < 10)
								{
									ScoreNums[0].spriteName = StrScroe;
								}
								else if (RunScore >= 10 && RunScore < 100)
								{
									// Slot i gets the i-th digit from the right at x =
									// SpriteWidth/2 - i*SpriteWidth, so two digits sit at +W/2 and
									// -W/2. The start offset is (length - 1) * W / 2 in every
									// layout: W for three digits, 1.5W for four, up to 3W for
									// seven. With W = 20, 47 puts the 7 at x 10 and the 4 at x
									// -10.
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
							}
							else
							{
								Time_Count = 0;
								RunOver_Add = true;
								m_State = STATE.IDLE;
								if (m_fuRunOver_Add != null)
									m_fuRunOver_Add();
							}
						}

					}
					break;
				case STATE.RunScore_Under1000:
					{
						if (CanRun == false)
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
								// Here Time_Count, zeroed on the setup call, counts transfer calls
								// and multiplies the step, so large amounts drain faster each
								// call. For 500, the remainder goes 465, 400, 316, 228, 149 and 87
								// over six calls (adding 35, 65, 84, 88, 79 and 62). After that it
								// moves in tenths, and the last 10 or less goes in one step.
								Time_Count++;
								if (GetScore > 100)
									SaveScore = (int)(GetScore * 0.07f * Time_Count);
								else if (GetScore > 10 && GetScore <= 100)
									SaveScore = (GetScore / 10);
								else
									SaveScore = GetScore;

								GetScore -= SaveScore;
								RunScore += SaveScore;
								StrScroe = RunScore.ToString();
								// Totals below 10 match neither branch, so nothing is redrawn on
								// those calls.
								if (RunScore >= 10 && RunScore < 100)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 100 && RunScore < 1000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
							}
							else
							{
								Time_Count = 0;
								RunOver_Add = true;
								m_State = STATE.IDLE;
								if (m_fuRunOver_Add != null)
									m_fuRunOver_Add();
							}
						}

					}
					break;
				case STATE.RunScore_Under10000:
					{
						if (CanRun == false)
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
								// Four bands apply. Above 1000, the step is 4% of the remainder
								// times the call count; from 101 to 1000, 0.6% times the count;
								// from 51 to 100, half; 50 or less, all at once. The (int) cast
								// truncates: 5000 goes 4800, 4416 and then 3887 (adding 200, 384
								// and 529.92 truncated to 529).
								if (GetScore > 1000)
									SaveScore = (int)(GetScore * 0.04f * Time_Count);
								else if (GetScore > 100 && GetScore <= 1000)
									SaveScore = (int)(GetScore * 0.006f * Time_Count);
								else if (GetScore > 50 && GetScore <= 100)
									SaveScore = (GetScore / 2);
								else
									SaveScore = GetScore;


								GetScore -= SaveScore;
								RunScore += SaveScore;
								StrScroe = RunScore.ToString();
								if (RunScore >= 10 && RunScore < 100)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 100 && RunScore < 1000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 1000 && RunScore < 10000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 + SpriteWidth - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
							}
							else
							{
								Time_Count = 0;
								RunOver_Add = true;
								m_State = STATE.IDLE;
								if (m_fuRunOver_Add != null)
									m_fuRunOver_Add();
							}
						}
					}
					break;
				case STATE.RunScore_Under100000:
					{
						if (CanRun == false)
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
								// Same bands as the four-digit state, with 4% above 10000 and 1%
								// times the count from 101 to 10000.
								if (GetScore > 10000)
									SaveScore = (int)(GetScore * 0.04f * Time_Count);
								else if (GetScore > 100 && GetScore <= 10000)
									SaveScore = (int)(GetScore * 0.01f * Time_Count);
								else if (GetScore > 50 && GetScore <= 100)
									SaveScore = (GetScore / 2);
								else
									SaveScore = GetScore;


								GetScore -= SaveScore;
								RunScore += SaveScore;
								StrScroe = RunScore.ToString();
								if (RunScore >= 10 && RunScore < 100)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 100 && RunScore < 1000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 1000 && RunScore < 10000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 + SpriteWidth - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 10000 && RunScore < 100000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth * 2 - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
							}
							else
							{
								Time_Count = 0;
								RunOver_Add = true;
								m_State = STATE.IDLE;
								if (m_fuRunOver_Add != null)
									m_fuRunOver_Add();
							}
						}
					}
					break;
				case STATE.RunScore_Under1000000:
					{
						if(CanRun == false)
						{
							Time_Count ++;
							if(Time_Count == 1)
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
							if(GetScore > 0)
							{
								Time_Count ++;
								// Same bands again, with 6% above 100000 and 1.5% times the count
								// from 101 to 100000.
								if(GetScore > 100000)
									SaveScore = (int)(GetScore * 0.06f * Time_Count);
								else if(GetScore > 100 && GetScore <= 100000)
									SaveScore = (int)(GetScore * 0.015f * Time_Count);
								else if(GetScore > 50 && GetScore <= 100)
									SaveScore = (GetScore / 2);
								else
									SaveScore = GetScore;


								GetScore -= SaveScore;
								RunScore += SaveScore;
								StrScroe = RunScore.ToString();
								if (RunScore >= 10 && RunScore < 100)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 100 && RunScore < 1000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 1000 && RunScore < 10000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 + SpriteWidth - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 10000 && RunScore < 100000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth * 2 - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 100000 && RunScore < 1000000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 + SpriteWidth * 2 - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
							}
							else
							{
								Time_Count = 0;
								RunOver_Add = true;
								m_State = STATE.IDLE;
								if (m_fuRunOver_Add != null)
									m_fuRunOver_Add();
							}
						}
					}
					break;
                case STATE.RunScore_Under10000000:
                    {
                        if(CanRun == false)
                        {
                            Time_Count ++;
                            if(Time_Count == 1)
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
                            if(GetScore > 0)
                            {
                                Time_Count ++;
                                // Same bands again, with 6% above 1000000 and 1.8% times the count
                                // from 101 to 1000000.
                                if(GetScore > 1000000)
                                    SaveScore = (int)(GetScore * 0.06f * Time_Count);
                                else if(GetScore > 100 && GetScore <= 1000000)
                                    SaveScore = (int)(GetScore * 0.018f * Time_Count);
                                else if(GetScore > 50 && GetScore <= 100)
                                    SaveScore = (GetScore / 2);
                                else
                                    SaveScore = GetScore;


                                GetScore -= SaveScore;
                                RunScore += SaveScore;
                                StrScroe = RunScore.ToString();
                                if (RunScore >= 10 && RunScore < 100)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 100 && RunScore < 1000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 1000 && RunScore < 10000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 + SpriteWidth - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 10000 && RunScore < 100000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth * 2 - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 100000 && RunScore < 1000000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth / 2 + SpriteWidth * 2 - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
								else if (RunScore >= 1000000 && RunScore < 10000000)
								{
									for (setIndex = 0; setIndex < StrScroe.Length; ++setIndex)
									{
										ScoreNums[setIndex].spriteName = StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
										V_Position.x = SpriteWidth * 3 - (setIndex * SpriteWidth);
										ScoreNums[setIndex].transform.localPosition = V_Position;
									}
								}
							}
							else
							{
								Time_Count = 0;
								RunOver_Add = true;
								m_State = STATE.IDLE;
								if (m_fuRunOver_Add != null)
									m_fuRunOver_Add();
							}
						}
					}
					break;
			}

		}
		public void StartShow(bool bBigScore = false, bool bTotal = false)
		{
			// Enters DelayStart, so ShowScore sizes the count from StrScroe as last set by
			// SetScore. bTotal true plays no sound; otherwise bBigScore chooses which effect
			// plays.
			m_bPlay = true;
			m_State = STATE.DelayStart;
			if (bTotal == false)
			{
				if (!bBigScore)
				{
					SoundManager.GetInstance.PlayFxSound(FX_TYPE.CHOMP_SCORE);//chomp_Score
				}
				else
				{
					SoundManager.GetInstance.PlayFxSound(FX_TYPE.CHOMP_SCOREMULTIPLIER); //chomp_ScoreMultiplier
				}
			}
		}
		/// <summary>
		/// 开始展示光棒 普通
		/// </summary>
		/// <param name="bBigScore"></param>
		public void StartShowBig(bool bBigScore = false)
		{
			m_bPlay = true;
			// Enters DelayStart like StartShow, so the count goes through ShowScore. The tween
			// pops the object from scale 0 to 1 in 0.35 s, and iBigStatu becomes 1.
			m_State = STATE.DelayStart;
			if (!bBigScore)
			{
				SoundManager.GetInstance.PlayFxSound(FX_TYPE.CHOMP_SCORE);
			}
			else
			{
				SoundManager.GetInstance.PlayFxSound(FX_TYPE.CHOMP_SCOREMULTIPLIER);
			}
			m_TweenScale.from = new Vector3(0.0f, 0.0f, 0.0f);
			m_TweenScale.to = new Vector3(1.0f, 1.0f, 1.0f);
			m_TweenScale.duration = 0.35f;
			m_TweenScale.enabled = true;
			m_TweenScale.style = UITweener.Style.Once;
			m_TweenScale.method = UITweener.Method.Linear;
			m_TweenScale.PlayForward();
			iBigStatu = 1;
		}
		/// <summary>
		/// 开始展示光棒 彩条
		/// </summary>
		/// <param name="bBigScore"></param>
		public void StartShowRainBowBig(bool bBigScore = false)
		{
			m_bPlay = true;
			// Enters DelayBigStart, so after five calls ShowBigScore sizes the count from GetScore
			// plus RunScore. The tween grows x and y from 1 to 1.2 over 0.3 s.
			m_State = STATE.DelayBigStart;
			if (!bBigScore)
			{
				SoundManager.GetInstance.PlayFxSound(FX_TYPE.CHOMP_SCORE);
			}
			else
			{
				SoundManager.GetInstance.PlayFxSound(FX_TYPE.CHOMP_SCOREMULTIPLIER);
			}
			m_TweenScale.from = new Vector3(1.0f, 1.0f, 1.0f);
			m_TweenScale.to = new Vector3(1.2f, 1.2f, 1.0f);
			m_TweenScale.duration = 0.3f;
			m_TweenScale.enabled = true;
			m_TweenScale.style = UITweener.Style.Once;
			m_TweenScale.method = UITweener.Method.Linear;
			m_TweenScale.PlayForward();
			iBigStatu = 2;
		}
		public void StartShowRainBowSmall()
		{
			// Shrinks back from 1.2 to 1 over 0.1 s with easing. It sets iBigStatu to 3, which
			// makes onFinish raise m_fuRunScaleEnd when this tween ends. It leaves m_bPlay and the
			// counting state alone.
			m_TweenScale.from = new Vector3(1.2f, 1.2f, 1.2f);
			m_TweenScale.to = new Vector3(1.0f, 1.0f, 1.0f);
			m_TweenScale.duration = 0.1f;
			m_TweenScale.enabled = true;
			m_TweenScale.style = UITweener.Style.Once;
			m_TweenScale.method = UITweener.Method.EaseInOut;
			m_TweenScale.PlayForward();
			iBigStatu = 3;
		}
		public void StartShowSmall()
		{
			// Shrinks from 1 to 0 over 0.2 s and leaves iBigStatu as it was, so m_fuRunScaleEnd
			// fires at the end only if iBigStatu was already 3.
			m_TweenScale.from = new Vector3(1.0f, 1.0f, 1.0f);
			m_TweenScale.to = new Vector3(0.0f, 0.0f, 0.0f);
			m_TweenScale.duration = 0.2f;
			m_TweenScale.enabled = true;
			m_TweenScale.style = UITweener.Style.Once;
			m_TweenScale.method = UITweener.Method.Linear;
			m_TweenScale.PlayForward();
		}
		//0:初始没弹，1：弹，2：炸，3：缩小
		void onFinish()
		{
			// Pinning both ends of the tween to the scale just reached means ResetToBeginning
			// leaves the object at that scale instead of jumping back to from.
			m_TweenScale.SetStartToCurrentValue();
			m_TweenScale.SetEndToCurrentValue();
			m_TweenScale.ResetToBeginning();
			if (iBigStatu == 3)
			{
				if(m_fuRunScaleEnd != null)
					m_fuRunScaleEnd();
			}
		}
		public void ShowScore()
		{
			Nums.alpha = 1.0f;
			// oldCount records the digit count for a later ShowBigScore. Only the first
			// StrScroe.Length slots are blanked and made visible, and higher slots keep their
			// alpha. With seven slots, an eight-digit StrScroe throws IndexOutOfRangeException in
			// this loop.
			oldCount = StrScroe.Length;
			for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
			{
				ScoreNums[setIndex].spriteName = string.Empty;
				ScoreNums[setIndex].alpha = 1.0f;
			}


			// The digit count picks the counting state: 500 has three digits, so
			// RunScore_Under1000. An empty StrScroe matches no branch, so the state stays
			// DelayStart and ShowScore runs again every five calls.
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

		public void ShowBigScore()
		{
			Nums.alpha = 1.0f;
			// The target is what is pending plus what is already shown. If CanRun is still true
			// from the previous count, the chosen state adds GetScore onto RunScore without
			// zeroing.
			var newString = (GetScore + RunScore).ToString();
			for (setIndex = 0; setIndex < newString.Length; ++setIndex)
			{
				ScoreNums[setIndex].alpha = 1.0f;
			}

			int count = 0;
			// count is how many digits the new total has beyond oldCount. With one extra digit,
			// the new top slots from oldCount up are blanked. With two, slots from index count + 1
			// up are blanked, so oldCount 2 and a four-digit total blank slot 3 only. Any other
			// difference blanks nothing.
			count = newString.Length - oldCount;
			if (count == 2)
			{
				for (setIndex = count + 1; setIndex < newString.Length; setIndex++)
				{
					ScoreNums[setIndex].spriteName = string.Empty;
				}
			}
			else if (count == 1)
			{
				for (setIndex = oldCount; setIndex < newString.Length; setIndex++)
				{
					ScoreNums[setIndex].spriteName = string.Empty;
				}
			}
			if (newString.Length == 1)
			{
				m_State = STATE.RunScore_Under10;
			}
			else if (newString.Length == 2)
			{
				m_State = STATE.RunScore_Under100;
			}
			else if (newString.Length == 3)
			{
				m_State = STATE.RunScore_Under1000;
			}
			else if (newString.Length == 4)
			{
				m_State = STATE.RunScore_Under10000;
			}
			else if (newString.Length == 5)
			{
				m_State = STATE.RunScore_Under100000;
			}
			else if (newString.Length == 6)
			{
				m_State = STATE.RunScore_Under1000000;
			}
			else if (newString.Length == 7)
			{
				m_State = STATE.RunScore_Under10000000;
			}
		}

		/// <summary>
		/// Starts the fifteen-call fly-off in tick. It does not check RunOver_Add, so calling it
		/// mid-count abandons the count, and it needs m_bPlay already set.
		/// </summary>
		public void SetScoreMove()
		{
			m_State = STATE.ScoreMove;
		}

		public void Reset()
		{
			// Hides Nums and all seven slots, returns Nums to scale 1 and its home position, and
			// clears every counter including CanRun and oldCount. The next count therefore starts
			// from 0.
			Nums.alpha = 0;
			for (setIndex = 0; setIndex < 7; setIndex++)
			{
				ScoreNums[setIndex].alpha = 0;
			}
			SetVector.x = 1;
			SetVector.y = 1;
			Nums.transform.localScale = SetVector;
			Nums.transform.localPosition = OriginalVec;
			m_State = STATE.IDLE;
			GetScore = 0;
			oldCount = 0;
			StrScroe = string.Empty;
			SaveScore = 0;
			RunScore = 0;
			Time_Count = 0;
			CanRun = false;
			RunOver_Add = false;
			RunOver_Move = false;
			m_bPlay = false;
		}

		public void Reset2()
		{
			// Same as Reset except that alpha values and oldCount are kept. Whatever is drawn
			// stays visible, and a later ShowBigScore still compares against the last length.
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
			m_bPlay = false;
		}

		/// <summary>
		/// Polling counterparts of the events: each flag is true from its finishing call until
		/// Reset or Reset2.
		/// </summary>
		public bool IsRunOver_Add()
		{
			return RunOver_Add;
		}


		public bool IsRunOver_Move()
		{
			return RunOver_Move;
		}

		public void SetScore(Int64 Score, int index = 0)
		{
			// Overwrites rather than adds to what is pending. StrScroe, the decimal string of the
			// amount, decides the counting state in ShowScore, so the amount must fit in seven
			// digits.
			GetScore = Score;
			StrScroe = GetScore.ToString();
		}

	}
}
