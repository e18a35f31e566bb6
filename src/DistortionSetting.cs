/*
 * Pushes three distortion values into the material of the UIWidget on this object from its render
 * callback, which is hooked only while enabled. The values are written once after each enable, so
 * later edits take effect only after re-enabling.
 */
using System;
using UnityEngine;

public class DistortionSetting : MonoBehaviour
{
	[Range (0, 1.47f)]
	public float Radians;
	[Range (-1, 1)]
	public float AmplitudeX;
	[Range (-1, 1)]
	public float AmplitudeY;

	private bool shouldUpdateMateral;
	
	public void OnEnable () {
		UIWidget mWidget = GetComponent<UIWidget> ();
		mWidget.onRender += onRender;
		shouldUpdateMateral = true;
	}

	public void OnDisable () {
		UIWidget mWidget = GetComponent<UIWidget> ();
		mWidget.onRender -= onRender;
	}

	private void onRender (Material mat) {
		if (shouldUpdateMateral) {
			shouldUpdateMateral = false;
			mat.SetFloat ("_Radians", Radians);
			mat.SetFloat ("_AmplitudeX", AmplitudeX);
			mat.SetFloat ("_AmplitudeY", AmplitudeY);
		}
	}
}
