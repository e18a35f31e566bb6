/*
 * Provides one lazily created host object for running coroutines, parented under the scene object
 * named Game32, which must exist when the host is first created. OnDestroy clears the static
 * reference so the next access builds a new host.
 */
using UnityEngine;

namespace Game32
{
    public class CoroutineMgr : MonoBehaviour
    {
        private static CoroutineMgr _instance = null;
        public static CoroutineMgr Instangce
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject();
                    _instance = go.AddComponent<CoroutineMgr>();
                    _instance.name = "CoroutineMgr";
                    go.transform.parent = GameObject.Find("Game32").gameObject.transform;
                }
                return _instance;
            }
        }

        /// <summary>
        /// 當遊戲回到主邏輯時做清除，確保不會發生物件持用殘存的問題
        /// </summary>
        void OnDestroy()
        {
            _instance = null;
        }
    }
}
