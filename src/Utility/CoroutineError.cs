namespace Utility
{
    /// <summary>Why a coroutine step failed; None when it did not.</summary>
    public enum CoroutineError
    {
        None,
        DownloadFailed,
        LoadFailed,
        DuplicateLoad,
        CouldNotFoundCRC32List,
        CouldNotCaculateCRC32,
        Unknow
    }

    public static class CoroutineErrorExtensions
    {
        /// <summary>The text shown to the user for an error.</summary>
        public static string GetMessage(this CoroutineError error)
        {
            switch (error)
            {
                case CoroutineError.None:
                    return string.Empty;
                case CoroutineError.DownloadFailed:
                    return "檔案下載失敗";
                case CoroutineError.LoadFailed:
                    return "檔案載入失敗";
                case CoroutineError.DuplicateLoad:
                    return "檔案重複載入";
                case CoroutineError.CouldNotFoundCRC32List:
                    return "找不到檔案的版本資料";
                case CoroutineError.CouldNotCaculateCRC32:
                    return "無法計算檔案的檢查碼";
                default:
                    return "未知的錯誤";
            }
        }
    }

    /// <summary>
    /// One link of the chain CoroutineResult.GetFullError walks: the coroutine that failed, its
    /// error and the cause it got from the step it ran.
    /// </summary>
    public class ErrorCause
    {
        public string CoroutineName;
        public CoroutineError Error;
        public ErrorCause ChildCause;

        public static ErrorCause Create<T>(string coroutineName, CoroutineResult<T> result)
        {
            ErrorCause cause = new ErrorCause();
            cause.CoroutineName = coroutineName;
            cause.Error = result.Error;
            cause.ChildCause = result.ErrorCause;
            return cause;
        }
    }
}
