using System;
using UnityEngine;

namespace Game21
{
    /// <summary>
    /// The star shine over the centre frame: shown by Play, it hides itself after m_fTime seconds
    /// and reports its end.
    /// </summary>
    public class ASStarShine : MonoBehaviour
    {
        public float m_fTime = 1f;

        public event Action<ASStarShine> EventEffectOver;

        public void Play()
        {
            gameObject.SetActive(true);
            CancelInvoke("End");
            Invoke("End", m_fTime);
        }

        private void End()
        {
            gameObject.SetActive(false);
            EventEffectOver?.Invoke(this);
        }
    }
}
