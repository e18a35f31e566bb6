/*
 * Holds one CSlotEffect per slot, initialises each with its list position as its slot index, and
 * forwards play requests to one effect or to all of them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game61
{
    public class CSlotEffectMgr : MonoBehaviour
    {
        public List<CSlotEffect> m_SlotEffects = new List<CSlotEffect>();
        public Game61Main m_Main;

        public void Init()
        {
            for (int i = 0; i < m_SlotEffects.Count; ++i)
            {
                m_SlotEffects[i].Init(m_Main, i);
            }
        }

        public void PlayEffect(int index,CSlotEffect.enuEffect eEffect)
        {
            // Negative indices are ignored.
            if (index < 0)
                return;
            m_SlotEffects[index].PlayEffect(eEffect);
        }

        public void PlayAll(CSlotEffect.enuEffect eEffect)
        {
            // Each effect applies its own guard, so a request takes effect only on effects that
            // are idle, unless the request is for Idle.
            for (int i = 0; i < m_SlotEffects.Count; ++i)
            {
                m_SlotEffects[i].PlayEffect(eEffect);
            }
        }
    }
}
