using UnityEngine;

namespace Game64
{
	/// <summary>
	/// 控制UIWidget
	/// </summary>
	public class FadeEffect : MonoBehaviour 
	{
		/// <summary>
		/// FadeType
		/// </summary>
		public enum FadeType
		{ 
			eFadeIn,
			eFadeOut
		}
		
		public delegate void onFinished();
		
		
		public FadeType m_FadeType = FadeType.eFadeIn;
		public onFinished m_OnFinished;
		
		public UIWidget m_Widget;
		
		public int m_nTick = 30;
		
		public bool m_bAutoPlay;	// 是否進行Awake時自動動畫
		public bool m_bPingPong;	// 是否進行Fade In、Fade Out交替的動畫

		public float m_fFrom;
		public float m_fTo;

		private bool m_bPlay;
		private float m_fChangeAlpha;

		private bool m_bInit;
		private FadeType m_InitFadeType;
		private float m_fInitFrom;
		private float m_fInitTo;
		
		#region DO NOT CHANGE *********************************************

		/// <summary>
		/// 設定Alpha
		/// </summary>
		/// <param name="alpha"></param>
		public void setAlpha(float alpha)
		{
			if(alpha < 0f)
				alpha = 0f;
			if(alpha > 1f)
				alpha = 1f;

			m_Widget.alpha = alpha;
		}
		
		/// <summary>
		/// 取得Alpha
		/// </summary>
		/// <returns>目前透明度</returns>
		public float getAlpha()
		{
			return m_Widget.alpha;
		}
		
		/// <summary>
		/// The serialized widget is always replaced by the component on this object.
		/// </summary>
		void Awake()
		{
			m_Widget = GetComponent<UIWidget>();
		}
		
		void OnEnable()
		{
			// 自動撥放
			if(m_bAutoPlay)
			{
				// The inspector values are saved on first enable, so a ping-pong run, which swaps
				// from and to, restarts from the original setup each time the object is enabled.
				if(!m_bInit)
				{
					m_bInit = true;
					m_InitFadeType= m_FadeType;
					m_fInitFrom	  = m_fFrom;
					m_fInitTo	  = m_fTo;
				}

				m_FadeType = m_InitFadeType;
				m_fFrom = m_fInitFrom;
				m_fTo	= m_fInitTo;

				// 淡入
				if(m_FadeType == FadeType.eFadeIn)
				{
					fadeIn(m_nTick, m_fFrom, m_fTo, null);
				}
				// 淡出
				else if(m_FadeType == FadeType.eFadeOut)
				{
					fadeOut(m_nTick, m_fFrom, m_fTo, null);
				}
			}
		}
		
		void Update()
		{
			// Fade In、Fade Out的實現，這樣寫也算較有效能？
			if(m_bPlay)
			{
				// Alpha moves by a fixed step per frame; tick is frames, so 30 ticks is about one
				// second only at 30 fps.
				m_Widget.alpha += m_fChangeAlpha;
				
				// Fade In
				if(m_FadeType == FadeType.eFadeIn)
				{
					if(m_Widget.alpha >= m_fTo)	// TO目標值, FROM不一定是0
					{
						m_Widget.alpha = m_fTo;
						// The callback runs before the ping-pong restart, and the restart keeps
						// m_OnFinished, so it fires at the end of every leg.
						doFinishedCallBack();
						
						if(m_bPingPong)
						{
							fadeOut(m_nTick, m_fTo, m_fFrom);	// 交替動畫
						}
						else if(m_FadeType == FadeType.eFadeIn)
						{
							stopForOnce();
						}
					}
				}
				// Fade Out
				else if(m_FadeType == FadeType.eFadeOut)
				{
					if(m_Widget.alpha <= m_fTo)	// TO目標值, FROM不一定是1
					{
						m_Widget.alpha = m_fTo;
						doFinishedCallBack();
						
						if(m_bPingPong)
						{
							// Because from and to are swapped, a fade out ending at 0 will fade
							// back in to the old start.
							fadeIn(m_nTick, m_fTo, m_fFrom);	// 交替動畫
						}
						else if(m_FadeType == FadeType.eFadeOut)
						{
							stopForOnce();
						}
					}
				}
			}
		}
		
		#endregion
		
		#region FadeIn
		/// <summary>
		/// 淡入 (Alpha 0-1)
		/// </summary>
		/// <param name="tick">1 Second: 30 tick</param>
		/// <param name="onFinished"></param>
		public void fadeIn(int tick, onFinished onFinished = null)
		{
			fadeIn(tick, 0f, 1f, onFinished);	// Alpha 0-1
		}

		/// <summary>
		/// 淡入 (Alpha from-to)
		/// </summary>
		/// <param name="tick">1 Second: 30 tick</param>
		/// <param name="from">0 ~ 1</param>
		/// <param name="to">0 ~ 1</param>
		/// <param name="onFinished"></param>
		public void fadeIn(int tick, float from, float to, onFinished onFinished = null)
		{
			// TO Check
			if(tick <= 0)
				tick = 1;
			if(from < 0f)
				from = 0f;
			else if(from > 1f)
				from = 1f;
			if(to < 0f)
				to = 0f;
			else if(to > 1f)
				to = 1f;

			// 初始值
			m_fFrom = from;
			m_fTo = to;
			m_Widget.alpha = m_fFrom;

			// Setup
			m_nTick = tick;
			m_bPlay = true;
			m_FadeType = FadeType.eFadeIn;
			// Step is the distance split evenly over tick frames, e.g. 0 to 1 over 30 ticks is
			// about 0.033 per frame.
			m_fChangeAlpha = Mathf.Abs(m_fFrom - m_fTo)/tick;
			m_OnFinished = onFinished;
		}
		#endregion
		
		#region FadeOut
		/// <summary>
		/// 淡出 (Alpha 1-0)
		/// </summary>
		/// <param name="tick">1 Second: 30 tick</param>
		/// <param name="onFinished"></param>
		public void fadeOut(int tick, onFinished onFinished = null)
		{
			fadeOut(tick, 1f, 0f, onFinished);	// Alpha 1-0
		}
		
		/// <summary>
		/// 淡出 (Alpha from-to)
		/// </summary>
		/// <param name="tick">1 Second: 30 tick</param>
		/// <param name="from">0 ~ 1</param>
		/// <param name="to">0 ~ 1</param>
		/// <param name="onFinished"></param>
		public void fadeOut(int tick, float from, float to, onFinished onFinished = null)
		{
			// TO Check
			if(tick <= 0)
				tick = 1;
			if(from < 0f)
				from = 0f;
			else if(from > 1f)
				from = 1f;
			if(to < 0f)
				to = 0f;
			else if(to > 1f)
				to = 1f;
			
			// 初始值
			m_fFrom = from;
			m_fTo = to;
			m_Widget.alpha = m_fFrom;
			
			// Setup
			m_nTick = tick;
			m_bPlay = true;
			m_FadeType = FadeType.eFadeOut;
			m_fChangeAlpha = -(Mathf.Abs(m_fFrom - m_fTo)/tick);
			m_OnFinished = onFinished;
		}
		#endregion
		
		#region Stop Related
		/// <summary>
		/// Unlike stop, this keeps the callback so a later ping-pong or restart can still use it.
		/// </summary>
		public void stopForOnce()
		{
			m_bPlay = false;
			m_fChangeAlpha = 0;
		}
		
		public void stop()
		{
			m_bPlay = false;
			m_fChangeAlpha = 0;
			m_OnFinished = null;
		}
		
		public void reset(float initAlpha)
		{
			stop();
			if(initAlpha < 0f)
				initAlpha = 0f;
			if(initAlpha > 1f)
				initAlpha = 1f;

			m_Widget.alpha = initAlpha;
		}
		#endregion
		
		private void doFinishedCallBack()
		{
			if(m_OnFinished != null)
			{
				m_OnFinished();
			}
		}
	}
}
