/*
 * Animates a numeric score on an NGUI-style label built from seven digit sprites. The score first
 * counts up from zero to a target, then shrinks, fades and slides toward a target point. SetScore
 * stores the target and its decimal string, and StartShow or StartShowNoDelay picks a counting
 * state from that string's length. An outside caller must drive every step by calling tick, and
 * can poll IsRunOver_Add and IsRunOver_Move, calling SetScoreMove in between. Reset clears the
 * finish flags and CanRun, so it must run before a second show.
 */
using UnityEngine;

namespace Selmenex
{
	public class CRunScore : MonoBehaviour
	{
		/// <summary>
		/// Current phase of the animation; tick reads it and runs one case per call, and IDLE does
		/// nothing.
		/// </summary>
		private CRunScore.STATE m_State;

		/// <summary>
		/// Amount still to be counted up. Each counting tick moves a chunk of it into RunScore, so
		/// GetScore + RunScore stays equal to the target until it reaches zero or below.
		/// </summary>
		private int GetScore;

		/// <summary>
		/// Size of the chunk moved on the current counting tick.
		/// </summary>
		private int SaveScore;

		/// <summary>
		/// Value currently shown; it starts at 0 and climbs by SaveScore each tick.
		/// </summary>
		private int RunScore;

		/// <summary>
		/// Tick counter shared by every state. It counts the delay, the move frames and, in the
		/// larger counting states, the number of transfer ticks that scale up the chunk size; each
		/// state sets it back to 0 when it finishes.
		/// </summary>
		private int Time_Count;

		/// <summary>
		/// False until the first tick of a counting state has shown "0". It stays true after
		/// counting ends and only Reset clears it, so a repeated show without Reset skips the "0"
		/// frame.
		/// </summary>
		private bool CanRun;

		/// <summary>
		/// Set once counting finishes and set once the move/fade finishes; only Reset clears them.
		/// </summary>
		private bool RunOver_Add;

		private bool RunOver_Move;

		/// <summary>
		/// Width of the first digit sprite, used as the step between every digit slot, so all seven
		/// slots are laid out as if they had this width.
		/// </summary>
		private float SpriteWidth;

		/// <summary>
		/// Target for the ScoreMove slide, compared in local coordinates with the Nums transform's
		/// localPosition.
		/// </summary>
		public Transform EndPoint;

		private UISprite Nums;

		private string StrScroe = string.Empty;

		/// <summary>
		/// Digit slots Num1..Num7. Index 0 always holds the ones digit, index 1 the tens, and so
		/// on, so seven digits (up to 9,999,999) is the largest layout handled.
		/// </summary>
		private UISprite[] ScoreNums = new UISprite[7];

		/// <summary>
		/// Scratch position for digit placement; only x is ever written, so every digit sits at y =
		/// 0, z = 0 under Nums.
		/// </summary>
		private Vector3 V_Position = new Vector3(0f, 0f, 0f);

		private Vector3 OriginalVec = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// Running scale for ScoreMove. Reset sets x and y to 1, and tick multiplies them each
		/// frame before assigning it to Nums.
		/// </summary>
		private Vector3 SetVector = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// Gate checked at the top of tick; only StartShow and StartShowNoDelay set it and only
		/// Reset clears it.
		/// </summary>
		private bool m_bPlay;

		/// <summary>
		/// Loop index kept as a field and reused by every digit loop in the class, so its value
		/// after any method is just whatever the last loop left.
		/// </summary>
		private int setIndex;

		/// <summary>
		/// Caches the seven digit sprites and the Nums container from the child hierarchy, then
		/// hides everything through Reset. Find returns null for a missing child, so the prefab
		/// must contain Nums/Num1..Num7 for the GetComponent calls to succeed.
		/// </summary>
		private void Awake()
		{
			Transform transform = base.transform;
			for (this.setIndex = 0; this.setIndex < 7; this.setIndex++)
			{
				this.ScoreNums[this.setIndex] = transform.Find(string.Format("Nums/Num{0}", this.setIndex + 1)).GetComponent<UISprite>();
			}
			// Slot spacing is taken from the first digit sprite only.
			this.SpriteWidth = this.ScoreNums[0].width;
			this.Nums = transform.Find("Nums").transform.GetComponent<UISprite>();
			// OriginalVec is read before Reset runs, so Reset restores the authored position.
			this.OriginalVec = this.Nums.transform.localPosition;
			this.Reset();
		}

		/// <summary>
		/// Advances the active state by one step per call. Timing is counted in calls, not seconds,
		/// so speed depends on how often the owner calls it.
		/// </summary>
		public void tick()
		{
			if (!this.m_bPlay)
			{
				return;
			}
			switch (this.m_State)
			{
			// Zoom-then-shrink exit. For Time_Count 1..4 the scale grows by 1.1 each tick,
			// reaching about 1.46. For 5..14 it shrinks by 0.75 each tick, to about 0.08, while
			// alpha drops by 0.9 per tick and Nums moves toward EndPoint. On the fifteenth tick
			// alpha is forced to 0 and RunOver_Move is raised.
			case CRunScore.STATE.ScoreMove:
			{
				this.Time_Count++;
				if (this.Time_Count < 15)
				{
					if (this.Time_Count < 5)
					{
						this.SetVector.x = this.SetVector.x * 1.1f;
						this.SetVector.y = this.SetVector.y * 1.1f;
					}
					else
					{
						// The step limit is Time_Count squared, so the slide accelerates: 25 units
						// on tick 5, 196 on tick 14. MoveTowards stops at EndPoint rather than
						// overshooting.
						this.Nums.transform.localPosition = Vector3.MoveTowards(this.Nums.transform.localPosition, this.EndPoint.localPosition, (float)(this.Time_Count * this.Time_Count));
						this.SetVector.x = this.SetVector.x * 0.75f;
						this.SetVector.y = this.SetVector.y * 0.75f;
						this.Nums.alpha *= 0.9f;
					}
					this.Nums.transform.localScale = this.SetVector;
				}
				else
				{
					this.Time_Count = 0;
					this.Nums.alpha = 0f;
					this.m_State = CRunScore.STATE.IDLE;
					this.RunOver_Move = true;
				}
				break;
			}
			// Waits five ticks, then hands over to ShowScore, which picks a counting state. If no
			// counting state matches, m_State stays DelayStart and the delay repeats.
			case CRunScore.STATE.DelayStart:
			{
				this.Time_Count++;
				if (this.Time_Count == 5)
				{
					this.Time_Count = 0;
					this.ShowScore();
				}
				break;
			}
			// Every counting state follows the same three steps. The first tick shows "0" in slot
			// 0 at x = 0 and sets CanRun. Each later tick moves a chunk from GetScore to RunScore
			// and redraws the digits. Once GetScore is not above zero, the state raises
			// RunOver_Add and returns to IDLE.
			case CRunScore.STATE.RunScore_Under10:
			{
				if (!this.CanRun)
				{
					this.Time_Count++;
					// Time_Count was reset to 0 beforehand, so this is true on the very first
					// tick; the "0" frame is therefore never delayed.
					if (this.Time_Count == 1)
					{
						this.CanRun = true;
						this.Time_Count = 0;
						this.RunScore = 0;
						this.StrScroe = this.RunScore.ToString();
						this.ScoreNums[0].spriteName = this.StrScroe;
						this.V_Position.x = 0f;
						this.ScoreNums[0].transform.localPosition = this.V_Position;
					}
				}
				else if (this.GetScore > 0)
				{
					// Single-digit targets count up by one per tick, so a score of 7 takes seven
					// ticks after the "0" frame.
					this.SaveScore = 1;
					this.GetScore -= this.SaveScore;
					this.RunScore += this.SaveScore;
					this.StrScroe = this.RunScore.ToString();
					// RunScore never exceeds one digit here, so only slot 0 is redrawn.
					this.ScoreNums[0].spriteName = this.StrScroe.Substring(0, 1);
				}
				else
				{
					this.Time_Count = 0;
					this.RunOver_Add = true;
					this.m_State = CRunScore.STATE.IDLE;
				}
				break;
			}
			case CRunScore.STATE.RunScore_Under100:
			{
				if (!this.CanRun)
				{
					this.Time_Count++;
					if (this.Time_Count == 1)
					{
						this.CanRun = true;
						this.Time_Count = 0;
						this.RunScore = 0;
						this.StrScroe = this.RunScore.ToString();
						this.ScoreNums[0].spriteName = this.StrScroe;
						this.V_Position.x = 0f;
						this.ScoreNums[0].transform.localPosition = this.V_Position;
					}
				}
				else if (this.GetScore > 0)
				{
					// The chunk is a tenth of what remains while more than 10 is left, then 1. For
					// a target of 57 the ticks give 5 (shown 5), 5 (10), 4 (14), 4 (18), 3 (21),
					// and so on. The steps shrink as the count nears the target.
					if (this.GetScore > 10)
					{
						this.SaveScore = this.GetScore / 10;
					}
					else
					{
						this.SaveScore = 1;
					}
					this.GetScore -= this.SaveScore;
					this.RunScore += this.SaveScore;
					this.StrScroe = this.RunScore.ToString();
					// While the shown value is still one digit, only slot 0 changes and it stays
					// at x = 0 from the first frame; two-digit values switch to the centred layout
					// below.
					if (this.RunScore < 10)
					{
						this.ScoreNums[0].spriteName = this.StrScroe;
					}
					else if (this.RunScore >= 10 && this.RunScore < 100)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							// Characters are read right to left, so slot i gets the digit i places
							// from the right: for "42", slot 0 gets "2" and slot 1 gets "4".
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							// Two digits are centred on x = 0: with width 20, slot 0 sits at 10
							// and slot 1 at -10. Each wider layout moves the start half a width
							// further right, so in general slot i sits at (length - 1) / 2 * width
							// - i * width.
							this.V_Position.x = this.SpriteWidth / 2f - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
				}
				else
				{
					this.Time_Count = 0;
					this.RunOver_Add = true;
					this.m_State = CRunScore.STATE.IDLE;
				}
				break;
			}
			case CRunScore.STATE.RunScore_Under1000:
			{
				if (!this.CanRun)
				{
					this.Time_Count++;
					if (this.Time_Count == 1)
					{
						this.CanRun = true;
						this.Time_Count = 0;
						this.RunScore = 0;
						this.StrScroe = this.RunScore.ToString();
						this.ScoreNums[0].spriteName = this.StrScroe;
						this.V_Position.x = 0f;
						this.ScoreNums[0].transform.localPosition = this.V_Position;
					}
				}
				else if (this.GetScore > 0)
				{
					// In this state and the larger ones, Time_Count counts transfer ticks and
					// scales up the chunk size, so counting speeds up as it goes. The count
					// carries over when the remaining amount drops into a lower branch.
					this.Time_Count++;
					if (this.GetScore > 100)
					{
						// While more than 100 remains, the chunk is 7% of it times the tick
						// number, truncated. For a target of 500: tick 1 moves 35 (465 left), and
						// tick 2 moves (int)(465 * 0.07 * 2) = 65, showing 100.
						this.SaveScore = (int)((float)this.GetScore * 0.07f * (float)this.Time_Count);
					}
					else if (this.GetScore > 10 && this.GetScore <= 100)
					{
						this.SaveScore = this.GetScore / 10;
					}
					else
					{
						this.SaveScore = this.GetScore;
					}
					this.GetScore -= this.SaveScore;
					this.RunScore += this.SaveScore;
					this.StrScroe = this.RunScore.ToString();
					// Only values of 10 or more are laid out here; a shown value under 10 leaves
					// slot 0 as the first frame drew it.
					if (this.RunScore >= 10 && this.RunScore < 100)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							this.V_Position.x = this.SpriteWidth / 2f - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
					else if (this.RunScore >= 100 && this.RunScore < 1000)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							// Three digits centred: with width 20, "123" puts "3" at 20, "2" at 0
							// and "1" at -20.
							this.V_Position.x = this.SpriteWidth - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
				}
				else
				{
					this.Time_Count = 0;
					this.RunOver_Add = true;
					this.m_State = CRunScore.STATE.IDLE;
				}
				break;
			}
			// Four-digit targets use 4% of the remainder per tick above 1000, 0.6% between 101 and
			// 1000, half between 51 and 100, and the whole rest at 50 or below. Each percentage is
			// multiplied by the tick number.
			case CRunScore.STATE.RunScore_Under10000:
			{
				if (!this.CanRun)
				{
					this.Time_Count++;
					if (this.Time_Count == 1)
					{
						this.CanRun = true;
						this.Time_Count = 0;
						this.RunScore = 0;
						this.StrScroe = this.RunScore.ToString();
						this.ScoreNums[0].spriteName = this.StrScroe;
						this.V_Position.x = 0f;
						this.ScoreNums[0].transform.localPosition = this.V_Position;
					}
				}
				else if (this.GetScore > 0)
				{
					this.Time_Count++;
					if (this.GetScore > 1000)
					{
						this.SaveScore = (int)((float)this.GetScore * 0.04f * (float)this.Time_Count);
					}
					else if (this.GetScore > 100 && this.GetScore <= 1000)
					{
						// Because the product is truncated to int, early ticks here can move
						// nothing. For example, 150 left at tick 1 gives (int)0.9 = 0. The growing
						// tick number makes later chunks positive.
						this.SaveScore = (int)((float)this.GetScore * 0.006f * (float)this.Time_Count);
					}
					else if (this.GetScore > 50 && this.GetScore <= 100)
					{
						// Halving keeps the last stretch visible for a few ticks: 100 gives 50 and
						// then the remaining 50 in one go.
						this.SaveScore = this.GetScore / 2;
					}
					else
					{
						this.SaveScore = this.GetScore;
					}
					this.GetScore -= this.SaveScore;
					this.RunScore += this.SaveScore;
					this.StrScroe = this.RunScore.ToString();
					if (this.RunScore >= 10 && this.RunScore < 100)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							this.V_Position.x = this.SpriteWidth / 2f - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
					else if (this.RunScore >= 100 && this.RunScore < 1000)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							this.V_Position.x = this.SpriteWidth - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
					else if (this.RunScore >= 1000 && this.RunScore < 10000)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							// Four digits are offset by 1.5 widths so the group stays centred.
							this.V_Position.x = this.SpriteWidth / 2f + this.SpriteWidth - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
				}
				else
				{
					this.Time_Count = 0;
					this.RunOver_Add = true;
					this.m_State = CRunScore.STATE.IDLE;
				}
				break;
			}
			// Five-digit targets use 4% above 10000 and 1% from 101 to 10000, both times the tick
			// number, and then the same halving and final-remainder steps as the four-digit state.
			case CRunScore.STATE.RunScore_Under100000:
			{
				if (!this.CanRun)
				{
					this.Time_Count++;
					if (this.Time_Count == 1)
					{
						this.CanRun = true;
						this.Time_Count = 0;
						this.RunScore = 0;
						this.StrScroe = this.RunScore.ToString();
						this.ScoreNums[0].spriteName = this.StrScroe;
						this.V_Position.x = 0f;
						this.ScoreNums[0].transform.localPosition = this.V_Position;
					}
				}
				else if (this.GetScore > 0)
				{
					this.Time_Count++;
					if (this.GetScore > 10000)
					{
						this.SaveScore = (int)((float)this.GetScore * 0.04f * (float)this.Time_Count);
					}
					else if (this.GetScore > 100 && this.GetScore <= 10000)
					{
						this.SaveScore = (int)((float)this.GetScore * 0.01f * (float)this.Time_Count);
					}
					else if (this.GetScore > 50 && this.GetScore <= 100)
					{
						this.SaveScore = this.GetScore / 2;
					}
					else
					{
						this.SaveScore = this.GetScore;
					}
					this.GetScore -= this.SaveScore;
					this.RunScore += this.SaveScore;
					this.StrScroe = this.RunScore.ToString();
					if (this.RunScore >= 10 && this.RunScore < 100)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							this.V_Position.x = this.SpriteWidth / 2f - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
					else if (this.RunScore >= 100 && this.RunScore < 1000)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							this.V_Position.x = this.SpriteWidth - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
					else if (this.RunScore >= 1000 && this.RunScore < 10000)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							this.V_Position.x = this.SpriteWidth / 2f + this.SpriteWidth - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
					else if (this.RunScore >= 10000 && this.RunScore < 100000)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							// Five digits centred: slot 0 at 2 widths, slot 4 at -2 widths.
							this.V_Position.x = this.SpriteWidth * 2f - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
				}
				else
				{
					this.Time_Count = 0;
					this.RunOver_Add = true;
					this.m_State = CRunScore.STATE.IDLE;
				}
				break;
			}
			// Six-digit targets use 6% above 100000 and 1.5% from 101 to 100000, each times the
			// tick number, then halve from 51 to 100, and take the rest at 50 or below.
			case CRunScore.STATE.RunScore_Under1000000:
			{
				if (!this.CanRun)
				{
					this.Time_Count++;
					if (this.Time_Count == 1)
					{
						this.CanRun = true;
						this.Time_Count = 0;
						this.RunScore = 0;
						this.StrScroe = this.RunScore.ToString();
						this.ScoreNums[0].spriteName = this.StrScroe;
						this.V_Position.x = 0f;
						this.ScoreNums[0].transform.localPosition = this.V_Position;
					}
				}
				else if (this.GetScore > 0)
				{
					this.Time_Count++;
					if (this.GetScore > 100000)
					{
						this.SaveScore = (int)((float)this.GetScore * 0.06f * (float)this.Time_Count);
					}
					else if (this.GetScore > 100 && this.GetScore <= 100000)
					{
						this.SaveScore = (int)((float)this.GetScore * 0.015f * (float)this.Time_Count);
					}
					else if (this.GetScore > 50 && this.GetScore <= 100)
					{
						this.SaveScore = this.GetScore / 2;
					}
					else
					{
						this.SaveScore = this.GetScore;
					}
					this.GetScore -= this.SaveScore;
					this.RunScore += this.SaveScore;
					this.StrScroe = this.RunScore.ToString();
					if (this.RunScore >= 10 && this.RunScore < 100)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							this.V_Position.x = this.SpriteWidth / 2f - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
					else if (this.RunScore >= 100 && this.RunScore < 1000)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							this.V_Position.x = this.SpriteWidth - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
					else if (this.RunScore >= 1000 && this.RunScore < 10000)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							this.V_Position.x = this.SpriteWidth / 2f + this.SpriteWidth - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
					else if (this.RunScore >= 10000 && this.RunScore < 100000)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							this.V_Position.x = this.SpriteWidth * 2f - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
					else if (this.RunScore >= 100000 && this.RunScore < 1000000)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							// Six digits centred: slot 0 at 2.5 widths, slot 5 at -2.5 widths.
							this.V_Position.x = this.SpriteWidth / 2f + this.SpriteWidth * 2f - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
				}
				else
				{
					this.Time_Count = 0;
					this.RunOver_Add = true;
					this.m_State = CRunScore.STATE.IDLE;
				}
				break;
			}
			// Seven-digit targets, the widest the slot array allows, use 6% above 1000000 and 1.8%
			// from 101 to 1000000, each times the tick number. The last two steps are the same
			// halving and final remainder.
			case CRunScore.STATE.RunScore_Under10000000:
			{
				if (!this.CanRun)
				{
					this.Time_Count++;
					if (this.Time_Count == 1)
					{
						this.CanRun = true;
						this.Time_Count = 0;
						this.RunScore = 0;
						this.StrScroe = this.RunScore.ToString();
						this.ScoreNums[0].spriteName = this.StrScroe;
						this.V_Position.x = 0f;
						this.ScoreNums[0].transform.localPosition = this.V_Position;
					}
				}
				else if (this.GetScore > 0)
				{
					this.Time_Count++;
					if (this.GetScore > 1000000)
					{
						this.SaveScore = (int)((float)this.GetScore * 0.06f * (float)this.Time_Count);
					}
					else if (this.GetScore > 100 && this.GetScore <= 1000000)
					{
						this.SaveScore = (int)((float)this.GetScore * 0.018f * (float)this.Time_Count);
					}
					else if (this.GetScore > 50 && this.GetScore <= 100)
					{
						this.SaveScore = this.GetScore / 2;
					}
					else
					{
						this.SaveScore = this.GetScore;
					}
					this.GetScore -= this.SaveScore;
					this.RunScore += this.SaveScore;
					this.StrScroe = this.RunScore.ToString();
					if (this.RunScore >= 10 && this.RunScore < 100)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							this.V_Position.x = this.SpriteWidth / 2f - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
					else if (this.RunScore >= 100 && this.RunScore < 1000)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							this.V_Position.x = this.SpriteWidth - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
					else if (this.RunScore >= 1000 && this.RunScore < 10000)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							this.V_Position.x = this.SpriteWidth / 2f + this.SpriteWidth - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
					else if (this.RunScore >= 10000 && this.RunScore < 100000)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							this.V_Position.x = this.SpriteWidth * 2f - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
					else if (this.RunScore >= 100000 && this.RunScore < 1000000)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							this.V_Position.x = this.SpriteWidth / 2f + this.SpriteWidth * 2f - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
					else if (this.RunScore >= 1000000 && this.RunScore < 10000000)
					{
						for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
						{
							this.ScoreNums[this.setIndex].spriteName = this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
							// Seven digits centred: slot 0 at 3 widths, slot 6 at -3 widths.
							this.V_Position.x = this.SpriteWidth * 3f - (float)this.setIndex * this.SpriteWidth;
							this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
						}
					}
				}
				else
				{
					this.Time_Count = 0;
					this.RunOver_Add = true;
					this.m_State = CRunScore.STATE.IDLE;
				}
				break;
			}
			}
		}

		/// <summary>
		/// Starts playback through the five-tick DelayStart wait. SetScore must already have been
		/// called, because ShowScore reads StrScroe when the delay ends.
		/// </summary>
		public void StartShow()
		{
			this.m_bPlay = true;
			this.m_State = CRunScore.STATE.DelayStart;
		}

		/// <summary>
		/// Starts counting on the next tick without the delay. ShowScore chooses the state here,
		/// before m_bPlay opens the gate in tick.
		/// </summary>
		public void StartShowNoDelay()
		{
			this.Time_Count = 0;
			this.ShowScore();
			this.m_bPlay = true;
		}

		/// <summary>
		/// Makes Nums and the slots needed by the current score visible, blanks their sprite names,
		/// and picks the counting state from the digit count of StrScroe. Slots beyond that length
		/// keep the zero alpha set by Reset. A leading "-" on a negative score counts toward the
		/// length. An empty string or more than seven characters matches no branch and leaves
		/// m_State unchanged.
		/// </summary>
		public void ShowScore()
		{
			this.Nums.alpha = 1f;
			// Slots are blanked before counting so that digits from a previous show don't appear
			// before the new value reaches them.
			for (this.setIndex = 0; this.setIndex < this.StrScroe.Length; this.setIndex++)
			{
				this.ScoreNums[this.setIndex].spriteName = string.Empty;
				this.ScoreNums[this.setIndex].alpha = 1f;
			}
			if (this.StrScroe.Length == 1)
			{
				this.m_State = CRunScore.STATE.RunScore_Under10;
			}
			else if (this.StrScroe.Length == 2)
			{
				this.m_State = CRunScore.STATE.RunScore_Under100;
			}
			else if (this.StrScroe.Length == 3)
			{
				this.m_State = CRunScore.STATE.RunScore_Under1000;
			}
			else if (this.StrScroe.Length == 4)
			{
				this.m_State = CRunScore.STATE.RunScore_Under10000;
			}
			else if (this.StrScroe.Length == 5)
			{
				this.m_State = CRunScore.STATE.RunScore_Under100000;
			}
			else if (this.StrScroe.Length == 6)
			{
				this.m_State = CRunScore.STATE.RunScore_Under1000000;
			}
			else if (this.StrScroe.Length == 7)
			{
				this.m_State = CRunScore.STATE.RunScore_Under10000000;
			}
		}

		/// <summary>
		/// Starts the shrink-and-fade exit; it takes its starting scale from SetVector, which Reset
		/// leaves at 1. Nothing here checks RunOver_Add, so calling it mid-count abandons the
		/// count.
		/// </summary>
		public void SetScoreMove()
		{
			this.m_State = CRunScore.STATE.ScoreMove;
		}

		/// <summary>
		/// Returns the component to its hidden, idle state: all sprites transparent, Nums at scale
		/// 1 and its starting position, counters and flags cleared. m_bPlay is also cleared, so
		/// tick does nothing until a Start method runs again.
		/// </summary>
		public void Reset()
		{
			this.Nums.alpha = 0f;
			for (this.setIndex = 0; this.setIndex < 7; this.setIndex++)
			{
				this.ScoreNums[this.setIndex].alpha = 0f;
			}
			// Only x and y are set; SetVector.z keeps whatever value it already had.
			this.SetVector.x = 1f;
			this.SetVector.y = 1f;
			this.Nums.transform.localScale = this.SetVector;
			this.Nums.transform.localPosition = this.OriginalVec;
			this.m_State = CRunScore.STATE.IDLE;
			this.GetScore = 0;
			this.StrScroe = string.Empty;
			this.SaveScore = 0;
			this.RunScore = 0;
			this.Time_Count = 0;
			this.CanRun = false;
			this.RunOver_Add = false;
			this.RunOver_Move = false;
			this.m_bPlay = false;
		}

		/// <summary>
		/// Becomes true when the count has reached the target; a caller can poll it to know when to
		/// start SetScoreMove.
		/// </summary>
		public bool IsRunOver_Add()
		{
			return this.RunOver_Add;
		}

		public bool IsRunOver_Move()
		{
			return this.RunOver_Move;
		}

		/// <summary>
		/// Applies one atlas to all seven digit slots, so each slot's sprite names are then looked
		/// up in that atlas.
		/// </summary>
		public void setAtlas(UIAtlas Atlas)
		{
			for (int i = 0; i < this.ScoreNums.Length; i++)
			{
				this.ScoreNums[i].atlas = Atlas;
			}
		}

		/// <summary>
		/// Stores the target and its decimal string. The string's length later decides which
		/// counting state ShowScore chooses.
		/// </summary>
		public void SetScore(int Score)
		{
			this.GetScore = Score;
			this.StrScroe = this.GetScore.ToString();
		}


		/// <summary>
		/// The six counting states are named after the power of ten each handles; ShowScore maps
		/// digit counts 1 through 7 onto them in order.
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
	}
}
