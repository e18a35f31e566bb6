/*
 * Fades the UIWidget on this object out or in over a fixed number of steps, driven by an outside
 * tick call each frame. Ani1Play fades alpha from 1 to 0 and Ani2Play fades it from 0 to 1. A step
 * happens each time the accumulated frame time passes fRate, and the matching Stop clears the
 * state once the end alpha is reached.
 */
using UnityEngine;

namespace Valravik
{
    public class MainGame : MonoBehaviour
    {
        UIWidget	MainGameScene		= null;

        private	float 			fTimer				= 0.0f;
        /// <summary>
        /// Seconds per step, about 1/30, so fDuration's 10 steps take at least a third of a second.
        /// </summary>
        private	float 			fRate				= 0.033333333f;
        private	float			fTime 				= 0.0f;
        private	float 			fDuration 			= 10.0f;
        [HideInInspector]
        public	bool			m_bAnimationPlay	= false;
        /// <summary>
        /// 0 means idle, 1 fading out, 2 fading in.
        /// </summary>
        private	int				iCurrentAniState 	= 0;
        private	float 			fUpdataClamp		= 0.0f;

        // Use this for initialization
        void Start ()
        {
            // tick uses this widget, so Start must have run before a fade begins.
            MainGameScene	= this.gameObject.GetComponent<UIWidget>();
        }

        public void tick()
        {
            if( true == m_bAnimationPlay ) 
            {
                fTimer += Time.deltaTime;

                if(fTimer > fRate)
                {
                    // Carries the leftover time into the next step. Only one step is taken per
                    // tick, so at low frame rates the fade runs slower than fRate implies.
                    fTimer = (fRate > 0.0f) ? (fTimer - fRate) : 0.0f;
                    if( iCurrentAniState == 0 )
                    {
                        m_bAnimationPlay	= false;
                        return;
                    }
                    else if ( iCurrentAniState == 1 )
                    {
                        fTime++;
                        // With 10 steps, step 5 gives t 0.5 and alpha 0.5. Step 10 gives t 1,
                        // where SmoothStep returns exactly the end value, so the equality check
                        // below ends the fade.
                        fUpdataClamp = Mathf.Clamp01(fTime / fDuration);
                        MainGameScene.alpha = Mathf.SmoothStep(1.0f, 0.0f, fUpdataClamp);

                        if ( MainGameScene.alpha == 0.0f )
                        {
                            Ani1Stop();
                        }
                    }
                    else if ( iCurrentAniState == 2 )
                    {
                        fTime++;
                        fUpdataClamp = Mathf.Clamp01(fTime / fDuration);
                        MainGameScene.alpha = Mathf.SmoothStep(0.0f, 1.0f, fUpdataClamp);

                        if ( MainGameScene.alpha == 1.0f )
                        {
                            Ani2Stop();
                        }
                    }
                }
            }
        }
        #region BaseGame Animation

        public void Ani1Play()
        {
            m_bAnimationPlay	= true;
            fTime				= 0.0f;
            fUpdataClamp		= 0.0f;
            iCurrentAniState	= 1;
        }

        void Ani1Stop()
        {
            fTime				= 0.0f;
            fUpdataClamp		= 0.0f;
            m_bAnimationPlay	= false;
            iCurrentAniState	= 0;
        }

        public void Ani2Play()
        {
            m_bAnimationPlay	= true;
            fTime				= 0.0f;
            fUpdataClamp		= 0.0f;
            iCurrentAniState	= 2;
        }

        void Ani2Stop()
        {
            fTime				= 0.0f;
            fUpdataClamp		= 0.0f;
            m_bAnimationPlay	= false;
            iCurrentAniState	= 0;
        }

        #endregion

        /// <summary>
        /// Only restores full alpha. A fade in progress keeps running and overwrites the alpha on
        /// its next step.
        /// </summary>
        public void Reset()
        {
            MainGameScene.alpha	= 1.0f;
        }
    }
}
