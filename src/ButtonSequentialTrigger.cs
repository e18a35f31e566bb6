using UnityEngine;

/// <summary>
/// button sequential trigger for spin button.
/// such as:
///    SPIN -> STOP -> SUPERSTOP
/// </summary>
public class ButtonSequentialTrigger : MonoBehaviour 
{
	/// <summary>
	/// Keyboard key that drives the sequence; KeyCode.None turns keyboard input off.
	/// </summary>
	public KeyCode key;
	public UIButton[] buttons;

	private enum Status
	{
		IDLE,
		PRESS_KEY_DOWN,
		PRESS_KEY_UP
	}

	/// <summary>
	/// Setting true from idle starts in PRESS_KEY_UP with the counter already at AutoPressedTime,
	/// so the next Update switches to PRESS_KEY_DOWN and presses at once; setting false releases a
	/// held button without a click and returns to idle.
	/// </summary>
	public bool IsAuto {
		get {
			return mStatus != Status.IDLE;
		}
		set {
			if (value)
			{
				if (mStatus == Status.IDLE)
				{
					mStatus = Status.PRESS_KEY_UP;
					mElapsedTime = AutoPressedTime;
				}
			}
			else
			{
				if (mPressed && mPressedButton != null && mPressedButton.isEnabled)
				{
					ButtonTool.SimulatePress(mPressedButton.gameObject, false);
				}

				mStatus = Status.IDLE;
				mPressed = false;
				mPressedButton = null;
				mElapsedTime = 0;
			}
		}
	}

	/// <summary>
	/// Both times count Update calls, not seconds; ResetState sets them to 15 and 10.
	/// </summary>
	public int AutoPressedTime { get; set; }
	public int AutoReleaseTime { get; set; }
	public bool ShouldTryAgain { get; set; }

	private Status mStatus;
	private bool mPressed;
	private UIButton mPressedButton;
	private int mElapsedTime;

    public void Awake()
	{
        ResetState();
    }

	public void ResetState()
	{
		mStatus = Status.IDLE;
		mPressed = false;
		mPressedButton = null;
		mElapsedTime = 0;
		AutoPressedTime = 15;
		AutoReleaseTime = 10;
		ShouldTryAgain = false;
	}

	void Update () 
	{
		{
			// With the defaults, PRESS_KEY_UP lasts 16 updates (counter 0 to 14 increments, 15
			// switches) and PRESS_KEY_DOWN lasts 11.
			switch (mStatus)
			{
			case Status.PRESS_KEY_UP:
				if (mElapsedTime >= AutoPressedTime)
				{
					mStatus = Status.PRESS_KEY_DOWN;
					mElapsedTime = 0;
				}
				else
				{
					++mElapsedTime;
				}

				break;

			case Status.PRESS_KEY_DOWN:
				if (mElapsedTime >= AutoReleaseTime)
				{
					mStatus = Status.PRESS_KEY_UP;
					mElapsedTime = 0;
				}
				else
				{
					++mElapsedTime;
				}

				break;
			}
		}
		
		// ダウン状態.
		bool inputHasFocus = !UICamera.inputHasFocus && (key != KeyCode.None);
		// Keyboard input is ignored while UICamera reports input focus.
		bool keyDown = inputHasFocus && Input.GetKeyDown(key);
		
		// アップ状態.
		bool keyUp = inputHasFocus && Input.GetKeyUp(key);
		
		// Manually simulate events.
		if((mStatus == Status.PRESS_KEY_DOWN) || keyDown)
		{
			// PushState.
			if(!mPressed)
			{
				// get next button.
				UIButton status = GetNextButton();

				if(status != null)
				{
					// enabled.
					if (status.isEnabled)
					{
						ButtonTool.SimulatePress(status.gameObject, true);
						mPressed = true;
						mPressedButton = status;
					}
				}

				// Returning after a press keeps the release out of the same frame, so press and
				// click never come in one Update.
				return;
			}
		}

		if((mStatus == Status.PRESS_KEY_UP) || keyUp)
		{
			// ReleaseState.
			if(mPressed)
			{
				// A button disabled while held is dropped without a click.
				if (mPressedButton.isEnabled)
				{
					ButtonTool.SimulatePress(mPressedButton.gameObject, false);
					ButtonTool.SimulateClick(mPressedButton.gameObject);
				}

				mPressed = false;
				mPressedButton = null;
			}
		}
	}

	/// <summary>
	/// Picks the first enabled button in array order, so once SPIN is disabled STOP is pressed
	/// next; it returns null when none is enabled, and then nothing is pressed.
	/// </summary>
	private UIButton GetNextButton()
	{
		for(int i = 0, max = buttons.Length; i < max; ++ i)
		{
			// Find enabled.
			if (buttons[i].isEnabled) return buttons[i];
		}

		return null;
	}
}
