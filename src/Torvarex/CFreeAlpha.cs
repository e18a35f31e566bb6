using UnityEngine;

namespace Torvarex
{
    /// <summary>
    /// Fades the free-game frame in when free spins start and out when they end.
    /// </summary>
    public class CFreeAlpha : MonoBehaviour
    {
        public float m_fDuration = 0.5f;

        public void PlayFadeIn()
        {
            gameObject.SetActive(true);
            TweenAlpha.Begin(gameObject, m_fDuration, 1f);
        }

        public void PlayFadeOut()
        {
            TweenAlpha.Begin(gameObject, m_fDuration, 0f);
        }
    }
}
