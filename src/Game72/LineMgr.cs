/*
 * Shows a line animation object for the main duration of a particle system, then hides it and
 * calls a finish callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game72
{
  public class LineMgr : MonoBehaviour
  {
    public delegate void LineAniFinish();
    [SerializeField]
    private GameObject LineAniObject;


    [SerializeField]
    private ParticleSystem Particle;
    private LineAniFinish Callback;

    public void init()
    {
      if (LineAniObject != null)
      {
        LineAniObject.SetActive(false);
      }
    }

    public void setAniFinishCallback(LineAniFinish callback)
    {
      Callback = callback;
    }

    public void runLineAni()
    {
      if (LineAniObject != null)
      {
        StartCoroutine(LineAni(Particle.main.duration));
      }
      else
      {
        // Without an object, the callback runs at once, inside runLineAni.
        finishAni();
      }
    }

    private IEnumerator LineAni(float Times)
    {

      LineAniObject.SetActive(true);
      yield return new WaitForSeconds(Times);
      finishAni();
    }

    private void finishAni()
    {
      // Hides the object before the callback runs, so the callback can start the animation again.
      init();
      if (Callback != null)
      {
        Callback();
      }
    }
  }
}
