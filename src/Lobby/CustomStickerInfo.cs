/*
 * Holds a sticker name and group parsed from a tab-separated line, plus a custom image chosen
 * through FileName. Setting a new file name disposes the old subscription and gets a new one from
 * the chat room's CustomStickerManager. It then starts the download. Listeners see
 * OnTextureChanged(null) then OnLoadingTexture at the switch, and OnTextureChanged with the
 * texture when the load finishes, when QRCodeURL is also filled.
 */
using UnityEngine;
using UniRx;

namespace Lobby
{
	public class CustomStickerInfo : StickerInfo
	{
		public event System.Action OnLoadingTexture;

		public event System.Action<Texture> OnTextureChanged;

        private CustomStickerSubscription   mResource;
		private Texture 					mTexture;
		private string 						mFileName;
		private string						mQRCodeURL;
		private bool 						mIsLoading;

		public CustomStickerInfo(string data)
		{
			// RemoveEmptyEntries drops blank fields, so "a\t\tb" gives name "a" and group "b".
			string[] datas = data.Split (new string[] { "\t" }, System.StringSplitOptions.RemoveEmptyEntries);
			mName = datas[0];
			mGroupName = datas [1];
		}

		public Texture Texture
		{
			get 
			{ 
				if (mResource == null)			return null;
				if (!mResource.IsLoaded)	return null;
                return mResource.StickerTexture;
			}
		}
            
		public string FileName
		{
            get { return mFileName; }
			set 
			{ 
				// Ordinal comparison: assigning the same name again triggers no reload or events.
				if (!string.Equals(mFileName, value, System.StringComparison.Ordinal))
				{
					if (OnTextureChanged != null)
                    {
						OnTextureChanged(null);
                    }

					if (mResource != null)
					{
						mResource.Dispose();
					}

					mFileName   = value;
					mQRCodeURL  = string.Empty;
					mIsLoading  = true;
                    mResource   = ChatRoom.GetCustomStickerManager().SubscribeResource(value);
                    // Hooked before Load so a load that finishes during the call is still handled.
                    mResource.OnLoadedTexture += HandleLoadedTexture;
                    mResource.Load();

					if (OnLoadingTexture != null)
                    {
						OnLoadingTexture();
                    }
				}
			}
		}

		public string QRCodeURL
		{
			get { return mQRCodeURL; }
		}

		public bool IsLoading 
		{
			get { return mIsLoading; }
		}

		public bool IsLoaded 
		{
			get 
			{
                if (mResource == null) return false;
                return mResource.IsLoaded; 
			}
		}

        private void HandleLoadedTexture(CustomStickerSubscription resource)
		{
			// Runs on failure too, since the resource signals completion either way; the texture
			// may then be null.
			mIsLoading  = false;
			mQRCodeURL  = Utility.RentetiaUtility.getQRCodeURL(resource.StickerTexture);
			if (OnTextureChanged != null)
			{
                Texture texture = resource.StickerTexture;
				OnTextureChanged(texture);
			}
		}

		/// <summary>
		/// Disposing the subscription removes it from its resource, letting the manager drop that
		/// resource once none remain.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!mDisposed)
			{
                if (mResource != null)
                {
                    mResource.Dispose();
                    mResource = null;
                }

				mDisposed = true;
			}
		}
	}
}
