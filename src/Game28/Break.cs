/*
 * Plays a one-shot break effect on a sprite passed in by the caller. initBreak parents the sprite,
 * positions it at (x, y), enlarges it by 10% and sets depth 12. start shows break1, and each tick
 * advances through break2 to break13. The tick after break13 hides the sprite, stops, and returns
 * true once.
 */
using UnityEngine;

namespace Game28
{
    public class Break : MonoBehaviour
    {
        private Game28Main m_root;
        private UISprite dCurrentImage;
        private int m_iIndex;
        private bool m_bAnimateStart;

        public void initBreak(float x, float y, UISprite spr)
        {
            UISprite uiSprite = spr;
            uiSprite.transform.parent = this.gameObject.transform;
            uiSprite.transform.localScale = new Vector3(1f, 1f, 1f);
            uiSprite.transform.localPosition = new Vector3(x, y, 0.0f);
            uiSprite.spriteName = "break1";
            // Truncating casts. Each call to initBreak on the same sprite enlarges it by another
            // 10%.
            uiSprite.width = (int)(uiSprite.width * 1.1f);
            uiSprite.height = (int)(uiSprite.height * 1.1f);
            uiSprite.depth = 12;
            this.dCurrentImage = uiSprite;
            this.m_bAnimateStart = false;
        }

        public void start()
        {
            this.m_bAnimateStart = true;
            this.dCurrentImage.gameObject.SetActive(true);
            this.dCurrentImage.spriteName = "break1";
            string spriteName = this.dCurrentImage.spriteName;
            // Reads the index back from the name's last character: "break1" gives 1. This works
            // only for single-digit names.
            this.m_iIndex = int.Parse(spriteName[spriteName.Length - 1].ToString());
        }

        public void Hide() => this.dCurrentImage.gameObject.SetActive(false);

        public bool tick()
        {
            if (!this.m_bAnimateStart)
                return false;
            ++this.m_iIndex;
            // True only on the finishing tick; later ticks return false because the flag has been
            // cleared.
            if (this.m_iIndex > 13 || this.m_iIndex < 0)
            {
                this.m_bAnimateStart = false;
                this.Hide();
                return true;
            }
            this.dCurrentImage.spriteName = "break" + this.m_iIndex;
            return false;
        }
    }
}
