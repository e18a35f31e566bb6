/*
 * Plays a frame-by-frame texture animation on a UITexture, then shows a label, lets child particle
 * systems run out, fades the texture and destroys its own GameObject. Start sets up GraphicUpdate
 * to repeat every 0.1 seconds, but it does nothing until Play sets isPlay, stores the text and
 * completion callback, resets the counters and starts an optional sound. Both the teardown at the
 * end of GraphicUpdate and OnDestroy call onComplete and null it afterwards.
 */
using UnityEngine;

namespace Lobby {
	[ExecuteInEditMode]
	public class CardAni : MonoBehaviour {
		public delegate void OnComplete ();
	
		public bool AutoFindAll = false;
		public Texture2D[] AllTextures;
		
		int currentLoopTimes = 0;
		/// <summary>
		/// Number of passes through AllTextures before the ending phase; values of 1 or less give a
		/// single pass.
		/// </summary>
		public int loopTimes = 1;
		UITexture uiTexture;
		public UILabel text;
		ParticleSystem[] particles;
		public AudioClip sound;
		public bool showTextFirst = false;
		
		public OnComplete onComplete;

		// Use this for initialization
		void Start () {
			uiTexture = gameObject.GetComponent<UITexture>();
			CancelInvoke ("GraphicUpdate");
			InvokeRepeating ("GraphicUpdate", 0.1f, 0.1f);
		}

		void OnDestroy () {
			CancelInvoke ("GraphicUpdate");

			Public.BundleLoader.Delete (gameObject);

			if (audioSource != null) {
				audioSource.clip = null;
				Destroy(audioSource);
				audioSource = null;
			}


			if(onComplete != null){
				onComplete();
				onComplete = null;
			}
		}
		
		/// <summary>
		/// Counts 0.1-second ticks after the last frame: tick 1 stops particle looping, ticks 21 to
		/// 30 fade the texture, and tick 31 tears down.
		/// </summary>
		int waitTick = 0;
		ParticleSystem.MainModule main;
		void GraphicUpdate () {
			if(uiTexture == null)	return;
			if(!isPlay)	return;

			if(currentIndex >= AllTextures.Length) {
				currentLoopTimes++;
				if(currentLoopTimes < loopTimes) {
					currentIndex = 0;
				} else {
					waitTick++;
					text.gameObject.SetActive(true);
					if(waitTick == 1)
					{
						foreach(ParticleSystem particle in particles) {
							main = particle.main;
							main.loop = false;
						}
					}
					else if(waitTick > 30)
					{
						isPlay = false;
						
						currentIndex = 0;
						gameObject.SetActive(false);
						uiTexture.mainTexture = AllTextures[currentIndex];

						Public.BundleLoader.Delete (gameObject);

						if (audioSource != null) {
							audioSource.clip = null;
							Destroy(audioSource);
							audioSource = null;
						}
				
						DestroyImmediate(gameObject);

						if(onComplete != null){
							onComplete();
							onComplete = null;
						}
						
						return;
					}
					else
					{
						if(uiTexture != null && waitTick > 20)
						{
							// This is a linear fade over ten ticks: waitTick 21 gives alpha 0.9,
							// and waitTick 30 gives 0.
							float alpha = 1f - ((float)(waitTick - 20) / 10f);
							uiTexture.alpha = alpha;
						}
					}
				}
			} else {
				uiTexture.mainTexture = AllTextures[currentIndex];
				uiTexture.MakePixelPerfect();
				currentIndex++;
			}

		}

		void LateUpdate()
		{
			
		}
		
		int currentIndex = 0;
		bool isPlay = false;
		AudioSource audioSource;
		/// <summary>
		/// GraphicUpdate stays idle until this runs, because it returns while isPlay is false.
		/// </summary>
		public void Play (string content, OnComplete a_onComplete) {
			onComplete = a_onComplete;
			isPlay = true;

			currentIndex = 0;
			waitTick = 0;
			gameObject.SetActive(true);
			text.text = content;
			// The label starts visible only when showTextFirst is set; otherwise GraphicUpdate
			// turns it on once the frame passes end.
			text.gameObject.SetActive(showTextFirst);
			particles = GetComponentsInChildren<ParticleSystem>();
			if(sound != null) {
				audioSource = SoundPlayer.PlaySound(sound, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
			}
		}
		

	}
}
