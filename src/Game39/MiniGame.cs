/*
 * Holds the mini-game's two arrows, the sign, the two number displays and their one-shot
 * Animations. Init must run before MiniGameUpdate, which the owner calls once per frame to advance
 * the sign, both arrows and both number fades, in that order. Reset restores arrow alpha and the
 * spin state of the arrows and the sign.
 */
using UnityEngine;

namespace Game39
{
    public class MiniGame : MonoBehaviour
    {
        public ArrowAni arrowLAni, arrowRAni;
        public SignAni signAni;
        public ClockNumAni clockNumAniL, clockNumAniR;
        ObjAlphaManager arrowObjL, arrowObjR;
        public Animation clockNumBigAniL, clockNumBigAniR, signBigAni;


        public void Init()
        {
            arrowLAni.Init();
            arrowRAni.Init();
            clockNumAniL.Init();
            clockNumAniR.Init();
            // The fade managers sit on the same objects as the arrow animators.
            arrowObjL = arrowLAni.GetComponent<ObjAlphaManager>();
            arrowObjR = arrowRAni.GetComponent<ObjAlphaManager>();

        }

        public void MiniGameUpdate()
        {
            signAni.SignAniUpdate();
            arrowLAni.ArrowAniUpdate();
            arrowRAni.ArrowAniUpdate();
            clockNumAniL.ClockNumAniUpdate();
            clockNumAniR.ClockNumAniUpdate();
        }

        public void ClockNumBigAniLIsPlay()
        {
            // The Play result is not used.
            bool isPlaying = clockNumBigAniL.Play();
        }

        public void ClockNumBigAniRIsPlay()
        {
            bool isPlaying = clockNumBigAniR.Play();
        }

        public void SignBigAniIsPlay()
        {
            signBigAni.Play();
        }

        public bool ClockNumBigAniLIsFinished()
        {
            // Returns Animation.isPlaying, so it is true while the clip still runs and false once
            // it has finished.
            return clockNumBigAniL.isPlaying;
        }

        public bool ClockNumBigAniRIsFinished()
        {
            return clockNumBigAniR.isPlaying;
        }

        public bool SignBigAniIsFinished()
        {
            return signBigAni.isPlaying;
        }


        public void ArrowFadeOutPlay()
        {
            // No callback is run after the fade-out.
            arrowObjL.FadeOutPlay(null);
            arrowObjR.FadeOutPlay(null);
        }

        public bool ArrowLGetFadeOutIsPlay()
        {
            return arrowObjL.GetFadeOutIsPlay();
        }

        public bool ArrowRGetFadeOutIsPlay()
        {
            return arrowObjR.GetFadeOutIsPlay();
        }

        public void ArrowSetAlpha(float alphaValue)
        {
            arrowObjL.SetAlpha(alphaValue);
            arrowObjR.SetAlpha(alphaValue);
        }

        public void Reset()
        {
            // The number displays are not reset here.
            ArrowSetAlpha(1);
            arrowLAni.Reset();
            arrowRAni.Reset();
            signAni.Reset();
        }
    }
}
