/*
 * Holds two chat-room settings read from JSON: whether a chat-room version switch is shown, and a
 * default chat-room version. Newtonsoft.Json fills the private fields through the private
 * constructor marked [JsonConstructor]. The read-only getters expose those fields. The nested
 * Builder gives code a way to create a config directly, with the version defaulting to 3.
 */
using UnityEngine;

using Newtonsoft.Json;

public class GameConfig
{
    /// <summary>
    /// Only these private fields are serialized, and their names become the JSON keys, because the
    /// public getters carry [JsonIgnore].
    /// </summary>
    [JsonProperty]
    bool mShouldShowChatRoomVersionSwitch;

    [JsonProperty]
    int mDefaultChatRoomVersion;

    [JsonConstructor]
    GameConfig()
    {
    }

    /// <summary>The media addresses follow the game server's test flag.</summary>
    public static bool IsTestServer { get { return NetConfig.isTestServer; } }

    [JsonIgnore]
    public bool ShouldShowChatRoomVersionSwitch
    {
        get { return mShouldShowChatRoomVersionSwitch; }
    }

    [JsonIgnore]
    public int DefaultChatRoomVersion
    {
        get { return mDefaultChatRoomVersion; }
    }

    public class Builder
    {
        private bool mShouldShowChatRoomVersionSwitch;
        /// <summary>
        /// This default applies only to Builder-made configs; a deserialized config whose JSON
        /// lacks the key keeps the field's default of 0.
        /// </summary>
        private int mDefaultChatRoomVersion = 3;

        public static Builder Get()
        {
            return new Builder();
        }

        public Builder SetShouldShowChatRoomVersionSwitch(bool value)
        {
            mShouldShowChatRoomVersionSwitch = value;
            return this;
        }

        public Builder SetDefaultChatRoomVersion(int value)
        {
            mDefaultChatRoomVersion = value;
            return this;
        }

        public GameConfig Create()
        {
            // The object initializer can set the private fields because a nested class can access
            // its containing class's private members.
            return new GameConfig
            {
                mShouldShowChatRoomVersionSwitch = mShouldShowChatRoomVersionSwitch,
                mDefaultChatRoomVersion = mDefaultChatRoomVersion
            };
        }
    }
}
