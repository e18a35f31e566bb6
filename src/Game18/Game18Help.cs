/*
 * Shows a help panel whose pages sit in a centered grid with one tab per page. Start wires the
 * buttons and makes one page item per tab, named by its two-digit index. It moves this panel's
 * CInfo into page 2, hides the panel and asks BundleLoader for "PublicGameHelpBundle";
 * onPublicBundleLoaded sets the background and the title and shows the panel again. Tab clicks and
 * the arrow buttons re-center the grid, and onCentered reads the centered item's name back as an
 * index to highlight its tab, load that page and clear the rest. m_root is set only in Start's
 * page-2 search, and the arrow and close handlers need it.
 */
using UnityEngine;
using Public;

namespace Game18
{
    public class Game18Help : MonoBehaviour
    {
        #region EditorProperty

        public Game18Main m_root;

        public UISprite[] tabs;

        public UITexture mask;

        public UIGrid grid;

        public UICenterOnChild center;

        public GameObject btnLeft;

        public GameObject btnRight;

        public GameObject btnClose;

        public GameObject prefabItem;

        public UITexture background;

        public UIEventListener.VoidDelegate onClickRight;

        public UIEventListener.VoidDelegate onClickLeft;

        public UIEventListener.VoidDelegate onClickClose;

        #endregion

        #region ProtectedMemberVariables

        public CInfo m_Info;

        #endregion

        #region PrivateMemberVariables

        private UILabel title;

        private GameHelpBundle resourceBundle;

        #endregion

        #region UnityMessageFunction

        private void Start()
        {
            if (center != null)
            {
                center.onCenter = onCentered;
                center.nextPageThreshold = 200;
            }
            if (btnLeft != null)
            {
                UIEventListener.Get(btnLeft).onClick = clickLeft;
            }
            if (btnRight != null)
            {
                UIEventListener.Get(btnRight).onClick = clickRight;
            }
            if (btnClose != null)
            {
                UIEventListener.Get(btnClose).onClick = clickClose;
            }

            if (grid == null)
                return;

            for (int i = 0; i < tabs.Length; ++i)
            {
                // The first tab starts highlighted.
                tabs[i].spriteName = i == 0 ? "tab01" : "tab00";
                UIEventListener.Get(tabs[i].gameObject).onClick = clickTab;

                GameObject newItem = Instantiate(prefabItem);
                if (newItem == null)
                    continue;

                newItem.transform.parent = grid.transform;
                newItem.transform.localScale = Vector3.one;
                newItem.transform.localPosition = Vector3.zero;
                // Page 2 is named "02"; onCentered, clickLeft and clickRight parse these names
                // back into indexes.
                newItem.name = i.ToString("D2");

                if (i == 2) // 족보표
                {
                    // Walks down from the "Game18" object to its Game18Main and to
                    // "GameControlPanel/Info"; if any link is missing, m_root stays unset and the
                    // info isn't moved.
                    var panel = gameObject.GetComponent<UIPanel>();
                    GameObject machine = GameObject.Find("Game18");
                    if (machine != null)
                    {
                        Transform story = machine.transform.Find("Game18Main");
                        if (story != null)
                        {
                            UISprite normalMachinaMother = story.GetComponent<UISprite>();
                            if (normalMachinaMother != null)
                            {
                                m_root = normalMachinaMother.GetComponent<Game18Main>();

                                if (m_root != null)
                                {
                                    Transform ins = story.Find("GameControlPanel/Info");

                                    if (ins != null)
                                    {
                                        UIWidget instructionMotherWidget = ins.GetComponent<UIWidget>();

                                        if (instructionMotherWidget != null)
                                        {
                                            // The CInfo is this panel's own child "info", which
                                            // goes under page 2 and starts up with this panel's
                                            // UIPanel.
                                            m_root.m_Info = transform.Find("info").GetComponent<CInfo>();
                                            if (m_root.m_Info != null)
                                            {
                                                m_root.m_Info.transform.parent = newItem.transform;
                                                m_root.m_Info.initInfo(normalMachinaMother.gameObject, panel);
                                                m_root.m_Info.reSet();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            grid.repositionNow = true;
            if (grid.transform.childCount > 0)
            {
                if (center != null)
                {
                    center.CenterOn(grid.transform.GetChild(0));
                }
            }
            if (mask != null)
            {
                mask.mainTexture = XMain.instance.blackTexture;
            }

            // Stays hidden until the bundle arrives.
            gameObject.SetActive(false);
            BundleLoader.Create("PublicGameHelpBundle", onPublicBundleLoaded, true, false);
        }

        private void OnDestroy()
        {
            for (int i = 0; i < tabs.Length; ++i)
            {
                if (i >= grid.transform.childCount)
                    continue;

                // Clears each page that has a matching grid child.
                GameHelpItem item = grid.transform.GetChild(i).GetComponent<GameHelpItem>();
                if (item == null)
                    continue;

                item.Clear();
            }

            // Removes the load callback, so a load that finishes later doesn't reach this
            // destroyed panel.
            BundleLoader.ClearCallback(onPublicBundleLoaded);
        }

        #endregion

        #region PrivateMemberFunctions

        private void onCentered(GameObject go)
        {
            if (go == null)
                return;
            if (grid == null)
                return;
            int index;
            // Items without a numeric name are ignored.
            if (!int.TryParse(go.name, out index))
                return;
            for (int i = 0; i < tabs.Length; ++i)
            {
                tabs[i].spriteName = i == index ? "tab01" : "tab00";
                if (i >= grid.transform.childCount)
                    continue;
                GameHelpItem item = grid.transform.GetChild(i).GetComponent<GameHelpItem>();
                if (item == null)
                    continue;

                if (i == index)
                {
                    item.StartLoading();
                    // The title key is this object's name plus the page name without "(Clone)";
                    // "Game18Help(Clone)" at page "01" gives "Game18Help01".
                    string keyValue = name + go.name;
                    keyValue = keyValue.Replace("(Clone)", string.Empty);

                    GameHelpTitle.setTitle(keyValue, title);
                }
                else
                {
                    // Only the centered page stays loaded.
                    item.Clear();
                }
            }
        }

        private void clickTab(GameObject go)
        {
            if (center == null)
                return;
            if (grid == null)
                return;

            // Centers the page whose index matches the clicked tab; a tab with no page does
            // nothing.
            for (int tabCount = 0; tabCount < tabs.Length; ++tabCount)
            {
                if (tabs[tabCount].gameObject == go)
                {
                    if (tabCount < grid.transform.childCount)
                    {
                        center.CenterOn(grid.transform.GetChild(tabCount));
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
            GameObject centeredObject = center.centeredObject;
            if (centeredObject == null)
                return;
            int index;
            if (!int.TryParse(centeredObject.name, out index))
                return;
            // Wraps around: with three tabs, going left from 0 gives 2.
            index -= 1;
            if (index < 0)
                index = tabs.Length-1;
            if (index >= tabs.Length || index < 0)
                return;
            if (index >= grid.transform.childCount || index < 0)
                return;

            
            center.CenterOn(grid.transform.GetChild(index));


            if (onClickLeft != null)
            {
                onClickLeft(go);
            }

            // Here the sound plays after centering, and in clickRight it plays before.
            m_root.playSound(18, false);
        }

        private void clickRight(GameObject go)
        {
            if (center == null)
                return;
            if (grid == null)
                return;
            GameObject centeredObject = center.centeredObject;
            if (centeredObject == null)
                return;
            int index;
            if (!int.TryParse(centeredObject.name, out index))
                return;
            index += 1;
            // Wraps around: with three tabs, going right from 2 gives 0.
            if (index >= tabs.Length)
                index = 0;
            if (index >= tabs.Length || index < 0)
                return;
            if (index >= grid.transform.childCount || index < 0)
                return;
            
            m_root.playSound(18, false);

            center.CenterOn(grid.transform.GetChild(index));

            if (onClickRight != null)
            {
                onClickRight(go);
            }
        }

        public void clickClose(GameObject go)
        {
            if (onClickClose != null)
            {
                onClickClose(go);
            }

            // Closes the info UI held by m_root, then destroys this panel and removes it from
            // BundleLoader.
            m_root.m_GameControl.PlaySoundCloseInfo();
            m_root.m_InfoSprite.gameObject.SetActive(false);
            m_root.m_InfoPanel.gameObject.SetActive(false);
            m_root.m_Info.closeSprite();
            Destroy(gameObject);
            BundleLoader.Delete(gameObject);
        }

        private void onPublicBundleLoaded(GameObject go)
        {
            if (go == null)
                return;

            try
            {
                resourceBundle = go.GetComponent<GameHelpBundle>();
                // A bundle without GameHelpBundle is destroyed and the whole panel closes.
                if (resourceBundle == null)
                {
                    Destroy(go);
                    clickClose(btnClose);
                    return;
                }

                go.transform.parent = transform;
                background.mainTexture = resourceBundle.bgTexture;
                // The title label sits on the bundle's root object, set to resize freely and
                // placed at y 214.
                title = go.GetComponent<UILabel>();

                title.overflowMethod = UILabel.Overflow.ResizeFreely;
                title.transform.localPosition = new Vector3(0, 214f);

                gameObject.SetActive(true);
            }
            catch
            {
                // On any exception the loaded object is destroyed at once and the panel stays
                // hidden.
                DestroyImmediate(go);
            }
        }

        #endregion
    }
}
