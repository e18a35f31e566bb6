/*
 * Tracks one downloadable scene file and its manifest: whether each is missing, out of date or
 * current, plus download and delete requests. Callers call UpdateFileStatus to derive the status
 * by comparing local CRCs, which are cached in prefs, with those in the version list. DownloadFile
 * then queues the outdated parts as one scheduler mission. The nested listener receives the
 * scheduler's callbacks, writes the status and progress straight into this object, and passes each
 * change to the single status listener as an Event.
 */
using UnityEngine;
using System.IO;
using Utility;

/**SceneFileInfo.cs
 * 选择游戏-游戏下载
 **/

namespace Lobby
{
    public class SceneFileInfo
    {

        public enum FileStatus
        {
            NotExist,
            Outdated,
            Newest,
            Downloading,

            WaitDownload,
        }

        public enum Event
        {
            OnWaitDownload,
            OnStartDownload,
            OnDownloading,
            OnFinishDownload,
            OnFaildDownload,
            OnCancelDownload,

            OnFinishDelete,
            OnFailDelete,
        }

        /// <summary>
        /// Neither field is read by the code below.
        /// </summary>
        private static int FileSizeRatio;
        private static int ManifestSizeRatio;

        private string mName;
        private string mManifestName;

        private string mLocalPath;

        private string mDownloadError;
        private int mDownloadMissionId;
        private float mDownloadProgress;
        private FileStatus mStatus;

        /// <summary>
        /// Progress weights for the current mission: the manifest counts as 20 and the main file as
        /// 80. mNeedDownloadSize is the total queued, and mHasDownloadSize is the part already
        /// finished.
        /// </summary>
        private float mNeedDownloadSize;
        private float mHasDownloadSize;

        private DownloadScheduler.MissionListener mMissionListener;
        private System.Action<Event> mStatusListener;

        public SceneFileInfo(string path, string name)
        {
            mName = name;
            mManifestName = name + ".manifest";

            mLocalPath = path;

            mDownloadError = string.Empty;
            mDownloadProgress = 0;

            mMissionListener = new DownloadListener(this);
        }

        public string Name
        {
            get
            {
                return mName;
            }
        }

        public string ManifestName
        {
            get
            {
                return mManifestName;
            }
        }

        public string LocalPath
        {
            get
            {
                return mLocalPath;
            }
        }

        /// <summary>
        /// Empty when the file is missing. Otherwise the value comes from the CRC cached in prefs
        /// under the file name. The CRC is computed and cached only when that cache entry is empty,
        /// so most reads do not hash the file.
        /// </summary>
        public string CRC32
        {
            get
            {
                string file = Path.Combine(mLocalPath, mName);
                string result = string.Empty;

                if (File.Exists(file))
                {
                    result = RentetiaUtility.GetCRC32inPrefs(mName);

                    if (string.IsNullOrEmpty(result))
                    {
                        result = RentetiaUtility.GetCRC32(file);
                        RentetiaUtility.SaveCRC32InPrefs(mName, result);
                    }
                }

                return result;
            }
        }

        public string ManifestCRC32
        {
            get
            {
                string file = Path.Combine(mLocalPath, mManifestName);
                string result = string.Empty;

                if (File.Exists(file))
                {
                    result = RentetiaUtility.GetCRC32inPrefs(mManifestName);

                    if (string.IsNullOrEmpty(result))
                    {
                        result = RentetiaUtility.GetCRC32(file);
                        RentetiaUtility.SaveCRC32InPrefs(mManifestName, result);
                    }

                }

                return result;
            }
        }

        public string DownloadError
        {
            get
            {
                return mDownloadError;
            }
        }

        /// <summary>
        /// Reports 0 in every state except Downloading, so a finished, cancelled or failed download
        /// never shows a stale fraction.
        /// </summary>
        public float DownloadProgress
        {
            get
            {
                if (mStatus == FileStatus.Downloading)
                {
                    return mDownloadProgress;
                }

                return 0f;
            }
        }

        public bool IsFileExist
        {
            get
            {
                return File.Exists(Path.Combine(mLocalPath, mName));
            }
        }

        public FileStatus Status
        {
            get
            {
                return mStatus;
            }
        }

        /// <summary>
        /// Does nothing while a download is queued or running, because the listener owns the status
        /// then. Otherwise a missing file gives NotExist. The file is Newest only when both the
        /// main file's and the manifest's CRCs are present in the version list and match the local
        /// ones. Any other case, including an empty CRC in the list, gives Outdated.
        /// </summary>
        public void UpdateFileStatus()
        {
            if (mStatus != FileStatus.WaitDownload
                && mStatus != FileStatus.Downloading)
            {
                string crcFile = CRC32;
                string crcLatest = RentetiaUtility.getCRC32inVer(mName);
                string crcMenifestFile = ManifestCRC32;
                string crcMenifestLatest = RentetiaUtility.getCRC32inVer(mManifestName);

                if (string.IsNullOrEmpty(crcFile))
                {
                    mStatus = FileStatus.NotExist;
                }
                else
                {
                    if (!string.IsNullOrEmpty(crcLatest)
                        && crcLatest == crcFile
                        && !string.IsNullOrEmpty(crcMenifestLatest)
                        && crcMenifestLatest == crcMenifestFile)
                    {
                        mStatus = FileStatus.Newest;
                    }
                    else
                    {
                        mStatus = FileStatus.Outdated;
                    }

                }
            }
        }

        public void SetFileStatusListener(System.Action<Event> listener)
        {
            mStatusListener = listener;
        }

        /// <summary>
        /// Only a missing or outdated file starts a download. The status itself is not changed
        /// here; it changes later through the listener's OnEnqueue and OnStart callbacks.
        /// </summary>
        public void DownloadFile()
        {
            if (mStatus == SceneFileInfo.FileStatus.NotExist
                || mStatus == SceneFileInfo.FileStatus.Outdated)
            {
                string[] urls = new string[RentetiaUtility.baseUrl.Length];

                // GetFullDownloadPath reads the shared baseUrlIndex, so setting it before each
                // call gives one full path per base URL, in the same order as the bases.
                for (int i = 0; i < urls.Length; i++)
                {
                    RentetiaUtility.baseUrlIndex = i;
                    urls[i] = RentetiaUtility.GetFullDownloadPath(string.Empty);
                }

                string latestCrcMenifestFile = RentetiaUtility.getCRC32inVer(mManifestName);
                bool manifestOutdate = string.IsNullOrEmpty(latestCrcMenifestFile)
                    || latestCrcMenifestFile != ManifestCRC32;

                string latestCrcFile = RentetiaUtility.getCRC32inVer(mName);
                bool fileOutdate = string.IsNullOrEmpty(latestCrcFile)
                    || latestCrcFile != CRC32;

                // Only the parts whose CRC differs go into the mission. For example, if only the
                // main file is outdated, the total is 80 and progress runs over that file alone.
                if (manifestOutdate || fileOutdate)
                {
                    DownloadScheduler.CreateMission(mMissionListener);
                    // Stops the mission at the first failed file, so a failure ends with the
                    // listener's OnFailed call.
                    DownloadScheduler.SetMissionContinueIfFailedOne(false);

                    mNeedDownloadSize = 0;
                    mHasDownloadSize = 0;

                    if (manifestOutdate)
                    {
                        DownloadScheduler.AddDownloadFileToMission(urls, mManifestName, mLocalPath, latestCrcMenifestFile);
                        mNeedDownloadSize += 20;
                    }

                    if (fileOutdate)
                    {
                        DownloadScheduler.AddDownloadFileToMission(urls, mName, mLocalPath, latestCrcFile);
                        mNeedDownloadSize += 80;
                    }

                    // The id is kept so that CancelDownloadFile can cancel this mission later.
                    mDownloadMissionId = DownloadScheduler.PushMission();
                }
                else
                {
                    mStatus = FileStatus.Newest;
                    CallListener(Event.OnFinishDownload);
                }
            }
        }

        public void CancelDownloadFile()
        {
            if (mStatus == FileStatus.WaitDownload
               || mStatus == FileStatus.Downloading)
            {
                DownloadScheduler.Cancel(mDownloadMissionId);
            }
        }

        /// <summary>
        /// Each cached CRC is cleared before its file is deleted, so a later CRC read cannot return
        /// a value for a file that is gone. Errors are swallowed, and the outcome is worked out
        /// afterwards by checking which files still exist.
        /// </summary>
        public void DeleteFile()
        {
            if (mStatus == FileStatus.Newest
                || mStatus == FileStatus.Outdated)
            {
                string file = Path.Combine(mLocalPath, mName);
                string manifestFile = Path.Combine(mLocalPath, mManifestName);

                try
                {
                    if (File.Exists(file))
                    {
                        RentetiaUtility.SaveCRC32InPrefs(mName, string.Empty);
                        File.Delete(file);
                    }

                    if (File.Exists(manifestFile))
                    {
                        RentetiaUtility.SaveCRC32InPrefs(mManifestName, string.Empty);
                        File.Delete(manifestFile);
                    }
                }
                catch
                {
                }

                bool isFileDeleted = !File.Exists(file);
                bool isMenifestDeleted = !File.Exists(manifestFile);

                // Main file gone gives NotExist. Main file still present but manifest gone gives
                // Outdated. If both remain, the status is unchanged. The last two cases report
                // OnFailDelete.
                if (isFileDeleted)       // Asset is successfully deleted.
                {
                    mStatus = FileStatus.NotExist;
                    CallListener(Event.OnFinishDelete);
                }
                else
                {
                    if (isMenifestDeleted)
                    {
                        mStatus = FileStatus.Outdated;
                        CallListener(Event.OnFailDelete);
                    }
                    else
                    {
                        CallListener(Event.OnFailDelete);
                    }
                }
            }
        }

        private void CallListener(Event e)
        {
            if (mStatusListener != null)
            {
                mStatusListener(e);
            }
        }

        /// <summary>
        /// Receives the scheduler's callbacks for this file's missions and updates the owning
        /// object's private state directly.
        /// </summary>
        private sealed class DownloadListener : DownloadScheduler.MissionListener
        {
            SceneFileInfo mContent;

            public DownloadListener(SceneFileInfo fileInfo)
            {
                mContent = fileInfo;
            }

            /// <summary>
            /// After a cancel, the status is set again from whether a local copy remains, because
            /// an earlier copy may still be on disk.
            /// </summary>
            public void OnCancel(int missionId)
            {
                if (string.IsNullOrEmpty(mContent.CRC32))
                {
                    mContent.mStatus = FileStatus.NotExist;
                }
                else
                {
                    mContent.mStatus = FileStatus.Outdated;
                }

                mContent.mHasDownloadSize = 0;

                mContent.CallListener(Event.OnCancelDownload);
            }

            public void OnDownloading(int missionId, float progress)
            {
                // Not used.
            }

            /// <summary>
            /// Maps one file's 0–1 progress onto the mission total through its weight. With both
            /// parts queued, the total is 100 and the finished manifest adds 20, so the main file
            /// at 0.5 gives (20 + 40) / 100 = 0.6. A name that matches neither part reports only
            /// the finished share.
            /// </summary>
            public void OnDownloadingFile(int missionId, string fileName, float progress)
            {
                float val = 0;

                //0 ~ 1 => 0.2 ~ 1
                if (fileName.Equals(mContent.mName))
                {
                    val = (mContent.mHasDownloadSize + 80.0f * progress) / mContent.mNeedDownloadSize;
                }
                //0 ~ 1 => 0 ~ 0.2
                else if (fileName.Equals(mContent.mManifestName))
                {
                    val = (mContent.mHasDownloadSize + 20.0f * progress) / mContent.mNeedDownloadSize;
                }
                else
                {
                    val = mContent.mHasDownloadSize / mContent.mNeedDownloadSize;
                }

                mContent.mStatus = FileStatus.Downloading;
                mContent.mDownloadProgress = val;

                mContent.CallListener(Event.OnDownloading);
            }

            /// <summary>
            /// Clears the errors collected during the previous mission, so DownloadError only
            /// describes the current one.
            /// </summary>
            public void OnEnqueue(int missionId, int index)
            {
                mContent.mDownloadError = string.Empty;
                mContent.mStatus = FileStatus.WaitDownload;
                mContent.CallListener(Event.OnWaitDownload);
            }

            /// <summary>
            /// Like OnCancel, the status falls back to NotExist or Outdated depending on whether a
            /// local copy still exists.
            /// </summary>
            public void OnFailed(int missionId)
            {
                if (string.IsNullOrEmpty(mContent.CRC32))
                {
                    mContent.mStatus = FileStatus.NotExist;
                }
                else
                {
                    mContent.mStatus = FileStatus.Outdated;
                }

                mContent.mHasDownloadSize = 0;

                mContent.CallListener(Event.OnFaildDownload);
            }

            /// <summary>
            /// Error text builds up across the files of one mission and is reset only when the next
            /// mission is queued.
            /// </summary>
            public void OnFailedFile(int missionId, string fileName, string error)
            {
                Debug.LogWarning("Donwload file faild : " + error);
                mContent.mDownloadError += ("Download " + fileName + "Failed.");
            }

            public void OnFinished(int missionId)
            {
                mContent.mStatus = FileStatus.Newest;
                mContent.CallListener(Event.OnFinishDownload);
            }

            /// <summary>
            /// Caching the CRC reported for the finished file lets later CRC reads skip hashing it.
            /// Adding the file's weight to the finished share makes the next file's progress start
            /// from this point.
            /// </summary>
            public void OnFinishedFile(int missionId, string fileName, string crc32)
            {
                RentetiaUtility.SaveCRC32InPrefs(fileName, crc32);

                if (fileName.Equals(mContent.Name))
                {
                    mContent.mHasDownloadSize += 80;
                }
                else if(fileName.Equals(mContent.ManifestName))
                {
                    mContent.mHasDownloadSize += 20;
                }
            }

            /// <summary>
            /// Resets the progress and the finished share, so a retried mission counts from zero.
            /// </summary>
            public void OnStart(int missionId)
            {
                mContent.mStatus = FileStatus.Downloading;
                mContent.mDownloadProgress = 0;
                mContent.mHasDownloadSize = 0;
                mContent.CallListener(Event.OnStartDownload);
            }

            public void OnStartFile(int misssionId, string fileName)
            {
            }
        }
    }

}
