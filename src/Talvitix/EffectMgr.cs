/*
 * Drives the slot's effect visuals: three rock icon animations, a normal-game gold frame with a
 * close overlay, two free-game gold frames, a moving wild effect, wild-broken animations and the
 * background switch between normal and free game. Awake caches the wild effect's tween, animator
 * and animation-event components and the free-game frames' tweens. InitSetData must follow it,
 * because it hooks those tweens, loads the sprite sequences and reads the icon width that every
 * position uses. A column maps to x as (index - 2) * icon width, so column 2 sits at x 0.
 * Animation and tween endings pass through private handlers to the public m_delegate fields as
 * state strings, and the wild move chains an animation event, a tween and delayed Invoke calls
 * that share the index fields set beforehand.
 */
using UnityEngine;

namespace Talvitix
{
    public class EffectMgr:MonoBehaviour
    {
		#region inspector
		//底座動畫
		[SerializeField]
		private Animator m_BackGroundAnim;
		[SerializeField]
		private Animator m_ForeGroundAnim;

		//遊戲中圖
		[SerializeField]
		private SpriteAnim m_spGoldFrameAnim;
		/// <summary>
		/// Target depth kept between ChangeGoldFrameDepth and the delayed DoGoldFrameDepth.
		/// </summary>
		private int m_iGoldFrameDepthTo = 0;
		/// <summary>
		/// Depth the NG frame had at Awake, restored by SetGoldFrameDepth(true).
		/// </summary>
		private int m_iGoldFrameDepth = 0;
		//遊戲Close版圖
		[SerializeField]
		private SpriteAnim m_spGoldFrameCloseAnim;

        [SerializeField] 
		private GameObject m_goWildEffect;
		/// <summary>
		/// Fetched from m_goWildEffect in Awake, so these stay null if it is unassigned.
		/// </summary>
		private TweenPosition m_tweenWildEffect = null;
        private Animator m_animatorWildEffect = null;
        private CAnimationEvent m_animEventWildEffect = null;

		//遊戲中版圖 - FG可能會出現多張WILD
		[SerializeField]
		private SpriteAnim[] m_spFGGoldFrameAnim;
		/// <summary>
		/// Parallel to m_spFGGoldFrameAnim: tween i and depth i belong to frame i.
		/// </summary>
		private TweenPosition[] m_tweenFGGoldFrame = null;
		private int[] m_FGGoldFrameDepth = null;

		/// <summary>
		/// Source and destination columns of the wild move, set by SetWildEffectEnabled and read
		/// later by OnAnimEventEffectEnd and DoGoldFrameDepth.
		/// </summary>
		private int m_iWildEffectIdx = 0, m_iWildEffectMoveToIdx = 0;
		//圖標動畫
		[SerializeField]
		private SpriteAnim[] m_spRockAnim;
		/// <summary>
		/// Zero until InitSetData runs, which puts every positioned object at x 0.
		/// </summary>
		private int m_iIconWidth = 0;
		//WILD圖示
		[SerializeField]
		private SpriteAnim[] m_spWildBrokenAnim;
		//遊戲FGBG動畫
		[SerializeField]
		private SpriteAnim m_spFGBGEffectAnim;

		#endregion

		public delegate void m_delegate(string _state);

		/// <summary>
		/// Public listeners. Each one is null-checked before forwarding, so leaving one unset just
		/// drops those events.
		/// </summary>
		public m_delegate m_funGoldFrameAnimEnd, m_funRockAnimEnd, m_funFGGoldFrameAnimEnd, m_funFGGoldFrameMoveEnd;

        private void Awake()
        {
            if (m_goWildEffect)
            {
                m_tweenWildEffect = m_goWildEffect.GetComponent<TweenPosition>();
                m_animatorWildEffect = m_goWildEffect.GetComponent<Animator>();
                m_animEventWildEffect = m_goWildEffect.GetComponent<CAnimationEvent>();
                if (m_animEventWildEffect)
                {
                    // Routes the effect's animation events to OnAnimEventEffectEnd, which starts
                    // the wild move.
                    m_animEventWildEffect.m_AnimatorEnd = OnAnimEventEffectEnd;
                }
            }

            m_tweenFGGoldFrame = new TweenPosition[m_spFGGoldFrameAnim.Length];
            for (int i = 0; i < m_spFGGoldFrameAnim.Length; i++)
            {
                // GetComponent can yield null here, which is why MoveFGGoldFrameTo checks the
                // tween.
                m_tweenFGGoldFrame[i] = m_spFGGoldFrameAnim[i].GetComponent<TweenPosition>();
            }

            m_FGGoldFrameDepth = new int[m_spFGGoldFrameAnim.Length];
            // Indexes 0 and 1 are written directly, so the inspector array needs at least two
            // frames or Awake throws IndexOutOfRangeException. The values match the 6 + index
            // depths that InitData sets.
            m_FGGoldFrameDepth[0] = 6;
			m_FGGoldFrameDepth[1] = 7;

			//原本的SetDepth
			m_iGoldFrameDepth = m_spGoldFrameAnim.Depth;
		}

		public void InitSetData()
		{
            // Uses m_tweenWildEffect and m_tweenFGGoldFrame[1] without null checks, so it must run
            // after Awake has filled them.
            SpriteData[] sSpriteData = new SpriteData[3];
            //圖標動畫
            sSpriteData[0] = new SpriteData("ng_04_a_1_", 0, false);
            sSpriteData[1] = new SpriteData("ng_04_a_1_", 30, 20, true);
            sSpriteData[2] = new SpriteData("ng_04_a_2_", 15, true);
            // Each of the three rock slots gets its own sequence, but all three share
            // OnRockAnimEnd.
            SetRockAnimData(0, OnRockAnimEnd, sSpriteData);

            sSpriteData = new SpriteData[3];
            //圖標動畫
            sSpriteData[0] = new SpriteData("ng_04_b_1_", 0, false);
            sSpriteData[1] = new SpriteData("ng_04_b_1_", 30, 20, true);
            sSpriteData[2] = new SpriteData("ng_04_b_2_", 15, true);
            SetRockAnimData(1, OnRockAnimEnd, sSpriteData);

            sSpriteData = new SpriteData[3];
            //圖標動畫
            sSpriteData[0] = new SpriteData("ng_04_c_1_", 0, false);
            sSpriteData[1] = new SpriteData("ng_04_c_1_", 30, 20, true);
            sSpriteData[2] = new SpriteData("ng_04_c_2_", 15, true);
            SetRockAnimData(2, OnRockAnimEnd, sSpriteData);

            //WILD版圖動畫 - NG,CLOSE版圖
            sSpriteData = new SpriteData[5];
            sSpriteData[0] = new SpriteData("ng_close_a_", 1, 0, false, true, new byte[1]); //開版圖出現時，看不到CLOSE版須用Close版圖遮住
            sSpriteData[1] = new SpriteData("ng_close_a_", 15, true);
            sSpriteData[2] = new SpriteData("ng_open_a_", 15, 5, true);
            sSpriteData[3] = new SpriteData("ng_close_a_", 1, true);
            sSpriteData[4] = new SpriteData("ng_05_wild_", 15, true);
            SetGoldFrameAnimData(OnGoldFramekAnimEnd, sSpriteData);

            sSpriteData = new SpriteData[2];
            sSpriteData[0] = new SpriteData("ng_close_a_", 0, false); //轉盤停止出現
            sSpriteData[1] = new SpriteData("ng_close_a_", 15, true);
            // The NG frame and its close overlay both report through m_funGoldFrameAnimEnd.
            SetGoldFrameCloseAnimData(OnGoldFramekCloseAnimEnd, sSpriteData);

            //WILD移動TWEEN設定
            m_tweenWildEffect.AddOnFinished(OnWildEffectTweenEnd);

			//WILD版圖動畫 - FG, CLOSE版圖
			sSpriteData = new SpriteData[5];
			sSpriteData[0] = new SpriteData("fg_close_b_", 1, 0, false, true, new byte[1]); //開版圖出現時，看不到CLOSE版須用Close版圖遮住
			sSpriteData[1] = new SpriteData("fg_close_b_", 15, true);
			sSpriteData[2] = new SpriteData("ng_open_b_", 15, true);
			sSpriteData[3] = new SpriteData("fg_close_b_", 15, 3, true, true, new byte[15]);
			sSpriteData[4] = new SpriteData("fg_04_wild_", 15, true);
			// Every FG frame receives the same array instance and the same callback.
			SetFGGoldFrameAniData(OnFGGoldFramekAnimEnd, sSpriteData);

			// Has to come after SetFGGoldFrameAniData, which would otherwise overwrite it. As a
			// result, frame 1 reports Close2 with a "_2" suffix.
			m_spFGGoldFrameAnim[1].m_SpriteAnimEnd = OnFGGoldFramekAnimEnd2;

			//FG WILD移動TWEEN設定
			m_tweenFGGoldFrame[1].AddOnFinished(OnFGGoldFrameTweenEnd);

			// Read last, so positions computed before this call all collapse to x 0.
			m_iIconWidth = GameMain.GetInstance.m_SlotMgr.GetIconWidht();
		}

		public void InitData(bool _isAll)
		{
			SetGoldFrameDepth(true);

			if (_isAll)
			{
				m_spGoldFrameAnim.InitColor();
				// With _isAll the NG frame stays active but invisible until something sets Alpha
				// back to 1, such as SetWildEffectDisabled.
				m_spGoldFrameAnim.Alpha = 0.0f;
			}
			
			for (int index_i = 0; index_i < m_spFGGoldFrameAnim.Length; index_i++)
			{
				// Resets the live depths to 6 and 7 but leaves m_FGGoldFrameDepth alone, so values
				// stored by SetFGGoldFrameDepth return at the next MoveFGGoldFrameTo.
				m_spFGGoldFrameAnim[index_i].Depth = 6 + index_i;
			}
		}
		
		public void SetNGAllObjEnabled(bool _bIsEnabled = true)
		{
			SetAllRockEnabled(_bIsEnabled);
			m_spGoldFrameAnim.gameObject.SetActive(_bIsEnabled);
			m_spGoldFrameCloseAnim.gameObject.SetActive(_bIsEnabled);
		}

		public void SetFGAllObjEnabled(bool _bIsEnabled = true)
		{
			// Touches only frames 0 and 1.
			SetFGGoldFrameEnabled(0, _bIsEnabled);
			SetFGGoldFrameEnabled(1, _bIsEnabled);
			SetFGBGEffectEnabled(_bIsEnabled);
		}

		public void SetBackGroundAnim(bool _isNGToFG)
		{
			// Both animators get the same trigger name, so their controllers must both define
			// "ng_fg" and "fg_ng".
			m_BackGroundAnim.SetTrigger((_isNGToFG ? "ng_fg" : "fg_ng"));
			m_ForeGroundAnim.SetTrigger((_isNGToFG ? "ng_fg" : "fg_ng"));

			if (_isNGToFG)
			{
				SetFGBGEffectFadeIn();
			}
			else
			{
				// Fading out leaves the object active; SetFGAllObjEnabled(false) is what
				// deactivates it.
				SetFGBGEffectFadeOut();
			}
		}

		//FG背景效果
		private void SetFGBGEffectEnabled(bool _bIsEnabled = true)
		{
			m_spFGBGEffectAnim.gameObject.SetActive(_bIsEnabled);
		}
		private void SetFGBGEffectFadeIn()
		{
			SetFGBGEffectEnabled(true);
			m_spFGBGEffectAnim.RecoveryColorStep(true);
		}
		private void SetFGBGEffectFadeOut()
		{
			m_spFGBGEffectAnim.SetColorStep();
		}

		//圖標動畫
		public void SetAllRockEnabled(bool _bIsEnabled = true)
		{
			for (int index_i = 0; index_i < m_spRockAnim.Length; index_i++)
			{
				m_spRockAnim[index_i].gameObject.SetActive(_bIsEnabled);
			}
		}

		public void SetRockAnimData(int _iIdx, SpriteAnim.m_delegate _callBack, SpriteData[] _spData)
		{
			// An index past the array end is ignored without error.
			if (_iIdx < m_spRockAnim.Length)
			{			
				m_spRockAnim[_iIdx].SetSpriteData(_spData);
				m_spRockAnim[_iIdx].m_SpriteAnimEnd = _callBack;
			}
		}

		public void PlayRockAnim(int _iIdx, SpriteAnim.enuAnimStep _eAnimStep)
        {
			// Halves the index: 0 and 1 map to rock 0, 2 and 3 to rock 1, and 4 to rock 2.
			_iIdx >>= 1;
			if (_iIdx < m_spRockAnim.Length)
            {
                m_spRockAnim[_iIdx].PlayAnim(_eAnimStep);
			}
		}		

		public int GetRockAnimDepth()
        {
			if (m_spRockAnim.Length > 0)
			{
				return m_spRockAnim[0].Depth;
			}
			// Fallback depth when no rock animations are assigned.
			return 5;
        }

		//Wild Broken動畫
		public void PlayWildBrokenAnim(int _iIdx, SpriteAnim.enuAnimStep _eAnimStep = SpriteAnim.enuAnimStep.Idle)
        {
			// Same halving as PlayRockAnim, so column 3 plays wild-broken animation 1.
			_iIdx >>= 1;
			if (_iIdx < m_spWildBrokenAnim.Length)
            {
                m_spWildBrokenAnim[_iIdx].PlayAnim(_eAnimStep, false, false, true);
			}
		}

		//版圖動畫
		public void SetGoldFrameAnimData(SpriteAnim.m_delegate _callBack, SpriteData[] _spData)
		{
			m_spGoldFrameAnim.SetSpriteData(_spData);
			m_spGoldFrameAnim.m_SpriteAnimEnd = _callBack;
		}

		public void SetGoldFrameCloseAnimData(SpriteAnim.m_delegate _callBack, SpriteData[] _spData)
		{
			m_spGoldFrameCloseAnim.SetSpriteData(_spData);
			m_spGoldFrameCloseAnim.m_SpriteAnimEnd = _callBack;
		}

		public void SetFGGoldFrameAniData(SpriteAnim.m_delegate _callBack, SpriteData[] _spData)
		{
			for (int index_i = 0; index_i < m_spFGGoldFrameAnim.Length; index_i++)
			{				
				m_spFGGoldFrameAnim[index_i].SetSpriteData(_spData);
				m_spFGGoldFrameAnim[index_i].m_SpriteAnimEnd = _callBack;
			}
		}

        //改變版圖等級
        public void ChangeGoldFrameDepth(int _iDepth, float _fTime)
        {
            m_iGoldFrameDepthTo = _iDepth;
            // Runs DoGoldFrameDepth by name after _fTime seconds. The target lives in a field, so
            // a second call before the first fires makes both apply the latest depth.
            Invoke("DoGoldFrameDepth", _fTime);
        }

        private void DoGoldFrameDepth()
        {
			SetGoldFrameDepth(false, m_iGoldFrameDepthTo);
			m_spGoldFrameAnim.PlayFadeOut();
			// Uses the destination column recorded by SetWildEffectEnabled.
			GameMain.GetInstance.m_SlotMgr.SetRockBarClipEnabled(m_iWildEffectMoveToIdx, false, true);
		}

		public void SetGoldFrameDepth(bool _isReset, int _iDepth = 0)
		{
			// Example: (true, 9) applies the Awake depth and ignores 9, while (false, 9) applies
			// 9.
			m_spGoldFrameAnim.Depth = (_isReset ? m_iGoldFrameDepth : _iDepth);
		}

		public void SetGoldFrameMarkColor(bool _isFG = false, int _iIdx = 0)
		{
			if (_isFG)
			{
				// The FG branch returns early, so the NG frame keeps its color.
				m_spFGGoldFrameAnim[_iIdx].SetColorStep();
				return;
			}

			m_spGoldFrameAnim.SetColorStep();
		}

		public void SetAllGoldFrameRecoveryColor()
		{
			m_spFGGoldFrameAnim[0].RecoveryColorStep(false);
			m_spFGGoldFrameAnim[1].RecoveryColorStep(false);
			m_spGoldFrameAnim.RecoveryColorStep(false);
		}

		public void SetGoldFrameRecoveryColor()
		{
			m_spGoldFrameAnim.RecoveryColorStep(false);
		}

		public void SetGoldFrameEnabled(bool _bIsEnabled = true)
		{
			if (m_spGoldFrameAnim)
			{
				m_spGoldFrameAnim.gameObject.SetActive(_bIsEnabled);
			}
		}

		public void PlayGoldFrameAnim(int _iPosIdx, SpriteAnim.enuAnimStep _eAnimStep)
        {
			if (_iPosIdx < 0)
			{
				return;
			}

			Vector3 v = m_spGoldFrameAnim.transform.localPosition;
			// Example with icon width 100: column 0 gives x -200 and column 4 gives x 200. Only
			// negative indexes are rejected here.
			v.x = (_iPosIdx - 2) * m_iIconWidth;
			m_spGoldFrameAnim.transform.localPosition = v;
			m_spGoldFrameAnim.PlayAnim(_eAnimStep);

			if(_eAnimStep == SpriteAnim.enuAnimStep.Close2)
            {
				// Close2 marks the column's wild icon with true, whereas the FG variant passes
				// false.
				GameMain.GetInstance.m_SlotMgr.SetSlotWildIcon(_iPosIdx, true);
			}
		}

		public void PlayGoldFrameCloseAnim(int _iPosIdx)
		{
			if(_iPosIdx < 0)
            {
				return;
            }
			Vector3 v = m_spGoldFrameCloseAnim.transform.localPosition;
			v.x = (_iPosIdx - 2) * m_iIconWidth;
			m_spGoldFrameCloseAnim.transform.localPosition = v;
			m_spGoldFrameCloseAnim.PlayAnim(SpriteAnim.enuAnimStep.Close, false, true, true);
			// Copies the main frame's tint so the overlay matches it.
			m_spGoldFrameCloseAnim.IconColor = m_spGoldFrameAnim.IconColor;
		}

		public void PlayFGGoldFrameAnim(int _iIdx, int _iPosIdx, SpriteAnim.enuAnimStep _eAnimStep)
        {
			if (_iPosIdx < 0)
			{
				return;
			}

			Vector3 v = m_spFGGoldFrameAnim[_iIdx].transform.localPosition;
			v.x = (_iPosIdx - 2) * m_iIconWidth;
			m_spFGGoldFrameAnim[_iIdx].transform.localPosition = v;

			// Close uses the same extra flags as the close overlay. Other steps play with
			// defaults, and Close2 also updates the slot's wild icon.
			if (_eAnimStep == SpriteAnim.enuAnimStep.Close)
			{
				m_spFGGoldFrameAnim[_iIdx].PlayAnim(_eAnimStep, false, true, true);
			}
			else
			{
				m_spFGGoldFrameAnim[_iIdx].PlayAnim(_eAnimStep);

				if (_eAnimStep == SpriteAnim.enuAnimStep.Close2)
				{
					GameMain.GetInstance.m_SlotMgr.SetSlotWildIcon(_iPosIdx, false);
				}
			}
		}

		public void SetFGGoldFrameEnabled(int _iIdx, bool _bIsEnabled = true, int _iMoveToPosIdx = -1)
        {
			if (m_spFGGoldFrameAnim[_iIdx])
			{
				m_spFGGoldFrameAnim[_iIdx].gameObject.SetActive(_bIsEnabled);

				// A move starts only for columns 0 to 4; the default -1 just toggles the frame.
				if (_iMoveToPosIdx >= 0 && _iMoveToPosIdx < 5)
				{
					MoveFGGoldFrameTo(_iIdx, _iMoveToPosIdx);
				}
			}
		}

		public void SetFGGoldFrameDepth(int _iIdx, int _depth)
        {
			// Only stored here; it takes effect at the next MoveFGGoldFrameTo.
			m_FGGoldFrameDepth[_iIdx] = _depth;
        }

		/// <summary>
		/// Scratch fields shared by MoveFGGoldFrameTo, SetWildEffectEnabled and MoveWildEffectTo,
		/// each of which overwrites them before use.
		/// </summary>
		Vector3 fFrom, fTo;
		int index_i;
		public void MoveFGGoldFrameTo(int _iIdx, int _iMoveToPosIdx)
		{
			fFrom = m_spFGGoldFrameAnim[_iIdx].transform.localPosition;
			fTo = m_spFGGoldFrameAnim[_iIdx].transform.localPosition;
			// Only x changes, so y and z keep the frame's current values.
			fTo.x = (_iMoveToPosIdx - 2) * m_iIconWidth;

			if (m_tweenFGGoldFrame[_iIdx])
			{
				m_tweenFGGoldFrame[_iIdx].from = fFrom;
				m_tweenFGGoldFrame[_iIdx].to = fTo;
				// Resetting before PlayForward restarts the tween from fFrom even if it has
				// already run.
				m_tweenFGGoldFrame[_iIdx].ResetToBeginning();
				m_tweenFGGoldFrame[_iIdx].PlayForward();
				
			}

			// Reapplies every stored depth, so how the two frames stack follows m_FGGoldFrameDepth
			// after any move.
			for (index_i = 0; index_i < m_spFGGoldFrameAnim.Length; index_i++)
			{
				m_spFGGoldFrameAnim[index_i].Depth = m_FGGoldFrameDepth[index_i];
			}
		}

        #region Wild

        public void SetWildEffectDisabled()
        {
            // Undoes the alpha 0 that SetWildEffectEnabled set when it placed the effect.
            m_spGoldFrameAnim.Alpha = 1.0f;
            SetWildEffectEnabled(false);
        }

        public void SetWildEffectEnabled(bool _bIsEnabled = true, int _iPosIdx = -1, int _iMoveToPosIdx = -1)
        {
            if (m_goWildEffect)
            {
                m_goWildEffect.SetActive(_bIsEnabled);

				// A valid source column hides the NG frame, puts the effect on that column and
				// records it for the rock animation.
				if (_iPosIdx >= 0 && _iPosIdx < 5)
                {
					m_spGoldFrameAnim.Alpha = 0.0f;
					fFrom = m_goWildEffect.transform.localPosition;
					fFrom.x = (_iPosIdx - 2) * m_iIconWidth;
					m_goWildEffect.transform.localPosition = fFrom;
					m_iWildEffectIdx = _iPosIdx;
                }

				if (_iMoveToPosIdx >= 0 && _iMoveToPosIdx < 5)
				{
                    m_iWildEffectMoveToIdx = _iMoveToPosIdx;

                    // The hidden NG frame is parked on the destination column, so it is already in
                    // place when SetWildEffectDisabled shows it.
                    Vector3 v = m_spGoldFrameAnim.transform.localPosition;
					v.x = (_iMoveToPosIdx - 2) * m_iIconWidth;
					m_spGoldFrameAnim.transform.localPosition = v;
				}
			}
        }

        public void MoveWildEffectTo(int _iIdx)
        {
            fFrom = m_goWildEffect.transform.localPosition;
            fTo = m_goWildEffect.transform.localPosition;
			fTo.x = (_iIdx - 2) * m_iIconWidth;

			if (m_tweenWildEffect)
			{
				m_tweenWildEffect.from = fFrom;
				m_tweenWildEffect.to = fTo;
				m_tweenWildEffect.ResetToBeginning();
				m_tweenWildEffect.PlayForward();
			}
            // The sound plays even when no tween is attached.
            GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_NGFWild);
        }

        private void OnWildEffectTweenEnd()
        {
            SetWildEffectMoveEnd();
            // First the move_end trigger and sound fire, then one second later the effect is
            // hidden and the NG frame is revealed.
            Invoke("SetWildEffectDisabled", 1.0f);
        }

		private void OnFGGoldFrameTweenEnd()
        {
			Debug.Log("OnFGGoldFrameTweenEnd");
			if (m_funFGGoldFrameMoveEnd != null)
			{
				m_funFGGoldFrameMoveEnd("fg_goldframe_move_end");
			}
		}

		private void SetWildEffectMoveEnd()
        {
            m_animatorWildEffect.SetTrigger("move_end");
            GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_NGFWildStop, 0.5f);
        }

        private void OnAnimEventEffectEnd(string _state)
        {
            // Other event names are ignored. This one starts the tween toward the destination,
            // unclips the source column and closes the rock on it.
            if (_state == "OnWildEffect_Move")
            {
                MoveWildEffectTo(m_iWildEffectMoveToIdx);
                GameMain.GetInstance.m_SlotMgr.SetRockBarClipEnabled(m_iWildEffectIdx, false, true);
                // m_iWildEffectIdx is a column, so PlayRockAnim halves it; for example, column 4
                // plays rock 2.
                PlayRockAnim(m_iWildEffectIdx, SpriteAnim.enuAnimStep.Close);
                GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_NGStone);
            }
        }
        #endregion

        private void OnRockAnimEnd(string _state)
		{
			Debug.Log(" OnRockAnimEnd _state : " + _state);
			if (m_funRockAnimEnd != null)
			{
				m_funRockAnimEnd(_state);
			}
		}
	
		private void OnGoldFramekAnimEnd(string _state)
		{
			Debug.Log(" OnGoldFramekAnimEnd _state : " + _state);
			if (m_funGoldFrameAnimEnd != null)
			{
				m_funGoldFrameAnimEnd(_state);
			}
		}

		private void OnGoldFramekCloseAnimEnd(string _state)
		{
			Debug.Log(" OnGoldFramekCloseAnimEnd _state : " + _state);
			// Shares the main frame's delegate, so a listener can tell the two sprites apart only
			// by the state string.
			if (m_funGoldFrameAnimEnd != null)
			{
				m_funGoldFrameAnimEnd(_state);
			}
		}

		private void OnFGGoldFramekAnimEnd(string _state)
		{
			Debug.Log(" OnFGGoldFramekAnimEnd _state : " + _state);
			if (m_funFGGoldFrameAnimEnd != null)
			{
				m_funFGGoldFrameAnimEnd(_state);
			}
		}

		private void OnFGGoldFramekAnimEnd2(string _state)
		{
			Debug.Log(" OnFGGoldFramekAnimEnd2 _state : " + _state);
			if (m_funFGGoldFrameAnimEnd != null)
			{
				// Example: frame 1 ending "Close2" forwards "Close2_2". Every other state is
				// passed through unchanged, just as for frame 0.
				if (_state == SpriteAnim.enuAnimStep.Close2.ToString())
				{
					m_funFGGoldFrameAnimEnd(_state + "_2");
				}
				else
				{
					m_funFGGoldFrameAnimEnd(_state);
				}
			}
		}
    }
}
