/*
 * Sends NGUI OnPress or OnClick notifications to a GameObject as if they came from mouse button 0.
 * UICamera's current touch state is saved and restored around each call.
 */
using UnityEngine;

public static class ButtonTool {
    public static void SimulatePress(GameObject go, bool pressed) {
        var mouse = UICamera.currentTouch;
        int touchID = UICamera.currentTouchID;
        UICamera.currentTouch = UICamera.GetMouse(0);
        // Touch id -1 and the mouse touch are set only for the Notify call, and both fields are
        // put back afterwards.
        UICamera.currentTouchID = -1;
        UICamera.Notify(go, "OnPress", pressed);
        UICamera.currentTouchID = touchID;
        UICamera.currentTouch = mouse;
    }

    public static void SimulateClick(GameObject go) {
        var mouse = UICamera.currentTouch;
        int touchID = UICamera.currentTouchID;
        UICamera.currentTouch = UICamera.GetMouse(0);
        UICamera.currentTouchID = -1;
        UICamera.Notify(go, "OnClick", null);
        UICamera.currentTouchID = touchID;
        UICamera.currentTouch = mouse;
    }
}
