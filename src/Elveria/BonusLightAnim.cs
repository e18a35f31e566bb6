/*
 * Forwards each call of onStartAtkFinished to m_OnStartAtkAniFinished if one is set; the callback
 * is cleared when the object is destroyed.
 */
using UnityEngine;

namespace Elveria
{
  public class BonusLightAnim : MonoBehaviour
  {
    public BonusLightAnim.onAniEnd m_OnStartAtkAniFinished;

    private void OnDestroy()
    {
      this.m_OnStartAtkAniFinished = null;
    }

    public void onStartAtkFinished()
    {
      if (this.m_OnStartAtkAniFinished == null)
        return;
      this.m_OnStartAtkAniFinished();
    }

    public delegate void onAniEnd();
  }
}
