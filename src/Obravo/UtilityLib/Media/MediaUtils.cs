using UnityEngine;

namespace Obravo.UtilityLib.Media
{
    public class MediaUtils
    {
        public enum ImageSource
        {
            Camera = 0,
            Gallery = 1
        }

        public readonly static string ERROE_NOT_SUPPORT = "NotSuppoert";

        private static IMediaUtils mIntance;

        private static IMediaUtils Instance
        {
            get
            {
                if (mIntance == null)
                {
#if UNITY_ANDROID && !UNITY_EDITOR
                    mIntance = new AndroidMediaUtils();
#elif UNITY_IOS
                    mIntance = new IOSMediaUtils();
#else
                    mIntance = new NotSupport();
#endif
                }

                return mIntance;
            }
        }

        public static void PickImage(MediaUtils.ImageSource source, int croppedSize,
            IPickImageListener listener)
        {
            Instance.PickImage(source, croppedSize, listener);
        }

        public static string SendMessage2App(string type, string tittle, string text, string imagePath)
        {
            return Instance.SendMessage2App(type, tittle, text, imagePath);
        }

        public static string SendSimpleText2App(string chooserTitle, string subject, string text)
        {
            return Instance.SendSimpleText2App(chooserTitle, subject, text);
        }

        public static string SendSimpleText2NamedApp(string appName, string subject, string text)
        {
            return Instance.SendSimpleText2NamedApp(appName, subject, text);
        }

        private sealed class NotSupport : IMediaUtils
        {
            public int DeleteImages(string[] imagePath)
            {
                return -1;
            }

            public void PickImage(MediaUtils.ImageSource source, int croppedSize,
                IPickImageListener listener)
            {
                listener.OnResult(new
                    PickImageResult(string.Empty, PickImageResult.ResultError.Cancel));
            }

            public string SendMessage2App(string type, string tittle, string text, string imagePath)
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
        }
    }
}
