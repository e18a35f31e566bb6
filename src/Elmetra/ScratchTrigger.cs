/*
 * Passes each collider staying in this trigger to the stored manager every physics step.
 */
using UnityEngine;
using UniRx;

namespace Elmetra
{
    public class ScratchTrigger : MonoBehaviour
    {
        private CardTriggerMgr m_cardTriggerMgr;

        /// <summary>
        /// Must be called before any trigger contact.
        /// </summary>
        public void SetTriggerCard(CardTriggerMgr cardTriggerMgr)
        {
            m_cardTriggerMgr = cardTriggerMgr;
        }

        private void OnTriggerStay(Collider obj)
        {
            m_cardTriggerMgr.SetUpdate(obj.gameObject);
        }

    }
}
