#if UNITY_EDITOR || UNITY_WEBPLAYER || UNITY_WP8 || UNITY_STANDALONE_LINUX || UNITY_STANDALONE_OSX || UNITY_STANDALONE_WIN || UNITY_ANDROID || UNITY_PS3 || UNITY_IPHONE || UNITY_EDITOR_WIN || UNITY_EDITOR_OSX || UNITY_STANDALONE || UNITY_WP8_1
using UnityEngine;
#endif


namespace Wellevel
{
    public class Debug
    {
        public static void Log(object _obj)
        {

        }

        public static void LogWarning(object _obj)
        {

        }


        public static void LogError(object _obj)
        {

        }
    }
}
