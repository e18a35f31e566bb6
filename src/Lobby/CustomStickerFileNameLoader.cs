/*
 * Loads custom sticker file names the first time the custom group is selected in the sticker group
 * list, covering the list with a mask and a message while it works. The load first waits for
 * StickerUtils.WaitForPlayerName, then streams PicData items from LoadCustomStickerFileNames. Each
 * item's file name, without its extension, is written into the CustomStickerInfo at that item's
 * order. Completion hides the mask and marks success, so later selections skip loading. An error
 * shows its message and records the time, holding off a retry for five seconds.
 */
using System;
using UnityEngine;
using UniRx;

namespace Lobby
{
    /// <summary>
    /// Loader that loads all file name of custom stickers.
    /// </summary>
    public class CustomStickerFileNameLoader : MonoBehaviour
    {
        [SerializeField] StickerGroupListView groupListView;
        [SerializeField] UISprite mask;
        [SerializeField] UILabel message;

        /// <summary>
        /// The load subscription. It is non-null while a load runs and cleared on error, completion
        /// or cancel.
        /// </summary>
        private IDisposable mLoadTask;
        /// <summary>
        /// Time.time when the last load completed or failed; 0 until one has ended.
        /// </summary>
        private float mLastTime;
        /// <summary>
        /// Once true, selecting the custom group never loads again.
        /// </summary>
        private bool mLoadedSuccessfully;

        // constants
        private static readonly string CustomStickerInfoName = "c000";

        // monobehaviour
        private void Start()
        {
            groupListView.OnSelectedEvent += HandleSelectedGroup;

            // Handles a group that is already selected when Start runs, so loading can begin
            // without a new selection event.
            var selectedGroupName = groupListView.SelectedGroupName;
            if (!string.IsNullOrEmpty(selectedGroupName))
            {
                var infoProvider = ChatRoom.GetStickerInfoProvider();
                var groupInfo = infoProvider.GetGroupInfo(selectedGroupName);
                HandleSelectedGroup(groupInfo);
            }
        }

        private void OnDestroy()
        {
            groupListView.OnSelectedEvent -= HandleSelectedGroup;
            CancelLoading();
        }

        private void HandleSelectedGroup(StickerGroupInfo groupInfo)
        {
            // For any other group, the mask is hidden but a running load keeps going in the
            // background.
            if (!groupInfo.Name.Equals(CustomStickerInfoName))
            {
                HideLoading();
                return;
            }

            if (mLoadedSuccessfully)
            {
                HideLoading();
                return;
            }

            // if the last load was failed recently, abstain from loading.
            const float INTERLAL = 5.0f;
            // Retry back-off: within 5 seconds of the last load ending, the selection is ignored
            // and the mask is left as it is. For example, a failure at t=12 blocks retries until
            // t=17. The check applies only when mLastTime is at least 5, so a load that ended
            // before t=5 does not delay a retry.
            if (mLastTime >= INTERLAL)
            {
                if (Time.time - mLastTime < INTERLAL)
                {
                    return;
                }
            }

            // If a load is already in progress, the mask is shown again instead of starting a
            // second load.
            if (mLoadTask != null)
            {
                ShowLoading();
            }
            else
            {
                Load();
            }
        }

        private void Load()
        {
            // This guard means repeated calls never start a second load.
            if (mLoadTask == null)
            {
                ShowLoading();
                // SelectMany maps the player-name emission to the file-name stream. On error, the
                // message is shown and the time recorded with success false. On completion, the
                // mask is hidden and success is set. Both cases clear mLoadTask.
                mLoadTask = StickerUtils.WaitForPlayerName()
                                        .SelectMany(StickerUtils.LoadCustomStickerFileNames)
                                        .Subscribe(
                                            x => SetPicDataToCustomStickerInfo(x),
                                            e => { ShowError(e.Message); mLoadTask = null; mLastTime = Time.time; mLoadedSuccessfully = false; },
                                            () => { HideLoading(); mLoadTask = null; mLastTime = Time.time; mLoadedSuccessfully = true; }
                                        );
            }
        }

        private void CancelLoading()
        {
            if (mLoadTask != null)
            {
                // Cancelling hides the mask and drops the load without changing mLastTime or
                // mLoadedSuccessfully, so a later selection loads again.
                HideLoading();
                mLoadTask.Dispose();
                mLoadTask = null;
            }
        }

        private void SetPicDataToCustomStickerInfo(StickerUtils.PicData data)
        {
            var infoProvider = ChatRoom.GetStickerInfoProvider();
            // data.order is the index into the sticker info list. If no CustomStickerInfo is at
            // that index, the item is skipped.
            var customStickerInfo = infoProvider.GetInfoAt<CustomStickerInfo>(data.order);
            if (customStickerInfo != null)
            {
                customStickerInfo.FileName = StickerUtils.TryRemoveFileExtension(data.filename);
            }
        }

        private void ShowLoading()
        {
            NGUITools.SetActive(mask.gameObject, true);
            NGUITools.SetActive(message.gameObject, true);
            var tweenAlpha = message.GetComponentInChildren<TweenAlpha>();
            if (tweenAlpha != null)
            {
                tweenAlpha.ResetToBeginning();
                // The loading text restarts and runs its alpha tween. ShowError resets the tween
                // but leaves it disabled, so error text does not animate.
                tweenAlpha.enabled = true;
            }
            message.text = Utility.RentetiaUtility.GetSystemMsg(50021);
        }

        private void ShowError(string error)
        {
            NGUITools.SetActive(mask.gameObject, true);
            NGUITools.SetActive(message.gameObject, true);
            var tweenAlpha = message.GetComponentInChildren<TweenAlpha>();
            if (tweenAlpha != null)
            {
                tweenAlpha.ResetToBeginning();
                tweenAlpha.enabled = false;
            }
            message.text = error;
        }

        private void HideLoading()
        {
            NGUITools.SetActive(mask.gameObject, false);
            NGUITools.SetActive(message.gameObject, false);
        }
    }
}
