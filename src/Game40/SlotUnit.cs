/*
 * One reel cell: an NGUI sprite that shows an icon by name and can play two short size animations.
 * SetChange swaps in a new icon at half size and grows it back to full size; SetBack shrinks it
 * from full size, then restores full size with a fixed sprite. Both animations run from Update and
 * share Timer and m_iSize, and IsChange wins if both flags are set.
 */
using UnityEngine;

namespace Game40
{
    public class SlotUnit : MonoBehaviour
    {
        UISprite m_Sprite;
        [HideInInspector]
        public Transform m_Trans;
        [HideInInspector]
        public int m_SpriteSize;
        /// <summary>
        /// Icon shown by SetWildLight; set through SlotBar.SetTarget.
        /// </summary>
        public int m_iFinalIconIndex;
        int m_iSize;
        int Timer;
        bool IsChange;
        bool IsBack;

        void Awake()
        {
            m_Sprite = GetComponent<UISprite>();
            m_Trans = transform;
            // Full size for both animations, taken from the sprite height at load.
            m_SpriteSize = m_Sprite.height;
        }


        void Update()
        {
            if (!IsChange && !IsBack) { return; }

            if (IsChange)
            {
                Timer++;
                if (Timer <= 10)
                {
                    // Integer step of m_SpriteSize/20. For 150, steps of 7 take 75 to 145 over ten
                    // frames, and frame eleven snaps to 150.
                    m_iSize = m_iSize + m_SpriteSize / 2 / 10;
                }
                else
                {
                    m_iSize = m_SpriteSize;
                    IsChange = false;
                }
                m_Sprite.SetDimensions(m_iSize, m_iSize);
            }
            else if (IsBack)
            {
                Timer++;
                if (Timer <= 10)
                {
                    // Shrinks by the same step, for example 150 down to 80, then snaps back to
                    // full size with the fixed sprite on frame eleven.
                    m_iSize = m_iSize - m_SpriteSize / 2 / 10;
                }
                else
                {
                    m_iSize = m_SpriteSize;
                    m_Sprite.spriteName = "icon_11";
                    IsBack = false;
                }
                m_Sprite.SetDimensions(m_iSize, m_iSize);
            }
        }

        public virtual void setIcon(int index)
        {
            m_Sprite.spriteName = "icon_" + index.ToString();
        }
        public void SetAlpha(float a)
        {
            m_Sprite.alpha = a;
        }
        public void SetWildLight()
        {
            m_Sprite.spriteName = "icon_" + m_iFinalIconIndex.ToString();
            m_Sprite.alpha = 1;
        }

        public void BackWildLight()
        {
            // Random.Range(0, 10) yields 0 to 9.
            m_Sprite.spriteName = "icon_" + Random.Range(0, 10).ToString();
        }

        public void SetChange(int index)
        {
            Timer = 0;
            // Integer division rounds odd heights down.
            m_iSize = m_SpriteSize / 2;
            m_Sprite.SetDimensions(m_iSize, m_iSize);
            m_Sprite.spriteName = "icon_" + index.ToString();
            IsChange = true;
        }

        public void SetBack()
        {
            Timer = 0;
            m_iSize = m_SpriteSize;
            m_Sprite.SetDimensions(m_iSize, m_iSize);
            IsBack = true;
        }
    }
}
