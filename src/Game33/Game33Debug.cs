/*
 * Thin static wrappers that forward a message string to Unity's Debug.LogError and Debug.Log.
 */
using UnityEngine;

namespace Game33
{
    public static class Game33Debug
    {
        public static void LogError(string log)
        {
            Debug.LogError(log);
        }

        public static void Log(string log)
        {
            Debug.Log(log);
        }
    }
}
