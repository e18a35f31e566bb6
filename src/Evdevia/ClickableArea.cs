/*
 * Turns a press and click anywhere on this area into a simulated press and click on the first
 * enabled button in the buttons list. OnPress(true) picks the button and presses it,
 * OnPress(false) releases it, and OnClick clicks it and clears the choice, so the click goes to
 * the button chosen at press time.
 */
using UnityEngine;

namespace Evdevia
{
    public class ClickableArea : MonoBehaviour
    {
        [SerializeField] private UIButton[] buttons;

        private UIButton mCurrent;
        private void OnClick()
        {
            if (mCurrent != null)
            {
                if (mCurrent.isEnabled)
                {
                    ButtonTool.SimulateClick(mCurrent.gameObject);
                }
                mCurrent = null;
            }
        }
        
        private void OnPress(bool isPressed)
        {
            if (isPressed)
            {
                mCurrent = GetNextButton();
                if (mCurrent != null)
                {
                    if (mCurrent.isEnabled)
                    {
                        ButtonTool.SimulatePress(mCurrent.gameObject,true);
                    }
                }
            }
            else if (mCurrent != null)
            {
                if (mCurrent.isEnabled)
                {
                    ButtonTool.SimulatePress(mCurrent.gameObject, false);
                }
                else
                {
                    // A button that became disabled while held is dropped, so the following
                    // OnClick does nothing.
                    mCurrent = null;
                }
            }
        }

        /// <summary>
        /// Returns null when the list is empty or no button is enabled.
        /// </summary>
        private UIButton GetNextButton()
        {
            for (int i = 0, imax = buttons.Length; i < imax; i++)
            {
                if (buttons[i].isEnabled)
                {
                    return buttons[i];
                }
            }

            return null;
        }
    }
}
