/*
 * Publishes itself through the static m_Instance from Start until it is destroyed. It forwards
 * score display and clearing to its NumberMgr, passing an empty second argument.
 */
using UnityEngine;

namespace Galrimex
{
    public class BonusScore : MonoBehaviour
    {
        public NumberMgr m_BonusScoreNumber;
        public static BonusScore m_Instance = null;

        void Start()
        {
            m_Instance = GetComponent<BonusScore>();
        }

        void OnDestroy()
        {
            m_Instance = null;
        }

        public void SetNum(int num)
        {
            m_BonusScoreNumber.SetNum(num, string.Empty);
        }

        public void Clear()
        {
            m_BonusScoreNumber.Clear();
        }
    }
}
