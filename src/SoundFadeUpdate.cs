using UnityEngine;

public class SoundFadeUpdate : MonoBehaviour {
	public int FadeCount = 60;
	int mOriginalFadeCount;
	
	// Use this for initialization
	public void Awake () {
		// Saved before overriding so OnDestroy can put the previous fade length back.
		mOriginalFadeCount = SoundPlayer.GetFadeCount();
		SoundPlayer.SetFadeCount(FadeCount);
	}
	
	public void OnDestroy () {
		SoundPlayer.SetFadeCount(mOriginalFadeCount);
	}
	
	// Update is called once per frame
	void Update () {
		SoundPlayer.UpdateFadeState();
	}
}
