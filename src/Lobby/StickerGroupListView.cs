/*
 * Builds one toggle tab per sticker group from the provider and restores the last selected group
 * and scroll offset from local settings. It saves both again in OnDestroy. A selection in the
 * toggle group records the group name and raises OnSelectedEvent, which StickerListView uses to
 * show that group's stickers. If no provider exists, the object destroys itself.
 */
using System;
using UnityEngine;

namespace Lobby
{
    using Utility;
    public class StickerGroupListView : MonoBehaviour
    {
        [SerializeField]
        private GameObject itemPrefab;

        [SerializeField]
        private UIScrollView scrollView;

        [SerializeField]
        private UIGrid itemGrid;

        [SerializeField]
        private ToggleGroup itemGroup;

        /// <summary>
        /// Name of the selected group. SelectedGroupName exposes it, and OnDestroy saves it.
        /// </summary>
        private string mSelectedName;

        /// <summary>
        /// Values kept between sessions in local settings.
        /// </summary>
        private struct Data
        {
            public string lastSelectedName;
            public float lastScrollValue;
        }

        private void Start()
        {
            StickerInfoProvider prov = ChatRoom.GetStickerInfoProvider();
            if (prov != null)
            {
                Data restoreData = LoadData();
                UIToggle toggleToSelect = null;
                for (int i = 0; i < prov.GroupInfoCount; ++i)
                {
                    StickerGroupInfo info = prov.GetGroupInfoAt(i);
                    GameObject obj = UnityEngine.Object.Instantiate(this.itemPrefab);
                    obj.transform.SetParent(this.itemGrid.transform, false);
                    // Two-digit names keep the children in index order (item00, item01, …).
                    obj.name = "item" + i.ToString("D2");
                    UIToggle uiToggle = obj.GetComponentInChildren<UIToggle>();
                    this.itemGroup.Add(uiToggle);

                    StickerGroupItem groupItem = obj.GetComponent<StickerGroupItem>();
                    groupItem.Set(info);
                    // The first tab is the default. A later tab whose name matches the saved name
                    // replaces it. If several names match, the last one wins.
                    if (i == 0 || info.Name.Equals(restoreData.lastSelectedName))
                    {
                        toggleToSelect = uiToggle;
                    }
                }
                this.itemGrid.Reposition();
                // Restores the horizontal drag amount saved by OnDestroy.
                scrollView.SetDragAmount(restoreData.lastScrollValue, 0f, false);
                // The handler is attached before Select, so an OnSelected raised by that call sets
                // mSelectedName and reaches listeners.
                this.itemGroup.OnSelected += OnSelected;
                this.itemGroup.Select(toggleToSelect);
            }
            else
            {
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }

        private void OnDestroy()
        {
            Data data = new Data();
            // Only the horizontal component of the drag amount is stored.
            data.lastScrollValue = Public.ExtraNGUITool.CalculateDragAmount(scrollView, false).x;
            data.lastSelectedName = this.mSelectedName;
            SaveData(data);
        }

        private void OnSelected(object sender, GameObject selectedItem)
        {
            StickerGroupItem item = selectedItem.GetComponent<StickerGroupItem>();
            mSelectedName = item.Info.Name;
            if (OnSelectedEvent != null)
            {
                OnSelectedEvent(item.Info);
            }
        }

        /// <summary>
        /// Raised with the selected group's info after mSelectedName is updated.
        /// </summary>
        public event Action<StickerGroupInfo> OnSelectedEvent;
        public string SelectedGroupName { get { return mSelectedName; } }

        private Data LoadData()
        {
            Data data;
            data.lastSelectedName = string.Empty;
            data.lastScrollValue = 0f;
            // Returns empty defaults when XMain is destroyed or has no settings. No group name
            // then matches, and the scroll offset is 0.
            if (XMain.isDestroy)
            {
                return data;
            }
            Settings _settings = XMain.instance.localSetting;
            if (_settings == null)
            {
                return data;
            }
            data.lastSelectedName = _settings.LastStickerGroupSelected;
            data.lastScrollValue = _settings.LastStickerGroupScrollValue;
            return data;
        }

        private void SaveData(Data data)
        {
            if (XMain.isDestroy)
            {
                return;
            }
            Settings _settings = XMain.instance.localSetting;
            if (_settings == null)
            {
                return;
            }
            _settings.LastStickerGroupSelected = data.lastSelectedName;
            _settings.LastStickerGroupScrollValue = data.lastScrollValue;
            // Writes the values to storage at once. Nothing is written when XMain or its settings
            // are unavailable.
            _settings.Save();
        }

    }
}
