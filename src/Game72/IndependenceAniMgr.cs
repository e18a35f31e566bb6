/*
 * Plays no animation: runIndependenceAni calls the stored finish callback at once, and does
 * nothing if none was set.
 */
using UnityEngine;

namespace Game72
{
  public class IndependenceAniMgr : MonoBehaviour
  {
    public delegate void AniFinish();

    private AniFinish Callback;
    public void runIndependenceAni()
    {
      finishAni();
    }

    private void finishAni()
    {
      if (Callback != null)
      {
        Callback();
      }
    }

    public void setAniFinishCallBack( AniFinish Callback)
    {
      this.Callback = Callback;
    }
  }
}
