using UnityEngine;

namespace Game12New
{
    /// <summary>
    /// A word banner (eat, pong, kong, listen, win...): setPlay shows it and plays its animation,
    /// Stop hides it again.
    /// </summary>
    public class CWordAni : MonoBehaviour
    {
        public Animator m_Animator;

        public void setPlay()
        {
            gameObject.SetActive(true);
            if (m_Animator != null)
            {
                m_Animator.Play(0, -1, 0f);
            }
        }

        public void Stop()
        {
            gameObject.SetActive(false);
        }
    }
}
