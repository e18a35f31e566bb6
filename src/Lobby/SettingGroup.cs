/*
 * Binds five reactive boolean settings to five NGUI toggles for one chat scope. Init, which acts
 * only once, builds the read-only wrapper and hooks each toggle's onChange to copy the toggle's
 * value into its property; the notification-sound toggle is optional. UpdateView copies values the
 * other way, from properties into toggles. While it does, a flag stops the resulting callbacks
 * from writing back.
 */
using System;
using UnityEngine;
using UniRx;

namespace Lobby
{
    /// <summary>
    /// A group of settings(checkboxes).
    /// </summary>
    [Serializable]
    public class SettingGroup
    {
        // reactive property
        public ReactiveProperty<bool> ShouldDisplaySticker = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> ShouldDisplayCustomSticker = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> ShouldDisplayCustomVoice = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> ShouldAutoPlayVoice = new ReactiveProperty<bool>();
        public ReactiveProperty<bool> ShouldPlayNotificationSound = new ReactiveProperty<bool>();

        // UI
        [SerializeField] UIToggle stickerToggle;
        [SerializeField] UIToggle customStickerToggle;
        [SerializeField] UIToggle customVoiceToggle;
        [SerializeField] UIToggle autoPlayVoiceToggle;
        [SerializeField] UIToggle playNotificationSound;

        // read onlys
        public ReadOnlySettingGroup mReadOnly;

        // implementation details
        private bool mInitialized;
        /// <summary>
        /// True only while UpdateView is assigning toggle values.
        /// </summary>
        private bool mIgnoreToggleChanged;

        // member functions
        public void Init()
        {
            // Repeated calls return here, so each handler is added only once however often Init is
            // called.
            if (mInitialized) return;

            mInitialized = true;
            mReadOnly = new ReadOnlySettingGroup(this);

            EventDelegate.Add(stickerToggle.onChange, OnDisplayEmojiToggled);
            EventDelegate.Add(customStickerToggle.onChange, OnDisplayCustomStickerToggled);
            EventDelegate.Add(customVoiceToggle.onChange, OnDisplayCustomVoiceToggled);
            EventDelegate.Add(autoPlayVoiceToggle.onChange, OnAutoVoiceToggled);
            // The notification-sound toggle may be unassigned. Its property then changes only
            // through code.
            if (playNotificationSound != null)
            {
                EventDelegate.Add(playNotificationSound.onChange, OnNotificationSoundToggled);
            }

        }

        public void UpdateView()
        {
            // Without this flag, each assignment below would fire onChange and copy the same value
            // back into its property.
            mIgnoreToggleChanged = true;
            stickerToggle.value = ShouldDisplaySticker.Value;
            customVoiceToggle.value = ShouldDisplayCustomVoice.Value;
            customStickerToggle.value = ShouldDisplayCustomSticker.Value;
            autoPlayVoiceToggle.value = ShouldAutoPlayVoice.Value;
            if (playNotificationSound != null)
            {
                playNotificationSound.value = ShouldPlayNotificationSound.Value;
            }
            mIgnoreToggleChanged = false;
        }

        // event handlers
        private void OnDisplayEmojiToggled()
        {
            // Only changes not made by UpdateView reach the property.
            if (!mIgnoreToggleChanged)
            {
                ShouldDisplaySticker.Value = stickerToggle.value;
            }
        }

        private void OnDisplayCustomStickerToggled()
        {
            if (!mIgnoreToggleChanged)
            {
                ShouldDisplayCustomSticker.Value = customStickerToggle.value;
            }
        }

        private void OnDisplayCustomVoiceToggled()
        {
            if (!mIgnoreToggleChanged)
            {
                ShouldDisplayCustomVoice.Value = customVoiceToggle.value;
            }
        }

        private void OnAutoVoiceToggled()
        {
            if (!mIgnoreToggleChanged)
            {
                ShouldAutoPlayVoice.Value = autoPlayVoiceToggle.value;
            }
        }

        private void OnNotificationSoundToggled()
        {
            if (!mIgnoreToggleChanged)
            {
                ShouldPlayNotificationSound.Value = playNotificationSound.value;
            }
        }

    }
}
