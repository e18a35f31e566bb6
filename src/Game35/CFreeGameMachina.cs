/*
 * Empty Unity MonoBehaviour component with no fields or behaviour of its own.
 */
using UnityEngine;


namespace Game35
{
    public class CFreeGameMachina : MonoBehaviour
    {
        public CFreeGameMachina()
        {
            
        }
    }
}
