/*
 * Shows one reel icon: its position and depth are set once by Init, and SetIcon names the sprite
 * as m_IconName followed by the number.
 */
using UnityEngine;

namespace Selmenex
{
    //魚缸UI 拉霸
    public class CFortBarUnit : MonoBehaviour
    {
        public Transform _Trans;
        public UISprite m_UnitIcon;
        public string m_IconName = string.Empty;

        public void Init(Vector3 _pos, int _depth)
        {
            _Trans.localPosition = _pos;
            m_UnitIcon.depth = _depth;
        }

        public void SetIcon(int iIconNum)
        {
            m_UnitIcon.spriteName = m_IconName + iIconNum.ToString();
            // Resizes the widget to the new sprite's own pixel size.
            m_UnitIcon.MakePixelPerfect();
        }

        public void setColor(Color color)
        {
            m_UnitIcon.color = color;
        }
    }
}
