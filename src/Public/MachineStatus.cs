/*
 * Holds inspector references to one machine's number label and sprite.
 */
using UnityEngine;

namespace Public
{
    public class MachineStatus : MonoBehaviour
    {
        public UILabel machineNumber;
        public UISprite machineSprite;
    }
}
