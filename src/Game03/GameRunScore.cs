/*
 * Plays a score counter on NGUI sprites: the target counts up from 0 on up to seven digit sprites,
 * then the whole group swells, flies toward EndPoint, shrinks and fades. The caller sets the
 * target with SetScore, calls StartShow, polls IsRunOver_Add until counting ends, then calls
 * SetScoreMove and polls IsRunOver_Move; Reset restores the start state. Update runs a
 * frame-counted state machine in m_State, with Time_Count as the one frame counter shared by every
 * phase. Each counting state moves a per-frame step from GetScore into RunScore and redraws the
 * digits centred on x = 0.
 */
using UnityEngine;

namespace Game03 {
    public class GameRunScore : MonoBehaviour {
        /// <summary>
        /// ShowScore chooses one RunScore_UnderN state from the number of digits in the target, so
        /// the target with n digits runs the state whose limit is 10 to the n.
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
            RunScore_Under10000000,
        }

        /// <summary>
        /// Only Update, StartShow, ShowScore, SetScoreMove and Reset change this; every finished
        /// phase drops back to IDLE.
        /// </summary>
        private STATE m_State = STATE.IDLE;// 下一個要跑的狀態
        /// <summary>
        /// Slot 0 holds the units digit and each higher index holds the next digit to the left, so
        /// seven slots cap the display at seven digits.
        /// </summary>
        private UISprite[] ScoreNums = new UISprite[7]; // 要輸出的数字
        /// <summary>
        /// Amount still to be counted; each counting frame subtracts the step from it, and counting
        /// stops once it is no longer above 0.
        /// </summary>
        private int GetScore; //最後要獲得的分數
        /// <summary>
        /// Step taken on the current frame, computed fresh each frame from GetScore and the active
        /// state.
        /// </summary>
        private int SaveScore; //暫時的分數
        /// <summary>
        /// Value shown so far; it starts at 0 on the first counting frame and gains each step.
        /// </summary>
        private int RunScore;           //确认後要獲得的分數
        /// <summary>
        /// Counts frames, not seconds, so every timing here depends on frame rate. Each phase sets
        /// it back to 0 when it ends, and the counting states let it grow every frame to enlarge
        /// the step.
        /// </summary>
        private int Time_Count;          //時間暫存
        /// <summary>
        /// SetScore fills this with the full target text, whose length ShowScore reads; once
        /// counting starts it holds the text of RunScore instead.
        /// </summary>
        private string StrScroe = string.Empty;  //要顯示的字串
        /// <summary>
        /// False until the first frame of a counting state has shown "0"; only Reset sets it back
        /// to false.
        /// </summary>
        private bool CanRun = false;
        /// <summary>
        /// Set when counting reaches the target and the second when the fly-out ends; each stays
        /// true until Reset.
        /// </summary>
        private bool RunOver_Add;
        private bool RunOver_Move;

        [Header("數字的寬")]
        public float SpriteWidth;  //小图片宽
        [Header("終點位子")]
        public Transform EndPoint; //終點位置
        /// <summary>
        /// Only x is ever written, so y and z stay 0 and every digit sits on one row inside Nums.
        /// </summary>
        private Vector3 V_Position = new Vector3( 0.0f, 0.0f, 0.0f ); //临时位置
        /// <summary>
        /// Parent sprite of the digits; ScoreMove animates its alpha, scale and position, and Reset
        /// hides it.
        /// </summary>
        private UISprite Nums;       //總Node
        /// <summary>
        /// Starting local position of Nums, written back by Reset after the fly-out has moved it.
        /// </summary>
        private Vector3 OriginalVec = new Vector3(0.0f, 0.0f, 0.0f);  //原初始位置
        /// <summary>
        /// Loop counter kept as a field and reused by Awake, Update, ShowScore and Reset.
        /// </summary>
        private int setIndex;
        /// <summary>
        /// Scale applied to Nums during ScoreMove; Reset sets x and y to 1 and ScoreMove multiplies
        /// them frame by frame.
        /// </summary>
        private Vector3 SetVector = new Vector3(0, 0, 0);       //缩放量

        /// <summary>
        /// Needs children named "Nums/Num1" to "Nums/Num7" and "Nums", each with a UISprite;
        /// Transform.Find returns null for a missing child, so GetComponent then throws.
        /// </summary>
        private void Awake() {
            Transform m_ObjTran = transform;

            for ( setIndex = 0; setIndex < 7; ++setIndex ) {
                ScoreNums[setIndex] = m_ObjTran.Find( string.Format( "Nums/Num{0}", ( setIndex + 1 ) ) ).GetComponent<UISprite>();
            }

            // OriginalVec must be read before Reset, because Reset writes it back into Nums.
            Nums = m_ObjTran.Find( "Nums" ).transform.GetComponent<UISprite>();
            OriginalVec = Nums.transform.localPosition;
            // Reset uses Nums and ScoreNums, so it can only run after both lookups above.
            Reset();
        }
        /// <summary>
        /// One step of the active phase per frame; IDLE does nothing, so nothing moves until
        /// StartShow or SetScoreMove changes m_State.
        /// </summary>
        private void Update() {
            switch ( m_State ) {
                case STATE.IDLE:
                    break;
                // Fifteen-frame fly-out: frames 1 to 4 enlarge, frames 5 to 14 move, shrink and
                // fade, and frame 15 hides the group and sets RunOver_Move.
                case STATE.ScoreMove:
                    ++Time_Count;
                    if ( Time_Count < 15 ) {
                        if ( Time_Count < 5 ) {
                            // Four frames of ×1.1 take the scale from 1 to about 1.46.
                            SetVector.x *= 1.1f;
                            SetVector.y *= 1.1f;
                        }
                        else {
                            // MoveTowards caps each frame's travel at Time_Count squared local
                            // units: 25 on frame 5 rising to 196 on frame 14, about 985 over the
                            // ten frames, so the group speeds up as it goes.
                            Nums.transform.localPosition = Vector3.MoveTowards( Nums.transform.localPosition, EndPoint.localPosition,
                                                     Time_Count * Time_Count );
                            // Ten frames of ×0.75 shrink the 1.46 scale to about 0.08, and ten
                            // frames of ×0.9 leave alpha near 0.35.
                            SetVector.x *= 0.75f;
                            SetVector.y *= 0.75f;

                            Nums.alpha *= 0.9f;
                        }



                        // Applied on every frame of both sub-phases, so the scale change shows at
                        // once.
                        Nums.transform.localScale = SetVector;
                    }
                    else {
                        // Alpha is forced to 0 here because the ×0.9 fade alone still leaves the
                        // group visible.
                        Time_Count = 0;
                        Nums.alpha = 0.0f;
                        m_State = STATE.IDLE;
                        RunOver_Move = true;
                    }
                    break;

                // Waits five frames after StartShow before ShowScore picks the counting state.
                case STATE.DelayStart:
                    ++Time_Count;
                    // ShowScore may leave m_State at DelayStart when StrScroe is empty; the
                    // counter then climbs again from 0 and ShowScore runs every five frames.
                    if ( Time_Count == 5 ) {
                        Time_Count = 0;
                        ShowScore();
                    }

                    break;
                // One-digit target: counts up by 1 per frame, so a target of 7 shows 0 and then 1
                // to 7 over seven frames.
                case STATE.RunScore_Under10:
                    // Time_Count is 0 on entry from DelayStart, so this set-up always runs on the
                    // very first frame, showing "0" in the units slot at x = 0.
                    if ( !CanRun ) {
                        ++Time_Count;
                        if ( Time_Count == 1 ) {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();

                            ScoreNums[0].spriteName = StrScroe;

                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }
                    else {
                        // A target of 0 skips straight to the end branch on the second frame,
                        // leaving "0" shown.
                        if ( GetScore > 0 ) {
                            SaveScore = 1;

                            GetScore = GetScore - SaveScore;
                            RunScore = RunScore + SaveScore;
                            StrScroe = RunScore.ToString();

                            // One digit fits a single sprite, so only the units slot is redrawn.
                            ScoreNums[0].spriteName = StrScroe.Substring( 0, 1 );
                        }
                        else {
                            // Marks counting done and returns to IDLE; Time_Count is cleared so
                            // SetScoreMove starts its fifteen frames from 0.
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }

                    }


                    break;

                // Two-digit target: the step is a tenth of what is left, so steps shrink as the
                // target nears.
                case STATE.RunScore_Under100:
                    if ( !CanRun ) {
                        ++Time_Count;
                        if ( Time_Count == 1 ) {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();

                            ScoreNums[0].spriteName = StrScroe;

                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }

                    }
                    else {
                        if ( GetScore > 0 ) {

                            // Example with 50: steps 5, 4, 4, 3 leave 45, 41, 37, 34; once 10 or
                            // less is left, 1 is added per frame.
                            if ( GetScore > 10 ) {
                                SaveScore = GetScore / 10;
                            }
                            else {
                                SaveScore = 1;
                            }

                            GetScore = GetScore - SaveScore;
                            RunScore = RunScore + SaveScore;
                            StrScroe = RunScore.ToString();

                            // Below 10 the one digit keeps slot 0 at x = 0, where the set-up frame
                            // placed it.
                            if ( RunScore < 10 ) {
                                ScoreNums[0].spriteName = StrScroe;
                            }
                            else if ( RunScore >= 10 && RunScore < 100 ) {
                                // Digits are laid out right to left: slot i shows the i-th digit
                                // from the right at x = offset − i × SpriteWidth, where offset is
                                // (digits − 1) × SpriteWidth / 2, which centres the row on x = 0.
                                for ( setIndex = 0; setIndex<StrScroe.Length; ++setIndex ) {
                                    // For "57" slot 0 takes the substring at index 1 ("7") and
                                    // slot 1 takes index 0 ("5").
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    // Two digits sit at +W/2 and −W/2 for width W.
                                    V_Position.x = ( SpriteWidth / 2 ) - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }


                        }
                        else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }

                    }


                    break;

                // Three-digit target: above 100 the step is 7 % of what is left times the frame
                // count, so it speeds up; from 11 to 100 it is a tenth; 10 or less is added in one
                // go.
                case STATE.RunScore_Under1000:
                    if ( !CanRun ) {
                        ++Time_Count;
                        if ( Time_Count == 1 ) {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();

                            ScoreNums[0].spriteName = StrScroe;

                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;

                        }

                    }
                    else {
                        if ( GetScore > 0 ) {
                            // Grows once per counting frame and scales the percentage steps below.
                            ++Time_Count;

                            if ( GetScore > 100 ) {
                                // Example with 500: 500 × 0.07 × 1 = 35 leaves 465, then 465 ×
                                // 0.14 ≈ 65 leaves 400, then 400 × 0.21 = 84 leaves 316.
                                SaveScore = ( int )( GetScore * 0.07f * Time_Count );
                            }
                            else if ( GetScore > 10 && GetScore <= 100 ) {
                                SaveScore = GetScore / 10;
                            }
                            else {
                                // The last 10 or less arrives in a single frame, so the count ends
                                // exactly on the target.
                                SaveScore = GetScore;
                            }

                            GetScore = GetScore - SaveScore;
                            RunScore = RunScore + SaveScore;
                            StrScroe = RunScore.ToString();

                            // The layout follows the digits of the current count, not the target;
                            // unused higher slots keep the empty sprite name set by ShowScore.
                            if ( RunScore >= 10 && RunScore < 100 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    V_Position.x = ( SpriteWidth / 2 ) - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if ( RunScore >= 100 && RunScore < 1000 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    // Three digits sit at +W, 0 and −W.
                                    V_Position.x = SpriteWidth - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }


                        }
                        else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }

                    }


                    break;

                // Four-digit target: 4 % per frame count above 1000, 0.6 % from 101 to 1000, half
                // the rest from 51 to 100, and the rest at once at 50 or less.
                case STATE.RunScore_Under10000:
                    if ( !CanRun ) {
                        ++Time_Count;
                        if ( Time_Count == 1 ) {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();

                            ScoreNums[0].spriteName = StrScroe;

                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }

                    }
                    else {
                        if ( GetScore > 0 ) {
                            ++Time_Count;

                            if ( GetScore > 1000 ) {
                                // Example with 5000: 200 leaves 4800, then 4800 × 0.08 = 384
                                // leaves 4416.
                                SaveScore = ( int )( GetScore * 0.04f * Time_Count );
                            }
                            else if ( GetScore > 100 && GetScore <= 1000 ) {
                                // The cast truncates, so with 101 left on frame 1 the step is 0
                                // and that frame adds nothing; the next frame's larger Time_Count
                                // raises the step.
                                SaveScore = ( int )( GetScore * 0.006f * Time_Count );
                            }
                            else if ( GetScore > 50 && GetScore <= 100 ) {
                                // Halving from 51 to 100: 80 becomes 40, then 20, which the last
                                // branch adds at once.
                                SaveScore = GetScore / 2;
                            }
                            else {
                                SaveScore = GetScore;
                            }

                            GetScore = GetScore - SaveScore;
                            RunScore = RunScore + SaveScore;
                            StrScroe = RunScore.ToString();

                            if ( RunScore >= 10 && RunScore < 100 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    V_Position.x = ( SpriteWidth / 2 ) - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if ( RunScore >= 100 && RunScore < 1000 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    V_Position.x = SpriteWidth - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if ( RunScore >= 1000 && RunScore < 10000 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    // Four digits sit at +1.5W, +0.5W, −0.5W and −1.5W.
                                    V_Position.x = ( SpriteWidth / 2 ) + SpriteWidth - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }


                        }
                        else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }

                    }

                    break;

                // Five-digit target: 4 % per frame count above 10000, 1 % from 101 to 10000, then
                // the same halving and final add as the four-digit state.
                case STATE.RunScore_Under100000:
                    if ( !CanRun ) {
                        ++Time_Count;
                        if ( Time_Count == 1 ) {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();

                            ScoreNums[0].spriteName = StrScroe;

                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;

                        }

                    }
                    else {
                        if ( GetScore > 0 ) {
                            ++Time_Count;

                            if ( GetScore > 10000 ) {
                                SaveScore = ( int )( GetScore * 0.04f * Time_Count );
                            }
                            else if ( GetScore > 100 && GetScore <= 10000 ) {
                                SaveScore = ( int )( GetScore * 0.01f * Time_Count );
                            }
                            else if ( GetScore > 50 && GetScore <= 100 ) {
                                SaveScore = GetScore / 2;
                            }
                            else {
                                SaveScore = GetScore;
                            }

                            GetScore = GetScore - SaveScore;
                            RunScore = RunScore + SaveScore;
                            StrScroe = RunScore.ToString();

                            if ( RunScore >= 10 && RunScore < 100 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    V_Position.x = ( SpriteWidth / 2 ) - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if ( RunScore >= 100 && RunScore < 1000 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    V_Position.x = SpriteWidth - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if ( RunScore >= 1000 && RunScore < 10000 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    V_Position.x = ( SpriteWidth / 2 ) + SpriteWidth - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if ( RunScore >= 10000 && RunScore < 100000 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    // Five digits run from +2W down to −2W.
                                    V_Position.x = ( SpriteWidth * 2 ) - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }

                        }
                        else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }

                    }

                    break;

                // Six-digit target: 6 % per frame count above 100000 and 1.5 % from 101 to 100000,
                // then halving and the final add.
                case STATE.RunScore_Under1000000:
                    if ( !CanRun ) {
                        ++Time_Count;
                        if ( Time_Count == 1 ) {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();

                            ScoreNums[0].spriteName = StrScroe;

                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;

                        }

                    }
                    else {
                        if ( GetScore > 0 ) {
                            ++Time_Count;

                            if ( GetScore > 100000 ) {
                                SaveScore = ( int )( GetScore * 0.06f * Time_Count );
                            }
                            else if ( GetScore > 100 && GetScore <= 100000 ) {
                                SaveScore = ( int )( GetScore * 0.015f * Time_Count );
                            }
                            else if ( GetScore > 50 && GetScore <= 100 ) {
                                SaveScore = GetScore / 2;
                            }
                            else {
                                SaveScore = GetScore;
                            }

                            GetScore = GetScore - SaveScore;
                            RunScore = RunScore + SaveScore;
                            StrScroe = RunScore.ToString();

                            if ( RunScore >= 10 && RunScore < 100 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    V_Position.x = ( SpriteWidth / 2 ) - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if ( RunScore >= 100 && RunScore < 1000 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    V_Position.x = SpriteWidth - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if ( RunScore >= 1000 && RunScore < 10000 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    V_Position.x = ( SpriteWidth / 2 ) + SpriteWidth - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if ( RunScore >= 10000 && RunScore < 100000 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    V_Position.x = ( SpriteWidth * 2 ) - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if ( RunScore >= 100000 && RunScore < 1000000 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    // Six digits run from +2.5W down to −2.5W.
                                    V_Position.x = ( SpriteWidth / 2 ) + ( SpriteWidth * 2 ) - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }


                        }
                        else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }

                    }

                    break;

                // Seven-digit target, the largest the seven slots hold: 6 % per frame count above
                // 1000000 and 1.8 % from 101 to 1000000, then halving and the final add.
                case STATE.RunScore_Under10000000:
                    if ( !CanRun ) {
                        ++Time_Count;
                        if ( Time_Count == 1 ) {
                            CanRun = true;
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();

                            ScoreNums[0].spriteName = StrScroe;

                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;

                        }

                    }
                    else {
                        if ( GetScore > 0 ) {
                            ++Time_Count;

                            if ( GetScore > 1000000 ) {
                                SaveScore = ( int )( GetScore * 0.06f * Time_Count );
                            }
                            else if ( GetScore > 100 && GetScore <= 1000000 ) {
                                SaveScore = ( int )( GetScore * 0.018f * Time_Count );
                            }
                            else if ( GetScore > 50 && GetScore <= 100 ) {
                                SaveScore = GetScore / 2;
                            }
                            else {
                                SaveScore = GetScore;
                            }

                            GetScore = GetScore - SaveScore;
                            RunScore = RunScore + SaveScore;
                            StrScroe = RunScore.ToString();

                            if ( RunScore >= 10 && RunScore < 100 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    V_Position.x = ( SpriteWidth / 2 ) - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if ( RunScore >= 100 && RunScore < 1000 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    V_Position.x = SpriteWidth - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if ( RunScore >= 1000 && RunScore < 10000 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    V_Position.x = ( SpriteWidth / 2 ) + SpriteWidth - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if ( RunScore >= 10000 && RunScore < 100000 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    V_Position.x = ( SpriteWidth * 2 ) - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if ( RunScore >= 100000 && RunScore < 1000000 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    V_Position.x = ( SpriteWidth / 2 ) + ( SpriteWidth * 2 ) - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if ( RunScore >= 1000000 && RunScore < 10000000 ) {
                                for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                                    ScoreNums[setIndex].spriteName = StrScroe.Substring( StrScroe.Length - setIndex - 1, 1 );

                                    // Seven digits run from +3W down to −3W.
                                    V_Position.x = ( SpriteWidth * 3 ) - ( setIndex * SpriteWidth );
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }

                        }
                        else {
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }

                    }

                    break;
            }

        }
        /// <summary>
        /// Reads nothing itself; SetScore must have filled StrScroe before the delay ends, since
        /// ShowScore chooses its state from that text.
        /// </summary>
        public void StartShow() {
            m_State = STATE.DelayStart;
        }

        /// <summary>
        /// Makes the group visible, blanks and shows one slot per target digit, then picks the
        /// counting state by digit count; an empty StrScroe matches no branch and leaves m_State
        /// unchanged.
        /// </summary>
        public void ShowScore() {
            Nums.alpha = 1;
            // Slots beyond the target's digit count keep the alpha 0 that Reset gave them.
            for ( setIndex = 0; setIndex < StrScroe.Length; ++setIndex ) {
                ScoreNums[setIndex].spriteName = string.Empty;
                ScoreNums[setIndex].alpha = 1;
            }

            if ( StrScroe.Length == 1 ) {
                m_State = STATE.RunScore_Under10;
            }
            else if ( StrScroe.Length == 2 ) {
                m_State = STATE.RunScore_Under100;
            }
            else if ( StrScroe.Length == 3 ) {
                m_State = STATE.RunScore_Under1000;
            }
            else if ( StrScroe.Length == 4 ) {
                m_State = STATE.RunScore_Under10000;
            }
            else if ( StrScroe.Length == 5 ) {
                m_State = STATE.RunScore_Under100000;
            }
            else if ( StrScroe.Length == 6 ) {
                m_State = STATE.RunScore_Under1000000;
            }
            else if ( StrScroe.Length == 7 ) {
                m_State = STATE.RunScore_Under10000000;
            }
        }

        /// <summary>
        /// Starts the fly-out from the current Time_Count, which the counting states clear to 0
        /// when they finish.
        /// </summary>
        public void SetScoreMove() {
            m_State = STATE.ScoreMove;
        }

        /// <summary>
        /// Hides every sprite, restores scale 1 and the starting position, goes IDLE and clears all
        /// counters and both finished flags.
        /// </summary>
        public void Reset() {
            Nums.alpha = 0;
            for ( setIndex = 0; setIndex < 7; ++setIndex ) {
                ScoreNums[setIndex].alpha = 0;
            }


            // Only x and y are reset; z keeps its value from the field initialiser.
            SetVector.x = 1.0f;
            SetVector.y = 1.0f;

            Nums.transform.localScale = SetVector;
            Nums.transform.localPosition = OriginalVec;

            // Stops any running phase at once, even mid-count or mid-flight.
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
        /// True once counting has reached the target; stays true until Reset.
        /// </summary>
        public bool IsRunOver_Add() {
            return RunOver_Add;
        }
        /// <summary>
        /// True once the fly-out has finished; stays true until Reset.
        /// </summary>
        public bool IsRunOver_Move() {
            return RunOver_Move;
        }

        /// <summary>
        /// The digit count of this text chooses the counting state: 0 gives "0" and the one-digit
        /// state, while a negative value such as −5 gives "-5", the two-digit state, and an
        /// immediate finish because GetScore is not above 0.
        /// </summary>
        public void SetScore(int Score){
            GetScore = Score;
            StrScroe = GetScore.ToString();
        }
    }
}
