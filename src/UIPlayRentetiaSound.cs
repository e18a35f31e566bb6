/*
 * Plays one clip through SoundPlayer on the NGUI event chosen by trigger. Plays are skipped while
 * this component or its UIButton is disabled, but the OnEnable and OnDisable triggers bypass that
 * check.
 */
using UnityEngine;

public class UIPlayRentetiaSound : MonoBehaviour 
{
	public AudioClip audioClip;
	public Trigger trigger;
	[Range(0f, 1f)]
	public float volume = 1f;

	private UIButton mButton;
	private bool mIsOver;

	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		Custom,
		OnEnable,
		OnDisable,
	}

	private bool canPlay
	{
		get
		{
			if (!enabled) return false;
			return mButton == null || mButton.isEnabled;
		}
	}

	void Awake () 
	{
		mButton = GetComponent<UIButton>();
	}

	void OnEnable()
	{
		if (trigger == Trigger.OnEnable)
		{
			PlayRentetiaSound();
		}
	}

	void OnDisable()
	{
		if (trigger == Trigger.OnDisable)
		{
			PlayRentetiaSound();
		}
	}

	void OnHover(bool isOver)
	{
		if (trigger == Trigger.OnMouseOver)
		{
			// mIsOver drops repeated hover or press events that carry the same state. The hover
			// and press triggers share this field.
			if (mIsOver == isOver) return;
			mIsOver = isOver;
		}

		if (canPlay && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut)))
		{
			PlayRentetiaSound();
		}
	}

	void OnPress(bool isPressed)
	{
		if (trigger == Trigger.OnPress)
		{
			if (mIsOver == isPressed) return;
			mIsOver = isPressed;
		}

		if (canPlay && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
		{
			PlayRentetiaSound();
		}
	}

	void OnClick()
	{
		if (canPlay && trigger == Trigger.OnClick)
		{
			PlayRentetiaSound();
		}
	}

	void OnSelect(bool isSelected)
	{
		// Deselection always counts as leaving hover. Selection counts as hovering only under the
		// controller scheme.
		if (canPlay && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
		{
			OnHover(isSelected);
		}
	}

    public void PlayRentetiaSound()
    {
		SoundPlayer.Prepare().SetClip(audioClip).SetVolume(volume).Play();
    }
}
