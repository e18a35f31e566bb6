/*
 * A component whose only state is an integer index, -1 until something sets it.
 */
using UnityEngine;

namespace Lobby
{
    public class ItemUnitForBag : MonoBehaviour {
        public int index = -1;
    }
}
