/*
 * Lobby first-purchase ad page. Its buttons close the page or raise its action event, and pressing
 * Escape while it is enabled closes it at once without asking.
 */
using System.Collections.Generic;
using Lobby;
using OnePF;
using UnityEngine;
using Utility;
using Texts = System.Collections.Generic.KeyValuePair<int, string>;

namespace Activity
{
    // It's a page between dialog and advertising-banner
    public class InAppPurchaseLobbyAdPage : AdvertisingPage
    {
        [SerializeField]
        UIButton closeButton;

        [SerializeField]
        UIButton purchaseButton;

        void Awake ()
        {
            // Wired in Awake, before any Start, unlike the game ad page.
            EventDelegate.Add(closeButton.onClick, Close);
            EventDelegate.Add(purchaseButton.onClick, DoAction);
        }

        void OnEnable ()
        {
            if (!XMain.isDestroy)
                XMain.instance.onPressEscapeEvent += OnPressEscape;
        }

        void OnDisable ()
        {
            if (!XMain.isDestroy)
                XMain.instance.onPressEscapeEvent -= OnPressEscape;
        }

        void OnPressEscape (object sender)
        {
            XMain source = sender as XMain;
            // Removes its own Escape handler before closing. OnDisable removes it again, and
            // removing a handler that is no longer subscribed does nothing.
            source.onPressEscapeEvent -= OnPressEscape;
            Close();
        }
    }

}
