/*
 * A numbered ball that picks its sprite from its number and state and owns two child overlays. The
 * first is a tip light that pulses its alpha. The second is a win light that cycles through 30
 * animation frames. init creates the overlays and must run before the other methods, because they
 * are only assigned there. Both animations advance only when tick is called each frame.
 */
using UnityEngine;

namespace Game11
{
    public class DisplayUnit : DrawBase
    {
        //短暫的動態亮光
        private DrawBase tipLight;
        //贏得動畫
        private DrawBase winLight;

        public int currentNumber = 0;
        public bool isBonus = false;
        public bool inHole = false;
        /// <summary>
        /// Holds the index given to init.
        /// </summary>
        public int relateIndex = 0;
        public float destinationX = 0;
        public float destinationY = 0;

        //是否為動態光狀態
        private bool m_bPlayTipLight = false;
        //是否為中獎動畫
        private bool m_bPlayWinLight = false;
        //中獎是否為黃色光（用於單向多向時動畫不一樣）
        private bool m_bYelloWinLight;
        //Frame Count 用於動畫畫面切換
        private int m_winShowCount = 0;

        /// <summary>
        /// Passing true keeps inHole as it is. Bonus state and both lights are always cleared.
        /// </summary>
        public void reset(bool b = false)
        {
            isBonus = false;
            if (b == false)
                inHole = false;

            setTipLight(false);
            setWinLight(false);

            tipLight.visible = false;
            winLight.visible = false;
            m_bYelloWinLight = false;
        }

        /// <summary>
        /// 初始化DisplayUnit
        /// </summary>
        /// <param name="idx"></param>
        public void init(int idx)
        {
            relateIndex = idx;
            // The overlays are created as children at depth + 1 and depth + 2, so they draw above
            // the ball and the win light draws above the tip light. The index in their names keeps
            // each unit's children apart.
            tipLight = Game.m_Res.createDraw<DrawBase>("tipLight" + idx, Game.m_Res.m_atlas_01, "nwin", 0, 0, gameObject, depth + 1);
            tipLight.visible = false;
            tipLight.MakePixelPerfect();
            winLight = Game.m_Res.createDraw<DrawBase>("winLight" + idx, Game.m_Res.m_atlas_01, "numberY00", -18, -18, gameObject, depth + 2);
            winLight.visible = false;
            winLight.MakePixelPerfect();
            // Numbers are one-based, so index 0 shows number 1.
            setNumber(idx + 1);
        }

        public void setNumber(int inumber)
        {
            // Changing the number also clears the bonus and hole state and both lights.
            currentNumber = inumber;
            isBonus = false;
            inHole = false;
            setTipLight(false);
            setWinLight(false);
            updateStatus();
        }

        public void updateStatus()
        {
            // inHole wins over isBonus. A bonus ball in the hole uses the "n2_" sprite.
            if (inHole)
            {
                spriteName = "n2_" + currentNumber;
            }
            else
            {
                if (isBonus)
                    spriteName = "n3_" + currentNumber;
                else
                    spriteName = "n1_" + currentNumber;
            }
        }

        public void setTipLight(bool bShow)
        {
            tipLight.visible = bShow;
            tipLight.alpha = 1;
            m_bPlayTipLight = bShow;

        }
        /// <summary>
        /// 設置贏的動畫
        /// </summary>
        /// <param name="bShow">顯示開關</param>
        /// <param name="bYelloLight">是否為黃色光</param>
        public void setWinLight(bool bShow, bool bYelloLight = false)
        {
            winLight.visible = bShow;
            m_bPlayWinLight = bShow;
            m_bYelloWinLight = bYelloLight;
            m_winShowCount = 0;

            // The yellow set is used for several-line wins and the "number_B_" set otherwise.
            // Either way the animation restarts from frame "00".
            if (m_bYelloWinLight)
                winLight.spriteName = "numberY" + m_winShowCount.ToString("00");
            else
                winLight.spriteName = "number_B_" + m_winShowCount.ToString("00");
        }
        /// <summary>
        /// Timer 用於動畫表演
        /// </summary>
  
        public void tick()
        {
            if (m_bPlayTipLight)
            {
                // Loses 0.03 alpha per tick and jumps back to 1 after reaching 0. This gives a
                // repeating pulse of about 34 ticks.
                tipLight.alpha -= 0.03f;
                if (tipLight.alpha <= 0)
                    tipLight.alpha = 1;
            }
            if (m_bPlayWinLight)
            {
                if (m_bYelloWinLight)
                    winLight.spriteName = "numberY" + m_winShowCount.ToString("00");
                else
                    winLight.spriteName = "number_B_" + m_winShowCount.ToString("00");
                // Frames run from 00 to 29 and wrap to 00.
                m_winShowCount++;
                //30frame sliComplete一次
                m_winShowCount %= 30;
            }
        }
    }
}
