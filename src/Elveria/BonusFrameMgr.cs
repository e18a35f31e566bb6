/*
 * Drives two bonus frame animations: slot 0 through the Roll3 methods and slot 1 through the Roll4
 * methods. Each frame can be shown and played, stopped and hidden, or faded out. A fade runs
 * through the matching FadeEffect, and when it finishes its callback stops and hides the same
 * frame.
 */
using UnityEngine;

namespace Elveria
{
  public class BonusFrameMgr : MonoBehaviour
  {
    public SpriteAnimation[] m_aniBonusFrame = new SpriteAnimation[2];
    public FadeEffect[] m_fadeBonusFrame = new FadeEffect[2];

    public void OnStartInit()
    {
      for (int index = 0; index < this.m_aniBonusFrame.Length; ++index)
        this.m_aniBonusFrame[index].OnStartInit();
      // Both frames start out stopped and hidden.
      this.StopAll();
    }

    public void StopAll()
    {
      this.StopRoll3();
      this.StopRoll4();
    }

    public void FadeAll()
    {
      this.FadeRoll3();
      this.FadeRoll4();
    }

    public void PlayRoll3()
    {
      this.m_aniBonusFrame[0].Show();
      this.m_aniBonusFrame[0].Play();
    }

    public void FadeRoll3()
    {
      // A frame already at zero alpha is not faded again, so no end callback is queued for it.
      if (this.m_fadeBonusFrame[0].getAlpha() <= 0.0f)
        return;
      this.m_fadeBonusFrame[0].fadeOut(4, new FadeEffect.onFinished(this.onFadeRoll3End));
    }

    public void StopRoll3()
    {
      this.m_aniBonusFrame[0].Stop();
      this.m_aniBonusFrame[0].Hide();
    }

    public void PlayRoll4()
    {
      this.m_aniBonusFrame[1].Show();
      this.m_aniBonusFrame[1].Play();
    }

    public void FadeRoll4()
    {
      if (this.m_fadeBonusFrame[1].getAlpha() <= 0.0f)
        return;
      this.m_fadeBonusFrame[1].fadeOut(4, new FadeEffect.onFinished(this.onFadeRoll4End));
    }

    public void StopRoll4()
    {
      this.m_aniBonusFrame[1].Stop();
      this.m_aniBonusFrame[1].Hide();
    }

    private void onFadeRoll3End()
    {
      this.StopRoll3();
    }

    private void onFadeRoll4End()
    {
      this.StopRoll4();
    }
  }
}
