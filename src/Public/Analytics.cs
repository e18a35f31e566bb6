/*
 * Sends one analytics event carrying the locally stored chat room version to a remote HTTP
 * handler. SendChatRoomVersionPref subscribes to the observable from SendSimpleEvent, which wraps
 * the DoSendSimpleEvent coroutine. That coroutine builds a JSON payload from the device id, player
 * name, a timestamp and a derived AES value, and posts it as a form field. It then reports a
 * parsed ResponseDate or an error to the observer.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using UniRx;
using UnityEngine;

namespace Public
{
    public class Analytics
    {
        public struct SimpleEventData
        {
            public string type;
            public string key;
            public string nick;
            public string data;
            public string date;
            public string aes;
        }

        public class ResponseDate
        {
            public int status;
            public string message;
        }

        private static Action<ResponseDate> mOnSuccessAction;
        private static Action<Exception> mOnFailedAction;

        public static void SendChatRoomVersionPref()
        {
            // Skips sending once the main object is flagged destroyed, since the version is read
            // from its settings.
            if (!XMain.isDestroy)
            {
                string eventName = "Analtics.ChatRoomVersion";
                string localversion = XMain.instance.localSetting.ChatRoomVersion.ToString();
                // A FromCoroutine observable starts its coroutine only on Subscribe; both handlers
                // are empty, so success and failure are ignored.
                SendSimpleEvent(eventName, localversion).Subscribe(
                    (x) =>
                    {
                    },
                    (e) =>
                    {
                    }
                    );
            }

        }

        private static IObservable<ResponseDate> SendSimpleEvent(string eventName, string eventContent)
        {
            return Observable.FromCoroutine<ResponseDate>((observer, cancellationToken) => DoSendSimpleEvent(eventName, eventContent, observer, cancellationToken));
        }

        private static IEnumerator DoSendSimpleEvent(string eventName, string eventContent, IObserver<ResponseDate> observer, CancellationToken cancellationToken)
        {
			// An empty device id falls back to "0"; the same value serves as the key and as input
			// to the AES value.
			string imei = (string.IsNullOrEmpty(Utility.RentetiaUtility.IMEI_or_Serial) ? "0" : Utility.RentetiaUtility.IMEI_or_Serial);
			string key = imei;

			string nick = (string.IsNullOrEmpty(Lobby.BasicInfo.playerName) ? "unknow" : Lobby.BasicInfo.playerName);

			// Hours, minutes, seconds and day of month, so 14:05:09 on the 3rd gives "14050903";
			// the same string goes into the payload and the AES value.
			string date = DateTime.Now.ToString("HHmmssdd");
            string aes = Utility.RentetiaUtility.CalculateAES(imei, "YOUR_AES_KEY", date);

			SimpleEventData eventJsonString;

			eventJsonString.type = eventName;
			eventJsonString.data = eventContent;
			eventJsonString.key = key;
			eventJsonString.nick = nick;
			eventJsonString.date = date;
			eventJsonString.aes = aes;

			WWWForm form = new WWWForm();
			// The whole struct travels as one JSON string under the form field "json".
			form.AddField ("json", JsonConvert.SerializeObject(eventJsonString));

            WWW www = new WWW("http://analytics.example/_Handler/AnalyzeLogHandler.ashx", form);

			// Polls once per frame until the request finishes, reports an error, or is cancelled.
			while (!www.isDone && string.IsNullOrEmpty(www.error) && !cancellationToken.IsCancellationRequested)
            {
                yield return null;
            }

            // A cancelled send ends without notifying the observer.
            if (cancellationToken.IsCancellationRequested)
            {
                yield break;
            }

            if (!string.IsNullOrEmpty(www.error))
            {
                var errorMessage = Utility.RentetiaUtility.GetSystemMsg(21208) + Utility.RentetiaUtility.GetSystemMsg(21209) + www.error;
                observer.OnError(new Exception(errorMessage));
                yield break;
            }

            // An empty body counts as a failure even without a transport error.
            if (string.IsNullOrEmpty(www.text))
            {
                var errorMessage = Utility.RentetiaUtility.GetSystemMsg(21208) + Utility.RentetiaUtility.GetSystemMsg(21209);
                observer.OnError(new Exception(errorMessage));
                yield break;
            }
			ResponseDate data = null;
            if (!DeserializeUploadResponse(www.text, ref data))
            {
                var errorMessage = Utility.RentetiaUtility.GetSystemMsg(50050);
                observer.OnError(new Exception(errorMessage));
                yield break;
            }

            observer.OnNext(data);
            observer.OnCompleted();
        }

        /// <summary>
        /// Any exception from deserialization turns into false, leaving data unchanged.
        /// </summary>
        private static bool DeserializeUploadResponse(string json, ref ResponseDate data)
        {
            bool ret = true;
            try
            {
                data = JsonConvert.DeserializeObject<ResponseDate>(json);
            }
            catch
            {
                ret = false;
            }


            return ret;
        }
    }
}
