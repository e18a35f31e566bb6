/*
 * Sequences the transitions between the base game and the bonus rounds with a frame-counted state
 * machine and callbacks from two transition animations. SetTransAnim switches the music and starts
 * a transition; Update advances frame timers that start or end the animations' fades;
 * onTransEffectEnd, hooked to both animations in Start, reacts to their end events by moving the
 * state machine on and relaying stage names to m_TransAnimEnd. Score calls are passed straight to
 * ScoreMgr.
 */
using UnityEngine;

namespace Ralmenia
{
    public class TransSceneAnimMgr : MonoBehaviour
    {
        //定義幾個委派
        #region  委派
        //定義一個動畫結束的接口 (delegate)
        public delegate void m_delegate(string _state);
        /// <summary>
        /// Receives stage names: IntoBG_Init once the intro has faded in, IntoBGEnd after it has
        /// faded out, and BGGameOverEnd when returning to the base game.
        /// </summary>
        public m_delegate m_TransAnimEnd;
        #endregion

        #region 動畫狀態機
        //定義場景切換動畫狀態機
        public enum enumTransAnim
        {
            Idle,
            IntoBG_Delay,
            IntoBG_ChangeScene,
            GameOver_ChangeScene
        }
        //指定動畫狀態機
        public enumTransAnim m_eTransAnim;

        #endregion
        //需要操作的UI元件
        //SlotGame的丟給他處理扯畫面放這
        public UIWidget m_SlotGame;
        public UIPanel m_BonusGame;

        //場景切換動畫
        public CAnimationEvent m_IntoBonusGame;
        //主題切換動畫
        public CAnimationEvent m_IntoSuperBonusGame;
        //是否為超級主題
        bool m_isSuperBonus;
        //分數動畫
        public ScoreMgr m_ScoreMgr;

        //計時
        int m_Timer;

        void Start()
        {
            // Both animations share one end handler and are told apart by the state string they
            // report.
            m_IntoBonusGame.m_AnimatorEnd = onTransEffectEnd;
            m_IntoSuperBonusGame.m_AnimatorEnd = onTransEffectEnd;
        }

        void Update()
        {
            switch (m_eTransAnim)
            {
                case enumTransAnim.Idle:
                    break;
                case enumTransAnim.IntoBG_Delay:
                    IntoBG_Delay();
                    break;
                case enumTransAnim.IntoBG_ChangeScene:
                    IntoBG_ChangeScene();
                    break;
                case enumTransAnim.GameOver_ChangeScene:
                    GameOver_ChangeScene();
                    break;
            }
        }

        /// <summary>
        /// 核心動畫更變的地方
        /// </summary>
        /// <param name="_state"></param>
        public void SetTransAnim(string _state)
        {
            //切入主題
            if (_state == "NG_Into_BG")
            {
                // Index_NGBgm is 0 and is passed here as a channel number; channel 0 is where
                // BG_GameOver restarts the base music. The bonus music goes on channel 2, which
                // BG_GameOver fades out.
                GameMain.GetInstance.m_SoundMgr.StopMusic(SoundMgr.Index_NGBgm, false);
                GameMain.GetInstance.m_SoundMgr.PlayMusic(SoundMgr.Index_BGBgm, 2, false);
                GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_BGWord);
                m_IntoBonusGame.gameObject.SetActive(true);
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.IntoBG_Delay;
                m_isSuperBonus = false;
            }
            //切入超級主題
            if (_state == "NG_Into_SuperBG")
            {
                GameMain.GetInstance.m_SoundMgr.StopMusic(SoundMgr.Index_NGBgm, false);
                GameMain.GetInstance.m_SoundMgr.PlayMusic(SoundMgr.Index_SBGBgm, 2, false);
                GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_SBGWord);
                m_IntoSuperBonusGame.gameObject.SetActive(true);
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.IntoBG_Delay;
                m_isSuperBonus = true;
            }
            // Ends the bonus round: fades channel 2 out, sets the fade count to 10, fades the base
            // music in on channel 0 and reports BGGameOverEnd at once through the same handler the
            // animations use.
            if (_state == "BG_GameOver")
            {
                GameMain.GetInstance.m_SoundMgr.StopMusic(2);
                GameMain.GetInstance.m_SoundMgr.SetFadeCount(10);
                GameMain.GetInstance.m_SoundMgr.PlayMusic(SoundMgr.Index_NGBgm, 0, true);
                onTransEffectEnd("GameOverEnd_FadeOut");
            }
        }

        public void SetRunScore(int _ScoreNum, bool _isSlotGame)
        {
            m_ScoreMgr.SetRunScore(_ScoreNum, _isSlotGame);
        }

        public void CloseScore()
        {
            m_ScoreMgr.CloseScoreMgr();
        }

        public void ResetTransSceneMgr()
        {
            m_SlotGame.alpha = 1f;
            m_IntoBonusGame.gameObject.SetActive(false);
            m_IntoSuperBonusGame.gameObject.SetActive(false);
        }

        #region 場景Update區

        private void IntoBG_Delay()
        {
            // Waits 15 frames after the animation is shown before starting its fade; the state
            // then stays Idle until the animation reports IntoBGEnd_FadeIn.
            m_Timer++;
            if (m_Timer == 15)
            {
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.Idle;
                if (m_isSuperBonus)
                {
                    m_IntoSuperBonusGame.StartFadeOut();
                }
                else
                {
                    m_IntoBonusGame.StartFadeOut();
                }
            }
        }

        private void IntoBG_ChangeScene()
        {
            // Holds the faded-in transition for 70 frames before fading it out; IntoBGEnd_FadeOut
            // from the animation finishes the sequence.
            m_Timer++;
            if (m_Timer == 70)
            {
                if (m_isSuperBonus)
                    m_IntoSuperBonusGame.OutFadeOut();
                else
                    m_IntoBonusGame.OutFadeOut();
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.Idle;
            }
        }

        private void GameOver_ChangeScene()
        {
            m_Timer++;
            // Frames 31 to 39 each take 0.1 off the bonus panel's alpha, leaving about 0.1, and
            // frame 40 snaps it to 0.
            if (m_Timer > 30 && m_Timer < 40)
                m_BonusGame.alpha -= 0.1f;
            else if (m_Timer == 40)
            {
                m_BonusGame.alpha = 0f;
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.Idle;
            }
        }
        #endregion

        #region 動畫結束區
        private void onTransEffectEnd(string _state)
        {
            // 進入BG場景動畫結束 切換Slot的畫面
            if (_state == "IntoBGEnd_FadeIn")
            {
                // Listeners are told IntoBG_Init before the 70-frame hold begins.
                TransAnimEnd("IntoBG_Init");
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.IntoBG_ChangeScene;
            }// BG進入動畫結束
            else if (_state == "IntoBGEnd_FadeOut")
            {
                // Both animations are hidden whichever one ran.
                m_IntoBonusGame.gameObject.SetActive(false);
                m_IntoSuperBonusGame.gameObject.SetActive(false);
                TransAnimEnd("IntoBGEnd");
            }
            // 回到遊戲 
            else if (_state == "GameOverEnd_FadeIn")
            {
                // The panel is made fully visible before GameOver_ChangeScene fades it out.
                m_BonusGame.alpha = 1f;
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.GameOver_ChangeScene;
            }// 動畫結束
            else if (_state == "GameOverEnd_FadeOut")
            {
                TransAnimEnd("BGGameOverEnd");
            }
        }
        #endregion

        #region 委派
        private void TransAnimEnd(string _state)
        {
            if (m_TransAnimEnd != null)
                m_TransAnimEnd(_state);
        }
        #endregion
    }
}
