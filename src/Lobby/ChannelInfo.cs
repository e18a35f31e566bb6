/*
 * Holds a lobby channel's head count and a popularity flag as UniRx reactive properties that
 * observers can watch. Callers add joins and leaves to m_FlowIn and m_FlowOut, then
 * UpdatePopularity turns them into the flag and clears them.
 */
using UniRx;
using UnityEngine;

namespace Lobby
{
    public class ChannelInfo
    {
        public int m_FlowIn = 0;
        public int m_FlowOut = 0;

        public bool m_bLock = false;

        private ReactiveProperty<int> m_Quantity = new ReactiveProperty<int>(0);
        private ReactiveProperty<bool> m_Popularity = new ReactiveProperty<bool>(true);

        public string m_ChannelName;

        public ReactiveProperty<bool> Popularity { get { return m_Popularity; } }
        public ReactiveProperty<int> Quantity { get { return m_Quantity; } }

        public void UpdatePopularity()
        {
            // Checks run in order: 200 or more is always popular, and zero or fewer is never
            // popular.
            if (m_Quantity.Value >= 200)
            {
                m_Popularity.Value = true;
            }
            else if (m_Quantity.Value <= 0)
            {
                m_Popularity.Value = false;
            }
            else if (m_FlowIn == 0 && m_FlowOut > 0)
            {
                m_Popularity.Value = false;
            }
            else if(m_FlowIn == 0 && m_FlowOut == 0)
            {
                //Unknown
            }
            else if(m_FlowIn > 0)
            {
                // For example, 9 in and 11 out gives 0.45, which is popular, while 8 in and 12 out
                // gives 0.4, which is not.
                float joinShare = (float)m_FlowIn / (float)(m_FlowIn + m_FlowOut);
                m_Popularity.Value = joinShare >= 0.45f;
            }
            // Clearing the counters means each call judges only the flow since the last call. When
            // there was no flow, the flag keeps its old value.
            m_FlowIn = 0;
            m_FlowOut = 0;
        }
    }

}
