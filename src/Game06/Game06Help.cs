/*
 * Runs a paged help screen. A UIGrid holds the pages, UICenterOnChild snaps one page into view,
 * and a row of tab sprites marks the current page. Start wires the tab, arrow and close buttons,
 * marks tab 0 and centers the first page. Whenever a page is centered, onCentered reads its index
 * from the child's name. It then highlights the matching tab, tells that page's GameHelpItem to
 * load and clears the other items. The arrow buttons step through pages and wrap at either end.
 * Close plays a sound, runs the optional callback and destroys the screen.
 */
using Public;
using UnityEngine;

namespace Game06
{
    /// <summary>
    /// 遊戲教學頁
    /// </summary>
    public class Game06Help : MonoBehaviour
    {
        public UISprite[]              tabs;
        public UIGrid                  grid;
        public UICenterOnChild         center;
        public GameObject              btnLeft;
        public GameObject              btnRight;
        public GameObject              btnClose;
        public GameObject              prefabItem;
        public UITexture               mask;
        public UIEventListener.VoidDelegate onClickRight;
        public UIEventListener.VoidDelegate onClickLeft;
        public UIEventListener.VoidDelegate onClickClose;
        public AudioClip[]             Sounds;

        void Start()
        {
            if (this.center != null)
            {
                this.center.onCenter           = onCentered;
                // In NGUI, a drag longer than this threshold moves to the next or previous page
                // instead of snapping back to the current one.
                this.center.nextPageThreshold = 200;
            }

            if (this.btnLeft != null) {
                UIEventListener.Get(this.btnLeft).onClick = this.clickLeft;
            }

            if (this.btnRight != null) {
                UIEventListener.Get(this.btnRight).onClick = this.clickRight;
            }

            if (this.btnClose != null) {
                UIEventListener.Get(this.btnClose).onClick = this.clickClose;
            }

            // With no grid, setup stops here, so the tabs are not wired and the mask texture is
            // not set either.
            if (grid == null) return;
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i].spriteName = (i == 0) ? "tab01" : "tab00";
                UIEventListener.Get(tabs[i].gameObject).onClick = this.clickTab;
            }
            // This asks the grid to lay out its children before the first child is centered.
            grid.repositionNow = true;
            if (grid.transform.childCount > 0)
            {
                center.CenterOn(grid.transform.GetChild(0));
            }

            if (this.mask != null) {
                this.mask.mainTexture = XMain.instance.blackTexture;
            }
        }

        void OnDestroy()
        {
            for (int i = 0; i < tabs.Length; i++)
            {
                // A tab with no matching page child is skipped, so a tabs array longer than the
                // grid's child list is tolerated.
                if (i >= grid.transform.childCount) continue;

                GameHelpItem item = grid.transform.GetChild(i).GetComponent<GameHelpItem>();
                if (item == null) continue;
                item.Clear();
            }
        }

        void onCentered(GameObject go)
        {
            if (go == null) return;
            if (grid == null) return;

            int index = 0;
            // Page children must be named with their integer index, such as "0" or "1". The tab
            // index i is matched against this parsed value. For any other name the method returns
            // without changing anything.
            if (!int.TryParse(go.name, out index)) return;

            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i].spriteName = (i == index) ? "tab01" : "tab00";
                if (i >= grid.transform.childCount) continue;

                GameHelpItem item = grid.transform.GetChild(i).GetComponent<GameHelpItem>();
                if (item == null) continue;
                // Only the centered page loads; every other page is cleared, so at most one page
                // holds loaded content.
                if (i == index)
                {
                    item.StartLoading();
                }
                else
                {
                    item.Clear();
                }
            }
        }

        void clickTab(GameObject go)
        {
			// Sounds[0] plays before any null check, so every tab click makes a sound even when
			// paging cannot happen.
			AudioSource source = SoundPlayer.PlaySound(this.Sounds[0]);
            if (center == null) return;
            if (grid == null) return;

            for (int i = 0; i < tabs.Length; i++)
            {
                if (tabs[i].gameObject == go)
                {
                    // A tab with no matching page does nothing, and the loop still ends because
                    // only one tab can match the clicked object.
                    if (i >= grid.transform.childCount) continue;
                    center.CenterOn(grid.transform.GetChild(i));
                    break;
                }
            }
        }

        void clickLeft(GameObject go)
        {
			SoundPlayer.PlaySound(this.Sounds[0]);
            if (center == null) return;
            if (grid == null) return;
            GameObject obj = center.centeredObject;
            if (obj == null) return;

            int index = 0;
            if (!int.TryParse(obj.name, out index)) return;

            index--;
            // Moving left from page 0 wraps to the last tab. Example: with 3 tabs, index 0 becomes
            // -1 and then 2. With an empty tabs array the value stays -1 and the next check
            // returns.
            if (index < 0) index = tabs.Length - 1;
            if (index >= tabs.Length || index < 0) return;
            if (index >= grid.transform.childCount || index < 0) return;
            center.CenterOn(grid.transform.GetChild(index));

            // The left callback runs only after a successful move; every early return above skips
            // it.
            if (this.onClickLeft != null) {
                this.onClickLeft(go);
            }


        }

        void clickRight(GameObject go)
        {
			AudioSource source = SoundPlayer.PlaySound(this.Sounds[0]);
            if (center == null) return;
            if (grid == null) return;
            GameObject obj = center.centeredObject;
            if (obj == null) return;

            int index = 0;
            if (!int.TryParse(obj.name, out index)) return;

            index++;
            // Moving right from the last page wraps to 0. Example: with 3 tabs, index 2 becomes 3
            // and then 0.
            if (index >= tabs.Length) index = 0;
            if (index >= tabs.Length || index < 0) return;
            if (index >= grid.transform.childCount || index < 0) return;
            center.CenterOn(grid.transform.GetChild(index));

            if (this.onClickRight != null) {
                this.onClickRight(go);
            }
        }

        public void clickClose(GameObject go)
        {
			// Sounds[1] is the close sound; the tab and arrow buttons use Sounds[0].
			AudioSource source = SoundPlayer.PlaySound(this.Sounds[1]);
            if (this.onClickClose != null) {
                this.onClickClose(go);
            }
            // Unity delays Destroy until the end of the frame, so gameObject is still a valid
            // reference when BundleLoader.Delete receives it on the next line.
            GameObject.Destroy(this.gameObject);
            BundleLoader.Delete(this.gameObject);
        }
    }
}
