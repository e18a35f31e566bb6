/*
 * Point-card lobby ad page. It has purchase and close buttons, a button that opens a website, and
 * a checkbox whose value is saved to local settings each time it changes.
 */
using Lobby;
using OnePF;
using UnityEngine;
using Utility;
namespace Activity
{
    // It's a page between dialog and advertising-banner
    public class PointCardLobbyAdPage : AdvertisingPage
    {
        [SerializeField]
        UIButton purchaseButton;

        [SerializeField]
        UIButton closeButton;

        [SerializeField]
        UIButton goWebsiteButton;

        [SerializeField]
        UIToggle dontShowAgainCheckbox;

        void Start ()
        {
            EventDelegate.Add(purchaseButton.onClick, DoAction);
            EventDelegate.Add(closeButton.onClick, Close);
            EventDelegate.Add(goWebsiteButton.onClick, GoToPointCardWebsite);
            EventDelegate.Add(dontShowAgainCheckbox.onChange, OnClickDontShowAgain);
        }
        void GoToPointCardWebsite ()
        {
            // Opens the fixed address through Application.OpenURL.
            Application.OpenURL("https://www.pointcard.example/ ");
        }
        void OnClickDontShowAgain ()
        {
            // Skipped while XMain is being torn down, since XMain.instance supplies the settings.
            if (XMain.isDestroy)
                return;
            Settings setting = XMain.instance.localSetting;
            // Stores the checkbox value in DontShowAgainFirstPurchaseBonus and saves immediately,
            // on every change of the toggle.
            setting.DontShowAgainFirstPurchaseBonus = dontShowAgainCheckbox.value;
            setting.Save();
        }
    }

}
