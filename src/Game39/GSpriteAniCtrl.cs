using UnityEngine;

namespace Game39
{
	/// <summary>
	/// Plays a sprite animation by setting spriteName to mPrefix plus the frame index, one frame every tickDelay
	/// Updates. Setting bPlayOnce starts a run of nPlayTimes passes over nStartIndex..nEndIndex; with bStopAtOnce the
	/// run ends on frame nStopAt.
	/// </summary>
	public class GSpriteAniCtrl : MonoBehaviour
	{
		public string mPrefix = "";
		public string indexNumLength = "00";
		public int nStartIndex = 0;
		public int nEndIndex = 12;
		public int nPlayTimes = 1;
		public float tickDelay;
		public bool bStopAtOnce = false;
		public int nStopAt = 0;
		public UISprite mSprite;

		private bool _bPlayOnce;
		private bool mActive;
		private int mIndex;
		private int _nPlayTimes;
		private float mDelta;

		/// <summary>Setting it re-enables the component; the run starts on the next LateUpdate.</summary>
		public bool bPlayOnce
		{
			get { return _bPlayOnce; }
			set
			{
				_bPlayOnce = value;
				if (_bPlayOnce)
					enabled = true;
			}
		}

		public bool bIsPlayEnd
		{
			get { return !mActive && !_bPlayOnce; }
		}

		void Awake()
		{
			if (mSprite == null)
				mSprite = GetComponent<UISprite>();
			mIndex = nStartIndex;
		}

		void Update()
		{
			if (!mActive)
				return;
			mDelta += 1f;
			if (mDelta <= tickDelay)
				return;
			mDelta = 0f;
			if (++mIndex > nEndIndex)
			{
				mIndex = nStartIndex;
				if (--_nPlayTimes <= 0 && !bStopAtOnce)
				{
					mActive = false;
					return;
				}
			}
			mSprite.spriteName = mPrefix + mIndex.ToString(indexNumLength);
			if (bStopAtOnce && mIndex == nStopAt)
			{
				bStopAtOnce = false;
				mActive = false;
			}
		}

		void LateUpdate()
		{
			if (_bPlayOnce)
			{
				mActive = true;
				_bPlayOnce = false;
				_nPlayTimes = nPlayTimes;
			}
		}

		public void Reset()
		{
			mIndex = nStartIndex;
			mDelta = 0f;
			mSprite.spriteName = mPrefix + mIndex.ToString(indexNumLength);
		}

		/// <summary>Shows one frame and takes its prefix (the text up to the first '_') as mPrefix.</summary>
		public void SetSpriteName(string name)
		{
			int cut = name.IndexOf('_');
			mPrefix = cut >= 0 ? name.Substring(0, cut + 1) : string.Empty;
			mSprite.spriteName = name;
		}
	}
}
