/*
 * Opens the introduction feedback page only on a first lobby entry (a count of 0 or less), only
 * when the lobby has a page provider, and only if don't-show-again is not set.
 */
namespace Activity
{
	using UnityEngine;
	using Utility;

	public class IntroductionFeedbackLobbyNotification : MonoBehaviour
	{
		public void TryShowAdvertisingPage(int enterLobbyTimes)
		{
			if (XMain.isDestroy)
				return;

			if (XMain.instance.lobby == null)
				return;

			AdvertisingPageProvider provider = XMain.instance.lobby.GetComponentInChildren<AdvertisingPageProvider>();
			if (provider == null) 
				return;

			if (enterLobbyTimes > 0)
				return;
			
			var settings = XMain.instance.localSetting;
			if (settings.DontShowAgainIntroductionFeedback)
				return;

			var page = provider.OpenAdvertisingPage<IntroductionFeedbackAdPage>();
		}
	}
}
