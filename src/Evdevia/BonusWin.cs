/*
 * Shows a bonus-win counter that appears only during listed cutscenes and counts added amounts up
 * one unit at a time while flashing a light. HideOrDisplay shows the object when the cutscene name
 * starts with a listed prefix. AddValue first settles any running count-up, then starts
 * DoAddValue. mAddValue and mAddValueTask are the state shared by the count-up paths.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Evdevia
{
    public class BonusWin : MonoBehaviour
    {
        [SerializeField] private UILabel number;

        [SerializeField] private UISprite winLight;

        /// <summary>
        /// 會顯示此界面的劇情CGName
        /// </summary>
        [SerializeField] private string[] cutsceneNames;

        private int mNumberValue;
        /// <summary>
        /// Units the running count-up still has to add; 0 when nothing is pending.
        /// </summary>
        private int mAddValue;
        private TweenScale mDisplayEffect;
        /// <summary>
        /// Handle of the running DoAddValue coroutine, or null when idle.
        /// </summary>
        private Coroutine mAddValueTask;

        void Awake()
        {
            mDisplayEffect = GetComponent<TweenScale>();
            mNumberValue = 0;
            mAddValue = 0;
            number.text = mNumberValue.ToString();
            NGUITools.SetActive(winLight.gameObject, false);
        }

        public void ResetState()
        {
            NGUITools.SetActive(gameObject, false);
        }

        void OnEnable()
        {
            mDisplayEffect.PlayForward();
            // Resetting after PlayForward makes the scale tween restart from its beginning each
            // time the panel is enabled.
            mDisplayEffect.ResetToBeginning();
        }

        void OnDisable()
        {
            // Disabling stops any count-up, drops its remainder through SetValue(0), and hides the
            // light.
            if(mAddValueTask != null)
            {
                StopCoroutine(mAddValueTask);
                mAddValueTask = null;
            }
            SetValue(0);
            winLight.alpha = 0f;
            NGUITools.SetActive(winLight.gameObject, false);
        }

        public void HideOrDisplay(string cutsceneName)
        {
            if(ContainsCutscene(cutsceneName))
            {
                NGUITools.SetActive(gameObject, true);
            }
            else
            {
                NGUITools.SetActive(gameObject, false);
            }
        }

        private bool ContainsCutscene(string cutsceneName)
        {
            for(int i = 0, max = cutsceneNames.Length; i < max; ++i)
            {
                // This is a prefix test, so an entry "ch1" matches a cutscene named "ch1_end".
                if(cutsceneName.StartsWith(cutsceneNames[i]))
                {
                    return true;
                }
            }

            return false;
        }

        public void AddValue(int value)
        {
            // For example, if 4 of 10 units are still pending, they are added at once before the
            // new amount starts counting.
            ChangeToFinalValueImmedately();

            // Zero or a negative value only settles the pending count and starts nothing.
            if(value > 0)
            {
                mAddValue = value;
                mAddValueTask = StartCoroutine(DoAddValue());
            }
        }

        public void SetValue(int value)
        {
            if(mAddValueTask != null)
            {
                StopCoroutine(mAddValueTask);
                mAddValueTask = null;
            }
            // Unlike ChangeToFinalValueImmedately, this discards the pending remainder instead of
            // adding it.
            mAddValue = 0;
            winLight.alpha = 0f;
            mNumberValue = value;
            number.text = mNumberValue.ToString();
        }       

        private IEnumerator DoAddValue()
        {
            NGUITools.SetActive(winLight.gameObject, true);
            // Each unit takes two frames, light on then off, so adding 3 takes six frames.
            while(mAddValue > 0)
            {
                mAddValue--;
                mNumberValue++;
                number.text = mNumberValue.ToString();

                winLight.alpha = 1f;
                yield return null;
                winLight.alpha = 0f;
                yield return null;
            }
            NGUITools.SetActive(winLight.gameObject, false);
            mAddValueTask = null;
        }

        private void ChangeToFinalValueImmedately()
        {
            if(mAddValueTask != null)
            {
                StopCoroutine(mAddValueTask);
                mAddValueTask = null;
            }
            winLight.alpha = 0f;

            // mNumberValue already holds the counted units, so only the remainder is added.
            if(mAddValue > 0)
            {
                mNumberValue = mNumberValue + mAddValue;
                mAddValue = 0;
                number.text = mNumberValue.ToString();
            }
        }
    }
}
