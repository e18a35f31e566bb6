/*
 * Lazily creates a single CoroutineMgr on a new GameObject on first access and parents it under
 * the scene object named "Game05", which must exist or the Find result is null when dereferenced.
 */
using UnityEngine;

namespace  Game05 
{
        public class CoroutineMgr : MonoBehaviour
        {
            static CoroutineMgr _instance = null;
            public static CoroutineMgr GetInstance
            {
                get
                {
                    if (_instance == null)
                    {
                        GameObject go = new GameObject();
                        _instance = go.AddComponent<CoroutineMgr>() as CoroutineMgr;
                        _instance.name = "CoroutineMgr";
                        go.transform.parent = GameObject.Find("Game05").gameObject.transform;
                    }
                    return _instance;
                }
            }

            private void OnDestroy()
            {
                // Clearing the static reference lets the next GetInstance access build a fresh
                // instance instead of returning a destroyed one.
                _instance = null;
            }
    }
}
