/*
 * Shows a won score and its combo multiplier as sprite digits. The whole panel scales open, holds,
 * then shrinks away. SetScoreShow is the entry point: it hides every digit, lays out the combo
 * digits, then calls ShowScore, which centers the score digits and starts the scale animation.
 * Update steps through ShowScore_Open, RunScoreDelay and ShowScore_Close one frame at a time,
 * scaling this transform between 0 and 1. It then hides the digits and returns to IDLE. SetVec and
 * the SetIndex loop counter are shared fields; the layout methods that use them run one after
 * another and never nest.
 */
using UnityEngine;

namespace Game22
{
    public class ScoreAnimMgr : MonoBehaviour
    {
        public SoundMgr m_SoundMgr;     //音樂

        /// <summary>
        /// Only element 1 is read here, by ResetAllScale.
        /// </summary>
        public Transform[] MyScoreGroup = new Transform[2];      //中獎Num跟分數文字群組
        
        /// <summary>
        /// Slot 0 is placed but never given a sprite name here; slots 1 and 2 hold the combo
        /// digits.
        /// </summary>
        public UISprite[] ComboNums = new UISprite[3];      //倍數

        public string m_ComboSpriteName = string.Empty;

        private string StrCombo = string.Empty;

        /// <summary>
        /// Eight slots, matching the two-to-eight-digit layouts in ShowScore.
        /// </summary>
        public UISprite[] ScoreNums = new UISprite[8];      //分數

        public string m_ScoreSpriteName = string.Empty;

        private string StrScroe = string.Empty;

        /// <summary>
        /// Distance between the centers of neighbouring score digits.
        /// </summary>
        public float m_sideLength;

        /// <summary>
        /// Frame count for the open and close scale animations; ShowScore divides by it.
        /// </summary>
        public int ScoreAnimTime;           //翻牌時間

        private STATE m_State;

        private Transform m_Self;
        public delegate void m_delegate(string _State);

        public m_delegate m_CallBack;

        private float AnimSpeed;

        private int _Timer;

        /// <summary>
        /// Only x is ever written, so every digit and combo sprite is placed at y 0 and z 0.
        /// </summary>
        private Vector3 SetVec = Vector3.zero;
        private Vector3 SetVec_BingoScale = Vector3.zero;
        private Vector3 SetVec_Scale = Vector3.zero;

        public long TargetScore;

        public enum STATE
        {
            IDLE,
            ShowScore_Open,     //尺規顯示 開
            ShowScore_Close,    //尺規顯示 關
            RunScoreDelay,      //尺規延遲
        }

        private int SetIndex;

        // Use this for initialization
        void Start()
        {
            // x and y scale start at 0, so the panel stays invisible until a score is shown; z
            // stays 1.
            m_Self = transform;
            SetVec_Scale.x = 0;
            SetVec_Scale.y = 0;
            SetVec_Scale.z = 1;
            m_Self.localScale = SetVec_Scale;
            SetVec_BingoScale.z = 1;
        }

        /// <summary>
        /// CloseScoreNums runs before SetComboShow, so combo slot 2 stays hidden for a one-digit
        /// combo. The default combo of 1 takes the one-digit path.
        /// </summary>
        public void SetScoreShow(long _score,int _Combo = 1)
        {
            _Timer = 0;
            TargetScore = _score;
            StrScroe = TargetScore.ToString();
            CloseScoreNums();
            SetComboShow(_Combo);
            ShowScore();
        }

        public void SetComboShow(int _combo)
        {
            // A zero or negative combo hides every combo slot and shows no multiplier.
            if (_combo <= 0)
            {
                for (SetIndex = 0; SetIndex < ComboNums.Length; SetIndex++)
                {
                    ComboNums[SetIndex].gameObject.SetActive(false);
                }
                return;
            }
            //一位數
            StrCombo = _combo.ToString();
            // Example: combo 7 puts slot 0 at -35 and slot 1, with sprite m_ComboSpriteName + "7",
            // at 165. Combo 12 uses slots at -70, 130 and 200 with digits 1 and 2. A combo of 100
            // or more shows only its first two digits.
            if( _combo < 10 )
            {
                SetVec.x = -35;
                ComboNums[0].transform.localPosition = SetVec;
                ComboNums[0].gameObject.SetActive(true);
                SetVec.x = 165;
                ComboNums[1].transform.localPosition = SetVec;
                ComboNums[1].spriteName = m_ComboSpriteName + StrCombo.Substring(0, 1);
                ComboNums[1].gameObject.SetActive(true);
            }
            else
            {
                SetVec.x = -70;
                ComboNums[0].transform.localPosition = SetVec;
                ComboNums[0].gameObject.SetActive(true);
                SetVec.x = 130;
                ComboNums[1].transform.localPosition = SetVec;
                ComboNums[1].spriteName = m_ComboSpriteName + StrCombo.Substring(0, 1);
                ComboNums[1].gameObject.SetActive(true);
                SetVec.x = 200;
                ComboNums[2].transform.localPosition = SetVec;
                ComboNums[2].spriteName = m_ComboSpriteName + StrCombo.Substring(1, 1);
                ComboNums[2].gameObject.SetActive(true);
            }


           
        }

        // Update is called once per frame
        void Update()
        {
            switch (m_State)
            {
                case STATE.IDLE:
                    break;
                case STATE.ShowScore_Open:
                    // Example with ScoreAnimTime 10: AnimSpeed is 0.1, and the frames with timer 0
                    // to 9 grow the scale to 1.0. The next frame sets the scale to exactly 1,
                    // dropping any float drift, and moves to the hold.
                    if (_Timer < ScoreAnimTime)
                    {
                        SetVec_Scale.x += AnimSpeed;
                        SetVec_Scale.y += AnimSpeed;
                        m_Self.localScale = SetVec_Scale;
                    }
                    else
                    {
                        SetVec_Scale.x = 1;
                        SetVec_Scale.y = 1;
                        m_Self.localScale = SetVec_Scale;
                        m_State = STATE.RunScoreDelay;
                        // _Timer is set to 0 here, and the shared increment below then makes the
                        // next state start counting at 1.
                        _Timer = 0;
                    }
                    _Timer++;
                    break;
                case STATE.RunScoreDelay:
                    // The counter enters at 1, so the hold lasts 30 frames before the close
                    // starts.
                    if (_Timer == 30)
                    {
                        m_State = STATE.ShowScore_Close;
                        _Timer = 0;
                    }
                    _Timer++;
                    break;
                case STATE.ShowScore_Close:
                    // The counter enters at 1, so the shrink takes ScoreAnimTime - 1 steps. With
                    // 10 the scale reaches 0.1, and the final frame sets it to 0.
                    if (_Timer < ScoreAnimTime)
                    {
                        SetVec_Scale.x -= AnimSpeed;
                        SetVec_Scale.y -= AnimSpeed;
                        m_Self.localScale = SetVec_Scale;
                    }
                    else
                    {
                        SetVec_Scale.x = 0;
                        SetVec_Scale.y = 0;
                        m_Self.localScale = SetVec_Scale;
                        // Digits are hidden only after the panel has fully shrunk.
                        CloseScoreNums();
                        m_State = STATE.IDLE;
                        _Timer = 0;
                    }
                    _Timer++;
                    break;
            }
        }

        public void ShowScore()
        {
            // Digit i of n goes at -(n - 1) / 2 * L + i * L, which centers the row on 0. Example:
            // four digits with L of 100 sit at -150, -50, 50 and 150. A one-digit score, or one
            // longer than eight characters, matches no branch: no digits show, but the panel still
            // animates.
            if(StrScroe.Length == 2 )
            {
                for(SetIndex = 0;SetIndex < StrScroe.Length;SetIndex++)
                {
                    ScoreNums[SetIndex].spriteName = m_ScoreSpriteName + StrScroe.Substring(SetIndex, 1);
                    SetVec.x = -(m_sideLength * 0.5f) + (SetIndex * m_sideLength);
                    ScoreNums[SetIndex].transform.localPosition = SetVec;
                    ScoreNums[SetIndex].gameObject.SetActive(true);
                }

            }
            else if (StrScroe.Length == 3)
            {
                for (SetIndex = 0; SetIndex < StrScroe.Length; SetIndex++)
                {
                    ScoreNums[SetIndex].spriteName = m_ScoreSpriteName + StrScroe.Substring(SetIndex, 1);
                    SetVec.x = -(m_sideLength) + (SetIndex * m_sideLength);
                    ScoreNums[SetIndex].transform.localPosition = SetVec;
                    ScoreNums[SetIndex].gameObject.SetActive(true);
                }

            }
            else if (StrScroe.Length == 4)
            {
                for (SetIndex = 0; SetIndex < StrScroe.Length; SetIndex++)
                {
                    ScoreNums[SetIndex].spriteName = m_ScoreSpriteName + StrScroe.Substring(SetIndex, 1);
                    SetVec.x = -(m_sideLength * 1.5f) + (SetIndex * m_sideLength);
                    ScoreNums[SetIndex].transform.localPosition = SetVec;
                    ScoreNums[SetIndex].gameObject.SetActive(true);
                }

            }
            else if (StrScroe.Length == 5)
            {
                for (SetIndex = 0; SetIndex < StrScroe.Length; SetIndex++)
                {
                    ScoreNums[SetIndex].spriteName = m_ScoreSpriteName + StrScroe.Substring(SetIndex, 1);
                    SetVec.x = -(m_sideLength * 2) + (SetIndex * m_sideLength);
                    ScoreNums[SetIndex].transform.localPosition = SetVec;
                    ScoreNums[SetIndex].gameObject.SetActive(true);
                }

            }
            else if (StrScroe.Length == 6)
            {
                for (SetIndex = 0; SetIndex < StrScroe.Length; SetIndex++)
                {
                    ScoreNums[SetIndex].spriteName = m_ScoreSpriteName + StrScroe.Substring(SetIndex, 1);
                    SetVec.x = -(m_sideLength * 2.5f) + (SetIndex * m_sideLength);
                    ScoreNums[SetIndex].transform.localPosition = SetVec;
                    ScoreNums[SetIndex].gameObject.SetActive(true);
                }

            }
            else if (StrScroe.Length == 7)
            {
                for (SetIndex = 0; SetIndex < StrScroe.Length; SetIndex++)
                {
                    ScoreNums[SetIndex].spriteName = m_ScoreSpriteName + StrScroe.Substring(SetIndex, 1);
                    SetVec.x = -(m_sideLength * 3) + (SetIndex * m_sideLength);
                    ScoreNums[SetIndex].transform.localPosition = SetVec;
                    ScoreNums[SetIndex].gameObject.SetActive(true);
                }

            }
            else if (StrScroe.Length == 8)
            {
                for (SetIndex = 0; SetIndex < StrScroe.Length; SetIndex++)
                {
                    ScoreNums[SetIndex].spriteName = m_ScoreSpriteName + StrScroe.Substring(SetIndex, 1);
                    SetVec.x = -(m_sideLength * 3.5f) + (SetIndex * m_sideLength);
                    ScoreNums[SetIndex].transform.localPosition = SetVec;
                    ScoreNums[SetIndex].gameObject.SetActive(true);
                }


            }
         
            // Restarts from scale 0 even if an earlier animation is still running, so a new
            // SetScoreShow restarts the whole sequence.
            SetVec_Scale.x = 0;
            SetVec_Scale.y = 0;
            m_Self.localScale = SetVec_Scale;
            // If ScoreAnimTime is 0 this float division gives infinity. In that case the open
            // state skips the growth and sets the scale to 1 on its first frame, because 0 < 0
            // fails.
            AnimSpeed = 1f / ScoreAnimTime;

            m_State = STATE.ShowScore_Open;
        }

        /// <summary>
        /// Restores MyScoreGroup[1] to full scale. The zeroed SetVec_BingoScale values are not
        /// applied to any transform here.
        /// </summary>
        private void ResetAllScale()
        {
            SetVec_BingoScale.x = 0;
            SetVec_BingoScale.y = 0;
            SetVec_Scale.x = 1;
            SetVec_Scale.y = 1;
            MyScoreGroup[1].localScale = SetVec_Scale;
        }


        /// <summary>
        /// 關掉得分文字相關
        /// </summary>
        public void CloseScoreNums()
        {
            // Hides all eight score slots and all three combo slots, however many were shown.
            for(SetIndex = 0;SetIndex < ScoreNums.Length;SetIndex++)
            {
                ScoreNums[SetIndex].gameObject.SetActive(false);
            }

            for (SetIndex = 0; SetIndex < ComboNums.Length; SetIndex++)
            {
                ComboNums[SetIndex].gameObject.SetActive(false);
            }
        }
    }
}
