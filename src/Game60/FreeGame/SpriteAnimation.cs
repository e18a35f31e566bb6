/*
 * Plays a numbered sprite sequence on the UISprite of its own GameObject, changing the sprite name
 * every few Update calls. Each name is a prefix plus a two-digit index, so prefix Run_ with index
 * 5 gives Run_05. eStartOnce plays the start range once and then calls m_onFinished. eLoop repeats
 * the loop range. eStartAndLoop plays the start range, then repeats the loop range until
 * StopAndPlayEnd lets the current loop finish.
 */
using UnityEngine;

namespace Game60.FreeGame
{
public class SpriteAnimation : MonoBehaviour {

    public enum eAniType
    {
        eStartOnce,
        eLoop,
        eStartAndLoop,
	}

    public delegate void onFinished();
	public onFinished m_onFinished;

	public eAniType m_AniType;
	public string m_sStartAnimationName = string.Empty;
	public int m_nStartAnimationStartIndex;
	public int m_nStartAnimationEndIndex;
	public string m_sLoopAnimationName = string.Empty;
	public int m_nLoopAnimationStartIndex;
	public int m_nLoopAnimationEndIndex;
    public int m_nDelay = 2;
    public bool m_bStartToLoopPlayNext;
    public bool m_bEnablePlay;
    

	private UIBasicSprite m_UIRect;
    private UISprite m_sprAni;
    private string m_sAnimationName = string.Empty;
	private int m_nIndex;
	private int m_nTick;
	private int m_nStartIndex;
	private int m_nEndIndex;
    
    private enum eStage
    {
        eStart,
        eLoop,
    }
    private eStage m_Stage;
	private bool m_bPlay;
    private bool m_bPlayEnd;

    private void Awake()
    {
        if (m_sprAni == null)
        {
            m_sprAni = GetComponent<UISprite>();
        }
    }
	
    private void OnEnable()
    {
        // With m_bEnablePlay set, every activation of the GameObject restarts the sequence from
        // its first frame.
        if (m_bEnablePlay)
        {
            Play();
        }
    }
    private void OnDisable()
    {

    }

    public void Play()
	{
		m_bPlay = true;
		m_bPlayEnd = false;
		m_nTick = 0;
		if(m_AniType == eAniType.eStartOnce)
		{
			m_Stage = eStage.eStart;
		}
		else
		if(m_AniType == eAniType.eLoop)
		{
			m_Stage = eStage.eLoop;
		}
		else
		if(m_AniType == eAniType.eStartAndLoop)
		{
			m_Stage = eStage.eStart;
		}
		SetAniData();
    }

    public void Show()
    {
        if (m_sprAni != null)
        {
            m_sprAni.alpha = 1;
        } 
    }
    public void Hide()
    {
        if (m_sprAni != null)
        {
            m_sprAni.alpha = 0;
        }
    }

    // 強制終止動畫
    public void Stop()
    {
        m_bPlay = false;
        m_bPlayEnd = false;
    }

    // 強制終止動畫,並播放最後一個
    public void StopAndPlayEnd()
    {
        m_bPlayEnd = true;
    }

	void Update()
	{
		if(m_bPlay)
		{
            if(m_sprAni == null)
            {
                return;
            }

			// With m_nDelay 2, the first frame change comes on the third Update after Play, and
			// later ones come on every second Update.
			if(m_nTick == m_nDelay)
		    {
			    m_nTick = 0;
			    m_nIndex++;
			    // Passing the end index finishes this range, and CheckAniEnd decides whether to
			    // stop or load the next range.
			    if(m_nIndex > m_nEndIndex)
			    {
				    CheckAniEnd();
				    return;
			    }
			    else
			    {
                    m_sprAni.spriteName = m_sAnimationName + m_nIndex.ToString("00");
                    m_sprAni.MakePixelPerfect();
			    }
		    }
		    m_nTick++;
		}
	}

	private void SetAniData(bool setLoopPlayNext = false)
	{
		if(m_Stage == eStage.eStart)
		{
			SetStartAniData();
		}
		else
		if(m_Stage == eStage.eLoop)
		{
			SetLoopAniData(setLoopPlayNext);
		}
	}

	private void CheckAniEnd()
	{
		if(m_AniType == eAniType.eStartOnce)
		{
			m_bPlay = false;
            if (m_onFinished != null)
            {
                m_onFinished();
            }
        }

        if (m_AniType == eAniType.eLoop)
        {
            SetAniData();
        }

		if(m_AniType == eAniType.eStartAndLoop)
		{
			if(m_Stage == eStage.eStart)
			{
				m_Stage = eStage.eLoop;
                // With m_bStartToLoopPlayNext set, the loop starts at its second frame instead of
                // its first.
                SetAniData(m_bStartToLoopPlayNext);
			}
            else
			if(m_Stage == eStage.eLoop)
			{
                // StopAndPlayEnd only takes effect here, once the current loop has shown its last
                // frame.
                if (m_bPlayEnd)
                {
                    Stop();
                }
                else
                {
                    SetAniData();
                }
			}
		}
	}

	private void SetStartAniData()
	{
		m_sAnimationName = m_sStartAnimationName;
		m_nStartIndex = m_nStartAnimationStartIndex;
		m_nEndIndex = m_nStartAnimationEndIndex;

        m_nIndex = m_nStartIndex;

        m_sprAni.spriteName = m_sAnimationName + m_nIndex.ToString("00");
        m_sprAni.MakePixelPerfect();
    }

	private void SetLoopAniData(bool playNext)
	{
		m_sAnimationName = m_sLoopAnimationName;
		m_nStartIndex = m_nLoopAnimationStartIndex;
		m_nEndIndex = m_nLoopAnimationEndIndex;

        if (playNext)
        {
            m_nIndex = m_nStartIndex + 1;
        }
        else
        {
            m_nIndex = m_nStartIndex;
        }
        // Tick 1 is the value left after a normal frame step, so frames stay evenly spaced across
        // the restart.
        m_nTick = 1;

        m_sprAni.spriteName = m_sAnimationName + m_nIndex.ToString("00");
        m_sprAni.MakePixelPerfect();
    }

	
}
}
