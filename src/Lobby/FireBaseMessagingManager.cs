/*
 * Sets up Firebase Cloud Messaging for the lobby and keeps the latest registration token for other
 * code to read. Awake starts Firebase's dependency check. Only when the check reports Available
 * does its continuation store the default app and subscribe the two message handlers. Token
 * therefore stays null until Firebase delivers one, and FirebaseAppInstance is null if the check
 * fails. The message handler turns each field of an incoming message into a readable summary
 * string.
 */
using Firebase;
using Firebase.Messaging;
using UnityEngine;

namespace Lobby
{
    public class FireBaseMessagingManager : MonoBehaviour
    {
        public FireBaseMessagingManager()
        {
        }

        /// <summary>
        /// Stays null until the first TokenReceived event, so readers must handle null;
        /// MainService's LoginInfo sends an empty token in that case.
        /// </summary>
        public string Token { get; private set; }
        public FirebaseApp FirebaseAppInstance { get; private set; }

        private void Awake()
        {
            // The continuation reads task.Result, so it runs only after the check has finished.
            // The handlers are attached inside it so that they are registered only when Firebase
            // is usable.
            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
            {
                var dependencyStatus = task.Result;
                if (dependencyStatus == DependencyStatus.Available)
                {
                    FirebaseAppInstance = FirebaseApp.DefaultInstance;

                    FirebaseMessaging.TokenReceived += OnFirebaseMessagingTokenReceived;
                    FirebaseMessaging.MessageReceived += OnFirebaseMessagingMessageReceived;
                }
                else
                {
                    FirebaseAppInstance = null;
                }
            });
        }

        private void OnFirebaseMessagingTokenReceived(object sender, TokenReceivedEventArgs e)
        {
            Token = e.Token;
        }

        private void OnFirebaseMessagingMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            // Null events or messages are skipped. For data {a:1, b:2} the loop yields "data :
            // {\na:1,\nb:2\n}", because the isFirst flag puts the separator before every entry
            // except the first. A missing data dictionary keeps "data : null", and a missing
            // notification keeps "notification : null".
            if (e != null && e.Message != null)
            {
                var message = e.Message;
                var notification = message.Notification;
                var data = message.Data;

                string messageType = "message type : " + message.MessageType;
                string link = "link : " + message.Link;
                string notificationOpened = "notificationOpened : " + message.NotificationOpened;
                string dataStr = "data : null";
                string notificationStr = "notification : null";
                string from = "from : " + message.From;
                string to = "to : " + message.To;

                if (data != null)
                {
                    var dataSb = new System.Text.StringBuilder();
                    var isFirst = true;
                    dataSb.Append("data : {\n");
                    foreach (var item in data)
                    {
                        if (isFirst)
                        {
                            isFirst = false;
                        }
                        else
                        {
                            dataSb.Append(",\n");
                        }

                        dataSb.Append(item.Key).Append(":").Append(item.Value);
                    }

                    dataSb.Append("\n}");
                    dataStr = dataSb.ToString();
                }

                if (notification != null)
                {
                    notificationStr = string.Format("notification : [body:{0}," +
                            " badge:{1}]",
                            notification.Body,
                            notification.Badge);
                }

                var messageString = string.Format("Received message : [{0}, {1}, {2}, {3}, {4}, {5}, {6}]",
                            messageType, link, notificationOpened, notificationStr,
                            dataStr, from, to);
            }
        }
    }
}
