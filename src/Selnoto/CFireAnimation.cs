/*
 * Shows three flame sprites in a row and steps them through a nine-frame cycle each tick, each
 * flame three frames apart so they flicker out of step.
 */
using UnityEngine;

namespace Selnoto
{
    public class CFireAnimation : DrawBase
    {
        public DrawBase[] aryFire;

        public bool m_bPlay;

        private int iSprIdx;

        private int i;
        private int idx;

        public void init(float fScale)
        {
            aryFire = new DrawBase[3];
            for (i = 0; i < 3; i++)
            {
                aryFire[i] = CRes._Res.createDraw<DrawBase>("fire_" + i, CRes._Res.Atlas_4, "fire01", 0f, 0f, gameObject, depth - 1, UIWidget.Pivot.TopLeft);
                aryFire[i].pivot = UIWidget.Pivot.Center;
                aryFire[i].setLocal(i * 80 * fScale, 0f);
                aryFire[i].transform.localScale = new Vector3(fScale, fScale, 1f);
            }
        }

        public void tick()
        {
            for (i = 0; i < 3; i++)
            {
                // Frames run fire01 to fire09; at iSprIdx 0 the flames show 01, 04 and 07, and
                // each later tick shifts all three by one, wrapping after 09.
                idx = (iSprIdx + i * 3) % 9 + 1;
                aryFire[i].spriteName = "fire" + idx.ToString("00");
            }

            iSprIdx++;
        }
    }
}
