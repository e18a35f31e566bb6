/*
 * Runs the character creation panel: nickname, gender, referrer, activation code and a default
 * photo. Start loads a photo bundle, and its callback fills a grid with one clickable item per
 * texture; the picked texture becomes XMain.instance.imagePicker.defaultPhoto. ShowCreatePanel
 * prepares the fields and, when a red code is stored in PlayerPrefs, sends it at once and hides
 * the panel. onClickCreate sends the gender and three length-prefixed text fields, then returns to
 * character selection.
 */
namespace Login
{
    using System;
    using System.Text;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class solroTixCreateChar : MonoBehaviour
    {
        public GameObject createContainer;
        public UIInput inputNickName;
        public UIInput inputActiveCode;
        public UIInput inputReferrer;
        public GameObject checkBoy;
        public GameObject checkGirl;
        public GameObject iconBoy;
        public GameObject iconGirl;

        // solroTix
        public GameObject sexFrameOld;
        public GameObject sexFrameNew;

        public UIGrid photoGrid;
        public GameObject photoPrefab;
        public GameObject Content4IOS;

        private void Start()
        {
            UIEventListener.Get(iconBoy).onClick = onClickBoy;
            UIEventListener.Get(iconGirl).onClick = onClickGirl;

            // photo
            bool gogogo = Public.BundleLoader.Create("PublicDefaultPhotos", onDefaultPhotoLoaded, true);
        }

        private void OnEnable()
        {                                                       // 開啟創角頁時會重設以下角色創角欄位

            // Runs on every enable: unlocks and clears the referrer field, then fills and locks it
            // again when LoginMainProcess.referral holds a value, so a given referral cannot be
            // edited.
            inputReferrer.GetComponent<BoxCollider>().enabled = true;
            inputReferrer.value = string.Empty;
            inputReferrer.transform.GetChild(0).GetComponent<UILabel>().text = "請輸入角色暱稱";      //已推薦後不可再改，但暱稱需能清掉txt

            if (!string.IsNullOrEmpty(LoginMainProcess.referral))
            {
                inputReferrer.value = LoginMainProcess.referral;
                inputReferrer.transform.GetChild(0).GetComponent<UILabel>().text = LoginMainProcess.referral;
                inputReferrer.GetComponent<BoxCollider>().enabled = false;
            }
        }

        private void onDefaultPhotoLoaded(GameObject go)
        {
            if (go == null)
            {
                return;
            }

            Public.DefaultPhotos dpScrpit = go.GetComponent<Public.DefaultPhotos>();
            if (dpScrpit == null)
            {
                // Without a DefaultPhotos component the loaded object is destroyed and the grid is
                // left as it was.
                DestroyImmediate(go);

                return;
            }

            // One photoPrefab instance per photo goes under the grid; child 0 of the prefab must
            // hold the UITexture and child 1 the selection mark that onClickPhoto toggles.
            for (int i = 0; i < dpScrpit.photos.Length; ++i)
            {
                var temp = Instantiate(photoPrefab) as GameObject;
                if (temp == null)
                {
                    continue;
                }

                temp.SetActive(true);
                temp.transform.parent = photoGrid.transform;
                temp.transform.localScale = Vector3.one;
                temp.transform.localPosition = Vector3.zero;

                var texture = temp.transform.GetChild(0).GetComponent<UITexture>();
                if (texture == null)
                {
                    continue;
                }

                texture.mainTexture = dpScrpit.photos[i];
                temp.name = dpScrpit.photos[i].name;
            }

            // Click handlers go on every grid child, including any that were already there before
            // this call.
            for (int i = 0; i < photoGrid.transform.childCount; ++i)
            {
                UIEventListener.Get(photoGrid.transform.GetChild(i).gameObject).onClick = onClickPhoto;
            }

            photoGrid.repositionNow = true;
            photoGrid.transform.parent.GetComponent<UIScrollView>().verticalScrollBar.value = 0f;     //scrollbar初始值回到頂端(0.5預設會在中間)
            photoGrid.transform.parent.GetComponent<UIScrollView>().verticalScrollBar.ForceUpdate();  //檢查警戒值
            // Selects the first grid child so a default photo is set even if the player never taps
            // one; this needs at least one child in the grid.
            onClickPhoto(photoGrid.transform.GetChild(0).gameObject);
            DestroyImmediate(go);
        }

        private void onClickBoy(GameObject go)
        {
            checkBoy.SetActive(true);
            checkGirl.SetActive(false);
        }

        private void onClickGirl(GameObject go)
        {
            checkBoy.SetActive(false);
            checkGirl.SetActive(true);
        }

        private void onClickPhoto(GameObject go)
        {
            for (int i = 0; i < photoGrid.transform.childCount; ++i)
            {
                // Only the clicked item shows its mark, and its texture becomes the default photo;
                // all other marks are hidden.
                bool magicBoolean = photoGrid.transform.GetChild(i).gameObject.Equals(go);
                photoGrid.transform.GetChild(i).GetChild(1).gameObject.SetActive(magicBoolean);
                if (magicBoolean)
                {
                    XMain.instance.imagePicker.defaultPhoto =
                        photoGrid.transform.GetChild(i).GetChild(0).GetComponent<UITexture>().mainTexture as Texture2D;
                }
            }
        }

        public void ShowCreatePanel()
        {
            // Does nothing once XMain is being destroyed or no login object exists.
            if (XMain.isDestroy || XMain.instance.login == null)
            {
                return;
            }

            // Hides the other login panels before this one is shown.
            XMain.instance.login.HideAll();

            if (gameObject != null)
            {
                gameObject.SetActive(true);
            }
            if (createContainer != null)
            {
                createContainer.SetActive(true);
            }

            if (inputActiveCode != null)
            {
                // The activation code field takes input only when has300point is true; otherwise
                // its label is set to a fixed unavailable text.
                inputActiveCode.GetComponent<Collider>().enabled = XMain.instance.login.has300point;
            }

            if (inputActiveCode != null)
            {
                if (!XMain.instance.login.has300point)
                {
                    UILabel lbl = inputActiveCode.transform.GetChild(0).GetComponent<UILabel>();
                    if (lbl != null)
                    {
                        lbl.text = "無法使用";
                    }
                }
            }

            if (Content4IOS != null)
            {
                Content4IOS.SetActive(false);
            }

            sexFrameOld.SetActive(false);
            sexFrameNew.SetActive(true);

            // A stored red code is sent without manual entry: header, length, then UTF-16 bytes,
            // e.g. 'AB' gives 4 bytes and a length field of 4.
            if (PlayerPrefs.HasKey("FirstInstallSourceRedCode"))
            {
                string redCode = PlayerPrefs.GetString("FirstInstallSourceRedCode");
                if (!string.IsNullOrEmpty(redCode))
                {
                    byte[] redCodeByte = Encoding.Unicode.GetBytes(redCode);
                    byte[] redCodeLength = ByteHelper.converter.IntToBytes(redCodeByte.Length);

                    byte[] send = ByteHelper.converter.Concat(new[]
                    {
                        new byte[] { 0, 240, 4 },
                        redCodeLength,
                        redCodeByte
                    });
                    if (XMain.instance.send(send))
                    {
                        // Only after a successful send does the panel hide itself, store itself in
                        // LoginMainProcess.createCharObject and show a 60-second spinner.
                        gameObject.SetActive(false);
                        LoginMainProcess.createCharObject = gameObject;
                        XMain.instance.ShowLoading(null, 60);
                    }
                }
            }
        }

        public void onClickCreate()
        {
            if (XMain.isDestroy || XMain.instance.login == null)
            {
                return;
            }

            // 嚴格檢查角色暱稱。
            if (!Utility.RentetiaUtility.isPlayerNameValid(inputNickName.value))
                return;

            int nGender;
            // Gender follows the boy mark alone: male only when checkBoy is active, so with
            // neither mark active the value is female.
            if (checkBoy.activeSelf)
            {
                nGender = (int)Sex.SEX_MALE;
            }
            else
            {
                nGender = (int)Sex.SEX_FEMALE;
            }

            // All three text fields use Encoding.Unicode, two bytes per UTF-16 code unit; e.g. the
            // nickname 'Ann' gives 6 bytes and a length field of 6.
            byte[] utf8PlayerName = Encoding.Unicode.GetBytes(inputNickName.value);
            byte[] send = new byte[] { 0, 240, 22, (byte)nGender };
            byte[] nPlayerNameLength = ByteHelper.converter.IntToBytes(utf8PlayerName.Length);

            byte[] utf8Referrer = Encoding.Unicode.GetBytes(inputReferrer.value);
            byte[] nReferrerLength = ByteHelper.converter.IntToBytes(utf8Referrer.Length);

            byte[] utf8ActiveCode = Encoding.Unicode.GetBytes(inputActiveCode.value);
            byte[] nActiveCode = ByteHelper.converter.IntToBytes(utf8ActiveCode.Length);

            // Layout: header with the gender byte, then length and bytes for nickname, referrer
            // and activation code in that order; an empty field still sends its zero length.
            byte[] data = ByteHelper.converter.Concat(new[] { send, nPlayerNameLength, utf8PlayerName, nReferrerLength, utf8Referrer, nActiveCode, utf8ActiveCode });


            if (XMain.instance.send(data))
            {
                // After a successful send only: sets the TeachMgr creation flag, returns to
                // character selection and shows the spinner with a timeout argument of 0.
                Utility.TeachMgr.isCreateChar = true;

                XMain.instance.login.ShowSolrotixSelectCharacterPanel();

                XMain.instance.ShowLoading(null, 0);
            }
        }
	}
}
