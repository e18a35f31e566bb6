/*
 * Feeds split-line parameters to the materials of two NGUI textures through their onRender
 * callbacks. Update keeps the callbacks bound to whichever textures are assigned and recomputes
 * the clamped split position. The left screen receives the mirrored position and the angle turned
 * by 180 degrees.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SplitScreen : MonoBehaviour
{
	public UITexture LeftScreen;
	public UITexture RightScreen;
	public bool ToggleLineEffect;
	[Range(0f, 1f)]
	public float position = 0.5f;
	[Range(-1f, 1f)] 
	public float offset = 0f;
	[Range(0, 359)]
	public float angle = 0;

	private float mFinalPosition;

	private UITexture mLastLeftScreen;
	private UITexture mLastRightScreen;

	void Update()
	{
		// Unhooks the previously assigned texture before hooking the new one, so a replaced
		// texture stops receiving these values.
		if (LeftScreen != mLastLeftScreen)
		{
			if (mLastLeftScreen != null)
				mLastLeftScreen.onRender = null;
			if (LeftScreen != null)
				LeftScreen.onRender = OnRenderLeft;
			mLastLeftScreen = LeftScreen;
		}
		if (RightScreen != mLastRightScreen)
		{
			if (mLastRightScreen != null)
				mLastRightScreen.onRender = null;
			if (RightScreen != null)
				RightScreen.onRender = OnRenderRight;
			mLastRightScreen = RightScreen;
		}


		// For example, position 0.5 with offset 0.7 clamps to 1, which gives _Move 0 on the left
		// and 1 on the right.
		mFinalPosition = Mathf.Clamp(position + offset, 0, 1);
		angle = angle % 360;
	}

	/// <summary>
	/// 소멸시 스크린들을 없애줌.
	/// </summary>
	private void OnDestroy()
	{
		if (LeftScreen != null)
		{
			// Destroys the UITexture components, not their GameObjects.
			Destroy(LeftScreen);
		}
		if (RightScreen != null)
		{
			Destroy(RightScreen);
		}
	}
	
	/// <summary>
	/// 왼쪽 화면 렌더링.
	/// </summary>
	private void OnRenderLeft(Material screenMat)
	{
		screenMat.SetFloat("_Toggle", ToggleLineEffect ? 1f : 0f);
		screenMat.SetFloat("_Move", 1 - mFinalPosition);
		// An angle of 90 gives 270 here.
		screenMat.SetFloat("_Ang", (angle + 180) % 360);
	}

	/// <summary>
	/// 렌더
	/// </summary>
	private void OnRenderRight(Material screenMat)
	{
		screenMat.SetFloat("_Toggle", ToggleLineEffect ? 1f : 0f);
		screenMat.SetFloat("_Move", mFinalPosition);
		screenMat.SetFloat("_Ang", angle);
	}
}
