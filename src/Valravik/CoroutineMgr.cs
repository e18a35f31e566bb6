using UnityEngine;

namespace Valravik
{
    /// <summary>
    /// Runs the game's coroutines on an object of its own, so they go on while the object that
    /// started them is switched off. Made on first use.
    /// </summary>
    public class CoroutineMgr : MonoBehaviour
    {
        private static CoroutineMgr _instance = null;

        public static CoroutineMgr GetInstance
        {
            get
            {
                if (_instance == null)
                    _instance = new GameObject("CoroutineMgr").AddComponent<CoroutineMgr>();
                return _instance;
            }
        }

        void OnDestroy()
        {
            if (_instance == this)
                _instance = null;
        }
    }
}
