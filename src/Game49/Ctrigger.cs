/*
 * Raises m_FUNEnter with iNo when a 2D collider whose GameObject is named Ball enters this trigger
 * while m_bTrigget is set.
 */
using UnityEngine;

namespace Game49
{
    public class Ctrigger : MonoBehaviour
    {
        public delegate void FUNDEF_Trigger(int index);

        public int iNo = 0;

        public bool m_bTrigget = false;

        public event FUNDEF_Trigger m_FUNEnter;


        private void OnTriggerEnter2D(Collider2D col)
        {
            if (m_bTrigget == false)
            {
                return;
            }
            if (col.name == "Ball")
            {
                // Disarms before the callback, so each arming yields one call; m_bTrigget must be
                // set true again for another.
                m_bTrigget = false;

                if (m_FUNEnter != null)
                {
                    m_FUNEnter(iNo);
                }
            }
            
        }
    }
}
