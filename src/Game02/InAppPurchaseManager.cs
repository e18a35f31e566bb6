/*
 * Abstract Unity component that declares the purchase page open and close hooks and package
 * processing, all left to subclasses.
 */
using UnityEngine;

namespace Game02
{
    public abstract class InAppPurchaseManager : MonoBehaviour
    {
        /// <summary>
        /// Set in the Unity inspector and shared with subclasses.
        /// </summary>
        [SerializeField] protected GameObject purchasePagePrefab;

        public abstract void OpenPurchasePage();
        public abstract void ClosePurchasePage();
        public abstract void ProcessPackage(byte[] data);
    }
}
