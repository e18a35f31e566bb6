using UnityEngine;

namespace Elveria
{
  /// <summary>
  /// Relays the end of the exit-bonus animation to m_OnExitBonusGameFinished.
  /// </summary>
  public class GameOverAnim : MonoBehaviour
  {
    public GameOverAnim.onAniEnd m_OnExitBonusGameFinished;

    private void OnDestroy()
    {
      this.m_OnExitBonusGameFinished = null;
    }

    public void onExitBonusGameFinished()
    {
      if (this.m_OnExitBonusGameFinished == null)
        return;
      this.m_OnExitBonusGameFinished();
    }

    public delegate void onAniEnd();
  }
}
