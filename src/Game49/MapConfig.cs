using UnityEngine;

namespace Game49
{
    /// <summary>
    /// Settings of the stone map, handed to GameBulletinBoard in Awake.
    /// </summary>
    public class MapConfig : MonoBehaviour
    {
        /// <summary>
        /// Path position at which a stone has reached its slot.
        /// </summary>
        public float FailurePoint = 2f;

        void Awake()
        {
            GameBulletinBoard.SetMapConfig(this);
        }
    }
}
