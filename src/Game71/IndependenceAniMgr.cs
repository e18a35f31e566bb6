/*
 * Plays a one-off Animator sequence and shows a Spine model in step with it.
 * IndependenceAniListener relays three events to handlers that IndependenceAniMgr installs in
 * init. The half-way event shows the model and steps Model.Skeleton.a up to 1, and the
 * ready-finish event steps it down to 0. The finish event hides the model and listener and calls
 * the callback given to setAniFinishCallBack. init must run before the events fire so the relays
 * are set.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections;

namespace Game71 {
    /// <summary>
    /// Each on… method calls its stored delegate only if one is set, so an event that arrives
    /// before setCallBack does nothing.
    /// </summary>
    public class IndependenceAniListener : MonoBehaviour {
        public delegate void AniCallBack();
        AniCallBack AniFinish;
        AniCallBack AniReadyFinish;
        AniCallBack AniHalfFinish;
        public void setCallBack(AniCallBack AniFinish, AniCallBack AniReadyFinish, AniCallBack AniHalfFinish) {
            this.AniFinish = AniFinish;
            this.AniReadyFinish = AniReadyFinish;
            this.AniHalfFinish = AniHalfFinish;
        }

        public void onAniFinish() {
            if(AniFinish != null)
                AniFinish();
        }

        public void onAniReadyFinish() {
            if (AniReadyFinish != null)
                AniReadyFinish();
        }

        public void onAniHalfFinish() {
            if (AniHalfFinish != null)
                AniHalfFinish();
        }
    }
    public class IndependenceAniMgr : MonoBehaviour {
        [SerializeField]
        IndependenceAniListener ModelListener;

        [SerializeField]
        Animator animator;
        [SerializeField]
        SkeletonAnimation Model;

        public delegate void AniFinish();
        AniFinish Callback;
        /// <summary>
        /// Rewinds the Animator's playback time, hides the model and wires the listener to this
        /// manager's three handlers.
        /// </summary>
        public void init() {
            animator.playbackTime = 0;
            Model.gameObject.SetActive(false);
            ModelListener.setCallBack(onModelAniFinish, onModelAniReadyFinish, onModelAniHalfFinish);
        }

        public void runIndependenceAni() {
            ModelListener.gameObject.SetActive(true); 
            animator.SetTrigger("Start");
        }
        
        void finishAni() {
            ModelListener.gameObject.SetActive(false); 
            Model.Skeleton.a = 0;
            Model.gameObject.SetActive(false);
            if (Callback != null)
                Callback();
        }

        public void setAniFinishCallBack(AniFinish Callback) {
            this.Callback = Callback;
        }

        void onModelAniFinish() {
            finishAni();
        }

        void onModelAniReadyFinish() {
            Model.Skeleton.a = 1;
            StartCoroutine(tweenModelAlpha(false));
        }

        void onModelAniHalfFinish() {
            Model.Skeleton.a = 0;
            Model.gameObject.SetActive(true);
            StartCoroutine(tweenModelAlpha(true));
        }

        /// <summary>
        /// Steps Model.Skeleton.a by 0.1 every 0.05 seconds toward 1 or 0. Sums of 0.1 may not land
        /// exactly on the target, so the clamp after each wait is what lets the equality test end
        /// the loop. A full change takes about half a second.
        /// </summary>
        IEnumerator tweenModelAlpha(bool active) {
            float fNowAlpha = active ? 0.1f : -0.1f;
            float fSetAlpha = active ? 1.0f : 0.0f;
            while (fSetAlpha != Model.Skeleton.a) {
                Model.Skeleton.a += fNowAlpha;
                yield return new WaitForSeconds(0.05f);
                if (Model.Skeleton.a > 1)
                    Model.Skeleton.a = 1;
                else if (0 > Model.Skeleton.a)
                    Model.Skeleton.a = 0;
            }

            Model.Skeleton.a = fSetAlpha;
        }
    }
}
