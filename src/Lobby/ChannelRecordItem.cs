/*
 * Displays a channel chat record in a list row and keeps the row's name label in step with the
 * record's observable channel name while the row is bound to it.
 */
using UnityEngine;
using UniRx;

namespace Lobby
{
    public class ChannelRecordItem : RecordItem
    {
        private System.IDisposable mChannelNameSubs;

        protected override void OnBindContent()
        {
            base.OnBindContent();

            // A rebind without an unbind would otherwise leave the old record's subscription
            // writing into this label.
            if (mChannelNameSubs != null)
            {
                mChannelNameSubs.Dispose();
            }
            var channelRecord = mContent as ChannelChatRecord;
            if (channelRecord != null)
            {
                mChannelNameSubs = channelRecord.ChannelName.Subscribe((name) =>
                {
                    nameLabel.text = name;
                });
            }
        }

        protected override void OnUnbindContent()
        {
            base.OnUnbindContent();

            if (mChannelNameSubs != null)
            {
                mChannelNameSubs.Dispose();
                mChannelNameSubs = null;
            }
        }

        protected override void UpdateUI()
        {
            base.UpdateUI();

            var channelRecord = mContent as ChannelChatRecord;
            if (channelRecord != null)
            {
                // Reads the current value directly, so the label is right even when no
                // subscription is active.
                nameLabel.text = channelRecord.ChannelName.Value;
            }
        }
    }
}
