/*
 * Animates a stepped energy bar with three star sprites. Awake finds the children and subscribes
 * OnAniEvent to a CAnimationEvent component added to the "ng_03" Animator. Unless the "ng_03" clip
 * already has events, Awake also adds five named events at fixed times. The Animator runs only
 * between markers: playUp resumes it forward and playDown backward. OnAniEvent disables it again
 * at a marker and shows or hides stars. iCount records how many steps were climbed, capped at 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Selmenex {
	public class CNg_bar : MonoBehaviour {
        UISprite starx2;
        UISprite starx3;
        UISprite starx1;

        Animator energyBar;
        AnimationState m_state;
        UISprite m_sprite;

        bool bUp = false;
        int iCount = 0;
        Vector3 vecScale = new Vector3(0, 0, 0);

        void Awake()
        {
            starx2 = gameObject.transform.Find("starx2").GetComponent<UISprite>();
            starx3 = gameObject.transform.Find("starx3").GetComponent<UISprite>();
            starx1 = gameObject.transform.Find("starx1").GetComponent<UISprite>();

            energyBar = gameObject.transform.Find("ng_03").GetComponent<Animator>();
            energyBar.gameObject.AddComponent<CAnimationEvent>();

            energyBar.GetComponent<CAnimationEvent>().m_funEvent += OnAniEvent;
            energyBar.enabled = false;

            m_sprite = gameObject.transform.Find("ng_03").GetComponent<UISprite>();
            AnimationClip[] ac = energyBar.runtimeAnimatorController.animationClips;
            AnimationClip backclip = null;
            for (int i = 0; i < ac.Length; i++)
            {
                if (ac[i].name == "ng_03")
                {
                    backclip = ac[i];
                    break;
                }
            }

            // The clip is shared through the controller, so a later Awake finds the events already
            // there and does not add duplicates.
            if (backclip.events.Length > 0)
            {
                return;
            }

            // The markers, in clip order, are "1" at 0, "1-1", "2", "2-2" and "3" at 1.
            AnimationEvent aniEvent = new AnimationEvent();
            aniEvent.time = 0.3333f;
            aniEvent.functionName = "onAniEvent";
            aniEvent.stringParameter = "1-1";
            backclip.AddEvent(aniEvent);

            aniEvent = new AnimationEvent();
            aniEvent.time = 0;
            aniEvent.functionName = "onAniEvent";
            aniEvent.stringParameter = "1";
            backclip.AddEvent(aniEvent);

            aniEvent = new AnimationEvent();
            aniEvent.time = 0.533f;
            aniEvent.functionName = "onAniEvent";
            aniEvent.stringParameter = "2";
            backclip.AddEvent(aniEvent);

            aniEvent = new AnimationEvent();
            aniEvent.time = 0.7233f;
            aniEvent.functionName = "onAniEvent";
            aniEvent.stringParameter = "2-2";
            backclip.AddEvent(aniEvent);

            aniEvent = new AnimationEvent();
            aniEvent.time = 1;
            aniEvent.functionName = "onAniEvent";
            aniEvent.stringParameter = "3";
            backclip.AddEvent(aniEvent);
        }

        /// <summary>
        /// Going up, every marker pauses the bar. Going down, only "1" and "2" act, pausing or
        /// hiding stars as the bar runs back.
        /// </summary>
        void OnAniEvent(string name)
        {
            switch (name)
            {
                case "1":
                    if (!bUp)
                    {
                        energyBar.enabled = false;
                        starx1.gameObject.SetActive(false);
                    }
                    break;
                case "1-1":
                    if (bUp)
                    {
                        energyBar.enabled = false;

                        // Pauses, then after a short wait sets the bar sprite's y-scale.
                        StartCoroutine(wait("1-1"));
                    }
                    break;
                case "2":
                    if (bUp)
                    {
                        energyBar.enabled = false;

                        starx2.gameObject.SetActive(true);
                        CSoundManager.GetInstance.PlayFxSound(7);
                    }
                    else
                    {
                        starx2.gameObject.SetActive(false);
                        starx2.transform.localScale = vecScale;
                    }
                    break;
                case "2-2":
                    if (bUp)
                    {
                        energyBar.enabled = false;

                        StartCoroutine(wait("2-2"));
                    }
                    break;
                case "3":
                    if (bUp)
                    {
                        energyBar.enabled = false;
                        starx3.gameObject.SetActive(true);
                        CSoundManager.GetInstance.PlayFxSound(7);
                    }
                    break;
                // An unknown name just pauses the bar.
                default:
                    energyBar.enabled = false;
                    break;
            }
        }

        /// <summary>
        /// The first call, with iCount 0, only shows starx1. Later calls resume the Animator until
        /// the next marker. Example: the call made at iCount 5 enables the Animator, but then hits
        /// the cap and disables it again.
        /// </summary>
        public void playUp()
        {
            bUp = true;
            if (iCount > 0)
            {
                energyBar.enabled = true;

                energyBar.SetFloat("speed", 1.0f);
            }
            else if (iCount == 0)
            {
                starx1.gameObject.SetActive(true);
                CSoundManager.GetInstance.PlayFxSound(7);
            }

            if (iCount > 0) 
            {
                CSoundManager.GetInstance.PlayFxSound(8);
            }

            iCount++;
            if (iCount >= 6) 
            {
                iCount = 5;
                energyBar.enabled = false;
            }
        }

        /// <summary>
        /// Above one step, the bar runs backward through the markers with bUp false; otherwise only
        /// starx1 is hidden. In every case starx3 is hidden and shrunk, and the count restarts at
        /// 0.
        /// </summary>
        public void playDown()
        {
            bUp = false;
            if (iCount > 1)
            {
                energyBar.enabled = true;

                energyBar.SetFloat("speed", -1.0f);
            }
            else if (iCount <= 1)
            {
                starx1.gameObject.SetActive(false);
            }

            starx3.gameObject.SetActive(false);
            // vecScale is all zeros, which collapses the star.
            starx3.transform.localScale = vecScale;
            iCount = 0;
        }

        IEnumerator wait(string name)
        {
            // A delay of 0.01 s.
            float delta = 1.0f / 100;
            yield return new WaitForSeconds(delta);

            if (name == "1-1")
            {
                m_sprite.transform.localScale = new Vector3(1, 0.76f, 1);
            }
            else
            {
                m_sprite.transform.localScale = new Vector3(1, 0.25f, 1);
            }
        }

        /// <summary>
        /// Rebind returns the Animator to its default pose, and all stars are hidden.
        /// </summary>
        public void Bg_bar_Reset()
        {
            bUp = false;
            energyBar.enabled = false;
            energyBar.Rebind();
            starx3.gameObject.SetActive(false);
            starx2.gameObject.SetActive(false);
            starx1.gameObject.SetActive(false);
            iCount = 0;
        }

        /// <summary>
        /// Sets the count without touching the visuals, so the next playUp or playDown acts as if
        /// that many steps were already climbed.
        /// </summary>
        public void setCombo(int count)
        {
            iCount = count;
        }
    }
}
