/*
 * Displays win amounts. CSpriteNumber draws a number as one atlas sprite per digit, CWidgetTween
 * runs frame-counted alpha and scale tweens on a widget, and CWinShowMgr combines the two into a
 * win panel that fades in and out. For a big-win type, CWinShowMgr instead plays a CBigWin entry
 * loaded once from an asset bundle, and falls back to the plain panel until that load finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using Public;

public class CSpriteNumber : MonoBehaviour
{
	public UIAtlas m_Atlas;
	public string m_sPreName;
	/// <summary>
	/// 數字之間的間隔
	/// </summary>
	public int m_iWidth;
	/// <summary>
	/// 數字對齊方式
	/// </summary>
	public TextAlignment m_textAlign;

	private int i = 0;
	private UIWidget m_Widget;

	private List<CNumberUnit> m_listNumber = new List<CNumberUnit>();

	public void SetNumber(long iNum)
	{
		string sNum = iNum.ToString();

		// Digit children are created on demand and kept; leftover digits from a longer earlier
		// number are hidden with alpha 0 rather than removed.
		while (m_listNumber.Count < sNum.Length)
		{
			m_listNumber.Add(new CNumberUnit(NGUITools.AddChild(this.gameObject), m_Atlas, _iDepth));
		}

		int iPosX = 0;

		// Offsets use integer division. For 3 digits and a width of 20, Center gives -20, 0, 20;
		// Left gives 10, 30, 50; Right gives -50, -30, -10, so the last digit's centre sits half a
		// width left of zero.
		if (TextAlignment.Center == m_textAlign)
		{
			iPosX = -(sNum.Length - 1) * m_iWidth / 2;
		}
		else if (TextAlignment.Left == m_textAlign)
		{
			iPosX = m_iWidth / 2;
		}
		else if (TextAlignment.Right == m_textAlign)
		{
			iPosX = -(sNum.Length * 2 - 1) * m_iWidth / 2;
		}
		
		for (i = 0; i < sNum.Length; ++i)
		{
			m_listNumber[i].SetPosX(iPosX + i * m_iWidth);
			m_listNumber[i].SetNumber(m_sPreName, sNum.Substring(i, 1));
		}

		for (i = sNum.Length; i < m_listNumber.Count; ++i)
		{
			m_listNumber[i].SetAlpha(0);
		}
	}

	/// <summary>
	/// Depth of this object's UIWidget, looked up once and cached; new digits are drawn at that
	/// depth.
	/// </summary>
	int _iDepth
	{
		get
		{
			if (null == m_Widget)
			{
				m_Widget = GetComponent<UIWidget>();
			}
			return m_Widget.depth;
		}
	}

	public class CNumberUnit
	{
		UISprite m_sprite;
		Transform m_tm;

		Vector2 m_V2Pos;

		/// <summary>
		/// Each digit starts inactive until SetNumber first shows it.
		/// </summary>
		public CNumberUnit(GameObject obj, UIAtlas atlas, int iDepth)
		{
			obj.name = "NumberUnit";
			m_sprite = obj.AddComponent<UISprite>();
			m_sprite.atlas = atlas;
			m_sprite.depth = iDepth;
			m_tm = obj.transform;
			
			obj.SetActive(false);
		}

		public void SetNumber(string sName, string sNum)
		{
			SetAlpha(1);
			m_sprite.gameObject.SetActive(true);
			m_sprite.spriteName = sName + sNum;
			m_sprite.MakePixelPerfect();
		}

		public void SetPosX(int X)
		{
			m_V2Pos = m_tm.localPosition;
			m_V2Pos.x = X;
			m_tm.localPosition = m_V2Pos;
		}

		public void SetAlpha(float fAlpha)
		{
			m_sprite.alpha = fAlpha;
		}
	}

} //end of class

public class CWidgetTween : MonoBehaviour
{
	UIWidget m_Widget;
	Transform m_Transform;

	#region For Alpha Play
	public delegate void OnTweenEnd(GameObject obj);

	bool m_bPlayAlpha = false;
	float m_from = 0;
	float m_to = 0;
	int m_iAlphaDuration = 0;
	int m_iAlphaTick = 0;
	#endregion

	#region For Scale Play
	bool m_bPlayScale = false;
	Vector2 m_v2Scale;
	int m_iScaleTick = 0;
	int m_iScaleDuration = 0;
	float m_fBaseScale = 0;
	float m_fTargetScale = 0;
	#endregion

	OnTweenEnd onAlphaEnd = null;
	OnTweenEnd onScaleEnd = null;

	/// <summary>
	/// Adds the component on first use. On an active object, its Awake runs during AddComponent and
	/// sets m_Widget before the instance call.
	/// </summary>
	public static void PlayAlpha(UIWidget widget, float from, float to, int iDurationTick, OnTweenEnd funOnAlphaEnd = null)
	{
		CWidgetTween ctw = widget.GetComponent<CWidgetTween>();

		if (null == ctw)
		{
			ctw = widget.gameObject.AddComponent<CWidgetTween>();
		}

		ctw.PlayAlpha(from, to, iDurationTick, funOnAlphaEnd);
	}

	/// <summary>
	/// Restarting replaces any running alpha tween together with its callback, and the old callback
	/// is not called.
	/// </summary>
	public void PlayAlpha(float from, float to, int iDurationTick, OnTweenEnd funOnAlphaEnd = null)
	{
		m_from = from;
		m_to = to;
		m_iAlphaDuration = iDurationTick;
		m_iAlphaTick = 0;
		m_bPlayAlpha = true;
		onAlphaEnd = funOnAlphaEnd;

		m_Widget.alpha = m_from;
	}

	public static void PlayScale(UIWidget widget, float fScaleFrom, float fScaleTo, int iDurationTick)
	{
		CWidgetTween ctw = widget.GetComponent<CWidgetTween>();

		if (null == ctw)
		{
			ctw = widget.gameObject.AddComponent<CWidgetTween>();
		}

		ctw.PlayScale(fScaleFrom, fScaleTo, iDurationTick);
	}

	public void PlayScale(float fScaleFrom, float fScaleTo, int iDurationTick)
	{
		m_fBaseScale = fScaleFrom;
		m_fTargetScale = fScaleTo;
		m_iScaleDuration = iDurationTick;
		m_iScaleTick = 0;
		m_bPlayScale = true;
		SetScale(m_fBaseScale);
	}

	void Awake()
	{
		m_Widget = GetComponent<UIWidget>();

		if (null == m_Widget)
		{
			m_Widget = gameObject.AddComponent<UIWidget>();
		}

		m_Transform = transform;
	}

	void Update()
	{
		if (m_bPlayAlpha)
		{
			UpdateAlpha();
		}

		if (m_bPlayScale)
		{
			UpdateScale();
		}
	}

	void UpdateAlpha()
	{
		++m_iAlphaTick;
		// Durations count Update frames, so 30 ticks reach the end value on the 30th frame.
		// Mathf.Lerp clamps t, so a duration of 0 ends on the first frame.
		m_Widget.alpha = Mathf.Lerp(m_from, m_to, (float)m_iAlphaTick / (float)m_iAlphaDuration);

		if (m_iAlphaTick >= m_iAlphaDuration)
		{
			m_bPlayAlpha = false;

			if (null != onAlphaEnd)
			{
				onAlphaEnd(gameObject);
			}
		}
	}

	void UpdateScale()
	{
		++m_iScaleTick;
		// Unlike the alpha tween, a finished scale tween calls nothing.
		SetScale(Mathf.Lerp(m_fBaseScale, m_fTargetScale, (float)m_iScaleTick / (float)m_iScaleDuration));

		if (m_iScaleTick >= m_iScaleDuration)
		{
			m_bPlayScale = false;
		}
	}

	void SetScale(float fScale)
	{
		m_v2Scale.x = fScale;
		m_v2Scale.y = fScale;
		// The Vector2 converts to a Vector3 with z set to 0.
		m_Transform.localScale = m_v2Scale;
	}

} //end of class

public class CWinShowMgr : MonoBehaviour
{
	public UIWidget m_container;
	public CSpriteNumber m_Number;

	Transform m_tmBigWinRoot;

	CBigWin m_BigWin = null;
	BigWinType m_eType = BigWinType.None;

	bool m_bInit = false;
	
	/// <summary>
	/// Only the first call does anything, so the effect loads once, under the first root given.
	/// </summary>
	public void Init(Transform goBigWinRoot)
	{
		if (m_bInit)
		{
			return;
		}

		m_bInit = true;
		m_tmBigWinRoot = goBigWinRoot;
		BundleLoader.Create("Effect_BigWin", OnBigWinLoaded, false);
	}

	public void FadeIn(int iDurationTick, long iScore, BigWinType eType = BigWinType.None, CWidgetTween.OnTweenEnd funEnd = null)
	{
		m_eType = eType;

		// The entry index is the type's value minus one. Until the effect has loaded, this call
		// starts the load and falls back to the plain panel with the type cleared, so FadeOut does
		// not call Stop on an effect that is not there. The big-win path neither fades the panel
		// nor calls funEnd.
		if (BigWinType.None != m_eType)
		{
			if (null == m_BigWin)
			{
				Init(transform);
				m_eType = BigWinType.None;
			}
			else
			{
				m_BigWin.Play(iScore, (int)m_eType - 1);
				return;
			}
		}

		CWidgetTween.PlayScale(m_container, 0, 1, iDurationTick);
		CWidgetTween.PlayAlpha(m_container, 0, 1, iDurationTick, funEnd);
		m_Number.SetNumber(iScore);
	}

	public void FadeOut(int iDurationTick, CWidgetTween.OnTweenEnd funEnd = null)
	{
		// Hides the big-win effect when one was playing.
		if (BigWinType.None != m_eType)
		{
			m_BigWin.Stop();
		}

		m_eType = BigWinType.None;

		// Any visible widget fades out from its current alpha and scale, including one still
		// fading in; a hidden widget is left as it is and funEnd is not called.
		if (0 < m_container.alpha)
		{
			CWidgetTween.PlayScale(m_container, m_container.transform.localScale.x, 0, iDurationTick);
			CWidgetTween.PlayAlpha(m_container, m_container.alpha, 0, iDurationTick, funEnd);
		}
	}

	public void SetVisible(bool bShow)
	{
		// Sets alpha directly, without a tween, and stops any loaded big-win effect.
		m_container.alpha = bShow ? 1 : 0;

		if (null != m_BigWin)
		{
			m_BigWin.Stop();
		}
	}

	void Awake()
	{
		SetVisible(false);
	}

	void OnBigWinLoaded(GameObject go)
	{
		if (null == go)
		{
			return;
		}

		// Placed at the root's origin with unit scale. Stop hides every entry until a big win
		// plays.
		go.transform.parent = m_tmBigWinRoot;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		m_BigWin = go.GetComponent<CBigWin>();
		m_BigWin.Stop();
	}

} //end of class
