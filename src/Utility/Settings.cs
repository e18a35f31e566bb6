using UnityEngine;

namespace Utility
{
    /// <summary>
    /// The player's local choices (account, volumes, chat and marquee switches, pages not to show
    /// again), kept in PlayerPrefs under "Settings.&lt;field&gt;". LoadSettings reads them, with
    /// defaults for what was never saved; Save writes them all.
    /// </summary>
    public class Settings
    {
        const string Prefix = "Settings.";

        /// <summary>
        /// Every chat display and auto-play bit on: those of ChatSettingMgr and ChatTextMgr (bits
        /// 8-28) and those of the chat room settings' ChatSettingFlag (bits 0-14).
        /// </summary>
        const int AllChatSettings = 0x1F1F1F00 | 0x7FFF;

        /// <summary>Last account login, "account,password".</summary>
        public string userName = string.Empty;
        public int ChatRoomVersion = 2;
        public int language = 0;

        public float musicVolume = 1f;
        public float soundVolume = 1f;
        public float voiceVolume = 1f;
        public int musicIndex = 0;

        /// <summary>Bit flags of the chat displays; see ChatSettingMgr.</summary>
        public int chatSetting = AllChatSettings;
        /// <summary>Chosen entry of the chat duration list.</summary>
        public int chatIndex = 0;

        public bool gameShake = true;
        public bool handShake = true;
        public bool giftEffect = true;
        public bool marquee = true;
        public bool marquee1 = true;
        public bool marquee2 = true;
        public bool marquee3 = true;

        public bool DontShowAgainGoldPig = false;
        public bool DontShowAgainFirstPurchaseBonus = false;
        public bool DontShowAgainIntroductionFeedback = false;

        public string LastStickerGroupSelected = string.Empty;
        public float LastStickerGroupScrollValue = 0f;

        /// <summary>
        /// The chat duration for JSNewsShowFast.SetOpen: entry 0 of the list is "off" (0), entry n
        /// shows messages for n + 1 seconds.
        /// </summary>
        public int chatValue
        {
            get { return chatIndex; }
        }

        public static Settings LoadSettings()
        {
            Settings s = new Settings();
            s.userName = PlayerPrefs.GetString(Prefix + "userName", s.userName);
            s.ChatRoomVersion = PlayerPrefs.GetInt(Prefix + "ChatRoomVersion", s.ChatRoomVersion);
            s.language = PlayerPrefs.GetInt(Prefix + "language", s.language);
            s.musicVolume = PlayerPrefs.GetFloat(Prefix + "musicVolume", s.musicVolume);
            s.soundVolume = PlayerPrefs.GetFloat(Prefix + "soundVolume", s.soundVolume);
            s.voiceVolume = PlayerPrefs.GetFloat(Prefix + "voiceVolume", s.voiceVolume);
            s.musicIndex = PlayerPrefs.GetInt(Prefix + "musicIndex", s.musicIndex);
            s.chatSetting = PlayerPrefs.GetInt(Prefix + "chatSetting", s.chatSetting);
            s.chatIndex = PlayerPrefs.GetInt(Prefix + "chatIndex", s.chatIndex);
            s.gameShake = GetBool("gameShake", s.gameShake);
            s.handShake = GetBool("handShake", s.handShake);
            s.giftEffect = GetBool("giftEffect", s.giftEffect);
            s.marquee = GetBool("marquee", s.marquee);
            s.marquee1 = GetBool("marquee1", s.marquee1);
            s.marquee2 = GetBool("marquee2", s.marquee2);
            s.marquee3 = GetBool("marquee3", s.marquee3);
            s.DontShowAgainGoldPig = GetBool("DontShowAgainGoldPig", s.DontShowAgainGoldPig);
            s.DontShowAgainFirstPurchaseBonus = GetBool("DontShowAgainFirstPurchaseBonus", s.DontShowAgainFirstPurchaseBonus);
            s.DontShowAgainIntroductionFeedback = GetBool("DontShowAgainIntroductionFeedback", s.DontShowAgainIntroductionFeedback);
            s.LastStickerGroupSelected = PlayerPrefs.GetString(Prefix + "LastStickerGroupSelected", s.LastStickerGroupSelected);
            s.LastStickerGroupScrollValue = PlayerPrefs.GetFloat(Prefix + "LastStickerGroupScrollValue", s.LastStickerGroupScrollValue);
            return s;
        }

        public void Save()
        {
            PlayerPrefs.SetString(Prefix + "userName", userName);
            PlayerPrefs.SetInt(Prefix + "ChatRoomVersion", ChatRoomVersion);
            PlayerPrefs.SetInt(Prefix + "language", language);
            PlayerPrefs.SetFloat(Prefix + "musicVolume", musicVolume);
            PlayerPrefs.SetFloat(Prefix + "soundVolume", soundVolume);
            PlayerPrefs.SetFloat(Prefix + "voiceVolume", voiceVolume);
            PlayerPrefs.SetInt(Prefix + "musicIndex", musicIndex);
            PlayerPrefs.SetInt(Prefix + "chatSetting", chatSetting);
            PlayerPrefs.SetInt(Prefix + "chatIndex", chatIndex);
            SetBool("gameShake", gameShake);
            SetBool("handShake", handShake);
            SetBool("giftEffect", giftEffect);
            SetBool("marquee", marquee);
            SetBool("marquee1", marquee1);
            SetBool("marquee2", marquee2);
            SetBool("marquee3", marquee3);
            SetBool("DontShowAgainGoldPig", DontShowAgainGoldPig);
            SetBool("DontShowAgainFirstPurchaseBonus", DontShowAgainFirstPurchaseBonus);
            SetBool("DontShowAgainIntroductionFeedback", DontShowAgainIntroductionFeedback);
            PlayerPrefs.SetString(Prefix + "LastStickerGroupSelected", LastStickerGroupSelected);
            PlayerPrefs.SetFloat(Prefix + "LastStickerGroupScrollValue", LastStickerGroupScrollValue);
            PlayerPrefs.Save();
        }

        static bool GetBool(string name, bool defaultValue)
        {
            return PlayerPrefs.GetInt(Prefix + name, defaultValue ? 1 : 0) != 0;
        }

        static void SetBool(string name, bool value)
        {
            PlayerPrefs.SetInt(Prefix + name, value ? 1 : 0);
        }
    }
}
