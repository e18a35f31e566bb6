/*
 * Plays a UISprite frame animation. Each frame name is a prefix, taken from the current sprite
 * name up to its first underscore, followed by an index formatted with indexNumLength, stepping
 * from nStartIndex to nEndIndex. Setting bPlayOnce enables the component, and LateUpdate then
 * starts playback with nPlayTimes passes. At the end of a pass, playback stops on bStopPlay, when
 * no passes are left unless bAlwaysPlay is set, or on a matching bStopAtOnce, and it can then
 * switch to NextAtlas and NextSprite.
 */
using UnityEngine;
namespace Game16
{
[RequireComponent(typeof(UISprite))]
public class GSpriteAniCtrl : MonoBehaviour
{
    public string mPrefix = string.Empty;
    public string indexNumLength = string.Empty;
    public int nStartIndex = 1;
    public int nEndIndex = 12;
    public int nPlayTimes = 1;
    public bool _bPlayOnce = false;
    public bool bIsSetPrefix = false;
    public bool bAlwaysPlay = false;
    public bool bStopPlay = false;

    //play the new sprite
    public UIAtlas NextAtlas;
    public string NextSprite;
    public bool bNeedChange = false;
    public bool bReversOnce = false;

    //本次动画播放后停在指定index位置
    public bool bStopAtOnce = false;
    public int nStopAt = 0;

    public bool bPlayOnce
    {
        get { return _bPlayOnce; }
        // Enabling the component here is needed because Start disables it when neither always-play
        // nor a pending play is set.
        set
        {
            _bPlayOnce = value;
            if (_bPlayOnce)
                this.enabled = true;
        }
    }
    public bool bIsPlayEnd
    {
        get
        {
            // Reports finished only when nothing is active and no play or stop-at request is
            // pending.
            return !mActive && !bPlayOnce && !bStopAtOnce;
        }
    }

    public UISprite mSprite;
    private float mDelta = 0;
    private int mIndex = 0;
    private bool mActive = false;
    private int _nPlayTimes = 1;

    void Start()
    {
        RebuildSpriteList();
        if (bAlwaysPlay == false && !_bPlayOnce)
            this.enabled = false;
    }

    void Update()
    {
        if (mActive == false) return;
        if (mSprite == null) return;
        if (Application.isPlaying == false) return;

        mDelta++;
        // mDelta counts frames, so a tickDelay of 2 advances the index every third frame and 0
        // advances it every frame.
        if (mDelta > tickDelay)
        {
            // With indices 1 to 12, the step after frame 12 wraps to 1 and uses up one pass.
            if (++mIndex > nEndIndex)//一次完毕
            {
                mIndex = nStartIndex;
                _nPlayTimes--;
                // mIndex has just been reset to the start index, so bStopAtOnce only matches here
                // when nStopAt equals nStartIndex.
                if (bStopPlay || ((!bAlwaysPlay && (_nPlayTimes <= 0)) || (bStopAtOnce && mIndex == nStopAt)))
                {
                    bStopPlay = false;
                    bStopAtOnce = false;

                    if (bNeedChange && NextSprite != null && NextAtlas != null)
                    {
                        _nPlayTimes = nPlayTimes;
                        mSprite.atlas = NextAtlas;
                        mSprite.spriteName = NextSprite;
                        SetPrefix();
                        bNeedChange = false;
                        mActive = false;
                        this.enabled = false;
                        bReversOnce = false;
                    }
                    else
                    {
                        mActive = false;
                        this.enabled = false;
                    }
                }
                // Reverse mode maps index i to nEndIndex - i + 1, so with 1 to 12, index 1 shows
                // 12. The flag is cleared at the end of every pass, so reversal lasts one pass
                // only.
                if (bReversOnce)
                {
                    SetPrefix();
                    mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1).ToString(indexNumLength);
                }
                else
                {
                    SetPrefix();
                    mSprite.spriteName = mPrefix + mIndex.ToString(indexNumLength);
                }
                bReversOnce = false;
                return;
            }
            if (mActive)
            {
                SetPrefix();
				if (bReversOnce) {
					mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1).ToString(indexNumLength);
				} else {
                    mSprite.spriteName = mPrefix + mIndex.ToString(indexNumLength);
				}
            }
            // This mid-pass stop is checked after the frame is drawn, so the sprite freezes on
            // nStopAt while the component stays enabled.
            if (bStopAtOnce && mIndex == nStopAt)
            {
                mActive = false;
                bStopPlay = false;
                bStopAtOnce = false;
                mActive = false;
                return;
            }
            mDelta = 0;
        }
    }

    void LateUpdate()
    {
        // Playback starts here rather than in the setter, so the first index step happens on the
        // next Update.
        if (_bPlayOnce)
        {
            mActive = true;
            _bPlayOnce = false;
            _nPlayTimes = nPlayTimes;
        }
    }

    private void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mIndex = nStartIndex;
    }
    /// <summary>
    /// Shows the start frame, or its reversed counterpart, without changing whether playback is
    /// active.
    /// </summary>
    public void Reset()
    {
        if (bIsSetPrefix)
            SetPrefix();
        mIndex = nStartIndex;

        if (bReversOnce)
        {
            mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1).ToString(indexNumLength);
        }
        else
        {
            mSprite.spriteName = mPrefix + mIndex.ToString(indexNumLength);
        }
    }

    public float tickDelay = 0f;

    public void SetSpriteName(string name)
    {
        mSprite.spriteName = name;
        SetPrefix();
    }

    private void SetPrefix()
    {
        // "fire_01" gives "fire_", "a_b_3" gives "a_", and a name with no underscore gives an
        // empty prefix.
        if (mSprite.spriteName.Contains("_"))
        {
            string[] name = mSprite.spriteName.Split('_');
            mPrefix = name[0] + "_";
        }
        else
            mPrefix = string.Empty;
    }
}
}
