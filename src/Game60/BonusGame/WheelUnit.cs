/*
 * One slot of the wheel: SetDegree turns its head transform about the z axis to place the slot on
 * the circle, and SetSprite shows the unit's image.
 */
using System;
using UnityEngine;

namespace Game60.BonusGame
{
    public class WheelUnit : MonoBehaviour
    {
        [Serializable]
        public struct SpriteInfo
        {
            public string sSpriteName;
            public int width;
            public int height;
            public Vector3 vOffset;
        }

        [SerializeField] private Transform m_head;
        [SerializeField] private UISprite m_uiSprite;
        [SerializeField] private Vector3 m_vBaseOffset;

        public void SetDegree(float _fDegree)
        {
            m_head.localEulerAngles = Vector3.forward * _fDegree;
        }

        public void SetSprite(SpriteInfo _spriteInfo)
        {
            m_uiSprite.spriteName = _spriteInfo.sSpriteName;
            m_uiSprite.SetDimensions(_spriteInfo.width, _spriteInfo.height);
            // The sprite sits at the slot's base offset plus the per-unit offset, so each image
            // can be nudged without moving the slot.
            m_uiSprite.transform.localPosition = m_vBaseOffset + _spriteInfo.vOffset;
        }
    }
}
