/*
 * Bridges image picking and text or image sharing to a Java media class through Unity's JNI
 * wrappers. Each call forwards its arguments to a static Java method and returns the Java value
 * unchanged. Image picking is asynchronous: PickImage hands Java a fresh proxy whose onResult
 * turns the Java result into a PickImageResult. It then queues the listener's OnResult on the
 * Unity main thread through UtilityLibrary.RunOnMainThread, so UtilityLibrary.Initialized must
 * have run first.
 */
using UnityEngine;

namespace Obravo.UtilityLib.Media
{
    public class AndroidMediaUtils : IMediaUtils
    {
        private AndroidJavaClass mJavaImplementation;

        public AndroidMediaUtils()
        {
            mJavaImplementation = new AndroidJavaClass(
                "com.obravo.libutility.media.MediaUtils");
        }

        public int DeleteImages(string[] imagePath)
        {
            // The path array is wrapped in an object array so it reaches Java as one array
            // argument; passed bare, array covariance would spread each path into a separate
            // argument.
            return mJavaImplementation.CallStatic<int>("DeleteImages", new object[] { imagePath });
        }

        public void PickImage(MediaUtils.ImageSource source, int croppedSize,
            IPickImageListener listener)
        {
            AndroidPickImageListenerProxy proxy = new AndroidPickImageListenerProxy(listener);
            // The enum is cast to int, so Java receives 0 for Camera or 1 for Gallery rather than
            // a C# enum.
            mJavaImplementation.CallStatic("pickImage", new object[] { (int)source,
                croppedSize, proxy });
        }

        public string SendMessage2App(string type, string tittle, string text, string imagePath)
        {
            return mJavaImplementation.CallStatic<string>("sendMessage2App",
                new object[] { type, tittle, text, imagePath });
        }

        public string SendSimpleText2App(string chooserTitle, string subject, string text)
        {
            return mJavaImplementation.CallStatic<string>("sendSimpleText2App",
                new object[] { chooserTitle, subject, text });
        }

        public string SendSimpleText2NamedApp(string appName, string subject, string text)
        {
            return mJavaImplementation.CallStatic<string>("sendSimpleText2NamedApp",
                new object[] { appName, subject, text });
        }
    }

    public class AndroidPickImageListenerProxy : AndroidJavaProxy
    {
        private IPickImageListener mListener;

        public AndroidPickImageListenerProxy(IPickImageListener listener)
            : base("com.obravo.libutility.media.PickImageListenerProxy")
        {
            mListener = listener;
        }

        /// <summary>
        /// Java calls this by name through the proxy interface. The listener is not called here; it
        /// is queued so it runs on the Unity thread.
        /// </summary>
        protected void onResult(AndroidJavaObject data)
        {
            if (mListener != null)
            {
                string path = data.Get<string>("path");
                int errno = data.Get<int>("errno");
                string errorMsg = data.Get<string>("errormsg");

                if (!string.IsNullOrEmpty(errorMsg))
                {
                    Debug.LogWarning(errorMsg);
                }

                // A nonzero errno or a missing path both give an empty path. For example, errno
                // 411 with path "a.jpg" gives ImagePath "" and Error FailedPickFromGallery. An
                // errno outside the enum still casts.
                if (errno != 0 || path == null || path == string.Empty)
                {
                    path = string.Empty;
                }

                PickImageResult result = new PickImageResult(path, (PickImageResult.ResultError)errno);

                UtilityLibrary.RunOnMainThread(mListener, "OnResult", result);
            }

            // Cleared even when the listener was already null, so any later onResult on this proxy
            // does nothing.
            mListener = null;
        }
    }
}
