using System;
using UnityEngine;

namespace Obravo.UtilityLib.Permission
{
    /// <summary>
    /// Forwards permission queries and requests to static methods of a Java permission class;
    /// IsDangerousPermission is the exception and checks a fixed list in C#. Query methods return
    /// the Java value synchronously. Each request method wraps its listener in a new
    /// AndroidJavaProxy. Java later calls that proxy's onResult, which packs the values into an
    /// argument array for UtilityLibrary.RunOnMainThread, so the listener's OnResult runs during a
    /// Unity frame. Each proxy drops its listener after its first result, so every request answers
    /// once.
    /// </summary>
    public class AndroidPermissionUtils : IPermissionUtils
    {
        /// <summary>
        /// Created once in the constructor and reused by every call; the Java methods are static,
        /// so no Java instance is built.
        /// </summary>
        private AndroidJavaClass mJavaImplementation;

        public AndroidPermissionUtils()
        {
            mJavaImplementation = new AndroidJavaClass("com.obravo.libutility.permission.PermissionUtil");
        }

        public string[] GetDeclaredPermissions()
        {
            return mJavaImplementation.CallStatic<string[]>("getDeclaredPermissions");
        }

        public bool HasPermission(string permission)
        {
            return mJavaImplementation.CallStatic<bool>("hasPermission", permission);
        }

        public bool ShouldShowRequestPermissionRationale(string permission)
        {
            return mJavaImplementation.CallStatic<bool>("shouldShowRequestPermissionRationale", permission);
        }

        public bool HasInstallApkPermission()
        {
            return mJavaImplementation.CallStatic<bool>("hasInstallApkPermission");
        }

        /// <summary>
        /// Answers locally, without a Java call, by exact case-sensitive ordinal comparison against
        /// 26 PermissionName constants. Every PermissionName constant except
        /// REQUEST_INSTALL_PACKAGES returns true. Any other string, such as
        /// "android.permission.INTERNET", returns false. The argument must not be null, because
        /// Equals is called on it.
        /// </summary>
        public bool IsDangerousPermission(string permission)
        {
            // calendar
            if (permission.Equals(PermissionName.READ_CALENDAR, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.WRITE_CALENDAR, StringComparison.Ordinal))
            {
                return true;
            }

            // camera
            else if (permission.Equals(PermissionName.CAMERA, StringComparison.Ordinal))
            {
                return true;
            }

            // contacts
            else if (permission.Equals(PermissionName.READ_CONTACTS, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.WRITE_CONTACTS, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.GET_ACCOUNTS, StringComparison.Ordinal))
            {
                return true;
            }

            // location
            else if (permission.Equals(PermissionName.ACCESS_FINE_LOCATION, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.ACCESS_COARSE_LOCATION, StringComparison.Ordinal))
            {
                return true;
            }

            // mic
            else if (permission.Equals(PermissionName.RECORD_AUDIO, StringComparison.Ordinal))
            {
                return true;
            }

            // phone
            else if (permission.Equals(PermissionName.READ_PHONE_STATE, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.READ_PHONE_NUMBERS, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.CALL_PHONE, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.ANSWER_PHONE_CALLS, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.READ_CALL_LOG, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.WRITE_CALL_LOG, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.ADD_VOICEMAIL, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.USE_SIP, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.PROCESS_OUTGOING_CALLS, StringComparison.Ordinal))
            {
                return true;
            }

            // sensors
            else if (permission.Equals(PermissionName.BODY_SENSORS, StringComparison.Ordinal))
            {
                return true;
            }

            // sms
            else if (permission.Equals(PermissionName.SEND_SMS, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.RECEIVE_SMS, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.READ_SMS, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.RECEIVE_WAP_PUSH, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.RECEIVE_MMS, StringComparison.Ordinal))
            {
                return true;
            }

            // storage
            else if (permission.Equals(PermissionName.READ_EXTERNAL_STORAGE, StringComparison.Ordinal))
            {
                return true;
            }
            else if (permission.Equals(PermissionName.WRITE_EXTERNAL_STORAGE, StringComparison.Ordinal))
            {
                return true;
            }

            // Reached for REQUEST_INSTALL_PACKAGES and for any string not listed above.
            return false;
        }

        public void RequestPermissions(string[] permissions, IRequestPermissionsListener listener)
        {
            AndroidRequestPermissionsProxy proxy;

            proxy = new AndroidRequestPermissionsProxy(listener);

            // With two arguments, CallStatic's params array becomes { permissions, proxy }, so the
            // string array travels to Java as a single argument.
            mJavaImplementation.CallStatic("requestPermissions", permissions, proxy);
        }

        public void RequestInstallPermission(IRequestInstallPermissionListener listener)
        {
            AndroidRequestInstallPermissionProxy proxy;

            proxy = new AndroidRequestInstallPermissionProxy(listener);

            mJavaImplementation.CallStatic("requestInstallPermission", proxy);
        }

        public void RequestAccount(string accountType, IRequestAccountListener listener)
        {
            AndroidRequestAccountProxy proxy;

            proxy = new AndroidRequestAccountProxy(listener);

            mJavaImplementation.CallStatic("requestAccount", accountType, proxy);
        }

        public void OpenAppDetailSettings()
        {
            mJavaImplementation.CallStatic("openAppDetailSettings");
        }
    }

    /// <summary>
    /// Receives the account name chosen on the Java side and forwards it to the listener's OnResult
    /// as its only argument.
    /// </summary>
    public class AndroidRequestAccountProxy : AndroidJavaProxy
    {
        private IRequestAccountListener mListener;

        public AndroidRequestAccountProxy(IRequestAccountListener listener)
            : base("com.obravo.libutility.permission.RequestAccountProxy")
        {
            mListener = listener;
        }

        protected void onResult(string accountName)
        {
            if (mListener != null)
            {
                // This array is passed as the params array itself, so WorkHandler sees one
                // argument and finds OnResult by the runtime type of accountName.
                var param = new object[] { accountName };

                UtilityLibrary.RunOnMainThread(mListener, "OnResult", param);

                // Cleared only after a dispatch, so any second onResult from Java is ignored.
                mListener = null;
            }
        }

        /// <summary>
        /// Answers Java's toString on the proxy with the .NET ToString of this object.
        /// </summary>
        public override string toString()
        {
            return ToString();
        }
    }

    public class AndroidRequestInstallPermissionProxy : AndroidJavaProxy
    {
        private IRequestInstallPermissionListener mListener;

        public AndroidRequestInstallPermissionProxy(IRequestInstallPermissionListener listener)
            : base("com.obravo.libutility.permission.RequestInstallPermissionProxy")
        {
            mListener = listener;
        }

        protected void onResult(bool allowInstall)
        {
            if (mListener != null)
            {
                // The bool is boxed into the argument array, so WorkHandler looks up an OnResult
                // that takes a bool.
                var param = new object[] { allowInstall };

                UtilityLibrary.RunOnMainThread(mListener, "OnResult", param);

                mListener = null;
            }
        }

        public override string toString()
        {
            return ToString();
        }
    }

    /// <summary>
    /// Turns Java's permission request outcome into parallel arrays and forwards them to the
    /// listener's OnResult.
    /// </summary>
    public class AndroidRequestPermissionsProxy : AndroidJavaProxy
    {
        private IRequestPermissionsListener mListener;

        public AndroidRequestPermissionsProxy(IRequestPermissionsListener listener)
            : base("com.obravo.libutility.permission.RequestPermissionsProxy")
        {
            mListener = listener;
        }

        protected void onResult(AndroidJavaObject data)
        {
            if (mListener != null)
            {
                // Java exposes permissions and results as parallel string arrays, and entry i of
                // results belongs to entry i of permissions.
                string[] permissions = data.Get<string[]>("permissions");
                string[] results = data.Get<string[]>("results");

                Type resultType = typeof(RequestPermissionResult);
                // Sized from results, so the converted array always has the same length as the
                // results Java sent.
                var permissionResults = new RequestPermissionResult[results.Length];

                for (int i = 0; i < results.Length; i++)
                {
                    // Each string is parsed as a case-sensitive enum member name. A string naming
                    // no member makes Enum.Parse throw, and the listener is then not called.
                    permissionResults[i] = (RequestPermissionResult)Enum.Parse(resultType, results[i]);
                }

                // With two entries, WorkHandler resolves an OnResult whose parameters are string[]
                // followed by RequestPermissionResult[].
                var param = new object[] { permissions, permissionResults };

                UtilityLibrary.RunOnMainThread(mListener, "OnResult", param);

                mListener = null;
            }
        }

        public override string toString()
        {
            return ToString();
        }
    }
}
