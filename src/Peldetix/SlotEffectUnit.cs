/*
 * Plays the sprite animations of one grid cell overlay, advanced one frame per tick by
 * SlotEffectBar. StartIconEffectAnim runs the win sequence of icon loop, frame box and burn,
 * raising "CloseSlotIcon", "BurnSound" and "UnitEffectEnd" through m_EffectUnitEnd.
 * StartGetFreeWildAnim runs the wild overlay and reports its progress directly to GameMain's
 * m_SlotMgr. ResetEffectUnit hides all four sprites and stops either animation. Sprite names are a
 * fixed prefix plus a two-digit frame number.
 */
using UnityEngine;

namespace Peldetix
{
    public class SlotEffectUnit : MonoBehaviour
    {
        public enum enuEffectUnitStep
        {
            Idle, IconEffect
            , GetFreeWild
        }

        public delegate void m_delegate( string _state );

        public m_delegate m_EffectUnitEnd;

        public enuEffectUnitStep m_eEffectUnitStep;

        public Transform m_Trans;

        public UISprite m_Icon;

        public UISprite m_Frame;

        public UISprite m_Burn;

        public UISprite m_FreeWild;

        /// <summary>
        /// Icon prefix plus "_00"; appending the two-digit frame gives names such as
        /// "icon_03_0005".
        /// </summary>
        private string m_NowIcon = string.Empty;

        /// <summary>
        /// 0 during the icon's first loop, 1 while the frame box finishes, 2 during the burn.
        /// </summary>
        private int m_IconAnimStep;

        private int m_AnimIndex_Icon;

        private int m_AnimIndex_Frame;

        private int m_AnimIndex_Burn;

        private int m_AnimIndex_FreeWild;

        /// <summary>
        /// Cell number passed back with each SetGetFreeWildState call.
        /// </summary>
        private int m_FreeWildNum;

        private int m_Tick;

        public Vector3 Position
        {
            get
            {
                return m_Trans.localPosition;
            }
            set
            {
                m_Trans.localPosition = value;
            }
        }

        public Color IconColor
        {
            get
            {
                return m_Icon.color;
            }
            set
            {
                m_Icon.color = value;
            }
        }

        public float IconAlpha
        {
            get
            {
                return m_Icon.alpha;
            }
            set
            {
                m_Icon.alpha = value;
            }
        }

        /// <summary>
        /// Stops any running animation and hides icon, box, burn and wild sprites through alpha;
        /// sprite names and m_Tick keep their values.
        /// </summary>
        public void ResetEffectUnit()
        {
            m_eEffectUnitStep = enuEffectUnitStep.Idle;

            m_Icon.alpha = 0f;

            m_Frame.alpha = 0f;

            m_Burn.alpha = 0f;

            m_FreeWild.alpha = 0f;
        }

        public void tick()
        {
            switch( m_eEffectUnitStep )
            {
                case enuEffectUnitStep.Idle:
                    break;
                case enuEffectUnitStep.IconEffect:
                    IconEffectAnim();
                    break;
                case enuEffectUnitStep.GetFreeWild:
                    GetFreeWild();
                    break;
            }
        }

        /// <summary>
        /// Shows the still icon; the animated frames use the same name with "_00" and a two-digit
        /// frame appended.
        /// </summary>
        public void SetIconSprite( int _IconNum )
        {
            m_Icon.spriteName = GetIconName( _IconNum );
        }
        //開始
        public void StartIconEffectAnim( int _IconNum )
        {
            // Frame 0 of both icon and box is shown immediately, and the box is made visible; the
            // first tick then shows frame 1.
            m_NowIcon = GetIconName( _IconNum ) + "_00";

            m_IconAnimStep = 0;

            m_AnimIndex_Icon = 0;

            m_Icon.spriteName = m_NowIcon + m_AnimIndex_Icon.ToString( "D2" );

            m_AnimIndex_Frame = 0;

            m_Frame.spriteName = "icon_box_00" + m_AnimIndex_Frame.ToString( "D2" );

            m_Frame.alpha = 1f;

            m_eEffectUnitStep = enuEffectUnitStep.IconEffect;

            m_Tick = 0;
        }

        /// <summary>
        /// The wild overlay starts at frame 0 and is made visible; m_FreeWildNum remembers which
        /// cell to report.
        /// </summary>
        public void StartGetFreeWildAnim( int _UnitNum )
        {
            m_FreeWildNum = _UnitNum;

            m_AnimIndex_FreeWild = 0;

            m_FreeWild.spriteName = GetWildEffectName() + m_AnimIndex_FreeWild.ToString( "D2" );

            m_FreeWild.alpha = 1f;

            m_eEffectUnitStep = enuEffectUnitStep.GetFreeWild;

            m_Tick = 0;
        }

        /// <summary>
        /// From the start call, ticks 1–29 show icon and box frames 1–29, with "CloseSlotIcon" on
        /// tick 1. Tick 30 wraps the icon to 0 and skips the box. Tick 31 wraps the box to 13,
        /// starts the burn and raises "BurnSound". Burn frames 1–18 play on ticks 32–49, hiding
        /// icon and box at frame 10 (tick 41). Tick 50 hides the burn, returns to Idle and raises
        /// "UnitEffectEnd".
        /// </summary>
        private void IconEffectAnim()
        {
            m_Tick++;
            // m_Tick goes from 0 to 1 and is reset at once, so the animation advances on every
            // tick.
            if( m_Tick == 1 )
            {
                m_Tick = 0;
                m_AnimIndex_Icon++;
                if( m_AnimIndex_Icon < 30 )
                {
                    // Frame 1 recurs after the icon wraps, so "CloseSlotIcon" is raised again on
                    // tick 31; SlotEffectBar's equality check forwards only the first round.
                    m_Icon.spriteName = m_NowIcon + m_AnimIndex_Icon.ToString( "D2" );
                    //關燈
                    if( m_AnimIndex_Icon == 1 )
                    {
                        if( m_EffectUnitEnd != null )
                        {
                            m_EffectUnitEnd( "CloseSlotIcon" );
                        }
                    }
                }
                else
                {
                    m_AnimIndex_Icon = 0;
                    m_Icon.spriteName = m_NowIcon + m_AnimIndex_Icon.ToString( "D2" );

                    if( m_IconAnimStep == 0 )
                    {
                        m_IconAnimStep = 1;
                        return;
                    }
                }

                // The step is never negative, so the box advances on every tick that did not
                // return early.
                if( m_IconAnimStep >= 0 )
                {
                    m_AnimIndex_Frame++;
                    if( m_AnimIndex_Frame < 30 )
                    {
                        m_Frame.spriteName = "icon_box_00" + m_AnimIndex_Frame.ToString( "D2" );
                    }
                    else
                    {
                        // After frame 29 the box loops from frame 13 onward; only the first wrap,
                        // while the step is 1, starts the burn.
                        m_AnimIndex_Frame = 13;
                        m_Frame.spriteName = "icon_box_00" + m_AnimIndex_Frame.ToString( "D2" );

                        if( m_IconAnimStep == 1 )
                        {
                            m_IconAnimStep = 2;
                            m_AnimIndex_Burn = 0;
                            m_Burn.spriteName = "icon_BurnAdd_00" + m_AnimIndex_Burn.ToString( "D2" );

                            if( m_EffectUnitEnd != null )
                            {
                                m_EffectUnitEnd( "BurnSound" );
                            }
                            m_Burn.alpha = 1f;
                            return;
                        }
                    }
                }

                // The tick that starts the burn returns early, so burn frame 1 first shows one
                // tick later.
                if( m_IconAnimStep >= 2 )
                {
                    m_AnimIndex_Burn++;
                    if( m_AnimIndex_Burn < 19 )
                    {
                        m_Burn.spriteName = "icon_BurnAdd_00" + m_AnimIndex_Burn.ToString( "D2" );
                        if( m_AnimIndex_Burn == 10 )
                        {
                            m_Icon.alpha = 0f;
                            m_Frame.alpha = 0f;
                        }
                    }
                    else
                    {
                        m_Burn.alpha = 0f;

                        m_eEffectUnitStep = enuEffectUnitStep.Idle;
                        if( m_EffectUnitEnd != null )
                        {
                            m_EffectUnitEnd( "UnitEffectEnd" );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On frame 10 of 23 the slot manager is told to turn the cell wild. After frame 23 the
        /// overlay is hidden, the unit goes Idle and the manager is told the effect ended; this
        /// path reports through GameMain rather than m_EffectUnitEnd.
        /// </summary>
        private void GetFreeWild()
        {
            m_Tick++;
            if( m_Tick == 1 )
            {
                m_Tick = 0;

                m_AnimIndex_FreeWild++;

                if( m_AnimIndex_FreeWild < 24 )
                {
                    m_FreeWild.spriteName = GetWildEffectName() + m_AnimIndex_FreeWild.ToString( "D2" );

                    if( m_AnimIndex_FreeWild == 10 )
                    {
                        GameMain.GetInstance.m_SlotMgr.SetGetFreeWildState( "ChangeToWild", m_FreeWildNum );
                    }
                }
                else
                {
                    m_FreeWild.alpha = 0f;

                    m_eEffectUnitStep = enuEffectUnitStep.Idle;

                    GameMain.GetInstance.m_SlotMgr.SetGetFreeWildState( "FreeWildEffectEnd", m_FreeWildNum );
                }
            }
        }

        /// <summary>
        /// Pads single digits with a zero: 3 gives "icon_03", 12 gives "icon_12".
        /// </summary>
        private string GetIconName( int _IconNum )
        {
            if( _IconNum >= 10 )
            {
                return "icon_" + _IconNum;
            }

            return "icon_0" + _IconNum;
        }

        //換成wild
        private string GetWildEffectName()
        {
            return "icon_toWildAdd_00";
        }
    }
}
