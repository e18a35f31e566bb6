namespace Obravo.UtilityLib.Media
{
    /// <summary>The image and sharing calls MediaUtils forwards to its platform backend.</summary>
    public interface IMediaUtils
    {
        int DeleteImages(string[] imagePath);
        void PickImage(MediaUtils.ImageSource source, int croppedSize, IPickImageListener listener);
        string SendMessage2App(string type, string tittle, string text, string imagePath);
        string SendSimpleText2App(string chooserTitle, string subject, string text);
        string SendSimpleText2NamedApp(string appName, string subject, string text);
    }

    /// <summary>Gets the outcome of a camera or gallery pick.</summary>
    public interface IPickImageListener
    {
        void OnResult(PickImageResult result);
    }
}
