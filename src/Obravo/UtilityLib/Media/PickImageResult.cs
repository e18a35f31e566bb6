/*
 * Carries the outcome of one image pick: the chosen file path and an error code. The Android proxy
 * casts the Java errno straight into ResultError, so these numeric values must match what Java
 * sends. The Android proxy and the iOS handler give an empty ImagePath whenever Error is not None.
 */
namespace Obravo.UtilityLib.Media
{
    public class PickImageResult
    {
        public enum ResultError
        {
            None = 0,
            Cancel = 1,

            FailedCreateTempFile = 401,
            FailedCreateCropFile = 402,

            FailedTakeNewPhoto = 410,
            FailedPickFromGallery = 411,
            FailedCropImage = 412,

            NotFoundTakePhotoApp = 421,
            NotFoundGalleryApp = 422,
            NotFoundCropApp = 423
        }

        private string mImagePath;
        private ResultError mError;

        public PickImageResult(string imagePath, ResultError error)
        {
            mImagePath = imagePath;
            mError = error;
        }

        public string ImagePath
        {
            get { return mImagePath; }
        }

        public ResultError Error
        {
            get { return mError; }
        }
    }
}
