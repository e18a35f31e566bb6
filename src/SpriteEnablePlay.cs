using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Flip-book animation that steps a UISprite through the atlas sprites whose names start with
/// mPrefix, in sorted name order.
/// </summary>
[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode]
public class SpriteEnablePlay : MonoBehaviour {
	[SerializeField]
	protected int mFirstIndex = 0;
	[SerializeField]
	protected int mLoopFirstIndex = 0;
	[SerializeField]
	protected int mFPS = 30;
	[SerializeField]
	protected string mPrefix = string.Empty;
	[SerializeField]
	protected bool mLoop = true;
	[SerializeField]
	protected bool mSnap = true;

	protected UISprite mSprite;
	protected float mDelta = 0f;
	protected int mIndex = 0;
	protected bool mActive = true;
	protected List<string> mSpriteNames = new List<string>();

	#region 附件

	public void OnEnable() {
		ResetToBeginning();
		Play();
	}
	#endregion

	public int frames { get { return mSpriteNames.Count; } }

	/// <summary>
	/// Animation framerate.
	/// </summary>

	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }

	/// <summary>
	/// Set the name prefix used to filter sprites from the atlas.
	/// </summary>

	public string namePrefix {
		get {
			return mPrefix;
		}
		set {
			if (mPrefix != value) {
				mPrefix = value;
				RebuildSpriteList();
			}
		}
	}

	/// <summary>
	/// Whether the animation loops.
	/// </summary>

	public bool loop { get { return mLoop; } set { mLoop = value; } }

	/// <summary>
	/// Returns whether the animation is still playing.
	/// </summary>

	public bool isPlaying { get { return mActive; } }

	protected virtual void Start() {
		RebuildSpriteList();
	}

	protected virtual void Update() {
		// Needs at least two frames and a positive FPS; edit mode never advances because of
		// Application.isPlaying.
		if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0) {
			// Clamping to one second keeps a long stall from skipping many frames in one update.
			mDelta += Mathf.Min(1f, RealTime.deltaTime);
			// At 30 FPS a frame lasts about 0.033 s, so 0.1 s of delta advances three frames in
			// this loop.
			float rate = 1f / mFPS;

			while (rate < mDelta) {
				mDelta = (rate > 0f) ? mDelta - rate : 0f;

				// After the last frame the index jumps to mLoopFirstIndex, not mFirstIndex, so an
				// intro section plays once; without loop the animation stops and keeps showing the
				// last frame.
				if (++mIndex >= mSpriteNames.Count) {
					mIndex = mLoopFirstIndex;
					mActive = mLoop;
				}

				if (mActive) {
					mSprite.spriteName = mSpriteNames[mIndex];
					if (mSnap) mSprite.MakePixelPerfect();
				}
			}
		}
	}

	/// <summary>
	/// Scan atlas for all sprites matching the specified prefix.
	/// </summary>

	public void RebuildSpriteList() {
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();

		if (mSprite != null && mSprite.atlas != null) {
			List<UISpriteData> sprites = mSprite.atlas.spriteList;

			for (int i = 0, imax = sprites.Count; i < imax; ++i) {
				UISpriteData sprite = sprites[i];

				if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix)) {
					mSpriteNames.Add(sprite.name);
				}
			}
			// Sorting is by ordinal-style string order, so frame names need zero-padded numbers
			// for "10" to follow "9".
			mSpriteNames.Sort();
		}
	}

	/// <summary>
	/// Start the animation.
	/// </summary>

	public void Play() {
		mActive = true;
	}

	/// <summary>
	/// Pause the animation.
	/// </summary>

	public void Pause() {
		mActive = false;
	}

	/// <summary>
	/// Reset the animation to the beginning.
	/// </summary>

	public void ResetToBeginning() {
		mActive = true;
		// mFirstIndex must be less than the frame count when frames exist, or the indexer throws.
		mIndex = mFirstIndex;

		if (mSprite != null && mSpriteNames.Count > 0) {
			mSprite.spriteName = mSpriteNames[mIndex];
			if (mSnap) mSprite.MakePixelPerfect();
		}
	}
}
