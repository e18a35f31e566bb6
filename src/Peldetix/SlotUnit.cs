/*
 * Wraps one grid cell's sprite and exposes its alpha, scale, position and depth to the code that
 * owns the bar.
 */
using UnityEngine;

namespace Peldetix
{
    public class SlotUnit : MonoBehaviour
    {
        public Transform _Trans;

        public UISprite m_UnitIcon;

        public string m_IconName = string.Empty;

        public float Alpha
        {
            set
            {
                m_UnitIcon.alpha = value;
            }
            get
            {
                return m_UnitIcon.alpha;
            }
        }

        public Vector3 Scale
        {
            set
            {
                _Trans.localScale = value;
            }
            get
            {
                return _Trans.localScale;
            }
        }

        public void Init(Vector3 _pos, int _depth)
        {
            _Trans.localPosition = _pos;
            m_UnitIcon.depth = _depth;
        }

        public void SetIcon(int _IconNum)
        {
            // Adds the icon number as two digits, so icon 7 selects m_IconName followed by 07,
            // then resizes the sprite to the new image.
            m_UnitIcon.spriteName = m_IconName + _IconNum.ToString("D2");
            m_UnitIcon.MakePixelPerfect();
        }
    }
}
