/*
 * Provides the iOS media calls, of which only image picking does work, through the shared
 * IOSCameraController instance. The constructor subscribes handleGetPhoto to the controller's
 * photo event. PickImage stores the listener and either opens the camera or reports a cancel at
 * once. handleGetPhoto then turns the delivered file path into a PickImageResult for that
 * listener. Deleting images returns -1 and every sharing call returns
 * MediaUtils.ERROE_NOT_SUPPORT.
 */
using Obravo.UtilityLib.Media;

namespace Obravo.UtilityLib.Media
{
    public class IOSMediaUtils : IMediaUtils
    {
        private IPickImageListener m_oListener;
        private IOSCameraController m_oIOSCameraController;

        public IOSMediaUtils()
        {
            m_oIOSCameraController = IOSCameraController.instance;
            m_oIOSCameraController.attachGetPhotoEvent(handleGetPhoto);
        }

        public int DeleteImages(string[] imagePath)
        {
            return -1;
        }

        public void PickImage(MediaUtils.ImageSource source, int croppedSize,
                 IPickImageListener listener)
        {
            // Overwrites any earlier listener. The field stays set after a result, so each photo
            // event reports to the listener from the latest PickImage.
            m_oListener = listener;

            if (source == MediaUtils.ImageSource.Camera)
            {
                m_oIOSCameraController.openCamera();
            }
            else
            {
                // A non-camera source takes the cancel path at once: a null path gives an empty
                // ImagePath with Error Cancel.
                handleGetPhoto(null);
            }
        }

        public string SendMessageToOtherApp(string type, string tittle, string text, string imagePath)
        {
            return MediaUtils.ERROE_NOT_SUPPORT;
        }

        public string SendMessage2App(string type, string chooserTitle, string text, string imagePath)
        {
            return MediaUtils.ERROE_NOT_SUPPORT;
        }

        public string SendSimpleText2App(string chooserTitle, string subject, string text)
        {
            return MediaUtils.ERROE_NOT_SUPPORT;
        }

        public string SendSimpleText2NamedApp(string appName, string subject, string text)
        {
            return MediaUtils.ERROE_NOT_SUPPORT;
        }

        private void handleGetPhoto(string _sFilePath)
        {
            if (m_oListener != null)
            {
                // The loading indicator is removed before the listener runs. The listener is
                // called directly here, not through RunOnMainThread.
                XMain.instance.DestroyLoading();
                if (string.IsNullOrEmpty(_sFilePath))
                {
                    m_oListener.OnResult(new PickImageResult(string.Empty, PickImageResult.ResultError.Cancel));
                    UnityEngine.Debug.Log("CancelGetPhoto");
                }
                else
                {
                    m_oListener.OnResult(new PickImageResult(_sFilePath, PickImageResult.ResultError.None));
                    UnityEngine.Debug.Log("handleGetPhoto");
                }
            }
        }
    }
}
