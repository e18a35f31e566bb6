/*
 * Counts a score up from zero on seven digit sprites, then shrinks the number, moves it toward
 * EndPoint and fades it out. Callers use SetScore, then StartShow; five frames later ShowScore
 * picks one of seven counting states from the score's digit count. Each frame, that state moves
 * part of GetScore into RunScore and redraws the digits centred on x 0, then goes idle and raises
 * RunOver_Add. SetScoreMove then runs a 15-frame move that ends by raising RunOver_Move, and Reset
 * restores everything for the next score. Every stage runs from Update and shares the Time_Count
 * frame counter.
 */
using UnityEngine;

namespace Game39{
    public class RunScoreManager : MonoBehaviour{
        /// <summary>
        /// Frame counter that each state uses in its own way: DelayStart counts waiting frames, the
        /// counting states use it first as a one-frame setup gate and then as a step multiplier,
        /// and ScoreMove uses it as the animation frame. Every state sets it back to 0 when it
        /// hands over.
        /// </summary>
        private int Time_Count = 0;
        /// <summary>
        /// Amount moved from GetScore to RunScore on the current counting frame.
        /// </summary>
        private long SaveScore = 0;
        /// <summary>
        /// Besides IDLE, ScoreMove and DelayStart, there is one counting state for each digit count
        /// from 1 to 7. ShowScore maps the length of the score string to one of them.
        /// </summary>
        public enum STATE{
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
        };
        /// <summary>
        /// The zero value of the enum, so this starts as IDLE.
        /// </summary>
        private STATE m_State = new STATE();
        /// <summary>
        /// Part of the target score not yet counted; it counts down to 0. Because each frame
        /// subtracts from it the exact amount added to RunScore, RunScore + GetScore stays equal to
        /// the value given to SetScore.
        /// </summary>
        private long GetScore = 0;
        private long RunScore = 0;
        /// <summary>
        /// SetScore fills this with the full target, and ShowScore reads its length to pick a
        /// state. During counting it is overwritten each frame with RunScore's digits.
        /// </summary>
        private string StrScroe = string.Empty;
        /// <summary>
        /// Stays false until the first frame of a counting state has shown "0" and cleared
        /// Time_Count; after that the state starts counting.
        /// </summary>
        private bool CanRun = false;
        private bool RunOver_Add = false;
        private bool RunOver_Move = false;
        /// <summary>
        /// Prefix of every digit sprite name: a digit is drawn by setting spriteName to preName
        /// followed by that digit's character.
        /// </summary>
        public string preName = string.Empty;
        /// <summary>
        /// Slot 0 holds the ones digit, slot 1 the tens digit, and so on up to seven digits; higher
        /// slots sit further left.
        /// </summary>
        private UISprite[] ScoreNums = new UISprite[7];
        /// <summary>
        /// Spacing between digit slots, taken from the first slot only, so all seven digit sprites
        /// are expected to share this width.
        /// </summary>
        private float SpriteWidth = 0;
        /// <summary>
        /// ScoreMove steers Nums' localPosition toward this transform's localPosition as given,
        /// with no conversion between parents.
        /// </summary>
        public Transform EndPoint;
        /// <summary>
        /// Scratch position for digit slots; only x is ever written, so every digit sits at y 0 and
        /// z 0 in its parent.
        /// </summary>
        private Vector3 V_Position = new Vector3(0, 0, 0);
        private Vector3 OriginalVec = new Vector3(0, 0, 0);
        /// <summary>
        /// Current scale of Nums during ScoreMove; it carries over from frame to frame, and Reset
        /// sets x and y back to 1.
        /// </summary>
        private Vector3 SetVector = new Vector3(0, 0, 0);
        private UISprite Nums = null;
        /// <summary>
        /// Loop index shared by Awake, Update, ShowScore and Reset; none of them reads it before
        /// setting it, so it carries no state between calls.
        /// </summary>
        int setIndex;

        void Awake()
        {
            var trans = transform;
            for(setIndex = 0; setIndex < 7; setIndex++)
            {
                // Child names run from Num1 to Num7, hence setIndex + 1. If any child is missing,
                // Find returns null and GetComponent throws, so the prefab needs all seven.
                ScoreNums[setIndex] = trans.Find(string.Format("Nums/Num{0}", (setIndex+1))).GetComponent<UISprite>();
            }
            SpriteWidth = ScoreNums[0].width;
            // Parent of the digit slots; scaling or moving this transform carries all seven digits
            // with it.
            Nums = trans.Find("Nums").transform.GetComponent<UISprite>();
            
            // OriginalVec captures the authored position before Reset runs, and Reset and later
            // resets return Nums to it.
            OriginalVec = Nums.transform.localPosition;
            // Hides the number and clears the counters so the component starts idle.
            Reset();
        }

        // Update is called once per frame
        void Update(){
            // Every state advances once per frame, not by elapsed time, so each delay, count and
            // move takes a fixed number of frames.
            switch (m_State){
                case STATE.IDLE:
                    break;
                // Scale trace from 1 after Reset: frames 1 to 4 multiply by 1.1, giving about
                // 1.46. Frames 5 to 14 multiply by 0.75, giving about 0.08. Frame 15 hides the
                // number and ends.
                case STATE.ScoreMove:
                    Time_Count++;
                    if (Time_Count < 15)
                    {
                        if(Time_Count < 5)
                        {
                            SetVector.x = SetVector.x * 1.1f;
                            SetVector.y = SetVector.y * 1.1f;
                        }
                        else {
                            // The largest step allowed is Time_Count squared, from 25 on frame 5
                            // to 196 on frame 14, which adds up to 985 units. Nums reaches
                            // EndPoint only if it starts within that distance.
                            Nums.transform.localPosition = Vector3.MoveTowards(Nums.transform.localPosition, EndPoint.localPosition, Time_Count * Time_Count);
                            SetVector.x = SetVector.x * 0.75f;
                            SetVector.y = SetVector.y * 0.75f;

                            // After ten frames at 0.9, alpha is about 0.35; the final frame then
                            // sets it to 0.
                            Nums.alpha = Nums.alpha * 0.9f;
                        }
                        
                        Nums.transform.localScale = SetVector;
                    }
                    else
                    {
                        Time_Count = 0;

                        Nums.alpha = 0;
                        m_State = STATE.IDLE;
                        // Callers poll this through IsRunOver_Move to learn that the move has
                        // finished.
                        RunOver_Move = true;
                    }
                    break;
                case STATE.DelayStart:
                    Time_Count++;
                    // ShowScore runs when the counter reaches exactly 5, so StartShow needs
                    // Time_Count at 0, as Reset and every state's ending leave it.
                    if (Time_Count == 5){
                        Time_Count = 0;
                        ShowScore();
                    }
                    break;
                // One-digit scores add 1 per frame, so a score of 7 takes one setup frame and then
                // seven counting frames.
                case STATE.RunScore_Under10:
                    if (!CanRun){
                        Time_Count++;
                        // The first frame always passes this test, so setup costs exactly one
                        // frame before any counting.
                        if (Time_Count == 1){
                            CanRun = true;
                            
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();

                            // Shows "0" in the ones slot at x 0. The other slots keep the
                            // prefix-only names ShowScore gave them until RunScore grows into
                            // them.
                            ScoreNums[0].spriteName = preName + StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }
                    else{
                        if (GetScore > 0){
                            SaveScore = 1;
                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();
                            // RunScore never passes 9 here, so its first character is the whole
                            // number.
                            ScoreNums[0].spriteName = preName + StrScroe.Substring(0, 1);
                        }
                        else{
                            Time_Count = 0;
                            // Callers poll this through IsRunOver_Add before starting the move.
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                case STATE.RunScore_Under100:
                    if (!CanRun){
                        Time_Count++;
                        if (Time_Count == 1){
                            CanRun = true;
                            
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();

                            ScoreNums[0].spriteName = preName + StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }
                    else{
                        if (GetScore > 0){
                            // Each step is a tenth of what remains, and at least 1. Trace for 57:
                            // steps of 5, 5, 4, 4, 3, and so on, shrinking to 1s from 19 down,
                            // until nothing remains.
                            if (GetScore > 10){
                                SaveScore = (GetScore / 10);
                            }
                            else{
                                SaveScore = 1;
                            }

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();

                            // Below 10 only the ones slot changes, and it stays at x 0 from the
                            // setup frame.
                            if (RunScore < 10){
                                ScoreNums[0].spriteName = preName + StrScroe;
                            }
                            else if (RunScore >= 10 && RunScore < 100){
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    // Index 0 reads the last character, so slot i shows the i-th
                                    // digit from the right.
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
                                    // For two digits, the ones digit goes at +W/2 and the tens
                                    // digit at -W/2, centring the pair on x 0.
                                    V_Position.x = (SpriteWidth / 2f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else{
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                case STATE.RunScore_Under1000:
                    if (!CanRun){
                        Time_Count++;
                        if (Time_Count == 1){
                            CanRun = true;
                           
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();

                            ScoreNums[0].spriteName = preName + StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }
                    else{
                        if (GetScore > 0){
                            // Counts counting frames here, so the multiplied steps below grow
                            // larger each frame.
                            Time_Count++;
                            if (GetScore > 100){
                                // Trace for 500: step 35 at Time_Count 1 leaves 465, step 65 at 2
                                // leaves 400, step 84 at 3 leaves 316. Once 100 or less remains,
                                // the step drops to a tenth.
                                SaveScore = (int)(GetScore * 0.07f * Time_Count);
                            }
                            else if (GetScore > 10 && GetScore <= 100){
                                SaveScore = (GetScore / 10);
                            }
                            else{
                                // Ten or less remaining is added in one step.
                                SaveScore = GetScore;
                            }

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();

                            // A RunScore under 10 matches neither branch, so that frame redraws
                            // nothing. For example, 101 gives a first step of 7, and the ones slot
                            // still shows "0".
                            if (RunScore >= 10 && RunScore < 100){
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000){
                                for(setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Three digits go at x W, 0 and -W, so the middle digit sits
                                    // on the centre.
                                    V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else{
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                case STATE.RunScore_Under10000:
                    if (!CanRun){
                        Time_Count++;
                        if(Time_Count == 1){
                            CanRun = true;
                            
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();

                            ScoreNums[0].spriteName = preName + StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }
                    else{
                        if (GetScore > 0){
                            Time_Count++;
                            if (GetScore > 1000){
                                // Steps here are a fraction of what remains times the
                                // counting-frame number, so they start small and speed up. Every
                                // branch in this and the larger states follows the same pattern.
                                SaveScore = (int)(GetScore * 0.04f * Time_Count);
                            }
                            else if (GetScore > 100 && GetScore <= 1000){
                                // With 150 left at Time_Count 1 the step is (int)0.9, which is 0,
                                // so nothing moves that frame. At Time_Count 2 it becomes 1,
                                // because the growing multiplier lifts the step past zero.
                                SaveScore = (int)(GetScore * 0.006f * Time_Count);
                            }
                            else if (GetScore > 50 && GetScore <= 100){
                                // Between 51 and 100 remaining, half is taken each frame; 50 or
                                // less is taken in one step.
                                SaveScore = (GetScore / 2);
                            }
                            else{
                                SaveScore = GetScore;
                            }

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();

                            if (RunScore >= 10 && RunScore < 100){
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000){
                                for(setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 1000 && RunScore < 10000){
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Four digits start at 1.5W: in general the ones digit sits at
                                    // (digits − 1) × W / 2, and each higher digit is one width
                                    // further left.
                                    V_Position.x = (SpriteWidth / 2f) + SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else{
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                case STATE.RunScore_Under100000:
                    if (!CanRun){
                        Time_Count++;
                        if (Time_Count == 1){
                            CanRun = true;
                            
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();

                            ScoreNums[0].spriteName = preName + StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }
                    else{
                        if (GetScore > 0){
                            Time_Count++;
                            if (GetScore > 10000){
                                // For 5-digit scores, above 10000 remaining the step is 4% of it
                                // per counting frame; from 101 to 10000 it is 1%.
                                SaveScore = (int)(GetScore * 0.04f * Time_Count);
                            }
                            else if (GetScore > 100 && GetScore <= 10000){
                                SaveScore = (int)(GetScore * 0.01f * Time_Count);
                            }
                            else if (GetScore > 50 && GetScore <= 100){
                                SaveScore = (GetScore / 2);
                            }
                            else{
                                SaveScore = GetScore;
                            }

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();

                            if (RunScore >= 10 && RunScore < 100){
                            
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if(RunScore >= 100 && RunScore < 1000){
                                for(setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if(RunScore >= 1000 && RunScore < 10000){
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2f) + SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if(RunScore >= 10000 && RunScore < 100000){
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Five digits start at 2W, so the middle digit lands on x 0.
                                    V_Position.x = (SpriteWidth * 2f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else{
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                case STATE.RunScore_Under1000000:
                    if (!CanRun){
                        Time_Count++;
                        if(Time_Count == 1){
                            CanRun = true;
                            
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();

                            ScoreNums[0].spriteName = preName + StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }
                    else{
                        if (GetScore > 0){
                            Time_Count++;
                            if (GetScore > 100000){
                                // For 6-digit scores, above 100000 remaining the step is 6% of it
                                // per counting frame; from 101 to 100000 it is 1.5%.
                                SaveScore = (int)(GetScore * 0.06f * Time_Count);
                            }
                            else if (GetScore > 100 && GetScore <= 100000){
                                SaveScore = (int)(GetScore * 0.015f * Time_Count);
                            }
                            else if (GetScore > 50 && GetScore <= 100){
                                SaveScore = (GetScore / 2);
                            }
                            else{
                                SaveScore = GetScore;
                            }

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();

                            if (RunScore >= 10 && RunScore < 100){
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100 && RunScore < 1000){
                                for(setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 1000 && RunScore < 10000){
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2f) + SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 10000 && RunScore < 100000){
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth * 2f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if(RunScore >= 100000 && RunScore < 1000000){
                                for(setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Six digits start at 2.5W.
                                    V_Position.x = (SpriteWidth / 2f) + (SpriteWidth * 2f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else{
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
                case STATE.RunScore_Under10000000:
                    if (!CanRun){
                        Time_Count++;
                        if (Time_Count == 1){
                            CanRun = true;
                            
                            Time_Count = 0;
                            RunScore = 0;
                            StrScroe = RunScore.ToString();

                            ScoreNums[0].spriteName = preName + StrScroe;
                            V_Position.x = 0;
                            ScoreNums[0].transform.localPosition = V_Position;
                        }
                    }
                    else{
                        if (GetScore > 0){
                            Time_Count++;
                            if (GetScore > 1000000)
                            {
                                // For 7-digit and longer scores, above 1000000 remaining the step
                                // is 6% of it per counting frame; from 101 to 1000000 it is 1.8%.
                                SaveScore = (int)(GetScore * 0.06f * Time_Count);
                            }
                            else if (GetScore > 100 && GetScore <= 1000000){
                                SaveScore = (int)(GetScore * 0.018f * Time_Count);
                            }
                            else if (GetScore > 50 && GetScore <= 100){
                                SaveScore = (GetScore / 2);
                            }
                            else{
                                SaveScore = GetScore;
                            }

                            GetScore -= SaveScore;
                            RunScore += SaveScore;
                            StrScroe = RunScore.ToString();

                            if (RunScore >= 10 && RunScore < 100){
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if(RunScore >= 100 && RunScore < 1000){
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 1000 && RunScore < 10000){
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2f) + SpriteWidth - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 10000 && RunScore < 100000){
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth * 2f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 100000 && RunScore < 1000000){
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    V_Position.x = (SpriteWidth / 2f) + (SpriteWidth * 2f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                            else if (RunScore >= 1000000 && RunScore < 10000000){
                                for (setIndex = 0; setIndex < StrScroe.Length; setIndex++){
                                    ScoreNums[setIndex].spriteName = preName + StrScroe.Substring(StrScroe.Length - setIndex - 1, 1);
                                    // Seven digits start at 3W, which fills all seven slots from
                                    // +3W down to -3W.
                                    V_Position.x = (SpriteWidth * 3f) - (setIndex * SpriteWidth);
                                    ScoreNums[setIndex].transform.localPosition = V_Position;
                                }
                            }
                        }
                        else{
                            Time_Count = 0;
                            RunOver_Add = true;
                            m_State = STATE.IDLE;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Does not check the current state, so it restarts the delay even while a count or move is
        /// running.
        /// </summary>
        public void StartShow(){
            m_State = STATE.DelayStart;
        }

        /// <summary>
        /// Chooses the counting state by the digit count of the string that SetScore stored, so
        /// SetScore must run before StartShow. More than 7 digits count in the seven-digit state,
        /// which draws no number past 9999999. A length of 0 leaves the state unchanged. With
        /// DelayStart still set, this method is then called again every 5 frames. A
        /// negative score such as -5 gives length 2, picks RunScore_Under100 and ends on the first
        /// counting frame, because GetScore &gt; 0 is false.
        /// </summary>
        public void ShowScore(){
            // Makes the parent visible again after Reset or a finished move set its alpha to 0.
            Nums.alpha = 1;
            for(setIndex = 0; setIndex < StrScroe.Length && setIndex < ScoreNums.Length; setIndex++)
            {
                // Blanks each slot the target will need to the bare prefix and makes it visible.
                // Slots beyond the target's length keep the alpha 0 that Reset gave them.
                ScoreNums[setIndex].spriteName = preName + string.Empty;
                ScoreNums[setIndex].alpha = 1;
            }

            if(StrScroe.Length == 1) { 
                m_State = STATE.RunScore_Under10;
            }else if(StrScroe.Length == 2) {
                m_State = STATE.RunScore_Under100;
            }else if(StrScroe.Length == 3) {
                m_State = STATE.RunScore_Under1000;
            }else if(StrScroe.Length == 4) {
                m_State = STATE.RunScore_Under10000;
            }else if(StrScroe.Length == 5) {
                m_State = STATE.RunScore_Under100000;
            }else if(StrScroe.Length == 6) {
                m_State = STATE.RunScore_Under1000000;
            }else if(StrScroe.Length >= 7) {
                m_State = STATE.RunScore_Under10000000;
            }
        }

        /// <summary>
        /// Intended after IsRunOver_Add is true. The counting states leave Time_Count at 0, which
        /// this 15-frame animation needs in order to run its full length.
        /// </summary>
        public void SetScoreMove(){
            m_State = STATE.ScoreMove;
        }

        /// <summary>
        /// Undoes what ShowScore, the counting states and ScoreMove change: visibility, scale,
        /// position, counters and both completion flags. Calling it before each new score keeps
        /// SetVector and the position from carrying over.
        /// </summary>
        public void Reset(){
            Nums.alpha = 0;
            for(setIndex = 0; setIndex < 7; setIndex++)
            {
                ScoreNums[setIndex].alpha = 0;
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
        /// True from the frame counting ends until Reset; it stays true through the move.
        /// </summary>
        public bool IsRunOver_Add(){
            return RunOver_Add;
        }

        /// <summary>
        /// True once the move has finished, until Reset.
        /// </summary>
        public bool IsRunOver_Move(){
            return RunOver_Move;
        }

        /// <summary>
        /// The digit count of this string decides which counting state ShowScore picks, so this
        /// call must come before StartShow. For example, 12345 gives length 5 and
        /// RunScore_Under100000.
        /// </summary>
        public void SetScore(long Score){
            GetScore = Score;
            StrScroe = GetScore.ToString();
        }
    }
}
