/*
 * Plays one line-win score presentation: runLineScore starts the counter, particles and coin
 * sound, then Update advances a frame-counted step machine through counting, particle flight and
 * settling. At the end it resets its parts and fires the finish callback. init must run first,
 * since it supplies the SoundMgr used by runLineScore and the later steps.
 */
using UnityEngine;
using UnityEngine.UI;
using Public;

namespace Game71
{
	public class ScoreMgr : MonoBehaviour 
	{
		public delegate void RunScoreAniFinish();
		private RunScoreAniFinish Callback = null;

		[SerializeField]
		private CWinShowMgr WinShowMgr;

		[SerializeField]
		private GameRunScore GameRunScore;

		[SerializeField]
		private CParticleEffect ParticleEffect;

		private SoundMgr SoundMgr;

		private bool isRunScore = false;
		public bool IsRunScore
		{
			get{return isRunScore;}
		}

		public void init(Transform GameControlTransform, SoundMgr SoundMgr)
		{
			WinShowMgr.Init(GameControlTransform);
			this.SoundMgr = SoundMgr;
			ParticleEffect.init(SoundMgr);
		}

		public void setScoreAniFinishCallBack(RunScoreAniFinish callback)
		{
			Callback = callback;
		}

		public void showWinScore(long Score, BigWinType type)
		{
			WinShowMgr.FadeIn (5, Score, type);
		}

		public void closeWinScore()
		{
			WinShowMgr.FadeOut (5);
		}

		public void closeRightNow()
		{
			WinShowMgr.SetVisible (false);
		}

		public void runLineScore(long Score)
		{
			GameRunScore.SetScore (Score);
			GameRunScore.StartShow ();
			ParticleEffect.PlayParticle (Score);
			this.SoundMgr.PlaySound (SoundMgr.SoundType.COIN_COLLECT);
			isRunScore = true;
			m_iCountingStep = 1;
		}

		private int Timer = 0;
		private int m_iCountingStep = 0;
		/// <summary>
		/// Timer counts Update calls, so every wait is in frames and restarts from zero on each
		/// step change.
		/// </summary>
		private void Update()
		{
			if( isRunScore == false )
				return;
			
			Timer++;
			
			if( m_iCountingStep == 1 )
				checkRunScoreFinishToNextStep();
			else if( m_iCountingStep == 2 )
				checkMoveTargetToNextStep();
			else if( m_iCountingStep == 3 )
				checkMoveFinishToEnd();
		}

		private void checkRunScoreFinishToNextStep()
		{
			// Step 1 waits at least 60 frames and then for the counter to report its add phase
			// finished.
			if( Timer < 60 )
				return;
			
			if( GameRunScore.IsRunOver_Add() == true )
			{
				GameRunScore.SetScoreMove();

				m_iCountingStep = 2;
				Timer = 0;
			}
		}

		private void checkMoveTargetToNextStep()
		{
			// Timer was reset on entering this step, so it equals 10 exactly once, on the tenth
			// frame.
			if( Timer != 10 )
				return;
			
			this.SoundMgr.PlaySound( SoundMgr.SoundType.COIN_COUNT );
			ParticleEffect.MoveToTarget();

			m_iCountingStep = 3;
			Timer = 0;
		}

		private void checkMoveFinishToEnd()
		{
			if( Timer < 10 )
				return;
			
			if( GameRunScore.IsRunOver_Move() == false )
				return;

			// State is cleared before Callback runs, so the callback may start a new runLineScore
			// at once.
			resetScore();

			Timer = 0;
			m_iCountingStep = 0;
			isRunScore = false;
			if( Callback != null )
				Callback();
		}

		private void resetScore()
		{
			ParticleEffect.Reset();
			GameRunScore.Reset();
		}
	}
}
