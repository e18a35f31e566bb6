// Stand-in for the engine's Android bridge (AndroidJavaObject/Class/Proxy, AndroidJNI,
// AndroidJNIHelper) and for UnityEngine.Social: this device has no Java runtime, so asking for a
// Java class throws AndroidJavaException as the engine does for a class that is not there (the
// callers catch it), but for the app's own utility classes: the permission helper answers as on a
// device where the user has granted every permission, the phone helper as a device with no phone
// ids (no IMEI, serial or unique id), the media helper as a device whose share sheet and image
// picker the user leaves (no answer, nothing deleted); a proxy can be made but is never called back. The social platform has a
// local user that is signed out and whose sign-in fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected AndroidJavaObject() { }

        public AndroidJavaObject(string className, params object[] args) => throw NotFound(className);

        internal static AndroidJavaException NotFound(string className) =>
            new AndroidJavaException("java.lang.ClassNotFoundException: " + className);

        public IntPtr GetRawObject() => IntPtr.Zero;
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default;
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName);
        protected virtual T Answer<T>(string methodName) => default;
        public T Get<T>(string fieldName) => default;
        public T GetStatic<T>(string fieldName) => default;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        const string PermissionUtil = "com.obravo.libutility.permission.PermissionUtil";
        const string PhoneUtils = "com.obravo.libutility.phone.PhoneUtils";
        const string MediaUtils = "com.obravo.libutility.media.MediaUtils";
        readonly string mClassName;

        public AndroidJavaClass(string className)
        {
            if (className != PermissionUtil && className != PhoneUtils && className != MediaUtils) throw NotFound(className);
            mClassName = className;
        }

        // The permission helper: no permission left to ask for, every one granted, no rationale.
        // The phone and media helpers: no ids, no answer (null or 0).
        protected override T Answer<T>(string methodName)
        {
            if (mClassName != PermissionUtil) return default;
            if (typeof(T) == typeof(string[])) return (T)(object)new string[0];
            return methodName == "hasPermission" ? (T)(object)true : default;
        }
    }

    public class AndroidJavaProxy
    {
        readonly string mJavaInterface;

        public AndroidJavaProxy(string javaInterface) { mJavaInterface = javaInterface; }

        // The proxy's answer to Java's toString(); the subclasses override it.
        public virtual string toString() => mJavaInterface + " proxy";
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() => 0;
        public static int PushLocalFrame(int capacity) => 0;
        public static IntPtr PopLocalFrame(IntPtr ptr) => IntPtr.Zero;
    }

    public static class AndroidJNIHelper
    {
        public static T ConvertFromJNIArray<T>(IntPtr array) => default;
    }

    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        sealed class LocalUser : ILocalUser
        {
            public bool authenticated => false;
            public string id => string.Empty;
            public string userName => string.Empty;
            public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}
