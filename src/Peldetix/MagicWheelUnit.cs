/*
 * Places one wheel icon at a given local position and draw depth, then chooses its sprite by
 * number.
 */
using UnityEngine;

namespace Peldetix
{
  public class MagicWheelUnit : MonoBehaviour
  {
    public Transform _Trans;
    public UISprite m_UnitIcon;
    public string m_IconName = string.Empty;
    public MagicWheelUnit()
    {
    }
    public void Init(Vector3 _pos, int _depth)
    {
      _Trans.localPosition = _pos;
      m_UnitIcon.depth = _depth;
    }
    public void SetIcon(int _IconNum)
    {
      // The number is zero-padded to two digits, so 7 appends "07" to the prefix, while 123
      // appends "123" unchanged.
      m_UnitIcon.spriteName = m_IconName + _IconNum.ToString("D2");
      m_UnitIcon.MakePixelPerfect();
    }
  }
}
