/*
 * Plays the win presentation for one landed map cell: Set records what was landed on and the bet,
 * Play shows it, and ResetShow fades it out. A cell value from 1 to 99 becomes a number equal to
 * value times bet, drawn through MapBase, while the fixed item codes become one of six icons.
 * Update runs two frame-counted sequences: a delayed bomb sequence for the change item, and the
 * fade-out. It reports outcomes through onShowFuGodStatus. m_bIsPlayAni stays true while the bomb
 * sequence runs, and MapMgr reads it.
 */
using UnityEngine;

namespace Game61
{
    public class ItemWin : MonoBehaviour
    {

        /// <summary>
        /// Receives a FuGod status: Play sends happy for number and icon wins, and the bomb
        /// sequence sends injury or startled.
        /// </summary>
        public delegate void VoidDelegate(FuGod.enuFuGodStatus status);

        public Animator m_ItemsWinAni;
        public UIWidget m_ItemRoot;
        public UISprite m_Item;
        public MapBase m_Base;
        public GameObject[] m_Boom;
        public GameObject m_WinEffect;

        public VoidDelegate onShowFuGodStatus;

        int m_iBase = 0;
        float m_fFilled = 0f;

        int m_iTimer = 0;

        /// <summary>
        /// Icon slot 0 to 5 is chosen in Set, 6 means a number win, and -1 means nothing is
        /// pending; Reset puts it back to -1.
        /// </summary>
        int m_iItemIndex = -1;
        bool m_bIsBigBoom = false;

        [HideInInspector]
        public bool m_bIsPlayAni = false;
        bool m_bIsReset = false;

        void Update()
        {
            // The bomb sequence is counted in frames. Frame 1 shows the bomb object and plays its
            // sound. The end frame (27 for the big bomb, 18 otherwise) sends the status, triggers
            // the item animation and stops the sequence.
            if(m_bIsPlayAni)
            {
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    m_Boom[m_bIsBigBoom ? 1 : 0].SetActive(true);

                    CSoundMgr.GetInstance.PlaySound((int)CSoundMgr.SOUND.SOUND_GAME61_ICON_PROJECTILE_BOMB);
                }
                else if (m_iTimer == (m_bIsBigBoom ? 27 : 18))
                {
                    onShowFuGodStatus((m_bIsBigBoom ? FuGod.enuFuGodStatus.injury : FuGod.enuFuGodStatus.startled));
                    m_ItemsWinAni.SetTrigger("Item");
                    m_iTimer = 0;
                    m_bIsPlayAni = false;
                }
            }
            else if (m_bIsReset)
            {
                m_iTimer++;
                // Fade-out: frames 1 to 30 hold, frames 31 to 40 lerp alpha from 1 to 0 (frame 35
                // gives 0.5), and frame 40 calls Reset, which also clears the timer and
                // m_bIsReset.
                if (m_iTimer > 30)
                {
                    m_ItemRoot.alpha = Mathf.Lerp(1 , 0, (m_iTimer - 30) / 10f);

                    if(m_iTimer == 40)
                    {
                        m_bIsReset = false;
                        m_iTimer = 0;
                        Reset();
                    }
                }
            }
        }

        public void Set(int item , int bet , int haert)
        {
            // Only haert equal to 1 selects the big bomb object (index 1) and the longer 27-frame
            // sequence.
            m_bIsBigBoom = (haert == 1);

            // Cleared first so that a previous number win does not send Play down the number path
            // for an item.
            m_iBase = 0;
            

            if (item == (int)MapMgr.enuItem.change)
            {
                m_iItemIndex = 5;
            }
            else if (item == (int)MapMgr.enuItem.life)
            {
                m_iItemIndex = 4;
            }
            else if (item == (int)MapMgr.enuItem.money)
            {
                m_iItemIndex = 3;
            }
            else if (item == (int)MapMgr.enuItem.year)
            {
                m_iItemIndex = 2;
            }
            else if (item == (int)MapMgr.enuItem.month)
            {
                m_iItemIndex = 1;
            }
            else if (item == (int)MapMgr.enuItem.day)
            {
                m_iItemIndex = 0;
            }
            else if(item > 0)
            {
                // Any other positive value is a multiplier: item 5 with bet 10 gives 50. The
                // digits start with fill 0, so they stay unseen until Play sets fill 1. For a zero
                // or negative item no branch runs, and m_iItemIndex keeps its earlier value.
                m_iItemIndex = 6;
                m_iBase = item * bet;

                m_Base.SetNum(m_iBase);

                m_fFilled = 0;
                m_Base.SetFilled(m_fFilled);
            }
        }

        public void Play()
        {
            m_iTimer = 0;
            m_bIsPlayAni = false;
            m_ItemRoot.alpha = 1;

            m_WinEffect.SetActive(true);
            // A number win takes precedence over the icon path, because Set leaves m_iBase at 0
            // for item codes.
            if (m_iBase > 0)
            {
                m_ItemRoot.gameObject.SetActive(true);
                m_fFilled = 1;
                m_Base.SetFilled(m_fFilled);
                m_ItemsWinAni.SetTrigger("Num");

                CSoundMgr.GetInstance.PlaySound((int)CSoundMgr.SOUND.SOUND_GAME61_ESCAPE);

                if (onShowFuGodStatus != null)
                {
                    onShowFuGodStatus(FuGod.enuFuGodStatus.happy);
                }
            }
            else if (m_iItemIndex >= 0)
            {
                m_ItemRoot.gameObject.SetActive(true);

                if (m_iItemIndex != 5)
                {
                    // Index 0 to 4 maps to icon_S1_win through icon_S5_win, the win form of the
                    // sprite MapMgr shows on that cell (day is index 0 and uses icon_S1).
                    m_Item.spriteName = "icon_S" + (m_iItemIndex + 1) + "_win";
                    m_Item.MakePixelPerfect();
                    m_Item.alpha = 1;

                    m_ItemsWinAni.SetTrigger("Item");

                    CSoundMgr.GetInstance.PlaySound((int)CSoundMgr.SOUND.SOUND_GAME61_BOMB);

                    if (onShowFuGodStatus != null)
                    {
                        onShowFuGodStatus(FuGod.enuFuGodStatus.happy);
                    }
                }
                else
                {
                    // The change item shows nothing directly here; it starts the frame-counted
                    // bomb sequence in Update.
                    m_iTimer = 0;
                    m_bIsPlayAni = true;
                }
            }
        }

        public void ResetShow()
        {
            // Only arms the fade; the hiding happens 40 frames later in Update.
            m_bIsReset = true;
            m_iTimer = 0;
        }

        /// <summary>
        /// Hides everything and returns to the idle state; Update also calls this at the end of the
        /// fade.
        /// </summary>
        public void Reset()
        {
            m_WinEffect.SetActive(false); 
            m_ItemRoot.gameObject.SetActive(false);
            m_Base.Clear();
            m_iBase = 0;
            m_iItemIndex = -1;
            m_Item.alpha = 0;

            m_bIsPlayAni = false;
            m_iTimer = 0;

            m_ItemRoot.alpha = 1;
            m_bIsReset = false;
        }




    }
}
