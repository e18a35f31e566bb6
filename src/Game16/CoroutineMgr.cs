/*
 * Lazily creates one CoroutineMgr on a new GameObject parented under the scene object named
 * "Game16", and clears the static reference when that object is destroyed so the next access
 * builds a new one.
 */
using UnityEngine;

namespace Game16
{
/// <summary>
/// 
/// 协程管理器
/// 
/// </summary>
public class CoroutineMgr:MonoBehaviour
{
    static CoroutineMgr _instance = null;
    public static CoroutineMgr GetInstance {
        get {
            if (_instance == null)
            {
                GameObject g3 = new GameObject();
                _instance = g3.AddComponent<CoroutineMgr>();
                _instance.name = "CoroutineMgr";
                g3.transform.parent = GameObject.Find("Game16").gameObject.transform;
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
