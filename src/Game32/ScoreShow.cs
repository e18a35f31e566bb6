/*
 * Shows a number as a row of digit sprites that drop in one after another and vanish after 2.5
 * seconds. Digit objects are cloned from the hidden mBaseNum template as needed and then reused;
 * each PerNum wraps one clone together with its FlopAni. A new number is ignored while any digit
 * object is still active, so a call made during a display has no effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game32 {

    public class ScoreShow : MonoBehaviour {
        public GameObject mBaseNum;

        private List<PerNum> numObjs = new List<PerNum>();

        void Awake() {
            mBaseNum.SetActive(false);
        }

        public class PerNum {
            private GameObject _tGO;
            private Vector3 _tTPs;
            private UISprite _tSprite;
            private float[] _fDelays;
            FlopAni _flopAni;

            /// <summary>
            /// Placing the clone at y 470 before Init makes that height the drop start that
            /// FlopAni.AniPlay captures.
            /// </summary>
            public PerNum(GameObject tGO) {
                _tGO = tGO;
                _tTPs = new Vector3(0f, 470f, 0f);
                _tGO.transform.localPosition = _tTPs;
                _flopAni = _tGO.GetComponent<FlopAni>();
                _tSprite = _tGO.GetComponent<UISprite>();
                _flopAni.Init();
            }
            public void SetText(string s) {
                _tSprite.spriteName = string.Format("win_{0}", s);
            }
            public void SetPosX(float x) {
                _tTPs.x = x;
                _tGO.transform.localPosition = _tTPs;
            }

            /// <summary>
            /// Deactivating also pauses the FlopAni, since Update runs only on active objects;
            /// RePlay restarts it from the stored position.
            /// </summary>
            public void ReSet() {
                _tGO.SetActive(false);
                _tGO.transform.localPosition = _tTPs;
            }
            public void RePlay()
            {
                _tGO.SetActive(true);
                _flopAni.AniPlay();
            }

            public bool bIsEnd() {
                if (_tGO.activeSelf) {
                    return false;
                }
                return true;
            }
        }

        public void HidenAll() {
            for (int l = 0; l < numObjs.Count; ++l)
            {
                numObjs[l].ReSet();
            }
        }

        public bool CheckAllEnd() {
            bool bIsAllEnd = true;
            for (int l = 0; l < numObjs.Count; l++) {
                if (!numObjs[l].bIsEnd()) {
                    bIsAllEnd = false;
                }
            }
            return bIsAllEnd;
        }

        public void ShowNum(long nNum) {        
            if(!CheckAllEnd()) {
                return;
            }
            string strDbg = nNum.ToString();
            while (numObjs.Count < strDbg.Length) {
                numObjs.Add(new PerNum(NGUITools.AddChild(gameObject, mBaseNum)));
            }

            for (int l = strDbg.Length; l < numObjs.Count; ++l) {
                numObjs[l].ReSet();
            }

            Coroutine t = StartCoroutine(ShowNum(strDbg));
        }
        private System.Collections.IEnumerator ShowNum(string sNum) {
            // Centres the row with digits 100 units apart, e.g. three digits sit at -100, 0 and
            // 100.
            float dWidth = -(sNum.Length - 1f) / 2f * 100.0f;
            for (int l = 0; l < sNum.Length; ++l) {
                numObjs[l].SetText(sNum.Substring(l,1));
                numObjs[l].SetPosX(dWidth);
                dWidth += 100.0f;

                numObjs[l].ReSet();
                // Each tiny wait lasts until a later frame, so each digit starts its drop a frame
                // or two after the previous one.
                yield return new WaitForSeconds(0.0001f);
                numObjs[l].RePlay();
                yield return new WaitForSeconds(0.00005f);
            }
            // Hiding all digits afterwards is what lets CheckAllEnd pass for the next number.
            yield return new WaitForSeconds(2.5f);
            for (int i = 0; i < numObjs.Count; i++)
            {
                numObjs[i].ReSet();
            }
        }
    }
}
