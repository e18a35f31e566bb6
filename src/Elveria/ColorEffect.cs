/*
 * Fades the UISprite on this object from one color to another over a set number of frames, or sets
 * a color at once. PlayChangeColor starts the fade and Update steps it each frame.
 */
using UnityEngine;

namespace Elveria
{
  public class ColorEffect : MonoBehaviour
  {
    private UISprite m_spr;
    public Color m_colorTo;
    public Color m_colorFrom;
    private Color m_temp;
    private bool m_bPlay;
    private int m_nTick;
    private int m_nTargetTick;

    private void Awake()
    {
      this.m_spr = this.GetComponent<UISprite>();
    }

    private void Update()
    {
      if (!this.m_bPlay)
        return;
      this.m_spr.color -= this.m_temp;
      if (this.m_nTick == this.m_nTargetTick)
      {
        this.m_spr.color = this.m_colorTo;
        this.m_bPlay = false;
        this.m_nTick = 0;
      }
      else
        ++this.m_nTick;
    }

    public void SetColor(Color color)
    {
      this.m_spr.color = color;
      this.m_bPlay = false;
      this.m_nTick = 0;
    }

    public void PlayChangeColor(int tick, Color from, Color to)
    {
      this.m_spr.color = from;
      // Per-frame step. Example: with tick 4, a red channel going from 1 to 0 drops by 0.25 a
      // frame. The fifth Update subtracts once more and then sets m_colorTo exactly.
      this.m_temp = (from - to) / (float) tick;
      this.m_colorFrom = from;
      this.m_colorTo = to;
      this.m_bPlay = true;
      this.m_nTick = 0;
      this.m_nTargetTick = tick;
    }

    public Color GetColor()
    {
      return this.m_spr.color;
    }
  }
}
