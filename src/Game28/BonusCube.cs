/*
 * While started, each tick steps a sprite through Neon1 to Neon7 and then back to Neon1. The
 * current step is read from the last character of the sprite's name, not from stored state.
 */
using UnityEngine;

namespace Game28
{
    public class BonusCube : MonoBehaviour
    {
        public bool m_bStart;
        public UISprite m_Cube;
        private int m_iIndex;

        public void initBonusCube(UISprite cube)
        {
            this.m_bStart = false;
            this.m_Cube = cube;
        }

        public void start() => this.m_bStart = true;

        public void end() => this.m_bStart = false;

        /// <summary>
        /// The step set by the latest running tick, 1 to 7; it stays 0 until the first such tick.
        /// </summary>
        public int getIndex => this.m_iIndex;

        public void tick()
        {
            if (!this.m_bStart)
                return;
            string spriteName = this.m_Cube.spriteName;
            // Only the final character is parsed, so the name must end in a single digit or
            // int.Parse throws. Example: Neon7 gives 8, which wraps to 1.
            this.m_iIndex = int.Parse(spriteName[spriteName.Length - 1].ToString());
            ++this.m_iIndex;
            if (this.m_iIndex > 7)
                this.m_iIndex = 1;
            this.m_Cube.spriteName = "Neon" + this.m_iIndex;
        }
    }
}
