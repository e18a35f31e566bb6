/*
 * Drives the screen transitions into and out of the bonus game. Each Play method starts
 * cross-fades, places or moves the gem-tips panel, fires animator triggers, and then sets
 * m_AniType so that Update counts frames. After a fixed count, Update fires the Animator's "Out"
 * trigger, or for a lucky win runs the finish directly. The finish callback snaps every alpha and
 * the gem-tips position to their final values, returns to eIdle and sets that sequence's
 * completion flag. OnStartInit must run first, because it wires the enter and game-over finish
 * callbacks and sets the normal-game look.
 */
using UnityEngine;

namespace Elveria {
    public class TransformSceneMgr : MonoBehaviour {

        public enum eAniType {
            eIdle,                          // 空闲状态
            eEnterBonusGame,                // 进入奖励游戏动画
            eExitBonusGameGameOver,         // 退出奖励游戏结束动画
            eExitBonusLuckyWin,              // 退出奖励游戏大奖动画
            
        }

        public eAniType m_AniType;

        /// <summary>
        /// Frames counted in the current sequence. Every Play method and finish callback resets it.
        /// </summary>
        private int     m_nTick;
        /// <summary>
        /// Stays 0 while counting toward the sequence's threshold and becomes 1 once the timed step
        /// fires. From then on, Update does nothing until a finish callback sets eIdle.
        /// </summary>
        private int     m_nStep;

#region public member:

        // 背景
        public FadeEffect   m_fadeBGNormalGame;

        // 背景
        public FadeEffect   m_fadeBGBonusGame;

        // 背景前景
        public FadeEffect   m_fadeFGBonusGame;

        // 宝石提示面板
        public FadeEffect   m_fadeGemTips;

        // 宝石提示面板移动
        public MoveEffect   m_moveBonusGemTips;

        // 奖励游戏提示动画
        public Animator     m_aniBonusGame;

        // 游戏结束提示动画
        public Animator     m_aniGameOver;

        // 进入结束奖励游戏阶段的UI行为特效
        public GameObject        m_UIEffect;

        // 进入奖励游戏斜光动画
        public GameObject           m_BonusLight;

        // 进入奖励游戏动画结束时执行的行为
        public BonusGameAnim m_BonusGameAnim;

        // 游戏结束动画结束时执行的行为
        public GameOverAnim m_GameOverAnim;
#endregion
        /// <summary>
        /// Each completion flag is cleared when its sequence starts and set by that sequence's
        /// finish callback. This one starts true, so it reads as finished before any bonus entry.
        /// </summary>
        [HideInInspector]
        public bool m_bIsEnterBonusGameEnd = true;

        [HideInInspector]
        public bool m_bIsExitBonusGameEnd;

        [HideInInspector]
        public bool m_bIsLuckyWinEnd;

        /// <summary>
        /// 宝石提示的初始位置
        /// </summary>
        Vector3 m_vPosGemTipFrom = Vector3.zero;
        /// <summary>
        /// 宝石提示的上边界位置
        /// </summary>
        Vector3 m_vPosGemTipTo  = Vector3.zero;

        public void OnStartInit()
        {
            // These two callbacks are how the enter and game-over sequences return to eIdle, since
            // Update stops acting at step 1.
            m_BonusGameAnim.m_OnEnterBonusGameFinished = onEnterBonusGameFinished;
            m_GameOverAnim.m_OnExitBonusGameFinished = onExitBonusGameFinished;
            m_fadeBGNormalGame.setAlpha(1.0f);

            m_fadeBGBonusGame.setAlpha(0.0f);

            m_fadeFGBonusGame.setAlpha(0.0f);
            m_fadeGemTips.setAlpha(0.0f);

            m_aniBonusGame.gameObject.SetActive(false);
            m_aniGameOver.gameObject.SetActive(false);
            m_UIEffect.SetActive(false);
            m_BonusLight.SetActive(false);

            m_AniType = eAniType.eIdle;
        }

        void Update() {

            if (m_AniType == eAniType.eIdle)
            {
            }
            else if (m_AniType == eAniType.eEnterBonusGame)
            {
                if (m_nStep == 0)
                {

                    // The tick starts at 0, so this fires on the 101st Update after
                    // PlayEnterBonusStart. The game-over and lucky-win branches fire on the 81st
                    // and 31st in the same way.
                    if(m_nTick == 100) {
                        m_nStep = 1;
                        m_nTick = 0;

                        PlayEnterBonusEnd();

                        return;
                    }

                    m_nTick ++;
                }
            }
            else if (m_AniType == eAniType.eExitBonusGameGameOver)
            {
                if (m_nStep == 0)
                {

                    if(m_nTick == 80) {
                        m_nStep = 1;
                        m_nTick = 0;
                        PlayExitBonusGameOverEnd();
                        return;
                    }

                    m_nTick ++;
                }
            }
            else if (m_AniType == eAniType.eExitBonusLuckyWin)
            {
                if (m_nStep == 0)
                {

                    if(m_nTick == 30) {
                        m_nStep = 1;
                        m_nTick = 0;
                        PlayExitBonusLuckyWinEnd();
                        return;
                    }

                    m_nTick ++;
                }

            }
        }

        void onEnterBonusGameFinished(){
            m_aniBonusGame.gameObject.SetActive(false);

            // setAlpha sets the final values directly. It does not stop a fade still running on
            // the same FadeEffect.
            m_fadeBGNormalGame.setAlpha(0.0f);

            m_fadeBGBonusGame.setAlpha(1.0f);

            m_fadeFGBonusGame.setAlpha(1.0f);
            m_fadeGemTips.setAlpha(1.0f);

            // Only y of the gem-tips vectors is ever written, so x and z stay 0. SetPos also
            // cancels any move in progress.
            m_vPosGemTipTo.y = 0.0f;
            m_moveBonusGemTips.SetPos(m_vPosGemTipTo);

            m_AniType = eAniType.eIdle;
            m_nTick = 0;
            m_nStep = 0;

            m_bIsEnterBonusGameEnd = true;
        }

        void onExitBonusGameFinished() {
            m_aniGameOver.gameObject.SetActive(false);

            m_fadeBGNormalGame.setAlpha(1.0f);

            m_fadeBGBonusGame.setAlpha(0.0f);

            m_fadeFGBonusGame.setAlpha(0.0f);
            m_fadeGemTips.setAlpha(0.0f);

            // −80 is where the 20-frame move from PlayExitBonusGameOverStart ends, so the panel
            // finishes there even if that move is still running.
            m_vPosGemTipTo.y = -80.0f;
            m_moveBonusGemTips.SetPos(m_vPosGemTipTo);

            m_AniType = eAniType.eIdle;
            m_nTick = 0;
            m_nStep = 0;

            m_bIsExitBonusGameEnd = true;
        }

        void onLuckyWinFinished() {
   
            m_fadeBGNormalGame.setAlpha(1.0f);

            m_fadeBGBonusGame.setAlpha(0.0f);

            m_fadeFGBonusGame.setAlpha(0.0f);
            m_fadeGemTips.setAlpha(0.0f);

            // This runs on the 31st Update, after the 21-Update move to −80 has finished, and then
            // jumps the panel to −280.
            m_vPosGemTipTo.y = -280.0f;
            m_moveBonusGemTips.SetPos(m_vPosGemTipTo);

            m_AniType = eAniType.eIdle;
            m_nTick = 0;
            m_nStep = 0;

            m_bIsLuckyWinEnd = true;
        }

        public void PlayEnterBonusStart(){

            m_AniType = eAniType.eEnterBonusGame;
            m_nStep = 0;
            m_nTick = 0;

            // Each fade runs over the full range in 10 frames (1→0 or 0→1), so every widget first
            // jumps to its start value.
            m_fadeBGNormalGame.fadeOut(10);

            m_fadeBGBonusGame.fadeIn(10);

            m_fadeFGBonusGame.fadeIn(10);

            m_fadeGemTips.fadeIn(10);
            

            m_vPosGemTipTo.y = 0.0f;
            // Placed at y 0 at once rather than moved.
            m_moveBonusGemTips.SetPos(m_vPosGemTipTo);

            m_aniBonusGame.gameObject.SetActive(true);
            m_aniBonusGame.SetTrigger("StartLoop");
            m_UIEffect.SetActive(true);
            m_BonusLight.SetActive(true);
            
            m_bIsEnterBonusGameEnd = false;
        }

        public void PlayExitBonusGameOverStart()
        {
            m_AniType = eAniType.eExitBonusGameGameOver;
            m_nStep = 0;
            m_nTick = 0;

            // The gem-tips alpha is not faded here; it drops to 0 only in the finish callbacks.
            m_fadeBGNormalGame.fadeIn(10);
            m_fadeBGBonusGame.fadeOut(10);
            m_fadeFGBonusGame.fadeOut(10);

            m_vPosGemTipFrom.y = 0.0f;
            m_vPosGemTipTo.y = -80.0f;

            // 20-frame slide from y 0 down to y −80.
            m_moveBonusGemTips.Play(20, m_vPosGemTipFrom, m_vPosGemTipTo);

            m_aniGameOver.gameObject.SetActive(true);
            m_aniGameOver.SetTrigger("Start");
            // The UI effect and the light are switched off at the start of the exit rather than at
            // its end.
            m_UIEffect.SetActive(false);
            m_BonusLight.SetActive(false);

            m_bIsExitBonusGameEnd = false;
        }

        /// <summary>
        /// Uses no Animator. After 30 counted frames, Update reaches onLuckyWinFinished through
        /// PlayExitBonusLuckyWinEnd.
        /// </summary>
        public void PlayExitBonusLuckyWin()
        {
            m_AniType = eAniType.eExitBonusLuckyWin;
            m_nStep = 0;
            m_nTick = 0;

            m_fadeBGNormalGame.fadeIn(10);
            m_fadeBGBonusGame.fadeOut(10);
            m_fadeFGBonusGame.fadeOut(10);

            m_vPosGemTipFrom.y = 0.0f;
            m_vPosGemTipTo.y = -80.0f;

            m_moveBonusGemTips.Play(20, m_vPosGemTipFrom, m_vPosGemTipTo);

            m_UIEffect.SetActive(false);
            m_BonusLight.SetActive(false);

            // Clears the lucky-win flag, which this path sets when it completes.
            m_bIsLuckyWinEnd = false;
        }
        void PlayEnterBonusEnd() {
            // Only fires the trigger. The return to eIdle waits for BonusGameAnim to call
            // onEnterBonusGameFinished.
            m_aniBonusGame.SetTrigger("Out");
        }

        void PlayExitBonusGameOverEnd() {
            m_aniGameOver.SetTrigger("Out");
        }

        void PlayExitBonusLuckyWinEnd()
        {
            onLuckyWinFinished();
        }
    }
}
