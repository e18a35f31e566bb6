/*
 * Advertising page for the gold pig feature. Its go-to button opens the local player's info in the
 * lobby, closes the provider's other advertising pages and then closes itself. Its toggle saves a
 * persistent don't-show-again flag in the local settings.
 */
using UnityEngine;

namespace Activity
{
    public class GoldPigAdvertisingPage : AdvertisingPage
    {
        [SerializeField] private UIButton goToButton;
        [SerializeField] private UIButton closeButton;
        [SerializeField] private UIToggle dontShowAgain;

        private void Start()
        {
            EventDelegate.Add(goToButton.onClick, DoAction);
            EventDelegate.Add(closeButton.onClick, Close);
            EventDelegate.Add(dontShowAgain.onChange, ToggleDontShowAgain);
        }

        public override void DoAction()
        {
            if (XMain.isDestroy)
                return;
    
            Lobby.Lobby lobby = XMain.instance.lobby;
            string myName = Lobby.BasicInfo.playerName;

            // Without a lobby or a known local player name nothing happens, and the page stays
            // open.
            if (lobby != null)
            {
                if (!string.IsNullOrEmpty(myName))
                {
                    AdvertisingPageProvider advertisingPageProvider = lobby.GetComponentInChildren<AdvertisingPageProvider>();

                    if (advertisingPageProvider != null)
                    {
                        advertisingPageProvider.CloseAllExcept(this);
                    }

                    // The player info is opened only after the other pages close, and this page
                    // closes last.
                    lobby.OpenPlayerInfo(myName, 5, Public.TriggerSource.Unknow);

                    Close();
                }
            }
        }

        private void ToggleDontShowAgain()
        {
            if (XMain.isDestroy)
                return;
    
            Utility.Settings settings = XMain.instance.localSetting;

            settings.DontShowAgainGoldPig = dontShowAgain.value;

            // The flag is saved on every change, and GoldPigLobbyNotification checks it before
            // opening this page.
            settings.Save();
        }
    }
}
