/*
 * Advertising page that opens the introduction feedback guide. Start wires the go-to button, the
 * close button and the don't-show-again toggle. The toggle saves its value to local settings at
 * once.
 */
namespace Activity
{
	using UnityEngine;

	using Utility;

	
	public class IntroductionFeedbackAdPage : AdvertisingPage
	{
		[SerializeField]	private UIButton goToButton;
		[SerializeField]	private UIButton closeButton;
		[SerializeField] private UIToggle dontShowAgain;

		void Start()
        {
            EventDelegate.Add(goToButton.onClick, DoAction);
            EventDelegate.Add(closeButton.onClick, Close);
			EventDelegate.Add(dontShowAgain.onChange, ToggleDontShowAgain);
        }

        /// <summary>
        /// Acts only when the lobby exists and a player name is set. It closes every other
        /// advertising page, switches the launch bar to the introduction feedback guide and then
        /// closes itself.
        /// </summary>
        public override void DoAction()
        {
			if (XMain.isDestroy)
				return;

			Lobby.Lobby lobbyClient = XMain.instance.lobby;
			var playerName = Lobby.BasicInfo.playerName;
			if (lobbyClient != null)
			{
				if(!string.IsNullOrEmpty(playerName))
                {
					AdvertisingPageProvider provider = lobbyClient.GetComponentInChildren<AdvertisingPageProvider>();
					if (provider != null)
					{
						provider.CloseAllExcept(this);
					}

					XMain.instance.lobby.launchBar.switchGuide();
					XMain.instance.lobby.launchBar.setGuideShowIntroductionFeedback();

					Close();
					
				}
			}

        }

		private void ToggleDontShowAgain()
		{
			if (XMain.isDestroy)
				return;

			var settings = XMain.instance.localSetting;
			settings.DontShowAgainIntroductionFeedback = dontShowAgain.value;
			settings.Save();
		}

    }
}
