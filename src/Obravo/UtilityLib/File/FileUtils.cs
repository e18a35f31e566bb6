using UnityEngine;

namespace Obravo.UtilityLib.File
{
    /// <summary>
    /// Files the app hands to the device: the external cache folder (update APKs go there) and the
    /// installer for a downloaded APK. On Android the Java class does both; elsewhere the cache is
    /// the app's temporary cache folder and there is no installer.
    /// </summary>
    public static class FileUtils
    {
        const string JavaClass = "com.obravo.libutility.file.FileUtils";

        public static string GetExternalCacheDir()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                try
                {
                    using (AndroidJavaClass java = new AndroidJavaClass(JavaClass))
                    {
                        string dir = java.CallStatic<string>("getExternalCacheDir");
                        if (!string.IsNullOrEmpty(dir))
                            return dir;
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning("FileUtils.GetExternalCacheDir: " + e.Message);
                }
            }
            return Application.temporaryCachePath;
        }

        public static void InstallAPK(string apkPath)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                try
                {
                    using (AndroidJavaClass java = new AndroidJavaClass(JavaClass))
                        java.CallStatic("installAPK", apkPath);
                    return;
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning("FileUtils.InstallAPK: " + e.Message);
                }
            }
            Debug.LogWarning("Not Supported.");
        }
    }
}
