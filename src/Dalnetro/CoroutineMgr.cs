using UnityEngine;

namespace Dalnetro
{
    /// <summary>
    /// Lazily created host for coroutines so they keep running when the starting object is
    /// deactivated.
    /// </summary>
    public class CoroutineMgr : MonoBehaviour {

        private static CoroutineMgr _instance = null;
        public static CoroutineMgr GetInstance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject obj = new GameObject();
                    _instance = obj.AddComponent<CoroutineMgr>();
                    _instance.name = "CoroutineMgr";
                    // Requires an object named "Dalnetro" in the scene; if it is absent, Find
                    // returns null and this line throws.
                    obj.transform.parent = GameObject.Find("Dalnetro").gameObject.transform;
                }

                return _instance;
            }
        }

        void OnDestroy()
        {
            // Clearing the cached reference lets the next access build a fresh host after this one
            // is destroyed.
            _instance = null;
        }
    }
}
