/*
 * Switches between the normal game and the free game by cross-fading two FadeEffect layers,
 * toggling the free-game particles and fireworks, and reporting completion through caller
 * callbacks. onStartInit must run first: it stores the two completion callbacks and hands this
 * class's scene, particle and firework handlers to the enter and exit animations, which call them
 * back as they play. playEnter or playExit starts a sequence, and the matching finished handler
 * hides that animation and a fade layer, then invokes the stored callback.
 */
using UnityEngine;


namespace Galnevik
{
	public class FreeGameTransitionMgr : MonoBehaviour 
	{
		public delegate void onFinished();

		private onFinished m_OnEnterTransitionFinished;
		private onFinished m_OnExitTransitionFinished;

		public EnterFreeGameAnim m_EnterFreeGameAnim;
		public ExitFreeGameAnim m_ExitFreeGameAnim;

		public FadeEffect m_fadeFreeGame;
		public FadeEffect m_fadeNormalGame;

		public FreeGameFireworkMgr m_FreeGameFireworkMgr;

		public ParticleSystem[] m_psEffect;
		public Animation[] m_aniEffect;

		public ParticleSystem[] m_psNormalGameEffect;

		void Awake()
		{
			// Stops and deactivates the free-game particles and fireworks as soon as the component
			// wakes.
			stopFreeGameParticle();
		}

		public void onStartInit(onFinished onEnterTransitionFinished, onFinished onExitTransitionFinished)
		{
			m_OnEnterTransitionFinished = onEnterTransitionFinished;
			m_OnExitTransitionFinished = onExitTransitionFinished;

			m_EnterFreeGameAnim.onStartInit(onOpenFreeGameScene, onPlayFreeGameParticle, onStopFirework, onEnterFreeGameFinished);
			m_ExitFreeGameAnim.onStartInit(onCloseFreeGameScene, onExitFreeGameFinished);

			init();
		}

		public void init()
		{
			reset();

			m_fadeFreeGame.gameObject.SetActive(false);
			m_fadeNormalGame.gameObject.SetActive(true);

			m_EnterFreeGameAnim.setActive(false);
			m_ExitFreeGameAnim.setActive(false);
		}

		public void reset()
		{
			m_fadeFreeGame.reset(0.01f);
			m_fadeNormalGame.reset(1.0f);

			stopFreeGameParticle();
		}

		public void playEnter()
		{
			m_EnterFreeGameAnim.setActive(true);
			m_fadeFreeGame.gameObject.SetActive(true);

			// The particle objects are only activated here; they start playing later, when the
			// enter animation calls onPlayFreeGameParticle.
			setFreeGameParticleActive(true);
		}

		public void playExit()
		{
			m_ExitFreeGameAnim.setActive(true);
			m_fadeNormalGame.gameObject.SetActive(true);
		}
				
		public void onOpenFreeGameScene()
		{
			m_fadeFreeGame.fadeIn(30);
			m_fadeNormalGame.fadeOut(30);
		}
		public void onCloseFreeGameScene()
		{
			// Effects are stopped and hidden first, then the two layers fade in the opposite
			// directions to onOpenFreeGameScene.
			stopFreeGameParticle();

			m_fadeFreeGame.fadeOut(30);
			m_fadeNormalGame.fadeIn(30);
		}

		public void onPlayFreeGameParticle()
		{
			playFreeGameParticle();
		}

		void onEnterFreeGameFinished()
		{
			m_EnterFreeGameAnim.setActive(false);
			// The normal layer is switched off only once the enter sequence ends; playExit turns
			// it back on.
			m_fadeNormalGame.gameObject.SetActive(false);

			if(null != m_OnEnterTransitionFinished)
				m_OnEnterTransitionFinished();					
		}

		void onStopFirework()
		{
			stopFreeGameFirework();
		}

		void onExitFreeGameFinished()
		{
			// Returns both fades to the values set by init and stops the particles again, so a
			// later playEnter starts from the same state.
			reset();

			m_fadeFreeGame.gameObject.SetActive(false);

			m_ExitFreeGameAnim.setActive(false);

			if(null != m_OnExitTransitionFinished)
				m_OnExitTransitionFinished();		
		}

		void playFreeGameEffectAnimation()
		{
			for(int i = 0; i < m_aniEffect.Length; ++i)
			{
				bool bRet = m_aniEffect[i].Play();
			}
		}

		void stopFreeGameEffectAnimation()
		{
			for(int i = 0; i < m_aniEffect.Length; ++i)
			{
				m_aniEffect[i].Stop();
			}
		}

		void playFreeGameParticle()
		{
			for(int i = 0; i < m_psEffect.Length; ++i)
			{
				m_psEffect[i].Play();
			}

			playFreeGameFirework();
		}

		void stopFreeGameParticle()
		{
			for(int i = 0; i < m_psEffect.Length; ++i)
			{
				m_psEffect[i].Stop();
			}

			stopFreeGameFirework();

			// Because this also deactivates the objects, playFreeGameParticle alone shows nothing
			// until setFreeGameParticleActive(true) has run, as playEnter does.
			setFreeGameParticleActive(false);
		}

		void setFreeGameParticleActive(bool isEnable)
		{
			for(int i = 0; i < m_psEffect.Length; ++i)
			{
				m_psEffect[i].gameObject.SetActive(isEnable);
			}

			setFreeGameFireworkActive(isEnable);
		}

		void playNormalGameParticle()
		{
			for(int i = 0; i < m_psNormalGameEffect.Length; ++i)
			{
				m_psNormalGameEffect[i].Play();
			}
		}

		void stopNormalGameParticle()
		{
			for(int i = 0; i < m_psNormalGameEffect.Length; ++i)
			{
				m_psNormalGameEffect[i].Stop();
			}
		}

		void setFreeGameFireworkActive(bool isEnable)
		{
			m_FreeGameFireworkMgr.setParticleActive(isEnable);
		}

		void playFreeGameFirework()
		{
			m_FreeGameFireworkMgr.playParticle();
		}

		void stopFreeGameFirework()
		{
			m_FreeGameFireworkMgr.stopParticle();
		}
	}
}
