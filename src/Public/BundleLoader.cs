/*
 * Loads a prefab from an asset bundle one request at a time, instantiates it and hands it to a
 * callback. Create attaches a BundleLoader component to XMain's object and appends it to a static
 * queue, starting it only if the queue was empty. OnDestroy removes the loader from the queue and
 * starts the next one. Load makes sure the bundle file and its .manifest pass a CRC32 check,
 * downloading them from each base URL in turn when needed. It then loads the asset, calls
 * onComplete with the instance or null, unloads the bundle and destroys the component. UICamera
 * components are disabled in Create and enabled again when a loader is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utility;
using System.IO;

namespace Public {
    public class BundleLoader : MonoBehaviour {
        public delegate void OnComplete(GameObject go);

        public OnComplete onComplete;
        public bool needShowLoading = false;
        public bool needShowDownloading = true;
        public string prefabName = string.Empty;
        [HideInInspector]
        public bool isLoadingPanel = false;

        /// <summary>
        /// Queue of loaders; the head is the running one, and each OnDestroy starts the new head.
        /// </summary>
        private static List<BundleLoader> loaders = new List<BundleLoader>();

		/// <summary>
		/// Names requested and not yet finished, including any language suffix; Create rejects a
		/// repeat until Load removes the name near its end.
		/// </summary>
		private static List<string> createdNames = new List<string>();

		/// <summary>
        /// 给目标Create一个加载器
        /// </summary>
        public static bool Create(string prefabName, OnComplete a_onComplete, bool a_showLoading = false, bool a_showDownloading = true, bool isUiPanel = false) {
            if (XMain.isDestroy) return false;

            if (string.IsNullOrEmpty(prefabName)) return false;

            // Checked before the language suffix is added, so "loadingpanel" in any letter case
            // matches.
            bool isLoadindPanel = prefabName.Equals("LoadingPanel", System.StringComparison.OrdinalIgnoreCase);

            // With language code 2, "Shop" becomes "Shop_2", and that name is used for the bundle
            // path and the duplicate check.
            if (RentetiaUtility.languageCode > 0)
                prefabName = prefabName + "_" + RentetiaUtility.languageCode;

            if (createdNames.Contains(prefabName))
                return false;
			
			if (XMain.instance.gameObject == null)
                return false;

            var r = XMain.instance.gameObject.AddComponent<BundleLoader>();
            if (r == null) return false;

            r.prefabName = prefabName;
            r.onComplete = a_onComplete;
            r.needShowLoading = a_showLoading;
            r.needShowDownloading = a_showDownloading;
            r.isLoadingPanel = isLoadindPanel;

            //先暂停3D准心
            for (int i = Camera.allCameras.Length - 1; i >= 0; i--) {
                var temp = Camera.allCameras[i].GetComponent<UICamera>();
                if (temp == null) continue;
                temp.enabled = false;
            }

            createdNames.Add(prefabName);


            // Starts at once only when no other loader is queued; otherwise it waits until the
            // previous loader's OnDestroy starts it.
            if (loaders.Count == 0)
                r.StartLoad();

            loaders.Add(r);
            return true;
        }

        /// <summary>
        /// 清除所有的回调
        /// </summary>
        /// <param name="completeEvent"></param>
        public static void ClearCallback(OnComplete completeEvent) {
            // Matches by delegate equality and clears only the callback; the loader still runs to
            // the end.
            for (int i = 0; i < loaders.Count; ++i) {
                if (loaders[i].onComplete != null && loaders[i].onComplete.Equals(completeEvent))
                    loaders[i].onComplete = null;
            }
        }

        public static void Delete(GameObject prefabName = null) {
        }

        void OnDestroy() {
            for (int i = Camera.allCameras.Length - 1; i >= 0; i--) {
                var temp = Camera.allCameras[i].GetComponent<UICamera>();
                if (temp == null) continue;
                temp.enabled = true;
            }

            bool r = loaders.Remove(this);

            if (loaders.Count > 0)
                loaders[0].StartLoad();
        }

        void Update() {
            // While needShowLoading is set, the loading screen is reopened on any frame it is
            // missing, unless a message box is showing.
            if (needShowLoading) {
                if (!XMain.instance.isLoadingShowing())
                {
                    if (!UIMsgBox.IsShow())
                        XMain.instance.ShowLoading(null, 60, true);
                }
            }
        }

        public void StartLoad() {
            StartCoroutine(Load());
        }

        /// <summary>
        /// Sets result to true if the local file already passes CRC32. Otherwise it downloads and
        /// rechecks from each base URL starting at index 0, stopping at the first that passes.
        /// Result is false with DownloadFailed when every URL fails.
        /// </summary>
        public IEnumerator downloadFileWithCrc32Check(string fileName, CoroutineResult<bool> result) {
            result.Reset();

            CoroutineResult<bool> isCrc32OK = new CoroutineResult<bool>();
            yield return StartCoroutine(RentetiaUtility.isCRC32OK(fileName, isCrc32OK));

            if (isCrc32OK.Value) {
                result.Set(true);
                yield break;
            }

            // The shared baseUrlIndex is reset here and advanced after each failed attempt.
            RentetiaUtility.baseUrlIndex = 0;
            while (RentetiaUtility.baseUrlIndex < RentetiaUtility.baseUrl.Length) {
                isCrc32OK.Reset();
                yield return StartCoroutine(downloadFile(fileName));
                yield return StartCoroutine(RentetiaUtility.isCRC32OK(fileName, isCrc32OK));

                if (isCrc32OK.Value) {
                    result.Set(true);
                    break;
                }

                // A CRC check that threw shows message 12236 and sends an exception report, and
                // the next URL is still tried.
                if (isCrc32OK.Exception != null) {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12236));
                    var err = string.Format("BundleLoader::downloadFileWithCrc32Check \nfileName: {0}", fileName);
                    ErrorReport.SendExceptionLog(err, isCrc32OK.Exception);
                }

                RentetiaUtility.baseUrlIndex ++;
            }

            if (isCrc32OK.Value) {
                result.Set(true);
            } else {
                result.Set(false, CoroutineError.DownloadFailed);
            }

            yield break;
        }

        /// <summary>
        /// Deletes the local bundle and manifest so a later attempt downloads them again. The
        /// language suffix is stripped before names are compared, so with code 2 "lobbypanel_2"
        /// still triggers logout.
        /// </summary>
        IEnumerator onLoadError(string prefabName) {
            yield return StartCoroutine(delFile(prefabName.ToLower()));
            yield return StartCoroutine(delFile(prefabName.ToLower()+".manifest"));
			string baseName = prefabName.ToLower();
			string langSuffix = "_" + RentetiaUtility.languageCode;
			if (RentetiaUtility.languageCode > 0 && baseName.EndsWith(langSuffix))
				baseName = baseName.Substring(0, baseName.Length - langSuffix.Length);
			if (baseName == "swfrmpanel" || baseName == "zxingrootpanel" || baseName == "patchrootpanel")
			{
				XMain.instance.ReloadVer(false);
			}

			//DownLoad Error Return To Login Scene
			if( baseName.Equals("lobbypanel") )
			{
				XMain.instance.Logout(new GameObject("#Can't load LobbyPanel"));
			}

            yield break;
        }

        public IEnumerator Load() {
            while (UIMsgBox.IsShow()) {
                yield return new WaitForEndOfFrame();
            }


            CoroutineResult<bool> isPartOk = new CoroutineResult<bool>();
            CoroutineResult<bool> isManifestOk = new CoroutineResult<bool>();

            // Bundle and file names are lowercase, and the asset name inside the bundle is the
            // bundle name.
            string path = prefabName.ToLower();

            yield return StartCoroutine(downloadFileWithCrc32Check(path, isPartOk));
            yield return StartCoroutine(downloadFileWithCrc32Check(path + ".manifest", isManifestOk));

            // If either file failed, onComplete gets null without any attempt to load the bundle,
            // and onLoadError is not run.
            if (!isPartOk.Value || !isManifestOk.Value)
            {
                if (onComplete != null)
                {
                    // Callbacks run after a frame-end wait; if ClearCallback removed onComplete,
                    // nothing is reported.
                    yield return new WaitForEndOfFrame();
                    onComplete(null);
                }
            } else {
                string assetBundleName = prefabName.ToLower();

                string assetName = assetBundleName;
                AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, typeof(GameObject));
                if (request == null)
                {
                    yield return StartCoroutine(onLoadError(prefabName));
                    if (onComplete != null) {
                        yield return new WaitForEndOfFrame();
                        onComplete(null);
                    }
                } else {
                    yield return StartCoroutine(request);
                    GameObject go = request.GetAsset<GameObject>();

                    if (go != null)
                    {
						// onComplete receives a new Instantiate copy of the loaded prefab.
						GameObject prefabInstance = (GameObject)Instantiate(go);
                        if (onComplete != null) {
							if (prefabInstance != null){
                            	yield return new WaitForEndOfFrame();
                            	onComplete(prefabInstance);
							}
                        }
                    } else {
                        yield return StartCoroutine(onLoadError(prefabName));
                        if (onComplete != null) {
                            yield return new WaitForEndOfFrame();
                            onComplete(null);
                        }
                    }
                }
            }

            // The cleanup below runs on every path: bundle unload, release of the name so it can
            // be requested again, loading-screen teardown, then Destroy, whose OnDestroy starts
            // the next queued loader.
            yield return new WaitForEndOfFrame();

            AssetBundles.AssetBundleManager.UnloadAssetBundle(prefabName.ToLower());

            yield return new WaitForEndOfFrame();

            // Removes the same suffixed name that Create added.
            createdNames.Remove(prefabName);

            yield return new WaitForEndOfFrame();

            if (needShowLoading) {
                XMain.instance.DestroyLoading();
                XMain.instance.ReleaseMemory();
                needShowLoading = false;
            }

            yield return new WaitForEndOfFrame();

            Destroy(this);
        }

        public IEnumerator downloadFile(string fileName) {
            // The URL gets a time stamp before the request; on a WWW error the coroutine returns
            // with nothing written, leaving any old local file in place for the CRC check.
            string url = RentetiaUtility.GetFullDownloadPath(fileName);

            WWW request = new WWW(RentetiaUtility.addTimeStamp(url));

            while (!request.isDone && string.IsNullOrEmpty(request.error) == true) {
                yield return null;
            }

            if (!string.IsNullOrEmpty(request.error)) {
                request.Dispose();
                request = null;
                yield break;
            }

            // The old file is deleted before the new bytes are written to the document path.
            yield return StartCoroutine(delFile(fileName));

            var tempFileName = RentetiaUtility.GetDocFileName(fileName);

            try {
                using (var fs = new FileStream(tempFileName, FileMode.Create, FileAccess.Write)) {
                    fs.Write(request.bytes, 0, request.bytes.Length);
                    fs.Flush();
                }
            } catch (System.Exception e) {
                Debug.Log(e.ToString());
                var exceptionHResult = HResult.GetExceptionHResult(e);
                // Two specific HResult codes show message 12054; any other write failure shows
                // 12236 and sends an exception report.
                if (exceptionHResult == unchecked((int)0x80070070) || exceptionHResult == unchecked((int)0x80070027))
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12054));
                }
                else
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12236));
                    var err = string.Format("BundleLoader::DownloadFile \nfile: {0}", fileName);
                    ErrorReport.SendExceptionLog(err, e);
                }
            }

            // Runs even when the write failed.
            RentetiaUtility.SetIOSNoBackupFlag(tempFileName);
            request.Dispose();
            request = null;
        }

        public IEnumerator delFile(string fileName) {
            string file = RentetiaUtility.GetDocFileName(fileName);
            // Any exception from the delete is swallowed, and one end-of-frame wait always
            // follows.
            try {
                File.Delete(file);
            } catch {
            }
            yield return new WaitForEndOfFrame();
        }
    }

}
