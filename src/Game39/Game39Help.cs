/*
 * Builds the Game39 help screen: one page per tab is made from prefabItem under the grid, and
 * UICenterOnChild centers one page at a time. Tabs, the wrapping left and right buttons and
 * dragging all change the centered page. onCentered then syncs the tab sprites, loads the centered
 * page and clears the others. Each page is named by its index ("00", "01", ...), and the handlers
 * parse that name back to an index. Page 2 hosts the Game39Info child. The screen stays hidden
 * until the public help bundle loads and supplies the background and title.
 */
using UnityEngine;

namespace Game39
{
    public class Game39Help : MonoBehaviour
    {

        public delegate void VoidDelegate();

        public UISprite[] tabs;
        public UIGrid grid;
        public UICenterOnChild center;
        public GameObject btnLeft;
        public GameObject btnRight;
        public GameObject btnClose;
        public GameObject prefabItem;
        public UITexture mask;
        public UITexture background;

        public UIEventListener.VoidDelegate onClickRight;
        public UIEventListener.VoidDelegate onClickLeft;
        public UIEventListener.VoidDelegate onClickClose;
        public Game39Info m_Info;

        public Game39Help.VoidDelegate onClickSound;
        /// <summary>
        /// Only set in onPublicBundleLoaded; onCentered passes it to GameHelpTitle.setTitle.
        /// </summary>
        UILabel m_txtTitle;


        Public.GameHelpBundle resourceBundle;

        /// <summary>
        /// Wires the callbacks, builds the pages and hides the object, then asks BundleLoader for
        /// the help bundle. Without a grid, the method stops after wiring the buttons.
        /// </summary>
        protected virtual void Start()
        {
            if (center != null)
            {
                center.onCenter = onCentered;
                center.nextPageThreshold = 200f;
            }

            if (btnLeft != null)
                UIEventListener.Get(btnLeft).onClick = clickLeft;

            if (btnRight != null)
                UIEventListener.Get(btnRight).onClick = clickRight;

            if (btnClose != null)
                UIEventListener.Get(btnClose).onClick = clickClose;

            if (grid == null)
                return;

            for (int i = 0; i < tabs.Length; i++)
            {
                // Tab 0 starts with the selected sprite, matching page 0, which is centered below.
                tabs[i].spriteName = (i == 0) ? "tab01" : "tab00";
                UIEventListener.Get(tabs[i].gameObject).onClick = clickTab;

                GameObject newObj = GameObject.Instantiate(prefabItem) as GameObject;
                if (newObj == null)
                    continue;
                newObj.transform.parent = grid.transform;
                newObj.transform.localScale = Vector3.one;
                newObj.transform.localPosition = Vector3.zero;
                // "D2" pads the index to two digits, so page 2 is named "02"; the handlers'
                // int.TryParse reads it back as 2.
                newObj.name = i.ToString("D2");
                // The child named "Info" is moved into page 2 and raised 30 units. clickLeft and
                // clickRight repeat this move when they land on page 2.
                if (i == 2)
                {
                    m_Info = this.gameObject.transform.Find("Info").gameObject.GetComponent<Game39Info>();
                    m_Info.transform.parent = newObj.transform;
                    m_Info.transform.localPosition = new Vector3(0f, 30.0f, 0.0f);
                    m_Info.Init();
                    
                }

            }

            grid.repositionNow = true;

            // Centering page 0 lets onCentered mark its tab and load its content.
            if (grid.transform.childCount > 0)
                center.CenterOn(grid.transform.GetChild(0));

            if (mask != null)
                mask.mainTexture = XMain.instance.blackTexture;

            // Hidden until onPublicBundleLoaded succeeds and shows it again.
            this.gameObject.SetActive(false);


            Public.BundleLoader.Create("PublicGameHelpBundle", onPublicBundleLoaded, true, false);


        }


        /// <summary>
        /// Clears every page item and unregisters the bundle callback, so the loader does not call
        /// back into a destroyed screen.
        /// </summary>
        void OnDestroy()
        {
            for (int i = 0; i < tabs.Length; i++)
            {
                if (i >= grid.transform.childCount)
                    continue;

                Public.GameHelpItem item = grid.transform.GetChild(i).GetComponent<Public.GameHelpItem>();
                if (item == null)
                    continue;

                item.Clear();
            }
            Public.BundleLoader.ClearCallback(onPublicBundleLoaded);
        }

        /// <summary>
        /// Ignores objects whose name is not a number. Otherwise only the page whose index matches
        /// is loaded and titled, and every other page is cleared.
        /// </summary>
        private void onCentered(GameObject go)
        {
            if (go == null)
                return;
            if (grid == null)
                return;

            int selectIndex;
            if (!int.TryParse(go.name, out selectIndex))
                return;

            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i].spriteName = (i == selectIndex) ? "tab01" : "tab00";
                if (i >= grid.transform.childCount)
                    continue;

                Public.GameHelpItem item = grid.transform.GetChild(i).GetComponent<Public.GameHelpItem>();
                if (item == null)
                    continue;
                if (i == selectIndex)
                {

                    item.StartLoading();
                    // Title key is this object's name plus the page name with "(Clone)" removed;
                    // for example "Help(Clone)" centered on "01" gives "Help01".
                    string titlestr = this.name + go.name;
                    titlestr = titlestr.Replace("(Clone)", string.Empty);

                    Public.GameHelpTitle.setTitle(titlestr, m_txtTitle);
                }
                else
                    item.Clear();
            }
        }

        /// <summary>
        /// Finds which tab was clicked and centers the page with the same index, if that page
        /// exists.
        /// </summary>
        private void clickTab(GameObject go)
        {
            if (center == null)
                return;

            if (grid == null)
                return;

            for (int i = 0; i < tabs.Length; i++)
            {
                if (tabs[i].gameObject == go)
                {
                    if (i < grid.transform.childCount)
                    {
                        center.CenterOn(grid.transform.GetChild(i));
                        break;
                    }
                }
            }
        }

        private void clickLeft(GameObject go)
        {
            if (center == null)
                return;

            if (grid == null)
                return;

            GameObject orgSel = center.centeredObject;
            if (orgSel == null)
                return;

            int selectIndex;
            if (!int.TryParse(orgSel.name, out selectIndex))
                return;

            // Wraps from the first page to the last; with 3 tabs, index 0 goes to 2.
            int nextIndex = selectIndex - 1;
            if (nextIndex < 0)
                nextIndex = tabs.Length - 1;

            if (nextIndex >= tabs.Length || nextIndex < 0)
                return;

            if (nextIndex >= grid.transform.childCount || nextIndex < 0)
                return;

            center.CenterOn(grid.transform.GetChild(nextIndex));
            if (onClickLeft != null)
                onClickLeft(go);

            // On page 2 the Info object is reattached there and shown; on any other page it is
            // hidden.
            if (nextIndex == 2)
            {
                m_Info.transform.parent = grid.transform.GetChild(nextIndex).transform;
                m_Info.transform.localPosition = new Vector3(0f, 30.0f, 0.0f);
                m_Info.InfoIsActive(true);
            }
            else
            {
                m_Info.InfoIsActive(false);
            }

            if (onClickSound != null)
                onClickSound();
            // m_Info gets every left or right click, whichever page is now centered.
            m_Info.OnButtonClick(go);


        }

        private void clickRight(GameObject go)
        {
            if (center == null)
                return;

            if (grid == null)
                return;

            GameObject orgSel = center.centeredObject;
            if (orgSel == null)
                return;

            int selectIndex;
            if (!int.TryParse(orgSel.name, out selectIndex))
                return;

            // Wraps from the last page back to 0; with 3 tabs, index 2 goes to 0.
            int nextIndex = selectIndex + 1;
            if (nextIndex >= tabs.Length)
                nextIndex = 0;

            if (nextIndex >= tabs.Length || nextIndex < 0)
                return;

            if (nextIndex >= grid.transform.childCount || nextIndex < 0)
                return;

            center.CenterOn(grid.transform.GetChild(nextIndex));
            if (onClickRight != null)
                onClickRight(go);

            if (nextIndex == 2)
            {
                m_Info.transform.parent = grid.transform.GetChild(nextIndex).transform;
                m_Info.transform.localPosition = new Vector3(0f, 30.0f, 0.0f);
                m_Info.InfoIsActive(true);
            }
            else
            {
                m_Info.InfoIsActive(false);
            }

            if (onClickSound != null)
                onClickSound();
            m_Info.OnButtonClick(go);

        }

        /// <summary>
        /// Plays the close sound and runs both callbacks before destroying the screen. Destroy
        /// takes effect at the end of the frame, so the Delete call below still receives this
        /// gameObject.
        /// </summary>
        public void clickClose(GameObject go)
        {
            SoundManager.GetInstance.CloseInfoSoundPlay();
            if (onClickClose != null)
                onClickClose(go);

            if (onClickSound != null)
                onClickSound();

            Destroy(this.gameObject);
            Public.BundleLoader.Delete(this.gameObject);
        }

        /// <summary>
        /// If the loaded object has no GameHelpBundle, it is destroyed and the help screen closes
        /// itself.
        /// </summary>
        private void onPublicBundleLoaded(GameObject go)
        {
            if (go == null)
                return;

            try
            {
                resourceBundle = go.GetComponent<Public.GameHelpBundle>();
                if (resourceBundle == null)
                {
                    Destroy(go);
                    clickClose(btnClose);
                    return;
                }
                go.transform.parent = this.transform;

                background.mainTexture = resourceBundle.bgTexture;
                m_txtTitle = go.GetComponent<UILabel>();
                // The title is the current game's name followed by the fixed help suffix, and the
                // label resizes to fit it.
                m_txtTitle.text = Utility.RentetiaUtility.GetGameName(XMain.instance.getCurrentGameIndex())+"-遊戲說明";
                m_txtTitle.overflowMethod = UILabel.Overflow.ResizeFreely;
                m_txtTitle.transform.localPosition = new Vector3(0f, 214f);

                this.gameObject.SetActive(true);
            }
            catch
            {
                DestroyImmediate(go);
            }

        }
    }
}
