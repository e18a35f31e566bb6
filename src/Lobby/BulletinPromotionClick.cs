/*
 * On click, opens url through Application.OpenURL only when RentetiaUtility.m_UseStorePoint is
 * true.
 */
using UnityEngine;
using Utility;

namespace Lobby {
	public class BulletinPromotionClick : MonoBehaviour {
		public string url;
		
		void onBack () {
			
		}
		
		void OnClick () {
			if(RentetiaUtility.m_UseStorePoint)
				Application.OpenURL (url);
		}
	}
}
