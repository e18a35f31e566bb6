/*
 * Plays a frame-by-frame sprite animation for one slot cell and reports its slot number through
 * onAniSlotEnd when the run finishes. A Play, PlayReversion or PlayBonus call first runs SetIcon,
 * which picks the sprite name prefix and which of the two sprites shows the frames. It then sets
 * the start frame and switches the step. Update then advances one frame every second rendered
 * frame until the run ends and the step returns to Idle. For icon type 0 and for bonus runs, the
 * two sprites are also scaled in and out over set frame ranges, so one picture replaces the other.
 */
using UnityEngine;

namespace Game34
{
    public class CAniSlot : MonoBehaviour
    {

        /// <summary>
        /// Current run of the per-frame animation; any value but Idle makes IsPlaying return true.
        /// </summary>
        enum enuAniStep
        {
            Idle = 0,           //待機中
            PlayAni,            //播放中
            PlayReAni,          //反向播放
            PlayBonus
        }

        #region -- Public Params --

        /// <summary>
        /// Passed back to onAniSlotEnd so one listener can tell which slot finished.
        /// </summary>
        public int m_iSlotNo;

        public UISprite m_spritePic;

        /// <summary>
        /// Second sprite. It carries the frames for icon types 0 and 9 and during bonus runs, while
        /// m_spritePic carries the other types and the transition or bonus icon.
        /// </summary>
        public UISprite m_spritePicSp;

        public delegate void VoidDelegate(int iSlotNo);
        /// <summary>
        /// Raised once at the end of each run from Update, after the step is already Idle, so a
        /// handler can start a new run at once.
        /// </summary>
        public VoidDelegate onAniSlotEnd;

        #endregion

        #region -- Private Params --

        /// <summary>
        /// Last frame number. Forward runs stop once the frame counter passes it, and reverse runs
        /// start from it.
        /// </summary>
        int iIconMaxCount = 30;

        enuAniStep m_eAniStep = enuAniStep.Idle;
        /// <summary>
        /// Toggled every frame, and work is done only when it turns false, so frames advance at
        /// half the render rate. The play methods set it to true so that the first Update already
        /// draws.
        /// </summary>
        bool m_bTick = true;
        /// <summary>
        /// Sprite name prefix set by SetIcon, such as "icon_03_"; each frame appends a two-digit
        /// number.
        /// </summary>
        string m_sIconHead;
        int m_iIconType;

        /// <summary>
        /// m_iPlayIcon is the next frame to draw. m_iStartIndex is where forward runs start and
        /// where reverse runs stop.
        /// </summary>
        int m_iPlayIcon, m_iStartIndex, m_iTransIndex;
        float fTempScale;
        Vector2 m_v2Scale;

        Vector2 v2HorsePos = new Vector2(0f, -7f);
        Vector2 v2SnakePos = new Vector2(-1f, -41f);

        #endregion

        #region	-- System --
        void Update()
        {
            switch (m_eAniStep)
            {
                // Counts down from iIconMaxCount to m_iStartIndex, drawing each frame, then holds
                // the last drawn frame for three more ticks. With start 1, frames 30 to 1 are
                // drawn, the counter goes to 0, -1 and -2, and at -3 the test -3 + 3 < 1 ends the
                // run.
                case enuAniStep.PlayReAni:
                    {
                        m_bTick = !m_bTick;
                        if (m_bTick == false)
                        {
                            if (m_iPlayIcon < m_iStartIndex)
                            {
                                if (m_iPlayIcon + 3 < m_iStartIndex)
                                {
                                    m_eAniStep = enuAniStep.Idle;
                                    if (this.onAniSlotEnd != null)
                                    {
                                        onAniSlotEnd(this.m_iSlotNo);
                                    }
                                }
                                else
                                {
                                    m_iPlayIcon--;
                                }
                            }
                            else
                            {
                                if (m_iIconType == 0 || m_iIconType == 9) m_spritePicSp.spriteName = m_sIconHead + m_iPlayIcon.ToString("D2");
                                else m_spritePic.spriteName = m_sIconHead + m_iPlayIcon.ToString("D2");

                                if (m_iIconType == 0)
                                {
                                    // Type 0 reversed: frames 14 down to 10 shrink m_spritePic
                                    // from 0.8 to 0, and frames 29 down to 25 grow m_spritePicSp
                                    // from 0.2 to 1. Mathf.Lerp clamps t, so the scale stays in
                                    // 0..1.
                                    if (m_iPlayIcon > 9 && m_iPlayIcon < 15)
                                    {
                                        fTempScale = Mathf.Lerp(0f, 1, ((float)m_iPlayIcon - 10) / 5);
                                        m_v2Scale.x = fTempScale;
                                        m_v2Scale.y = fTempScale;
                                        m_spritePic.transform.localScale = m_v2Scale;
                                    }
                                    else if (m_iPlayIcon > 24 && m_iPlayIcon < 30)
                                    {
                                        fTempScale = Mathf.Lerp(0f, 1, (30 - (float)m_iPlayIcon) / 5);
                                        m_v2Scale.x = fTempScale;
                                        m_v2Scale.y = fTempScale;
                                        m_spritePicSp.transform.localScale = m_v2Scale;
                                    }
                                }

                                m_iPlayIcon--;
                            }
                        }
                    }
                    break;
                // Counts up from m_iStartIndex through iIconMaxCount inclusive; the run ends on
                // the tick after frame 30 is drawn.
                case enuAniStep.PlayAni:
                    {
                        m_bTick = !m_bTick;
                        if (m_bTick == false)
                        {
                            if (m_iPlayIcon > iIconMaxCount)
                            {
                                // At the end, types 0 and 9 hide the frame sprite, and other types
                                // go back to the start frame.
                                if (m_iIconType == 0 || m_iIconType == 9) m_spritePicSp.alpha = 0;
                                else m_spritePic.spriteName = m_sIconHead + m_iStartIndex.ToString("D2");
                                m_eAniStep = enuAniStep.Idle;
                                if (this.onAniSlotEnd != null)
                                {
                                    onAniSlotEnd(this.m_iSlotNo);
                                }
                            }
                            else
                            {
                                if (m_iIconType == 0 || m_iIconType == 9) m_spritePicSp.spriteName = m_sIconHead + m_iPlayIcon.ToString("D2");
                                else m_spritePic.spriteName = m_sIconHead + m_iPlayIcon.ToString("D2");

                                if (m_iIconType == 0)
                                {
                                    // Type 0 forward: frames 11 to 15 grow the transition icon in
                                    // m_spritePic from 0.2 to 1, and frames 26 to 30 shrink
                                    // m_spritePicSp from 0.8 to 0. For example, frame 13 gives (13
                                    // - 10) / 5 = 0.6.
                                    if (m_iPlayIcon > 10 && m_iPlayIcon < 16)
                                    {
                                        fTempScale = Mathf.Lerp(0f, 1, ((float)m_iPlayIcon - 10) / 5);
                                        m_v2Scale.x = fTempScale;
                                        m_v2Scale.y = fTempScale;
                                        m_spritePic.transform.localScale = m_v2Scale;
                                    }
                                    else if (m_iPlayIcon > 25 && m_iPlayIcon < 31)
                                    {
                                        fTempScale = Mathf.Lerp(0f, 1, (30 - (float)m_iPlayIcon) / 5);
                                        m_v2Scale.x = fTempScale;
                                        m_v2Scale.y = fTempScale;
                                        m_spritePicSp.transform.localScale = m_v2Scale;
                                    }
                                }

                                m_iPlayIcon++;
                            }
                        }
                    }
                    break;
                // Bonus run from frame 3 to 30 on m_spritePicSp; at the end, Reset hides both
                // sprites before the end callback.
                case enuAniStep.PlayBonus:
                    {
                        m_bTick = !m_bTick;
                        if (m_bTick == false)
                        {
                            if (m_iPlayIcon > iIconMaxCount)
                            {
                                Reset();
                                m_eAniStep = enuAniStep.Idle;
                                if (this.onAniSlotEnd != null)
                                {
                                    onAniSlotEnd(this.m_iSlotNo);
                                }
                            }
                            else
                            {
                                m_spritePicSp.spriteName = m_sIconHead + m_iPlayIcon.ToString("D2");
                                // Frames 11 to 15 shrink the bonus icon in m_spritePic from 0.8 to
                                // 0, and frames 21 to 30 shrink m_spritePicSp. Frame 22 gives (25
                                // - 22) / 5 = 0.6, and from frame 25 on the negative t clamps to
                                // 0, which keeps it hidden.
                                if (m_iPlayIcon > 10 && m_iPlayIcon < 16)
                                {
                                    fTempScale = Mathf.Lerp(0f, 1, (15 - (float)m_iPlayIcon) / 5);
                                    m_v2Scale.x = fTempScale;
                                    m_v2Scale.y = fTempScale;
                                    m_spritePic.transform.localScale = m_v2Scale;
                                }
                                else if (m_iPlayIcon > 20 && m_iPlayIcon < 31)
                                {
                                    fTempScale = Mathf.Lerp(0f, 1, (25 - (float)m_iPlayIcon) / 5);
                                    m_v2Scale.x = fTempScale;
                                    m_v2Scale.y = fTempScale;
                                    m_spritePicSp.transform.localScale = m_v2Scale;
                                }
                                m_iPlayIcon++;
                            }
                        }
                    }
                    break;
            }
        }

        #endregion

        #region -- Public Methods --

        /// <summary>
        /// Hides both sprites and restores their scale to 1. It does not change the step, so a
        /// running animation keeps ticking.
        /// </summary>
        public void Reset()
        {
            m_spritePic.alpha = 0;
            m_spritePicSp.alpha = 0;
            m_spritePic.transform.localScale = Vector2.one;
            m_spritePicSp.transform.localScale = Vector2.one;
        }

        /// <summary>
        /// Starts a forward run. For type 0, the transition icon is set up at scale zero in
        /// m_spritePic and grows during frames 11 to 15; other types ignore iTransIndex.
        /// </summary>
        public void Play(int iconType, int iStartIndex = 1, int iTransIndex = 0)
        {
            this.SetIcon(iconType);
            m_iStartIndex = iStartIndex;
            m_iPlayIcon = m_iStartIndex;
            if (iconType == 0)
            {
                this.SetTransIcon(iTransIndex);
            }
            m_bTick = true;
            m_eAniStep = enuAniStep.PlayAni;
        }

        /// <summary>
        /// Starts a reverse run from the last frame. For type 0, m_spritePicSp begins at scale zero
        /// and grows back over frames 29 to 25.
        /// </summary>
        public void PlayReversion(int iconType, int iStartIndex = 1)
        {
            this.SetIcon(iconType);
            m_iPlayIcon = iIconMaxCount;
            m_iStartIndex = iStartIndex;
            if (iconType == 0)
            {
                m_spritePicSp.transform.localScale = Vector2.zero;
            }
            m_bTick = true;
            m_eAniStep = enuAniStep.PlayReAni;
        }

        /// <summary>
        /// Stores the raw type in m_iIconType before remapping, so later checks compare against the
        /// caller's value while the sprite name uses the remap. The remap turns 0 into 10 and 10
        /// into 11, so type 0 gives "icon_10_" and type 4 gives "icon_04_".
        /// </summary>
        public void SetIcon(int index)
        {
            this.m_iIconType = index;
            if (index == 0) index = 10;
            else if (index == 10) index = 11;
            m_sIconHead = "icon_" + index.ToString("D2") + "_";
            // Types 9 and 0 show their frames on m_spritePicSp, moved to a fixed offset and
            // resized to the sprite's own pixel size. All other types use m_spritePic at its
            // current size.
            if (m_iIconType == 9)
            {
                m_spritePicSp.transform.localPosition = v2HorsePos;
                m_spritePicSp.spriteName = m_sIconHead + "01";
                m_spritePicSp.alpha = 1;
                m_spritePicSp.MakePixelPerfect();
            }
            else if (m_iIconType == 0)
            {
                m_spritePicSp.transform.localPosition = v2SnakePos;
                m_spritePicSp.spriteName = m_sIconHead + "01";
                m_spritePicSp.alpha = 1;
                m_spritePicSp.MakePixelPerfect();
            }
            else
            {
                m_spritePic.spriteName = m_sIconHead + "01";
                m_spritePic.alpha = 1;
            }
        }

        /// <summary>
        /// SetIcon(0) puts the type-0 frame set on m_spritePicSp. The given icon, remapped the same
        /// way as in SetIcon, sits on m_spritePic at full scale until it shrinks away during the
        /// run.
        /// </summary>
        public void PlayBonus(int iconType)
        {
            this.SetIcon(0);
            if (iconType == 0) iconType = 10;
            else if (iconType == 10) iconType = 11;
            m_spritePic.spriteName = "icon_" + iconType.ToString("D2") + "_01";
            m_v2Scale = Vector2.one;
            m_spritePic.transform.localScale = m_v2Scale;
            m_spritePic.alpha = 1;
            m_iStartIndex = 3;
            m_iPlayIcon = m_iStartIndex;
            m_bTick = true;
            m_eAniStep = enuAniStep.PlayBonus;
        }

        public bool IsPlaying()
        {
            return (m_eAniStep != enuAniStep.Idle);
        }

        #endregion

        #region -- Private Methods --
        /// <summary>
        /// Shows the remapped transition icon on m_spritePic at scale zero, so it stays invisible
        /// until PlayAni scales it.
        /// </summary>
        void SetTransIcon(int iTransIndex)
        {
            m_iTransIndex = iTransIndex;
            iTransIndex = m_iTransIndex;
            if (iTransIndex == 0) iTransIndex = 10;
            else if (iTransIndex == 10) iTransIndex = 11;
            m_spritePic.spriteName = "icon_" + iTransIndex.ToString("D2") + "_01";
            m_v2Scale = Vector2.zero;
            m_spritePic.transform.localScale = m_v2Scale;
            m_spritePic.alpha = 1;

        }
        #endregion
    }
}
