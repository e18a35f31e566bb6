using UnityEngine;

namespace Game11
{
    /// <summary>
    /// The drawn ball on the plate. PlateMachina copies the simulated position into x/y each frame;
    /// the ball shows its colour sprite and a trail of that colour while it rolls.
    /// </summary>
    public class Ball : DrawBase
    {
        public int m_iBallDepth;
        public int m_iColor;
        public int m_iHole;
        private CTail m_tail;

        public void init()
        {
            m_iBallDepth = depth;
            setPovit(UIWidget.Pivot.Center);
            reset();
        }

        public void reset()
        {
            m_iHole = 0;
            depth = m_iBallDepth;
            removeTail();
            visible = false;
        }

        public void setColorIdx(int iColor)
        {
            m_iColor = iColor;
            atlas = Game.m_Res.m_atlas_01;
            spriteName = "ball_" + iColor;
            if (m_tail != null)
            {
                Destroy(m_tail.gameObject);
                m_tail = null;
            }
            if (Game.m_Res.m_BallTail != null && iColor >= 0 && iColor < Game.m_Res.m_BallTail.Length)
            {
                m_tail = Game.m_Res.createWidget<CTail>("tail", 0, 0, gameObject, depth - 1);
                m_tail.init(iColor);
            }
        }

        /// <summary>The ball sits in hole 1-25 at once, without its trail.</summary>
        public void forceInHole(int iHole)
        {
            m_iHole = iHole;
            removeTail();
            visible = true;
        }

        public void removeTail()
        {
            if (m_tail != null)
            {
                m_tail.stop();
            }
        }

        public void tick()
        {
            if (m_tail == null)
            {
                return;
            }
            // A visible ball that is not resting in a hole trails behind it.
            if (visible && m_iHole == 0 && !m_tail.isPlay())
            {
                m_tail.play(1);
            }
            m_tail.tick();
        }
    }
}
