using UnityEngine;

/// <summary>
/// Allow you smoothly animation number value, can apply in any GameObject.
/// </summary>
public class NumberAnimator : MonoBehaviour {

    #region Callback Define

    /// <summary>
    /// Execute when value has changed.
    /// </summary>
    /// <param name="value">Real updated value.</param>
    public delegate void OnChangedHandler(float value);
    
    /// <summary>
    /// Execute when animation finished.
    /// </summary>
    public delegate void OnFinishedHandler();

    #endregion

    #region Serialize Field

    /// <summary>
    /// Enable animated in fixed frame count.
    /// </summary>
    public bool IsFixedFrame;
    
    /// <summary>
    /// Frame count.
    /// </summary>
    public int FrameLength;
    
    /// <summary>
    /// Execute when value has changed.
    /// </summary>
    public OnChangedHandler OnValueChanged;

    /// <summary>
    /// Execute when animation finished.
    /// </summary>
    public OnFinishedHandler OnFinished;

    #endregion

    #region Internal Value

    private int mCurrentFrame;

    private float mFromValue;
    private float mToValue;
    private float mValue;

    private float mSign;
    private bool mStarting;

    #endregion

    #region Properties

    /// <summary>
    /// Animated value. 
    /// </summary>
    public float Value
    {
        get { return mValue; }
        set 
        {
            // Assigning the same value again fires no change callback.
            if (mValue != value)
            {
                mValue = value;
                if (OnValueChanged != null)
                {
                    OnValueChanged(mValue);
                }
            } 
        }
    }
    #endregion

    #region Interface

    /// <summary>
    /// Get the NumberAnimator component from GameObject.
    /// </summary>
    /// <param name="go">Attached GameObject.</param>
    /// <returns></returns>
    public static NumberAnimator Get(GameObject go)
    {
        var animator = go.GetComponent<NumberAnimator>();
        // Adds the component on first use, so repeated calls share one animator per object.
        if (animator == null)
        {
            animator = go.AddComponent<NumberAnimator>();
            return animator;
        }
        return animator;
    }


    /// <summary>
    /// Start animating between two values.
    /// </summary>
    /// <param name="fromVal">Start value.</param>
    /// <param name="toVal">End value.</param>
    public void StartAnim(int fromVal, int toVal)
    {
        mFromValue = fromVal;
        mToValue = toVal;
        mCurrentFrame = 0;
        mStarting = true;
        // A zero sign means equal start and end values; in step mode the value already equals the
        // target, so it stops on the next frame.
        mSign = GetSign(fromVal, toVal);
        // Set last so OnValueChanged sees the new start value, unless it matches the value already
        // held.
        Value = fromVal;
    }

    private int GetSign(int from, int to)
    {
        var value = to - from;
        if(value > 0)
        {
            return 1;
        }
        else if (value < 0)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// End animating.
    /// </summary>
    public void Stop()
    {
        // Only a running animation snaps to the target and fires OnFinished, so stopping twice
        // fires it once.
        if (mStarting)
        {
            mStarting = false;
            Value = mToValue;
            if (OnFinished != null)
            {
                OnFinished();
            }
        }
   }
    #endregion

    public void Update()
    {
        if (mStarting)
        {
            mCurrentFrame++;
            if (IsFixedFrame)
            {
                // Linear interpolation over FrameLength frames; for example 0 to 100 over 10
                // frames moves 10 per frame. FrameLength must not be zero.
                Value = ((mToValue - mFromValue) * mCurrentFrame / FrameLength) + mFromValue;
                if (mCurrentFrame >= FrameLength)
                {
                    Stop();
                }
            }
            else
            {
                // Step mode moves by 1 every FrameLength frames, so 0 to 5 with FrameLength 2
                // takes 10 frames.
                if (mCurrentFrame % FrameLength == 0)
                {
                    Value = Value + mSign * 1f;
                }

                // Exact equality holds because both ends are whole numbers and the steps are
                // exactly 1.
                if (Value == mToValue)
                {
                    Stop();
                } 
            }

        }
    }



}
