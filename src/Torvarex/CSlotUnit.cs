/*
 * Extends the library slot unit, which shows one icon sprite, with alpha tweens and gray or normal
 * tinting. It also swaps sprites, building names from m_arySName plus an a or b suffix chosen by
 * the sprite's width.
 */
using LorveTro;
using UnityEngine;
using Torvarex;


namespace Torvarex
{
    /// <summary>
    /// <para>[CLASS] CSlotUnit</para>
    /// <para>[언어] C#</para>
    /// <para>[설명] CSlotUnit은 UISprite 로 이뤄진 슬롯유닛으로 아이콘을 표시하는 클래스이다</para>
    /// <para>[클래스 이어받기] N/A </para>
    /// <para>[클래스 결합도] N/A </para>
    /// <para>[클래스 이동 방법] N/A </para>
    /// </summary>
    public class CSlotUnit : LorveTro.CSlotUnit
    {

        public void SetMother(CBarManager barMgr)
        {
        }

        public UISprite getSprite()
        {
            return m_sprite;
        }

        public void PlayAlpha0()
        {
            // Fade-out over 0.3 seconds; ResetToBeginning restarts it from full alpha.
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

        public void setDead()
        {
            m_sprite.spriteName = m_arySName[3];
        }

        public void setWild()
        {
            m_sprite.spriteName = string.Empty;
            // Width 166 picks the a variant of entry 8; any other width picks the b variant.
            if (m_sprite.width == 166)
            {
                m_sprite.spriteName = m_arySName[8] + "a";
            }
            else
                m_sprite.spriteName = m_arySName[8] + "b";
        }

        public void setBonus()
        {
            m_sprite.spriteName = "icon_09b_29";
        }

        public void setSpriteAlpha(float a)
        {
            m_sprite.alpha = a;
        }

        public void setSpriteGray()
        {
            // Halves each colour channel but keeps the current alpha, so a faded icon stays faded.
            Color temp = new Color(0.5f, 0.5f, 0.5f, m_sprite.alpha);
            m_sprite.color = temp;
        }

        public void setSpriteColor()
        {
            // The three-argument Color constructor sets alpha to 1.
            Color temp = new Color(1, 1, 1);
            m_sprite.color = temp;
        }

        public void setSpritePic(int index)
        {
            m_sprite.spriteName = string.Empty;
            // Widths 166 and 108 take the a suffix and any other width takes b; for example, index
            // 2 at width 108 shows m_arySName[2] with a appended.
            if (m_sprite.width == 166 || m_sprite.width == 108)
            {
                m_sprite.spriteName = m_arySName[index] + "a";
            }
            else
                m_sprite.spriteName = m_arySName[index] + "b";
        }
    }
}
