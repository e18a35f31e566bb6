/*
 * Loads scene asset bundles from local device storage through AssetBundleManager, tracking the one
 * most recently requested scene bundle. Init must finish before LoadScene, because it sets the
 * source location and loads the manifest. LoadScene unloads the previously tracked scene bundle,
 * loads the new level non-additively, and unloads the bundle again if the manager reports an error
 * for it.
 */
using AssetBundles;
using System;
using System.Collections;
using UnityEngine;

namespace Public
{
	public class AssetBundleLoader : MonoBehaviour
	{
        private string mLoadedsceneAssetBundle;

        public IEnumerator Init()
        {
			yield return StartCoroutine(Initialize());
        }

		public IEnumerator LoadScene(string sceneAssetBundle,string levelName, AsyncOperationListener listener = null)
		{
            // Lowercased so the name matches what is tracked and later unloaded.
            sceneAssetBundle = sceneAssetBundle.ToLower ();

            // 移除舊背景
            if (!string.IsNullOrEmpty(mLoadedsceneAssetBundle))
            {
                AssetBundleManager.UnloadAssetBundle(mLoadedsceneAssetBundle);
            }
            // Recorded before loading, so it is set even when the load fails.
            mLoadedsceneAssetBundle = sceneAssetBundle;
            yield return StartCoroutine(InitializeLevelAsync(sceneAssetBundle, levelName, false, listener));
		}

		private void InitializeSourceURL(){
            AssetBundleManager.SetSourceAssetBundleURL("file:////sdcard/.RentetiaGame/uData/");
		}

		// Initialize the downloading url and AssetBundleManifest object.
		protected IEnumerator Initialize()
		{
			// Keeps the loader alive through the non-additive scene loads it starts, which would
			// otherwise destroy it while its coroutines run.
			DontDestroyOnLoad(gameObject);

			InitializeSourceURL();

			// Initialize AssetBundleManifest which loads the AssetBundleManifest object.
			var request = AssetBundleManager.Initialize();
			// A null request means there is nothing to wait for.
			if (request != null)
				yield return StartCoroutine(request);
		}

		protected IEnumerator InitializeLevelAsync(string sceneAssetBundle,string levelName, bool isAdditive, AsyncOperationListener listener = null)
		{
			AssetBundleLoadOperation request = AssetBundleManager.LoadLevelAsync(sceneAssetBundle, levelName, isAdditive, listener);
			if (request != null)
			{
				yield return StartCoroutine(request);
			}
            // if loading failed, ensure AssetBundle unloaded
            if (!String.IsNullOrEmpty(AssetBundleManager.getError(sceneAssetBundle)))
            {
                AssetBundleManager.UnloadAssetBundle(sceneAssetBundle);
            }

        }
	}

	/// <summary>
	/// Passed through to LoadLevelAsync; every callback defaults to a no-op, so subclasses override
	/// only what they need.
	/// </summary>
	public abstract class AsyncOperationListener
	{
		public virtual void OnStart() {}
		public virtual void OnLoading(float progress) {}
		public virtual void OnFinish() {}
		public virtual void OnFailed(string error)  {}
	}
}
