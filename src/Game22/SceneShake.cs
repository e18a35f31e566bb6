using UnityEngine;

namespace Game22
{
    /// <summary>
    /// The scene's shake holder; SceneMgr keeps it but starts no shake.
    /// </summary>
    public class SceneShake : MonoBehaviour
    {
    }
}
