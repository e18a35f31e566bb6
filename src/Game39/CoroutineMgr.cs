/*
 * Provides one shared instance of this component, created on first access on a new GameObject
 * placed under the scene object named Game39. OnDestroy clears the reference, so the next access
 * creates a fresh instance.
 */
using UnityEngine;

namespace Game39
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
                    GameObject obj = new GameObject();
                    _instance = obj.AddComponent<CoroutineMgr>();
                    _instance.name = "CoroutineMgr";
                    obj.transform.parent = GameObject.Find("Game39").gameObject.transform;
                }
                return _instance;
            }
        }

        void OnDestroy()
        {
            _instance = null;
        }
    }
}
