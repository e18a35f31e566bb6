/*
 * Runs the frame-counted screen changes between the normal slot game, the free game and the bonus
 * game, plus the win-score count-up with its coin effect. SetTransAnim starts a change by showing
 * an EffectEvent and switching music. That effect reports back through onTransEffectEnd, which
 * picks a state in m_eTransAnim, and Update then calls that state's method once per frame to
 * cross-fade widget alphas over m_TranAnimTime frames; milestones go out as strings through
 * m_TransAnimEnd. Scores go from SetRunScore to RunScore or RunScoreLion, then RunScoreDelay,
 * which moves and clears the coins and fires m_ScoreAnimEnd. All states share m_Timer and
 * m_eTransAnim, so starting one replaces whatever was running.
 */
using UnityEngine;

namespace Game54 {

    public class TransSceneAnimMgr : MonoBehaviour {

        /// <summary>
        /// Receives the milestone strings sent by TransAnimEnd: NormalIntoFree_SetIcon,
        /// NormalIntoFree, FreeIntoNormal_SetIcon, FreeIntoNormal, NormalIntoBonus_SetInit,
        /// NormalIntoBonus, BonusIntoNormal and FreeGameStartRoll.
        /// </summary>
        public delegate void m_delegate(string _state);
        public m_delegate m_TransAnimEnd;

        /// <summary>
        /// Called with the full score once RunScoreDelay finishes; it may be left null.
        /// </summary>
        public delegate void m_delegateScore(int _score);
        public m_delegateScore m_ScoreAnimEnd;

        /// <summary>
        /// Selects which step method Update runs each frame; Idle runs none.
        /// </summary>
        public enum enumTransAnim {
            Idle = 0,
            NormalIntoFree = 1,
            FreeIntoNormal = 2,
            NormalIntoBonus = 3,
            BonusIntoNormal = 4,
            RunScore = 5,
            RunScoreLion = 6,
            RunScoreDelay = 7,
        }

        public enumTransAnim m_eTransAnim;

        /// Basic UI  ------------

        public UIWidget m_SlotGame;

        public UIWidget m_BG_NormalGame;

        public UIWidget m_Top_NormalGame;

        public UIWidget m_BG_FreeGame;

        public UIWidget m_Top_FreeGame;

        public EffectEvent m_IntoFreeGame;

        public FreeSpinRoundMgr m_FreeSpinRound;

        public FreeGame_BkgFX m_FG_BkgFX;

        public FG_FrameLightAnim m_FG_FrameLightAnim;

        public FG_ShowingNum m_FG_ShowingNum;

        public UIWidget m_SlotFake;

        /// <summary>
        /// Length of every cross-fade in frames; m_AnimSpeed is its reciprocal, 1 / 10 = 0.1 alpha
        /// per frame.
        /// </summary>
        private int m_TranAnimTime = 10;

        private float m_AnimSpeed;
        /// --------------------



        /// BonusGame UI ------------
        public UIWidget m_BonusGame;

        public EffectEvent m_IntoBonusGame;

        public EffectEvent m_GameOver;
        /// -------------------------

        /// RunScore UI

        public CParticleEffect m_CoinEffect;

        public UIWidget m_ScoreWidget;

        /// <summary>
        /// Digit sprites, left to right. There must be at least as many as the longest score has
        /// digits, since SetScoreNum indexes one per digit.
        /// </summary>
        public UISprite[] m_ScoreNum;

        public UISprite m_ScoreX2;

        /// ------

        public string m_ScoreSprName = string.Empty;

        private string m_strScore = string.Empty;

        /// <summary>
        /// Shared position for the digit layout; SetRunScore sets y to 0 in the slot game or 36
        /// elsewhere, and x is recomputed per digit.
        /// </summary>
        private Vector3 SetPos = new Vector3(0, 0, 0);

        private Vector3 SetScale = new Vector3(0, 0, 0);

        private int m_TotalScore;

        public int m_ScoreWidth;

        /// <summary>
        /// Displayed value during the count-up, kept as a float for SmoothDamp.
        /// </summary>
        private float m_tempScore;

        /// <summary>
        /// SmoothDamp smoothing time: larger values slow the count-up.
        /// </summary>
        public float m_RunSpeed;

        /// <summary>
        /// SmoothDamp's velocity, carried between frames and zeroed by each SetRunScore so a new
        /// count starts from rest.
        /// </summary>
        private float fVelocity = 0.0f;

        private int RunCoinTime;

        /// <summary>
        /// Frames RunScoreDelay waits before flying the coins: index 0 for totals under 10, 1 for
        /// totals under 20000, 2 otherwise, so the array needs at least three entries.
        /// </summary>
        public int[] CoinTime;

        private int m_Timer;

        private int index_x;

        /// <summary>
        /// Routes the end events of both intro effects, the game-over effect and the free-spin
        /// round display into this manager.
        /// </summary>
        private void Start() {
            m_IntoFreeGame.m_EffectEnd = onTransEffectEnd;
            m_IntoBonusGame.m_EffectEnd = onTransEffectEnd;
            m_GameOver.m_EffectEnd = onTransEffectEnd;
            m_FreeSpinRound.m_FreeSpinRoundEnd = onFreeSpinRoundEnd;
        }

        private void Update() {
            switch (m_eTransAnim) {
                case enumTransAnim.NormalIntoFree:
                    NormalIntoFree();
                    break;
                case enumTransAnim.FreeIntoNormal:
                    FreeIntoNormal();
                    break;
                case enumTransAnim.NormalIntoBonus:
                    NormalIntoBonus();
                    break;
                case enumTransAnim.BonusIntoNormal:
                    BonusIntoNormal();
                    break;
                case enumTransAnim.RunScore:
                    RunScore();
                    break;
                case enumTransAnim.RunScoreLion:
                    RunScoreLion();
                    break;
                case enumTransAnim.RunScoreDelay:
                    RunScoreDelay();
                    break;
            }
        }

        /// <summary>
        /// Unknown strings do nothing. Music uses one channel per game (normal 0, free 1, bonus 2),
        /// and each is stopped at once before the next starts. The bonus exit takes two calls:
        /// Step1 shows game over and stops the bonus music, and Step2 starts the cross-fade back
        /// and fades the normal music in.
        /// </summary>
        public void SetTransAnim(string _state) {
            if (_state == "NormalIntoFree") {
                m_IntoFreeGame.gameObject.SetActive(true);
                GameMain.GetInstance.m_SoundMgr.StopMusic(0, false);
                GameMain.GetInstance.m_SoundMgr.PlayMusic(1, 1, false);
                GameMain.GetInstance.m_SoundMgr.PlaySound(15);
            } else if (_state == "FreeIntoNormal") {
                m_GameOver.SetGameOverState("FreeGame");
                m_GameOver.gameObject.SetActive(true);
                GameMain.GetInstance.m_SoundMgr.StopMusic(1, false);
                GameMain.GetInstance.m_SoundMgr.PlayMusic(0, 0, false);
                GameMain.GetInstance.m_SoundMgr.PlaySound(53);
            } else if (_state == "NormalIntoBonus") {
                m_IntoBonusGame.gameObject.SetActive(true);
                GameMain.GetInstance.m_SoundMgr.StopMusic(0, false);
                GameMain.GetInstance.m_SoundMgr.PlayMusic(2, 2, false);
                GameMain.GetInstance.m_SoundMgr.PlaySound(19);
            } else if (_state == "BonusIntoNormal_Step1") {
                m_GameOver.SetGameOverState("BonusGame");
                m_GameOver.gameObject.SetActive(true);
                GameMain.GetInstance.m_SoundMgr.StopMusic(2, false);
                GameMain.GetInstance.m_SoundMgr.PlaySound(24);
            } else if (_state == "BonusIntoNormal_Step2") {
                // Step2 starts BonusIntoNormal directly rather than through an effect callback.
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.BonusIntoNormal;
                m_AnimSpeed = 1 / (float)m_TranAnimTime;

                // The slot layer starts fully hidden because BonusIntoNormal only adds alpha to
                // it.
                m_SlotGame.alpha = 0;
                m_GameOver.StartFadeOut();

                GameMain.GetInstance.m_SoundMgr.SetFadeCount(m_TranAnimTime);
                GameMain.GetInstance.m_SoundMgr.PlayMusic(0, 0, true);
            }
        }

        /// <summary>
        /// The free-spin sound plays on every call, even for an unrecognised state.
        /// </summary>
        public void SetFreeGameRoundAnim(string _state, int _freeGameNum = -1) {
            if (_state == "ShowFreeGameRound_FirstInto") {
                m_FreeSpinRound.ShowFreeSpinRound(false, _freeGameNum);
                m_FG_ShowingNum.SetFG_Num(_freeGameNum);
                m_FG_ShowingNum.StartShining();
            } else if (_state == "ShowFreeGameRound_Playing") {
                m_FreeSpinRound.ShowFreeSpinRound(false, _freeGameNum);
            } else if (_state == "AddFreeGameRound") {
                m_FreeSpinRound.ShowFreeSpinRound(true, _freeGameNum);
            }
            GameMain.GetInstance.m_SoundMgr.PlaySound(16);
        }

        public void SetFG_ShowingRoundNum(int _num) {
            m_FG_ShowingNum.SetFG_Num(_num);
        }


        /// <summary>
        /// _isLion picks the two-stage reveal that shows half the score with the x2 mark before the
        /// full amount; otherwise the score counts up from 0 while the coins play.
        /// </summary>
        public void SetRunScore(int _ScoreNum, bool _isSlotGame, bool _isLion = false) {
            m_TotalScore = _ScoreNum;
            fVelocity = 0;

            if (_isSlotGame) {
                SetPos.y = 0;
            } else {
                SetPos.y = 36;
            }
            SetPos.x = 0;

            if (!_isLion) {
                m_tempScore = 0;
                m_CoinEffect.PlayParticle(_ScoreNum, _isSlotGame);
                m_eTransAnim = enumTransAnim.RunScore;
            } else {
                // The widget starts at scale 0 so RunScoreLion can grow it in 0.2 steps.
                SetScale.x = 0;
                SetScale.y = 0;
                SetScale.z = 0;
                m_ScoreWidget.transform.localScale = SetScale;
                // Integer halving: a total of 101 first shows 50.
                SetScoreNum(m_TotalScore / 2);
                m_ScoreX2.alpha = 1;
                m_eTransAnim = enumTransAnim.RunScoreLion;
            }

            // RunScore never advances m_Timer, so this zero is where RunScoreDelay starts
            // counting.
            m_Timer = 0;
        }

        /// <summary>
        /// Hides every digit and the x2 mark but leaves the widget alpha at 1 for the next score.
        /// </summary>
        public void CloseScore() {
            m_ScoreWidget.alpha = 1;
            for (index_x = 0; index_x < m_ScoreNum.Length; index_x++) {
                m_ScoreNum[index_x].alpha = 0;
            }
            m_ScoreX2.alpha = 0;
        }

        /// <summary>
        /// Restores the normal-game look and shuts every transition effect and the score;
        /// m_eTransAnim is left unchanged, so a running step keeps going.
        /// </summary>
        public void ResetTransSceneMgr() {
            m_SlotGame.alpha = 1;
            m_BonusGame.alpha = 0;

            m_BG_NormalGame.alpha = 1;
            m_Top_NormalGame.alpha = 1;

            m_BG_FreeGame.alpha = 0;
            m_Top_FreeGame.alpha = 0;

            m_SlotFake.alpha = 0;
            m_IntoFreeGame.gameObject.SetActive(false);
            m_IntoBonusGame.gameObject.SetActive(false);
            m_GameOver.gameObject.SetActive(false);
            m_FreeSpinRound.ResetFreeSpinRound();
            m_FG_BkgFX.ResetFG_BkgFx();
            m_FG_FrameLightAnim.CloseFG_FrameLight();
            m_FG_ShowingNum.ResetFG_ShowingNum();
            CloseScore();
        }
#region PRIVATE FUNCTION

        /// <summary>
        /// Lays the digits out centred on x 0. With m_ScoreWidth 40, four digits give count 1 and
        /// adjust 20, so x = -40 - 20 + i * 40, giving -60, -20, 20 and 60. Three digits give count
        /// 1 and adjust 0, so -40, 0 and 40.
        /// </summary>
        void SetScoreNum(int _ScoreNum) {
            m_strScore = _ScoreNum.ToString();

            int AdjPos = GetScoreAdjust(m_strScore.Length);
            for (index_x = 0; index_x < m_strScore.Length; index_x++) {
                SetPos.x = -1 * GetScoreCount(m_strScore.Length) * m_ScoreWidth - AdjPos + index_x * m_ScoreWidth;
                m_ScoreNum[index_x].transform.localPosition = SetPos;
                m_ScoreNum[index_x].spriteName = m_ScoreSprName + m_strScore[index_x];
                m_ScoreNum[index_x].alpha = 1;
            }

            // Hides sprites left over from a longer earlier value.
            for (index_x = m_strScore.Length; index_x < m_ScoreNum.Length; index_x++) {
                m_ScoreNum[index_x].alpha = 0;
            }
        }


        /// <summary>
        /// Frames 1 to 9 move the alphas by 0.1 each. Frame 10 snaps them to exact values and tells
        /// listeners to set icons. Frame 15 ends the state and starts the free-game background, the
        /// frame light and the intro fade-out.
        /// </summary>
        void NormalIntoFree() {
            m_Timer++;
            if (m_Timer < m_TranAnimTime) {
                m_BG_NormalGame.alpha -= m_AnimSpeed;
                m_Top_NormalGame.alpha -= m_AnimSpeed;

                m_Top_FreeGame.alpha += m_AnimSpeed;

                m_SlotFake.alpha += m_AnimSpeed;
            } else if (m_Timer == m_TranAnimTime) {
                m_BG_NormalGame.alpha = 0;
                m_Top_NormalGame.alpha = 0;

                m_Top_FreeGame.alpha = 1;
                TransAnimEnd("NormalIntoFree_SetIcon");

                m_SlotFake.alpha = 0;
            } else if (m_Timer == (m_TranAnimTime + 5)) {
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.Idle;
                m_FG_BkgFX.BkgFx_Show();
                m_FG_FrameLightAnim.StartPlayFG_FrameLight();
                m_IntoFreeGame.StartFadeOut();
            }
        }

        /// <summary>
        /// Mirror of NormalIntoFree: the normal background, already at alpha 1 and depth -1, shows
        /// through as the free layers fade, and frame 15 reports FreeIntoNormal.
        /// </summary>
        void FreeIntoNormal() {
            m_Timer++;
            if (m_Timer < m_TranAnimTime) {
                m_BG_FreeGame.alpha -= m_AnimSpeed;
                m_Top_FreeGame.alpha -= m_AnimSpeed;

                m_Top_NormalGame.alpha += m_AnimSpeed;

                m_SlotFake.alpha += m_AnimSpeed;
            } else if (m_Timer == m_TranAnimTime) {
                m_BG_FreeGame.alpha = 0;
                m_Top_FreeGame.alpha = 0;

                m_Top_NormalGame.alpha = 1;
                TransAnimEnd("FreeIntoNormal_SetIcon");

                m_SlotFake.alpha = 0;
            } else if (m_Timer == (m_TranAnimTime + 5)) {
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.Idle;
                TransAnimEnd("FreeIntoNormal");
            }
        }

        /// <summary>
        /// Cross-fades from slot to bonus in 10 frames, then ends and fades out the bonus intro
        /// effect.
        /// </summary>
        void NormalIntoBonus() {
            m_Timer++;
            if (m_Timer < m_TranAnimTime) {
                m_SlotGame.alpha -= m_AnimSpeed;
                m_BonusGame.alpha += m_AnimSpeed;
            } else if (m_Timer == m_TranAnimTime) {
                m_SlotGame.alpha = 0;
                m_BonusGame.alpha = 1;

                m_Timer = 0;
                m_eTransAnim = enumTransAnim.Idle;
                m_IntoBonusGame.StartFadeOut();
            }
        }

        /// <summary>
        /// Reverse of NormalIntoBonus; reports BonusIntoNormal when the slot layer is back at alpha
        /// 1.
        /// </summary>
        void BonusIntoNormal() {
            m_Timer++;
            if (m_Timer < m_TranAnimTime) {
                m_BonusGame.alpha -= m_AnimSpeed;
                m_SlotGame.alpha += m_AnimSpeed;
            } else if (m_Timer == m_TranAnimTime) {
                m_BonusGame.alpha = 0;
                m_SlotGame.alpha = 1;

                m_Timer = 0;
                m_eTransAnim = enumTransAnim.Idle;
                TransAnimEnd("BonusIntoNormal");
            }
        }

        /// <summary>
        /// Counts toward m_TotalScore with SmoothDamp, which only nears its target. The count
        /// therefore stops once the remaining gap is within GetScoreArea and then shows the exact
        /// total.
        /// </summary>
        void RunScore() {
            m_tempScore = Mathf.SmoothDamp(m_tempScore, m_TotalScore, ref fVelocity, m_RunSpeed);
            SetScoreNum(Mathf.FloorToInt(m_tempScore));

            // For 12345 the window is 40, so the snap happens once the shown value reaches 12305.
            if ((m_TotalScore - (int)m_tempScore) <= GetScoreArea(m_TotalScore)) {
                SetScoreNum(m_TotalScore);
                m_eTransAnim = enumTransAnim.RunScoreDelay;
                if (m_TotalScore < 10)
                    RunCoinTime = CoinTime[0];
                else if (m_TotalScore < 20000)
                    RunCoinTime = CoinTime[1];
                else
                    RunCoinTime = CoinTime[2];
            }
        }

        /// <summary>
        /// Frames 1 to 5 grow the half score in 0.2 steps to scale 1, raising alpha by 0.2 per
        /// frame, and frames 6 to 25 hold it. Frames 26 and 27 grow it to 1.4 and fade it. Frame 28
        /// swaps to the full total at scale 1.6 and alpha 0 and starts the coins. Frame 29 shrinks
        /// it by 0.3 to 1.3 and brightens it. Frame 30 settles at scale 1 and hands over to
        /// RunScoreDelay with m_Timer at 0.
        /// </summary>
        void RunScoreLion() {
            m_Timer++;
            if (m_Timer <= 5) {
                SetScale.x += 0.2f;
                SetScale.y += 0.2f;
                m_ScoreWidget.transform.localScale = SetScale;

                m_ScoreWidget.alpha += 0.2f;
            } else if (m_Timer > 25 && m_Timer < 28) {
                SetScale.x += 0.2f;
                SetScale.y += 0.2f;
                m_ScoreWidget.transform.localScale = SetScale;

                m_ScoreWidget.alpha -= 0.35f;
            } else if (m_Timer == 28) {
                SetScale.x = 1.6f;
                SetScale.y = 1.6f;
                m_ScoreWidget.transform.localScale = SetScale;

                m_ScoreWidget.alpha = 0;
                m_ScoreX2.alpha = 0;

                // Here the coins always use the non-slot height, whatever _isSlotGame was in
                // SetRunScore.
                m_CoinEffect.PlayParticle(m_TotalScore, false);
                SetScoreNum(m_TotalScore);

            } else if (m_Timer > 28 && m_Timer < 30) {
                SetScale.x -= (0.6f / 2);
                SetScale.y -= (0.6f / 2);
                m_ScoreWidget.transform.localScale = SetScale;

                m_ScoreWidget.alpha += 0.5f;
            } else if (m_Timer == 30) {
                SetScale.x = 1f;
                SetScale.y = 1f;
                m_ScoreWidget.transform.localScale = SetScale;

                m_ScoreWidget.alpha = 1;

                m_Timer = 0;
                m_eTransAnim = enumTransAnim.RunScoreDelay;
                if (m_TotalScore < 10)
                    RunCoinTime = CoinTime[0];
                else if (m_TotalScore < 20000)
                    RunCoinTime = CoinTime[1];
                else
                    RunCoinTime = CoinTime[2];
            }
        }

        /// <summary>
        /// At RunCoinTime the coins fly to their target. Seven frames later they are hidden, the
        /// state goes Idle and the score listener gets the total.
        /// </summary>
        void RunScoreDelay() {
            m_Timer++;
            if (m_Timer == RunCoinTime) {
                m_CoinEffect.MoveToTarget();
            } else if (m_Timer == (RunCoinTime + 7)) {
                m_CoinEffect.Reset();
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.Idle;
                if (m_ScoreAnimEnd != null)
                    m_ScoreAnimEnd(m_TotalScore);
            }
        }

        /// <summary>
        /// Only the rolling state of the free-spin round display is forwarded, as
        /// FreeGameStartRoll.
        /// </summary>
        void onFreeSpinRoundEnd(string _state) {
            if (_state == "Round_Rolling") {
                TransAnimEnd("FreeGameStartRoll");
            }
        }

        /// <summary>
        /// Each intro and game-over effect reports a FadeIn end, which starts the matching
        /// cross-fade, and a FadeOut end, which hides the effect. For the free game, the incoming
        /// background is made opaque at depth -1, behind the outgoing one, so it appears as that
        /// one fades; the FadeOut end puts its depth back to 0. BonusGameOver_FadeIn starts
        /// nothing, since SetTransAnim's Step2 begins that fade.
        /// </summary>
        void onTransEffectEnd(string _state) {
            if (_state == "IntoFreeGameEnd_FadeIn") {
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.NormalIntoFree;
                m_AnimSpeed = 1 / (float)m_TranAnimTime;

                m_SlotFake.alpha = 0;

                m_BG_FreeGame.alpha = 1;
                m_BG_FreeGame.depth = -1;
                m_Top_FreeGame.alpha = 0;
            } else if (_state == "IntoFreeGameEnd_FadeOut") {
                m_BG_FreeGame.depth = 0;
                m_IntoFreeGame.gameObject.SetActive(false);
                TransAnimEnd("NormalIntoFree");
            } else if (_state == "FreeGameOver_FadeIn") {
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.FreeIntoNormal;
                m_AnimSpeed = 1 / (float)m_TranAnimTime;

                m_BG_NormalGame.alpha = 1;

                m_SlotFake.alpha = 0;

                m_BG_NormalGame.depth = -1;
                m_Top_NormalGame.alpha = 0;

                // The free-game background effects close over the same frame count as the
                // cross-fade.
                m_FG_BkgFX.BkgFx_Close(m_TranAnimTime);
                m_GameOver.StartFadeOut();

            } else if (_state == "FreeGameOver_FadeOut") {
                m_BG_NormalGame.depth = 0;
                m_FG_FrameLightAnim.CloseFG_FrameLight();
                m_FG_ShowingNum.ResetFG_ShowingNum();
                m_GameOver.gameObject.SetActive(false);
            } else if (_state == "IntoBonusGameEnd_FadeIn") {
                m_Timer = 0;
                m_eTransAnim = enumTransAnim.NormalIntoBonus;
                m_AnimSpeed = 1 / (float)m_TranAnimTime;

                // The bonus layer starts at 0 because NormalIntoBonus only adds to it, and
                // listeners get NormalIntoBonus_SetInit before the fade runs.
                m_BonusGame.alpha = 0;
                TransAnimEnd("NormalIntoBonus_SetInit");
            } else if (_state == "IntoBonusGameEnd_FadeOut") {
                m_IntoBonusGame.gameObject.SetActive(false);
                TransAnimEnd("NormalIntoBonus");
            } else if (_state == "BonusGameOver_FadeIn") {

            } else if (_state == "BonusGameOver_FadeOut") {
                m_GameOver.gameObject.SetActive(false);
            }
        }

        void TransAnimEnd(string _state) {
            if (m_TransAnimEnd != null)
                m_TransAnimEnd(_state);
        }

        /// <summary>
        /// Counts the digits left of centre: odd lengths centre a digit on 0, and even lengths have
        /// one fewer, with GetScoreAdjust adding the half-width gap. Length 5 gives 2; length 4
        /// gives 1.
        /// </summary>
        int GetScoreCount(int _ScoreLength) {
            if ((_ScoreLength % 2) == 0) {
                return (_ScoreLength / 2) - 1;
            }
            return _ScoreLength / 2;
        }

        int GetScoreAdjust(int _ScoreLength) {
            if ((_ScoreLength % 2) == 0) {
                return m_ScoreWidth / 2;
            }
            return 0;
        }


        /// <summary>
        /// Gives the gap at which RunScore stops counting: 12345 gives 40, 50 gives 2 and 5 gives
        /// 1.
        /// </summary>
        int GetScoreArea(int _ScoreNum) {
            if (_ScoreNum >= 100000000) {
                return 60;
            }
            else if (_ScoreNum >= 100000) {
                return 50;
            }
            else if (_ScoreNum >= 10000) {
                return 40;
            }
            else if (_ScoreNum >= 1000) {
                return 30;
            }
            else if (_ScoreNum >= 100) {
                return 20;
            }
            else if (_ScoreNum >= 10) {
                return 2;
            }
            return 1;
        }
#endregion
    }
}//namespace Game54
