/*
 * Shows the stickers of the selected group in a grid. It listens to the group list view. On each
 * selection it returns the current items to the prefab pool, obtains a pooled item for each
 * sticker according to the type of its info, binds it, and forwards its clicks to OnClickSticker.
 * It then sizes the grid cells so that ColOfBrowser × RowOfBrowser cells fill the scroll panel's
 * clip region.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Lobby
{
    using Utility;
    using Public;
    public class StickerListView : MonoBehaviour
    {
        [SerializeField]
        private PrefabInstancePool prefabPool;

        [SerializeField]
        private StickerGroupListView groupView;

        [SerializeField]
        private UIGrid itemGrid;

        [SerializeField]
        private UIScrollView scrollView;

        private List<StickerItem> mItems = new List<StickerItem>();

        private void Start()
        {
            groupView.OnSelectedEvent += this.Select;
            // Shows the group that was already selected before this subscription, if one was.
            string selectedName = groupView.SelectedGroupName;
            if (!string.IsNullOrEmpty(selectedName))
            {
                StickerInfoProvider prov = ChatRoom.GetStickerInfoProvider();
                var group = prov.GetGroupInfo(selectedName);
                this.Select(group);
            }
        }

        private void Select(StickerGroupInfo groupInfo)
        {
            int mItemCount = mItems.Count;
            for (int i = 0; i < mItemCount; ++i)
            {
                var item = mItems[i];
                var sticker = item.GetInfo();
                // The type is taken from the info still bound, before UnbindInfo, so the item is
                // freed to the pool it was obtained from.
                var type = GetUIElementType(sticker);
                // The handler is removed before the item returns to the pool, so a reused item
                // does not call HandleClick twice.
                item.OnClickEvent -= this.HandleClick;
                item.UnbindInfo();
                prefabPool.Free(type, item.gameObject);
            }
            mItems.Clear();
            foreach (var item in groupInfo.AllStickers)
            {
                var type = GetUIElementType(item);
                var comp = prefabPool.Obtain(type).GetComponent<StickerItem>();
                comp.transform.SetParent(itemGrid.transform, false);
                comp.gameObject.SetActive(true);
                comp.BindInfo(item);
                comp.OnClickEvent += HandleClick;
                mItems.Add(comp);
            }
            StickerItem sampleItem = (mItems.Count > 0) ? mItems[0] : null;
            // The clip region holds the centre in x, y and the size in z, w. Half the size gives
            // the offsets from the centre to the left and top edges.
            Vector4 baseView = scrollView.panel.baseClipRegion;
            float baseViewOx = baseView.z * 0.5f;
            float baseViewOy = baseView.w * 0.5f;
            // For example, a 600×400 region with 6 columns and 4 rows gives 100×100 cells.
            float itemW = baseView.z / groupInfo.ColOfBrowser;
            float itemH = baseView.w / groupInfo.RowOfBrowser;
            // Without any stickers the sample size is 0, so the grid aligns with the top-left
            // corner of the region.
            float sampleItemWidth = (sampleItem) ? sampleItem.GetWidth() : 0f;
            float sampleItemHeight = (sampleItem) ? sampleItem.GetHeight() : 0f;
            itemGrid.arrangement = UIGrid.Arrangement.Horizontal;
            itemGrid.maxPerLine = groupInfo.ColOfBrowser;
            itemGrid.cellWidth = itemW;
            itemGrid.cellHeight = itemH;
            Vector3 gridPos = itemGrid.transform.localPosition;
            // Centres the first item in its cell. With 600 width, 100 cells and an 80-wide item, x
            // = -300 + 10 = -290. The y offset mirrors this from the top edge.
            gridPos.x = (-baseViewOx) + (itemW - sampleItemWidth) * 0.5f;
            gridPos.y = (baseViewOy) - (itemH - sampleItemHeight) * 0.5f;
            itemGrid.transform.localPosition = gridPos;
            itemGrid.Reposition();
        }

        public System.Action<StickerInfo> OnClickSticker;

        private System.Type GetUIElementType(StickerInfo info)
        {
            if (info is NormalStickerInfo)
            {
                return typeof(NormalStickerItem);
            }
            else if (info is EmojiStickerInfo)
            {
                return typeof(EmojiStickerItem);
            }
            else if (info is CustomStickerInfo)
            {
                return typeof(CustomStickerItem);
            }
            // Other info types return null.
            return null;
        }

        private void HandleClick(StickerInfo info)
        {
            // A null info from an item is ignored.
            if (info == null)
            {
                return;
            }
            if (OnClickSticker != null)
            {
                OnClickSticker(info);
            }
        }
    }
}
