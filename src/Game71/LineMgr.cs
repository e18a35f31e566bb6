/*
 * Shows LineAniObject for the duration of one Particle cycle, then hides it again and calls the
 * callback from setAniFinishCallback. With no LineAniObject assigned, the callback runs at once.
 */
using UnityEngine;
using System.Collections;

namespace Game71 {
    public class LineMgr : MonoBehaviour {
        public delegate void LineAniFinish();
        LineAniFinish Callback;
        
        [SerializeField]
        GameObject LineAniObject;
        [SerializeField]
        ParticleSystem Particle;

        public void init() {
            if (LineAniObject != null)
                LineAniObject.SetActive(false);
        }

        public void setAniFinishCallback(LineAniFinish callback) {
            Callback = callback;
        }

        public void runLineAni() {
            if (LineAniObject != null)
                StartCoroutine(LineAni(Particle.main.duration));
            else 
                finishAni();            
        }

        IEnumerator LineAni(float Times) {
            LineAniObject.SetActive(true);
            yield return new WaitForSeconds(Times);
            finishAni();
        }

        /// <summary>
        /// Hides the object through init before calling back, so it is already hidden when the
        /// callback runs.
        /// </summary>
        void finishAni() {
            init();
            if (Callback != null)
                Callback();
        }
    }
}
