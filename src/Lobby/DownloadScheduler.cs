/*
 * Queues download missions and runs them one at a time on a background thread. Each mission is a
 * list of files, and each file has candidate hosts, a save directory and an optional CRC32.
 * Callers build a mission through the static methods in a fixed order: CreateMission, then
 * AddDownloadFileToMission and SetMissionContinueIfFailedOne, then PushMission or InsertMission,
 * all filling the single pending mission in mTempMission. Each frame, Update starts the head of
 * the queue when not paused and nothing is running, then drains a locked queue of listener
 * callbacks so most MissionListener calls happen on the main thread. The worker downloads each
 * file with DownloadRequest, checks it with CRC32Valitator and writes it with SaveHelper, each
 * stage filling one third of that file's progress.
 */
#define link_UpdateMng // SendVersionMessage

#define usedBy_HotUpdate
#define usedBy_Lobby
#define usedBy_AssetBundleManager
#define link_GameObject // DontDestroyOnLoad

using UnityEngine;

using System;
using System.Net;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;

using DamienG.Security.Cryptography;

using Utility;

using Debug = UnityEngine.Debug;
using Stream = System.IO.Stream;

namespace Lobby
{
    /// <summary>
    /// A single component instance owns the waiting list, the pending mission and the running
    /// mission; the public static methods reach it through Instance and quietly do nothing, or
    /// return a default, when Instance is null.
    /// </summary>
    public class DownloadScheduler : MonoBehaviour
    {
        #region Static Constants
        /// <summary>
        /// 1 &lt;&lt; 10 is 1024, so the 512 * kilobyteBytes chunks used by the validator and saver
        /// are 524288 bytes each.
        /// </summary>
        const int kilobyteBytes = 1 << 10;
        /// <summary>
        /// Multiplies a millisecond count to get seconds, e.g. a stopwatch reading of 2500 ms
        /// becomes 2.5.
        /// </summary>
        const double invSecToMilliSec = 0.001;
        #endregion

        #region Fields
        static int ProcessCRC32SizePerFrame;
        static int WriteSizePerFrame;
        /// <summary>
        /// Cached by Instance after the first lookup or creation.
        /// </summary>
        static DownloadScheduler mInstance;
        /// <summary>
        /// Set by OnDestroy and cleared by Awake; while set, Instance will not build a replacement
        /// object, so calls made during teardown get null instead of a new scheduler.
        /// </summary>
        static bool mIsDestroyed;

        /// <summary>
        /// Missions waiting to run, in order. Update removes index 0 before starting it, so the
        /// running mission lives in mCurrentMission and not here, except for the copy PauseWorkImpl
        /// puts back at the front.
        /// </summary>
        List<Mission>        mMissions = new List<Mission>();

        /// <summary>
        /// Next ID to hand out; IDs start at 0 and only grow, but the copy made by PauseWorkImpl
        /// keeps the old mission's ID.
        /// </summary>
        int mUsedMissionId        = 0;
        /// <summary>
        /// While true, Update starts no new mission, but it still drains the callback queue.
        /// </summary>
        bool mPaused              = false;

        /// <summary>
        /// The mission being built between CreateMission and PushMission/InsertMission; it is set
        /// back to null when handed to the queue, so a second push without a new CreateMission
        /// returns -1.
        /// </summary>
        Mission mTempMission;
        /// <summary>
        /// Written by Update on the main thread before the worker starts, and cleared by the worker
        /// when the mission ends; Update treats null as permission to start the next mission.
        /// </summary>
        Mission mCurrentMission;

        /// <summary>
        /// Listener calls produced by the worker thread, run later on the main thread by Update.
        /// </summary>
        Queue<Action> m_qUIChange = new Queue<Action>();
        /// <summary>
        /// Locks because the worker enqueues while Update dequeues on the main thread.
        /// </summary>
        void enqueueUIChange(Action _action)
        {
            lock(m_qUIChange)
            {
                m_qUIChange.Enqueue(_action);
            }
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Prefers a scheduler already in the scene; otherwise it creates one on a new GameObject
        /// that survives scene loads, unless the component was already destroyed, in which case it
        /// returns null.
        /// </summary>
        static DownloadScheduler Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = GameObject.FindObjectOfType<DownloadScheduler>();

                    if (mInstance == null && !mIsDestroyed)
                    {
                        var go = new GameObject();
                        go.name = typeof(DownloadScheduler).Name;
                        // Only work on runtime, no-use on editor.
                        GameObject.DontDestroyOnLoad(go);
                        mInstance = go.AddComponent<DownloadScheduler>();
                    }
                }

                return mInstance;
            }
        }
        #endregion

        #region Method Receiption.
        /// <summary>
        /// Counts only waiting missions; the running mission has left mMissions and is not
        /// included.
        /// </summary>
        public static int GetMissionCount()
        {
            var instance = Instance;
            if (instance != null)
            {
                return instance.MissionCount;
            }

            return 0;
        }

        /// <param name="listener"> The downloading process's listener. </param>
        public static void CreateMission(MissionListener listener)
        {
            var instance = Instance;
            if (instance != null)
            {
                // A null listener is replaced with a logging DefaultListener, so the scheduler can
                // call the listener later without null checks.
                if (listener == null)
                {
                    // create an default empty listener.
                    listener = new DefaultListener(true);
                }
                // If a pending mission already exists it is reset, so calling CreateMission twice
                // discards files added after the first call.
                instance.CreateMissionImpl(listener);
            }
        }

        /// <summary>
        /// Adding download file to created mission.
        /// </summary>
        /// <param name="hosts"> Hosts to download the file from. </param>
        /// <param name="savePath"> Directory for saving download file to. </param>
        /// <param name="fileName"> Downloaded file name. </param>
        /// <param name="crc32"> The hash of downloaded file's content. it should be NULL or Empty if isn't used. </param>
        public static void AddDownloadFileToMission(string[] hosts, string fileName, string savePath, string crc32)
        {
            var instance = Instance;
            if (instance != null)
            {
                // Throws InvalidProgramException when CreateMission has not been called since the
                // last push.
                instance.AddFileToMissionImpl(hosts, fileName, savePath, crc32);
            }
        }

        /// <summary> Setting if mission should continue when some file download failed. </summary>
        public static void SetMissionContinueIfFailedOne(bool shouldContinue)
        {
            var instance = Instance;
            if (instance != null)
            {
                // Also throws when no pending mission exists.
                instance.SetMissionContinueOnFailedOneImpl(shouldContinue);
            }
        }

        /// <summary>
        /// Pushing the created mission to waiting list.
        /// </summary>
        /// <returns> return the mission's ID. if failed return -1 </returns>
        public static int PushMission()
        {
            var instance = Instance;
            if (instance != null)
            {
                // Returns -1 when no mission is pending, e.g. a second PushMission with no
                // CreateMission in between.
                return instance.PushMissionImpl();
            }

            return -1;
        }

        /// <summary>
        /// Places the pending mission at a position in the waiting list; 0 puts it ahead of every
        /// waiting mission, and an index outside 0..Count makes List.Insert throw.
        /// </summary>
        public static int InsertMission(int index)
        {
            var instance = Instance;
            if (instance != null)
            {
                return instance.InsertMissionImpl(index);
            }

            return -1;
        }

        /// <summary>
        /// Removes by queue position, not by ID; an out-of-range index is ignored and no listener
        /// is told.
        /// </summary>
        public static void Remove(int index)
        {
            var instance = Instance;
            if (instance != null)
            {
                instance.RemoveImpl(index);
            }
        }

        /// <summary>
        /// Cancel the mission by missionId.
        /// </summary>
        /// <param name="missionId"> the mission's unique identity. </param>
        public static void Cancel(int missionId)
        {
            var instance = Instance;
            if (instance != null)
            {
                // Covers both a waiting mission and the running one with the same ID.
                instance.CancelImpl(missionId);
            }
        }

        /// <summary> Cancel current downloading process. </summary>
        public static void CancelCurrent()
        {
            var instance = Instance;
            if (instance != null)
            {
                // Only sets the running mission's Canceled flag; the worker notices it while it
                // polls.
                instance.CancelCurrentImpl();
            }
        }

        /// <summary> Cancel all the downloding process. </summary>
        public static void CancelAll()
        {
            var instance = Instance;
            if (instance != null)
            {
                // Empties the waiting list and flags the running mission as well.
                instance.CancelAllImpl();
            }
        }

        /// <summary>
        /// Start to work.
        /// </summary>
        public static void StartWork()
        {
            var instance = Instance;
            if (instance != null)
            {
                // Only clears the pause flag; the next Update picks up the head of the queue.
                instance.StartWorkImpl();
            }
        }

        /// <summary>
        /// Pause the works.
        /// </summary>
        public static void PauseWork()
        {
            var instance = Instance;
            if (instance != null)
            {
                // Cancels the running mission and re-queues a copy at the front, so the copy
                // restarts from its first file.
                instance.PauseWorkImpl();
            }
        }

        public static bool IsPaused()
        {
            var instance = Instance;
            if (instance != null)
            {
                // Reports the flag only; it says nothing about whether a mission is running.
                return instance.Paused;
            }

            return false;
        }

        public static int GetMissionIdByFile(string savePath, string fileName)
        {
            var instance = Instance;
            if (instance != null)
            {
                // Searches waiting missions only, so a file of the running mission gives -1.
                return instance.GetMissionIdByFileImpl(savePath, fileName);
            }

            return -1;
        }

        public static bool IsMissionWaiting(int missionId)
        {
            var instance = Instance;
            if (instance != null)
            {
                // True only while the mission sits in the waiting list, not once it is running.
                return instance.IsMissionWaitingImpl(missionId);
            }

            return false;
        }

        public static bool IsMissionDownloading(int missionId)
        {
            var instance = Instance;
            if (instance != null)
            {
                // Compares against mCurrentMission, which the worker clears when the mission ends.
                return instance.IsMissionDownloadingImpl(missionId);
            }

            return false;
        }
        #endregion

        #region Method Implementation.
        /// <summary>
        /// Runs on the worker thread and never calls the listener directly. Every callback is
        /// wrapped in enqueueUIChange and runs on the main thread. Each file's progress is split
        /// into download 0–0.33, validation 0.33–0.66 and save 0.66–0.99. The mission's overall
        /// progress is (file index + file progress) / file count. Example: the second of four files
        /// (i = 1), half validated: 0.33 + 0.5 * 0.33 = 0.495, and (1 + 0.495) / 4 ≈ 0.374.
        /// </summary>
        void RunMission(object _mission)
        {
            Mission mission = (Mission)_mission;
            int failedCount = 0;
            int md_id  = mission.ID;
            // ID and the continue flag are copied into locals so the queued lambdas capture fixed
            // values.
            bool md_continueOnFailedOne = mission.ContinueOnFailedOne;
            var missionListener = mission.Listener;

            // Update has already set this; setting it again here keeps it correct when RunMission
            // is entered another way.
            mCurrentMission = mission;

            enqueueUIChange(() => { missionListener.OnStart(md_id); });

            var size = mission.FileCount;
            for (int i = 0; i < size; ++i)
            {
                // A C# for-loop variable is shared by all closures, so this per-iteration copy
                // keeps queued progress callbacks tied to the right file index.
                int tempI = i;

                DownloadFileInfo fileInfo = mission.GetFileInfo(i);
                // Collects one message per failed host or failed save, joined by BuildErrorMsg for
                // OnFailedFile.
                List<string> error = new List<string>();

                string[] hosts         = fileInfo.hosts;
                string   savePath      = fileInfo.savePath;
                string   fileName      = fileInfo.name;
                string   hashCRC32     = fileInfo.crc32;

                string log              = string.Empty;
                bool   downloadComplete = false;
                bool   saveComplete     = false;

                DownloadRequest request = null;

                enqueueUIChange(() => missionListener.OnStartFile(md_id, fileName));

                // Hosts are tried in order, and the loop stops at the first one whose data
                // downloads and validates; request keeps the last attempt, whose Bytes are saved
                // below.
                foreach (var host in hosts)
                {
                    log = string.Format("Start : {0}\n", fileName);
                    // The URL is host and file name joined with no separator, passed through
                    // RentetiaUtility.addTimeStamp; the host string must therefore carry any
                    // trailing slash.
                    request = new DownloadRequest(RentetiaUtility.addTimeStamp(host + fileName));
                    // Polls every 33 ms and reports download progress as 0–0.33 of the file.
                    while (!request.isDone)
                    {
                        // Leaving the poll loop does not stop the request; the canceled branch
                        // below waits for it.
                        if (mission.Canceled)
                        {
                            break;
                        }
                        float _fPrg = request.Progress;
                        float  progress = _fPrg * 0.33f;
                        enqueueUIChange(() => missionListener.OnDownloadingFile(md_id, fileName, progress));
                        enqueueUIChange(() => { missionListener.OnDownloading(md_id, (tempI + progress) / size); });

                        // sleep to wait for finish.
                        Thread.Sleep(33);
                    }
                    log += string.Format("Download\n  Speed : {0} KB/s\n  TotalTime : {1} s\n", request.KilobytePerSeconds, request.SpentSecond);
                    // Canceled.
                    if (mission.Canceled)
                    {
                        while (!request.isDone);
                        // After cancel the worker waits for the request to finish, then returns
                        // with no OnFailed or OnFinished; OnCancel was already sent by whoever set
                        // the flag.
                        mCurrentMission = null;
                        return;
                    }

                    // A network error is recorded, and the next host is tried.
                    if (!string.IsNullOrEmpty(request.Error))
                    {
                        error.Add(string.Format("Download file from {0}, {1}", request.URL, request.Error));
                    }
                    else
                    {
                        // With a null or empty crc32 the validator is done and valid at once, so
                        // any downloaded data passes.
                        CRC32Valitator validator = new CRC32Valitator(request.Bytes, hashCRC32);

                        DateTime dateTime = DateTime.Now;

                        // Each Process call hashes one 512 KB chunk; progress is reported at most
                        // once per 33 ms, not per chunk. Cancel is not checked in this loop.
                        while (!validator.IsDone)
                        {
                            int timeInterval = (DateTime.Now - dateTime).Milliseconds;

                            if (timeInterval >= 33)
                            {
                                float progress = 0.33f + validator.Progress * 0.33f;
                                enqueueUIChange(() => missionListener.OnDownloadingFile(md_id, fileName, progress));
                                enqueueUIChange(() => { missionListener.OnDownloading(md_id, (tempI + progress) / size); });

                                dateTime = DateTime.Now;
                            }

                            validator.Process();
                        }

                        log += string.Format("Validate\n  Speed : {0} KB/s\n  TotalTime : {1} s\n", validator.KilobytesPerSecond, validator.SpentTime);
                        // A checksum mismatch counts like a network error: it is recorded, and the
                        // next host is tried.
                        if (!validator.IsValid)
                        {
                            error.Add(string.Format("Download file from {0}, CRC32 of file is wrong.", request.URL));
                        }
                        else
                        {
                            downloadComplete = true;
                            break;
                        }
                    }
                }// download from hosts

                // Reached with downloadComplete only when some host gave data that passed
                // validation.
                if (downloadComplete)
                {
                    string saveTo = Path.Combine(savePath, fileName);
                    // Path.Combine supplies the separator between savePath and fileName, unlike
                    // the URL above.
                    SaveHelper saveHelper = new SaveHelper(request.Bytes, saveTo);

                    DateTime dateTime = DateTime.Now;

                    while (!saveHelper.IsDone)
                    {
                        int timeInterval = (DateTime.Now - dateTime).Milliseconds;

                        if (timeInterval >= 33)
                        {
                            float progress = 0.66f + saveHelper.Progress * 0.33f;
                            enqueueUIChange(() => missionListener.OnDownloadingFile(md_id, fileName, progress));
                            enqueueUIChange(() => { missionListener.OnDownloading(md_id, (tempI + progress) / size); });

                            dateTime = DateTime.Now;
                        }

                        saveHelper.Process();
                    }

                    log += string.Format("Save\n  Speed : {0} KB/s\n  TotalTime : {1} s\n", saveHelper.KilobytesPerSecond, saveHelper.SpentTime);
                    // On success the CRC32 is stored through RentetiaUtility.SaveCRC32InPrefs on
                    // the main thread, queued before OnFinishedFile so it runs first.
                    if (saveHelper.Exception == null)
                    {
                        enqueueUIChange(() => RentetiaUtility.SaveCRC32InPrefs(fileName, hashCRC32));
                        enqueueUIChange(() => missionListener.OnFinishedFile(md_id, fileName, hashCRC32));
                        saveComplete = true;
                    }
                    else
                    {
                        // A failed save removes whatever part of the file was written, so a
                        // half-written file is not left on disk.
                        if (File.Exists(saveTo))
                        {
                            File.Delete(saveTo);
                        }
                        error.Add(saveHelper.Exception.Message);
                        saveComplete = false;
                    }

                    //  Manual release.
                    request = null;
                }

                // Covers both "no host succeeded" and "save failed".
                if (!downloadComplete || !saveComplete)
                {
                    ++failedCount;
                    enqueueUIChange(() => missionListener.OnFailedFile(md_id, fileName, BuildErrorMsg(error)));

                    // Without the continue flag, the first failed file ends the mission: remaining
                    // files are skipped and OnFailed is sent.
                    if (!md_continueOnFailedOne)
                    {
                        mCurrentMission = null;
                        enqueueUIChange(() => missionListener.OnFailed(md_id));
                        return;
                    }
                }
            }

            mCurrentMission = null;

            // OnFailed is sent only when every file failed; one success is enough for OnFinished.
            // Example: three files, one failed, continue flag set → OnFinished.
            if (failedCount == mission.FileCount)
            {
                enqueueUIChange(() => missionListener.OnFailed(md_id));
            }
            else
            {
                enqueueUIChange(() => missionListener.OnFinished(md_id));
            }
        }

        /// <summary>
        /// Thread entry point: an exception from RunMission is logged and reported as OnFailed.
        /// mCurrentMission is cleared only if it still points at this mission, so Update can start
        /// the next one without wiping a newer mission.
        /// </summary>
        void RunMissionGuarded(object _mission)
        {
            Mission mission = (Mission)_mission;
            try
            {
                RunMission(mission);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                if (mCurrentMission == mission)
                {
                    mCurrentMission = null;
                }
                var listener = mission.Listener;
                int id = mission.ID;
                enqueueUIChange(() => listener.OnFailed(id));
            }
        }

        /// <summary>
        /// Joins messages with "\n" and no trailing newline, e.g. ["a", "b"] becomes "a\nb"; a null
        /// or empty list gives an empty string.
        /// </summary>
        string BuildErrorMsg(List<string> error)
        {
            if (error != null)
            {
                if (error.Count > 0)
                {
                    StringBuilder build = new StringBuilder();
                    for (int i = 0, imax = error.Count; i < imax; ++i)
                    {
                        if (i > 0)
                        {
                            build.Append("\n");
                        }
                        build.Append(error[i]);
                    }

                    return build.ToString();
                }
            }

            return string.Empty;
        }

        /// <param name="listener"> The downloading process's listener. </param>
        void CreateMissionImpl(MissionListener listener)
        {
            // The Mission object is reused when one is pending; Reset clears its files, ID and
            // listener.
            if (mTempMission == null)
            {
                mTempMission = new Mission();
            }
            else
            {
                mTempMission.Reset();
            }
            mTempMission.Listener = listener;
        }

        void AddFileToMissionImpl(string[] hosts, string fileName, string savePath, string crc32)
        {
            if (mTempMission != null)
            {
                mTempMission.AddFileInfo(hosts, savePath, fileName, crc32);
            }
            else
            {
                throw new InvalidProgramException("Must call CreateMission before call AddFileToMission");
            }
        }

        /// <summary> Setting if mission should continue when some file download failed. </summary>
        void SetMissionContinueOnFailedOneImpl(bool shouldContinue)
        {
            if (mTempMission != null)
            {
                mTempMission.ContinueOnFailedOne = shouldContinue;
            }
            else
            {
                throw new InvalidProgramException("Must call NewMission before call SetMissionContinueOnFailedOne");
            }
        }

        /// <summary>
        /// Pushing the created mission to downloading list.
        /// </summary>
        /// <returns> return the mission's ID. if failed return -1 </returns>
        int PushMissionImpl()
        {
            if (mTempMission != null)
            {
                Mission newMission = mTempMission;
                mTempMission = null;
                // Post-increment hands out the current counter value, so the first mission gets 0.
                newMission.ID = mUsedMissionId++;
                mMissions.Add(newMission);
                // OnEnqueue runs at once on the caller's thread, not through the callback queue,
                // with the mission's position at the end of the list.
                newMission.Listener.OnEnqueue(newMission.ID, mMissions.Count - 1);

                return newMission.ID;
            }

            return -1;
        }

        int InsertMissionImpl(int index)
        {
            if (mTempMission != null)
            {
                Mission newMission = mTempMission;
                mTempMission = null;
                newMission.ID = mUsedMissionId++;
                // Notified with the requested index, which equals the final position because
                // Insert has just succeeded.
                mMissions.Insert(index, newMission);
                newMission.Listener.OnEnqueue(newMission.ID, index);
                return newMission.ID;
            }
            return -1;
        }

        /// <summary>
        /// Removal skips OnCancel, and the mission's Canceled flag stays false.
        /// </summary>
        void RemoveImpl(int index)
        {
            if (index < mMissions.Count && index > -1)
            {
                mMissions.RemoveAt(index);
            }
        }

        /// <summary>
        /// Cancel the mission by missionId.
        /// </summary>
        /// <param name="missionId"> the mission's unique identity. </param>
        void CancelImpl(int missionId)
        {
            // A waiting mission is removed, flagged and told OnCancel right away. A running
            // mission is not in mMissions and is handled by the check below, so each mission
            // receives one OnCancel here.
            Mission mission = GetMission(missionId);
            if (mission != null)
            {
                var b = mMissions.Remove(mission);
                mission.Canceled = true;
                MissionListener listener = mission.Listener;
                listener.OnCancel(mission.ID);
            }

            if (mCurrentMission != null && mCurrentMission.ID == missionId)
            {
                CancelCurrentImpl();
            }
        }

        /// <summary> Cancel current mission process. </summary>
        void CancelCurrentImpl()
        {
            // The flag is seen by the worker only in its download poll; a file already validating
            // or saving completes those stages first.
            if (mCurrentMission != null)
            {
                Mission mission = mCurrentMission;
                mission.Canceled = true;
                mission.Listener.OnCancel(mission.ID);
            }
        }

        /// <summary> Cancel all the missions process. </summary>
        void CancelAllImpl()
        {
            // The list is swapped out before the callbacks run, so missions pushed from inside
            // OnCancel go into the new list and are not canceled.
            List<Mission> temp = mMissions;
            mMissions          = new List<Mission>();
            for (int i = 0, imax = temp.Count; i < imax; ++i)
            {
                Mission mission = temp[i];
                mission.Canceled = true;
                mission.Listener.OnCancel(mission.ID);
            }

            // Also flags the running mission, which was never in mMissions.
            CancelCurrentImpl();
        }

        void StartWorkImpl()
        {
            // Does not restart a mission that PauseWork canceled; its re-queued copy runs on the
            // next Update.
            mPaused = false;
        }

        /// <summary>
        /// A fresh Mission copy with the same ID and files goes to the front of the queue. The
        /// listener gets OnCancel and then OnEnqueue for the same ID, and the old worker still
        /// winds down on its own.
        /// </summary>
        void PauseWorkImpl()
        {
            mPaused = true;

            if (mCurrentMission != null)
            {
                Mission oldMission = mCurrentMission;
                Mission newMisstion = new Mission(oldMission);
                oldMission.Canceled = true;
                var oldListener = oldMission.Listener;
                oldListener.OnCancel(oldMission.ID);
                mMissions.Insert(0, newMisstion);
                var newListener = newMisstion.Listener;
                newListener.OnEnqueue(oldMission.ID, 0);
            }
        }

        #region Assistant Method.
        /// <summary>
        /// Linear scan of waiting missions with ordinal string equality on both savePath and name;
        /// the first match wins.
        /// </summary>
        int GetMissionIdByFileImpl(string savePath, string fileName)
        {
            for (int i = 0, imax = mMissions.Count; i < imax; ++i)
            {
                var mission = mMissions[i];
                for (int j = 0, jmax = mission.FileCount; j < jmax; ++j)
                {
                    var fileInfo = mission.GetFileInfo(j);
                    if (fileInfo.savePath.Equals(savePath))
                    {
                        if (fileInfo.name.Equals(fileName))
                        {
                            return mission.ID;
                        }
                    }
                }
            }
            
            return -1;
        }

        /// <summary>
        /// A waiting mission with the given ID exists only until Update takes it or it is canceled
        /// or removed.
        /// </summary>
        bool IsMissionWaitingImpl(int missionId)
        {
            if (GetMission(missionId) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads mCurrentMission, which the worker thread may clear at any time.
        /// </summary>
        bool IsMissionDownloadingImpl(int missionId)
        {
            if (mCurrentMission != null)
            {
                if (mCurrentMission.ID == missionId)
                {
                    return true;
                }
            }

            return false;
        }

        #region Mission
        /// <summary>
        /// IDs are unique apart from a paused mission's copy, so the first match is returned.
        /// </summary>
        Mission GetMission(int missionId)
        {
            for (int i = 0, imax = mMissions.Count; i < imax; ++i)
            {
                if (mMissions[i].ID == missionId)
                {
                    return mMissions[i];
                }
            }

            return null;
        }

        int MissionCount
        {
            get { return mMissions.Count; }
        }

        bool Paused
        {
           get { return mPaused; }
        }
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Holds one mission's files and flags; the worker reads it while the main thread may set
        /// Canceled.
        /// </summary>
        private sealed class Mission
        {
            List<DownloadFileInfo> fileInfos = new List<DownloadFileInfo>();

            internal Mission()
            {
                Reset();
            }

            /// <summary>
            /// Copies ID, listener and file list so a paused mission can be queued again; the
            /// DownloadFileInfo objects themselves are shared with the original.
            /// </summary>
            internal Mission(Mission other)
            {
                Canceled = false;
                ID       = other.ID;
                Listener = other.Listener;
                fileInfos.AddRange(other.fileInfos);
            }

            internal int ID
            {
                get;
                set;
            }

            internal MissionListener Listener
            {
                get;
                set;
            }

            internal bool Canceled
            {
                get;
                set;
            }

            internal bool ContinueOnFailedOne
            {
                get;
                set;
            }

            internal int FileCount
            {
                get { return fileInfos.Count; }
            }

            /// <summary>
            /// Returns the object to its pending state with ID -1 and no files, ready for a new
            /// CreateMission.
            /// </summary>
            internal void Reset()
            {
                Canceled = false;
                ID       = -1;
                Listener = null;
                fileInfos.Clear();
            }

            /// <summary>
            /// Appends in call order, which is the order the worker downloads the files.
            /// </summary>
            internal void AddFileInfo(string[] hosts, string savePath, string fileName, string fileCRC32)
            {
                DownloadFileInfo info = new DownloadFileInfo();
                info.hosts  = hosts;
                info.savePath = savePath;
                info.name = fileName;
                info.crc32 = fileCRC32;

                fileInfos.Add(info);
            }

            internal DownloadFileInfo GetFileInfo(int index)
            {
                return fileInfos[index];
            }
        }

        #region New Classes.
        /// <summary> Downloading file info.</summary>
        private sealed class DownloadFileInfo
        {
            //  the hosts to download from.
            public string[]  hosts;
            //  the save disk directory.
            public string    savePath;
            //  crc32 of the file content.
            public string    crc32;
            //  the file name.
            public string    name;
        }

        /// <summary> Downloading help class. </summary>
        private sealed class PatientWebClient : WebClient
        {
            /// <summary>
            /// Request timeout in milliseconds; set to 30000 by the constructor, and negative
            /// values are clamped to 0.
            /// </summary>
            int mTimeout;

            public PatientWebClient()
            {
                mTimeout = 30000;
            }

            public int Timeout
            {
                get
                {
                    return mTimeout;
                }
                set
                {
                    mTimeout = Math.Max(0, value);
                }
            }

            /// <summary>
            /// Applies the stored timeout to every WebRequest the WebClient creates.
            /// </summary>
            override protected WebRequest GetWebRequest(Uri address)
            {
                WebRequest request = base.GetWebRequest(address);
                request.Timeout = mTimeout;

                return request;
            }
        }

        /// <summary>
        /// Starts an asynchronous download as soon as it is constructed. WebClient events update
        /// the fields from another thread under mLock, and the worker reads them through the locked
        /// properties until isDone turns true.
        /// </summary>
        private sealed class DownloadRequest
        {
            #region Statics
            /// <summary>
            /// Turns bytes per millisecond into kilobytes per second: 2048000 bytes in 1000 ms is
            /// 2048 bytes/ms, and 2048 × 0.9765625 = 2000 KB/s.
            /// </summary>
            private const double kbPerSecCoefficient = 1000.0d / 1024.0d;
            #endregion

            #region Fields
            private PatientWebClient               mClient;
            private readonly string                mUrl;
            private readonly object                mLock = new object();

            private bool                           mIsDone;
            private bool mCanceled;
            private byte[]                         mBytes;
            private float                          mProgress;
            private string                         mError;

            private long                           mReceivedByteCount;
            private double                         mKilobytesPerSecond;
            private double                         mSpentTime;

            private Stopwatch                      mWatch;
            #endregion

            #region Methods
            public DownloadRequest(string url)
            {
                mClient                            = new PatientWebClient();
                // This 3000 ms value overrides the 30000 ms default in PatientWebClient.
                mClient.Timeout                    = 3000;

                mClient.DownloadProgressChanged   += OnProgressChanged;
                mClient.DownloadDataCompleted     += OnComplete;

                mIsDone                            = false;
                mCanceled                          = false;
                mBytes                             = null;
                mProgress                          = 0f;
                mUrl                               = url;

                mError                             = string.Empty;

                mReceivedByteCount                 = 0;

                mWatch                             = Stopwatch.StartNew();

                // Started last so every field is set before any completion event can fire.
                mClient.DownloadDataAsync(new Uri(url));
            }

            public bool isDone
            {
                get
                {
                    lock(mLock)
                    {
                        return mIsDone;
                    }
                }
            }

            public bool canceled
            {
                get
                {
                    lock(mLock)
                    {
                        return mCanceled;
                    }
                }
            }

            public byte[] Bytes
            {
                get
                {
                    lock(mLock)
                    {
                        return mBytes;
                    }
                }
            }

            public float Progress
            {
                get
                {
                    lock(mLock)
                    {
                        return mProgress;
                    }
                }
            }

            public string URL
            {
                get
                {
                    return mUrl;
                }
            }

            public double KilobytePerSeconds
            {
                get
                {
                    lock(mLock)
                    {
                        return mKilobytesPerSecond;
                    }
                }
            }

            public double SpentSecond
            {
                get
                {
                    lock(mLock)
                    {
                        return mSpentTime;
                    }
                }
            }

            public string Error
            {
                get
                {
                    lock(mLock)
                    {
                        return mError;
                    }
                }
            }

            /// <summary>
            /// Only acts on a live request; CancelAsync leads to OnComplete with Cancelled set,
            /// which leaves Bytes null.
            /// </summary>
            public void Cancel()
            {
                lock(mLock)
                {
                    if (!mCanceled && !this.mIsDone)
                    {
                        mWatch.Stop();
                        
                        mCanceled = true;
                        mClient.CancelAsync();
                    }
                }
            }

            /// <summary>
            /// Progress is an integer percent truncated by integer division, e.g. 1500 of 4000
            /// bytes gives 37, stored as 0.37.
            /// </summary>
            void OnProgressChanged(object sender, DownloadProgressChangedEventArgs e)
            {
                // update reveived byte count.
                mReceivedByteCount = e.BytesReceived;

                // calculate normalized progress.
                long progress = (100 * mReceivedByteCount) / e.TotalBytesToReceive;

                // calculate download speed. As we know kb = 1024 byte. so it should be an constant.
                double kilobytesPerSecond  = mWatch.ElapsedMilliseconds > 0 ? ((double)mReceivedByteCount / mWatch.ElapsedMilliseconds * kbPerSecCoefficient) : 0;
                // Only the shared results are written under the lock; mReceivedByteCount is used
                // only inside these callbacks.
                lock(mLock)
                {
                    mKilobytesPerSecond  = kilobytesPerSecond;
                    mProgress = progress * 0.01f;
                }
            }

            /// <summary>
            /// Records the outcome, marks the request done and disposes the client; the byte count
            /// is the last value seen by OnProgressChanged.
            /// </summary>
            void OnComplete(object sender, DownloadDataCompletedEventArgs e)
            {
                mWatch.Stop();

                // calculate spent time.
                double spentSecond = mWatch.ElapsedMilliseconds * invSecToMilliSec;

                // calculate download speed. As we know kb = 1024 byte. so it should be an constant.
                double kilobytesPerSecond  = mWatch.ElapsedMilliseconds > 0 ? ((double)mReceivedByteCount / mWatch.ElapsedMilliseconds * kbPerSecCoefficient) : 0;
                
                lock(mLock)
                {
                    // An error leaves Bytes null and sets Error; a cancel leaves both Bytes null
                    // and Error empty; only a clean finish stores the data.
                    if (e.Error != null)
                    {
                        mError      = e.Error.Message;
                    }
                    else if (!e.Cancelled)
                    {
                        mBytes      = e.Result;
                    }

                    mKilobytesPerSecond = kilobytesPerSecond;
                    mSpentTime  = spentSecond;
                    mIsDone     = true;

                    // Disposing inside the lock, after mIsDone is set, means Cancel, which checks
                    // mIsDone first, never touches the nulled client.
                    mClient.Dispose();
                    mClient = null;
                }
            }
            #endregion
        }

        /// <summary> CRC32 checking validator. did the same thing like SaveHelper. </summary>
        private sealed class CRC32Valitator
        {
            public static int DataSizeEveryProcess = 512 * kilobyteBytes;

            readonly string mValidationValue;

            byte[] mData;
            Crc32  mCrc32;
            int    mOffset;

            Stopwatch mWatch;

            /// <summary>
            /// Without an expected value it finishes as valid with no hashing, and mOffset is set
            /// to the data length so Progress reads 1.
            /// </summary>
            public CRC32Valitator(byte[] data, string validationValue)
            {
                mOffset = 0;
                mData = data;
                mValidationValue = validationValue;
                KilobytesPerSecond = 0;
                SpentTime = 0;

                if (!string.IsNullOrEmpty(validationValue))
                {
                    mWatch = Stopwatch.StartNew();
                    mCrc32 = new Crc32();
                    IsDone = false;
                    IsValid = false;
                }
                else
                {
                    mOffset = data.Length;
                    IsValid = true;
                    IsDone = true;
                }
            }

            public double KilobytesPerSecond
            {
                get;
                private set;
            }

            public double SpentTime
            {
                get;
                private set;
            }

            public bool IsDone
            {
                get;
                private set;
            }

            public bool IsValid
            {
                get;
                private set;
            }

            public float Progress
            {
                get
                {
                    // Fraction of bytes already hashed, from 0 to 1.
                    return (float)mOffset / mData.Length;
                }
            }

            /// <summary>
            /// Each call hashes at most one 512 KB chunk, and one extra call after the last chunk
            /// finalizes. Example: 1258291 bytes → chunks of 524288, 524288 and 209715, then a
            /// fourth call compares the hash.
            /// </summary>
            public void Process()
            {
                if (!IsDone)
                {
                    if (mOffset < mData.Length)
                    {
                        int currSize = Math.Min(512 * kilobyteBytes, mData.Length - mOffset);
                        int temp = mCrc32.TransformBlock(mData, mOffset, currSize, null, 0);
                        mOffset += currSize;

                        KilobytesPerSecond = mWatch.ElapsedMilliseconds > 0 ? ((double)mOffset / mWatch.ElapsedMilliseconds * 1000.0f / 1024.0f) : 0;
                    }
                    else
                    {
                        byte[] temp = mCrc32.TransformFinalBlock(new byte[0], 0, 0);
                        // The formatted hash is compared with the expected string by exact,
                        // case-sensitive equality.
                        string value = RentetiaUtility.FormatCRC32(mCrc32.Hash);

                        mWatch.Stop();
                        KilobytesPerSecond  = mWatch.ElapsedMilliseconds > 0 ? ((double)mOffset / mWatch.ElapsedMilliseconds * 1000.0f / 1024.0f) : 0;
                        SpentTime = mWatch.ElapsedMilliseconds * invSecToMilliSec;
                        IsValid = value.Equals(mValidationValue);
                        IsDone = true;
                    }
                }
            }
        }

        /// <summary> Save helper class.</summary>
        private sealed class SaveHelper
        {
            public static int DataSizeEveryProcess = 512 * kilobyteBytes;

            readonly string mPath;

            byte[]      mData;
            int         mOffset;
            FileStream  mFileStream;

            Stopwatch mWatch;

            /// <summary>
            /// FileMode.Create truncates an existing file. If opening fails, the exception is kept
            /// and the helper reports done at once with Progress 1.
            /// </summary>
            public SaveHelper(byte[] data, string path)
            {
                mData = data;
                mPath = path;
                mOffset = 0;

                IsDone = false;
                Exception = null;
                KilobytesPerSecond = 0;
                SpentTime = 0;

                try
                {
                    mFileStream = new FileStream(mPath, FileMode.Create, FileAccess.Write);
                    mWatch = Stopwatch.StartNew();
                }
                catch (Exception e)
                {
                    if (mFileStream != null)
                    {
                        mFileStream.Close();
                    }
                    Exception = e;
                    IsDone = true;
                    mOffset = data.Length;
                }
            }

            public double KilobytesPerSecond
            {
                get;
                private set;
            }

            public double SpentTime
            {
                get;
                private set;
            }

            public bool IsDone
            {
                get;
                private set;
            }

            public float Progress
            {
                get
                {
                    return (float)mOffset / mData.Length;
                }
            }

            public Exception Exception
            {
                get;
                private set;
            }

            /// <summary>
            /// Writes one 512 KB chunk per call and closes the stream on the call after the last
            /// chunk. Any exception ends the work and is exposed through Exception instead of being
            /// thrown.
            /// </summary>
            public void Process()
            {
                if (!IsDone)
                {
                    try
                    {
                        if (mOffset < mData.Length)
                        {
                            int currentSize = Math.Min(512 * kilobyteBytes, mData.Length - mOffset);

                            mFileStream.Write(mData, mOffset, currentSize);
                            mOffset += currentSize;

                            KilobytesPerSecond = mWatch.ElapsedMilliseconds > 0 ? ((double)mOffset / mWatch.ElapsedMilliseconds * 1000.0f / 1024.0f) : 0;
                        }
                        else
                        {
                            Exception = null;
                            IsDone = true;
                            mFileStream.Close();

                            mWatch.Stop();
                            KilobytesPerSecond = mWatch.ElapsedMilliseconds > 0 ? ((double)mOffset / mWatch.ElapsedMilliseconds * 1000.0f / 1024.0f) : 0;
                            SpentTime = mWatch.ElapsedMilliseconds * invSecToMilliSec;
                        }
                    }
                    catch (Exception e)
                    {
                        Exception = e;
                        IsDone = true;
                        // Offset is forced to the end so Progress reads 1 after a failure.
                        mOffset = mData.Length;

                        mWatch.Stop();
                        KilobytesPerSecond = mWatch.ElapsedMilliseconds > 0 ? ((double)mOffset / mWatch.ElapsedMilliseconds * 1000.0f / 1024.0f) : 0;
                        SpentTime = mWatch.ElapsedMilliseconds * invSecToMilliSec;
                    }
                }
            }
        }
        #endregion

        #region Mono Method
        /// <summary>
        /// Clears the destroyed flag so a new scheduler placed in a scene can be found and used
        /// again.
        /// </summary>
        void Awake()
        {
            mIsDestroyed = false;
        }

        /// <summary>
        /// Starts at most one mission per frame, then runs every queued listener call.
        /// </summary>
        void Update()
        {
            // assign change execute at main thread
            #region Missions
            if (!mPaused)
            {
                if (mCurrentMission == null)
                {
                    if (mMissions.Count > 0)
                    {
                        Mission mission = mMissions[0];
                        mMissions.RemoveAt(0);
                        // A mission already flagged Canceled is dropped and gets another OnCancel
                        // instead of a thread.
                        if (!mission.Canceled)
                        {
                            mCurrentMission = mission;
                            // Each mission gets its own new thread; mCurrentMission is set before
                            // Start, so the next frame does not launch a second one.
                            Thread thread = new Thread(new ParameterizedThreadStart(RunMissionGuarded));
                            thread.Start(mission);
                        }
                        else
                        {
                            mission.Listener.OnCancel(mission.ID);
                        }
                    }
                }
            }
            #endregion

            #region ChangeUIDuringProcess.
            // Callbacks run while the lock is held. Worker enqueues wait until the drain ends, and
            // a callback that enqueues on the main thread re-enters the lock, so its action runs
            // in the same drain.
            lock(m_qUIChange)
            {
                while (m_qUIChange.Count > 0)
                {
                    Action _action = m_qUIChange.Dequeue();
                    _action();
                }
            }
            #endregion
        }

        /// <summary>
        /// Stops Instance from creating a new scheduler after this one is destroyed.
        /// </summary>
        void OnDestroy()
        {
            mIsDestroyed   = true;
        }
        #endregion

        /// <summary> listener interface for mission's process. </summary>
        public interface MissionListener
        {
            /// <summary>
            /// OnEnqueue and OnCancel run on the thread that calls the scheduler, or in Update; the
            /// others run from the callback queue in Update on the main thread. A file's calls go
            /// OnStartFile, then OnDownloadingFile/OnDownloading, then OnFinishedFile or
            /// OnFailedFile.
            /// </summary>
            void OnEnqueue(int missionId, int index);

            void OnStart(int missionId);
            void OnStartFile(int misssionId, string fileName);

            void OnDownloading(int missionId, float progress);
            void OnDownloadingFile(int missionId, string fileName, float progress);

            void OnFailed(int missionId);
            void OnFailedFile(int missionId, string fileName, string error);

            void OnFinished(int missionId);
            void OnFinishedFile(int missionId, string fileName, string crc32);

            void OnCancel(int missionId);
        }

        /// <summary> An example of class "MissionListener". we just output to Debug.log. </summary>
        public class DefaultListener : MissionListener
        {
            /// <summary>
            /// When false every callback does nothing; CreateMission's fallback passes true, so
            /// each event is logged.
            /// </summary>
            bool mEnabledDebug;

            public DefaultListener(bool enabledDebug)
            {
                mEnabledDebug = enabledDebug;
            }

            #region MissionListener

            public void OnCancel(int missionId)
            {
                if (mEnabledDebug) Debug.Log("Cancel mission [id : " + missionId + "]");
            }

            public void OnDownloading(int missionId, float progress)
            {
                if (mEnabledDebug) Debug.Log("Mission Downloading file [id : " + missionId + ", progress : " + progress + "]");
            }

            public void OnDownloadingFile(int missionId, string fileName, float progress)
            {
                if (mEnabledDebug) Debug.Log("Mission Downloading file [id : " + missionId + ", file : " + fileName + ", progress : " + progress + "]");
            }

            public void OnFailed(int missionId)
            {
                if (mEnabledDebug) Debug.Log("Mission failed [id : " + missionId + "]");
            }

            public void OnFailedFile(int missionId, string fileName, string error)
            {
                if (mEnabledDebug) Debug.Log("Downloading file failed [id : " + missionId + ", file : " + fileName + ", error : " + error + "]");
            }

            public void OnFinished(int missionId)
            {
                if (mEnabledDebug) Debug.Log("Mission finished [id : " + missionId + "]");
            }

            public void OnFinishedFile(int missionId, string fileName, string crc32)
            {
                if (mEnabledDebug) Debug.Log("Downloading file finished [id : " + missionId + ", file : " + fileName + "]");
            }

            public void OnStart(int missionId)
            {
                if (mEnabledDebug) Debug.Log("Mission Start [id : " + missionId + "]");
            }

            public void OnStartFile(int missionId, string fileName)
            {
                if (mEnabledDebug) Debug.Log("Downloading file start [id : " + missionId + ", file : " + fileName + "]");
            }

            public void OnEnqueue(int missionId, int index)
            {
                if (mEnabledDebug) Debug.Log("Mission be enqueued [id:" + missionId + ", index : " + index + "]");
            }
            #endregion
        }
    }
}
