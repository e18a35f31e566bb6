/*
 * Scales its transform in x and y once per frame, growing from 0 to 1 (zoom in) or shrinking from
 * 1 to 0 (zoom out). zoomIn or zoomOut sets the start scale and step, and Update applies either a
 * straight ramp or a bounce that first passes 1.2. The speed is set in frames, not seconds. When a
 * zoom ends, the callback runs and the effect either stops or, when m_bLoop is set, starts the
 * opposite zoom.
 */
using UnityEngine;

namespace Game64
{
public class ZoomEffect : MonoBehaviour {
	public enum ZoomType
	{
		eZoomIn = 0,
		eZoomOut = 1
	}

	public ZoomType m_ZoomType = ZoomType.eZoomIn;
	public delegate void onFinished();
	public onFinished m_OnFinished = null;
	public bool m_bAutoPlay = false;
	public bool m_bLoop = false;
	Transform m_trans;
	bool m_bPlay = false;
	float m_fCurrentValue;
	float m_fChangeValue;
	int m_nStep;
	/// <summary>
	/// Frame count for a full 0-to-1 ramp, used by autoplay and by loop restarts.
	/// </summary>
	public int m_nTick = 30;
	public bool m_bBounce = true;

	public float getScale()
	{
		return m_fCurrentValue;
	}
	// Use this for initialization
	void Awake () {
		m_trans = GetComponent<Transform>();
	}

	void OnEnable()
	{

		if(m_bAutoPlay)
		{
			if(m_ZoomType ==  ZoomType.eZoomIn)
			{
				zoomIn(m_nTick);
			}else if(m_ZoomType == ZoomType.eZoomOut)
			{
				zoomOut(m_nTick);
			}

		}
	}
	// Update is called once per frame
	void Update ()
	{
		if(m_bPlay)
		{
			if(m_bBounce)
			{
				if(m_ZoomType == ZoomType.eZoomIn)
				{
					updateBonuceZoomIn();
				}else if(m_ZoomType == ZoomType.eZoomOut)
				{
					updateBonuceZoomOut();
				}

			}else
			{
				updateZoom();
			}
		}
	}


	void updateBonuceZoomIn()
	{
		// The bounce runs 1.2 times faster: with 30 ticks the step is 0.04 per frame, reaching 1.2
		// after 25 frames, then it reverses and settles at 1.0 about 5 frames later.
		m_fCurrentValue += m_fChangeValue*1.2f;
		m_trans.localScale = new Vector3(m_fCurrentValue, m_fCurrentValue, 1);
		if(m_nStep == 0)
		{
			if(m_fCurrentValue >= 1.2f)
			{

				m_fCurrentValue = 1.2f;
				m_trans.localScale = new Vector3(m_fCurrentValue, m_fCurrentValue, 1);
				m_fChangeValue = -m_fChangeValue;
				m_nStep = 1;

			}
		}else if(m_nStep == 1)
		{
			if(m_fCurrentValue <= 1.0f)
			{

				m_fCurrentValue = 1.0f;
				m_trans.localScale = new Vector3(m_fCurrentValue, m_fCurrentValue, 1);
				doFinishedCallBack();
				if(m_bLoop)
				{
					zoomOut(m_nTick);
				}else
				{
					stopForOnce();
				}

			}
		}

	}

	void updateBonuceZoomOut()
	{
		// Because m_fChangeValue is negative here, negating it first grows the scale from 1.0 to
		// 1.2 (5 frames with 30 ticks). After the sign flip it shrinks to 0 over about 25 frames.
		m_fCurrentValue += -m_fChangeValue*1.2f;
		m_trans.localScale = new Vector3(m_fCurrentValue, m_fCurrentValue, 1);
		if(m_nStep == 0)
		{
			if(m_fCurrentValue >= 1.2f)
			{

				m_fCurrentValue = 1.2f;
				m_trans.localScale = new Vector3(m_fCurrentValue, m_fCurrentValue, 1);
				m_fChangeValue = -m_fChangeValue;
				m_nStep = 1;

			}
		}else if(m_nStep == 1)
		{
			if(m_fCurrentValue <= 0)
			{
				m_fCurrentValue = 0;
				m_trans.localScale = new Vector3(m_fCurrentValue, m_fCurrentValue, 1);
				doFinishedCallBack();
				if(m_bLoop)
				{
					// Loop restarts pass no callback, so m_OnFinished is cleared and the caller's
					// callback fires only for the first zoom.
					zoomIn(m_nTick);
				}else
				{
					stopForOnce();
				}

			}
		}
	}

	void updateZoom()
	{
		// The plain ramp steps by 1/tick per frame; with 30 ticks it reaches its end in about 30
		// frames and is then clamped to exactly 1 or 0.
		m_fCurrentValue += m_fChangeValue;
		m_trans.localScale = new Vector3(m_fCurrentValue, m_fCurrentValue, 1);
		if(m_ZoomType == ZoomType.eZoomIn)
		{
			if(m_fCurrentValue >= 1.0f)
			{

				m_fCurrentValue = 1.0f;
				m_trans.localScale = new Vector3(m_fCurrentValue, m_fCurrentValue, 1);
				doFinishedCallBack();
				if(m_bLoop)
				{
					zoomOut(m_nTick);
				}else
				{
					stopForOnce();
				}

			}

		}else if(m_ZoomType == ZoomType.eZoomOut)
		{
			if(m_fCurrentValue <= 0.0f)
			{
				m_fCurrentValue = 0f;
				m_trans.localScale = new Vector3(m_fCurrentValue, m_fCurrentValue, 1);
				doFinishedCallBack();
				if(m_bLoop)
				{
					zoomIn(m_nTick);
				}else
				{
					stopForOnce();
				}

			}
		}



	}

	public void zoomIn(int tick, onFinished onFinished = null)
	{
		if(tick <= 0)
		{
			// A tick of zero or less is treated as 1, which reaches full size in one frame and
			// avoids dividing by zero.
			tick = 1;
		}
		m_fCurrentValue = 0;
		m_trans.localScale = new Vector3(m_fCurrentValue, m_fCurrentValue, 1);
		m_nStep = 0;
		m_bPlay = true;
		m_ZoomType = ZoomType.eZoomIn;
		m_fChangeValue = 1.0f/(float)tick;
		m_OnFinished = onFinished;
	}

	public void zoomOut(int tick, onFinished onFinished = null)
	{
		if(tick <= 0)
		{
			tick = 1;
		}



		m_fCurrentValue = 1.0f;
		m_trans.localScale = new Vector3(m_fCurrentValue, m_fCurrentValue, 1);
		m_nStep = 0;
		m_bPlay = true;
		m_ZoomType = ZoomType.eZoomOut;
		m_fChangeValue = -1.0f/(float)tick;
		m_OnFinished = onFinished;
	}

	/// <summary>
	/// Stops the zoom but keeps the callback, unlike stop, which also clears it.
	/// </summary>
	public void stopForOnce()
	{
		m_bPlay = false;
		m_fChangeValue = 0;
	}

	public void stop()
	{
		m_bPlay = false;
		m_fChangeValue = 0;
		m_OnFinished = null;
	}

	/// <summary>
	/// Stops the zoom, drops the callback and sets the scale at once, for example to show the
	/// object at full size without animating.
	/// </summary>
	public void reset(float initScale)
	{
		stop();
		m_fCurrentValue = initScale;
		m_trans.localScale = new Vector3(initScale, initScale, 1);
	}

	void doFinishedCallBack()
	{
		if(m_OnFinished != null)
		{
			m_OnFinished();
		}
	}
}
}
