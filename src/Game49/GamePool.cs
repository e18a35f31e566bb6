/*
 * Registers this component with the static board when Unity wakes it.
 */
using UnityEngine;


namespace Game49
{    
    public class GamePool : MonoBehaviour
    {
        private void Awake()
        {
            GameBulletinBoard.SetGamePool(this);
        }
    }
}
