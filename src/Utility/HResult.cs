using System;

namespace Utility
{
    /// <summary>The HRESULT of a failed file operation, to tell a full disk from other faults.</summary>
    public static class HResult
    {
        /// <summary>ERROR_DISK_FULL as an HRESULT (0x80070070).</summary>
        public const int HR_ERROR_DISK_FULL = unchecked((int)0x80070070);

        public static int GetExceptionHResult(Exception e)
        {
            return e == null ? 0 : e.HResult;
        }
    }
}
