/*
 * Draws a vertical strip of 20-unit-high symbol icons for one reel of the SlotManager and keeps
 * marker sprites in step with that reel through its spin, location-change, stop and stopped
 * events. Three outline sprites follow the three visible rows as the location changes. The stop
 * event records the stop location, and the stopped event shows in slideNum how many cells the reel
 * moved on from that point. Start must run after the manager has its symbol list and reels,
 * because it reads them once and subscribes to the reel.
 */
using UnityEngine;
using PachiSlot;

namespace Evdevia
{
    public class BaseSlotReelAssist : MonoBehaviour
    {
        public UIAtlas slotCellAtlas;
        public SymbolInfo symbolInfo;
        public SlotManager manager;
        public int reelIndex;
        public UILabel slideNum;
        public UISprite iconOutline;
        public UISprite iconOutlineUp;
        public UISprite iconOutlineMid;
        public UISprite iconOutlineDown;

        private UISprite[] mCellList;
        private int mPressedLocation;

        void Start()
        {
            SymbolList list = manager.symbolList[reelIndex];

            GameObject iconList = NGUITools.AddChild(gameObject);
            iconList.name = "list";
            // Cell names are zero-padded ("cell00", "cell01", …) so that the grid's alphabetic
            // sort keeps symbol-list order.
            mCellList = new UISprite[list.Length];
            for (int i = 0; i < list.Length; ++i)
            {
                UISprite icon = NGUITools.AddChild<UISprite>(iconList.gameObject);
                icon.atlas = slotCellAtlas;
                icon.name = "cell" + i.ToString("00");
                icon.width = 20;
                icon.height = 20;
                icon.depth = 99;
                icon.spriteName = symbolInfo.GetImageName(list[i]); ;
                mCellList[i] = icon;
            }

            UIGrid listGrid = iconList.gameObject.AddComponent<UIGrid>();
            listGrid.sorting = UIGrid.Sorting.Alphabetic;
            listGrid.arrangement = UIGrid.Arrangement.Vertical;
            listGrid.cellHeight = 20;
            listGrid.cellHeight = 20;

            iconOutline.alpha = 0;

            BaseSlotReel reel = manager.GetReel(reelIndex);
            reel.OnSpinHandler += onReelStart;
            reel.OnLocationChangedHandler += onReelSymbolChanged;
            reel.OnStopHandler += onReelStop;
            reel.OnStoppedHandler += onReelFinishedStop;

            // Places the row outlines on the reel's location before the first event arrives.
            updateCurrentLocation(reel.CurrentLocation);
        }

        private void onReelStart(object sender, BaseSlotReel.BaseEventArgs args)
        {
            mPressedLocation = -1;
            iconOutline.alpha = 0;
            slideNum.text = string.Empty;
        }

        private void onReelStop(object sender, BaseSlotReel.BaseEventArgs args)
        {
            // The +2 shifts the reported location to the bottom visible row; with 21 cells, a stop
            // at 20 marks cell (20 + 2) % 21 = 1.
            mPressedLocation = (args.ReelLocation + 2) % mCellList.Length;
        }

        private void onReelSymbolChanged(object sender, BaseSlotReel.BaseEventArgs args)
        {
            updateCurrentLocation(args.ReelLocation);
        }

        private void onReelFinishedStop(object sender, BaseSlotReel.BaseEventArgs args)
        {
            int max = mCellList.Length;
            int currentLocation = (args.ReelLocation + 2) % max;
            // Counts forward from the marked cell to the final bottom row with wraparound: marked
            // 7 and final 5 give 2, while marked 1 and final 20 of 21 cells give 21 + 1 - 20 = 2.
            int 밀린칸 = mPressedLocation >= currentLocation ? mPressedLocation - currentLocation : (max + mPressedLocation - currentLocation);
            slideNum.text = 밀린칸.ToString();
        }

        private void updateCurrentLocation(int upside)
        {
            int max = mCellList.Length;
            // Rows are 20 units apart and run downward, so index n sits at y = -20n; the middle
            // and lower rows wrap past the end of the strip.
            iconOutlineUp.transform.localPosition = new Vector3(0, -upside * 20, 0);
            iconOutlineMid.transform.localPosition = new Vector3(0, -((upside + 1) % max) * 20, 0);
            iconOutlineDown.transform.localPosition = new Vector3(0, -((upside + 2) % max) * 20, 0);

            // Spin sets mPressedLocation to -1, so the outline stays hidden until a stop has been
            // recorded.
            if(mPressedLocation > 0)
            {
                iconOutline.alpha = 1;
                iconOutline.transform.localPosition = new Vector3(0, -mPressedLocation * 20, 0);
            }
        }
    }
}
