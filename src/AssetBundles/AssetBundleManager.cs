using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Public;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
    /// <summary>A loaded bundle and how many loads still use it (itself or as a dependency).</summary>
    public class LoadedAssetBundle
    {
        public AssetBundle m_AssetBundle;
        public int m_ReferencedCount;

        public LoadedAssetBundle(AssetBundle assetBundle)
        {
            m_AssetBundle = assetBundle;
            m_ReferencedCount = 1;
        }
    }

    /// <summary>
    /// Loads the downloaded bundles: the platform's manifest bundle once (Initialize), then asset
    /// and scene bundles with their dependencies, counting their uses so UnloadAssetBundle frees a
    /// bundle when its last user lets go. The bundles are the files the downloader saved: the
    /// folder the source URL names, or, where that folder is not on this machine, the one
    /// RentetiaUtility.GetDocFileName saves to. A bundle that could not be opened keeps its error
    /// (getError) until it is unloaded.
    /// </summary>
    public static class AssetBundleManager
    {
        static string m_BaseDownloadingURL = string.Empty;
        static AssetBundleManifest m_AssetBundleManifest;
        static Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
        static Dictionary<string, string> m_DownloadingErrors = new Dictionary<string, string>();
        static Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();

        public static string BaseDownloadingURL
        {
            get { return m_BaseDownloadingURL; }
        }

        public static void SetSourceAssetBundleURL(string absolutePath)
        {
            m_BaseDownloadingURL = absolutePath ?? string.Empty;
        }

        /// <summary>Loads the manifest of the platform's bundles (the bundle "Android" on Android).</summary>
        public static AssetBundleLoadManifestOperation Initialize()
        {
            string manifestBundle = Utility.GetPlatformName();
            if (manifestBundle == null)
            {
                Debug.LogError("AssetBundleManager: no bundles for platform " + Application.platform);
                return null;
            }
            LoadAssetBundleInternal(manifestBundle);
            return new AssetBundleLoadManifestOperation(manifestBundle, "AssetBundleManifest");
        }

        internal static void SetManifest(AssetBundleManifest manifest)
        {
            m_AssetBundleManifest = manifest;
        }

        public static string getError(string assetBundleName)
        {
            string error;
            if (assetBundleName != null && m_DownloadingErrors.TryGetValue(assetBundleName, out error))
                return error;
            return null;
        }

        /// <summary>The bundle, once it and all its dependencies are open; error is set when one failed.</summary>
        internal static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            if (m_DownloadingErrors.TryGetValue(assetBundleName, out error))
                return null;

            LoadedAssetBundle bundle;
            if (!m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
                return null;

            string[] dependencies;
            if (m_Dependencies.TryGetValue(assetBundleName, out dependencies))
            {
                foreach (string dependency in dependencies)
                {
                    if (m_DownloadingErrors.TryGetValue(dependency, out error))
                        return null;
                    if (!m_LoadedAssetBundles.ContainsKey(dependency))
                        return null;
                }
            }
            return bundle;
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            LoadAssetBundle(assetBundleName);
            return new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type);
        }

        public static AssetBundleLoadOperation LoadLevelAsync(string assetBundleName, string levelName, bool isAdditive, AsyncOperationListener listener = null)
        {
            LoadAssetBundle(assetBundleName);
            return new AssetBundleLoadLevelOperation(assetBundleName, levelName, isAdditive, listener);
        }

        /// <summary>Lets go of a bundle and its dependencies; a bundle no load uses any more is closed.</summary>
        public static void UnloadAssetBundle(string assetBundleName)
        {
            UnloadAssetBundleInternal(assetBundleName);
            string[] dependencies;
            if (m_Dependencies.TryGetValue(assetBundleName, out dependencies))
            {
                m_Dependencies.Remove(assetBundleName);
                foreach (string dependency in dependencies)
                    UnloadAssetBundleInternal(dependency);
            }
        }

        static void LoadAssetBundle(string assetBundleName)
        {
            bool alreadyLoaded = LoadAssetBundleInternal(assetBundleName);
            if (alreadyLoaded || m_AssetBundleManifest == null)
                return;

            string[] dependencies = m_AssetBundleManifest.GetAllDependencies(assetBundleName);
            if (dependencies.Length == 0)
                return;
            m_Dependencies[assetBundleName] = dependencies;
            foreach (string dependency in dependencies)
                LoadAssetBundleInternal(dependency);
        }

        /// <summary>Opens a bundle or counts one more use of it; true when it was open already.</summary>
        static bool LoadAssetBundleInternal(string assetBundleName)
        {
            LoadedAssetBundle bundle;
            if (m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
            {
                bundle.m_ReferencedCount++;
                return true;
            }

            m_DownloadingErrors.Remove(assetBundleName);
            string path = GetBundlePath(assetBundleName);
            AssetBundle assetBundle = File.Exists(path) ? AssetBundle.LoadFromFile(path) : null;
            if (assetBundle == null)
            {
                m_DownloadingErrors[assetBundleName] = string.Format("{0} is not a valid asset bundle ({1}).", assetBundleName, path);
                return false;
            }
            m_LoadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(assetBundle));
            return false;
        }

        static void UnloadAssetBundleInternal(string assetBundleName)
        {
            m_DownloadingErrors.Remove(assetBundleName);

            LoadedAssetBundle bundle;
            if (!m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
                return;
            if (--bundle.m_ReferencedCount == 0)
            {
                bundle.m_AssetBundle.Unload(false);
                m_LoadedAssetBundles.Remove(assetBundleName);
            }
        }

        static string GetBundlePath(string assetBundleName)
        {
            string url = m_BaseDownloadingURL;
            if (url.StartsWith("file://"))
            {
                string folder = url.Substring("file://".Length);
                while (folder.StartsWith("//"))
                    folder = folder.Substring(1);
                if (Directory.Exists(folder))
                    return Path.Combine(folder, assetBundleName);
            }
            return global::Utility.RentetiaUtility.GetDocFileName(assetBundleName);
        }
    }

    /// <summary>A load that a coroutine waits on: it runs until IsDone.</summary>
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            Update();
            return !IsDone();
        }

        public void Reset()
        {
        }

        /// <summary>Advances the load; false once there is nothing more to do.</summary>
        public abstract bool Update();

        public abstract bool IsDone();
    }

    public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        public abstract T GetAsset<T>() where T : UnityEngine.Object;
    }

    public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
    {
        protected string m_AssetBundleName;
        protected string m_AssetName;
        protected string m_DownloadingError;
        protected Type m_Type;
        protected AssetBundleRequest m_Request;

        public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, Type type)
        {
            m_AssetBundleName = bundleName;
            m_AssetName = assetName;
            m_Type = type;
        }

        public override T GetAsset<T>()
        {
            if (m_Request != null && m_Request.isDone)
                return m_Request.asset as T;
            return null;
        }

        public override bool Update()
        {
            if (m_Request != null || m_DownloadingError != null)
                return false;

            LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
            if (bundle != null)
            {
                m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
                return false;
            }
            if (m_DownloadingError != null)
                Debug.LogError(m_DownloadingError);
            return m_DownloadingError == null;
        }

        public override bool IsDone()
        {
            if (m_Request == null && m_DownloadingError != null)
                return true;
            return m_Request != null && m_Request.isDone;
        }
    }

    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
    {
        public AssetBundleLoadManifestOperation(string bundleName, string assetName)
            : base(bundleName, assetName, typeof(AssetBundleManifest))
        {
        }

        public override bool Update()
        {
            base.Update();
            if (m_Request != null && m_Request.isDone)
            {
                AssetBundleManager.SetManifest(GetAsset<AssetBundleManifest>());
                return false;
            }
            return m_DownloadingError == null;
        }
    }

    /// <summary>Loads a scene from its bundle and tells the listener how it goes.</summary>
    public class AssetBundleLoadLevelOperation : AssetBundleLoadOperation
    {
        protected string m_AssetBundleName;
        protected string m_LevelName;
        protected bool m_IsAdditive;
        protected string m_DownloadingError;
        protected AsyncOperation m_Request;
        protected AsyncOperationListener m_Listener;
        bool m_Reported;

        public AssetBundleLoadLevelOperation(string assetbundleName, string levelName, bool isAdditive, AsyncOperationListener listener)
        {
            m_AssetBundleName = assetbundleName;
            m_LevelName = levelName;
            m_IsAdditive = isAdditive;
            m_Listener = listener;
            if (m_Listener != null)
                m_Listener.OnStart();
        }

        public override bool Update()
        {
            if (m_Request == null && m_DownloadingError == null)
            {
                LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
                if (bundle != null)
                    m_Request = SceneManager.LoadSceneAsync(m_LevelName, m_IsAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
            }

            if (m_Listener != null && !m_Reported)
            {
                if (m_DownloadingError != null)
                {
                    m_Reported = true;
                    Debug.LogError(m_DownloadingError);
                    m_Listener.OnFailed(m_DownloadingError);
                }
                else if (m_Request != null)
                {
                    m_Listener.OnLoading(m_Request.progress);
                    if (m_Request.isDone)
                    {
                        m_Reported = true;
                        m_Listener.OnFinish();
                    }
                }
            }
            return !IsDone();
        }

        public override bool IsDone()
        {
            if (m_Request == null && m_DownloadingError != null)
                return true;
            return m_Request != null && m_Request.isDone;
        }
    }
}
