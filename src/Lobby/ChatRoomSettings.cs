/*
 * Runs the chat room's settings panel. Awake wires the version button, the panel toggle, the
 * transparency slider and the clear button, reacts to the chat room opening and closing, and
 * subscribes to game config changes. It then fills three SettingGroup instances (all channels,
 * channel, player) from one packed integer in the local settings. The AllChannel, Channel and
 * Player properties expose each group's reactive booleans read-only. On destroy the groups are
 * packed back into one int and saved, and the config subscription is disposed. Confirming a
 * version switch flips the stored chat room version between 2 and 3 and logs out.
 */
using System;
using UnityEngine;
using UniRx;
using Utility;

namespace Lobby
{
    /// <summary>
    /// ChatRoomSettings
    /// </summary>
    public class ChatRoomSettings : MonoBehaviour
    {
        // member variable
        // UI
        [SerializeField] UIToggle toggleButton;
        [SerializeField] UIButton versionButton;
        [SerializeField] GridByUIWidget grid;
        [SerializeField] GameObject goVersionSetting;
        [SerializeField] UILabel versionLabel;
        [SerializeField] TweenPosition tweener;
        [SerializeField] UISlider transparentSlider;
        [SerializeField] UIWidget chatRoomBackground;
        [SerializeField] UIButton clearButton;

        // OthrRef
        [SerializeField] ChatRoom chatRoom;
        /// <summary>
        /// One group per setting scope. SettingGroup is a plain serializable class, so each group
        /// and its toggles are filled inline in the inspector.
        /// </summary>
        [SerializeField] SettingGroup allChannelGroup;
        [SerializeField] SettingGroup channelGroup;
        [SerializeField] SettingGroup playerGroup;

        // Game Config Change
        private IDisposable mOnGameConfigChanged = null;

        // reactive property
        public IReadOnlySettingGroup AllChannel
        {
            get
            {
                // Init runs only once and creates mReadOnly on its first call. Reading this
                // property before Awake therefore still returns a wrapper rather than null.
                allChannelGroup.Init();
                return allChannelGroup.mReadOnly;
            }
        }

        /// <summary>
        /// Uses the same pattern as AllChannel: Init makes sure the read-only wrapper exists before
        /// it is returned.
        /// </summary>
        public IReadOnlySettingGroup Channel
        {
            get
            {
                channelGroup.Init();
                return channelGroup.mReadOnly;
            }
        }

        /// <summary>
        /// Same Init-then-return pattern for the player scope.
        /// </summary>
        public IReadOnlySettingGroup Player
        {
            get
            {
                playerGroup.Init();
                return playerGroup.mReadOnly;
            }
        }

        // monobehaviour
        void Awake()
        {
            EventDelegate.Add(versionButton.onClick, ChangeVersionBtn);
            EventDelegate.Add(toggleButton.onChange, OnDisplaySettingButton);
            EventDelegate.Add(transparentSlider.onChange, () =>
            {
                // Maps the slider's 0..1 onto background alpha 0.5..1, so the background is never
                // more than half transparent. For example, slider 0.4 gives 0.5 + 0.4 * 0.5 = 0.7.
                chatRoomBackground.alpha = Mathf.Lerp(0.5f, 1, transparentSlider.value);
            });
            EventDelegate.Add(clearButton.onClick, () =>
            {
                chatRoom.ClearAllMessage();
            });

            // Each time the chat room reports it is closed, OnChangeFace turns the panel toggle
            // off and rewinds the panel tween.
            chatRoom.IsOpened.Subscribe(OnChangeFace);

            // Stored settings are loaded at Awake. UpdateView inside ReadSettings pushes them into
            // the toggles without the toggles writing back.
            ReadSettings();
            RegisterGameConfigChange();
        }

        private void Start()
        {
            var chatroomVersion = XMain.instance.localSetting.ChatRoomVersion;
            // Shows one system message when the stored version is 2 and another for any other
            // value.
            var versionLabelText = chatroomVersion == 2 ? RentetiaUtility.GetSystemMsg(50113) : RentetiaUtility.GetSystemMsg(50114);
            versionLabel.text = versionLabelText;
            // Lays out the grid once at start. SetVersionSettingActive repeats this whenever the
            // version row is shown or hidden.
            ResetChildPosition();
        }

        void OnDestroy()
        {
            // Settings are persisted only here, so every toggle change made while the panel exists
            // is written in one save at destroy.
            WriteSettings();
            DisposeGameConfigChange();
        }

        // member function
        private void ChangeVersion()
        {
            // Skips the work while XMain is being torn down, because the local settings are
            // reached through XMain.instance.
            if (XMain.isDestroy) return;

            var localSetting = XMain.instance.localSetting;
            // Only 2 and 3 swap with each other. Any other stored value stays unchanged, but
            // Logout below still runs.
            switch (localSetting.ChatRoomVersion)
            {
                case 2:
                    localSetting.ChatRoomVersion = 3;
                    break;
                case 3:
                    localSetting.ChatRoomVersion = 2;
                    break;
            }
            // Logout is called on every pass that gets past the guard, whether or not the version
            // value changed.
            XMain.instance.Logout();
        }

        private void ReadSettings()
        {
            if (XMain.isDestroy) return;

            // A single int packs all fifteen booleans (five per group). Each ChatSettingFlag reads
            // its own entry from it.
            int settings = XMain.instance.localSetting.chatSetting;

            // Init must come before the Value writes so the wrapper and toggle callbacks exist.
            // UpdateView then copies the values into the toggles.
            allChannelGroup.Init();
            allChannelGroup.ShouldAutoPlayVoice.Value = ChatSettingFlag.AllChannelAutoPlay.ReadFrom(settings);
            allChannelGroup.ShouldDisplaySticker.Value = ChatSettingFlag.AllChannelSticker.ReadFrom(settings);
            allChannelGroup.ShouldDisplayCustomVoice.Value = ChatSettingFlag.AllChannelCustomVoice.ReadFrom(settings);
            allChannelGroup.ShouldDisplayCustomSticker.Value = ChatSettingFlag.AllChannelCustomSticker.ReadFrom(settings);
            allChannelGroup.ShouldPlayNotificationSound.Value = ChatSettingFlag.AllChannelPlayNotificationSound.ReadFrom(settings);
            allChannelGroup.UpdateView();

            channelGroup.Init();
            channelGroup.ShouldAutoPlayVoice.Value = ChatSettingFlag.ChannelAutoPlay.ReadFrom(settings);
            channelGroup.ShouldDisplaySticker.Value = ChatSettingFlag.ChannelSticker.ReadFrom(settings);
            channelGroup.ShouldDisplayCustomVoice.Value = ChatSettingFlag.ChannelCustomVoice.ReadFrom(settings);
            channelGroup.ShouldDisplayCustomSticker.Value = ChatSettingFlag.ChannelCustomSticker.ReadFrom(settings);
            channelGroup.ShouldPlayNotificationSound.Value = ChatSettingFlag.ChannelPlayNotificationSound.ReadFrom(settings);
            channelGroup.UpdateView();

            playerGroup.Init();
            playerGroup.ShouldAutoPlayVoice.Value = ChatSettingFlag.PlayerAutoPlay.ReadFrom(settings);
            playerGroup.ShouldDisplaySticker.Value = ChatSettingFlag.PlayerSticker.ReadFrom(settings);
            playerGroup.ShouldDisplayCustomVoice.Value = ChatSettingFlag.PlayerCustomVoice.ReadFrom(settings);
            playerGroup.ShouldDisplayCustomSticker.Value = ChatSettingFlag.PlayerCustomSticker.ReadFrom(settings);
            playerGroup.ShouldPlayNotificationSound.Value = ChatSettingFlag.PlayerPlayNotificationSound.ReadFrom(settings);
            playerGroup.UpdateView();
        }

        private void WriteSettings()
        {
            if (XMain.isDestroy) return;

            // Starts from 0 and sets a flag only for each true value, so a false setting leaves
            // its flag clear. The stored int is replaced, not merged.
            int settings = 0;

            // Init is called again so this also works if the group was never initialized; when it
            // already was, Init returns at once.
            allChannelGroup.Init();
            if (allChannelGroup.ShouldAutoPlayVoice.Value)
                ChatSettingFlag.AllChannelAutoPlay.WriteTo(ref settings);
            if (allChannelGroup.ShouldDisplaySticker.Value)
                ChatSettingFlag.AllChannelSticker.WriteTo(ref settings);
            if (allChannelGroup.ShouldDisplayCustomVoice.Value)
                ChatSettingFlag.AllChannelCustomVoice.WriteTo(ref settings);
            if (allChannelGroup.ShouldDisplayCustomSticker.Value)
                ChatSettingFlag.AllChannelCustomSticker.WriteTo(ref settings);
            if (allChannelGroup.ShouldPlayNotificationSound.Value)
                ChatSettingFlag.AllChannelPlayNotificationSound.WriteTo(ref settings);

            channelGroup.Init();
            if (channelGroup.ShouldAutoPlayVoice.Value)
                ChatSettingFlag.ChannelAutoPlay.WriteTo(ref settings);
            if (channelGroup.ShouldDisplaySticker.Value)
                ChatSettingFlag.ChannelSticker.WriteTo(ref settings);
            if (channelGroup.ShouldDisplayCustomVoice.Value)
                ChatSettingFlag.ChannelCustomVoice.WriteTo(ref settings);
            if (channelGroup.ShouldDisplayCustomSticker.Value)
                ChatSettingFlag.ChannelCustomSticker.WriteTo(ref settings);
            if (channelGroup.ShouldPlayNotificationSound.Value)
                ChatSettingFlag.ChannelPlayNotificationSound.WriteTo(ref settings);

            playerGroup.Init();
            if (playerGroup.ShouldAutoPlayVoice.Value)
                ChatSettingFlag.PlayerAutoPlay.WriteTo(ref settings);
            if (playerGroup.ShouldDisplaySticker.Value)
                ChatSettingFlag.PlayerSticker.WriteTo(ref settings);
            if (playerGroup.ShouldDisplayCustomVoice.Value)
                ChatSettingFlag.PlayerCustomVoice.WriteTo(ref settings);
            if (playerGroup.ShouldDisplayCustomSticker.Value)
                ChatSettingFlag.PlayerCustomSticker.WriteTo(ref settings);
            if (playerGroup.ShouldPlayNotificationSound.Value)
                ChatSettingFlag.PlayerPlayNotificationSound.WriteTo(ref settings);

            // Stores the rebuilt value and saves, on every destroy, even when nothing changed.
            XMain.instance.localSetting.chatSetting = settings;
            XMain.instance.localSetting.Save();
        }

        // Game Config Change
        private void RegisterGameConfigChange()
        {
            // Looks up a child named GameConfig under XMain. If the child or its GameConfigMgr is
            // missing, no subscription is made and the version row keeps its serialized active
            // state.
            var rootger = XMain.instance.gameObject.transform.Find("GameConfig");
            if (rootger != null)
            {
                var gameConfigMger = rootger.GetComponent<GameConfigMgr>();
                if (gameConfigMger != null)
                {
                    mOnGameConfigChanged = gameConfigMger.OnGameConfigChanged.Subscribe(OnGameConfigChange);
                }
            }
        }
        private void DisposeGameConfigChange()
        {
            // The null check lets this run when no subscription was made. Clearing the field makes
            // a second call do nothing.
            if (mOnGameConfigChanged != null)
            {
                mOnGameConfigChanged.Dispose();
                mOnGameConfigChanged = null;
            }
        }
        private void OnGameConfigChange(GameConfig gameConfig)
        {
            // A null config leaves the version row as it is.
            if (gameConfig != null)
            {
                SetVersionSettingActive(gameConfig.ShouldShowChatRoomVersionSwitch);
            }
        }
        public void SetVersionSettingActive(bool isActive)
        {
            if (goVersionSetting != null)
            {
                goVersionSetting.SetActive(isActive);
            }

            // Re-lays out the grid even when goVersionSetting is null, so child positions reflect
            // the current active children.
            ResetChildPosition();
        }

        private void ResetChildPosition()
        {
            if (null != grid)
            {
                grid.CheckAllChild();
                grid.ResetChildPositions();
            }
        }

        // event handler
        private void ChangeVersionBtn()
        {
            if (XMain.isDestroy) return;

            // With a game index above 0, only an informational box appears and it has no callback,
            // so the version cannot be switched. Otherwise an OK/Cancel box calls ChangeVersion on
            // OK.
            if (XMain.instance.getCurrentGameIndex() > 0)
            {
                var msgConfirmation = RentetiaUtility.GetSystemMsg(50112);
                UIMsgBox.Show(msgConfirmation);
            }
            else
            {
                var msgConfirmation = RentetiaUtility.GetSystemMsg(50111);
                UIMsgBox.Show(msgConfirmation, x => ChangeVersion(), null, MsgBoxType.MsgBoxType_OkCancel, 0.0f);
            }
        }
        // Tween Play Mode Change
        private void OnDisplaySettingButton()
        {
            // Toggle on plays the panel tween forward; toggle off plays it in reverse.
            if (toggleButton.value)
            {
                tweener.PlayForward();
            }
            else
            {
                tweener.PlayReverse();
            }
        }

        private void OnChangeFace(bool opened)
        {
            if (!opened)
            {
                // Turns off every UIToggle on the toggle button's object. Passing false as the
                // second argument suppresses onChange, so OnDisplaySettingButton does not reverse
                // the tween; the tween is reset directly below instead.
                var toggles = toggleButton.GetComponents<UIToggle>();
                foreach (var toggle in toggles)
                {
                    toggle.Set(false, false);
                }
                // Only a tween whose direction is Forward is snapped back to its start. One
                // already playing in reverse is left alone.
                if (tweener.direction == AnimationOrTween.Direction.Forward)
                {
                    tweener.ResetToBeginning();
                }
            }
        }
    }
}
