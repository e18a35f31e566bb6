/*
 * Counts a win amount up on a row of up to eight digit sprites, then can fly the number toward
 * EndPoint while shrinking and fading it. Callers pass the target to SetScore, call StartShow and
 * poll IsRunOver_Add; after a five-frame delay ShowScore picks a RunScore state from the digit
 * count of the total. Update then moves one step of value per frame from GetScore into RunScore
 * and redraws the digits centred on Nums. SetScoreMove starts the fly-out, which ends with
 * IsRunOver_Move. All timing counts Update calls, so speed follows the frame rate.
 */
using UnityEngine;

namespace Game60
{
	public class RunScoreManager : MonoBehaviour
	{	
		/// <summary>
		/// Each RunScore_UnderN state serves totals of the matching digit count; larger states use
		/// per-frame steps that grow, so big totals finish in few frames.
		/// </summary>
		public enum STATE {
			IDLE = 0,
			ScoreMove,
			DelayStart,
			RunScore_Under10,
			RunScore_Under100,
			RunScore_Under1000,
			RunScore_Under10000,
			RunScore_Under100000,
			RunScore_Under1000000,
			RunScore_Under10000000,
		}

		static int MAX_DIGIT;

		private STATE m_State;

		/// <summary>
		/// Scratch position for digit sprites; only x is ever changed, so every digit stays at y =
		/// 0 inside Nums.
		/// </summary>
		private Vector3 V_Position = new Vector3(0, 0, 0);
		private Vector3 OriginalVec = new Vector3(0, 0, 0);
		/// <summary>
		/// Scale applied to Nums during ScoreMove; Reset puts x and y back to 1.
		/// </summary>
		private Vector3 SetVector = new Vector3(0, 0, 0);

		/// <summary>
		/// During a run GetScore is what is still to be added, RunScore what is shown and SaveScore
		/// this frame's step, so GetScore + RunScore stays constant until GetScore reaches 0.
		/// </summary>
		private int GetScore, SaveScore, RunScore; 
		/// <summary>
		/// Frame counter shared by all states; each phase zeroes it when it ends, so the next phase
		/// counts from scratch.
		/// </summary>
		private int Time_Count;
		/// <summary>
		/// False until the first Update of a RunScore state has drawn the starting 0; Reset clears
		/// it.
		/// </summary>
		private bool CanRun;
		private bool RunOver_Add;
		private bool RunOver_Move;

		/// <summary>
		/// After SetScore this holds the decimal text of the final total, whose length ShowScore
		/// uses to choose a state; once counting starts it holds the text of RunScore instead.
		/// </summary>
		private string StrScroe = string.Empty;

		/// <summary>
		/// Prefix of every digit sprite name; a digit is drawn by appending its character to it.
		/// </summary>
		public string preName;
		
		private float  SpriteWidth;
		private UISprite  Nums;
		public Transform  EndPoint;

		private UISprite[] ScoreNums = new UISprite[8];
		private int setIndex;

     void Awake()
     {	
		Transform _Transform = this.transform;

		// Expects children Nums/Num1 to Nums/Num8 in that order, filling ScoreNums so index 0 is
		// the rightmost (ones) digit; a missing child makes Find return null and the GetComponent
		// call throw.
		for (setIndex = 0; setIndex < 8; setIndex++) {
			ScoreNums [setIndex] = _Transform.Find (string.Format ("Nums/Num{0}", setIndex + 1)).GetComponent<UISprite>();
		}
		SpriteWidth = ScoreNums[0].width;
		Nums = _Transform.Find("Nums").transform.GetComponent<UISprite>();
		// The start position is captured before Reset, so Reset puts Nums back where it was authored.
		OriginalVec = Nums.transform.localPosition;
		Reset();
     }

	/// <summary>
	/// Advances whichever phase m_State names by one step per frame; a finished phase sets its
	/// flag, zeroes Time_Count and returns to IDLE.
	/// </summary>
	void Update()
	{
		switch( m_State ) {
		case STATE.IDLE :
			break;
		// Frames 1 to 4 grow the scale by 10% each, to about 1.46. Frames 5 to 14 pull Nums toward
		// EndPoint by at most Time_Count squared units per frame (25, 36, up to 196) while scale
		// drops 25% and alpha 10% per frame, ending near 0.08 scale. Frame 15 hides it and flags
		// the move done.
		case STATE.ScoreMove :
			Time_Count++;
			if(Time_Count < 15){
				if(Time_Count < 5){
					SetVector.x *= 1.1f;
					SetVector.y *= 1.1f;
				}
				else{
					Nums.transform.localPosition = Vector3.MoveTowards(Nums.transform.localPosition, EndPoint.localPosition,  Time_Count * Time_Count);
					SetVector.x *= 0.75f;
					SetVector.y *= 0.75f;
					Nums.alpha *= 0.9f;
				}
				Nums.transform.localScale = SetVector;
			}
			else{
				Time_Count = 0;
				Nums.alpha = 0;
				m_State = STATE.IDLE;
				RunOver_Move = true;
			}
			break;
		// After five frames ShowScore switches to a RunScore state; if the digit count matches
		// none, the state stays DelayStart and ShowScore is retried every five frames.
		case STATE.DelayStart :
			Time_Count++;
			if(Time_Count == 5){
				Time_Count = 0;
				ShowScore();
			}
			break;

		// Time_Count goes from 0 to 1 on the first frame, so setup always happens then: RunScore
		// is zeroed and a single 0 is drawn at the centre. Later frames add exactly 1, so a score
		// of 7 takes seven frames after setup.
		case STATE.RunScore_Under10 :
			if( !CanRun )
			{
				Time_Count++;
				if( Time_Count == 1 )
				{
					CanRun = true;
					Time_Count = 0;
					RunScore = 0;
					StrScroe = RunScore.ToString();
					ScoreNums[0].spriteName = preName + StrScroe;

					V_Position.x = 0;
					ScoreNums[0].transform.localPosition = V_Position;
							
				}
			}
			else
			{
				if (GetScore > 0)
				{
					SaveScore = 1;
					GetScore -= SaveScore;
					RunScore += SaveScore;
					StrScroe = RunScore.ToString();
					ScoreNums[0].spriteName = preName + StrScroe.Substring( 0, 1 );
				}
				else
				{
					Time_Count = 0;
					RunOver_Add = true;
					SoundStop();
					m_State = STATE.IDLE;
				}
			}
			break;

		case STATE.RunScore_Under100 :
			if( !CanRun )
			{
				Time_Count++;
				if( Time_Count == 1 )
				{
					CanRun = true;
					Time_Count = 0;
					RunScore = 0;
					StrScroe = RunScore.ToString();
					ScoreNums[0].spriteName = preName + StrScroe;
					
					V_Position.x = 0;
					ScoreNums[0].transform.localPosition = V_Position;
				}
			}
			else
			{
				if (GetScore > 0)
				{
					// Steps a tenth of what remains while above 10, then 1 at a time: 45 remaining
					// goes 41, 37, 34, 31, 28, 26 and so on, then down by ones.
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
							
					// Below 10 only the sprite name changes; the setup frame already placed digit
					// 0 at x = 0.
					if(RunScore < 10)
					{
						ScoreNums[0].spriteName = preName + StrScroe;
					}
					else if(RunScore >= 10 && RunScore < 100)
					{
						// Digits are read from the end of the text, so index 0 gets the ones
						// digit. For n digits of width W the ones digit sits at (n-1)*W/2 and each
						// higher digit W further left, centring the number on Nums: two digits at
						// +W/2 and -W/2, three at +W, 0 and -W, up to 3.5W for eight.
						for(setIndex = 0; setIndex < StrScroe.Length; setIndex++)
						{
							ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);  // The total scrore digit.
							V_Position.x = SpriteWidth/2 - (setIndex * SpriteWidth);
							ScoreNums[setIndex].transform.localPosition = V_Position;
						}
					}

				}
				else
				{
					Time_Count = 0;
					RunOver_Add = true;
					SoundStop();
					m_State = STATE.IDLE;
				}
			}
			break;

			case STATE.RunScore_Under1000 :
				if( !CanRun )
				{
					Time_Count++;
					if( Time_Count == 1 )
					{
						CanRun = true;
						Time_Count = 0;
						RunScore = 0;
						StrScroe = RunScore.ToString();
						ScoreNums[0].spriteName = preName + StrScroe;
						
						V_Position.x = 0;
						ScoreNums[0].transform.localPosition = V_Position;
					}
				}
				else
				{
					if (GetScore > 0)
					{
						// Time_Count now counts run frames, so above 100 the step is 7% of the
						// remainder times the frame number and speeds up; the int cast drops the
						// fraction. With 500 remaining, frame 1 takes 35 (465 left) and frame 2
						// takes 65 (400 left). At 10 or less the whole remainder is added at once.
						Time_Count++;
						if (GetScore > 100)
						{
							SaveScore = (int)(GetScore*0.07f*Time_Count);
						}
						else if(GetScore > 10 && GetScore <= 100)
						{
							SaveScore = GetScore/10;
						}
						else
						{
							SaveScore = GetScore;
						}

						GetScore -= SaveScore;
						RunScore += SaveScore;
						StrScroe = RunScore.ToString();
								
						if(RunScore < 10)
						{
							ScoreNums[0].spriteName = preName + StrScroe;
						}
						else if(RunScore >= 10 && RunScore < 100)
						{
							for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) 
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);  // The total scrore digit.
								V_Position.x = SpriteWidth/2 - (setIndex * SpriteWidth);
								ScoreNums[setIndex].transform.localPosition = V_Position;
							}
						}
						else if(RunScore >= 100 && RunScore < 1000)
						{
							for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);

								V_Position.x = SpriteWidth - (setIndex * SpriteWidth);	// Digit 2.
								ScoreNums[setIndex].transform.localPosition = V_Position;		
							}
						}
					}
					else
					{
						Time_Count = 0;
						RunOver_Add = true;
						SoundStop();
						m_State = STATE.IDLE;
					}
				}
				break;

			case STATE.RunScore_Under10000 :
			if( !CanRun )
			{
				Time_Count++;
				if( Time_Count == 1 )
				{
					CanRun = true;
					Time_Count = 0;
					RunScore = 0;
					StrScroe = RunScore.ToString();
					ScoreNums[0].spriteName = preName + StrScroe;
					
					V_Position.x = 0;
					ScoreNums[0].transform.localPosition = V_Position;
				}
			}
			else
			{
				if (GetScore > 0)
				{
					// Above 1000 the step is 4% times the frame number; from 101 to 1000 it is
					// only 0.6% times it. With 150 left on frame 1 nothing is added (0.9 truncates
					// to 0), frame 2 adds 1, and the pace rises as frames pass. Time_Count keeps
					// counting across bands, so after a long run above 1000 this band moves
					// faster.
					Time_Count++;
					if (GetScore > 1000)
					{
						SaveScore = (int)(GetScore*0.04f*Time_Count);;
					}
					else if(GetScore > 100 && GetScore <= 1000)
					{
						SaveScore = (int)(GetScore*0.006f*Time_Count);
					}
					else if(GetScore > 50 && GetScore <= 100)
					{
						// 51 to 100 remaining is halved each frame; 50 or less is added in one
						// frame.
						SaveScore = GetScore/2;
					}
					else
					{
						SaveScore = GetScore;
					}

					GetScore -= SaveScore;
					RunScore += SaveScore;
					StrScroe = RunScore.ToString();
							
					if(RunScore < 10)
					{
						ScoreNums[0].spriteName = preName + StrScroe;
					}
					else if(RunScore >= 10 && RunScore < 100)
					{
						for(setIndex = 0; setIndex < StrScroe.Length; setIndex++)
						{
							ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);  // The total scrore digit.
							V_Position.x = SpriteWidth/2 - (setIndex * SpriteWidth);
							ScoreNums[setIndex].transform.localPosition = V_Position;
						}
					}
					else if(RunScore >= 100 && RunScore < 1000)
					{
						for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) 
						{
							ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);
							V_Position.x = SpriteWidth - (setIndex * SpriteWidth);	// Digit 2.
							ScoreNums[setIndex].transform.localPosition = V_Position;		
						}
					}
					else if(RunScore >= 1000 && RunScore < 10000)
					{	
						for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
						{
							ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);
							V_Position.x = SpriteWidth/2 + SpriteWidth  - (setIndex * SpriteWidth);	// Digit 3.
							ScoreNums[setIndex].transform.localPosition = V_Position;			
						}
					}
				}
				else
				{
					Time_Count = 0;
					RunOver_Add = true;
					SoundStop();
					m_State = STATE.IDLE;
				}
			}
			break;

			case STATE.RunScore_Under100000 :
				if( !CanRun )
				{
					Time_Count++;
					if( Time_Count == 1 )
					{
						CanRun = true;
						Time_Count = 0;
						RunScore = 0;
						StrScroe = RunScore.ToString();
						ScoreNums[0].spriteName = preName + StrScroe;
						
						V_Position.x = 0;
						ScoreNums[0].transform.localPosition = V_Position;
					}
				}
				else
				{
					if (GetScore > 0)
					{
						// Same scheme with 4% above 10000 and 1% from 101 to 10000, each times the
						// frame number.
						Time_Count++;
						if (GetScore > 10000)
						{
							SaveScore = (int)(GetScore*0.04f*Time_Count);
						}
						else if(GetScore > 100 && GetScore <= 10000)
						{
							SaveScore = (int)(GetScore*0.01f*Time_Count);
						}
						else if(GetScore > 50 && GetScore <= 100)
						{
							SaveScore = GetScore/2;
						}
						else
						{
							SaveScore = GetScore;
						}

						GetScore -= SaveScore;
						RunScore += SaveScore;
						StrScroe = RunScore.ToString();
								
						if(RunScore < 10)
						{
							ScoreNums[0].spriteName = preName + StrScroe;
						}
						else if(RunScore >= 10 && RunScore < 100)
						{
							for(setIndex = 0; setIndex < StrScroe.Length; setIndex++)
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);  // The total scrore digit.
								V_Position.x = SpriteWidth/2 - (setIndex * SpriteWidth);
								ScoreNums[setIndex].transform.localPosition = V_Position;
							}
						}
						else if(RunScore >= 100 && RunScore < 1000)
						{
							for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) 
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);
								V_Position.x = SpriteWidth - (setIndex * SpriteWidth);	// Digit 2.
								ScoreNums[setIndex].transform.localPosition = V_Position;		
							}
						}
						else if(RunScore >= 1000 && RunScore < 10000)
						{	
							for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);
								V_Position.x = SpriteWidth/2 + SpriteWidth  - (setIndex * SpriteWidth);	// Digit 3.
								ScoreNums[setIndex].transform.localPosition = V_Position;			
							}
						}


						else if(RunScore >= 10000 && RunScore < 100000)
						{
							for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);
								V_Position.x = SpriteWidth*2 - (setIndex * SpriteWidth);	// Digit 4.
								ScoreNums[setIndex].transform.localPosition = V_Position;			
							}
						}


					}
					else
					{
						Time_Count = 0;
						RunOver_Add = true;
						SoundStop();
						m_State = STATE.IDLE;
					}
				}
				break;

			case STATE.RunScore_Under1000000 :
				if( !CanRun )
				{
					Time_Count++;
					if( Time_Count == 1 )
					{
						CanRun = true;
						Time_Count = 0;
						RunScore = 0;
						StrScroe = RunScore.ToString();
						ScoreNums[0].spriteName = preName + StrScroe;
						
						V_Position.x = 0;
						ScoreNums[0].transform.localPosition = V_Position;
					}
				}
				else
				{
					if (GetScore > 0)
					{
						Time_Count++;
						// Same scheme with 6% above 100000 and 1.5% from 101 to 100000.
						if (GetScore > 100000)
						{
							SaveScore = (int)(GetScore*0.06f*Time_Count);
						}
						else if(GetScore > 100 && GetScore <= 100000)
						{
							SaveScore = (int)(GetScore*0.015f*Time_Count);
						}
						else if(GetScore > 50 && GetScore <= 100)
						{
							SaveScore = GetScore/2;
						}
						else
						{
							SaveScore = GetScore;
						}

						GetScore -= SaveScore;
						RunScore += SaveScore;
						StrScroe = RunScore.ToString();
								
						if(RunScore < 10)
						{
							ScoreNums[0].spriteName = preName + StrScroe;
						}
						else if(RunScore >= 10 && RunScore < 100)
						{
							for(setIndex = 0; setIndex < StrScroe.Length; setIndex++)
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);  // The total scrore digit.
								V_Position.x = SpriteWidth/2 - (setIndex * SpriteWidth);
								ScoreNums[setIndex].transform.localPosition = V_Position;
							}
						}
						else if(RunScore >= 100 && RunScore < 1000)
						{
							for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) 
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);
								V_Position.x = SpriteWidth - (setIndex * SpriteWidth);	// Digit 2.
								ScoreNums[setIndex].transform.localPosition = V_Position;		
							}
						}
						else if(RunScore >= 1000 && RunScore < 10000)
						{	
							for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);
								V_Position.x = SpriteWidth/2 + SpriteWidth  - (setIndex * SpriteWidth);	// Digit 3.
								ScoreNums[setIndex].transform.localPosition = V_Position;			
							}
						}

						else if(RunScore >= 10000 && RunScore < 100000)
						{
							for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);
								V_Position.x = SpriteWidth*2 - (setIndex * SpriteWidth);	// Digit 4.
								ScoreNums[setIndex].transform.localPosition = V_Position;			
							}
						}
						else if(RunScore >= 100000 && RunScore < 1000000)
						{
							for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);
								V_Position.x = SpriteWidth/2 + SpriteWidth*2  - (setIndex * SpriteWidth);	// Digit 5.
								ScoreNums[setIndex].transform.localPosition = V_Position;			
							}
						}

					}
					else
					{
						Time_Count = 0;
						RunOver_Add = true;
						SoundStop();
						m_State = STATE.IDLE;
					}
				}
				break;

			case STATE.RunScore_Under10000000 :
				if( !CanRun )
				{
					Time_Count++;
					if( Time_Count == 1 )
					{
						CanRun = true;
						Time_Count = 0;
						RunScore = 0;
						StrScroe = RunScore.ToString();
						ScoreNums[0].spriteName = preName + StrScroe;
						
						V_Position.x = 0;
						ScoreNums[0].transform.localPosition = V_Position;
					}
				}
				else
				{
					if (GetScore > 0)
					{
						Time_Count++;
						// 6% above 1000000 and 1.8% from 101 to 1000000. ShowScore also sends
						// eight-digit totals here, which is why this state lays out up to eight
						// digits.
						if (GetScore > 1000000)
						{
							SaveScore = (int)(GetScore*0.06f*Time_Count);
						}
						else if(GetScore > 100 && GetScore <= 1000000)
						{
							SaveScore = (int)(GetScore*0.018f*Time_Count);
						}
						else if(GetScore > 50 && GetScore <= 100)
						{
							SaveScore = GetScore/2;
						}
						else
						{
							SaveScore = GetScore;
						}

						GetScore -= SaveScore;
						RunScore += SaveScore;
						StrScroe = RunScore.ToString();

						if(RunScore < 10)
						{
							ScoreNums[0].spriteName = preName + StrScroe;
						}
						else if(RunScore >= 10 && RunScore < 100)
						{
							for(setIndex = 0; setIndex < StrScroe.Length; setIndex++)
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);  // The total scrore digit.
								V_Position.x = SpriteWidth/2 - (setIndex * SpriteWidth);
								ScoreNums[setIndex].transform.localPosition = V_Position;
							}
						}
						else if(RunScore >= 100 && RunScore < 1000)
						{
							for (setIndex = 0; setIndex < StrScroe.Length; setIndex++) 
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);
								V_Position.x = SpriteWidth - (setIndex * SpriteWidth);	// Digit 2.
								ScoreNums[setIndex].transform.localPosition = V_Position;		
							}
						}
						else if(RunScore >= 1000 && RunScore < 10000)
						{	
							for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);
								V_Position.x = SpriteWidth/2 + SpriteWidth  - (setIndex * SpriteWidth);	// Digit 3.
								ScoreNums[setIndex].transform.localPosition = V_Position;			
							}
						}

						else if(RunScore >= 10000 && RunScore < 100000)
						{
							for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);
								V_Position.x = SpriteWidth*2 - (setIndex * SpriteWidth);	// Digit 4.
								ScoreNums[setIndex].transform.localPosition = V_Position;			
							}
						}
						else if(RunScore >= 100000 && RunScore < 1000000)
						{
							for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);
								V_Position.x = SpriteWidth/2 + SpriteWidth*2  - (setIndex * SpriteWidth);	// Digit 5.
								ScoreNums[setIndex].transform.localPosition = V_Position;			
							}
						}
						else if(RunScore >= 1000000 && RunScore < 10000000)
						{
							for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);
								V_Position.x = SpriteWidth*3 - (setIndex * SpriteWidth);	// Digit 6.
								ScoreNums[setIndex].transform.localPosition = V_Position;				
							}
						}
						else if(RunScore >= 10000000 && RunScore < 100000000)
						{
							for (setIndex = 0; setIndex < StrScroe.Length; setIndex++)
							{
								ScoreNums[setIndex].spriteName = preName + StrScroe.Substring (StrScroe.Length - setIndex - 1, 1);
								V_Position.x = SpriteWidth/2 + SpriteWidth*3  - (setIndex * SpriteWidth);	// Digit 7.
								ScoreNums[setIndex].transform.localPosition = V_Position;			
							}
						}
						
					}
					else
					{
						Time_Count = 0;
						RunOver_Add = true;
						SoundStop();
						m_State = STATE.IDLE;
					}
				}
				break;
			}
	}

	private void SoundStop()
	{
	}

#region 外部
	public void StartShow(bool isBonus = false)
	{
		m_State = STATE.DelayStart;
	}

	/// <summary>
	/// Lights Nums and as many digit sprites as the total has characters, at most eight, then picks
	/// the state from that length; e.g. "150" gives RunScore_Under1000. Lengths 7 and 8 share the
	/// last state, and a length of 0 or above 8 selects nothing.
	/// </summary>
	public void ShowScore()
	{
		
		Nums.alpha = 1;
		for(setIndex = 0; setIndex < StrScroe.Length && setIndex < ScoreNums.Length; setIndex++)
		{
			ScoreNums[setIndex].alpha = 1;
		}
	     
		if(StrScroe.Length == 1)
		{
			m_State = STATE.RunScore_Under10;
	    }
		else if(StrScroe.Length == 2)
		{
			m_State = STATE.RunScore_Under100;
		}
		else if(StrScroe.Length == 3)
		{
			m_State = STATE.RunScore_Under1000;
		}
	     else if(StrScroe.Length == 4)
		{
			m_State = STATE.RunScore_Under10000;
	    }
		else if(StrScroe.Length == 5)
		{
			m_State = STATE.RunScore_Under100000;
		}
		else if(StrScroe.Length == 6)
		{
			m_State = STATE.RunScore_Under1000000;
		}
		else if(StrScroe.Length == 7)
		{
			m_State = STATE.RunScore_Under10000000;
		}
		else if(StrScroe.Length == 8)
		{
			m_State = STATE.RunScore_Under10000000;
		}
	}
	
	/// <summary>
	/// Time_Count is 0 after a finished run, so calling this once IsRunOver_Add is true plays all
	/// 15 frames, starting from the scale Reset set to 1.
	/// </summary>
	public void SetScoreMove()
	{
		m_State = STATE.ScoreMove;
	}

	/// <summary>
	/// Hides all digits, returns Nums to its authored position at scale 1 and clears all counters
	/// and flags. It is needed between shows because SetScore adds to GetScore instead of replacing
	/// it.
	/// </summary>
	public void Reset()
	{
		Nums.alpha = 0;

		for(setIndex = 0; setIndex < 8; setIndex++)
		{
			ScoreNums[setIndex].spriteName = preName + string.Empty;
			ScoreNums[setIndex].alpha = 0;
		}

		SetVector.x = 1f;
		SetVector.y = 1f;
		Nums.transform.localScale = SetVector;
		Nums.transform.localPosition = OriginalVec;

		m_State = STATE.IDLE;

		GetScore = 0;
		StrScroe =string.Empty;

		SaveScore = 0;
		RunScore = 0;

		Time_Count = 0;
		CanRun = false;
		RunOver_Add = false;
		RunOver_Move = false;
	}

	/// <summary>
	/// Polled by callers to learn when the count-up has ended; like IsRunOver_Move it stays true
	/// until Reset.
	/// </summary>
	public bool IsRunOver_Add()
	{
		return RunOver_Add;
	}
	
	public bool IsRunOver_Move()
	{
		return RunOver_Move;
	}

	/// <summary>
	/// score is narrowed to int and added to what is left to count, while firstScore only affects
	/// the text. With firstScore 100 and score 50, StrScroe is "150", so three digits light up and
	/// RunScore_Under1000 is chosen, yet the count-up runs from 0 to 50.
	/// </summary>
	public void SetScore(long score, long firstScore = 0)
	{
		// 新增的分數 + 跑分前的分數 即為總分.
		GetScore += (int)score;
		StrScroe = (GetScore + firstScore).ToString();
	}
#endregion
	}	
}
