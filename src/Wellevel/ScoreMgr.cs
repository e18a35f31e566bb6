using UnityEngine;

namespace Wellevel
{
    public class ScoreMgr : MonoBehaviour
    {
        public delegate void OnScoreAnimEnd();
        private OnScoreAnimEnd m_ScoreAnimEnd;

        public string m_SpriteName = string.Empty;
        public ShowScoreAnimUnit[] m_MyScoreNum = new ShowScoreAnimUnit[8];
        public Transform m_MyScore_Trans;
        public CParticleEffect m_CoinEffect;

        public float m_SpriteWidth;
        public float m_MovePos_Start;
        public float m_MovePos_End;

        private string m_AnimState = "IDLE";
        private int m_RunCoinTime = 90;

        private int m_ScoreNum;
        private string m_ScoreString = string.Empty;

        private float m_AnimSpeed_Pos;
        private int m_ShowUnit;
        private int m_Tick;

        int index_x;
        int index_Unit;

        Vector3 SetVec3_Pos = Vector3.zero;
        Vector3 SetVec3_Scale = Vector3.zero;


        public void ScoreInit()
        {
            ResetScoreNum();
            m_CoinEffect.CoinInit();
        }


        public void ShowScore( long iScore, long iBet, OnScoreAnimEnd funEnd )
        {
            m_AnimState = "ShowScore";

            m_ScoreNum = (int)iScore;
            m_ScoreString = m_ScoreNum.ToString();
            m_ScoreAnimEnd = funEnd;

            //依據贏分數目來設定特效播放時間
            if ( m_ScoreNum >= 100000 ){
                m_RunCoinTime = 140;
            }
            else if ( m_ScoreNum >= 20000 ) {
                m_RunCoinTime = 110;
            }
            else if ( m_ScoreNum >= 5000 ) {
                m_RunCoinTime = 95;
            }
            else if ( m_ScoreNum >= 500 ) {
                m_RunCoinTime = 85;
            }
            else if ( m_ScoreNum >= 10 ) {
                m_RunCoinTime = 70;
            }
            else {
                m_RunCoinTime = 60;
            }

            //播放硬幣音效
            if(iScore/iBet > 10)
                GameMain.GetInstance.m_SoundMgr.PlaySound((int)ENUM.WAV_INDEX.MONEY_L);
            else
                GameMain.GetInstance.m_SoundMgr.PlaySound((int)ENUM.WAV_INDEX.MONEY_S);

            if (GameMain.GetInstance.GetGameRound == 1)
            {
                //前音效調降
                GameMain.GetInstance.m_SoundMgr.SetMusicVol((int)ENUM.MUSIC_INDEX.BK_NORMAL, 0.5f);

            }
            else
            {
                //免費背景音效調降
                GameMain.GetInstance.m_SoundMgr.SetMusicVol((int)ENUM.MUSIC_INDEX.BK_FREE, 0.5f);
            }

            //設定分數的Sprite
            for ( index_x = 0;index_x < m_MyScoreNum.Length;index_x ++ ) {
                if ( index_x < m_ScoreString.Length ) {
                    //設定位置
                    SetVec3_Pos.x = -m_SpriteWidth * 0.5f * ( m_ScoreString.Length - 1 ) + m_SpriteWidth * index_x;
                    SetVec3_Pos.y = 0;
                    SetVec3_Pos.z = 0;
                    m_MyScoreNum[index_x].transform.localPosition = SetVec3_Pos;
                    //設定圖片
                    m_MyScoreNum[index_x].SpriteName = m_SpriteName + m_ScoreString.Substring( index_x , 1 );
                    //設定顯示
                    m_MyScoreNum[index_x].Alpha = 1.0f;
                    m_MyScoreNum[index_x].ResetValue();
                }
                else {
                    m_MyScoreNum[index_x].Alpha = 0.0f;
                }
            }//for

            //設定起始位置
            SetVec3_Pos.x = 0;
            SetVec3_Pos.y = m_MovePos_Start;
            SetVec3_Pos.z = 0;
            m_MyScore_Trans.localPosition = SetVec3_Pos;
            //設定起始縮放
            SetVec3_Scale.x = 1.0f;
            SetVec3_Scale.y = 1.0f;
            SetVec3_Scale.z = 1.0f;
            m_MyScore_Trans.localScale = SetVec3_Scale;

            m_AnimSpeed_Pos = ( m_MovePos_Start - m_MovePos_End )/7.0f;

            //設定初始要顯示的單位
            m_ShowUnit = 0;
            m_Tick = 0;
        }
        
        private void Update()
        {
            for ( index_Unit = 0 ; index_Unit < m_MyScoreNum.Length ; index_Unit ++ ) {
                m_MyScoreNum[index_Unit].tick();
            }


            m_CoinEffect.tick();

            //動畫處理
            if ( m_AnimState == "IDLE" ) {

            }
            else if ( m_AnimState == "ShowScore" ) {

                if( m_Tick % 3  == 0) {
                    if( m_ShowUnit < m_ScoreString.Length-1 ) {
                        m_MyScoreNum[m_ShowUnit].StartShowScore( null );
                        m_ShowUnit ++;
                    }
                    else if( m_ShowUnit == m_ScoreString.Length-1 ) {
                        m_MyScoreNum[m_ShowUnit].StartShowScore( AnimUnitOver_ShowUp );
                        m_ShowUnit ++;
                        //播放完畢顯示狀態
                        m_Tick = 0;
                        m_AnimState = "IDLE";
                        return;
                    }
                }
                m_Tick ++;
            }
            else if ( m_AnimState == "CoinEffect" ) {

                m_Tick ++;
                if ( m_Tick == 40 ) {

                    //恢復大廳背景聲音
                    if (GameMain.GetInstance.GetGameRound == 1)
                    {
                        //前音效復位
                        GameMain.GetInstance.m_SoundMgr.SetMusicVol((int)ENUM.MUSIC_INDEX.BK_NORMAL, 1.0f);

                    }
                    else
                    {
                        //免費背景音效復位
                        GameMain.GetInstance.m_SoundMgr.SetMusicVol((int)ENUM.MUSIC_INDEX.BK_FREE, 1.0f);
                    }
                }
                else if ( m_Tick == m_RunCoinTime ) {
                    m_Tick = 0;
                    m_AnimState = "IDLE";
                    //銅板移動到目標
                    m_CoinEffect.MoveToTarget();

                    m_AnimState = "CloseScore";
                }            

            }
            else if ( m_AnimState == "CloseScore" ) {
                //==================================================================================
                m_Tick ++;
                if ( m_Tick < 6 ) {
                    SetVec3_Pos.y -= m_AnimSpeed_Pos;
                    m_MyScore_Trans.localPosition = SetVec3_Pos;

                    SetVec3_Scale.x -= 0.15f;
                    SetVec3_Scale.y -= 0.15f;
                    SetVec3_Scale.z -= 0.15f;
                    m_MyScore_Trans.localScale = SetVec3_Scale;
                }
                else {
                    //設定位置
                    SetVec3_Pos.y = m_MovePos_End;
                    m_MyScore_Trans.localPosition = SetVec3_Pos;
                    //設定縮小
                    SetVec3_Scale.x = 0.0f;
                    SetVec3_Scale.y = 0.0f;
                    SetVec3_Scale.z = 0.0f;
                    m_MyScore_Trans.localScale = SetVec3_Scale;

                    m_Tick = 0;
                    m_AnimState = "IDLE";

                    ResetScoreNum();
                    m_CoinEffect.Reset();

                    if( m_ScoreAnimEnd != null ) {
                        m_ScoreAnimEnd();
                    }
                }
                //==================================================================================
            }

        }


        private void ShowMoneyEffect()
        {
            //準備開始播放金錢跳動效果
            m_ShowUnit = 0;
            for ( index_x = 0;index_x < m_MyScoreNum.Length;index_x ++ ) {
                m_MyScoreNum[index_x].StartMoneyEffect( null );
            }

            //播放金幣
            m_CoinEffect.PlayParticle( m_ScoreNum );

            m_AnimState = "CoinEffect";
        }

        private void AnimUnitOver_ShowUp()
        {
            ShowMoneyEffect();
        }

        private void AnimUnitOver_Money()
        {
        }

        private void ResetScoreNum()
        {
            for ( index_x = 0;index_x < m_MyScoreNum.Length;index_x ++ ) {
                m_MyScoreNum[index_x].Alpha = 0.0f;
            }
        }


    }//class
}//namespace
