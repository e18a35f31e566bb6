/*
 * Loads a sticker bundle once and copies the atlas, layer, frame rate, loop flag and name prefix
 * from its UISprite and UISpriteAnimation components. It then destroys the loaded object and keeps
 * only those values. The nested Operator copies the stored values onto other game objects with
 * Build and detaches the atlas with Free. Build has nothing to copy until Load has been called and
 * its callback has fired. Release resets everything to defaults.
 */
using UnityEngine;
using System;
using UniRx;
using Utility;

namespace Lobby
{
	public class AnimatedSpriteResource
	{
		private string 					mStickerName;
		private bool 					mLoading;
		private bool 					mLoaded;
		/// <summary>
		/// Only stored and read here; Release zeroes it and logs a warning if it was still above
		/// zero.
		/// </summary>
		private int 					mRefCount;

		private int 					mFPS;
		private int						mLayer;
		private string 					mPrefix;
		private bool 					mLoop;
		private UIAtlas 				mAtlas;

		//load complete callback
		private LoadedCallback			mLoadedCallback;

		public AnimatedSpriteResource(string stickerName)
		{
			mStickerName		= stickerName;
			mFPS 				= 0;
			mPrefix 			= string.Empty;
			mLoop 				= false;
			mAtlas 				= null;
			mLoadedCallback 	= null;
		}

		public string Name 
		{ 
			get { return mStickerName; }
		}

		public bool IsLoading
		{
			get { return mLoading; }
		}

		public bool IsLoaded 
		{ 
			get { return mLoaded; }
		}

		public int RefCount 
		{
			get { return mRefCount; }
			set { mRefCount = value; }
		}

		public void Load(LoadedCallback callback)
		{
			// A second Load while loading or after loading does nothing, and its callback is not
			// stored, so only the first caller is notified.
			if (!mLoading && !mLoaded)
			{
				// The flags and callback are set only when Create returns true; on false the
				// resource stays unloaded and the callback is never called.
				if (Public.BundleLoader.Create(mStickerName, OnResourceLoaded, false, true))
				{
					mLoading = true;
					mLoadedCallback = callback;
				}
			}
		}

		private void OnResourceLoaded(GameObject go)
		{
			mLoading = false;
			// Marked loaded even when go is null, in which case every copied value keeps its
			// default and Build applies those.
			mLoaded = true;

			if (go != null)
			{
				mLayer = go.layer;
				UISprite sprite = go.GetComponent<UISprite>();
				mAtlas = sprite.atlas;

				UISpriteAnimation anim = go.GetComponent<UISpriteAnimation>();
				mFPS = anim.framesPerSecond;
				mLoop = anim.loop;
				mPrefix = anim.namePrefix;

				// Only the copied values are needed, so the loaded object is destroyed; the atlas
				// reference is kept in mAtlas.
				UnityEngine.Object.Destroy(go);
			}

			if (mLoadedCallback != null)
            {
				mLoadedCallback(this);
            }

			// Cleared so the callback fires once per successful Load.
			mLoadedCallback = null;
		}

		public void Release()
		{
			// Does nothing while a load is pending or if nothing was loaded, so Release is safe to
			// repeat.
			if (!mLoading && mLoaded)
			{
				if (mRefCount > 0)
				{
					Debug.LogWarning("Release resource but ref count is big than 0.");
				}

				mRefCount = 0;
				mLoaded	  = false;

				mAtlas = null;
				mFPS = 0;
				mLoop = false;
				mLayer = 0;
				mPrefix = string.Empty;
			}
		}

		public delegate void LoadedCallback(AnimatedSpriteResource resource);
		public class Operator // 動態貼圖
		{
			public AnimatedSpriteResource mSource;

			public Operator()
			{
				mSource = null;
			}

			public Operator(AnimatedSpriteResource source)
			{
				mSource = source;
			}

			public void SetSource(AnimatedSpriteResource source)
			{
				mSource = source;
			}

			public bool IsLoaded 
			{ 
				get { return mSource == null ? false : mSource.IsLoaded ; }
			}

			public void Build(GameObject go)
			{
				if (mSource == null || go == null) return;
				go.layer = mSource.mLayer;
				UISprite sprite = go.GetComponent<UISprite>();
				if(sprite != null)
				{
					sprite.atlas = mSource.mAtlas;
				}
				UISpriteAnimation anim = go.GetComponent<UISpriteAnimation>();
				if(anim != null)
				{
					anim.framesPerSecond = mSource.mFPS;
					anim.namePrefix = mSource.mPrefix;
					anim.loop = mSource.mLoop;
					// Rebuilt after the prefix is set so the frame list follows the copied prefix,
					// then restarted from the first frame.
					anim.RebuildSpriteList();
					anim.ResetToBeginning();
				}
			}

			public void Free(GameObject go)
			{
				if (mSource != null)
				{
					UISprite sprite = go.GetComponent<UISprite>();
					// Clears only sprites whose atlas is this source's atlas, so a sprite already
					// switched to another sticker is left untouched.
					if (sprite != null
					&& sprite.atlas != null
					&& sprite.atlas == mSource.mAtlas)
					{
						sprite.atlas = null;
						sprite.spriteName = string.Empty;
					}
				}
			}
		}
	}
}
