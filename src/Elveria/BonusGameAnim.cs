/*
 * Relays the end of the enter-bonus-game animation to m_OnEnterBonusGameFinished, once per
 * unbroken run of calls.
 */
using UnityEngine;

namespace Elveria
{
  public class BonusGameAnim : MonoBehaviour
  {
    public BonusGameAnim.onAniEnd m_OnEnterBonusGameFinished;

    private int m_LastFinishedCallFrame = -2;

    private void OnDestroy()
    {
      this.m_OnEnterBonusGameFinished = null;
    }

    public void onEnterBonusGameFinished()
    {
      int frame = Time.frameCount;
      // A call on the same frame as the last call, or on the next one, belongs to the current run;
      // the -2 start lets a first call at frame 0 through.
      bool continuing = frame - this.m_LastFinishedCallFrame <= 1;
      this.m_LastFinishedCallFrame = frame;
      if (continuing || this.m_OnEnterBonusGameFinished == null)
        return;
      this.m_OnEnterBonusGameFinished();
    }

    public delegate void onAniEnd();
  }
}
