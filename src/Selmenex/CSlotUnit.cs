/*
 * Controls how one slot icon looks by changing the inherited sprite and its alpha and scale
 * tweeners. Each Play or Scale method sets the tween's endpoints, duration, style and easing, then
 * rewinds it, so each call replaces the settings of the previous call. The set methods pick the
 * sprite by a fixed name or by an index into the inherited name array, and change its tint or
 * alpha.
 */
using UnityEngine;
using NorleZo;

namespace Selmenex
{
    public class CSlotUnit : NorleZo.CSlotUnit
    {
        public CSlotUnit()
        {
        }

        /// <summary>
        /// Sets the scale tween to a range from full size to full size, turns it off and rewinds
        /// it, so the slot starts at normal size without animating. The manager argument is not
        /// read.
        /// </summary>
        public void SetMother(CBarManager barMgr)
        {
            m_Scale.from = new Vector3(1.0f, 1.0f, 1.0f);
            m_Scale.to = new Vector3(1.0f, 1.0f, 1.0f);
            m_Scale.enabled = false;
            m_Scale.style = UITweener.Style.Once;
            m_Scale.method = UITweener.Method.Linear;
            m_Scale.ResetToBeginning();
        }

        public UISprite getSprite()
        {
            return m_sprite;
        }

        /// <summary>
        /// Fades the icon from opaque to transparent over 0.3 seconds, once, with linear easing.
        /// PlayAlpha1 does the reverse.
        /// </summary>
        public void PlayAlpha0()
        {
            m_Alpha.from = 1f;
            m_Alpha.to = 0f;
            m_Alpha.duration = 0.3f;
            m_Alpha.enabled = true;
            m_Alpha.style = UITweener.Style.Once;
            m_Alpha.method = UITweener.Method.Linear;
            m_Alpha.ResetToBeginning();
        }

        public void PlayAlpha1()
        {
            m_Alpha.from = 0f;
            m_Alpha.to = 1f;
            m_Alpha.duration = 0.3f;
            m_Alpha.enabled = true;
            m_Alpha.style = UITweener.Style.Once;
            m_Alpha.method = UITweener.Method.Linear;
            m_Alpha.ResetToBeginning();
        }

        /// <summary>
        /// Does the same shrink as PlayScale0, but over 0.01 seconds instead of 0.3, so the icon
        /// disappears almost at once.
        /// </summary>
        public void Scale0()
        {
            m_Scale.from = new Vector3(1f, 1f, 1f);
            m_Scale.to = new Vector3(0f, 0f, 0f);
            m_Scale.duration = 0.01f;
            m_Scale.enabled = true;
            m_Scale.style = UITweener.Style.Once;
            m_Scale.method = UITweener.Method.Linear;
            m_Scale.ResetToBeginning();
        }

        public void PlayScale0()
        {
            m_Scale.from = new Vector3(1f, 1f, 1f);
            m_Scale.to = new Vector3(0f, 0f, 0f);
            m_Scale.duration = 0.3f;
            m_Scale.enabled = true;
            m_Scale.style = UITweener.Style.Once;
            m_Scale.method = UITweener.Method.Linear;
            m_Scale.ResetToBeginning();
        }

        public void PlayScale1()
        {
            m_Scale.from = new Vector3(0f, 0f, 0f);
            m_Scale.to = new Vector3(1f, 1f, 1f);
            m_Scale.duration = 0.3f;
            m_Scale.enabled = true;
            m_Scale.style = UITweener.Style.Once;
            m_Scale.method = UITweener.Method.Linear;
            m_Scale.ResetToBeginning();
        }

        /// <summary>
        /// Switches between two sprite names on each call. Any name other than icon_08 becomes
        /// icon_08.
        /// </summary>
        public void setWild()
        {
            if( m_sprite.spriteName == "icon_08" )
            {
                m_sprite.spriteName = "icon_10";
            }
            else
            {
                m_sprite.spriteName = "icon_08";
            }

            m_sprite.MakePixelPerfect();
        }

        public void setBoomIcon(int index)
        {
            m_sprite.spriteName = string.Empty;
            m_sprite.spriteName = m_arySName[index];
            m_sprite.MakePixelPerfect();
        }

        public void setBonus()
        {
            m_sprite.spriteName = "icon";
        }

        /// <summary>
        /// Reads entry 3 of the name array, so the array must hold at least four names.
        /// </summary>
        public void setDead()
        {
            m_sprite.spriteName = m_arySName[3];
        }

        public void setSpriteAlpha(float a)
        {
            m_sprite.alpha = a;
        }

        public void setSpriteGray()
        {
            // Sets a half-brightness grey but keeps the current alpha, so a sprite at alpha 0.4
            // stays at 0.4.
            Color gray;
            gray = new Color(0.5f, 0.5f, 0.5f, m_sprite.alpha);
            m_sprite.color = gray;
        }

        public void setSpriteColor()
        {
            Color gray;
            // The Color constructor with three arguments sets alpha to 1, so this tint is fully
            // opaque.
            gray = new Color(1f, 1f, 1f);
            m_sprite.color = gray;
        }

        public void setSpritePic(int index)
        {
            m_sprite.spriteName = string.Empty;
            m_sprite.spriteName = m_arySName[index];

            // A slot shrunk by Scale0 or PlayScale0 has a scale at or near 0. After the resize,
            // its scale is set to 0.01 on all three axes, so an x scale of 0 becomes 0.01 and the
            // icon stays almost invisible.
            if( m_sprite.transform.localScale.x <= 0.01f)
            {
                m_sprite.MakePixelPerfect();
                m_sprite.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
            }
            else
            {
                m_sprite.MakePixelPerfect();
            }
        }
    }
}
