/*
 * Animates a magic-circle sprite with continuous rotation and separate fade-out and fade-in
 * effects. Each effect is switched on by a public flag and advanced one step per Update. Fade-out
 * runs over duration frames, taking alpha from 1 to 0 while scaling up to 1.5. It then hides the
 * sprite, stops rotation and disables the GSpriteAniCtrl frame animation. Fade-in runs over 30
 * frames from alpha 0 and scale 1.5 back to 1.
 */
using UnityEngine;

namespace Valravik {
    public class MagicCircleAni : MonoBehaviour {
        UISprite objSprite;
        GSpriteAniCtrl gSpriteAniCtrl;
        
        public bool isRotate;
        public bool isFadeOut;
        public bool isFadeIn;

        float time; // 計算動畫執行時間
        float updataClamp;

        public float duration = 90f;
        public float rotateSpeed = 1f;

        void Start() {
            objSprite = gameObject.transform.GetComponent<UISprite>();
            gSpriteAniCtrl = gameObject.transform.GetComponent<GSpriteAniCtrl>();
        }

        void Update() {
            if (isRotate) {
                // Turns rotateSpeed degrees per frame, so the angular speed follows the frame
                // rate.
                this.gameObject.transform.Rotate(new Vector3(0,0,-rotateSpeed));
            }

            if (isFadeOut) {
                MagicSphereFadeOut();
            }
            if (isFadeIn) {
                MagicSphereFadeIn();
            }
        }

        /// <summary>
        /// 魔法陣光球持續旋轉
        /// </summary>
        public void RotateAniPlay() {
            objSprite.alpha = 1f;
            isRotate = true;
        }

        /// <summary>
        /// 魔法陣光球淡出後終止
        /// </summary>
        public void ColorFadeOutPlay() {
            time = 0;
            objSprite.alpha = 1f;
            updataClamp = 0;
            isFadeOut = true;
        }

        /// <summary>
        /// The object is activated here, and the sprite is fetched if still null, in case Start has
        /// not run yet.
        /// </summary>
        public void ColorFadeInPlay() {
            this.gameObject.SetActive(true);
            if (objSprite == null) {
                objSprite = gameObject.transform.GetComponent<UISprite>();
            }
            time = 0;
            objSprite.alpha = 0;
            updataClamp = 0;
            isFadeIn = true;
        }

        /// <summary>
        /// Clears isFadeOut and isRotate but leaves isFadeIn untouched.
        /// </summary>
        private void ResetMagicSphereAni() {
            time = 0;
            gSpriteAniCtrl.enabled = false;
            objSprite.alpha = 0f;
            isFadeOut = false;
            isRotate = false;
        }

        void MagicSphereFadeOut() {
            // Runs while alpha is in (0, 1]. At time = duration (90 frames by default) SmoothStep
            // returns exactly 0, and the next Update takes the reset branch.
            if (objSprite.alpha <= 1f && objSprite.alpha > 0f) {
                time += 1;
                updataClamp = Mathf.Clamp01(time / duration);
                objSprite.alpha = Mathf.SmoothStep(1f, 0f, updataClamp);
                gameObject.transform.localScale = new Vector3(
                    Mathf.SmoothStep(1f, 1.5f, updataClamp), 
                    Mathf.SmoothStep(1f, 1.5f, updataClamp),
                    0
                    );
            } else {
                ResetMagicSphereAni();
            }
        }

        void MagicSphereFadeIn() {
            // Runs while alpha is in [0, 1). After 30 frames SmoothStep returns exactly 1, and the
            // following Update clears isFadeIn.
            if (objSprite.alpha < 1f && objSprite.alpha >= 0f) {
                time += 1;
                updataClamp = Mathf.Clamp01(time / 30f);
                objSprite.alpha = Mathf.SmoothStep(0f, 1f, updataClamp);
                gameObject.transform.localScale = new Vector3(
                    Mathf.SmoothStep(1.5f, 1f, updataClamp),
                    Mathf.SmoothStep(1.5f, 1f, updataClamp),
                    0
                    );
            } else {
                time = 0;
                isFadeIn = false;
            }
        }
    }
}
