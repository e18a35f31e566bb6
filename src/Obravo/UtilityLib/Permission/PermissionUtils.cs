using UnityEngine;

namespace Obravo.UtilityLib.Permission
{
    public class PermissionUtils
    {
        private sealed class NotSupportPlatform : IPermissionUtils
        {
            public string[] GetDeclaredPermissions()
            {
                return new string[0];
            }

            public bool HasPermission(string permission)
            {
                return false;
            }

            public bool ShouldShowRequestPermissionRationale(string permission)
            {
                return false;
            }

            public bool HasInstallApkPermission()
            {
                return false;
            }

            public bool IsDangerousPermission(string permission)
            {
                return false;
            }

            public void RequestPermissions(string[] permissions, IRequestPermissionsListener listener)
            {
                Debug.LogWarning("Not Supported.");
            }

            public void RequestInstallPermission(IRequestInstallPermissionListener listener)
            {
                Debug.LogWarning("Not Supported.");
            }

            public void RequestAccount(string accountType, IRequestAccountListener listener)
            {
                Debug.LogWarning("Not Supported.");
            }

            public void OpenAppDetailSettings()
            {
                Debug.LogWarning("Not Supported.");
            }
        }

        private static IPermissionUtils mInstance;

        private static IPermissionUtils Instance
        {
            get
            {
                if (mInstance == null)
                {
#if UNITY_EDITOR
                    mInstance = new AndroidPermissionUtils();
#elif UNITY_ANDROID
                    mInstance = new AndroidPermissionUtils();
#else
                    mInstance = new NotSupportPlatform();
#endif
                }

                return mInstance;
            }
        }

        public static bool IsSupportCurrentPlatform
        {
            get { return Instance is NotSupportPlatform == false; }
        }

        public static string[] GetDeclaredPermissions()
        {
            return Instance.GetDeclaredPermissions();
        }

        public static bool HasPermission(string permission)
        {
            return Instance.HasPermission(permission);
        }

        public static bool ShouldShowRequestPermissionRationale(string permission)
        {
            return Instance.ShouldShowRequestPermissionRationale(permission);
        }

        public static bool HasInstallApkPermission()
        {
            return Instance.HasInstallApkPermission();
        }

        public static void RequestPermission(string[] permissions, IRequestPermissionsListener listener)
        {
            Instance.RequestPermissions(permissions, listener);
        }

        public static void RequestInstallPermission(IRequestInstallPermissionListener listener)
        {
            Instance.RequestInstallPermission(listener);
        }

        public static void RequestAccount(string accountType, IRequestAccountListener listener)
        {
            Instance.RequestAccount(accountType, listener);
        }

        public static void OpenAppDetailSettings()
        {
            Instance.OpenAppDetailSettings();
        }

        public static bool IsDangerousPermission(string permission)
        {
            return Instance.IsDangerousPermission(permission);
        }
    }
}
