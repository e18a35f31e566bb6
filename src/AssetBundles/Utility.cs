/*
 * Maps the running player's platform to a subfolder name for asset bundles, and returns null for
 * any platform outside the five handled cases, such as the editor.
 */
using UnityEngine;

namespace AssetBundles
{
    public class Utility
    {
        //取出依照目前的運行的平臺名字作為子目錄名字
        public static string GetPlatformName()
        {
            return GetPlatformForAssetBundles(Application.platform);
        }

        /// <summary>
        /// Nothing in this class assigns it, so it stays null until other code sets it.
        /// </summary>
        public static string AssetBundlesOutputPath;

        /// <summary>
        /// Returns null for any platform not listed, so callers need to handle null before using
        /// the result as a folder name.
        /// </summary>
        private static string GetPlatformForAssetBundles(RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WebGLPlayer:
                    return "WebGL";
                case RuntimePlatform.WindowsPlayer:
                    return "Windows";
                case RuntimePlatform.OSXPlayer:
                    return "OSX";
                default:
                    return null;
            }
        }
    }
}
