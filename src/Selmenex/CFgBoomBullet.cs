/*
 * Plays a bullet-and-explosion effect followed by a grid of fish-net sprites. PlayTween slides the
 * bullet from x -450 to x 60. When the tween finishes, the boom animation starts and Update ticks
 * it each frame, while a separate frame counter hides the bullet and returns it to its start
 * point. When the animation reports it is done, OnFinish shows nets from a fixed mask through
 * PlayFishNet. Start must run before any public call, because it looks up the tween, the animation
 * and all 20 net sprites by child path.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Selmenex
{
    public class CFgBoomBullet : MonoBehaviour
    {
        /// <summary>
        /// Rest position the bullet returns to after a shot. z is 0 because it is built from a
        /// Vector2.
        /// </summary>
        Vector3 originalVec = new Vector2(-450, -15);

        List<UISprite> m_FishNet;

        TweenPosition m_tween;
        CAnimate m_Boom;

        /// <summary>
        /// While true, Update advances the boom animation. OnFinish clears it.
        /// </summary>
        bool bStart = false;


        /// <summary>
        /// Set by PlayBoom so that Update counts frames in m_iTick.
        /// </summary>
        private bool m_bAlpha = false;
        int m_iTick = 0;

        // Use this for initialization
        void Start()
        {
            m_tween = base.gameObject.GetComponentInChildren<TweenPosition>();
            m_tween.enabled = false;
            m_tween.SetOnFinished(OnTweenFinish);

            UIWidget widget = base.gameObject.transform.Find("BoomWidget").GetComponent<UIWidget>();

            // Frame names run from fg_boom_fish_effect_0000 to fg_boom_fish_effect_0029, with the
            // number padded to four digits.
            string[] aryStr = new string[30];
            for (int i = 0; i < 30; i++)
            {
                aryStr[i] = "fg_boom_fish_effect_" + i.ToString("0000");
            }

            UISprite sBoom = widget.transform.Find("Boom").GetComponent<UISprite>();
            m_Boom = sBoom.GetComponent<CAnimate>();
            m_Boom.m_funFinish += OnFinish;
            m_Boom.bMakePixelPerfect = false;
            m_Boom.setInitAnimate(sBoom, false, 1, 2, 30);
            m_Boom.setPicStr(aryStr);
            m_Boom.stop();

            m_FishNet = new List<UISprite>();
            // Nets are indexed 0 to 19 by child name and start hidden. PlayFishNet,
            // PlayFreeFishNet and StopFishNet all use this index.
            for (int i = 0; i < 20; i++)
            {
                UISprite s = base.gameObject.transform.Find("fg_bullet_catch/bullet catch_" + i).GetComponent<UISprite>();
                s.gameObject.SetActive(false);
                m_FishNet.Add(s);
            }
        }

        public void PlayTween()
        {
            m_tween.gameObject.SetActive(true);
            m_tween.from = new Vector3(-450, -15, 0);
            m_tween.to = new Vector3(60, -15, 0);
            m_tween.duration = 0.5f;
            m_tween.enabled = false;
            m_tween.style = UITweener.Style.Once;
            m_tween.method = UITweener.Method.EaseIn;
            m_tween.ResetToBeginning();
            m_tween.PlayForward();
        }

        /// <summary>
        /// Setting both start and end to the current position keeps the bullet where it arrived, so
        /// the reset does not move it back before the boom plays.
        /// </summary>
        void OnTweenFinish()
        {           
            m_tween.SetStartToCurrentValue();
            m_tween.SetEndToCurrentValue();
            m_tween.ResetToBeginning();
            PlayBoom();
        }

        /// <summary>
        /// Reached through m_Boom.m_funFinish. It stops Update from ticking the animation, then
        /// shows the nets marked true in a fixed 20-entry mask.
        /// </summary>
        void OnFinish(int index)
        {
            bStart = false;

            List<bool> aryB = new List<bool>() { true, true, true, false
                                                    , true, true, false, true
                                                    , true, true, true, true
                                                    , false, true, true, false
                                                    , true, true, false, true};

            PlayFishNet(aryB);
        }


        void PlayBoom()
        {
            m_iTick = 0;
            bStart = true;
            m_bAlpha = true;
            m_Boom.play();
        }

        /// <summary>
        /// Plays sound 28 once, then shows net i wherever ary[i] is true. Nets already visible stay
        /// on. ary needs at least 20 entries.
        /// </summary>
        public void PlayFishNet(List<bool> ary)
        {
            CSoundManager.GetInstance.PlayFxSound(28);
            for (int i = 0; i < m_FishNet.Count; i++)
            {
                if (ary[i])
                {
                    m_FishNet[i].gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 魚網盒動畫
        /// </summary>
        /// <param name="ary">Ary.</param>
        public void PlayFreeFishNet(List<int> ary)
        {        
            // Each entry is a net index and must be in 0 to 19. Nets not listed keep their current
            // state.
            for (int i = 0; i < ary.Count; i++)
            {
                m_FishNet[ary[i]].gameObject.SetActive(true);
            }
        }

        public void StopFishNet()
        {
            for (int i = 0; i < m_FishNet.Count; i++)
            {
                m_FishNet[i].gameObject.SetActive(false);
            }
        }


        void Update()
        {
            if (bStart)
            {
                m_Boom.tick();
            }

            if (m_bAlpha)
            {
                m_iTick++;
                // The bullet stays visible for the first 10 frames of the boom. Then it is hidden
                // and moved back to originalVec, so the next PlayTween starts from rest.
                if (m_iTick == 11)
                {
                    m_bAlpha = false;
                    m_tween.gameObject.SetActive(false);
                    m_tween.gameObject.transform.localPosition = originalVec;
                }
            }
        }
    }
}
