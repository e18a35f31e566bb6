/*
 * Makes a UISprite pulse by sweeping its scale and alpha back and forth over a randomized period.
 * Each instance also starts at a random point in the cycle, so neighbouring stars do not pulse
 * together.
 */
using UnityEngine;

namespace Game03
{
	public class StarShine : MonoBehaviour {

		private int direct = 1;

		[SerializeField]
		private float minSize;
		[SerializeField]
		private float maxSize;
		private float size;

		[SerializeField]
		private float minAlpha;
		[SerializeField]
		private float maxAlpha;
		private float alpha;

		[SerializeField]
		private float time;

		private float nowTime;

		private float nowLerp;

		private UISprite sprite;

		private bool tick;

		void Awake() {
			sprite = GetComponent<UISprite>();
			time = time + Random.Range(-0.2f, 0.3f);
			nowTime = Random.Range(0.0f, time);
			maxSize += Random.Range(-0.2f, 1.0f);
		}

		void Update () {
			// The cycle advances only on every other frame, using that frame's deltaTime alone, so
			// one sweep takes roughly twice `time` seconds.
			tick = !tick;
			if(tick) {
				return;
			}

			nowTime += Time.deltaTime * direct;
			if(nowTime > time) {
				direct = -1;
				nowTime = time;
			}else if(nowTime < 0) {
				direct = 1;
				nowTime = 0;
			}
			nowLerp = nowTime/time;
			size = Mathf.Lerp(minSize, maxSize, nowLerp);
			transform.localScale = new Vector3(size, size, 1);
			sprite.alpha = nowLerp;
		}
	}
}
