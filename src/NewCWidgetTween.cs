/*
 * Animates a UIWidget's alpha and its uniform X/Y scale one step per Update call, so durations are
 * counted in frames rather than seconds. The static helpers find the component on the widget's
 * object or add it there, then forward to the instance methods. The instance methods store the
 * start, end and duration, reset the tick counter and apply the start value at once. Update then
 * advances each active tween by linear interpolation until its tick reaches the duration. Alpha
 * and scale run independently and can overlap.
 */
using UnityEngine;

public class NewCWidgetTween : MonoBehaviour
{
    /// <summary>
    /// Invoked with this component's game object when an alpha tween finishes.
    /// </summary>
    public delegate void OnTweenEnd(GameObject obj);

    private UIWidget m_Widget;
    //遊戲物件
    private Transform m_Transform;
    //控制透明
    private bool m_bPlayAlpha = false;
    private float m_from = 0;
    private float m_to = 0;
    private int m_iAlphaDuration = 0;
    private int m_iAlphaTick = 0;
    //控制大小
    private bool m_bPlayScale = false;
    /// <summary>
    /// Holds the last scale written by SetScale, and its x is where the two-argument PlayScale
    /// starts. It stays zero until SetScale first runs, so that overload starts from 0 if nothing
    /// has set a scale yet.
    /// </summary>
    private Vector3 m_v3Scale = new Vector3();
    private int m_iScaleTick = 0;
    private int m_iScaleDuration = 0;
    private float m_fBaseScale = 1f;
    private float m_fTargetScale = 1f;

    private OnTweenEnd onAlphaEnd;
    private OnTweenEnd onScaleEnd;

    public static void PlayAlpha(UIWidget widget, float from, float to, int iDurationTick, OnTweenEnd funOnAlphaEnd = null)
    {
        NewCWidgetTween tween = widget.GetComponent<NewCWidgetTween>();
        if (tween == null)
        {
            tween = widget.gameObject.AddComponent<NewCWidgetTween>();
        }
        tween.PlayAlpha(from, to, iDurationTick, funOnAlphaEnd);
    }

    /// <summary>
    /// Restarting replaces any running alpha tween and its callback. The widget jumps to from
    /// immediately, so the first Update already shows one step past it.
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
        NewCWidgetTween tween = widget.GetComponent<NewCWidgetTween>();
        if (tween == null)
        {
            tween = widget.gameObject.AddComponent<NewCWidgetTween>();
        }
        tween.PlayScale(fScaleFrom, fScaleTo, iDurationTick);
    }

    public void PlayScale(float fScaleFrom, float fScaleTo, int iDurationTick)
    {
        m_fBaseScale = fScaleFrom;
        m_fTargetScale = fScaleTo;
        m_iScaleDuration = iDurationTick;
        m_iScaleTick = 0;
        m_bPlayScale = true;

        SetScale(fScaleFrom);
    }

    /// <summary>
    /// A nonzero duration eases from the current scale to fScaleTo. A zero duration only halts the
    /// scale tween, leaves localScale where it is and ignores fScaleTo.
    /// </summary>
    public static void StopPlayScale(UIWidget widget, float fScaleTo, int iDurationTick)
    {
        NewCWidgetTween tween = widget.GetComponent<NewCWidgetTween>();
        if (tween == null)
        {
            tween = widget.gameObject.AddComponent<NewCWidgetTween>();
        }
        if (iDurationTick != 0)
        {
            tween.PlayScale(fScaleTo, iDurationTick);
        }
        else
        {
            tween.m_iScaleTick = 0;
            tween.m_bPlayScale = false;
        }
    }

    public static void PlayScale(UIWidget widget, float fScaleTo, int iDurationTick)
    {
        NewCWidgetTween tween = widget.GetComponent<NewCWidgetTween>();
        if (tween == null)
        {
            tween = widget.gameObject.AddComponent<NewCWidgetTween>();
        }
        tween.PlayScale(fScaleTo, iDurationTick);
    }

    /// <summary>
    /// Starts from m_v3Scale.x instead of reading the transform, so a scale changed by other code
    /// is not picked up here.
    /// </summary>
    public void PlayScale(float fScaleTo, int iDurationTick)
    {
        m_fBaseScale = m_v3Scale.x;
        m_fTargetScale = fScaleTo;
        m_iScaleDuration = iDurationTick;
        m_iScaleTick = 0;
        m_bPlayScale = true;

        SetScale(m_v3Scale.x);
    }

    // Use this for initialization
    void Awake()
    {
        m_Widget = GetComponent<UIWidget>();
        if (m_Widget == null)
        {
            gameObject.AddComponent<UIWidget>();
        }
        m_Transform = transform;
    }

    // Update is called once per frame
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
        m_iAlphaTick++;
        // For example, a tween from 0 to 1 over 4 ticks gives 0.25, 0.5, 0.75 and then 1, with the
        // callback on tick 4. A duration of 0 gives 1/0, which is infinity; Lerp clamps that to 1,
        // so the tween ends on the first frame.
        m_Widget.alpha = Mathf.Lerp(m_from, m_to, (float)m_iAlphaTick / m_iAlphaDuration);
        if (m_iAlphaTick >= m_iAlphaDuration)
        {
            m_bPlayAlpha = false;
            if (onAlphaEnd != null)
            {
                onAlphaEnd(gameObject);
            }
        }
    }

    void UpdateScale()
    {
        m_iScaleTick++;
        // Uses the same linear stepping as UpdateAlpha and stops when the tick reaches the
        // duration.
        float fScale = Mathf.Lerp(m_fBaseScale, m_fTargetScale, (float)m_iScaleTick / m_iScaleDuration);
        SetScale(fScale);
        if (m_iScaleTick >= m_iScaleDuration)
        {
            m_bPlayScale = false;
        }
    }

    /// <summary>
    /// Writes the value to x and y only, and z is forced to 1.
    /// </summary>
    void SetScale(float fScale)
    {
        m_v3Scale.x = fScale;
        m_v3Scale.y = fScale;
        m_v3Scale.z = 1f;

        m_Transform.localScale = m_v3Scale;
    }
}
