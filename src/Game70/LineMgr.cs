/*
 * Holds a single finish callback; runLineAni calls it at once when set and otherwise does nothing.
 */
using UnityEngine;

namespace Game70 {
    public class LineMgr : MonoBehaviour {

        public delegate void LineAniFinish();
        private LineAniFinish Callback;

        public void setAniFinishCallback(LineAniFinish callback) {
            this.Callback = callback;
        }
 
        public void runLineAni() {
            if (this.Callback != null) {
                this.Callback();
            }
        }
    }
}
