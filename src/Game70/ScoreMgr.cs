/*
 * Runs the line-win score sequence over GameRunScore, a particle effect and sounds in three
 * frame-counted phases from Update. runLineScore sets and starts the count, plays particles and a
 * coin sound, and enters phase 1. Phase 1 waits at least 60 frames and for the count to finish,
 * then starts the digit exit. Phase 2 fires the particle move and a second sound ten frames later.
 * Phase 3 waits at least ten more frames and for the exit's end, then resets both effects and
 * calls the finish callback. The win-score methods only pass calls on to WinShowMgr.
 */
using UnityEngine;

namespace Game70 {
    public class ScoreMgr : MonoBehaviour {

        public delegate void RunScoreAniFinish();
        private RunScoreAniFinish Callback;

        [SerializeField]
        private CWinShowMgr WinShowMgr;
        [SerializeField]
        private GameRunScore GameRunScore;
        [SerializeField]
        private CParticleEffect ParticleEffect;

        private SoundMgr SoundMgr;

        /// <summary>
        /// True from runLineScore until the sequence ends; Update does nothing while it is false.
        /// </summary>
        private bool isRunScore = false;
        public bool IsRunScore {
            get { return this.isRunScore; }
        }

        /// <summary>
        /// Frames spent in the current phase. It is zeroed on each phase change and at the end, so
        /// the next run counts from 0.
        /// </summary>
        private int Timer = 0;
        private int m_iCountingStep = 0;

        public void init(Transform GameControlTransform, SoundMgr SoundMgr) {
            WinShowMgr.Init(GameControlTransform);
            this.SoundMgr = SoundMgr;
            ParticleEffect.init(SoundMgr);
        }

        public void setScoreAniFinishCallBack(RunScoreAniFinish callback) {
            this.Callback = callback;
        }

        public void showWinScore(long Score, Public.BigWinType type) {
            WinShowMgr.FadeIn(5, Score, type, null);
        }

        public void closeWinScore() {
            WinShowMgr.FadeOut(5, null);
        }

        public void closeRightNow() {
            WinShowMgr.SetVisible(false);
        }

        public void runLineScore(long Score) {
            this.GameRunScore.SetScore(Score);
            this.GameRunScore.StartShow();
            ParticleEffect.PlayParticle(Score);
            this.SoundMgr.PlaySound(SoundMgr.SoundType.COIN_COLLECT);
            isRunScore = true;
            m_iCountingStep = 1;
        }

        private void Update() {
            if (!isRunScore) {
                return;
            }

            ++Timer;
            if ( m_iCountingStep == 1 ) {
                checkRunScoreFinishToNextStep();
            }
            else if ( m_iCountingStep == 2 ) {
                checkMoveTargetToNextStep();
            }
            else if ( m_iCountingStep == 3 ) {
                checkMoveFinishToEnd();
            }
        }

        private void checkRunScoreFinishToNextStep() {
            if (Timer >= 60) {
                if ( this.GameRunScore.IsRunOver_Add() == true ) {
                    this.GameRunScore.SetScoreMove();
                    m_iCountingStep = 2;
                    Timer = 0;
                }
            }
        }

        private void checkMoveTargetToNextStep() {
            // Timer restarts at 0 on entering this phase and rises by one per frame, so this fires
            // exactly once, on the tenth frame.
            if (Timer == 10) {
                ParticleEffect.MoveToTarget();
                this.SoundMgr.PlaySound(SoundMgr.SoundType.COIN_COUNT);//線獎得分音效
                m_iCountingStep = 3;
                Timer = 0;
            }
        }

        private void checkMoveFinishToEnd() {
            if ( Timer >= 10 ) {
                if (this.GameRunScore.IsRunOver_Move() == true) {
                    resetScore();
                    Timer = 0;
                    m_iCountingStep = 0;
                    // The state is cleared before the callback runs, so the callback can start
                    // another runLineScore.
                    isRunScore = false;
                    if (this.Callback != null) {
                        this.Callback();
                    }
                }
            }
        }

        private void resetScore() {
            ParticleEffect.Reset();
            this.GameRunScore.Reset();
        }
    }
}
