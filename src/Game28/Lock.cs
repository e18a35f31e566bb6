/*
 * Loops a seven-frame lock animation, lock1 to lock7, on one child sprite. initLock places the
 * sprite, start shows it at lock1 and enables stepping, and each tick advances one frame while
 * started. Stop freezes the current frame, and Hide only hides the sprite without stopping it.
 */
using UnityEngine;
using UniRx;

namespace Game28
{
    public class Lock : MonoBehaviour
    {
        private UISprite dCurrentImage;

        //////////////////////////////Animate/////////////////////////////////////////
        private int m_iIndex;
        private bool m_bAnimateStart;


        public void initLock(float x, float y)
        {
            dCurrentImage = gameObject.GetComponentInChildren<UISprite>();
            dCurrentImage.transform.parent = gameObject.transform;
            dCurrentImage.transform.localScale = new Vector3(1, 1, 1);
            dCurrentImage.transform.localPosition = new Vector3(x, y, 0f);
        }

        public void start()
        {
            m_bAnimateStart = true;
            dCurrentImage.gameObject.SetActive(true);
            dCurrentImage.spriteName = "lock1";
        }

        public void Stop()
        {
            m_bAnimateStart = false;
        }

        public void Hide()
        {
            dCurrentImage.gameObject.SetActive(false);
        }

        public void tick()
        {
            if (m_bAnimateStart)
            {
                string spriteName = dCurrentImage.spriteName;
                // The frame number is read back from the sprite name's last character, so this
                // only works with single-digit frames: lock7 gives 8, which wraps to lock1.
                char lastDigit = spriteName[spriteName.Length - 1];
                m_iIndex = int.Parse(lastDigit.ToString());
                m_iIndex++;
                if (m_iIndex > 7)
                {
                    m_iIndex = 1;
                }
                dCurrentImage.spriteName = "lock" + m_iIndex;
            }
        }
    }
}
