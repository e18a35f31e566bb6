/*
 * Shows the player's items as sprite tiles in an NGUI grid and reports which tile was clicked. It
 * subscribes to ItemPanel's static refresh and add events, so the panel drives what is shown and
 * the page undoes those subscriptions when destroyed. Refresh hides every tile and then adds items
 * one by one. Each add either reuses the tile that already shows that item's code, fills a free
 * "card" placeholder, or instantiates a new tile from the prefab. Clicks go through
 * UIEventListener to onClickItem, which looks up the current count and raises onClickItemHandler
 * with the item code.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Lobby;

namespace Game02
{
    public class SimpleItemPage : MonoBehaviour
    {
        public UIGrid itemGrid;
        public GameObject prefabItem;
        [HideInInspector]
        public event Action<string, int> onClickItemHandler = null;
        bool initialized = false;
        // Use this for initialization
        void Start()
        {
            init();
        }

        void OnDestroy()
        {
            // The ItemPanel events are static, so without these removals they would keep calling
            // refresh and AddItem on a destroyed page.
            ItemPanel.onRefreshItemHandler -= refresh;
            ItemPanel.onAddItemHandler -= AddItem;
            this.onClickItemHandler = null;
        }

        /// <summary>
        /// Both Start and Show call this, and the flag makes only the first call subscribe. That
        /// keeps refresh and AddItem from being attached twice. Every existing tile sprite gets the
        /// card atlas and the "card" placeholder name, which AddItem treats as a free slot.
        /// </summary>
        void init()
        {
            if (initialized)
            {
                return;
            }

            initialized = true;
            ItemPanel.onRefreshItemHandler += refresh;
            ItemPanel.onAddItemHandler += AddItem;
            Game02 game = GameObject.FindObjectOfType<Game02>();
            UIAtlas atlas = (game != null ? game.AltasCardIcons : null);

            foreach (Transform tUnit in this.itemGrid.transform)
            {
                foreach (Transform tChild in tUnit.gameObject.transform)
                {
                    UISprite s = tChild.gameObject.GetComponent<UISprite>();
                    s.atlas = atlas;
                    s.spriteName = "card";
                    
                }
            }

        }

        public void Show()
        {
            init();
            NGUITools.SetActive(this.gameObject, true);
            // Rebuilds the grid from ItemPanel's current lists each time the page is shown.
            refresh(ItemPanel.ItemIndexes, ItemPanel.ItemNumbers);
        }

        public void close()
        {
            NGUITools.SetActive(this.gameObject, false);
        }

        /// <summary>
        /// The lists are parallel: itemNumbers[i] is the count for itemIndexes[i], so itemNumbers
        /// must be at least as long as itemIndexes.
        /// </summary>
        void refresh(List<int> itemIndexes, List<int> itemNumbers)
        {
            clearFromUI();
            for (int i = 0; i < itemIndexes.Count; i++)
            {
                AddItem(itemIndexes[i], itemNumbers[i]);
            }
        }

        void AddItem(int index, int number)
        {

            ItemInfo itemInfo = ItemInfo.getItemInfo(index);

            if (itemInfo == null)
            {
                return;
            }
            // While in game 2, only items with trade set are listed.
            if (XMain.instance.isInGame(2))
            {
                if (!itemInfo.trade)
                {
                    return;
                }
            }
            String name = itemInfo.code;
            bool isAdd = false;
            GameObject destItem = null;
            // Searches for a target unit. The first sprite whose name is this item's code or
            // "card" picks its unit. For example, if the code is already shown in the second unit
            // and the first unit is "card", the first unit is chosen.
            foreach (Transform tUnit in this.itemGrid.transform)
            {
                foreach (Transform tChild in tUnit.gameObject.transform)
                {
                    UISprite spriteItem = tChild.gameObject.GetComponent<UISprite>();
                    // After a target is found, any later sprite showing the same code is reset to
                    // "card" and hidden. This way an item appears in only one tile.
                    if (destItem != null)
                    {
                        if (spriteItem != null)
                        {
                            if (spriteItem.spriteName == name)
                            {
                                spriteItem.spriteName = "card";
                                spriteItem.gameObject.SetActive(false);
                            }
                        }
                    }
                  
                    if (destItem == null)
                    {
                        if (spriteItem != null)
                        {
                            if (spriteItem.spriteName == name || spriteItem.spriteName.Equals("card"))
                            {
                                destItem = tUnit.gameObject;
                                // isAdd is true only when the slot was a placeholder, so click
                                // registration happens just for newly filled tiles.
                                isAdd = spriteItem.spriteName.Equals("card");
                            }
                        }
                    }
                }
            }



            if (destItem == null)
            {
                isAdd = true;

                //create obj
                destItem = GameObject.Instantiate(prefabItem);

                // Local position and scale are reset after parenting because the new unit keeps
                // its world transform when reparented.
                destItem.transform.parent = this.itemGrid.transform;
                
                destItem.transform.localPosition = new Vector3(0, 0, 0);
                destItem.transform.localScale = new Vector3(1f, 1f, 1f);
            }

            foreach (Transform tChild in destItem.gameObject.transform)
            {
                UISprite spriteItem = tChild.gameObject.GetComponent<UISprite>();
                Game02 game = GameObject.FindObjectOfType<Game02>();
                spriteItem.atlas = (game != null ? game.AltasCardIcons : null);
                spriteItem.spriteName = name;
                spriteItem.name = itemInfo.itemName;
                
                //record index
                Lobby.ItemUnitForBag itemUnitForBag = spriteItem.gameObject.GetComponent<Lobby.ItemUnitForBag>();
                if (itemUnitForBag == null)
                {
                    itemUnitForBag = spriteItem.gameObject.AddComponent<Lobby.ItemUnitForBag>();
                }
                // Stores the item index on the tile so onClickItem can look up the count later.
                itemUnitForBag.index = index;

                //register click
                if (isAdd)
                {
                    UIEventListener.Get(spriteItem.gameObject).onClick = this.onClickItem;
                }


                //set number 
                foreach (Transform child in spriteItem.gameObject.transform)
                {
                    // Each child of a tile sprite is expected to carry a UILabel, and each one
                    // gets the count.
                    UILabel numberLabel = child.GetComponent<UILabel>();
                    numberLabel.text = number.ToString();
                }
                spriteItem.gameObject.SetActive(true);
            }

            // Re-lays out the grid after a tile is filled or created.
            this.itemGrid.Reposition();
        }

        public void clearFromUI()
        {
            foreach (Transform tUnit in this.itemGrid.transform)
            {
                // Units named exactly "ItemUnit" are destroyed. All other units are kept as hidden
                // "card" placeholders for reuse.
                bool keepOne = !tUnit.gameObject.name.Equals("ItemUnit");
                foreach (Transform tChild in tUnit.gameObject.transform)
                {
                    UISprite spriteItem = tChild.gameObject.GetComponent<UISprite>();
                    if (spriteItem == null)
                    {
                        continue;
                    }
                    spriteItem.gameObject.SetActive(false);
                    if (keepOne)
                    {
                        spriteItem.spriteName = "card";
                    }
                    else
                    {
                        // Destroy takes effect only at the end of the frame. The empty name keeps
                        // AddItem, when called later in the same refresh, from picking this dying
                        // unit as a free slot.
                        spriteItem.spriteName = string.Empty;
                        GameObject.Destroy(tUnit.gameObject);
                    }
                }
            }
        }

        private void onClickItem(GameObject go)
        {
            if (go == null)
            {
                return;
            }

            UISprite s = go.GetComponent<UISprite>();
            if (s == null)
            {
                return;
            }
            // An empty sprite name marks a tile cleared by clearFromUI, so clicks on it are
            // ignored.
            if (s.spriteName.Equals(string.Empty))
            {
                return;
            }
            Lobby.ItemUnitForBag itemUnitForBag = go.GetComponent<Lobby.ItemUnitForBag>();
            if (itemUnitForBag == null)
            {
                return;
            }
            int index = itemUnitForBag.index;
            // The count is read fresh from ItemPanel instead of from the tile's label.
            int number = Lobby.ItemPanel.getItemNumber(index);
            if (this.onClickItemHandler != null)
            {
                this.onClickItemHandler(s.spriteName, number);
            }
        }
    }
}
