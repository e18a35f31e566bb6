/*
 * A single icon cell. init caches the sprite and transform and sets up two 0.3 s linear tweens:
 * alpha toward 1 (disabled) and scale from zero to one (enabled). It then shows icon 2, so the
 * name array needs at least three entries. setIcon turns an index into a sprite name from the
 * shared name array, adding a "b" suffix when m_blur is set.
 */
using UnityEngine;

namespace NorleZo {
    public class CSlotUnit : MonoBehaviour {
        public bool m_blur;
        /// <summary>
        /// Cached in init. CBarUnit parents and positions the cell through this transform right
        /// after calling init.
        /// </summary>
        public Transform _Trans;
        protected UISprite m_sprite;
        protected int m_iIconIndex;
        protected string[] m_arySName;
        protected TweenAlpha m_Alpha;
        protected TweenScale m_Scale;

        public void init(int iWidth, int iHeight, UIAtlas atlas, string[] arySName) {
            m_sprite = GetComponent<UISprite>();
            _Trans = transform;
            m_Alpha = GetComponent<TweenAlpha>();
            m_Alpha.to = 1.0f;
            m_Alpha.duration = 0.3f;
            m_Alpha.enabled = false;
            m_Alpha.style = UITweener.Style.Once;
            m_Alpha.method = UITweener.Method.Linear;
            m_Alpha.ResetToBeginning();
            // When each tween finishes, its start is moved to its current value, so a replay
            // starts from where it ended.
            m_Alpha.SetOnFinished(OnAlphaFinish);
            m_Scale = GetComponent<TweenScale>();
            m_Scale.from.x = 0.0f;
            m_Scale.from.y = 0.0f;
            m_Scale.from.z = 0.0f;
            m_Scale.to.x = 1.0f;
            m_Scale.to.y = 1.0f;
            m_Scale.to.z = 1.0f;
            m_Scale.duration = 0.3f;
            m_Scale.enabled = true;
            m_Scale.style = UITweener.Style.Once;
            m_Scale.method = UITweener.Method.Linear;
            m_Scale.ResetToBeginning();
            m_Scale.SetOnFinished(OnScaleFinish);
            m_sprite.atlas = atlas;
            m_arySName = arySName;
            setIcon(2);
        }

        /// <summary>
        /// Re-enables a sprite hidden by setEnable(false). The index must fall within the name
        /// array. MakePixelPerfect resizes the sprite to its atlas size.
        /// </summary>
        public virtual void setIcon(int index) {
            m_iIconIndex = index;
            if (!m_sprite.enabled) {
                m_sprite.enabled = true;
            }
            if (!m_blur) {
                m_sprite.spriteName = m_arySName[m_iIconIndex];
            } else if (m_blur) {
                m_sprite.spriteName = m_arySName[m_iIconIndex] + "b";
            }
            m_sprite.MakePixelPerfect();
        }

        public int getIconIndex() {
            return m_iIconIndex;
        }

        public void setEnable(bool b) {
            m_sprite.enabled = b;
        }

        void OnAlphaFinish() {
            m_Alpha.SetStartToCurrentValue();
        }

        void OnScaleFinish() {
            m_Scale.SetStartToCurrentValue();
        }
    }
}
