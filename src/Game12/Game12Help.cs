/*
 * Builds a paged help panel with one tab sprite and one cloned page item per tab, laid out under a
 * grid and scrolled by a center-on-child component. Tab clicks and the left/right buttons only
 * move the scroller; its onCentered callback then restyles the tabs, starts loading the centered
 * page, clears the others, sets the title and passes the page to the info component. Page indexes
 * travel through object names: each item is named with its two-digit index and parsed back from
 * the centered object. The panel stays hidden until a shared bundle loads and supplies the
 * background and title label, and closing destroys the panel.
 */
using UnityEngine;

namespace Game12
{
    public class Game12Help : MonoBehaviour
    {
        public UISprite[]           tabs;
        public UIGrid               grid;
        public UICenterOnChild      center;
        public GameObject           btnLeft;
		public GameObject			btnRight;
        public GameObject           btnClose;
        public GameObject           prefabItem;
        public UITexture            mask;
        public UITexture            background;
            
        public UIEventListener.VoidDelegate onClickRight;
		public UIEventListener.VoidDelegate onClickLeft;
		public UIEventListener.VoidDelegate onClickClose;

        /// <summary>
        /// Taken from the child named "Info" in Start when a page with index 3 is built; onCentered
        /// reports every centered page to it.
        /// </summary>
        public CInfo m_Info;
        public delegate void VoidDelegate();
        
        public VoidDelegate onClickSound;

        /// <summary>
        /// Assigned in onPublicBundleLoaded from the loaded bundle object; onCentered hands it to
        /// setTitle.
        /// </summary>
        UILabel                     m_txtTitle;
        Public.GameHelpBundle       resourceBundle;
        
        protected virtual void Start()
        {
            if (center != null)
            {
                center.onCenter = onCentered;
                // Drag distance NGUI's centering uses to move on to the neighbouring page.
                center.nextPageThreshold = 200;
            }
            
            if (btnLeft != null)
                UIEventListener.Get(btnLeft).onClick = clickLeft;

            if (btnRight != null)
                UIEventListener.Get(btnRight).onClick = clickRight;

            if (btnClose != null)
                UIEventListener.Get(btnClose).onClick = clickClose;

            // Without a grid no pages are built, and the hide-and-load steps at the end of Start
            // are skipped too.
            if (grid == null)
                return;
            
            for(int i = 0; i < tabs.Length; i++)
            {
                UISprite tab = tabs[i];
                // Tab 0 starts highlighted to match the first page, which is centered below.
                tab.spriteName = i == 0 ? "tab01" : "tab00";
                UIEventListener.Get(tabs[i].gameObject).onClick = clickTab;
                // 生成帮助子页节点
                GameObject item = (GameObject)Instantiate(prefabItem);
                if (item == null)
                    continue;
                
                item.transform.parent               = grid.transform;
                item.transform.localScale           = Vector3.one;
                item.transform.localPosition        = Vector3.zero;
                // Index 3 becomes "03"; int.TryParse in the page handlers reads it back as 3.
                item.name                           = i.ToString("D2");

                // The fourth page hosts the Info object, which is moved under it and initialised
                // once.
                if(i == 3)
                {
                    m_Info = transform.Find("Info").gameObject.GetComponent<CInfo>();
                    m_Info.transform.parent = item.transform;
                    m_Info.initInfo();
                }
            }
            // forc reposition data
            grid.repositionNow = true;
            // 居中滚动到第一的位置
            if (grid.transform.childCount > 0)
                center.CenterOn(grid.transform.GetChild(0));
            // 黑色的背景
            if (mask != null)
                mask.mainTexture = XMain.instance.blackTexture;

            // 先隐藏，公共资源加载完再显示
            gameObject.SetActive(false);
            // onPublicBundleLoaded reactivates the panel once the bundle object arrives.
            Public.BundleLoader.Create("PublicGameHelpBundle", onPublicBundleLoaded, true, false);
        }
        
		/// <summary>
		/// Clears each page item, then removes onPublicBundleLoaded from the loader's callbacks.
		/// </summary>
		void OnDestroy()
		{
			// 清除子页
			for(int i = 0; i < tabs.Length;i++)
			{
				// Bounded by both the tab count and the number of grid children actually built.
				if(i >= grid.transform.childCount)
					break;

				Public.GameHelpItem item = grid.transform.GetChild(i).GetComponent<Public.GameHelpItem>();
				if (item == null)
					continue;

				item.Clear();
			}
            // 清除公共资源回调
            Public.BundleLoader.ClearCallback(onPublicBundleLoaded);
		}

        void onCentered(GameObject go)
        {
            if (go == null)
                return;

            if (grid == null)
                return;

            int index;
            if (!int.TryParse(go.name, out index))
                return;
            // 选项卡统一样式
            for (int i = 0; i < tabs.Length; i++)
            {
                // Exactly one tab, the one at the parsed index, gets the selected sprite.
                tabs[i].spriteName = i == index ? "tab01" : "tab00";
                if (i >= grid.transform.childCount)
                    continue;
                Public.GameHelpItem item = grid.transform.GetChild(i).GetComponent<Public.GameHelpItem>();
                
                if (item == null)
                    continue;
                
                if (i == index)
                {
                    item.StartLoading();
                    // 子页刷新标题
                    string tagName = name + go.name;
                    tagName = tagName.Replace("(Clone)", string.Empty);
                    Public.GameHelpTitle.setTitle(tagName, m_txtTitle);
                }
                else 
                    item.Clear();
            }
            // info
            m_Info.SetPageIndex(go.transform, index);
        }
                
        void clickTab(GameObject go)
        {
            if (center == null)
                return;

            if (grid == null)
                return;

            for (int i = 0; i < tabs.Length; i++)
            {
                // Maps the clicked tab to the page at the same index; a tab without a matching
                // page does nothing.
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
        
        void clickLeft(GameObject go)
        {
            if (center == null)
                return;
            
            if (grid == null)
                return;
            
            GameObject centered = center.centeredObject;
            if (centered == null)
                return;
            
            int curIndex;
            if (!int.TryParse(centered.name, out curIndex))
                return;
            
            int index = curIndex - 1;
			// Wraps from the first page to the last: centered "00" with 4 tabs gives -1, then 3.
			if(index < 0) index = tabs.Length - 1;
            
            // The wrap only covers stepping off the start; these checks reject names parsed
            // outside the tab or page range.
            if (index >= tabs.Length || index < 0)
                return;
            
            if (index >= grid.transform.childCount || index < 0)
                return;
            
            // Centering fires onCentered, which does the restyling; listeners and sound follow.
            center.CenterOn(grid.transform.GetChild(index));
            
			if (onClickLeft != null)
				onClickLeft(go);
            if (onClickSound != null)
                onClickSound();

        }
        
        void clickRight(GameObject go)
        {
            if (center == null)
                return;
            
            if (grid == null)
                return;
            
            GameObject centered = center.centeredObject;
            if (centered == null)
                return;
            
            int curIndex;
            if (!int.TryParse(centered.name, out curIndex))
                return;
            
            int index = curIndex + 1;
			// Wraps from the last page to the first: centered "03" with 4 tabs gives 4, then 0.
			if(index >= tabs.Length) index = 0;
            
            if (index >= tabs.Length || index < 0)
                return;
            
            if (index >= grid.transform.childCount || index < 0)
                return;
            
            center.CenterOn(grid.transform.GetChild(index));
            
			if (onClickRight != null)
				onClickRight(go);
            if (onClickSound != null)
                onClickSound();
        }
        
        public void clickClose(GameObject go)
        {
            if (onClickClose != null)
				onClickClose(go);
            
            if (onClickSound != null )
                onClickSound();
            
            // Unity defers Destroy to the end of the frame, so the next line still gets a live
            // reference.
            Destroy(gameObject);
            Public.BundleLoader.Delete(gameObject);
        }

        void onPublicBundleLoaded(GameObject go)
        {
            if (go == null)
                return;
            
            try
            {
                resourceBundle = go.GetComponent<Public.GameHelpBundle>();
                if (resourceBundle == null)
                {
                    // An object without a GameHelpBundle is discarded and the panel closed through
                    // the same path as the close button.
                    Destroy(go);
                    clickClose(btnClose);
                    return;
                }
                
                // Parenting under the panel means the bundle object is destroyed along with it.
                go.transform.parent = transform;
                // 背景
                background.mainTexture = resourceBundle.bgTexture;
                // 标题
                m_txtTitle = go.GetComponent<UILabel>();
                m_txtTitle.overflowMethod = UILabel.Overflow.ResizeFreely;
                // Places the title label at local (0, 214).
                m_txtTitle.transform.localPosition = new Vector3(0, 214);
                // 显示
                gameObject.SetActive(true);
            }
            catch 
            {
                // Any exception discards the bundle object at once; since activation is the last
                // step in the try, the panel stays hidden.
                DestroyImmediate(go);
            }
        }
    }
}
