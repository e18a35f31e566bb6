/*
 * Sequences the free-game transition animations with frame counters. SetTransAnim chooses a
 * sequence and state, Update advances the matching delay method once per frame, and each delay
 * fires animator triggers, sounds and number changes at fixed frame counts before returning to
 * Idle. Animation events from the intro and game-over objects and from the message sprite come
 * back through callbacks wired in Start; these callbacks either move to the next step or pass a
 * finished state to m_TransAnimEnd. m_iFreeGameCnt keeps the count passed in between rounds.
 */
using UnityEngine;

namespace Talvitix
{
    public class TransSceneAnimMgr : MonoBehaviour
    {
        public enum enumTransAnim
        {
            Idle,
            IntoFG_Delay,
            Wait_FGNextRound,
            FGNextRound_Delay,
            GameOver_Delay,
        }

        public delegate void m_delegate(string _state);

        public m_delegate m_TransAnimEnd;
        /// <summary>
        /// Idle does nothing, so a sequence moves on again only through SetTransAnim or an
        /// animation callback.
        /// </summary>
        public enumTransAnim m_eTransAnim;

        [SerializeField]
        Animator m_atorFreeGame = null;
        [SerializeField]
        CAnimationEvent m_IntoFreeGame = null;
        [SerializeField]
        UISprite m_spFreeGameNum = null;
        [SerializeField]
        CAnimationEvent m_FGGameOver = null;
        [SerializeField]
        Animator m_atorGameOver = null;

        public ScoreMgr m_ScoreMgr = null;

        [SerializeField]
        SpriteAnim m_spFGMsgAnim = null;
        bool m_isRunFGMsgEnd;

        int m_iFreeGameCnt;
        /// <summary>
        /// Counts Update calls within the current step; OnFGMsgAnimEnd also resets it, and
        /// FG_Next_Round may preset it to 29.
        /// </summary>
        int m_Timer;

        /// <summary>
        /// Routes both animation-event objects to onTransEffectEnd and the message sprite to
        /// OnFGMsgAnimEnd; these callbacks carry the sequences on between their timed steps.
        /// </summary>
        void Start()
        {
            m_IntoFreeGame.m_AnimatorEnd = onTransEffectEnd;
            m_FGGameOver.m_AnimatorEnd = onTransEffectEnd;
            m_spFGMsgAnim.m_SpriteAnimEnd = OnFGMsgAnimEnd;
        }

        void Update()
        {
            switch(m_eTransAnim)
            {
                case enumTransAnim.Idle:
                    break;
                case enumTransAnim.Wait_FGNextRound:
                    Wait_FGNextRound();
                    break;
                case enumTransAnim.IntoFG_Delay:
                    IntoFG_Delay();
                    break;
                case enumTransAnim.FGNextRound_Delay:
                    FGNextRound_Delay();
                    break;
                case enumTransAnim.GameOver_Delay:
                    GameOver_Delay();
                    break;
            }
        }

        /// <summary>
        /// Unrecognised state strings do nothing. NG_Into_FG starts the intro and shows
        /// _iFreeGameCnt, FG_Next_Round starts a round countdown, and FG_GameOver hides the intro
        /// objects and starts the game-over delay.
        /// </summary>
        public void SetTransAnim(string _state, int _iFreeGameCnt = 0)
        {
            if(_state == "NG_Into_FG")
            {
                GameMain.GetInstance.m_SoundMgr.PlayMusic(SoundMgr.Index_FGBgm, 4, true, 0.0f ,  1.0f);
                GameMain.GetInstance.m_EffectMgr.SetNGAllObjEnabled(false);
                m_spFGMsgAnim.gameObject.SetActive(true);
                m_spFGMsgAnim.PlayAnim(SpriteAnim.enuAnimStep.Idle, false, false, true, 0);
                m_isRunFGMsgEnd = false;
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.IntoFG_Delay;
                m_iFreeGameCnt = _iFreeGameCnt;
                SetFreeGameNumber(m_iFreeGameCnt);

                GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_FGInto);

            }
            else if (_state == "FG_Next_Round")
            {
                // An unchanged count presets the timer to 29, so the next Update reaches 30 and
                // starts the spin at once; otherwise 30 frames pass first. Wait_FGNextRound passes
                // the stored count, so it always takes the shortcut.
                if(m_iFreeGameCnt == _iFreeGameCnt)
                {
                    m_Timer = 29; //已刷新完成直接播動畫
                }
                else
                {
                    m_Timer = 0; 
                }

                m_eTransAnim = enumTransAnim.FGNextRound_Delay;
                m_iFreeGameCnt = _iFreeGameCnt;
                SetFreeGameNumber(m_iFreeGameCnt);
                
            }
            else if (_state == "FG_GameOver")
            {
                GameMain.GetInstance.m_SoundMgr.SetFadeCount(10);

                m_spFGMsgAnim.gameObject.SetActive(false);
                m_IntoFreeGame.gameObject.SetActive(false);
                m_FGGameOver.gameObject.SetActive(true);
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.GameOver_Delay;

                GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_FGGameOver);

            }
        }

        /// <summary>
        /// 設定Free場次
        /// </summary>
        /// <param name="_iNum">Free場次</param>
        public void SetFreeGameNumber(int _iNum)
        {
            //Free場次
            m_spFreeGameNum.spriteName = "num_freegame_" + _iNum;
        }

        /// <summary>
        /// 播放FreeGame開始Free + 全轉 動畫
        /// </summary>
        public void PlayAnimFreeGameStart()
        {
            m_atorFreeGame.SetTrigger("free_end");
        }

        /// <summary>
        /// 播放FreeGameSpin開始
        /// </summary>
        public void PlayAnimFreeGameSpinStart()
        {
            m_atorFreeGame.SetTrigger("spins_start");
        }

        /// <summary>
        /// 播放FreeGameSpin結束
        /// </summary>
        public void PlayAnimFreeGameSpinEnd()
        {
            m_atorFreeGame.SetTrigger("spins_end");
        }


        /// <summary>
        /// 播放GameOver結束動畫
        /// </summary>
        public void PlayAnimGameOverEnd()
        {
            m_atorGameOver.SetTrigger("gameover_end");

            GameMain.GetInstance.m_SoundMgr.SetBGMFade(SoundMgr.enuBGMFadeStep.FadeIn, 3, -1);
        }

        /// <summary>
        /// 設定跑分
        /// </summary>
        /// <param name="_ScoreNum">分數</param>
        /// <param name="_eShowType">類型(NG/FG)</param>
        /// <param name="_iComboNum">連線場次</param>
        public void SetRunScore(int _ScoreNum, ScoreMgr.enumShowType _eShowType, int _iComboNum, bool _isShowCoinEffect)
        {
            m_ScoreMgr.SetRunScore(_ScoreNum, _eShowType, _iComboNum, _isShowCoinEffect);
        }

        public void CloseScore()
        {
            m_ScoreMgr.CloseScoreMgr();
        }

        /// <summary>
        /// 初始状态
        /// </summary>
        public void ResetTransSceneMgr()
        {
            m_IntoFreeGame.gameObject.SetActive(false);
            m_FGGameOver.gameObject.SetActive(false);
        }

        /// <summary>
        /// The timer counts from the start, but OnFGMsgAnimEnd resets it, so the background
        /// animation starts 30 frames and free_end fires 75 frames after the message animation
        /// ends; nothing happens before that end.
        /// </summary>
        void IntoFG_Delay()
        {
            m_Timer++;

            if(m_isRunFGMsgEnd)
            {
                if (m_Timer == 30)
                {
                    GameMain.GetInstance.m_EffectMgr.SetBackGroundAnim(true);
                }
                else if(m_Timer >= 75)
                {
                    m_Timer = 0;
                    m_eTransAnim = enumTransAnim.Idle;
                    PlayAnimFreeGameStart();
                }
            }
        }

        /// <summary>
        /// Entered when the intro word animation ends; after 15 frames it starts the first round
        /// through SetTransAnim with the unchanged count.
        /// </summary>
        void Wait_FGNextRound()
        {
            m_Timer++;

            if (m_Timer >= 15)
            {
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.Idle;
                SetTransAnim("FG_Next_Round", m_iFreeGameCnt);
            }
        }

        /// <summary>
        /// spins_start and its sound come at frame 30, the shown number drops by one at frame 50,
        /// and spins_end fires at frame 80 before going Idle. m_iFreeGameCnt keeps the
        /// undecremented value, so a following FG_Next_Round with one less takes the 30-frame path.
        /// </summary>
        void FGNextRound_Delay()
        {
            m_Timer++;

            if (m_Timer == 30)
            {
                PlayAnimFreeGameSpinStart();
                GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_FGNumber);
            }
            else if (m_Timer == 50)
            {
                SetFreeGameNumber(m_iFreeGameCnt - 1);
            }
            else if (m_Timer >= 80)
            {
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.Idle;
                PlayAnimFreeGameSpinEnd();
            }
        }
        
        /// <summary>
        /// After 60 frames it turns the background animation off and fires gameover_end, which also
        /// fades the music in; the GameOver_End event reports the finish later.
        /// </summary>
        void GameOver_Delay()
        {
            m_Timer++;

            if (m_Timer >= 60)
            {
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.Idle;
                GameMain.GetInstance.m_EffectMgr.SetBackGroundAnim(false);
                PlayAnimGameOverEnd();
            }
        }

        /// <summary>
        /// FreeGameWord_End leads to the 15-frame wait. FreeGameNextRound_End goes to the listener
        /// as FGNextRound_End, and GameOver_End goes out under its own name after the music stops
        /// and the game-over object is hidden. Other strings are ignored.
        /// </summary>
        void onTransEffectEnd(string _state)
        {
            if(_state == "FreeGameWord_End")
            {
                m_eTransAnim = enumTransAnim.Wait_FGNextRound;
                m_Timer = 0;

            }
            else if(_state == "FreeGameNextRound_End")
            {
                TransAnimEnd("FGNextRound_End");
            }
            else if(_state == "GameOver_End")
            {
                GameMain.GetInstance.m_SoundMgr.StopMusic(4, true);
                m_FGGameOver.gameObject.SetActive(false);
                TransAnimEnd("GameOver_End");
            }
        }

        void TransAnimEnd(string _state)
        {
            if (m_TransAnimEnd != null)
            {
                m_TransAnimEnd(_state);
            }
        }

        /// <summary>
        /// _state is not checked: any end of the message animation unblocks IntoFG_Delay and shows
        /// the intro object with its count.
        /// </summary>
        void OnFGMsgAnimEnd(string _state)
        {
            m_isRunFGMsgEnd = true;
            m_Timer = 0;

            //显示FG次数
            m_IntoFreeGame.gameObject.SetActive(true);
        }
    }
}
