/*
 * Keeps one finish callback; runIndependenceAni calls it immediately if set, so completion is
 * reported within the same call.
 */
using UnityEngine;

namespace Game70 {
    public class IndependenceAniMgr : MonoBehaviour {

        public delegate void AniFinish();
        private AniFinish Callback;

        public void runIndependenceAni() {
            finishAni();
        }

        private void finishAni() {
            if (this.Callback != null) {
                this.Callback();
            }
        }

        public void setAniFinishCallBack(AniFinish Callback) {
            this.Callback = Callback;
        }
    }
}
