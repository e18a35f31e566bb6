/*
 * Plays a frame animation at FPS frames per second, mapping each step through animeIndexs into the
 * sprites array. A loops value of -1 repeats forever. Any other value counts down passes, then
 * hides the sprite and invokes onFinish.
 */
using UnityEngine;
using System;

namespace Game04
{
	public class C2DSpriteIndexAnimation : MonoBehaviour {

        [SerializeField]
        private bool isPlay;

		public int loops = -1;

		public float FPS = 30;

		public Action onFinish;

		private int nowFrame;

		private float nowUpdateTime;

		public UIAtlas atlas;

		public int[] animeIndexs;

		private UI2DSprite sprite;

		public Sprite[] sprites;

		void Awake() {
			sprite = GetComponent<UI2DSprite>();
		}

		public void play() {
			sprite.alpha = 1;
			nowFrame = 0;
			isPlay = true;
		}

		public void stop() {
			nowFrame = 0;
			isPlay = false;
		}

		public void pause() {
			isPlay = false;
		}

		void Update () {
			run ();
		}

		void run() {
			if(isPlay) {
				nowUpdateTime += Time.deltaTime;
				// The timer is reset to zero instead of reduced, so leftover time is lost. At FPS
				// 30 a frame advances only after more than about 0.033 s.
				if(nowUpdateTime > 1.0f/FPS) {
					nowFrame ++;
					nowUpdateTime = 0;
					if(nowFrame >= animeIndexs.Length) {
						if(loops == -1) {
							nowFrame = 0;
						}else {
							// With loops = 2, the first pass leaves 1 and restarts, and the second
							// pass reaches 0 and stops. Loops are not restored by play, so a later
							// play of a finished animation stops after one pass.
							if(loops > 0) loops--;
							if(loops <= 0) {
                                stop();
                                OnFinish();
                                return;
							}
							nowFrame = 0;
						}
					}
					
					sprite.nextSprite = sprites[animeIndexs[nowFrame]];
				}
			}
		}

		private void OnFinish() {
			sprite.alpha = 0.01f;
			if(onFinish != null) {
				onFinish();
			}
		}
	}
}
