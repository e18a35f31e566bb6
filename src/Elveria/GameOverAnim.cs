/*
 * Relays the end of the exit-bonus-game animation to m_OnExitBonusGameFinished, once per unbroken
 * run of calls, in the same way as BonusGameAnim.
 */
using UnityEngine;

namespace Elveria
{
  public class GameOverAnim : MonoBehaviour
  {
    public GameOverAnim.onAniEnd m_OnExitBonusGameFinished;

    private int m_LastFinishedCallFrame = -2;

    private void OnDestroy()
    {
      this.m_OnExitBonusGameFinished = null;
    }

    public void onExitBonusGameFinished()
    {
      int frame = Time.frameCount;
      // A gap of at least two frames since the last call starts a new run.
      bool continuing = frame - this.m_LastFinishedCallFrame <= 1;
      this.m_LastFinishedCallFrame = frame;
      if (continuing || this.m_OnExitBonusGameFinished == null)
        return;
      this.m_OnExitBonusGameFinished();
    }

    public delegate void onAniEnd();
  }
}
