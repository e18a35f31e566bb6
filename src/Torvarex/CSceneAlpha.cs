/*
 * Cross-fades the normal game, its window frame and the bonus scene with NGUI TweenAlpha
 * components, and toggles a fog overlay. Start configures all three tweens as disabled one-shot
 * linear fades and takes the frame tween from AniPanel/Windows_Frame. PlayNorToBonusGame fades the
 * normal game and frame out over 1 second, and PlayBonusScene fades the bonus scene in over 0.3
 * seconds. PlayBonusToNorGame reverses all three over 1.5 seconds. Each play method sets from, to
 * and duration before ResetToBeginning, so a fade starts from its own fixed value rather than the
 * current alpha.
 */
using UnityEngine;

namespace Torvarex
{
    public class CSceneAlpha : MonoBehaviour
    {
        public TweenAlpha m_Game;
        public TweenAlpha m_BonusGame;
        TweenAlpha m_NorFrame;
        public UIWidget m_SceneSmoke;
        Animator m_SmokeAni;
        // Start is called before the first frame update
        void Start()
        {
            // m_Game.from is not set here, so it keeps its Inspector value until a play method
            // assigns it.
            m_Game.to = 1;
            m_Game.duration = 1.0f;
            m_Game.enabled = false;
            m_Game.style = UITweener.Style.Once;
            m_Game.method = UITweener.Method.Linear;
            m_Game.ResetToBeginning();
            m_Game.SetOnFinished(OnFinish);

            m_BonusGame.from = 0;
            // Both ends are 0 here; PlayBonusScene and PlayBonusToNorGame set the real bounds
            // before playing.
            m_BonusGame.to = 0;
            m_BonusGame.duration = 1.0f;
            m_BonusGame.enabled = false;
            m_BonusGame.style = UITweener.Style.Once;
            m_BonusGame.method = UITweener.Method.Linear;
            m_BonusGame.ResetToBeginning();
            m_BonusGame.SetOnFinished(OnBonusFinish);

            m_NorFrame = transform.Find("AniPanel/Windows_Frame").GetComponent<TweenAlpha>();
            m_NorFrame.to = 1;
            m_NorFrame.duration = 1.0f;
            m_NorFrame.enabled = false;
            m_NorFrame.style = UITweener.Style.Once;
            m_NorFrame.method = UITweener.Method.Linear;
            m_NorFrame.ResetToBeginning();
            m_NorFrame.SetOnFinished(OnFrameFinish);

            m_SmokeAni = m_SceneSmoke.transform.Find("Fog").GetComponent<Animator>();
            m_SceneSmoke.gameObject.SetActive(false);
        }

        public void PlayBonusToNorGame()
        {
            m_Game.from = 0;
            m_Game.to = 1;
            m_Game.duration = 1.5f;
            m_Game.enabled = true;
            m_Game.style = UITweener.Style.Once;
            m_Game.method = UITweener.Method.Linear;
            m_Game.ResetToBeginning();

            m_NorFrame.from = 0;
            m_NorFrame.to = 1;
            m_NorFrame.duration = 1.5f;
            m_NorFrame.enabled = true;
            m_NorFrame.style = UITweener.Style.Once;
            m_NorFrame.method = UITweener.Method.Linear;
            m_NorFrame.ResetToBeginning();

            m_BonusGame.from = 1;
            m_BonusGame.to = 0;
            m_BonusGame.duration = 1.5f;
            m_BonusGame.enabled = true;
            m_BonusGame.style = UITweener.Style.Once;
            m_BonusGame.method = UITweener.Method.Linear;
            m_BonusGame.ResetToBeginning();
        }

        /// <summary>
        /// The bonus scene tween is not started here; PlayBonusScene fades it in separately.
        /// </summary>
        public void PlayNorToBonusGame()
        {
            m_Game.from = 1;
            m_Game.to = 0;
            m_Game.duration = 1;
            m_Game.enabled = true;
            m_Game.style = UITweener.Style.Once;
            m_Game.method = UITweener.Method.Linear;
            m_Game.ResetToBeginning();

            m_NorFrame.from = 1;
            m_NorFrame.to = 0;
            m_NorFrame.duration = 1;
            m_NorFrame.enabled = true;
            m_NorFrame.style = UITweener.Style.Once;
            m_NorFrame.method = UITweener.Method.Linear;
            m_NorFrame.ResetToBeginning();
        }
        
        void OnFinish()
        {
            // Copies the end value into from, for example 0 after a fade out. The play methods
            // overwrite from before each fade.
            m_Game.SetStartToCurrentValue();
        }

        public  void PlayBonusScene()
        {
            m_BonusGame.from = 0;
            m_BonusGame.to = 1;
            m_BonusGame.duration = 0.3f;
            m_BonusGame.enabled = true;
            m_BonusGame.style = UITweener.Style.Once;
            m_BonusGame.method = UITweener.Method.Linear;
            m_BonusGame.ResetToBeginning();
        }

        void OnBonusFinish()
        {
            m_BonusGame.SetStartToCurrentValue();
        }

        void OnFrameFinish()
        {

        }

        /// <summary>
        /// Shows or hides the whole fog overlay; Start leaves it hidden.
        /// </summary>
        public void setSmoke(bool b)
        {
            m_SceneSmoke.gameObject.SetActive(b);

        }
        public void PlaySmokeAni()
        {
            // Sends only the "fog_end" trigger to the Fog animator; whether the fog is shown at
            // all is up to setSmoke.
            m_SmokeAni.SetTrigger("fog_end");
        }
    }
}
