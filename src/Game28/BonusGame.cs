/*
 * Loops a 30-frame animation, bonusAni_00 to bonusAni_29, one frame per tick after start.
 * initBonusGame must run first to find the BonusGameAni child and place it. Stop freezes on the
 * current frame; Hide deactivates it.
 */
using UnityEngine;

namespace Game28
{
    public class BonusGame : MonoBehaviour
    {
        private UISprite dCurrentImage;
        private int m_iIndex;
        private bool m_bAnimateStart;

        public void initBonusGame()
        {
            this.dCurrentImage = this.gameObject.transform.Find("BonusGameAni").gameObject.GetComponent<UISprite>();
            // The sprite is already a child; this fixes its scale and its position at (-150, 140).
            this.dCurrentImage.transform.parent = this.gameObject.transform;
            this.dCurrentImage.transform.localScale = new Vector3(1f, 1f, 1f);
            this.dCurrentImage.transform.localPosition = new Vector3(-150f, 140f, 0.0f);
            this.dCurrentImage.spriteName = "bonusAni_00";
        }

        public void start()
        {
            this.m_bAnimateStart = true;
            this.dCurrentImage.gameObject.SetActive(true);
            this.dCurrentImage.spriteName = "bonusAni_00";
            this.m_iIndex = 0;
        }

        public void Stop() => this.m_bAnimateStart = false;

        public void Hide() => this.dCurrentImage.gameObject.SetActive(false);

        public void tick()
        {
            if (!this.m_bAnimateStart)
                return;
            // Example: index 9 gives "bonusAni_09", 10 gives "bonusAni_10", and 29 steps to 30 and
            // wraps to "bonusAni_00". The first tick after start shows frame 01.
            ++this.m_iIndex;
            if (this.m_iIndex > 29)
                this.m_iIndex = 0;
            if (this.m_iIndex >= 0 && this.m_iIndex <= 9)
                this.dCurrentImage.spriteName = "bonusAni_0" + this.m_iIndex;
            else
                this.dCurrentImage.spriteName = "bonusAni_" + this.m_iIndex;
        }
    }
}
