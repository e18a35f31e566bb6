/*
 * One card in the grid, run as a small per-frame state machine. Idle cards wait hidden. SetFadeIn
 * slides a card in and makes it Ready. SetFlip plays a horizontal squash-and-grow that swaps the
 * face at zero width and ends in Show. SetFadeOut slides a shown card out and returns it to Idle
 * through Reset. Each Set method acts from one state only and is ignored otherwise. The owning
 * CFlipCardPage supplies the atlases and counts the OnDealFinish, OnFlipFinish and OnFadeOutFinish
 * callbacks to advance its own steps.
 */
using UnityEngine;

namespace Game01
{
    public class CFlipCard : MonoBehaviour
    {
        public UISprite m_Sprite;
        public UISprite m_SpFrame;

        public CFlipCardPage m_Mother;
        public enum enuStep
        {

            Idle,       //關閉
            Ready,      //可撥牌
            FlipFront,  // 牌正面翻到背面
            FlipBack,   // 牌背面翻到正面
            Show,
            FadeIn,
            FadeOut,
        }

        /// <summary>
        /// Update animates only FlipFront, FlipBack, FadeIn and FadeOut; Idle, Ready and Show are
        /// resting states.
        /// </summary>
        enuStep m_eStep = enuStep.Idle;

        /// <summary>
        /// Only x changes; it is 1 when the card is fully open and 0 at the midpoint of a flip.
        /// </summary>
        Vector2 m_v2Scale = Vector2.one;
        /// <summary>
        /// Resting position captured in Start; both fades move relative to it.
        /// </summary>
        Vector2 m_v2BasePos = Vector2.zero;
        Vector2 m_v2TempPos;
        int m_iTarget;

        // 是否啟用碰撞
        public bool isCollider
        {
            set
            {
                // Enables click detection; Reset and the page's OpenCard turn it off, and only the
                // page's manual Play step turns it on.
                GetComponent<Collider>().enabled = value;
            }
        }

        UIWidget m_Widget;
        /// <summary>
        /// Caches the UIWidget on first use, since the fades change alpha every frame.
        /// </summary>
        public float _alpha
        {
            get
            {
                if (m_Widget == null)
                    m_Widget = GetComponent<UIWidget>();

                return m_Widget.alpha;
            }
            set
            {
                if (m_Widget == null)
                    m_Widget = GetComponent<UIWidget>();

                m_Widget.alpha = value;
            }

        }

        void Start()
        {
            // Start runs after the page has assigned m_Mother, so Reset can read the page's atlas.
            m_v2BasePos = transform.localPosition;
            Reset();
        }

        void Update()
        {
            switch (m_eStep)
            {
                case enuStep.FlipFront:
                    {
                        // At 0.2 per frame it takes five frames to close from 1 to 0 and five more
                        // to reopen, about ten frames per flip.
                        m_v2Scale.x -= 0.2f;
                        if (m_v2Scale.x <= 0)
                        {
                            m_v2Scale.x = 0;
                        }

                        m_Sprite.transform.localScale = m_v2Scale;
                        if (m_v2Scale.x == 0)
                        {
                            // The face is swapped while the sprite has zero width, so the change
                            // is never seen.
                            ChangeTarget();
                            m_eStep = enuStep.FlipBack;
                        }
                    }
                    break;
                case enuStep.FlipBack:
                    {
                        m_v2Scale.x += 0.2f;
                        if (m_v2Scale.x >= 1)
                        {
                            m_v2Scale.x = 1;
                        }

                        m_Sprite.transform.localScale = m_v2Scale;
                        if (m_v2Scale.x == 1)
                        {
                            m_eStep = enuStep.Show;
                            // The page ignores this call during its FlipAll step and reacts only
                            // to the chosen card.
                            m_Mother.OnFlipFinish();
                        }
                    }
                    break;
                case enuStep.FadeIn:
                    // Slides right 2 units per frame from 10 left of base, reaching base in five
                    // frames. Alpha rises 0.1 per frame, so the fade lasts about ten frames.
                    if(m_v2TempPos.x < m_v2BasePos.x)
                    {
                        m_v2TempPos.x += 2;
                        transform.localPosition = m_v2TempPos;
                    }

                    _alpha += 0.1f;
                    if (_alpha >= 1)
                    {
                        _alpha = 1;
                        m_eStep = enuStep.Ready;

                        // Each card reports once, and the page enters Play when its count of these
                        // reaches zero.
                        m_Mother.OnDealFinish();
                    }
                    break;
                case enuStep.FadeOut:
                    // Drifts up to 10 right of base while fading out; the next SetFadeIn puts it
                    // back at base minus 10.
                    if(m_v2TempPos.x < m_v2BasePos.x + 10)
                    {
                        m_v2TempPos.x += 2;
                        transform.localPosition = m_v2TempPos;
                    }

                    _alpha -= 0.1f;
                    if (_alpha <= 0)
                    {
                        Reset();
                        m_Mother.OnFadeOutFinish();
                    }
                    break;
            }

        }

        public void Reset()
        {
            // Leaves a hidden, unclickable card back in Idle, the only state SetFadeIn accepts.
            isCollider = false;
            m_Sprite.atlas = m_Mother.m_AtlasFlipCard;
            m_Sprite.spriteName = "card_back";
            _alpha = 0;
            m_SpFrame.alpha = 0;
            m_eStep = enuStep.Idle;
        }

        public void SetFlip(int iTarget,bool bFrame = false)
        {
            if (m_eStep != enuStep.Ready)
                return;

            m_iTarget = iTarget;
            // Only the player's chosen card gets the frame: OpenCard passes true and FlipAll
            // passes false.
            if (bFrame)
                m_SpFrame.alpha = 1;
            m_eStep = enuStep.FlipFront;
        }

        public void SetFadeIn()
        {
            if (m_eStep != enuStep.Idle)
                return;

            m_v2TempPos = new Vector2(m_v2BasePos.x - 10, m_v2BasePos.y);
            transform.localPosition = m_v2TempPos;

            m_eStep = enuStep.FadeIn;
        }

        public void SetFadeOut()
        {
            // A card that is not in Show ignores this and never reports OnFadeOutFinish.
            if (m_eStep != enuStep.Show)
                return;

            m_v2TempPos = m_v2BasePos;
            m_eStep = enuStep.FadeOut;
        }


        /// <summary>
        /// IDs strictly between 50000 and 70000 are items and take their sprite from the item's
        /// code, or an empty name when no info is found. Any other value is a number face named by
        /// its digits: 1000 uses sprite "1000" and 0 uses "0". 50000 itself counts as a number.
        /// </summary>
        void ChangeTarget()
        {
            //道具
            if (m_iTarget > 50000 && m_iTarget < 70000)
            {
                // When XMain.instance is null the atlas is left unchanged, so the item code is
                // looked up in the card-back atlas.
                if (XMain.instance != null)
                {
                    m_Sprite.atlas = m_Mother.m_AtlasCardItem;
                }
                

                Lobby.ItemInfo info = Lobby.ItemInfo.getItemInfo(m_iTarget);
                if (info != null)
                {
                    m_Sprite.spriteName = info.code;
                }
                else
                {
                    m_Sprite.spriteName = string.Empty;
                }
            }

            //數字
            else
            {
                m_Sprite.atlas = m_Mother.m_AtlasFlipCard;
                m_Sprite.spriteName = m_iTarget.ToString();
            }
        }
    }
}
