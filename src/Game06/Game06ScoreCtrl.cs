/*
 * Counts a final score up on seven digit sprites at the end of a game, moving the amount in
 * GetScore into RunScore a little each frame until GetScore is used up. SetScore stores the total
 * and its text. StartShow starts a 30-frame delay, after which ShowScore picks a layout from the
 * digit count, clears and shows the needed slots, and selects one of five counting states. Update
 * then runs that state once per frame, shrinking the per-frame step in phases and redrawing the
 * digits. Reset restores slot positions and hides all slots, and IsRunOver reports when counting
 * has finished.
 */
using UnityEngine;

namespace Game06
{
    //遊戲結束時演算累積分數
    //若分數位數不同，則於Panel上進行移位
    public class Game06ScoreCtrl : MonoBehaviour
    {
        /// <summary>
        /// Each RunScore state fixes how many slots are drawn and which slot holds the ones digit.
        /// Three digits use slots 2 to 4, four use 1 to 4, five use 1 to 5, six use 0 to 5 and
        /// seven use 0 to 6.
        /// </summary>
        public enum STATE
        {
            IDLE,           //閒置狀態
            DelayStart,     //延遲開始
            RunScore_Under1000, //分數三位數(ex.105)
            RunScore_Under10000, //分數四位數
            RunScore_Under100000,    //分數五位數
            RunScore_Under1000000,   //分數六位數
            RunScore_Under10000000,  //分數七位數
        }
        /// <summary>
        /// Read only by Update and set by StartShow, ShowScore and the end of each count. Reset
        /// leaves it unchanged.
        /// </summary>
        private STATE m_State;
        /// <summary>
        /// Amount still to be counted onto the display. Each frame takes SaveScore from it and adds
        /// the same amount to RunScore, so GetScore plus RunScore stays equal to the total given to
        /// SetScore.
        /// </summary>
        public int GetScore;        //收到算式結果
        /// <summary>
        /// Filled in Awake from the children Num1 to Num7. After Reset, slot i sits at x = 150 -
        /// 50i, so slot 0 has the largest x and higher slots hold higher digits further left.
        /// </summary>
        public UISprite[] ScoreNums = new UISprite[7];

        /// <summary>
        /// Step moved per frame. It keeps its value between frames, so on a frame where no branch
        /// sets it, the previous step is used again.
        /// </summary>
        private int SaveScore;
        /// <summary>
        /// Count shown so far. It only grows and ends equal to the total.
        /// </summary>
        private int RunScore;
        /// <summary>
        /// Holds the total's text after SetScore, and ShowScore measures its length. Each counting
        /// frame then overwrites it with RunScore's text for digit lookup.
        /// </summary>
        private string StrScroe = string.Empty;
        /// <summary>
        /// Frame counter shared by the start delay, the one-frame wait and the step phases. The
        /// code zeroes it each time it moves from one of these uses to the next.
        /// </summary>
        public int Time_Count;          //時間計算
        /// <summary>
        /// Becomes true after the one-frame wait at the start of a counting state and is cleared
        /// only by Reset.
        /// </summary>
        private bool CanRun;            //開始演算
        /// <summary>
        /// Set when GetScore is no longer positive and stays true until Reset.
        /// </summary>
        private bool RunOver;           //演算完畢

        #region Init
        /// <summary>
        /// Looks up the digit slots once. Transform.Find returns null when a child named Num1 to
        /// Num7 is missing, and the GetComponent call then throws, so all seven children must
        /// exist.
        /// </summary>
        void Awake()
        {
            Transform tran = transform;
            for( int i=0; i<7; i++ )
            {
                this.ScoreNums[i] = tran.Find( string.Format( "Num{0}",i+1) ).GetComponent<UISprite>();
            }
        }
        #endregion

        #region UpdataService
        /// <summary>
        /// Runs once per frame, so every timing below is counted in frames, not seconds. The five
        /// counting states follow one pattern: wait one frame, then while GetScore is positive pick
        /// a step, move it into RunScore and redraw. When GetScore runs out, they set RunOver and
        /// go idle.
        /// </summary>
        void Update()
        {
            switch( this.m_State )
            {
                case STATE.IDLE:
                break;
                case STATE.DelayStart:
                    this.Time_Count++;
                    // ShowScore starts on the frame Time_Count hits exactly 30. The equality test
                    // needs Time_Count below 30 at StartShow; Reset and the end of a previous
                    // count both zero it.
                    if( this.Time_Count == 30 )
                    {
                        // Zeroing here gives the counting state's one-frame wait a clean start. If
                        // ShowScore finds no matching length, the state stays DelayStart, and
                        // ShowScore is tried again every 30 frames.
                        this.Time_Count = 0;
                        this.ShowScore();
                    }
                break;
                case STATE.RunScore_Under1000:
                    // Time_Count is 0 here, so the first frame of the state only arms CanRun,
                    // delaying counting by one frame after the layout is set up.
                    if( this.CanRun == false )
                    {
                        this.Time_Count++;
                        if( this.Time_Count == 1 )
                        {
                            this.CanRun = true;
                            this.Time_Count = 0;
                        }
                    }
                    else
                    {
                        // Three-digit phases: five frames step GetScore/100, one frame reuses the
                        // last step, then GetScore/10 is used until GetScore is 10 or less, after
                        // which it drops by 1 per frame. For 345, the first six frames each move 3
                        // (RunScore 18, GetScore 327), then 327/10 = 32 lifts RunScore to 50. No
                        // step exceeds GetScore, so the count lands exactly on zero.
                        if( this.GetScore > 0 )
                        {
                            if( this.Time_Count <= 5 )
                            {
                                this.Time_Count++;
                                // On the frame Time_Count goes from 5 to 6, this test fails and
                                // SaveScore keeps the previous frame's value. From then on, the
                                // outer test sends every frame to the else branch.
                                if( this.Time_Count <= 5 )
                                {
                                    // Below 100 this gives 0, so a total under 100 shows no change
                                    // during these five frames.
                                    this.SaveScore = this.GetScore / 100;
                                }
                            }
                            else
                            {
                                // Values of 11 to 19 also give a step of 1 here. The > 10 test
                                // keeps the step at least 1, so the count always ends.
                                if( this.GetScore > 10 )
                                    this.SaveScore = this.GetScore / 10;
                                else
                                    this.SaveScore = 1;
                            }
                            // Moving the same amount out of GetScore and into RunScore keeps their
                            // sum fixed.
                            this.GetScore -= this.SaveScore;
                            this.RunScore += this.SaveScore;
                            // The text is rebuilt every frame, and each display range below
                            // matches its length exactly, so every Substring index is in bounds.
                            // Substring(0,1) is always the highest digit.
                            this.StrScroe = this.RunScore.ToString();

                            // Until RunScore reaches 10 only the ones slot is updated.
                            if( this.RunScore < 10 )
                                this.ScoreNums[2].spriteName = this.StrScroe;
                            // Ones go to slot 2 and tens to slot 3. Slot 4 keeps the empty name
                            // set by ShowScore until RunScore reaches 100.
                            if( this.RunScore >= 10 && this.RunScore < 100 )
                            {
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[3].spriteName = this.StrScroe.Substring(0,1);
                            }
                            if( this.RunScore >= 100 && this.RunScore < 1000 )
                            {
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(2,1);
                                this.ScoreNums[3].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[4].spriteName = this.StrScroe.Substring(0,1);
                            }
                        }
                        else
                        {
                            // Zeroing Time_Count readies it for the next StartShow. CanRun stays
                            // true, so only Reset restores the one-frame wait for another run.
                            this.Time_Count = 0;
                            this.RunOver = true;
                            this.m_State = STATE.IDLE;
                        }
                    }
                break;
                case STATE.RunScore_Under10000:
                    if( this.CanRun == false )
                    {
                        this.Time_Count++;
                        if( this.Time_Count == 1 )
                        {
                            this.CanRun = true;
                            this.Time_Count = 0;
                        }
                    }
                    else
                    {
                        if( this.GetScore > 0 )
                        {
                            // Four-digit phases: frames 1 to 5 step GetScore/1000, frames 6 to 10
                            // step GetScore/100, frame 11 reuses the last step, then GetScore/10
                            // takes over. For 4567, the first five frames move 4 each, leaving
                            // GetScore at 4547.
                            if( this.Time_Count <= 10 )
                            {
                                this.Time_Count++;
                                // In every state, the first divisor is 10 to the power of the
                                // digit count minus one. The opening steps therefore equal the
                                // leading digit, e.g. 4 for 4567. Each later phase divides by ten
                                // less.
                                if( this.Time_Count <= 5 )
                                {
                                    this.SaveScore = this.GetScore / 1000;
                                }
                                else if( this.Time_Count <= 10 && this.Time_Count > 5 )
                                {
                                    this.SaveScore = this.GetScore / 100;
                                }
                            }
                            else
                            {
                                if( this.GetScore > 10 )
                                    this.SaveScore = this.GetScore / 10;
                                else
                                    this.SaveScore = 1;
                            }
                            this.GetScore -= this.SaveScore;
                            this.RunScore += this.SaveScore;
                            this.StrScroe = this.RunScore.ToString();

                            // Ones go to slot 1 in this layout. Slots for higher digits keep their
                            // empty names until RunScore gains those digits.
                            if( this.RunScore >= 10 && this.RunScore < 100 )
                            {
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(0,1);
                            }
                            else if( this.RunScore >= 100 && this.RunScore < 1000 )
                            {
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(2,1);
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[3].spriteName = this.StrScroe.Substring(0,1);
                            }
                            else if( this.RunScore >= 1000 && this.RunScore < 10000 )
                            {
                                // At four digits, slots 1 to 4 are all drawn, matching the four
                                // slots ShowScore placed at x 75 down to -75.
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(3,1);
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(2,1);
                                this.ScoreNums[3].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[4].spriteName = this.StrScroe.Substring(0,1);
                            }
                        }
                        else
                        {
                            this.Time_Count = 0;
                            this.RunOver = true;
                            this.m_State = STATE.IDLE;
                        }
                    }
                break;
                case STATE.RunScore_Under100000:
                    if( this.CanRun == false )
                    {
                        this.Time_Count++;
                        if( this.Time_Count == 1 )
                        {
                            this.CanRun = true;
                            this.Time_Count = 0;
                        }
                    }
                    else
                    {
                        if( this.GetScore > 0 )
                        {
                            // Five-digit phases: three five-frame phases at /10000, /1000 and
                            // /100, the reused step on frame 16, then GetScore/10.
                            if( this.Time_Count <= 15 )
                            {
                                this.Time_Count++;
                                if( this.Time_Count <= 5 )
                                {
                                    this.SaveScore = this.GetScore / 10000;
                                }
                                else if( this.Time_Count <= 10 && this.Time_Count > 5 )
                                {
                                    this.SaveScore = this.GetScore / 1000;
                                }
                                else if( this.Time_Count <= 15 && this.Time_Count > 10 )
                                {
                                    this.SaveScore = this.GetScore / 100;
                                }
                            }
                            else
                            {
                                if( this.GetScore > 10 )
                                    this.SaveScore = this.GetScore / 10;
                                else
                                    this.SaveScore = 1;
                            }
                            this.GetScore -= this.SaveScore;
                            this.RunScore += this.SaveScore;
                            this.StrScroe = this.RunScore.ToString();

                            // Same slot map as the four-digit state, with slot 5 taking the fifth
                            // digit once RunScore reaches 10000.
                            if( this.RunScore >= 10 && this.RunScore < 100 )
                            {
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(0,1);
                            }
                            else if( this.RunScore >= 100 && this.RunScore < 1000 )
                            {
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(2,1);
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[3].spriteName = this.StrScroe.Substring(0,1);
                            }
                            else if( this.RunScore >= 1000 && this.RunScore < 10000 )
                            {
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(3,1);
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(2,1);
                                this.ScoreNums[3].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[4].spriteName = this.StrScroe.Substring(0,1);
                            }
                            else if( this.RunScore >= 10000 && this.RunScore < 100000 )
                            {
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(4,1);
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(3,1);
                                this.ScoreNums[3].spriteName = this.StrScroe.Substring(2,1);
                                this.ScoreNums[4].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[5].spriteName = this.StrScroe.Substring(0,1);
                            }
                        }
                        else
                        {
                            this.Time_Count = 0;
                            this.RunOver = true;
                            this.m_State = STATE.IDLE;
                        }
                    }
                break;
                case STATE.RunScore_Under1000000:
                    if( this.CanRun == false )
                    {
                        this.Time_Count++;
                        if( this.Time_Count == 1 )
                        {
                            this.CanRun = true;
                            this.Time_Count = 0;
                        }
                    }
                    else
                    {
                        if( this.GetScore > 0 )
                        {
                            // Six-digit phases: four five-frame phases at /100000 down to /100,
                            // the reused step on frame 21, then GetScore/10.
                            if( this.Time_Count <= 20 )
                            {
                                this.Time_Count++;
                                if( this.Time_Count <= 5 )
                                {
                                    this.SaveScore = this.GetScore / 100000;
                                }
                                else if( this.Time_Count <= 10 && this.Time_Count > 5 )
                                {
                                    this.SaveScore = this.GetScore / 10000;
                                }
                                else if( this.Time_Count <= 15 && this.Time_Count > 10 )
                                {
                                    this.SaveScore = this.GetScore / 1000;
                                }
                                else if( this.Time_Count <= 20 && this.Time_Count > 15 )
                                {
                                    this.SaveScore = this.GetScore / 100;
                                }
                            }
                            else
                            {
                                if( this.GetScore > 10 )
                                    this.SaveScore = this.GetScore / 10;
                                else
                                    this.SaveScore = 1;
                            }
                            this.GetScore -= this.SaveScore;
                            this.RunScore += this.SaveScore;
                            this.StrScroe = this.RunScore.ToString();

                            // Ones go to slot 0, the slot with the largest x. For this length
                            // ShowScore moved slots 0 to 5 to x 125 down to -125.
                            if( this.RunScore >= 10 && this.RunScore < 100 )
                            {
                                this.ScoreNums[0].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(0,1);
                            }
                            else if( this.RunScore >= 100 && this.RunScore < 1000 )
                            {
                                this.ScoreNums[0].spriteName = this.StrScroe.Substring(2,1);
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(0,1);
                            }
                            else if( this.RunScore >= 1000 && this.RunScore < 10000 )
                            {
                                this.ScoreNums[0].spriteName = this.StrScroe.Substring(3,1);
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(2,1);
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[3].spriteName = this.StrScroe.Substring(0,1);
                            }
                            else if( this.RunScore >= 10000 && this.RunScore < 100000 )
                            {
                                this.ScoreNums[0].spriteName = this.StrScroe.Substring(4,1);
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(3,1);
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(2,1);
                                this.ScoreNums[3].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[4].spriteName = this.StrScroe.Substring(0,1);
                            }
                            else if( this.RunScore >= 100000 && this.RunScore < 1000000 )
                            {
                                this.ScoreNums[0].spriteName = this.StrScroe.Substring(5,1);
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(4,1);
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(3,1);
                                this.ScoreNums[3].spriteName = this.StrScroe.Substring(2,1);
                                this.ScoreNums[4].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[5].spriteName = this.StrScroe.Substring(0,1);
                            }
                        }
                        else
                        {
                            this.Time_Count = 0;
                            this.RunOver = true;
                            this.m_State = STATE.IDLE;
                        }
                    }
                break;
                case STATE.RunScore_Under10000000:
                    if( this.CanRun == false )
                    {
                        this.Time_Count++;
                        if( this.Time_Count == 1 )
                        {
                            this.CanRun = true;
                            this.Time_Count = 0;
                        }
                    }
                    else
                    {
                        if( this.GetScore > 0 )
                        {
                            // Seven-digit phases: five five-frame phases at /1000000 down to /100,
                            // the reused step on frame 26, then GetScore/10. A total of 9876543
                            // opens with steps of 9.
                            if( this.Time_Count <= 25 )
                            {
                                this.Time_Count++;
                                if( this.Time_Count <= 5 )
                                {
                                    this.SaveScore = this.GetScore / 1000000;
                                }
                                else if( this.Time_Count <= 10 && this.Time_Count > 5 )
                                {
                                    this.SaveScore = this.GetScore / 100000;
                                }
                                else if( this.Time_Count <= 15 && this.Time_Count > 10 )
                                {
                                    this.SaveScore = this.GetScore / 10000;
                                }
                                else if( this.Time_Count <= 20 && this.Time_Count > 15 )
                                {
                                    this.SaveScore = this.GetScore / 1000;
                                }
                                else if( this.Time_Count <= 25 && this.Time_Count > 20 )
                                {
                                    this.SaveScore = this.GetScore / 100;
                                }
                            }
                            else
                            {
                                if( this.GetScore > 10 )
                                    this.SaveScore = this.GetScore / 10;
                                else
                                    this.SaveScore = 1;
                            }
                            this.GetScore -= this.SaveScore;
                            this.RunScore += this.SaveScore;
                            this.StrScroe = this.RunScore.ToString();

                            if( this.RunScore >= 10 && this.RunScore < 100 )
                            {
                                this.ScoreNums[0].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(0,1);
                            }
                            else if( this.RunScore >= 100 && this.RunScore < 1000 )
                            {
                                this.ScoreNums[0].spriteName = this.StrScroe.Substring(2,1);
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(0,1);
                            }
                            else if( this.RunScore >= 1000 && this.RunScore < 10000 )
                            {
                                this.ScoreNums[0].spriteName = this.StrScroe.Substring(3,1);
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(2,1);
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[3].spriteName = this.StrScroe.Substring(0,1);
                            }
                            else if( this.RunScore >= 10000 && this.RunScore < 100000 )
                            {
                                this.ScoreNums[0].spriteName = this.StrScroe.Substring(4,1);
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(3,1);
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(2,1);
                                this.ScoreNums[3].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[4].spriteName = this.StrScroe.Substring(0,1);
                            }
                            else if( this.RunScore >= 100000 && this.RunScore < 1000000 )
                            {
                                this.ScoreNums[0].spriteName = this.StrScroe.Substring(5,1);
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(4,1);
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(3,1);
                                this.ScoreNums[3].spriteName = this.StrScroe.Substring(2,1);
                                this.ScoreNums[4].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[5].spriteName = this.StrScroe.Substring(0,1);
                            }
                            else if( this.RunScore >= 1000000 && this.RunScore < 10000000 )
                            {
                                // At seven digits the highest digit lands in slot 6, the slot
                                // furthest left.
                                this.ScoreNums[0].spriteName = this.StrScroe.Substring(6,1);
                                this.ScoreNums[1].spriteName = this.StrScroe.Substring(5,1);
                                this.ScoreNums[2].spriteName = this.StrScroe.Substring(4,1);
                                this.ScoreNums[3].spriteName = this.StrScroe.Substring(3,1);
                                this.ScoreNums[4].spriteName = this.StrScroe.Substring(2,1);
                                this.ScoreNums[5].spriteName = this.StrScroe.Substring(1,1);
                                this.ScoreNums[6].spriteName = this.StrScroe.Substring(0,1);
                            }
                        }
                        else
                        {
                            this.Time_Count = 0;
                            this.RunOver = true;
                            this.m_State = STATE.IDLE;
                        }
                    }
                break;
            }
        }
        #endregion

        #region Public
        //遊戲開始，開啟計分
        public void StartShow()
        {
            // Only arms the delay. SetScore must have run before the 30 frames end, because
            // ShowScore reads the length of the stored text at that point.
            this.m_State = STATE.DelayStart;
        }

        //顯示數字
        public void ShowScore()
        {
            // The length of the score text decides which slots are cleared, shown and moved.
            // Lengths 1 and 2 use the three-digit layout; 0 and 8 or more match no case, so
            // nothing runs.
            if( this.StrScroe.Length > 0 && this.StrScroe.Length <= 3 )
            {
                // Clearing the names blanks digits left from an earlier count until the new count
                // reaches them. Slots 2 to 4 keep Reset's x values of 50, 0 and -50.
                this.ScoreNums[2].spriteName = string.Empty;
                this.ScoreNums[3].spriteName = string.Empty;
                this.ScoreNums[4].spriteName = string.Empty;
                this.ScoreNums[2].gameObject.SetActive( true );
                this.ScoreNums[3].gameObject.SetActive( true );
                this.ScoreNums[4].gameObject.SetActive( true );
                // A score of 0 also lands here. It ends on the first frame after the wait, and no
                // digit name is ever set.
                this.m_State = STATE.RunScore_Under1000;
            }
            else if( this.StrScroe.Length == 4 )
            {
                this.ScoreNums[1].spriteName = string.Empty;
                this.ScoreNums[2].spriteName = string.Empty;
                this.ScoreNums[3].spriteName = string.Empty;
                this.ScoreNums[4].spriteName = string.Empty;
                // Even lengths shift the slots by half a step (25) so the group is centred on x =
                // 0: 75, 25, -25 and -75 instead of Reset's 100, 50, 0 and -50.
                this.ScoreNums[1].transform.localPosition = new Vector3(75.0F,-268.0F,0.0F);
                this.ScoreNums[2].transform.localPosition = new Vector3(25.0F,-268.0F,0.0F);
                this.ScoreNums[3].transform.localPosition = new Vector3(-25.0F,-268.0F,0.0F);
                this.ScoreNums[4].transform.localPosition = new Vector3(-75.0F,-268.0F,0.0F);
                this.ScoreNums[1].gameObject.SetActive( true );
                this.ScoreNums[2].gameObject.SetActive( true );
                this.ScoreNums[3].gameObject.SetActive( true );
                this.ScoreNums[4].gameObject.SetActive( true );
                this.m_State = STATE.RunScore_Under10000;
            }
            else if( this.StrScroe.Length == 5 )
            {
                // Five digits reuse Reset's positions for slots 1 to 5, x 100 down to -100, so
                // only names and visibility change. A Reset is therefore needed after an
                // even-length layout has moved the slots.
                this.ScoreNums[1].spriteName = string.Empty;
                this.ScoreNums[2].spriteName = string.Empty;
                this.ScoreNums[3].spriteName = string.Empty;
                this.ScoreNums[4].spriteName = string.Empty;
                this.ScoreNums[5].spriteName = string.Empty;
                this.ScoreNums[1].gameObject.SetActive( true );
                this.ScoreNums[2].gameObject.SetActive( true );
                this.ScoreNums[3].gameObject.SetActive( true );
                this.ScoreNums[4].gameObject.SetActive( true );
                this.ScoreNums[5].gameObject.SetActive( true );
                this.m_State = STATE.RunScore_Under100000;
            }
            else if( this.StrScroe.Length == 6 )
            {
                this.ScoreNums[0].spriteName = string.Empty;
                this.ScoreNums[1].spriteName = string.Empty;
                this.ScoreNums[2].spriteName = string.Empty;
                this.ScoreNums[3].spriteName = string.Empty;
                this.ScoreNums[4].spriteName = string.Empty;
                this.ScoreNums[5].spriteName = string.Empty;
                // Six digits get the same half-step shift, with slots 0 to 5 at x 125 down to
                // -125.
                this.ScoreNums[0].transform.localPosition = new Vector3(125.0F,-268.0F,0.0F);
                this.ScoreNums[1].transform.localPosition = new Vector3(75.0F,-268.0F,0.0F);
                this.ScoreNums[2].transform.localPosition = new Vector3(25.0F,-268.0F,0.0F);
                this.ScoreNums[3].transform.localPosition = new Vector3(-25.0F,-268.0F,0.0F);
                this.ScoreNums[4].transform.localPosition = new Vector3(-75.0F,-268.0F,0.0F);
                this.ScoreNums[5].transform.localPosition = new Vector3(-125.0F,-268.0F,0.0F);
                this.ScoreNums[0].gameObject.SetActive( true );
                this.ScoreNums[1].gameObject.SetActive( true );
                this.ScoreNums[2].gameObject.SetActive( true );
                this.ScoreNums[3].gameObject.SetActive( true );
                this.ScoreNums[4].gameObject.SetActive( true );
                this.ScoreNums[5].gameObject.SetActive( true );
                this.m_State = STATE.RunScore_Under1000000;
            }
            else if( this.StrScroe.Length == 7 )
            {
                // Seven digits fill every slot at Reset's spacing, x 150 down to -150.
                this.ScoreNums[0].spriteName = string.Empty;
                this.ScoreNums[1].spriteName = string.Empty;
                this.ScoreNums[2].spriteName = string.Empty;
                this.ScoreNums[3].spriteName = string.Empty;
                this.ScoreNums[4].spriteName = string.Empty;
                this.ScoreNums[5].spriteName = string.Empty;
                this.ScoreNums[6].spriteName = string.Empty;
                this.ScoreNums[0].gameObject.SetActive( true );
                this.ScoreNums[1].gameObject.SetActive( true );
                this.ScoreNums[2].gameObject.SetActive( true );
                this.ScoreNums[3].gameObject.SetActive( true );
                this.ScoreNums[4].gameObject.SetActive( true );
                this.ScoreNums[5].gameObject.SetActive( true );
                this.ScoreNums[6].gameObject.SetActive( true );
                this.m_State = STATE.RunScore_Under10000000;
            }
        }

        //重設
        public void Reset()
        {
            for( int i=0; i<7; i++ )
            {
                // Puts every slot back on a 50-unit grid from x 150 (slot 0) to -150 (slot 6),
                // undoing the even-length shifts made in ShowScore. Slot 3 lands on x 0.
                this.ScoreNums[i].transform.localPosition = new Vector3((150-(i*50)),-268.0F,0.0F);
            }
            for( int i=0; i<7; i++ )
            {
                // Slots stay hidden until ShowScore activates only the ones its layout needs.
                this.ScoreNums[i].gameObject.SetActive( false );
            }
            // Clears the total and its text, so SetScore must follow Reset, not come before it.
            this.GetScore = 0;
            this.StrScroe = string.Empty;
            this.SaveScore = 0;
            this.RunScore = 0;
            this.Time_Count = 0;
            // Restores the one-frame wait and clears the finished flag. m_State is not changed
            // here; a count in progress sees GetScore 0 and finishes after its wait frame.
            this.CanRun = false;
            this.RunOver = false;
        }

        //回傳分數演算是完畢
        public bool IsRunOver()
        {
            // Turns true on the frame GetScore runs out and stays true until Reset, so callers can
            // poll it each frame.
            return RunOver;
        }

        //設定算式結果
        public void SetScore( int Score )
        {
            // Replaces any amount not yet counted. The text's length picks the layout: 4567 gives
            // length 4 and the four-digit state. A negative score gives text such as -5 of length
            // 2, so the three-digit state runs and ends at once because GetScore is not positive.
            this.GetScore = Score;
            this.StrScroe = GetScore.ToString();
        }
        #endregion
    }
}
