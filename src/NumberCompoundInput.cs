/*
 * Turns two NGUI buttons into a stepper for a clamped integer shown in a label. Button press,
 * drag-out and click events record which button is held and when. While one is held, Update
 * applies accelerating steps through ModifyValue, which clamps, redraws, plays sound and notifies
 * OnValueChangeHandler. One looped AudioSource is reused across steps, and CancelLoopedSound
 * releases it when holding stops or a limit is hit.
 */
using UnityEngine;


public class NumberCompoundInput : MonoBehaviour
{
	public UILabel LabelField;
	public UIButton AddButton;
	public UIButton SubButton;
	public AudioClip AddSound;
	public AudioClip SubSound;
	public AudioClip ErrorSound;
 
	public int DefaultValue;
	public int MaxValue;
	public int MinValue;
	public int SingleDelta;

	public delegate void OnValueChanged(int value);
	public OnValueChanged OnValueChangeHandler = null;

	/// <summary>
	/// Acceleration counter, reset to SingleDelta on each press; its ratio to SingleDelta picks the
	/// step size.
	/// </summary>
	private int mDeltaValue;
	private int mValue;
	private bool mIsEnabled;

    /// 觸控狀態
	private bool mAddPressed;
	private bool mSubPressed;
	/// <summary>
	/// Time.time when the hold began, or float.MaxValue while nothing is held.
	/// </summary>
	private float mPressedTime;
	/// <summary>
	/// Reset to 0 on press so the first Update of a hold normally steps at once.
	/// </summary>
	private float mPreviousTime;

    // 滾分中的音效，使用一個才不會四散覆蓋
    private AudioSource mPressedSound;

	public int Value
	{
		get
		{
			return mValue;
		}
		set
		{
			// Ignored while disabled, which is why ResetState writes mValue directly.
			if (mIsEnabled == false)
			{
				return;
			}

			mValue = Mathf.Clamp(value, MinValue, MaxValue);
			LabelField.text = mValue.ToString();

			if (OnValueChangeHandler != null)
			{
				OnValueChangeHandler(mValue);
			}
		}
	}

	public bool IsEnabled
	{
		get
		{
			return mIsEnabled;
		}
		set
		{
			if (value == mIsEnabled)
			{
				return;
			}

			mIsEnabled = value;
			AddButton.isEnabled = value;
			SubButton.isEnabled = value;
		}
	}

	public void Awake()
	{
		UIEventListener.Get(AddButton.gameObject).onPress = OnPressBtn;
		UIEventListener.Get(SubButton.gameObject).onPress = OnPressBtn;
        UIEventListener.Get(AddButton.gameObject).onClick = OnClickBtn;
        UIEventListener.Get(SubButton.gameObject).onClick = OnClickBtn;
        UIEventListener.Get(AddButton.gameObject).onDragOut = OnDragOutBtn;
        UIEventListener.Get(SubButton.gameObject).onDragOut = OnDragOutBtn;
    }

	/// <summary>
	/// Leaves the control disabled at DefaultValue, unclamped, and still notifies the handler once.
	/// </summary>
	public void ResetState()
	{
		mIsEnabled = false;
		AddButton.isEnabled = false; 
		SubButton.isEnabled = false;
		mPressedTime = 0.0f;
        mPreviousTime = 0;
        mValue = DefaultValue;
		LabelField.text = DefaultValue.ToString();
        CancelLoopedSound();

        if (OnValueChangeHandler != null)
		{
			OnValueChangeHandler(mValue);
		}
	}

    /// <summary>
    /// Clears any hold left over from before the object was disabled.
    /// </summary>
    public void OnEnable()
    {
        OnPressBtn(AddButton.gameObject, false);
        OnPressBtn(SubButton.gameObject, false);
    }

    public void OnDisable()
    {
        CancelLoopedSound();
    }

    /// <summary>
    /// A press at the limit plays ErrorSound and is recorded as a release, so no hold starts.
    /// </summary>
    private void OnPressBtn(GameObject sender, bool pressDown)
	{
		if (sender == AddButton.gameObject)
		{
			if (pressDown == true && mValue >= MaxValue)
			{// 停在最大值
                AudioSource source = SoundPlayer.PlaySound(ErrorSound);
				pressDown = false;
			}
			mAddPressed = pressDown;
		}

		if (sender == SubButton.gameObject)
		{
			if (pressDown == true && mValue <= MinValue)
			{// 停在最小值
                AudioSource source = SoundPlayer.PlaySound(ErrorSound);
                pressDown = false;
			}
			mSubPressed = pressDown;
		}

		// Any change to the held state restarts timing and acceleration.
		if (mAddPressed == true || mSubPressed == true)
		{
			mPressedTime = Time.time;
            mPreviousTime = 0;
            mDeltaValue = SingleDelta;
		}
		else
		{
			mPressedTime = float.MaxValue;
            CancelLoopedSound();
        }
	}

	private void OnDragOutBtn(GameObject sender)
	{
		OnPressBtn(sender, false);
	}

	void Update()
	{
		if (mAddPressed == false && mSubPressed == false)
		{
			return;
		}

        // Steps only when more than 0.1 s has passed since the last step.
        bool isPlaySound = (Time.time - mPreviousTime) * 10 > 1;
        if (isPlaySound == true)
		{
			mPreviousTime = Time.time;
            
            // The counter first grows by SingleDelta, then by the truncated natural log of its
            // fifth power; with SingleDelta 1 it goes 1, 2, 5, 13.
            int delta = (int)(mDeltaValue > SingleDelta ? Mathf.Log(Mathf.Pow(mDeltaValue, 5)) : SingleDelta);
            mDeltaValue = mDeltaValue + delta;

            int value = mDeltaValue / SingleDelta;
            // Ratios above 10, 100 and 1000 give steps of 11, 101 and 1001 times SingleDelta, so
            // the ratio 13 above steps by 11.
            int deltaValue =  value > 1000 ? SingleDelta * 1001 : value > 100 ? SingleDelta * 101 : value > 10 ? SingleDelta * 11 : SingleDelta;
            if (mAddPressed == true)
            {
                ModifyValue(mValue, deltaValue);
            }
            else
            {
                ModifyValue(mValue, -deltaValue);
            }
        }
	}

	private void ModifyValue(int oldValue, int delta, bool playSound = true)
	{
		int newValue = Mathf.Clamp(oldValue + delta, MinValue, MaxValue);
		// Clamped no-op steps stay silent and fire no callback.
		if (newValue != oldValue)
		{
			mValue = newValue;
			LabelField.text = newValue.ToString();

			if (playSound == true)
			{
				// At a limit the loop gives way to ErrorSound; otherwise one loop source is
				// created once and replayed on later steps.
				if (newValue == MaxValue || newValue == MinValue)
				{
                    SoundPlayer.PlaySound(ErrorSound);
                    CancelLoopedSound();
                }
				else if (mPressedSound == null)
				{// 沒有聲音的時候才新開
                    mPressedSound = SoundPlayer.PlaySound(mAddPressed ? AddSound : SubSound, true);
                }
				else
                {
                    mPressedSound.Play();
                }
			}

			if (OnValueChangeHandler != null)
			{
				OnValueChangeHandler(mValue);
			}
		}
	}

    /// <summary>
    /// Turning off loop lets the current pass end on its own instead of cutting it.
    /// </summary>
    private void CancelLoopedSound()
    {
        if (mPressedSound != null)
        {
            mPressedSound.loop = false;
            mPressedSound = null;
        }
    }

    private void OnClickBtn(GameObject sender)
    {
        // playSound is false once the hold has lasted 0.5 s; after release mPressedTime is
        // float.MaxValue, so the difference is negative and sound plays.
        bool playSound = Time.time - mPressedTime < 0.5f;
        if (mAddPressed == true)
        {
            ModifyValue(mValue, SingleDelta, playSound);
        }
        if (mSubPressed == true)
        {
            ModifyValue(mValue, -SingleDelta, playSound);
        }
        CancelLoopedSound();
    }
}
