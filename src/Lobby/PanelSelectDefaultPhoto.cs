/*
 * Lets the player choose one of the bundled default avatars and upload it as their photo. Start
 * loads the photo bundle asynchronously, and its callback fills the grid with one item per texture
 * and wires each item's click. A click marks that item and enables the confirm button. Confirming
 * passes the chosen texture to the image picker for upload, and confirm and cancel both close the
 * dialog by destroying its parent object.
 */
using UnityEngine;
using Public;

namespace Lobby
{
    public class PanelSelectDefaultPhoto : MonoBehaviour
    {
        public UIGrid photoGrid;
        public GameObject photoPrefab;
        public GameObject btnSure;
        public GameObject btnCancel;
        UITexture selectPhoto = null;
        void Start()
        {
            UIEventListener.Get(btnSure).onClick = onClickSure;
            UIEventListener.Get(btnCancel).onClick = onClickCancel;
            // Confirm stays disabled until onClickPhoto records a selection.
            btnSure.GetComponent<UIButton>().isEnabled = false;
            //載入預設頭像
            var b = BundleLoader.Create("PublicDefaultPhotos", onDefaultPhotoLoaded, true);
        }
        void onClickPhoto(GameObject go)
        {
            for (int i = 0; i < photoGrid.transform.childCount; ++i)
            {
                // Each grid item has its selection marker at child 1 and its texture at child 0;
                // only the clicked item's marker stays shown.
                bool check = photoGrid.transform.GetChild(i).gameObject.Equals(go);
                photoGrid.transform.GetChild(i).GetChild(1).gameObject.SetActive(check);
                if (check)
                {
                    btnSure.GetComponent<UIButton>().isEnabled = true;
                    selectPhoto = photoGrid.transform.GetChild(i).GetChild(0).GetComponent<UITexture>();
                }
            }
        }
        void onDefaultPhotoLoaded(GameObject go)
        {
            // A null result adds nothing, and a loaded object without DefaultPhotos is destroyed
            // without adding items.
            if (go == null) return;
            DefaultPhotos photos = go.GetComponent<DefaultPhotos>();
            if (photos == null)
            {
                GameObject.DestroyImmediate(go as Object);
                return;
            }
            for (int i = 0; i < photos.photos.Length; ++i)
            {
                GameObject item = GameObject.Instantiate(photoPrefab) as GameObject;
                if (item == null) continue;
                item.SetActive(true);
                item.transform.parent = photoGrid.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                UITexture utex = item.transform.GetChild(0).GetComponent<UITexture>();
                if (utex == null) continue;
                // The item is named after its texture.
                utex.mainTexture = photos.photos[i];
                item.name = photos.photos[i].name;
            }
            for (int i = 0; i < photoGrid.transform.childCount; ++i)
            {
                // Click handlers are wired on every grid child, including any child that was there
                // before the bundle loaded.
                UIEventListener.Get(photoGrid.transform.GetChild(i).gameObject).onClick = onClickPhoto;
            }
            photoGrid.repositionNow = true;
            // Resets the parent scroll view's vertical bar to the top after the new items are
            // added.
            photoGrid.transform.parent.GetComponent<UIScrollView>().verticalScrollBar.value = 0;
            photoGrid.transform.parent.GetComponent<UIScrollView>().verticalScrollBar.ForceUpdate();
            // Deactivating and reactivating this object re-runs OnDisable and OnEnable on it and
            // its children now that the grid is filled.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
            // The loaded bundle object is destroyed only after its textures have been assigned to
            // the grid items.
            GameObject.DestroyImmediate(go as Object);
        }
        void onClickSure(GameObject go)
        {
            if (selectPhoto != null)
            {
                XMain.instance.imagePicker.defaultPhoto = selectPhoto.mainTexture as Texture2D;
                XMain.instance.imagePicker.uploadDefaultPhoto();
            }
            // Closes the dialog whether or not a photo was uploaded.
            onClickCancel(null);
        }
        void onClickCancel(GameObject go)
        {
            // Destroys the parent object, which removes this panel together with the rest of the
            // dialog.
            GameObject.DestroyImmediate(this.gameObject.transform.parent.gameObject);
        }
    }
}
