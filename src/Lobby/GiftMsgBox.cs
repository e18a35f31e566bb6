/*
 * Shows a dialog for sending a card as a gift to a named player. The static Show starts a
 * createPanel coroutine on XMain; it waits on the firstRequestPwd state, loads the "GiftMsgBox"
 * bundle, and fills in the card sprite, the name and an optional fixed target. onLoaded is the
 * bundle callback: it places the loaded object under the lobby function panel and publishes it
 * through the static instance and isLoaded fields, which createPanel polls. onClickSend serializes
 * the card index, the target nickname and the message, sends them, and closes the dialog; the
 * creating flag rejects new Show calls until the coroutine finishes.
 */
using UnityEngine;
using System.Collections;
using Public;
using System;
namespace Lobby
{
    public class GiftMsgBox : MonoBehaviour
    {
        public UILabel lblCardName;
        public UISprite spCard;
        public UIInput inputTarget;
        public UIInput inputWords;
        [HideInInspector]
        public int m_cardIndex;
        [HideInInspector]
        public event Action onClickSendSuccess;

        /// <summary>
        /// createPanel waits while this is 0; on 2 it resets it to 0 and aborts; any other value
        /// lets the panel open, and since that path leaves it unchanged, later Show calls skip the
        /// request and go straight through.
        /// </summary>
        public static int firstRequestPwd = 0;
        static GiftMsgBox instance = null;
        /// <summary>
        /// Written as the last byte of the command passed to RcvGift.
        /// </summary>
        public static int passwordType = 0;
        static bool creating = false;
        static bool isLoaded = false;
        /// <summary>
        /// Cached so the same delegate instance is handed to every BundleLoader.Create call.
        /// </summary>
        static BundleLoader.OnComplete bundleComplete = null;

        void OnDestroy()
        {
            // Clears the static reference so createPanel does not try to destroy a panel that is
            // already gone.
            GiftMsgBox.instance = null;
        }

        public void onClickSend()
        {
            if(XMain.isDestroy || XMain.instance.lobby == null)
                return;

            // An invalid target name returns silently, with no message and no send.
            if(!Utility.RentetiaUtility.isPlayerNameValid(inputTarget.value))
                return;

			byte[] cmd = new byte[]{0, 21, 1};
			// Packet layout: command bytes, card index, nickname byte length, UTF-16 nickname,
			// message byte length, UTF-16 message; e.g. target "Ab" gives 4 nickname bytes and a
			// length field of 4.
			byte[] card = A.NetUtil.ToShortBytes(m_cardIndex);
			byte[] nickName = System.Text.Encoding.Unicode.GetBytes(inputTarget.value);
			byte[] nickNameLength = A.NetUtil.ToShortBytes(nickName.Length);
			
			byte[] msg = System.Text.Encoding.Unicode.GetBytes(inputWords.value);
			byte[] msgLength = A.NetUtil.ToShortBytes(msg.Length);
			
			byte[] serial = A.NetUtil.Concat(new byte[][]{cmd, card, nickNameLength, nickName, msgLength, msg});

            if(XMain.instance.send(serial))
            {
                // Keeps the sent packet on the lobby.
                XMain.instance.lobby.preGiftSend = serial;
                // Destroy is deferred to the end of the frame, so the lines below still run in
                // this call.
                onClickCancel();
                XMain.instance.ShowLoading(null, 10);

                if (this.onClickSendSuccess != null)
                    this.onClickSendSuccess();
            }
            else
            {
                UIMsgBox.Show("贈送失敗", null, null, MsgBoxType.MsgBoxType_Ok);
            }
        }

        public void onClickCancel()
        {
            Destroy(this.gameObject);
        }

		public static void Show(int cardIndex, string targetName = null, System.Action onClickSendSuccessEvent = null)
        {
            if(XMain.isDestroy)
                return;

            // A Show call made while a panel is still being built is dropped, including its card
            // index and callback.
            if(creating)
                return;

            creating = true;

			XMain.instance.StartCoroutine(createPanel(cardIndex, targetName, onClickSendSuccessEvent));
        }

		static IEnumerator createPanel(int cardIndex, string targetName = null, System.Action onClickSendSuccessEvent = null)
        {
            if ( instance != null )
            {
                Destroy(instance.gameObject) ;
                instance = null;
            }

            if (firstRequestPwd == 0)
            {
                // Builds a command locally and hands it to RcvGift as if it had come from the
                // network.
                byte[] cmd_getPwd = new byte[] { 0, 21, 0, 0, 1, (byte)passwordType };
                XMain.instance.lobby.RcvGift(ref cmd_getPwd);
            }

            while (firstRequestPwd == 0)
                yield return new WaitForEndOfFrame();

            if (firstRequestPwd == 2)
            {
                firstRequestPwd = 0;
                creating = false;
                yield break;
            }

            // Reset before loading so the wait below ends only on this load's callback.
            isLoaded = false;

            string name = "GiftMsgBox";

            if(bundleComplete == null)
                bundleComplete = onLoaded;

            // Retries each frame until BundleLoader accepts the request.
            while (!BundleLoader.Create(name, bundleComplete))
                yield return new WaitForEndOfFrame();

            while(!isLoaded)
                yield return new WaitForEndOfFrame();

            // onLoaded leaves instance null when the load returned nothing or the lobby was gone.
            if (instance == null)
            {
                creating = false;
                yield break;
            }

            if (onClickSendSuccessEvent != null)
                instance.onClickSendSuccess = onClickSendSuccessEvent;

            instance.m_cardIndex = cardIndex;

            string spriteName = string.Empty;
			ItemInfo itemInfo = ItemInfo.getItemInfo(cardIndex);

            // Uses the item code as the sprite only if the atlas contains it; otherwise it falls
            // back to a default chosen by price. Without item info the name label is left
            // unchanged.
            if(itemInfo != null)
            {
                if(!string.IsNullOrEmpty(itemInfo.code))
                {
                    if(instance.spCard.atlas.GetSprite(itemInfo.code) != null)
                        spriteName = itemInfo.code;
                }

                instance.lblCardName.text = itemInfo.itemName;
            }
            
            if(string.IsNullOrEmpty(spriteName))
            {
				spriteName = ItemInfo.getDefaultGiftCodeByPrice(ItemInfo.getItemPrice(cardIndex));
            }

            instance.spCard.spriteName = spriteName;

            if(!string.IsNullOrEmpty(targetName))
            {
                instance.inputTarget.value = targetName;

                // With a preset target, disabling the field's colliders stops it from receiving
                // clicks.
                var boxes = instance.inputTarget.GetComponentsInChildren<BoxCollider>(true);

                for(int i = 0; i < boxes.Length; i++)
                {
                    boxes[i].enabled = false;
                }
            }

            creating = false;
        }

        static void onLoaded(GameObject go)
        {
            // isLoaded is set on every path so that the wait loop in createPanel always ends.
            if (go == null)
            {   
                isLoaded = true;
                return;
            }

            if (XMain.isDestroy || XMain.instance.lobby == null || XMain.instance.lobby.functionPanel == null)
            {
                isLoaded = true;
                Destroy(go);
                return;
            }

            // Parents the panel under functionPanel and resets its scale and position so it shows
            // at the panel's origin.
            go.transform.parent = XMain.instance.lobby.functionPanel.transform;
            
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0f, 0f, 0f);

            instance = go.GetComponent<GiftMsgBox>();
            isLoaded = true;
        }
    }
}
