/*
 * Awake initialises the utility library. Unless RentetiaUtility.m_UseStorePoint is set, it also
 * initialises the RentetiaAppsFlyerConter singleton.
 */
using UnityEngine;
using Firebase;
using Obravo.UtilityLib;

namespace Public
{
    public class LibraryInitializer : MonoBehaviour
	{
		public FirebaseApp FirebaseInstance { get; private set; }

		private void Awake()
		{
            UtilityLibrary.Initialized();

            if (!Utility.RentetiaUtility.m_UseStorePoint)
            {
                RentetiaAppsFlyerConter.Instance.init();
            }
		}
	}
}
