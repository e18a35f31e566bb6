/*
 * Counts a score up on a row of up to eight digit sprites, then shrinks and moves the row away.
 * After Init caches the sprites, a caller stores the target with SetScore and calls StartShow,
 * which starts a looping sound and waits five frames before ShowScore picks a counting state from
 * the target's digit count. Each Update of that state moves a slice from GetScore into RunScore
 * and redraws the digits centred on x = 0, until GetScore reaches 0 and RunOver_Add is set.
 * SetScoreMove then runs a fifteen-frame scale, move and fade toward EndPoint that ends with
 * RunOver_Move.
 */
using System;
using UnityEngine;

namespace Elmetra {
	public class RunScoreManager : MonoBehaviour {

		public RunScoreManager(){

		}

		/// <summary>
		/// The counting states are chosen by the target's digit count: RunScore_UnderN handles
		/// targets with as many digits as N has zeros, so a 4-digit target runs in
		/// RunScore_Under10000. IDLE does nothing in Update.
		/// </summary>
		public enum STATE {
			IDLE,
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

		private RunScoreManager.STATE m_State;

		/// <summary>
		/// Amount still to be counted; each counting frame subtracts SaveScore from it and the
		/// state ends once it is no longer positive.
		/// </summary>
		private int GetScore;

		/// <summary>
		/// Decimal text of the target after SetScore, whose length ShowScore uses to pick a state;
		/// while counting it holds the text of RunScore instead.
		/// </summary>
		private String StrScroe = string.Empty;

		/// <summary>
		/// Digit sprites Num1 to Num8 found by Init. Index 0 always shows the ones digit and higher
		/// indexes go left, so index i reads the character i places from the end of the text.
		/// </summary>
		private UISprite[] ScoreNums = new UISprite[8];

		/// <summary>
		/// Per-frame step moved from GetScore to RunScore; how it is computed depends on the state
		/// and on how much is left.
		/// </summary>
		private int SaveScore;

		/// <summary>
		/// Value on screen, counted up from 0 while GetScore counts down by the same step, so
		/// RunScore + GetScore always equals the target during a count.
		/// </summary>
		private int RunScore;

		/// <summary>
		/// Scratch position reused for every digit; only x is ever written, so every digit is
		/// placed at y = 0, z = 0 in its parent.
		/// </summary>
		private Vector3 V_Position = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// Authored local position of Nums, read once in Init; Reset moves Nums back here after
		/// ScoreMove has pulled it toward EndPoint.
		/// </summary>
		private Vector3 OriginalVec = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// Scale applied to Nums; Reset sets x and y to 1 and ScoreMove multiplies them frame by
		/// frame.
		/// </summary>
		private Vector3 SetVector = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// Frame counter shared by every state. Each state returns it to 0 on exit, and DelayStart,
		/// ScoreMove and the first frame of a counting state rely on starting from 0.
		/// </summary>
		private int Time_Count;

		/// <summary>
		/// False until the first Update of a counting state, which shows 0 and sets it; only Reset
		/// clears it, so without a Reset between shows the next count skips the setup frame and
		/// continues from the old RunScore.
		/// </summary>
		private bool CanRun;

		/// <summary>
		/// Set when counting ends and read through IsRunOver_Add; cleared only by Reset.
		/// </summary>
		private bool RunOver_Add;

		/// <summary>
		/// Set when ScoreMove finishes and read through IsRunOver_Move; cleared only by Reset.
		/// </summary>
		private bool RunOver_Move;

		/// <summary>
		/// Sprite-name prefix; a digit character is appended to name each digit's sprite, and
		/// preName alone is used for a blank digit.
		/// </summary>
		public string preName;

		/// <summary>
		/// Spacing between digit centres, written W in the notes below: Num1's width plus
		/// m_addSpriteWidth, fixed in Init.
		/// </summary>
		private float SpriteWidth;

		public Transform EndPoint;

		private UISprite Nums;

		/// <summary>
		/// Loop index kept as a field and reused by every loop in the class.
		/// </summary>
		private int setIndex;

		public int m_addSpriteWidth;

		/// <summary>
		/// Must run before the drawing and movement code, which all depends on the ScoreNums,
		/// SpriteWidth, Nums and OriginalVec it fills.
		/// </summary>
		public void Init() {

			Transform trans = base.transform;
			this.setIndex = 0;
			while (this.setIndex < this.ScoreNums.Length) {
				// Children must be named Nums/Num1 through Nums/Num8 under this object;
				// Transform.Find returns null for a missing one and the GetComponent call then
				// throws.
				this.ScoreNums [this.setIndex] = trans.Find (string.Format ("Nums/Num{0}", this.setIndex + 1)).GetComponent<UISprite> ();
				this.setIndex++;
			}
			// Every digit is spaced by the first sprite's width, so the layout expects all digit
			// sprites to be that wide.
			this.SpriteWidth = this.ScoreNums [0].width + this.m_addSpriteWidth;
			this.Nums = trans.Find ("Nums").transform.GetComponent<UISprite>();
			// The home position is captured before Reset assigns Nums its localPosition from
			// OriginalVec, so Reset puts Nums back where it was authored.
			this.OriginalVec = this.Nums.transform.localPosition;
			// Reset needs Nums and OriginalVec, so it runs only after both are set.
			this.Reset ();
			this.ScoreNums [0].alpha = 1f;
		}

		private void Update() {

			switch ( this.m_State ) {
                // Fifteen-frame exit: frames 1 to 4 grow the scale by 1.1 each (to about 1.46),
                // frames 5 to 14 move toward EndPoint, shrink by 0.75 and fade by 0.9 each, ending
                // near scale 0.08 and alpha 0.35, and frame 15 hides Nums and sets RunOver_Move.
                case STATE.ScoreMove: {
                    this.Time_Count++;
                    if (this.Time_Count < 15) {
                        if (this.Time_Count < 5) {
                            this.SetVector.x *= 1.1f;
                            this.SetVector.y *= 1.1f;
                        }
                        else {
                            // The step limit is Time_Count squared, 25 units on frame 5 and 196 on
                            // frame 14, so the move speeds up; MoveTowards stops at EndPoint
                            // rather than passing it.
                            this.Nums.transform.localPosition = Vector3.MoveTowards(this.Nums.transform.localPosition, this.EndPoint.localPosition, this.Time_Count * this.Time_Count);
                            this.SetVector.x *= 0.75f;
                            this.SetVector.y *= 0.75f;
                            this.Nums.alpha *= 0.9f;
                        }
                        this.Nums.transform.localScale = this.SetVector;
                    }
                    else {
                        this.Time_Count = 0;
                        this.Nums.alpha = 0f;
                        this.m_State = STATE.IDLE;
                        this.RunOver_Move = true;
                    }
                    break;
                }
                // Fires when Time_Count reaches exactly 5, five frames after StartShow when it
                // starts at 0, and zeroes it so the chosen counting state begins at 0.
                case STATE.DelayStart: {
                    this.Time_Count++;
                    if (this.Time_Count == 5) {
                        this.Time_Count = 0;
                        this.ShowScore();
                    }
                    break;
                }
                // Single-digit target: after the setup frame the value rises by exactly 1 per
                // frame, so a target of 7 takes 7 counting frames and one more to finish.
                case STATE.RunScore_Under10: {
                    // Setup frame shared by every counting state: with Time_Count at 0 on entry,
                    // the first Update makes it 1, shows 0 at x = 0, sets RunScore to 0 and zeroes
                    // Time_Count again, so counting starts on the next frame.
                    if (!this.CanRun) {
                        this.Time_Count++;
                        if (this.Time_Count == 1) {
                            this.CanRun = true;
                            this.Time_Count = 0;
                            this.RunScore = 0;
                            this.StrScroe = this.RunScore.ToString();
                            this.ScoreNums[0].spriteName = this.preName + this.StrScroe;
                            this.V_Position.x = 0f;
                            this.ScoreNums[0].transform.localPosition = this.V_Position;
                        }
                    }
                    else if (this.GetScore > 0) {
                        this.SaveScore = 1;
                        this.GetScore -= this.SaveScore;
                        this.RunScore += this.SaveScore;
                        this.StrScroe = this.RunScore.ToString();
                        this.ScoreNums[0].spriteName = this.preName + this.StrScroe.Substring(0, 1);
                    }
                    else {
                        // Ending branch, the same in every counting state: stop the loop sound,
                        // raise RunOver_Add and go IDLE, leaving the last drawn digits on screen.
                        this.Time_Count = 0;
                        this.RunOver_Add = true;
                        this.SoundStop();
                        this.m_State = STATE.IDLE;
                    }
                    break;
                }
                // Two-digit target: steps of a tenth of what is left while more than 10 remains,
                // then 1 per frame. For 57 the shown value runs 5, 10, 14, 18, 21 and so on, then
                // climbs by ones once 10 or less remains.
                case STATE.RunScore_Under100: {
                    if (!this.CanRun) {
                        this.Time_Count++;
                        if (this.Time_Count == 1) {
                            this.CanRun = true;
                            this.Time_Count = 0;
                            this.RunScore = 0;
                            this.StrScroe = this.RunScore.ToString();
                            this.ScoreNums[0].spriteName = this.preName + this.StrScroe;
                            this.V_Position.x = 0f;
                            this.ScoreNums[0].transform.localPosition = this.V_Position;
                        }
                    }
                    else if (this.GetScore > 0) {
                        if (this.GetScore > 10) {
                            this.SaveScore = this.GetScore / 10;
                        }
                        else {
                            this.SaveScore = 1;
                        }
                        this.GetScore -= this.SaveScore;
                        this.RunScore += this.SaveScore;
                        this.StrScroe = this.RunScore.ToString();
                        // Below 10 only the ones sprite changes; from 10 on, both digits are
                        // redrawn at x = W/2 and -W/2, so the pair is centred on 0.
                        if (this.RunScore < 10) {
                            this.ScoreNums[0].spriteName = this.preName + this.StrScroe;
                        }
                        else if (this.RunScore >= 10 && this.RunScore < 100) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth / 2f - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                    }
                    else {
                        this.Time_Count = 0;
                        this.RunOver_Add = true;
                        this.SoundStop();
                        this.m_State = STATE.IDLE;
                    }
                    break;
                }
                // Three-digit target. Here Time_Count numbers the counting frames, so while more
                // than 100 remains the step is 7% of the remainder times the frame number and
                // grows each frame; from 11 to 100 it is a tenth, and 10 or less is added in one
                // step.
                case STATE.RunScore_Under1000: {
                    if (!this.CanRun) {
                        this.Time_Count++;
                        if (this.Time_Count == 1) {
                            this.CanRun = true;
                            this.Time_Count = 0;
                            this.RunScore = 0;
                            this.StrScroe = this.RunScore.ToString();
                            this.ScoreNums[0].spriteName = this.preName + this.StrScroe;
                            this.V_Position.x = 0f;
                            this.ScoreNums[0].transform.localPosition = this.V_Position;
                        }
                    }
                    else if (this.GetScore > 0) {
                        this.Time_Count++;
                        if (this.GetScore > 100) {
                            // Worked case for 500: steps of 35, 65, 84 and 88 leave 465, 400, 316
                            // and 228, with RunScore at 35, 100, 184 and 272; the (int) cast drops
                            // the fraction, so 88.48 becomes 88.
                            this.SaveScore = (int)(this.GetScore * 0.07f * this.Time_Count);
                        }
                        else if (this.GetScore > 10 && this.GetScore <= 100) {
                            this.SaveScore = this.GetScore / 10;
                        }
                        else {
                            this.SaveScore = this.GetScore;
                        }
                        this.GetScore -= this.SaveScore;
                        this.RunScore += this.SaveScore;
                        this.StrScroe = this.RunScore.ToString();
                        if (this.RunScore >= 10 && this.RunScore < 100) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth / 2f - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                        else if (this.RunScore >= 100 && this.RunScore < 1000) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                // For three digits x = W - i*W puts them at W, 0 and -W. Every
                                // layout follows x = (n - 1) * W / 2 - i * W for n digits, which
                                // centres the row on 0 and re-centres it as the count gains a
                                // digit.
                                this.V_Position.x = this.SpriteWidth - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                    }
                    else {
                        this.Time_Count = 0;
                        this.RunOver_Add = true;
                        this.SoundStop();
                        this.m_State = STATE.IDLE;
                    }
                    break;
                }
                // Four-digit target with four step rules: 4% of the remainder times the frame
                // number above 1000, 0.6% times the frame number from 101 to 1000, half from 51 to
                // 100, and the whole remainder at 50 or less.
                case STATE.RunScore_Under10000: {
                    if (!this.CanRun) {
                        this.Time_Count++;
                        if (this.Time_Count == 1) {
                            this.CanRun = true;
                            this.Time_Count = 0;
                            this.RunScore = 0;
                            this.StrScroe = this.RunScore.ToString();
                            this.ScoreNums[0].spriteName = this.preName + this.StrScroe;
                            this.V_Position.x = 0f;
                            this.ScoreNums[0].transform.localPosition = this.V_Position;
                        }
                    }
                    else if (this.GetScore > 0) {
                        this.Time_Count++;
                        if (this.GetScore > 1000) {
                            this.SaveScore = (int)(this.GetScore * 0.04f * this.Time_Count);
                        }
                        else if (this.GetScore > 100 && this.GetScore <= 1000) {
                            // With a small remainder this product can truncate to 0, e.g. 150 *
                            // 0.006 * 1 = 0.9; nothing moves that frame, but Time_Count keeps
                            // rising, so on frame 2 the step is 1 (1.8 truncated).
                            this.SaveScore = (int)(this.GetScore * 0.006f * this.Time_Count);
                        }
                        else if (this.GetScore > 50 && this.GetScore <= 100) {
                            // Halving from 51 to 100: a remainder of 100 drops to 50, which then
                            // falls into the last branch and is added whole.
                            this.SaveScore = this.GetScore / 2;
                        }
                        else {
                            this.SaveScore = this.GetScore;
                        }
                        this.GetScore -= this.SaveScore;
                        this.RunScore += this.SaveScore;
                        this.StrScroe = this.RunScore.ToString();
                        if (this.RunScore >= 10 && this.RunScore < 100) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth / 2f - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                        else if (this.RunScore >= 100 && this.RunScore < 1000) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                        else if (this.RunScore >= 1000 && this.RunScore < 10000) {
                            this.setIndex = 0;
                            while (this.setIndex < StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                // Four digits: x = 1.5W - i*W gives 1.5W, 0.5W, -0.5W and -1.5W.
                                this.V_Position.x = this.SpriteWidth / 2f + this.SpriteWidth - setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                    }
                    else {
                        this.Time_Count = 0;
                        this.RunOver_Add = true;
                        this.SoundStop();
                        this.m_State = STATE.IDLE;
                    }
                    break;
                }
                // Five-digit target: same shape as the four-digit state, but the middle band runs
                // from 101 to 10000 at 1% per frame number, and five digits sit at x = 2W - i*W.
                case STATE.RunScore_Under100000: {
                    if (!this.CanRun) {
                        this.Time_Count++;
                        if (this.Time_Count == 1) {
                            this.CanRun = true;
                            this.Time_Count = 0;
                            this.RunScore = 0;
                            this.StrScroe = this.RunScore.ToString();
                            this.ScoreNums[0].spriteName = this.preName + this.StrScroe;
                            this.V_Position.x = 0f;
                            this.ScoreNums[0].transform.localPosition = this.V_Position;
                        }
                    }
                    else if (this.GetScore > 0) {
                        this.Time_Count++;
                        if (this.GetScore > 10000) {
                            this.SaveScore = (int)(this.GetScore * 0.04f * this.Time_Count);
                        }
                        else if (this.GetScore > 100 && this.GetScore <= 10000) {
                            this.SaveScore = (int)(this.GetScore * 0.01f * this.Time_Count);
                        }
                        else if (this.GetScore > 50 && this.GetScore <= 100) {
                            this.SaveScore = this.GetScore / 2;
                        }
                        else {
                            this.SaveScore = this.GetScore;
                        }
                        this.GetScore -= this.SaveScore;
                        this.RunScore += this.SaveScore;
                        this.StrScroe = this.RunScore.ToString();
                        if (this.RunScore >= 10 && this.RunScore < 100) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth / 2f - setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                        else if (this.RunScore >= 100 && this.RunScore < 1000) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                        else if (this.RunScore >= 1000 && this.RunScore < 10000) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth / 2f + this.SpriteWidth - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                        else if (this.RunScore >= 10000 && this.RunScore < 100000) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth * 2f - setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                    }
                    else {
                        this.Time_Count = 0;
                        this.RunOver_Add = true;
                        this.SoundStop();
                        this.m_State = STATE.IDLE;
                    }

                    break;
                }
                // Six-digit target: 6% of the remainder times the frame number above 100000 and
                // 1.5% from 101 to 100000; six digits sit at x = 2.5W - i*W.
                case STATE.RunScore_Under1000000: {
                    if (!this.CanRun) {
                        this.Time_Count++;
                        if (this.Time_Count == 1) {
                            this.CanRun = true;
                            this.Time_Count = 0;
                            this.RunScore = 0;
                            this.StrScroe = this.RunScore.ToString();
                            this.ScoreNums[0].spriteName = this.preName + this.StrScroe;
                            this.V_Position.x = 0f;
                            this.ScoreNums[0].transform.localPosition = this.V_Position;
                        }
                    }
                    else if (this.GetScore > 0) {
                        this.Time_Count++;
                        if (this.GetScore > 100000) {
                            this.SaveScore = (int)(this.GetScore * 0.06f * this.Time_Count);
                        }
                        else if (this.GetScore > 100 && this.GetScore <= 100000) {
                            this.SaveScore = (int)(this.GetScore * 0.015f * this.Time_Count);
                        }
                        else if (this.GetScore > 50 && this.GetScore <= 100) {
                            this.SaveScore = this.GetScore / 2;
                        }
                        else {
                            this.SaveScore = this.GetScore;
                        }
                        this.GetScore -= this.SaveScore;
                        this.RunScore += this.SaveScore;
                        this.StrScroe = this.RunScore.ToString();
                        if (this.RunScore >= 10 && this.RunScore < 100) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth / 2f - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                        else if (this.RunScore >= 100 && this.RunScore < 1000) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                        else if (this.RunScore >= 1000 && this.RunScore < 10000) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth / 2f + this.SpriteWidth - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                        else if (this.RunScore >= 10000 && this.RunScore < 100000) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth * 2f - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                        else if (this.RunScore >= 100000 && this.RunScore < 1000000) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth / 2f + this.SpriteWidth * 2f - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                    }
                    else {
                        this.Time_Count = 0;
                        this.RunOver_Add = true;
                        this.SoundStop();
                        this.m_State = STATE.IDLE;
                    }
                    break;
                }
                // Seven-digit target, the largest ShowScore selects: 6% above 1000000 and 1.8%
                // from 101 to 1000000, each times the frame number; seven digits sit at x = 3W -
                // i*W, from 3W for the ones down to -3W.
                case STATE.RunScore_Under10000000: {
                    if (!this.CanRun) {
                        this.Time_Count++;
                        if (this.Time_Count == 1) {
                            this.CanRun = true;
                            this.Time_Count = 0;
                            this.RunScore = 0;
                            this.StrScroe = this.RunScore.ToString();
                            this.ScoreNums[0].spriteName = this.preName + this.StrScroe;
                            this.V_Position.x = 0f;
                            this.ScoreNums[0].transform.localPosition = this.V_Position;
                        }
                    }
                    else if (this.GetScore > 0) {
                        this.Time_Count++;
                        if (this.GetScore > 1000000) {
                            // For a target of 2000000 the first step is 120000, leaving 1880000,
                            // and the second is 1880000 * 0.06 * 2 = 225600.
                            this.SaveScore = (int)(this.GetScore * 0.06f * this.Time_Count);
                        }
                        else if (this.GetScore > 100 && this.GetScore <= 1000000) {
                            this.SaveScore = (int)(this.GetScore * 0.018f * this.Time_Count);
                        }
                        else if (this.GetScore > 50 && this.GetScore <= 100) {
                            this.SaveScore = this.GetScore / 2;
                        }
                        else {
                            this.SaveScore = this.GetScore;
                        }
                        this.GetScore -= this.SaveScore;
                        this.RunScore += this.SaveScore;
                        this.StrScroe = this.RunScore.ToString();
                        if (this.RunScore >= 10 && this.RunScore < 100) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth / 2f - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                        else if (this.RunScore >= 100 && this.RunScore < 1000) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                        else if (this.RunScore >= 1000 && this.RunScore < 10000) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth / 2f + this.SpriteWidth - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                        else if (this.RunScore >= 10000 && this.RunScore < 100000) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth * 2f - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                        else if (this.RunScore >= 100000 && this.RunScore < 1000000) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth / 2f + this.SpriteWidth * 2f - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                        else if (this.RunScore >= 1000000 && this.RunScore < 10000000) {
                            this.setIndex = 0;
                            while (this.setIndex < this.StrScroe.Length) {
                                this.ScoreNums[this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                                this.V_Position.x = this.SpriteWidth * 3f - this.setIndex * this.SpriteWidth;
                                this.ScoreNums[this.setIndex].transform.localPosition = this.V_Position;
                                this.setIndex++;
                            }
                        }
                    }
                    else {
                        this.Time_Count = 0;
                        this.RunOver_Add = true;
                        this.SoundStop();
                        this.m_State = STATE.IDLE;
                    }
                    break;
                }
            }
		}

		/// <summary>
		/// Stops loop 0, the loop StartShow started; every counting state calls it when it ends.
		/// </summary>
		private void SoundStop() {
			SoundManager.GetInstance.StopLoop(0);
		}

		/// <summary>
		/// Call after SetScore so StrScroe holds the target. It only sets DelayStart and starts the
		/// looping sound with index 0; drawing begins when DelayStart hands over to ShowScore.
		/// </summary>
		public void StartShow(bool isBonus = false) {
			this.m_State = STATE.DelayStart;
			SoundManager.GetInstance.PlayLoop(SoundManager.GetInstance.GetSound(7), 0);
		}

		/// <summary>
		/// Makes the first StrScroe.Length sprites (at most all eight) visible with a blank digit
		/// name (preName alone). Then it picks the counting state by digit count.
		/// </summary>
		public void ShowScore() {
			this.Nums.alpha = 1f;
			this.setIndex = 0;
            // Capped at the eight sprites, so a longer text only fills the first eight.
            while (this.setIndex < this.StrScroe.Length && this.setIndex < this.ScoreNums.Length) {
                this.ScoreNums [this.setIndex].spriteName = this.preName + string.Empty;
                this.ScoreNums [this.setIndex].alpha = 1f;
                this.setIndex++;
            }
            // A length of 0 (no SetScore since Reset) or above 7 matches no branch, so the state
            // stays DelayStart and ShowScore runs again every five frames with the sound still
            // looping. A target of 0 has length 1 and ends right after its setup frame.
            if (this.StrScroe.Length == 1) {
				this.m_State = STATE.RunScore_Under10;
			}
			else if (this.StrScroe.Length == 2) {
				this.m_State = STATE.RunScore_Under100;
			}
			else if (this.StrScroe.Length == 3) {
				this.m_State = STATE.RunScore_Under1000;
			}
			else if (this.StrScroe.Length == 4) {
				this.m_State = STATE.RunScore_Under10000;
			}
			else if (this.StrScroe.Length == 5) {
				this.m_State = STATE.RunScore_Under100000;
			}
			else if (this.StrScroe.Length == 6) {
				this.m_State = STATE.RunScore_Under1000000;
			}
			else if (this.StrScroe.Length == 7) {
				this.m_State = STATE.RunScore_Under10000000;
			}
		}

		/// <summary>
		/// Replaces whatever state is running, so a count still in progress stops where it is
		/// without setting RunOver_Add.
		/// </summary>
		public void SetScoreMove() {
			this.m_State = STATE.ScoreMove;
		}

		/// <summary>
		/// Returns to the look Init leaves: full alpha on Nums, unit x and y scale, home position,
		/// only the ones sprite visible showing 0 at x = 0, all counters and both flags cleared and
		/// state IDLE.
		/// </summary>
		public void Reset() {
			this.Nums.alpha = 1f;
			this.setIndex = 0;
            while (this.setIndex < this.ScoreNums.Length) {
                this.ScoreNums [this.setIndex].alpha = 0f;
                this.setIndex++;
            }
            this.SetVector.x = 1f;
			this.SetVector.y = 1f;
			this.Nums.transform.localScale = this.SetVector;
			this.Nums.transform.localPosition = this.OriginalVec;
			this.m_State = STATE.IDLE;
			this.GetScore = 0;
			this.StrScroe = string.Empty;
			this.SaveScore = 0;
			this.RunScore = 0;
			this.Time_Count = 0;
			this.CanRun = false;
			this.RunOver_Add = false;
			this.RunOver_Move = false;
 			this.ScoreNums[0].alpha = 1f;
			// preName + 0 appends the digit 0, naming the same sprite the counting states use for
			// 0.
			this.ScoreNums[0].spriteName = this.preName + 0;
			this.V_Position.x = 0f;
			this.ScoreNums[0].transform.localPosition = this.V_Position;
		}

		/// <summary>
		/// Lets a caller poll for the end of counting.
		/// </summary>
		public bool IsRunOver_Add() {
			return this.RunOver_Add;
		}

		public bool IsRunOver_Move() {
			return this.RunOver_Move;
		}

		/// <summary>
		/// Stores the target without drawing it; the (int) cast keeps only the int part of the
		/// long, and StrScroe's length later picks the counting state, e.g. 12345 gives five digits
		/// and RunScore_Under100000.
		/// </summary>
		public void SetScore(long Score) {
			this.Nums.alpha = 1f;
			this.GetScore = (int)Score;
			this.StrScroe = this.GetScore.ToString();
		}

		/// <summary>
		/// Draws a value at once without counting or sound. Every name is blanked first, then each
		/// digit is placed with the seven-digit formula x = 3W - i*W whatever the length, so the
		/// number is right-aligned with its ones digit at 3W; 42 puts 2 at 3W and 4 at 2W.
		/// </summary>
		public void SetScoreTxt(long Score) {
			this.setIndex = 0;
            while (this.setIndex < this.ScoreNums.Length) {
                this.ScoreNums [this.setIndex].spriteName = this.preName + string.Empty;
                this.setIndex++;
            }
            this.Nums.alpha = 1f;
			this.GetScore = (int)Score;
			this.StrScroe = this.GetScore.ToString();
			this.setIndex = 0;
            // Sprites past the text's length keep their current alpha but show only preName.
            while (this.setIndex < this.StrScroe.Length && this.setIndex < this.ScoreNums.Length) {
                this.ScoreNums [this.setIndex].spriteName = this.preName + this.StrScroe.Substring(this.StrScroe.Length - this.setIndex - 1, 1);
                this.V_Position.x = this.SpriteWidth * 3f - this.setIndex * this.SpriteWidth;
                this.ScoreNums [this.setIndex].transform.localPosition = this.V_Position;
                this.ScoreNums [this.setIndex].alpha = 1f;
                this.setIndex++;
            }
        }
	}
}
