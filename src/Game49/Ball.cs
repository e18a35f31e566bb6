using UnityEngine;

namespace Game49
{
    /// <summary>
    /// A stone rolling down the map. processIndex is how far along its path it is, in path units:
    /// 1 is out of the hole, MapConfig.FailurePoint is where it drops out.
    /// </summary>
    public class Ball : MonoBehaviour
    {
        public float processIndex = 0f;
        public float speed = 0.02f;
        public CBallItem m_Item;
    }
}
