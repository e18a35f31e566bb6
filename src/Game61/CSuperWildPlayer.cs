/*
 * Plays a super wild symbol reveal on a grid. Play places the object by index and size, starts the
 * peach animation and resets a frame counter. Update uses that counter to show the boom transform
 * after 7 frames. At frame 20 it starts the icon animation for the chosen size and loads the
 * matching static sprite, and at frame 45 it hides the boom. ShowSlot later swaps the running icon
 * animation for the static sprite, and Stop hides everything. Awake must run before Play, because
 * it caches m_tm and hooks the peach end event.
 */
using UnityEngine;

namespace Game61
{
    /// <summary>
    /// 超级Wild图标动画.
    /// </summary>
    public class CSuperWildPlayer : MonoBehaviour
    {
        /// <summary> 桃图标的动画. </summary>
        public CSpPlayer m_PeachPlayer;
        /// <summary> SlotNumber图标的动画. </summary>
        public CSpPlayer m_IconPlayer;
        /// <summary> SlotNumber的固定图标贴图(NativeSize为了像素对自偏移位置). </summary>
        public UISprite m_spIcon;
        /// <summary> Boom符号的Transform. </summary>
        public Transform m_tmBoom;
        /// <summary> 自身的Transform. </summary>
        public Transform m_tm;

        /// <summary>
        /// Step 1 means the timed sequence in Update is running; 0 means idle.
        /// </summary>
        int m_iAniStep;
        /// <summary>
        /// Counts Update calls, not seconds, so how long the sequence takes depends on frame rate.
        /// </summary>
        int m_iTickTime;
        /// <summary>
        /// Cell span of the wild: 2 and 3 pick those layouts, and any other value takes the 4
        /// branch.
        /// </summary>
        int m_iSize;
        Vector2 m_v2Pos;

        /// <summary>
        /// 播放动画.
        /// </summary>
        public void Play( int index, int iSize )
        {
            m_iSize = iSize;
            m_iTickTime = 0;
            m_iAniStep = 1;

            m_IconPlayer.gameObject.SetActive(false);
            m_spIcon.gameObject.SetActive(false);
            m_PeachPlayer.Play("Super_Wild_Peach_", 2, 1, 0, true, false);

            if (m_iSize == 2)
            {
                m_tmBoom.localScale = new Vector3(0.55f, 0.55f, 0.55f);
                // index / 4 picks the column (128 units each) and index % 4 the row (122 units
                // each); e.g. size 2 with index 5 gives x = 64 + 128 = 192 and y = 122 - 122 = 0.
                m_v2Pos.x = 64 + 128 * (index / 4);
                m_v2Pos.y = 122 - 122 * (index % 4);
                CSoundMgr.GetInstance.PlaySound(46);
            }
            else if (m_iSize == 3)
            {
                m_tmBoom.localScale = new Vector3(0.82f, 0.82f, 0.82f);
                // For size 3, index 5 gives x = 128 + 128 = 256 and y = 61 - 122 = -61.
                m_v2Pos.x = 128 + 128 * (index / 4);
                m_v2Pos.y = 61 - 122 * (index % 4);
                CSoundMgr.GetInstance.PlaySound(46);
            }
            else
            {
                m_tmBoom.localScale = Vector3.one;
                // This layout spans the full column, so only the column from index / 4 matters and
                // y stays 0.
                m_v2Pos.x = 192 + 128 * (index / 4);
                m_v2Pos.y = 0f;
                CSoundMgr.GetInstance.PlaySound(45);
            }

            // The static sprite is moved to the same spot so that ShowSlot can swap to it without
            // a jump.
            m_tm.localPosition = m_v2Pos;
            m_spIcon.transform.localPosition = m_v2Pos;
        }

        /// <summary>
        /// 停止动画.
        /// </summary>
        public void Stop()
        {
            m_spIcon.gameObject.SetActive(false);
            m_IconPlayer.gameObject.SetActive(false);
            m_PeachPlayer.gameObject.SetActive(false);
        }

        public void ShowSlot()
        {
            // Acts only once the icon animation object is active; before that, the call does
            // nothing.
            if (m_IconPlayer.gameObject.activeSelf == true)
            {
                m_spIcon.gameObject.SetActive(true);
                m_IconPlayer.gameObject.SetActive(false);
                m_PeachPlayer.gameObject.SetActive(false);
            }
        }


        // Use this for initialization
        void Awake()
        {
            m_iTickTime = 0;
            m_iAniStep = 0;

            m_PeachPlayer.gameObject.SetActive(false);
            m_IconPlayer.gameObject.SetActive(false);
            m_spIcon.gameObject.SetActive(false);
            m_tmBoom.gameObject.SetActive(false);
            // Subscribed once here, so the peach hides itself whenever its animation ends.
            m_PeachPlayer.m_funEnd += new CSpPlayer.FUNDEF_EndEvent(OnEndEvent);
            // Overwrites any inspector value of m_tm with this object's own transform.
            m_tm = transform;
        }
        
        // Update is called once per frame
        void Update()
        {
            if (m_iAniStep == 1)
            {
                if (m_iTickTime == 7)
                {
                    m_tmBoom.gameObject.SetActive(true);
                }
                else if (m_iTickTime ==20)
                {
                    if (m_iSize == 2)
                    {
                        m_IconPlayer.Play("Super_Wild_2x2_", 2, -1, 0, true, false);
                        // The sprite name is set now, but the sprite stays hidden until ShowSlot
                        // turns it on.
                        SetIcon("Super_Wild_2x2_0001");
                    }
                    else if (m_iSize == 3)
                    {
                        m_IconPlayer.Play("Super_Wild_3x3_", 2, -1, 0, true, false);
                        SetIcon("Super_Wild_3x3_0001");
                    }
                    else
                    {
                        m_IconPlayer.Play("Super_Wild_4x4_", 2, -1, 0, true, false);
                        SetIcon("Super_Wild_4x4_0001");
                    }
                }
                else if (m_iTickTime == 45)
                {
                    m_iAniStep = 0;
                    m_tmBoom.gameObject.SetActive(false);
                }
                m_iTickTime++;
            }
        }

        /// <summary>
        /// 桃动画结束时.
        /// </summary>
        void OnEndEvent()
        {
            m_PeachPlayer.gameObject.SetActive(false);
        }

        /// <summary>
        /// 在Native size设置图标.
        /// </summary>
        void SetIcon(string spriteName)
        {
            m_spIcon.spriteName = spriteName;
            // Must follow the name change so that the size is taken from the new sprite.
            m_spIcon.MakePixelPerfect();
        }
    }
}
