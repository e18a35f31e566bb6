/*
 * Displays one reel row for BGSingleSlotMgr: the icon sprite, an X2/X4 badge sprite, and an effect
 * object whose material texture switches between the two badge images. SetIcon records the icon
 * number that SetIconToX2 later reads, so SetIcon must run on a row before it can show its X2/X4
 * form.
 */
using UnityEngine;

namespace Peldetix
{
    public class BGSingleSlotUnit : MonoBehaviour
    {
        public delegate void m_delegate(string _state);
        public m_delegate m_BGSingleSlotUnitEnd;

        public enum enuStep
        {
            Idle,
            Run,
            ReadyToStop,
            Stop,
            Shock,
        }

        public enuStep m_eStep;

        /// <summary>
        /// BGSingleSlotMgr moves rows by writing this transform's localPosition.
        /// </summary>
        public Transform _Trans; 
        public UISprite m_UnitIcon;
        public UISprite m_SpriteX2X4;
        public GameObject m_X2Effect;
        public UIUnityRenderer m_EffectX2X4_Mat;
        public Texture[] m_EffectX2X4_Img;
        //Param
        private int m_IconNum = -1;
        
        public void Init(Vector3 _pos, int _depth)
        {
            _Trans.localPosition = _pos;
            m_UnitIcon.depth = _depth;
        }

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
        public void SetIcon(int _IconNum)
        {
            m_IconNum = _IconNum;
            // Icon 7 gives icon_07a; setting any icon also hides the X2/X4 badge.
            m_UnitIcon.spriteName = "icon_" + m_IconNum.ToString("D2")  + "a";
            m_UnitIcon.MakePixelPerfect();

            m_SpriteX2X4.alpha = 0;
        }
        public void CloseX2X4Effect(bool _init)
        {
            // true hides the badge at once; false leaves its alpha so the caller can fade it,
            // while the effect object is turned off either way.
            if (_init == true)
            {
                m_SpriteX2X4.alpha = 0;
            }
            m_X2Effect.SetActive(false);
        }
        public void SetIconToX2()
        {
            // Icons 8 and up switch to the b sprite (8 gives icon_08b) and lower ones keep their a
            // sprite. Icons up to 8 show the X2 badge with texture 0 and icon 9 the X4 badge with
            // texture 1. Higher numbers keep the current badge but still turn the effect on.
            m_UnitIcon.spriteName = GetIconX2X4Name(m_IconNum);
            if (m_IconNum <= 8)//x2
            {
              
                m_SpriteX2X4.spriteName = "bonusiconX2";
                m_SpriteX2X4.alpha = 1;
                m_EffectX2X4_Mat.material.SetTexture("_MainTex", m_EffectX2X4_Img[0]);
            }else if(m_IconNum == 9)//x4
            {
                m_SpriteX2X4.spriteName = "bonusiconX4";
                m_SpriteX2X4.alpha = 1;
                m_EffectX2X4_Mat.material.SetTexture("_MainTex", m_EffectX2X4_Img[1]);
            }
            m_X2Effect.SetActive(true);
        }
        private string GetIconX2X4Name(int _IconNum)
        {
            if (_IconNum >= 8)
            {
                return "icon_" + _IconNum.ToString("D2") + "b";
            }
            else
            {
                return "icon_" + _IconNum.ToString("D2") + "a";
            }
        }
    }
}
