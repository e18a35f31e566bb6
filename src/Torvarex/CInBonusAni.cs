/*
 * Drives the intro into the bonus game with steps counted in Update frames: a message that ends
 * after 15 frames, a background fade in or out, and a rock sequence followed by the small dragon.
 * PlayInBonusAlpha starts the message. When the message count reaches 15, onMsgOver marks the
 * intro as ended and calls OnBonusMsgEnd on GameRoot's game object. PlayFadeInBg, PlayFadeOutBg
 * and playRockAni start the other steps. Finish hides the dragons and background, and raises
 * m_FUNOVER only if the message has already ended. The message countdown and the fades share
 * alphaTick, which only the fade methods reset to 0.
 */
using System.Collections;
using System.Collections.Generic;
using Torvarex;
using UnityEngine;

namespace Torvarex
{
    public class CInBonusAni : MonoBehaviour
    {
        public delegate void FUNDEF_InBonus();
        /// <summary>
        /// Raised by Finish, and only when m_bInBonusEnd is set, that is, after the message
        /// countdown has reached 15.
        /// </summary>
        public event FUNDEF_InBonus m_FUNOVER;

        /// <summary>
        /// Length of a fade in Update frames, not seconds. PlayFadeInBg sets it to 15 and
        /// PlayFadeOutBg to 7, so any Inspector value is replaced whenever a fade starts.
        /// </summary>
        public float alphaDuration = 15;
        UIWidget BonusGameMSg;
        UIWidget Dragon_small;
        UIWidget Dragon_big;
        UISprite bg;
        CRockAni m_RockAni;
        bool bPlay;
        float iTick;
        bool IsbPlayMsg;
        /// <summary>
        /// 1 means fading in, 2 means fading out and 0 means idle; Update ignores any other value.
        /// </summary>
        int iAlphaState;
        bool IsbPlay;
        float alphaTick;
        float alphaClamp;
        bool m_bInBonusEnd;
        Animator bgAni;
        // Start is called before the first frame update
        void Start()
        {
            BonusGameMSg = transform.Find("msg_bonusgame").GetComponent<UIWidget>();
            Dragon_small = transform.Find("dragon_small").GetComponent<UIWidget>();
            Dragon_big = transform.Find("dragon_big").GetComponent<UIWidget>();
            bg = transform.Find("bg_1").GetComponent<UISprite>();
            bg.gameObject.SetActive(false);
            m_RockAni = gameObject.transform.Find("RockWidget").GetComponent<CRockAni>();
            bgAni = bg.GetComponent<Animator>();
        }

        public void PlayInBonusAlpha()
        {
            SoundManager.GetInstance.PlayFxSound(34);
            BonusGameMSg.gameObject.SetActive(true);
            m_bInBonusEnd = false;
            // alphaTick is not reset here, so the message lasts until the shared counter reaches
            // exactly 15 in Update.
            IsbPlayMsg = true;
            OnBonusOver();
            bg.gameObject.SetActive(true);
        }

        void PlayInBonusAlphaOver()
        {
            m_bInBonusEnd = true;
        }
        public void PlayDragonBig()
        {
            Dragon_big.gameObject.SetActive(true);
        }
        public void PlayFadeInBg()
        {
            alphaTick = 0;
            alphaClamp = 0;
            bg.alpha = 0;
            iAlphaState = 1;
            alphaDuration = 15;
            bgAni.enabled = true;

            // Rebind sets up an Animator that has not been initialized yet, such as one that was
            // never active, before it plays.
            if (!bgAni.isInitialized)
                bgAni.Rebind();
            IsbPlay = true;
            SoundManager.GetInstance.StopSound_BG();
        }

        public void stopShake()
        {
            bgAni.enabled = false;
        }

        public void PlayFadeOutBg()
        {
            alphaTick = 0;
            alphaClamp = 0;
            iAlphaState = 2;
            alphaDuration = 7;

            BonusGameMSg.gameObject.SetActive(false);
            IsbPlay = true;
        }
        public void playRockAni()
        {
            m_RockAni.PlayRock();
            iTick = 0;
            bPlay = true;
        }
        public void stopRock()
        {
            m_RockAni.Reset();
        }

        void OnBonusOver()
        {
            StartCoroutine(WaitAlpha());
        }

        IEnumerator WaitAlpha()
        {
            yield return new WaitForSeconds(0.5f);
        }
        public void Finish()
        {
            Dragon_small.gameObject.SetActive(false);
            Dragon_big.gameObject.SetActive(false);
            bg.alpha = 0;
            bg.gameObject.SetActive(false);
            // PlayInBonusAlpha clears this flag and onMsgOver sets it, so a Finish during the
            // message hides the widgets without raising m_FUNOVER.
            if (m_bInBonusEnd)
            {
                if (m_FUNOVER != null)
                    m_FUNOVER();
            }
        }
        void onMsgOver()
        {
            PlayInBonusAlphaOver();
            GameRoot.instance.m_game.OnBonusMsgEnd();
        }

        public void Reset()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if(IsbPlayMsg)
            {
                alphaTick++;
                if(alphaTick == 15)
                {
                    onMsgOver();
                    IsbPlayMsg = false;
                }
            }

            if (IsbPlay)
            {
                if (iAlphaState == 1)
                {
                    // The end test runs before the step, so the fade stops one frame after
                    // reaching full alpha. With a duration of 15, frame 15 gives alphaTick 15,
                    // clamp 1 and SmoothStep 1. Frame 16 then sees alpha 1, clears IsbPlay and
                    // writes 1 again.
                    if (bg.alpha == 1)
                    {
                        IsbPlay = false;
                        iAlphaState = 0;
                    }
                    alphaTick++;
                    alphaClamp = Mathf.Clamp01(alphaTick / alphaDuration);
                    bg.alpha = Mathf.SmoothStep(0, 1, alphaClamp);
                }
                else if (iAlphaState == 2)
                {
                    // Same order as the fade in: with a duration of 7, alpha reaches 0 on frame 7
                    // and the fade stops on frame 8.
                    if (bg.alpha == 0)
                    {
                        IsbPlay = false;
                        iAlphaState = 0;
                    }
                    alphaTick++;
                    alphaClamp = Mathf.Clamp01(alphaTick / alphaDuration);
                    bg.alpha = Mathf.SmoothStep(1, 0, alphaClamp);
                }
            }

            if(bPlay)
            {
                iTick++;
                // The small dragon appears 15 frames after playRockAni, counted apart from the
                // rock timings inside CRockAni.
                if(iTick == 15)
                {
                    Dragon_small.gameObject.SetActive(true);
                    bPlay = false;
                    iTick = 0;
                }
            }
        }
    }
}
