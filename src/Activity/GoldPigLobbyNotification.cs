/*
 * Opens the gold pig advertising page when the lobby is entered. It does so only if a lobby with
 * an AdvertisingPageProvider exists, enterLobbyTimes is zero or negative, and the don't-show-again
 * setting is off.
 */
using UnityEngine;

namespace Activity
{
    public class GoldPigLobbyNotification : MonoBehaviour
    {
        public void TryShowAdvertisingPage(int enterLobbyTimes)
        {
            if (XMain.isDestroy)
                return;
    
            if (XMain.instance.lobby == null)
            {
                return;
            }

            AdvertisingPageProvider advertisingPageProvider = XMain.instance.lobby.GetComponentInChildren<AdvertisingPageProvider>();

            if (advertisingPageProvider == null)
            {
                return;
            }

            // Example: 1 returns here, while 0 continues.
            if (enterLobbyTimes > 0)
            {
                return;
            }

            if (XMain.instance.localSetting.DontShowAgainGoldPig)
            {
                return;
            }

            advertisingPageProvider.OpenAdvertisingPage<GoldPigAdvertisingPage>();
        }
    }
}
