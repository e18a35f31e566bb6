/*
 * Runs the animated crossing between the normal game and the bonus game. onStartInit must be
 * called first: it gives the private scene callbacks to the enter and exit animation objects, and
 * from then on those animations drive each step. playEnter activates the enter animation. Its
 * callbacks crossfade the two fade layers and start the bonus particles, then show the magic poll
 * smoke, then hide the normal layer and notify the owner. playExit waits 30 frames in Update
 * before activating the exit animation. The exit animation's callbacks crossfade back, then reset
 * everything and notify the owner.
 */
using UnityEngine;

namespace Galnevik
{
    public class BonusGameTransitionMgr : MonoBehaviour
    {
        public delegate void onFinished();

        /// <summary>
        /// Stored by onStartInit and invoked when the enter animation reports its end; a null value
        /// just skips the notice.
        /// </summary>
        private onFinished m_OnEnterTransitionFinished = null;
        private onFinished m_OnExitTransitionFinished = null;

        public EnterBonusGameAnim m_EnterBonusGameAnim;
        public ExitBonusGameAnim m_ExitBonusGameAnim;
        public BugParticle[] m_BugParticle = new BugParticle[3];
        public ParticleSystem[] m_psBGLightParticle = new ParticleSystem[3];
        public MagicPollSmokeAnim m_MagicPollSmokeAnim;
        public FadeEffect m_fadeBonusGame;
        public FadeEffect m_fadeNormalGame;
        public ParticleSystem[] m_psNormalGameEffect;

        /// <summary>
        /// Stops the bonus particles as soon as the object wakes, so no bonus effects show before a
        /// transition is requested; this needs the particle arrays already filled in the inspector.
        /// </summary>
        void Awake()
        {
            stopParticle();
        }

        /// <summary>
        /// Must run before playEnter or playExit, because the crossfades and completion notices are
        /// only reached through the callbacks handed to the two animation objects here; it ends by
        /// putting everything into the idle normal-game state.
        /// </summary>
        public void onStartInit(onFinished onEnterTransitionFinished, onFinished onExitTransitionFinished)
        {
            m_OnEnterTransitionFinished = onEnterTransitionFinished;
            m_OnExitTransitionFinished = onExitTransitionFinished;
            m_EnterBonusGameAnim.onStartInit(onOpenBonusGameScene, onShowMagicPoll, onEnterBonusGameFinished);
            m_ExitBonusGameAnim.onStartInit(onCloseBonusGameScene, onExitBonusGameFinished);
            init();
        }

		/// <summary>
		/// Idle state: the bonus fade layer is hidden, the normal layer is shown, and both
		/// transition animations are inactive.
		/// </summary>
		public void init()
        {
            reset();
            m_fadeBonusGame.gameObject.SetActive(false);
            m_fadeNormalGame.gameObject.SetActive(true);
            m_EnterBonusGameAnim.setActive(false);
            m_ExitBonusGameAnim.setActive(false);

        }

        /// <summary>
        /// Puts both layers at their resting alpha (bonus 0.01, normal 1), stops the bonus
        /// particles and cancels any pending exit countdown, so a playExit still waiting its 30
        /// frames is dropped.
        /// </summary>
        public void reset()
        {
            m_fadeBonusGame.reset(0.01f);
            m_fadeNormalGame.reset(1);
            stopParticle();
            m_bPlayExit = false;
            m_nTimer = 0;

        }

        /// <summary>
        /// Activating the enter animation is all it takes to start; after that, progress comes
        /// through onOpenBonusGameScene, onShowMagicPoll and onEnterBonusGameFinished.
        /// </summary>
        public void playEnter()
        {
            m_EnterBonusGameAnim.setActive(true);
            m_fadeBonusGame.gameObject.SetActive(true);
        }

        private bool m_bPlayExit = false;
        private int m_nTimer = 0;
        /// <summary>
        /// Only arms a countdown for Update. The normal layer is activated now so that its fade-in
        /// in onCloseBonusGameScene can be seen.
        /// </summary>
        public void playExit()
        {
            m_bPlayExit = true;
            m_nTimer = 0;
            m_fadeNormalGame.gameObject.SetActive(true);
        }

        void Update()
        {
            if (m_bPlayExit)
            {
                // Counts one step per frame while an exit is pending; at exactly 30 the flag is
                // cleared, so the exit animation is activated only once.
                m_nTimer++;
                if (m_nTimer == 30)
                {
                    m_bPlayExit = false;
                    m_nTimer = 0;
                    m_ExitBonusGameAnim.setActive(true);

                }
            }
        }


        private void onOpenBonusGameScene()
        {
            // Crossfade: the bonus layer runs from 0.01 to 1 while the normal layer runs from 1 to
            // 0.01, both with 30 as the first argument, and the bonus particles start at the same
            // moment.
            m_fadeBonusGame.fadeIn(30, 0.01f, 1, null);
            m_fadeNormalGame.fadeOut(30, 1f, 0.01f, null);
            playParticle();
        }

        private void onShowMagicPoll()
        {
            m_MagicPollSmokeAnim.play(MagicPollSmokeAnim.AnimState.eShow);
        }

        private void onEnterBonusGameFinished()
        {
            // The normal layer is deactivated only once the enter animation has ended, since it
            // has faded to 0.01 by then.
            m_EnterBonusGameAnim.setActive(false);
            m_fadeNormalGame.gameObject.SetActive(false);
            if (m_OnEnterTransitionFinished != null)
            {
                m_OnEnterTransitionFinished();
            }
        }



        private void onCloseBonusGameScene()
        {
            // Mirror of onOpenBonusGameScene: the particles stop, and the layers fade back with
            // the same values swapped.
            stopParticle();
            m_fadeBonusGame.fadeOut(30, 1, 0.01f, null);
            m_fadeNormalGame.fadeIn(30, 0.01f, 1f, null);
        }


        private void onExitBonusGameFinished()
        {
            // reset restores the resting alphas before the bonus layer is deactivated, so the next
            // playEnter starts again from 0.01.
            reset();
            m_fadeBonusGame.gameObject.SetActive(false);
            m_ExitBonusGameAnim.setActive(false);
            if (m_OnExitTransitionFinished != null)
            {
                m_OnExitTransitionFinished();
            }
        }

        private void playParticle()
        {
            int i = 0;
            for (i = 0; i < m_BugParticle.Length; i++)
            {
                m_BugParticle[i].play();
            }
            for (i = 0; i < m_psBGLightParticle.Length; i++)
            {
                m_psBGLightParticle[i].Play();
            }
        }

        private void stopParticle()
        {
            int i = 0;
            for (i = 0; i < m_BugParticle.Length; i++)
            {
                m_BugParticle[i].stop();
            }
            for (i = 0; i < m_psBGLightParticle.Length; i++)
            {
                m_psBGLightParticle[i].Stop();
            }
        }


        private void playNormalGameParticle()
        {
            for (int i = 0; i < m_psNormalGameEffect.Length; i++)
            {
                m_psNormalGameEffect[i].gameObject.SetActive(true);
                m_psNormalGameEffect[i].Play();
            }
        }

        private void stopNormalGameParticle()
        {
            for (int i = 0; i < m_psNormalGameEffect.Length; i++)
            {
                m_psNormalGameEffect[i].Stop();
                m_psNormalGameEffect[i].gameObject.SetActive(false);
            }
        }
    }
}
