/*
 * Keeps a whole-number counter bounded by minValue and maxValue and mirrors each change onto the
 * number label. Callers step it with AddValue and SubValue or set it with SetValue. PlayEffect and
 * StopEffect start and undo a particle burst, two tweens on the label and a sound. HideOrDisplay
 * shows the object only for cutscene names that begin with one of the requiredCutscene prefixes.
 * Deactivating the object, through ResetState or HideOrDisplay, runs OnDisable, which sets the
 * counter to 0 clamped into range and stops every effect.
 */
using CinemaDirector;
using UnityEngine;

namespace Evdevia
{
    public class Hammer : MonoBehaviour
    {
        [SerializeField]
        private UILabel number;
        [SerializeField]
        private ParticleSystem effect;
        [SerializeField]
        private AudioClip effectSound;
        [SerializeField]
        private int maxValue;
        [SerializeField]
        private int minValue;
        [SerializeField]
        private string[] requiredCutscene;

        private int mNumberValue = 0;
        private TweenScale mDisplayEffect;
        private TweenRotation mRotationEffect;
        private TweenScale mScaleEffect;
        private AudioSource mPlayedSound;

        //--------------------------------------------------------------
        // Property
        //--------------------------------------------------------------
        public int Value
        {
            get { return this.mNumberValue; }
        }

        /// <summary>
        /// Uses &gt;= here and &lt;= in IsMinValue, so a value sitting on either bound reports
        /// true; with minValue equal to maxValue both hold at once.
        /// </summary>
        public bool IsMaxValue
        {
            get { return mNumberValue >= maxValue; }
        }

        public bool IsMinValue
        {
            get { return mNumberValue <= minValue; }
        }

        //--------------------------------------------------------------
        // MonoBehaviour
        //--------------------------------------------------------------
        private void Awake()
        {
            this.mDisplayEffect = GetComponent<TweenScale>();
            this.mRotationEffect = number.GetComponent<TweenRotation>();
            this.mScaleEffect = number.GetComponent<TweenScale>();
            this.mNumberValue = 0;
            this.number.text = this.mNumberValue.ToString();
        }

        //--------------------------------------------------------------
        // Public
        //--------------------------------------------------------------
        public void ResetState()
        {
            // Deactivation triggers OnDisable, so this also resets the counter and stops the
            // effects.
            NGUITools.SetActive(this.gameObject, false);
        }

        private void OnEnable()
        {
            this.mDisplayEffect.PlayForward();
            this.mDisplayEffect.ResetToBeginning();
        }

        private void OnDisable()
        {
            // SetValue clamps, so with a minValue of 2 this leaves 2 rather than 0.
            this.SetValue(0);
            this.StopEffect();
        }

        public void HideOrDisplay(string cutsceneName)
        {
            if (ShouldDisplay(cutsceneName))
            {
                NGUITools.SetActive(this.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(this.gameObject, false);
            }
        }

        private bool ShouldDisplay(string cutsceneName)
        {
            // Prefix match: with prefixes {"Boss"} the name "Boss03" shows the hammer, while an
            // empty prefix array hides it for every name.
            for (int i = 0, iLen = requiredCutscene.Length; i < iLen; i++)
            {
                if (cutsceneName.StartsWith(requiredCutscene[i]))
                {
                    return true;
                }
            }

            return false;
        }

        public void PlayEffect()
        {
            this.effect.Play();
            this.mRotationEffect.PlayForward();
            this.mScaleEffect.PlayForward();
            // A previous sound is cut off only if it is still playing this same clip, so repeated
            // hits restart the sound instead of stacking copies.
            if (mPlayedSound != null)
            {
                if (mPlayedSound.isPlaying && mPlayedSound.clip == effectSound)
                {
                    mPlayedSound.Stop();
                }
            }
            mPlayedSound = SoundPlayer.PlaySound(effectSound);
        }

        public void StopEffect()
        {
            // Each tween is rewound and disabled so its next PlayForward starts from the
            // beginning; Clear removes particles already emitted, which Stop alone leaves alive.
            this.mRotationEffect.ResetToBeginning();
            this.mRotationEffect.enabled = false;
            this.mScaleEffect.ResetToBeginning();
            this.mScaleEffect.enabled = false;
            this.effect.Stop();
            this.effect.Clear();
            if (mPlayedSound != null)
            {
                if (mPlayedSound.isPlaying && mPlayedSound.clip == effectSound)
                {
                    mPlayedSound.Stop();
                }
                mPlayedSound = null;
            }
        }

        public void AddValue()
        {
            // Saturates at the bound: with maxValue 5 and a value of 5, AddValue leaves 5 and only
            // rewrites the label.
            this.mNumberValue = Mathf.Min(this.mNumberValue + 1, this.maxValue);
            this.number.text = this.mNumberValue.ToString();
        }

        public void SubValue()
        {
            this.mNumberValue = Mathf.Max(this.mNumberValue - 1, this.minValue);
            this.number.text = this.mNumberValue.ToString();
        }

        public void SetValue(int value)
        {
            this.mNumberValue = Mathf.Clamp(value, minValue, maxValue);
            this.number.text = this.mNumberValue.ToString();
        }
    }
}
