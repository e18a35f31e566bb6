/*
 * Tilts the attached object about the z axis with a TweenRotation, holds the tilt, then turns it
 * back to zero. initDragonHead must run first: it caches the tween, parks it disabled at zero and
 * registers OnFinish. Play tweens out over 0.3 s to a tilt chosen by index. OnFinish then arms a
 * frame counter that Update runs down for 30 frames before tweening back, and bTrun tells OnFinish
 * which leg has just ended.
 */
using UnityEngine;

namespace Torvarex
{
    public class CDragonHead : MonoBehaviour {
        private TweenRotation m_Rotation;
        private Vector3 m_RotationOr = new Vector3(0, 0, 0);
        private Vector3 m_RotationFrom;
        private Vector3 m_RotationTo;
        private int m_iType;
        private bool bTrun;
        /// <summary>
        /// True from Play until the return tween starts, so OnFinish can tell the outward leg from
        /// the return leg.
        /// </summary>
        private bool bPlay;
        private int iTick;
        // Use this for initialization
        void Start () {

        }
        public void initDragonHead()
        {

            m_Rotation = GetComponent<TweenRotation>();
            m_Rotation.from = m_RotationOr;
            m_Rotation.to = m_RotationOr;
            m_Rotation.duration = 0.5f;
            m_Rotation.enabled = false;
            m_Rotation.style = UITweener.Style.Once;
            m_Rotation.method = UITweener.Method.Linear;
            m_Rotation.ResetToBeginning();
            m_Rotation.SetOnFinished(OnFinish);

        }
        /// <summary>
        /// After the outward leg this starts the 30-frame hold in Update. After the return leg it
        /// makes the tween's start equal to the current rotation.
        /// </summary>
        void OnFinish()
        {
            if (bTrun)
            {
                iTick = 0;
                bPlay = true;
            }
            else
            {
                m_Rotation.SetStartToCurrentValue();
            }

        }
        public void Play(int index)
        {
            bTrun = true;
            m_iType = index;
            setRotation(m_iType);
            m_Rotation.from = m_RotationFrom;
            m_Rotation.to = m_RotationTo;
            m_Rotation.duration = 0.3f;
            m_Rotation.enabled = true;
            m_Rotation.style = UITweener.Style.Once;
            m_Rotation.method = UITweener.Method.Linear;
            m_Rotation.ResetToBeginning();
        }
        /// <summary>
        /// Only indices 0 to 3 set a target (z of -6, 4, 6 or 15). Any other index keeps the
        /// previous m_RotationTo, which is zero until one of the four has been used.
        /// </summary>
        void setRotation(int index)
        {
            m_RotationFrom = m_RotationOr;
            if (index == 0)
                m_RotationTo = new Vector3(0, 0, -6);
            else if (index == 1)
                m_RotationTo = new Vector3(0, 0, 4);
            else if (index == 2)
                m_RotationTo = new Vector3(0, 0, 6);
            else if (index == 3)
                m_RotationTo = new Vector3(0, 0, 15);
        }

        /// <summary>
        /// Mirror of setRotation: the tilt becomes the start and zero becomes the end, so the
        /// return tween undoes the same angle.
        /// </summary>
        void setTrunRotation(int index)
        {
            m_RotationTo = m_RotationOr;
            if (index == 0)
                m_RotationFrom = new Vector3(0, 0, -6);
            else if (index == 1)
                m_RotationFrom = new Vector3(0, 0, 4);
            else if (index == 2)
                m_RotationFrom = new Vector3(0, 0, 6);
            else if (index == 3)
                m_RotationFrom = new Vector3(0, 0, 15);
        }
        // Update is called once per frame
        void Update () {
            if (bPlay)
            {
                iTick++;
                // The hold is counted in frames, not seconds, so its length follows the frame
                // rate: 30 frames is half a second at 60 fps.
                if (iTick == 30)
                {
                    bPlay = false;
                    setTrunRotation(m_iType);
                    m_Rotation.from = m_RotationFrom;
                    m_Rotation.to = m_RotationTo;
                    m_Rotation.duration = 0.3f;
                    m_Rotation.enabled = true;
                    m_Rotation.style = UITweener.Style.Once;
                    m_Rotation.method = UITweener.Method.Linear;
                    m_Rotation.ResetToBeginning();
                    // Cleared here so that the OnFinish ending this return tween takes the other
                    // branch instead of starting another hold.
                    bTrun = false;
                }
            }
        }
    }
}
