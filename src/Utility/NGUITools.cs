using UnityEngine;

namespace Utility
{
    /// <summary>
    /// The app's entry to NGUI's object helpers, for files that import Utility's names; each call
    /// is NGUI's own.
    /// </summary>
    public static class NGUITools
    {
        public static GameObject AddChild(GameObject parent, GameObject prefab)
        {
            return global::NGUITools.AddChild(parent, prefab);
        }

        public static void SetActive(GameObject go, bool state)
        {
            global::NGUITools.SetActive(go, state);
        }

        public static bool GetActive(GameObject go)
        {
            return global::NGUITools.GetActive(go);
        }
    }
}
