using System.Collections.Generic;
using UnityEngine;

namespace Game45
{
    /// <summary>
    /// Arrow effects over the 19 grid cells: shows the arrows of the given cells and, after the
    /// effect time, hides them and reports OnEffectFinished(cell) to the objects above it.
    /// </summary>
    public class CArrowEffectMgr : MonoBehaviour
    {
        public GameObject[] m_Arrows = new GameObject[19];
        public float m_fEffectTime = 1f;

        public void PlayEffect(ref List<int> fields)
        {
            foreach (int field in fields)
                PlayEffect(field);
        }

        public void PlayEffect(int field)
        {
            m_Arrows[field].SetActive(true);
            StartCoroutine(EffectEnd(field));
        }

        private System.Collections.IEnumerator EffectEnd(int field)
        {
            yield return new WaitForSeconds(m_fEffectTime);
            m_Arrows[field].SetActive(false);
            SendMessageUpwards("OnEffectFinished", field, SendMessageOptions.DontRequireReceiver);
        }
    }
}
