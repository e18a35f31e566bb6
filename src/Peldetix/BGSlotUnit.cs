/*
 * Holds one bonus-slot cell: an icon sprite and a TaiChi overlay sprite. Its properties pass alpha
 * and scale straight through to them, and its methods place the cell and choose which sprites it
 * shows.
 */
using System;
using UnityEngine;

namespace Peldetix
{
	public class BGSlotUnit : MonoBehaviour
    {
        public Transform _Trans;
        public UISprite m_UnitIcon;
        public UISprite m_UnitTaiChi;
        public String m_IconName = String.Empty;

        public float Alpha
        {
            get
            {
                return m_UnitIcon.alpha;
            }

            set
            {
                m_UnitIcon.alpha = value;
            }
        }

        public float TaiChiAlpha
        {
            get
            {
                return m_UnitTaiChi.alpha;
            }

            set
            {
                m_UnitTaiChi.alpha = value;
            }
        }

        public Vector3 Scale
        {
            get
            {
                return _Trans.localScale;
            }

            set
            {
                _Trans.localScale = value;
            }
        }

        /// <summary>
        /// The overlay gets a depth one above the icon, so it draws on top.
        /// </summary>
        public void Init(Vector3 _pos,int _depth)
        {
            _Trans.localPosition = _pos;
            m_UnitIcon.depth = _depth;
            m_UnitTaiChi.depth = _depth + 1;
        }
        public void SetIcon(int _IconNum)
        {
            // The sprite name is the prefix plus a two-digit number, so prefix "Icon" and 7 give
            // "Icon07"; MakePixelPerfect then sizes the sprite to its image.
            m_UnitIcon.spriteName = m_IconName + _IconNum.ToString("D2");
            m_UnitIcon.MakePixelPerfect();
        }

        public void SetTaiChi(int _TaiChiType)
        {
            //1 ->yin 
            //2 -> yang
            if (_TaiChiType == 0)
            {
                // Type 0 hides the overlay; any value other than 0, 1 or 2 leaves it as it was.
                m_UnitTaiChi.alpha = 0;
            }
            else if (_TaiChiType == 1)
            {
                m_UnitTaiChi.alpha = 1;
                m_UnitTaiChi.spriteName = "BG_AddLife_A";
            }
            else if (_TaiChiType == 2)
            {
                m_UnitTaiChi.alpha = 1;
                m_UnitTaiChi.spriteName = "BG_AddLife_B";
            }
        }
    }

}
