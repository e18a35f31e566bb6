// Stands in for the Firebase Unity SDK (FirebaseApp and Firebase.Messaging): the app's dependencies
// are there, and messaging is reachable but has handed out no token and delivers no message.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther,
    }

    public sealed class FirebaseApp
    {
        static readonly FirebaseApp sDefault = new FirebaseApp();

        public static FirebaseApp DefaultInstance
        {
            get { return sDefault; }
        }

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Messaging
{
    public static class FirebaseMessaging
    {
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; private set; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message)
        {
            Message = message;
        }

        public FirebaseMessage Message { get; private set; }
    }

    public sealed class FirebaseMessage
    {
        public FirebaseNotification Notification { get; set; }
        public IDictionary<string, string> Data { get; set; }
        public string MessageType { get; set; }
        public Uri Link { get; set; }
        public bool NotificationOpened { get; set; }
        public string From { get; set; }
        public string To { get; set; }
    }

    public sealed class FirebaseNotification
    {
        public string Body { get; set; }
        public string Badge { get; set; }
    }
}
