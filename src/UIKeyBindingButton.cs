/*
 * Turns key-binding press and click into a simulated press and click on this object through
 * ButtonTool.
 */
using UnityEngine;

public class UIKeyBindingButton : UIKeyBinding
{
    protected override void OnBindingPress(bool pressed)
    {
        ButtonTool.SimulatePress(gameObject, pressed);
    }

    protected override void OnBindingClick() { ButtonTool.SimulateClick(gameObject); }
}
