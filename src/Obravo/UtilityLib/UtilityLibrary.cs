using UnityEngine;

namespace Obravo.UtilityLib
{
    /// <summary>
    /// Owns the hidden handler object that runs queued work on Unity's main thread.
    /// </summary>
    public class UtilityLibrary
    {
        private static UtilityLibrary mInstance;
        private WorkHandler mHandler;

        private UtilityLibrary()
        {
            GameObject go = new GameObject();
            // Hidden and kept across scene loads, so queued work survives scene changes.
            go.hideFlags = HideFlags.HideAndDontSave;

            mHandler = go.AddComponent<WorkHandler>();
        }

        public static void Initialized()
        {
            // Each call replaces the instance and creates another handler object; the previous one
            // is not destroyed.
            mInstance = new UtilityLibrary();
        }

        /// <summary>
        /// Execute a job on the Unity thread, which is useful when you want to call the Unity function or API from an Android or iOS thread.
        /// Unity is not thread-safe and will crash if you attempt to do so.
        /// </summary>
        /// <param name="target">Target.</param>
        /// <param name="methodName">Method name.</param>
        /// <param name="parameters">Parameters.</param>
        public static void RunOnMainThread(object target, string methodName, params object[] parameters)
        {
            // Without Initialized, work is dropped with only a warning, so native callbacks
            // silently never reach listeners.
            if (mInstance != null)
            {
                mInstance.mHandler.Send(target, methodName, parameters);
            }
            else
            {
                Debug.LogWarning("You must call Initialzed function first.");
            }
        }
    }
}
