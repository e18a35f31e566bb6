/*
 * Keeps at most one open ad page per page type, built from serialized prefabs under the lobby's
 * function panel. OpenAdvertisingPage reuses an open page found by GetExistedPage. Otherwise it
 * instantiates the first prefab carrying component T and subscribes to that page's closing event.
 * OnPageClosing then drops the page from the open list, so the list holds only pages that have not
 * yet closed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Activity
{
	public class AdvertisingPageProvider : MonoBehaviour
	{
		[SerializeField]
		private GameObject[] advertisingPagesPrefab;

		private List<AdvertisingPage> mAdvertisingPages = new List<AdvertisingPage>();

		public T OpenAdvertisingPage<T>() where T : AdvertisingPage
		{
			// Matching uses "as T", so an open page of a subclass of T also satisfies the request.
			T existedPage = this.GetExistedPage<T>();
			if (existedPage != null)
			{
				return existedPage;
			}
			GameObject prefab = this.FindPrefab<T>();
			if (prefab == null)
			{
				return null;
			}
			GameObject pageObject = NGUITools.AddChild(XMain.instance.lobby.functionPanel.gameObject, prefab);
			pageObject.SetActive(true);
			existedPage = pageObject.GetComponent<T>();
			existedPage.OnClosingEvent += new Action<object>(this.OnPageClosing);
			this.mAdvertisingPages.Add(existedPage);
			return existedPage;
		}

		private void OnPageClosing(object sender)
		{
			AdvertisingPage advertisingPage = sender as AdvertisingPage;
			if (advertisingPage != null)
			{
				advertisingPage.OnClosingEvent -= new Action<object>(this.OnPageClosing);
				this.mAdvertisingPages.Remove(advertisingPage);
			}
		}

		public void CloseAllExcept(params AdvertisingPage[] pages)
		{
			// Iterates over a copy because each Close raises OnClosingEvent, and OnPageClosing
			// removes the page from mAdvertisingPages while the loop is still running.
			AdvertisingPage[] openPages = this.mAdvertisingPages.ToArray();
			int i = 0;
			int count = openPages.Length;
			while (i < count)
			{
				AdvertisingPage advertisingPage = openPages[i];
				if (advertisingPage != null && Array.IndexOf<AdvertisingPage>(pages, advertisingPage) < 0)
				{
					advertisingPage.Close();
				}
				i++;
			}
		}

		public T GetExistedPage<T>() where T : AdvertisingPage
		{
			int i = 0;
			int count = this.mAdvertisingPages.Count;
			while (i < count)
			{
				T page = this.mAdvertisingPages[i] as T;
				if (page != null)
				{
					return page;
				}
				i++;
			}
			return null;
		}

		private GameObject FindPrefab<T>() where T : AdvertisingPage
		{
			int i = 0;
			int count = this.advertisingPagesPrefab.Length;
			while (i < count)
			{
				GameObject prefab = this.advertisingPagesPrefab[i];
				if (prefab.GetComponent<T>() != null)
				{
					return prefab;
				}
				i++;
			}
			return null;
		}
	}
}
