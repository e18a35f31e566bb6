/*
 * Keeps one CustomStickerResource per file name and returns a new subscription to it on each
 * request, so repeated names share one download and texture. When more than 50 resources are held,
 * each request first disposes and removes every resource that has no subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lobby
{
	public class CustomStickerManager : MonoBehaviour
	{
		private Dictionary<string, CustomStickerResource> mResources = new Dictionary<string, CustomStickerResource>();

		public CustomStickerSubscription SubscribeResource(string stickerFileName)
		{
			// With 51 entries the sweep runs, with 50 it does not; it runs before the requested
			// entry is added.
			if (mResources.Count > 50)
            {
                TryRemoveUselessResource();
            }

			CustomStickerResource resource = null;
			if (!mResources.ContainsKey(stickerFileName))
			{
				resource = new CustomStickerResource(stickerFileName);
                mResources.Add(stickerFileName, resource); 
			}
			resource = mResources[stickerFileName];
            CustomStickerSubscription subscription = resource.Subscribe();
			return subscription;
		}

		private void TryRemoveUselessResource()
		{
			List<string> needRemoveKeys = new List<string>();
			foreach (KeyValuePair<string, CustomStickerResource> kvp in mResources)
			{
				var key = kvp.Key;
				var resource = kvp.Value;
				if(resource.SubscriptionCount == 0)
				{
					resource.Dispose();
					needRemoveKeys.Add(key);
				}
			}

			// Keys are removed after the loop because changing the dictionary while enumerating it
			// throws.
			int i = 0;
			for (int count = needRemoveKeys.Count; i < count; i++)
			{
				mResources.Remove(needRemoveKeys[i]);
			}
		}
	}
}
