using UnityEngine;

namespace Game35
{
    /// <summary>
    /// The widget (a sprite mostly) or panel on the same object under the names the game's
    /// scripts use: alpha, visibility, place, size and rotation, and its sprite by name or by index
    /// into spriteNames.
    /// </summary>
    public class CBaseWidget : MonoBehaviour
    {
        public string[] spriteNames;
        private UIWidget mWidget;
        private UIRect mRect;

        private UIRect rect
        {
            get
            {
                if (mRect == null)
                    mRect = GetComponent<UIRect>();
                return mRect;
            }
        }

        public UIWidget m_widget
        {
            get
            {
                if (mWidget == null)
                    mWidget = GetComponent<UIWidget>();
                return mWidget;
            }
        }

        public UISprite getUISprite()
        {
            return m_widget as UISprite;
        }

        public float _alpha
        {
            get { return rect.alpha; }
            set { rect.alpha = value; }
        }

        public bool _Visible
        {
            get { return rect.enabled; }
            set { rect.enabled = value; }
        }

        public float x
        {
            get { return transform.localPosition.x; }
            set { Vector3 p = transform.localPosition; p.x = value; transform.localPosition = p; }
        }

        public float y
        {
            get { return transform.localPosition.y; }
            set { Vector3 p = transform.localPosition; p.y = value; transform.localPosition = p; }
        }

        public float width
        {
            get { return m_widget.width; }
            set { m_widget.width = (int)value; }
        }

        public float height
        {
            get { return m_widget.height; }
            set { m_widget.height = (int)value; }
        }

        /// <summary>
        /// Rotation about z, in degrees.
        /// </summary>
        public float _Rotation
        {
            get { return transform.localEulerAngles.z; }
            set { transform.localEulerAngles = new Vector3(0f, 0f, value); }
        }

        public void setPos(float px, float py)
        {
            transform.localPosition = new Vector3(px, py, transform.localPosition.z);
        }

        public void setSprite(string name)
        {
            getUISprite().spriteName = name;
        }

        public void setSprite(int index)
        {
            setSprite(spriteNames[index]);
        }

        public int getSpriteCount()
        {
            return spriteNames == null ? 0 : spriteNames.Length;
        }
    }
}
