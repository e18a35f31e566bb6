/*
 * Wraps a SettingGroup and exposes its five reactive booleans as IReadOnlyReactiveProperty.
 * Holders can read and subscribe but cannot set values. Each getter returns the group's own
 * property object, so subscribers see every change the group makes.
 */
using UniRx;

namespace Lobby
{
    /// <summary>
    /// ReadOnlySettingGroup
    /// </summary>
    public class ReadOnlySettingGroup : IReadOnlySettingGroup
    {
        // member variables
        private SettingGroup mContent;

        // ctor
        public ReadOnlySettingGroup(SettingGroup content)
        {
            mContent = content;
        }

        // reactive property
        public IReadOnlyReactiveProperty<bool> ShouldDisplaySticker
        {
            get{ return mContent.ShouldDisplaySticker; }
        }

        public IReadOnlyReactiveProperty<bool> ShouldDisplayCustomSticker
        {
            get { return mContent.ShouldDisplayCustomSticker; }
        }

        public IReadOnlyReactiveProperty<bool> ShouldDisplayCustomVoice
        {
            get{ return mContent.ShouldDisplayCustomVoice; }
        }

        public IReadOnlyReactiveProperty<bool> ShouldAutoPlayVoice
        {
            get{ return mContent.ShouldAutoPlayVoice; }
        }

        public IReadOnlyReactiveProperty<bool> ShouldPlayNotificationSound
        {
            get { return mContent.ShouldPlayNotificationSound; }
        }
    }
}
