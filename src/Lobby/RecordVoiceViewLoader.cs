/*
 * When the button is clicked, loads the "PanelMicroPhoneInput" bundle and parents the result under
 * viewParent, reset to unit scale at the origin. Clicks are ignored while an instance exists. The
 * instance's destruction is watched so the reference is forgotten. Destroying this component stops
 * watching and destroys the instance.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Lobby
{
	public class RecordVoiceViewLoader : MonoBehaviour
	{
		[SerializeField]
		private UIButton 					openBtn;

		[SerializeField]
		private GameObject 					viewParent;

		private GameObject					mViewObject;
		private System.IDisposable 			mOnDestroyListening;

		private void Awake()
		{
			// Hooked in Awake, so openBtn must be assigned in the inspector before this object
			// wakes.
			EventDelegate.Add (openBtn.onClick, new EventDelegate.Callback (HandleClickOpenBtn));
		}
		private void HandleClickOpenBtn()
		{
			if (mViewObject == null)
			{
				Public.BundleLoader.Create ("PanelMicroPhoneInput", onPanelMicroPhoneInputLoaded, true, false);
			}
		}

		private void onPanelMicroPhoneInputLoaded(GameObject go)
		{
			if(go == null)	return;
			// Passing false keeps local values so the panel takes the parent's space before being
			// reset below.
			go.transform.SetParent (viewParent.transform, false);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			mViewObject = go;
			// When the panel is destroyed elsewhere, the reference is cleared so the next click
			// loads a new one.
			mOnDestroyListening = mViewObject.OnDestroyAsObservable().Subscribe(x => {
				mViewObject = null;
				mOnDestroyListening = null;
			});
		}
		private void OnDestroy()
		{
			if(mOnDestroyListening != null)
			{
				mOnDestroyListening.Dispose();
			}

			if (mViewObject != null)
			{
				Object.Destroy(mViewObject);
			}
		}
	}
}
