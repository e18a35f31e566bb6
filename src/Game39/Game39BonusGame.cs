/*
 * Runs the three Game39 bonus sequences (Mary game, free game and mini game) as coroutines on
 * CoroutineMgr, started from flags that the public Start methods set and BonusGameUpdate polls.
 * BonusGameUpdate must keep being called, because it also drives the Mary game, the mini game and
 * the particle effect. Each sequence keeps a wait flag that stays true until its coroutine has
 * finished, so callers can poll GetWaitFreeGameActive or GetWaitMiniGameActive. The mini game
 * coroutine also pauses until MiniGameWildFinished is called from outside. Remaining free spins
 * live in freeSpins, and every change to them is pushed to the freeSpinCount display.
 */
using Utility;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Game39
{
    public class Game39BonusGame : MonoBehaviour
    {

        public MaryGame maryGame;
        public RateAni freeSpinCount;
        public ParticleEffect particleEffect;
        public RunScoreManager runScoreManager;

        /// <summary>
        /// Remaining free spins. SetAddFreeSpins adds to it, SetRemainFreeSpinsCount subtracts from
        /// it and BonusMaryGameReset sets it back to zero.
        /// </summary>
        private Int64 freeSpins;

        public ObjAlphaManager changeMaryGamePageAni;
        public ObjAlphaManager energyAlphaMgr;

        /// <summary>
        /// Set by MaryGameStart or MaryGameContinue and cleared by the next BonusGameUpdate once it
        /// starts MaryGameAniPlay, so one request starts one coroutine.
        /// </summary>
        private bool isRunMaryGameUpdate;
        /// <summary>
        /// Only stored and returned here, through SetMaryGameContinue and GetIsMaryGameContinue.
        /// </summary>
        private bool isMaryGameContinue;

        public UILabel txtFreeSpin;
        public UILabel txtFreeSpinCount;

        public ObjAlphaManager changeFreeGamePageAni;

        /// <summary>
        /// True from FreeGameStart until FreeGameAniPlay has finished fading in the free game page.
        /// </summary>
        private bool isWaitFreeGameActive;
        private bool isRunFreeGameUpdate;

        public Animator freeGameWild;
        public ParticleSystem firefly;

        public Animator miniGameWild;

        public MiniGame miniGame;
        /// <summary>
        /// True from MiniGameStart until the very end of MiniGameAniPlay, after its resets.
        /// </summary>
        private bool isWaitMiniGameActive;
        private bool isRunMiniGameUpdate;

        private Int64 stopIndexL;
        private Int64 stopIndexR;
        /// <summary>
        /// Chooses the payout formula in MiniGameAniPlay: 0 adds the two stop indexes, 1 multiplies
        /// them.
        /// </summary>
        private Int32 sign;

        public ObjAlphaManager changeMiniGamePageAni;

        public Animation clockAniL;
        public Animation clockAniR;
        public Animation signAni;

        /// <summary>
        /// Set from outside through MiniGameWildFinished. MiniGameAniPlay waits for it, and only
        /// MiniGameReset clears it.
        /// </summary>
        private bool isMiniGameWildFinished;
        /// <summary>
        /// Set through FreeGameWildFinished and cleared at the end of FreeGameAniPlay.
        /// </summary>
        private bool isFreeGameWildFinished;

        public void Init()
        {
            maryGame.Init();
            miniGame.Init();
            freeSpinCount.SetNum(0);
        }
        /// <summary>
        /// Ticks the child games and the particle effect, then starts one coroutine for each
        /// pending run flag. Each flag is cleared in the same call, so the next call does not start
        /// a second copy.
        /// </summary>
        public void BonusGameUpdate()
        {
            maryGame.MaryGameUpdate();
            miniGame.MiniGameUpdate();

            particleEffect.tick();
            
            if (isRunMaryGameUpdate)
            {
                Coroutine co = CoroutineMgr.GetInstance.StartCoroutine(MaryGameAniPlay());
                isRunMaryGameUpdate = false;
            }

            if (isRunFreeGameUpdate)
            {
                Coroutine co = CoroutineMgr.GetInstance.StartCoroutine(FreeGameAniPlay());
                isRunFreeGameUpdate = false;
            }
            
            if (isRunMiniGameUpdate)
            {
                CoroutineMgr.GetInstance.StartCoroutine(MiniGameAniPlay());
                isRunMiniGameUpdate = false;
            }
        }

        public void MaryGameStart()
        {
            // Loads fresh Mary game data before raising the run flag. MaryGameContinue raises the
            // flag without loading, so it replays the sequence on the data already set.
            maryGame.SetMaryGameData(Game39Main.GetInstance.GetMaryGameData());
            isRunMaryGameUpdate = true;
        }

        public void MaryGameContinue()
        {
            isRunMaryGameUpdate = true;
        }

        /// <summary>
        /// Fades in the Mary page and the energy display, then waits 1.5 s so the fade can play
        /// before the main game widgets are hidden and the Mary game itself starts.
        /// </summary>
        IEnumerator MaryGameAniPlay()
        {
            Game39Main.GetInstance.FreeGamePageEffectIsPlay(true);

            maryGame.PeterBloodAniPlay();
            changeMaryGamePageAni.FadeInPlay(null);
            energyAlphaMgr.FadeInPlay(null);

            yield return new WaitForSeconds(1.5f);

            Game39Main.GetInstance.SetMainGameWidgetShow(false);
            maryGame.MaryGameStart();

            yield break;
        }

        public void BonusGameStop()
        {
            Game39Main.GetInstance.GameEndActive();
        }

        /// <summary>
        /// Besides resetting the Mary game and zeroing the spin count, clears the free game wait
        /// flag so a caller polling GetWaitFreeGameActive is no longer held.
        /// </summary>
        public void BonusMaryGameReset()
        {
            maryGame.Reset();

            freeSpins = 0;
            freeSpinCount.Reset();
            freeSpinCount.SetNum(freeSpins);

            isWaitFreeGameActive = false;

        }

        public void SetAddFreeSpins(Int64 times)
        {
            freeSpins += times;
            freeSpinCount.SetNum(freeSpins);
        }

        public Int64 GetRemainFreeSpinsCount()
        {
            return freeSpins;
        }

        /// <summary>
        /// Subtracts from the remaining count; for example 10 remaining with times 1 leaves 9,
        /// which is shown at once.
        /// </summary>
        public void SetRemainFreeSpinsCount(Int32 times)
        {
            freeSpins -= times;
            freeSpinCount.SetNum(freeSpins);
        }

        public void SetMaryGameContinue(bool isContinue)
        {
            isMaryGameContinue = isContinue;
        }

        public bool GetIsMaryGameContinue()
        {
            return isMaryGameContinue;
        }

        /// <summary>
        /// Shows or hides the wild object and turns its Animator on or off together.
        /// </summary>
        public void MiniGameWildIsPlay(bool isPlay)
        {
            miniGameWild.gameObject.SetActive(isPlay);
            miniGameWild.enabled = isPlay;
        }

        public void MiniGameWildFinished()
        {
            isMiniGameWildFinished = true;
        }

        public bool MiniGameWildIsFinished()
        {
            return isMiniGameWildFinished;
        }

        /// <summary>
        /// Copies the two stop indexes and the sign from the mission and raises both flags. The
        /// wait flag stays up for the whole sequence, while the run flag lasts only until the next
        /// BonusGameUpdate.
        /// </summary>
        public void MiniGameStart(MiniGameMission miniGameMissionValue)
        {
            stopIndexL = miniGameMissionValue.rateValue1;
            stopIndexR = miniGameMissionValue.rateValue2;
            sign = miniGameMissionValue.sign;
            isWaitMiniGameActive = true;
            isRunMiniGameUpdate = true;
        }

        /// <summary>
        /// Each step waits for the previous animation by polling in short intervals: wild flash,
        /// page fade-in, clocks in, arrows spin, numbers and sign, payout count-up and move, clocks
        /// out, page fade-out, and finally the flag clear and resets.
        /// </summary>
        IEnumerator MiniGameAniPlay()
        {
            MiniGameWildIsPlay(true);
            AudioSource audioSourceWild = SoundManager.GetInstance.PlayOnce((Int32)SoundEffect.ClockFlash);

            // The wild stays on screen for 2 s before the exit trigger is set.
            yield return new WaitForSeconds(2f);

            miniGameWild.SetTrigger("tMiniGameOut");

            // Stays here until MiniGameWildFinished is called.
            while (!MiniGameWildIsFinished())
            {
                yield return new WaitForSeconds(0.01f);
            }

            changeMiniGamePageAni.FadeInPlay(null);

            while (changeMiniGamePageAni.GetFadeInIsPlay()) yield return new WaitForSeconds(0.01f);

            AudioSource audioSourceMiniGame = SoundManager.GetInstance.PlayOnce((Int32)SoundEffect.ClockRun1);
            // Both clocks start their entry animations together; the loops below wait until both
            // have stopped.
            bool isClockLIdle = clockAniL.Play("compass(R)_in");
            bool isClockRIdle = clockAniR.Play("compass(B)_in");

            while (clockAniL.isPlaying) yield return new WaitForSeconds(0.01f);
            while (clockAniR.isPlaying) yield return new WaitForSeconds(0.01f);

            yield return new WaitForSeconds(0.5f);

            // The left arrow starts first and the right one 0.3 s later, each spinning to its own
            // stop index.
            miniGame.arrowLAni.ArrowAniPlay(stopIndexL, true);

            yield return new WaitForSeconds(0.3f);

            miniGame.arrowRAni.ArrowAniPlay(stopIndexR, false);

            while (!miniGame.arrowLAni.ArrowAniFinish()) yield return new WaitForSeconds(0.005f);
            while (!miniGame.arrowRAni.ArrowAniFinish()) yield return new WaitForSeconds(0.005f);

            // Shows each stop index as a number on its clock while the arrows fade out.
            miniGame.clockNumAniL.FadeInPlay(stopIndexL);
            miniGame.clockNumAniR.FadeInPlay(stopIndexR);

            AudioSource audioSourceClock = SoundManager.GetInstance.PlayOnce((Int32)SoundEffect.ClockStop);

            miniGame.ArrowFadeOutPlay();

            while (miniGame.clockNumAniL.GetFadeInIsPlay()) yield return new WaitForSeconds(0.01f);
            while (miniGame.clockNumAniR.GetFadeInIsPlay()) yield return new WaitForSeconds(0.01f);
            while (miniGame.ArrowLGetFadeOutIsPlay()) yield return new WaitForSeconds(0.01f);
            while (miniGame.ArrowRGetFadeOutIsPlay()) yield return new WaitForSeconds(0.01f);

            miniGame.signAni.SignAniPlay(sign);
            SoundManager.GetInstance.PlayOnce((Int32)SoundEffect.Scene34);

            while (!miniGame.signAni.SignAniFinish()) yield return new WaitForSeconds(0.01f);

            // Payout from the stop indexes and the total bet. For example, with left 3, right 4
            // and bet 100, sign 0 gives (3+4)*100 = 700 and sign 1 gives 3*4*100 = 1200. Any other
            // sign leaves 0.
            Int64 addValue = 0;

            if (sign == 0)
            {
                addValue = (stopIndexL + stopIndexR) * Game39Main.GetInstance.GetTotalBetValue();
            }
            else if (sign == 1)
            {
                addValue = stopIndexL * stopIndexR * Game39Main.GetInstance.GetTotalBetValue();
            }

            miniGame.ClockNumBigAniLIsPlay();
            miniGame.ClockNumBigAniRIsPlay();

            AudioSource audioSoundMiniGameScore = SoundManager.GetInstance.PlayOnce((Int32)SoundEffect.BaseCountUp01);
            miniGame.SignBigAniIsPlay();

            while (miniGame.ClockNumBigAniLIsFinished()) yield return new WaitForSeconds(0.01f);
            while (miniGame.ClockNumBigAniRIsFinished()) yield return new WaitForSeconds(0.01f);
            while (miniGame.SignBigAniIsFinished()) yield return new WaitForSeconds(0.01f);

            // The count-up display and the particles are both given the payout, so the amount
            // shown matches the amount added to the total score.
            runScoreManager.SetScore(addValue);
            runScoreManager.StartShow();
            particleEffect.PlayParticle(addValue);
            SoundManager.GetInstance.PlayOnce((Int32)SoundEffect.Scene39_BaseCountUpEnd);


            while (!runScoreManager.IsRunOver_Add()) yield return new WaitForSeconds(0.01f);

            yield return new WaitForSeconds(0.5f);

            runScoreManager.SetScoreMove();
            particleEffect.MoveToTarget();

            // The payout is added to the total score as soon as the move animation starts, not
            // after it ends.
            Game39Main.GetInstance.AddTotalScore(addValue);

            while (!runScoreManager.IsRunOver_Move()) yield return new WaitForSeconds(0.01f);

            // Restores arrow alpha and hides the clock numbers so the next round starts from a
            // clean view.
            miniGame.ArrowSetAlpha(1f);
            miniGame.clockNumAniL.NumIsActive(false);
            miniGame.clockNumAniR.NumIsActive(false);

            AudioSource audioSourceMiniGameEnd = SoundManager.GetInstance.PlayOnce((Int32)SoundEffect.ClockEnd);
            // Clocks and sign play their exit animations together; the loops wait for all three.
            bool isClockLOutEnd = clockAniL.Play("compass(R)_out");
            bool isClockROutEnd = clockAniR.Play("compass(B)_out");
            bool isSignOutEnd = signAni.Play("X_out");

            while (clockAniL.isPlaying) yield return new WaitForSeconds(0.01f);
            while (clockAniR.isPlaying) yield return new WaitForSeconds(0.01f);
            while (signAni.isPlaying) yield return new WaitForSeconds(0.01f);

            changeMiniGamePageAni.FadeOutPlay(null);

            while (changeMiniGamePageAni.GetFadeOutIsPlay()) yield return new WaitForSeconds(0.01f);

            // Cleared only after the page has faded out, so a caller polling GetWaitMiniGameActive
            // sees the mini game as active until it has fully left the screen.
            isWaitMiniGameActive = false;
            runScoreManager.Reset();
            particleEffect.Reset();
            yield break;
        }

        public bool GetWaitMiniGameActive()
        {
            return isWaitMiniGameActive;
        }

        /// <summary>
        /// True only between MiniGameStart and the next BonusGameUpdate, which clears the run flag.
        /// </summary>
        public bool MiniGameStop()
        {
            return isRunMiniGameUpdate;
        }

        /// <summary>
        /// Clears the mission values and the wild finished flag, and puts arrows, numbers and the
        /// wild back to their hidden state for the next mini game.
        /// </summary>
        public void MiniGameReset()
        {

            stopIndexL = 0;
            stopIndexR = 0;
            sign = 0;
            miniGame.Reset();
            miniGame.arrowLAni.SetClockNumAlpha0();
            miniGame.arrowRAni.SetClockNumAlpha0();
            miniGame.clockNumAniL.Reset();
            miniGame.clockNumAniR.Reset();
            MiniGameWildIsPlay(false);
            isMiniGameWildFinished = false;
        }

        /// <summary>
        /// Shows or hides the free game wild and its Animator together. Showing it plays the entry
        /// state and starts the firefly particles; hiding it only stops the particles.
        /// </summary>
        public void FreeGameWildIsPlay(bool isPlay)
        {
            freeGameWild.gameObject.SetActive(isPlay);
            freeGameWild.enabled = isPlay;

            if (isPlay)
            {
                freeGameWild.Play("freegame_in");
                firefly.Play();
            }
            else
            {
                firefly.Stop();
            }
        }

        public void FreeGameWildFinished()
        {
            isFreeGameWildFinished = true;
        }

        public bool FreeGameWildIsFinished()
        {
            return isFreeGameWildFinished;
        }

        public void FreeGameStart()
        {
            isWaitFreeGameActive = true;
            isRunFreeGameUpdate = true;
        }

        /// <summary>
        /// Makes the free spin labels visible and fades in the free game page. Once that fade ends
        /// it fades out the Mary page, then clears the wait flag and the wild finished flag.
        /// </summary>
        IEnumerator FreeGameAniPlay()
        {
            bool isPeterAniIdle = Game39Main.GetInstance.peter.Play();

            txtFreeSpinCount.alpha = 1f;
            txtFreeSpin.alpha = 1f;

            changeFreeGamePageAni.FadeInPlay(null);

            Game39Main.GetInstance.SetBottomEffectDepth(true);

            while (changeFreeGamePageAni.GetFadeInIsPlay())
            {
                yield return new WaitForSeconds(0.01f);
            }

            changeMaryGamePageAni.FadeOutPlay(null);

            isWaitFreeGameActive = false;
            isFreeGameWildFinished = false;
            yield break;
        }
        public bool GetWaitFreeGameActive()
        {
            return isWaitFreeGameActive;
        }
        /// <summary>
        /// Hides the free spin labels that FreeGameAniPlay made visible.
        /// </summary>
        public void FreeGameStop()
        {
            txtFreeSpinCount.alpha = 0f;
            txtFreeSpin.alpha = 0f;
        }
    }
}
