/*
 * Drives a bonus-win display. Init caches the widget, the ray child and the starting scales of the
 * bg and explode sprites, and initialises the dragon pair. Ani1Play sends the dragons out and
 * starts the particle effect and ray spin. State 1 then grows bg by speed and explode by 0.2 per
 * frame up to scale 1, while fading explode alpha from startAlpha to 1 over alphaDuration frames.
 * Ani1Stop ends the growth only. EffectStop stops the particles and Reset stops the ray, then
 * hides and restores everything.
 */
using UnityEngine;

namespace Game05
{
	public class BonusMoney : MonoBehaviour
	{
		public UISprite bg;

		public UISprite explode;

		public GameObject bonusNum;

		public PKDragon dragonL;

		public PKDragon dragonR;

		public ParticleSystem effect;

		private RayAni ray;

		private UIWidget textWidget;

		private float time;

		private int currentAniState;

		private float alphaTime;

		public float alphaDuration = 20f;

		private float startAlpha;

		private float alphaClamp;

		private float currentBgSizeX;

		private float currentBgSizeY;

		private float currentExplodeSizeX;

		private float currentExplodeSizeY;

		private Vector3 bgSize = new Vector3(0f, 0f, 0f);

		private Vector3 resetBgSize = new Vector3(0f, 0f, 0f);

		private Vector3 explodeSize = new Vector3(0f, 0f, 0f);

		private Vector3 resetExplodeSize = new Vector3(0f, 0f, 0f);

		private bool isUpdate;

		[HideInInspector]
		public bool isAnimationPlay;

		public float speed = 0.15f;

		private float explodeSpeed = 0.2f;

		public void Init()
		{
			this.textWidget = base.gameObject.GetComponent<UIWidget>();
			// Init must run before Ani1Play, RayEffectPlay or Reset; the effect object needs a
			// child named "ray" carrying RayAni.
			this.ray = this.effect.gameObject.transform.Find("ray").GetComponent<RayAni>();
			this.bgSize = this.bg.transform.localScale;
			this.resetBgSize = this.bgSize;
			this.explodeSize = this.explode.transform.localScale;
			this.resetExplodeSize = this.explodeSize;
			// Both dragons are called whenever either one is assigned.
			if (this.dragonL != null || this.dragonR != null)
			{
				this.dragonL.Init();
				this.dragonR.Init();
			}
		}

		private void Update()
		{
			if (!this.isAnimationPlay)
			{
				return;
			}
			switch (this.currentAniState)
			{
			case 0:
				return;
			case 1:
				if (this.currentBgSizeX + this.speed < 1f)
				{
					this.currentBgSizeX += this.speed;
				}
				else
				{
					this.currentBgSizeX = 1f;
				}
				if (this.currentBgSizeY + this.speed < 1f)
				{
					this.currentBgSizeY += this.speed;
				}
				else
				{
					this.currentBgSizeY = 1f;
				}
				this.time += 1f;
				this.alphaTime += 1f;
				this.alphaClamp = Mathf.Clamp01(this.alphaTime / this.alphaDuration);
				// startAlpha is the alpha reached at the last stop, or 0 after Reset; with
				// alphaDuration 20 the explode sprite reaches full alpha on the twentieth frame.
				this.explode.alpha = Mathf.SmoothStep(this.startAlpha, 1f, this.alphaClamp);
				if (this.currentExplodeSizeX + this.explodeSpeed < 1f)
				{
					this.currentExplodeSizeX += this.explodeSpeed;
				}
				else
				{
					this.currentExplodeSizeX = 1f;
				}
				if (this.currentExplodeSizeY + this.explodeSpeed < 1f)
				{
					this.currentExplodeSizeY += this.explodeSpeed;
				}
				else
				{
					this.currentExplodeSizeY = 1f;
				}
				// From scale 0 the background needs 7 frames and the explode sprite 5, so with the
				// defaults the 20-frame fade decides when this stops.
				if (this.currentBgSizeX >= 1f && this.currentBgSizeY >= 1f && this.currentExplodeSizeX >= 1f && this.currentExplodeSizeY >= 1f && this.explode.alpha >= 1f)
				{
					this.isUpdate = false;
					this.Ani1Stop();
				}
				this.fixSize();
				break;
			}
		}

		private void fixSize()
		{
			if (!this.isUpdate)
			{
				return;
			}
			this.bgSize.x = this.currentBgSizeX;
			this.bgSize.y = this.currentBgSizeY;
			this.bg.transform.localScale = this.bgSize;
			this.explodeSize.x = this.currentExplodeSizeX;
			this.explodeSize.y = this.currentExplodeSizeY;
			this.explode.transform.localScale = this.explodeSize;
		}

		public void Ani1Play()
		{
			if (this.dragonL != null || this.dragonR != null)
			{
				this.dragonR.AniPlay();
				this.dragonL.AniPlay();
			}
			// Ani1Stop leaves the particles and the ray running.
			this.effect.Play();
			this.RayEffectPlay(true);
			this.textWidget.alpha = 1f;
			this.isAnimationPlay = true;
			// Starts from bgSize and explodeSize, which fixSize keeps updating, so call Reset
			// before a replay that should grow again.
			this.currentBgSizeX = this.bgSize.x;
			this.currentBgSizeY = this.bgSize.y;
			this.currentExplodeSizeX = this.explodeSize.x;
			this.currentExplodeSizeY = this.explodeSize.y;
			this.currentAniState = 1;
			this.isUpdate = true;
		}

		public void Ani1Stop()
		{
			// Keeps the reached alpha, so a replay without Reset fades from this value instead of
			// from 0.
			this.startAlpha = this.explode.alpha;
			this.currentAniState = 0;
			this.isAnimationPlay = false;
			this.isUpdate = false;
		}

		public void RayEffectPlay(bool isPlay)
		{
			this.ray.RayAniPlay(isPlay);
		}

		public void EffectStop()
		{
			this.effect.Stop();
		}

		/// <summary>
		/// alphaTime is cleared here, so a replay starts the fade from its beginning.
		/// </summary>
		public void Reset()
		{
			this.RayEffectPlay(false);
			this.textWidget.alpha = 0f;
			this.bgSize = this.resetBgSize;
			this.bg.transform.localScale = this.bgSize;
			this.explodeSize = this.resetExplodeSize;
			this.explode.transform.localScale = this.explodeSize;
			this.startAlpha = 0f;
			this.alphaTime = 0f;
			this.explode.alpha = this.startAlpha;
			if (this.dragonL != null || this.dragonR != null)
			{
				this.dragonR.Reset();
				this.dragonL.Reset();
			}
		}
	}
}
