using UnityEngine;

namespace Valravik
{
    /// <summary>
    /// The "game over" words at the end of the bonus: AniPlay shows them and fades them out over
    /// m_fDuration seconds.
    /// </summary>
    public class CGameOver : MonoBehaviour
    {
        public float m_fDuration = 2f;

        public void AniPlay()
        {
            gameObject.SetActive(true);
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
                widget.alpha = 1f;
            TweenAlpha.Begin(gameObject, m_fDuration, 0f);
        }
    }
}
