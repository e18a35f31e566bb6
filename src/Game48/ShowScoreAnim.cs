using UnityEngine;

namespace Game48
{
    public class ShowScoreAnim : MonoBehaviour
    {
        public delegate void m_delegate(int _Score);

        public UIWidget m_MyScore;
        public Transform m_MyScore_Trans;

        public LineAndIconShowMgr m_LineAndIconShowMgr;
        public LuckyWheelMgr m_LuckyWheelMgr;
        public ChillyGameMgr m_ChillyGameMgr;
        public SoundMgr m_SoundMgr;
        public CParticleEffect m_CoinEffect;

        public ShowScoreAnimUnit[] m_MyScoreNum = new ShowScoreAnimUnit[8];
        private string m_ScoreString = string.Empty;

        private string m_GameState = string.Empty;
        public m_delegate m_CallBack;
        private long m_TotalBetMoney = 0;
        private float m_ScoreTimes = 0f;
        private int m_ScoreInt = 0;
        private string m_AnimState = "IDLE";

        private int m_ShowUnit = 0;
        private float m_AnimSpeed_Pos = 0f;
        private bool m_isSlotGame = false;
        public string m_SpriteName = string.Empty;
        public float m_SpriteWidth = 0;
        public float m_MovePos_Slot = 0f;
        public float m_MovePos_Bonus = 0f;
        public float m_MovePos02 = 0f;
        private AudioSource m_Sound;

        private int Index_X = 0;
        private int Index_Unit = 0;
        private int m_iTimer = 0;

        private Vector3 SetVec3_Pos = Vector3.zero;
        private Vector3 SetVec3_Scale = Vector3.zero;


        private void Start()
        {
            for (Index_X = 0; Index_X < m_MyScoreNum.Length; Index_X++)
            { m_MyScoreNum[Index_X].m_CallBack = AnimUnitOver; }
        }


        public void tick()
        {
            for (Index_Unit = 0; Index_Unit < m_MyScoreNum.Length; Index_Unit++)
            { m_MyScoreNum[Index_Unit].tick(); }

            m_CoinEffect.tick();

            if (m_AnimState == "IDLE")
            { return; }
            else if (m_AnimState == "ShowScore")
            {
                if ((m_iTimer % 3) == 0)
                {
                    if (m_ShowUnit < m_ScoreString.Length - 1)
                    {
                        m_MyScoreNum[m_ShowUnit].StartShowScore(false);
                        m_ShowUnit++;
                    }
                    else if (m_ShowUnit == m_ScoreString.Length - 1)
                    {
                        m_MyScoreNum[m_ShowUnit].StartShowScore(true);
                        m_ShowUnit++;
                        m_iTimer = 0;
                        m_AnimState = "IDLE";
                        return;
                    }
                }
                m_iTimer++;
            }
            else if (m_AnimState == "CoinEffect")
            {
                m_iTimer++;

                if (m_iTimer == 70)
                {
                    m_iTimer = 0;
                    m_AnimState = "IDLE";
                    if (m_Sound != null) { m_Sound = null; }
                    m_CoinEffect.MoveToTarget();
                    ShowScore("CloseScore");


                }
            }
            else if (m_AnimState == "CloseScore")
            {
                m_iTimer++;
                if (m_iTimer < 6)
                {
                    SetVec3_Pos.y -= m_AnimSpeed_Pos;
                    m_MyScore_Trans.localPosition = SetVec3_Pos;
                    SetVec3_Scale.x -= 0.15f;
                    SetVec3_Scale.y -= 0.15f;
                    SetVec3_Scale.z -= 0.15f;
                    m_MyScore_Trans.localScale = SetVec3_Scale;
                }
                else
                {
                    SetVec3_Pos.y = m_MovePos02;
                    m_MyScore_Trans.localPosition = SetVec3_Pos;
                    SetVec3_Scale.x = 0f;
                    SetVec3_Scale.y = 0f;
                    SetVec3_Scale.z = 0f;
                    m_MyScore_Trans.localScale = SetVec3_Scale;

                    m_iTimer = 0;
                    m_AnimState = "IDLE";
                    m_CoinEffect.Reset();
                    m_MyScore.alpha = 0f;
                    m_SoundMgr.SetAllMusicState("Up");

                    if (m_CallBack != null)
                    { m_CallBack(m_ScoreInt); }

                    if (m_GameState == "SlotGame")
                    { m_LineAndIconShowMgr.ScorePlayOver(); }
                    else if (m_GameState == "LuckyWheel")
                    { m_LuckyWheelMgr.ScorePlayOver(); }
                    else if (m_GameState == "ChillyGame")
                    { m_ChillyGameMgr.ScorePlayOver(); }

                }
            }
        }

        public void SetTotalBetMoney(long _TotalBetMoney)
        { m_TotalBetMoney = _TotalBetMoney; }

        public void ShowScore(string _State, string _GameState = "", float _Score = 0f, bool _isTimes = true)
        {
            m_AnimState = _State;

            if (m_AnimState == "ShowScore")
            {
                m_GameState = _GameState;
                if (!_isTimes)
                {
                    m_isSlotGame = true;
                    m_ScoreTimes = _Score / m_TotalBetMoney;
                    m_ScoreInt = (int)_Score;
                }
                else
                {
                    m_isSlotGame = false;
                    m_ScoreTimes = _Score;
                    m_ScoreInt = (int)(m_ScoreTimes * m_TotalBetMoney);
                }

                m_ScoreString = m_ScoreInt.ToString();

                for (Index_X = 0; Index_X < m_MyScoreNum.Length; Index_X++)
                {
                    if (Index_X >= m_ScoreString.Length)
                    { m_MyScoreNum[Index_X].Alpha = 0f; }
                    else
                    {
                        SetVec3_Pos.x = (-m_SpriteWidth * 0.5f) * (m_ScoreString.Length - 1) + m_SpriteWidth * Index_X;
                        SetVec3_Pos.y = 0f;
                        SetVec3_Pos.z = 0f;
                        m_MyScoreNum[Index_X].transform.localPosition = SetVec3_Pos;

                        m_MyScoreNum[Index_X].SpriteName = m_SpriteName + m_ScoreString.Substring(Index_X, 1);
                        m_MyScoreNum[Index_X].Alpha = 1f;
                        m_MyScoreNum[Index_X].ResetValue();
                    }
                }

                SetVec3_Pos.x = 0f;

                if (m_isSlotGame)
                { SetVec3_Pos.y = m_MovePos_Slot; }
                else
                { SetVec3_Pos.y = m_MovePos_Bonus; }

                SetVec3_Pos.z = 0f;
                m_MyScore_Trans.localPosition = SetVec3_Pos;
                SetVec3_Scale.x = 1f;
                SetVec3_Scale.y = 1f;
                SetVec3_Scale.z = 1f;
                m_MyScore_Trans.localScale = SetVec3_Scale;

                if (m_isSlotGame)
                { m_AnimSpeed_Pos = (m_MovePos_Slot - m_MovePos02) / 7; }
                else
                { m_AnimSpeed_Pos = (m_MovePos_Bonus - m_MovePos02) / 7; }

                m_MyScore.alpha = 1f;
                m_SoundMgr.SetAllMusicState("Down");

                if (m_ScoreTimes < 51) { m_Sound = m_SoundMgr.PlaySound_Get(34); }
                else if (m_ScoreTimes < 101) { m_Sound = m_SoundMgr.PlaySound_Get(34); }
                else { m_Sound = m_SoundMgr.PlaySound_Get(34); }
            }
            else if (m_AnimState == "CloseScore")
            { }

            m_ShowUnit = 0;
            m_iTimer = 0;
        }

        public void ShowMoneyEffect()
        {
            m_ShowUnit = 0;
            for (Index_X = 0; Index_X < m_MyScoreNum.Length; Index_X++)
            {
                m_MyScoreNum[Index_X].SetMoneyEffectLoop(false);
                m_MyScoreNum[Index_X].StartMoneyEffect(false);
            }

            m_CoinEffect.PlayParticle(m_ScoreInt, m_ScoreTimes, m_isSlotGame);
            m_AnimState = "CoinEffect";
        }

        private void AnimUnitOver(string _state)
        {
            if (_state == "ShowUp")
            { ShowMoneyEffect(); }
            else if(_state == "Money")
            {  }
        }


    }
}
