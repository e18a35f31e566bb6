/*
 * Loads a game's help panel from an asset bundle, places it under this object, and gives its page
 * and close buttons their click sounds. mHelpPanel holds the loaded panel. While it is null,
 * LoadAndOpen requests the bundle. Once OnFinishedLoading has set it, further loads are skipped,
 * and opening or closing only switches its active state.
 */
using UnityEngine;
using UnityEngine.UI;
using Public;

public class GameHelpLoader : MonoBehaviour {

	[SerializeField]
	private AudioClip	leftPageSound;
	[SerializeField]
	private AudioClip	rightPageSound;
	[SerializeField]
	private AudioClip	closePageSound;

	private	GameHelp	mHelpPanel;

	public void ResetState () {
		CloseAndRelease();
	}
	public void OpenHelpPanel () {
		if (mHelpPanel != null) {
			mHelpPanel.gameObject.SetActive (true);
		}
	}
	public void CloseHelpPanel () {
		if (mHelpPanel != null) {
			mHelpPanel.gameObject.SetActive (false);
		}
	}
	public void LoadAndOpen (int gameID) {
		if (mHelpPanel == null) {
			// The ID is padded to two digits, so gameID 7 requests "Game07Help" and 12 requests
			// "Game12Help".
			BundleLoader.Create ("Game" + gameID.ToString("D2") + "Help", OnFinishedLoading, true, true);
		}
	}
	public void CloseAndRelease () {
		if (mHelpPanel != null) {
			mHelpPanel.clickClose (mHelpPanel.gameObject);
		}
	}

	void OnFinishedLoading (GameObject go) {
		if (go != null) {
			try {
				go.transform.SetParent (gameObject.transform);
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;
				mHelpPanel = go.GetComponent<GameHelp> ();
				if (mHelpPanel != null) {
					mHelpPanel.onClickClose = OnClosedPanel;
					SetButtonSound (mHelpPanel.btnLeft, leftPageSound);
					SetButtonSound (mHelpPanel.btnRight, rightPageSound);
					SetButtonSound (mHelpPanel.btnClose, closePageSound);
				} else {
					Destroy (go);
				}
			} catch {
				Destroy (go);
			}
		}
	}
	/// <summary>
	/// An existing sound component keeps its volume and trigger. Only a newly added one gets full
	/// volume and an on-click trigger, while the clip is replaced either way.
	/// </summary>
	void SetButtonSound (GameObject go, AudioClip clip) {
		var sound = go.GetComponent<UIPlayRentetiaSound>();
		if (sound == null) {
			sound = go.AddComponent<UIPlayRentetiaSound>();
			sound.volume = 1.0f;
			sound.trigger = UIPlayRentetiaSound.Trigger.OnClick;
		}
		sound.audioClip = clip;
	}
	void OnClosedPanel (GameObject go) {
		mHelpPanel.onClickClose = null;
		mHelpPanel = null;
	}

}
