// Stand-in for the iOS camera plug-in's controller (IOSCameraController): this device has no camera,
// so opening it hands back no photo (an empty path), as when the user cancels.
using System;

public class IOSCameraController
{
    public static IOSCameraController instance { get; } = new IOSCameraController();

    event Action<string> mGetPhoto;

    public void attachGetPhotoEvent(Action<string> handler) { mGetPhoto += handler; }

    public void openCamera() { mGetPhoto?.Invoke(string.Empty); }
}
