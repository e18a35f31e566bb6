/*
 * Calls OnClickOutside when an NGUI click lands outside the widget bounds of this object. It
 * subscribes to UICamera.onClick only while the component is enabled. The bounds are computed in
 * local space on first use and cached until InvalidBounds is called, so callers should call it
 * after the content changes size. Get returns the existing listener on a GameObject or adds one.
 */
using System;
using UnityEngine;

namespace Utility
{
    public class ClickOutsideEventListener : MonoBehaviour
    {
        #region Field
        public Action OnClickOutside;

        Bounds mBounds;
        bool mCalcualtedBounds;
        #endregion

        #region LifeCycle
        void OnEnable()
        {
            UICamera.onClick += OnClick;
        }

        void OnDisable()
        {
            UICamera.onClick -= OnClick;
        }
        #endregion

        #region Method
        protected Bounds LocalBounds
        {
            get
            {
                if (!mCalcualtedBounds)
                {
                    mCalcualtedBounds = true;
                    // Bounds include child widgets and are relative to this transform, so they
                    // stay valid when the object moves but not when its widgets resize.
                    mBounds = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform, true);
                }
                return mBounds;
            }
        }

        public void InvalidBounds()
        {
            // The next LocalBounds read recomputes the bounds.
            mCalcualtedBounds = false;
        }

        void OnClick(GameObject go)
        {
            Vector3 mousePos = UICamera.lastWorldPosition;
            // The last click point is converted into this object's local space to compare with the
            // local bounds; the clicked GameObject argument is not used.
            Vector3 relative = transform.worldToLocalMatrix.MultiplyPoint(mousePos);
            Bounds bounds = LocalBounds;
            Vector3 max = bounds.max;
            Vector3 min = bounds.min;
            // Only x and y are tested and edges count as inside, so a click exactly on the border
            // does not fire.
            bool isInside = (relative.x >= min.x && relative.x <= max.x &&
                             relative.y >= min.y && relative.y <= max.y);

            if (!isInside && OnClickOutside != null)
            {
                OnClickOutside();
            }
        }

        public static ClickOutsideEventListener Get(GameObject go)
        {
            ClickOutsideEventListener listener = go.GetComponent<ClickOutsideEventListener>();
            if (listener == null)
            {
                listener = go.AddComponent<ClickOutsideEventListener>();
            }
            return listener;
        }
        #endregion
    }
}
