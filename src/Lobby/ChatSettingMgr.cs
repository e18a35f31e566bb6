/*
 * Keeps the chat filter toggles in sync with a bitmask stored in
 * XMain.instance.localSetting.chatSetting. Start routes every button to OnBtnClick and draws the
 * initial state. A click maps the sender to one flag bit, flips that bit and hands the whole mask
 * to ChatTextMgr.UpdateSettingState, and UpdateAllBtnState then redraws every button from the
 * stored setting. Flags come in three groups of five, one each for channel, whisper and world.
 * Inside each group the order is the same: the group's master switch, stickers, own stickers, own
 * sticker sound and autoplay. A master bit enables or disables the other four buttons of its
 * group, and a sound bit also gates its autoplay button.
 */
using System;
using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// Marked obsolete; the class only reads and writes the chatSetting mask and keeps no copy of
    /// it between calls.
    /// </summary>
    [System.Obsolete("Deprecated")]
    public class ChatSettingMgr : MonoBehaviour
    {              
        /// <summary>
        /// The channel group occupies bits 8 to 12: 256 is 1&lt;&lt;8 and 4096 is 1&lt;&lt;12.
        /// </summary>
        private const int ENABLE_SYS_MSG = 256;
        private const int ENABLE_STICKER_SHOW = 512;
        private const int ENABLE_MY_STICKER_SHOW = 1024;
        private const int ENABLE_MY_STICKER_SOUND = 2048;
        private const int ENABLE_MY_STICKER_AUTOPLAY = 4096;
        /// <summary>
        /// The whisper group occupies bits 16 to 20, eight bits above the matching channel flag;
        /// e.g. ENABLE_STICKER_WHISPER 131072 is 512 shifted left by 8.
        /// </summary>
        private const int ENABLE_WHISPER = 65536;
        private const int ENABLE_STICKER_WHISPER = 131072;
        private const int ENABLE_MY_STICKER_WHISPER = 262144;
        private const int ENABLE_MY_STICKER_SOUND_WHISPER = 524288;
        private const int ENABLE_MY_STICKER_AUTOPLAY_WHISPER = 1048576;
        /// <summary>
        /// The world group occupies bits 24 to 28, eight bits above the matching whisper flag;
        /// 268435456 is 1&lt;&lt;28, still below the sign bit of an int.
        /// </summary>
        private const int ENABLE_SYS_BROADCAST_MSG = 16777216;
        private const int ENABLE_STICKER_WORLD = 33554432;
        private const int ENABLE_MY_STICKER_WORLD = 67108864;
        private const int ENABLE_MY_STICKER_SOUND_WORLD = 134217728;
        private const int ENABLE_MY_STICKER_AUTOPLAY_WORLD = 268435456;

        /// <summary>
        /// Clears all chat messages instead of toggling a flag.
        /// </summary>
        public UIButton m_ClearBtn;
        //系统频道
        public UIButton m_ChannelBtn;
        //系统私聊
        public UIButton m_WhisperBtn;
        //商城表情频道
        public UIButton m_StickerBtn;
        //自定义表情表情捞频道
        public UIButton m_CustomStickerBtn;
        //商城表情私聊
        public UIButton m_StickerWhisperBtn;
        //自定义表情私聊
        public UIButton m_CustomStickerWhisperBtn;
        
        //世界
        public UIButton m_WorldBtn;
        /// <summary>
        /// Sticker and own sticker toggles for the world group, enabled only while the world bit is
        /// set.
        /// </summary>
        public UIButton m_StickerWorldBtn;
        public UIButton m_CustomStickerWorldBtn;
        //自定义表情表情捞频道
        //自定义表情表情捞频道半自动播放
        public UIButton m_CustomSoundChannelBtn;
        /// <summary>
        /// Autoplay toggle for the channel group; it is enabled only when both the channel bit and
        /// the channel sound bit are set.
        /// </summary>
        public UIButton m_SoundAutoPlayChannelBtn;
        //自定义表情表情捞私信
        //自定义表情表情捞私信半自动播放
        public UIButton m_CustomSoundWhisperBtn;
        /// <summary>
        /// Whisper counterpart, gated by the whisper bit and the whisper sound bit.
        /// </summary>
        public UIButton m_SoundAutoPlayWhisperBtn;
        //自定义表情表情捞世界
        //自定义表情表情捞世界半自动播放
        public UIButton m_CustomSoundWorldBtn;
        /// <summary>
        /// World counterpart, gated by the world bit and the world sound bit.
        /// </summary>
        public UIButton m_SoundAutoPlayWorldBtn;

        /// <summary>
        /// Indices 0, 1 and 2 give the normal, hover and pressed sprite names for a set or a
        /// cleared toggle.
        /// </summary>
        private readonly string[] OnImageName = new string [] { "checkbox2", "checkbox2", "checkbox2", "checkbox3"};
        private readonly string[] OffImageName = new string[] { "checkbox1", "checkbox1", "checkbox1", "checkbox3" };
                
        /// <summary>
        /// All sixteen buttons share one handler that tells them apart by sender, so each button
        /// field must be assigned before this runs.
        /// </summary>
        void Start()
        {
            UIEventListener.Get(m_ClearBtn.gameObject).onClick = OnBtnClick;

            UIEventListener.Get(m_ChannelBtn.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_WhisperBtn.gameObject).onClick = OnBtnClick;

            UIEventListener.Get(m_StickerBtn.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_CustomStickerBtn.gameObject).onClick = OnBtnClick;

            UIEventListener.Get(m_StickerWhisperBtn.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_CustomStickerWhisperBtn.gameObject).onClick = OnBtnClick;

            UIEventListener.Get(m_WorldBtn.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_StickerWorldBtn.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_CustomStickerWorldBtn.gameObject).onClick = OnBtnClick;

            UIEventListener.Get(m_CustomSoundChannelBtn.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_SoundAutoPlayChannelBtn.gameObject).onClick = OnBtnClick;

            UIEventListener.Get(m_CustomSoundWhisperBtn.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_SoundAutoPlayWhisperBtn.gameObject).onClick = OnBtnClick;

            UIEventListener.Get(m_CustomSoundWorldBtn.gameObject).onClick = OnBtnClick;
            UIEventListener.Get(m_SoundAutoPlayWorldBtn.gameObject).onClick = OnBtnClick;

            // Draws the initial toggle state from the stored mask, since no click has happened
            // yet.
            UpdateAllBtnState();
        }

        /// <summary>
        /// Flips exactly one bit and leaves every other bit untouched, including the group members
        /// of a master bit that is switched off. Those dependents are only disabled, so their
        /// values are still in place when the master is set again.
        /// </summary>
        void OnBtnClick(GameObject Sender)
        {            
            // Read fresh on each click into a local int, which is written back only through
            // UpdateSettingState.
            int chatSymbol = XMain.instance.localSetting.chatSetting;
            int SymbolFlag = 0;
            // The clear button empties both the chat text manager and the news display, then
            // returns without touching the mask or redrawing.
            if (Sender.Equals(m_ClearBtn.gameObject)) {
                XMain.instance.lobby.m_ChatController.m_ChatTextMgr.ClearAllMsg();
                JSNewsShowFast.instance.ClearAll();
                return;
            }
            // This chain maps each toggle button to exactly one flag; the clear button has already
            // returned above.
            if (Sender.Equals(m_ChannelBtn.gameObject)) {
                SymbolFlag = ENABLE_SYS_MSG;
            } else if (Sender.Equals(m_WhisperBtn.gameObject)) {
                SymbolFlag = ENABLE_WHISPER;
            } else if (Sender.Equals(m_StickerBtn.gameObject)) {
                SymbolFlag = ENABLE_STICKER_SHOW;
            } else if (Sender.Equals(m_StickerWhisperBtn.gameObject)) {
                SymbolFlag = ENABLE_STICKER_WHISPER;
            } else if (Sender.Equals(m_WorldBtn.gameObject))
            {
                SymbolFlag = ENABLE_SYS_BROADCAST_MSG;
            }
            else if (Sender.Equals(m_StickerWorldBtn.gameObject))
            {
                SymbolFlag = ENABLE_STICKER_WORLD;
            }
            else if (Sender.Equals(m_CustomStickerBtn.gameObject)) {
                SymbolFlag = ENABLE_MY_STICKER_SHOW;
            } else if (Sender.Equals(m_CustomStickerWhisperBtn.gameObject)) {
                SymbolFlag = ENABLE_MY_STICKER_WHISPER;
            }
            else if (Sender.Equals(m_CustomStickerWorldBtn.gameObject))
            {
                SymbolFlag = ENABLE_MY_STICKER_WORLD;
            }
            else if (Sender.Equals(m_CustomSoundChannelBtn.gameObject)) {
                SymbolFlag = ENABLE_MY_STICKER_SOUND;
            } else if (Sender.Equals(m_SoundAutoPlayChannelBtn.gameObject)) {
                SymbolFlag = ENABLE_MY_STICKER_AUTOPLAY;
            } else if(Sender.Equals(m_CustomSoundWhisperBtn.gameObject)){
                SymbolFlag = ENABLE_MY_STICKER_SOUND_WHISPER;
            } else if (Sender.Equals(m_SoundAutoPlayWhisperBtn.gameObject)) {
                SymbolFlag = ENABLE_MY_STICKER_AUTOPLAY_WHISPER;
            }
            else if (Sender.Equals(m_CustomSoundWorldBtn.gameObject))
            {
                SymbolFlag = ENABLE_MY_STICKER_SOUND_WORLD;
            }
            else if (Sender.Equals(m_SoundAutoPlayWorldBtn.gameObject))
            {
                SymbolFlag = ENABLE_MY_STICKER_AUTOPLAY_WORLD;
            }

            // A clear bit is set and a set bit is cleared. E.g. with mask 768 (channel 256 plus
            // sticker 512), a sticker click gives 768 & ~512 = 256, and a second click gives 256 |
            // 512 = 768. An unmatched sender leaves SymbolFlag at 0, so the mask is passed on
            // unchanged.
            if ((chatSymbol & SymbolFlag) == 0) {
                chatSymbol = chatSymbol | SymbolFlag;
            } else {
                chatSymbol = chatSymbol & (~SymbolFlag);
            }
            // UpdateAllBtnState rereads localSetting.chatSetting instead of using chatSymbol, so
            // the buttons show the new value only if UpdateSettingState stores it there; this call
            // has to come first.
            XMain.instance.lobby.m_ChatController.m_ChatTextMgr.UpdateSettingState(chatSymbol);
            UpdateAllBtnState();
            // Puts the clicked button back into its normal state at once and copies its new normal
            // sprite onto its UISprite. The button then shows the toggled checkbox right away
            // instead of keeping its pressed or hover look.
            UIButton theButton = Sender.GetComponent<UIButton>();
            theButton.SetState(UIButtonColor.State.Normal,true);
            Sender.GetComponent<UISprite>().spriteName = theButton.normalSprite;
        }

        /// <summary>
        /// Recomputes every button's sprites and enabled flags from the stored mask; it keeps no
        /// state of its own, so repeated calls give the same result.
        /// </summary>
        void UpdateAllBtnState() {
            // Returns without drawing when the main instance or its lobby is missing.
            if (XMain.instance == null || XMain.instance.lobby == null) {
                return;
            }
            int chatSymbol = XMain.instance.localSetting.chatSetting;
            // channel
            if ((chatSymbol & ENABLE_SYS_MSG) != 0) {
                m_ChannelBtn.normalSprite = OnImageName[0];
                m_ChannelBtn.hoverSprite = OnImageName[1];
                m_ChannelBtn.pressedSprite = OnImageName[2];
                // A set channel bit enables the channel's four dependent buttons and a clear one
                // disables them. The sound block further down can disable autoplay again, so this
                // block must stay before it.
                m_StickerBtn.isEnabled = true;
                m_CustomStickerBtn.isEnabled = true;
                m_CustomSoundChannelBtn.isEnabled = true;
                m_SoundAutoPlayChannelBtn.isEnabled = true;
            } else {
                m_ChannelBtn.normalSprite = OffImageName[0];
                m_ChannelBtn.hoverSprite = OffImageName[1];
                m_ChannelBtn.pressedSprite = OffImageName[2];
                m_StickerBtn.isEnabled = false;
                m_CustomStickerBtn.isEnabled = false;
                m_CustomSoundChannelBtn.isEnabled = false;
                m_SoundAutoPlayChannelBtn.isEnabled = false;
            }
            // whisper
            if ((chatSymbol & ENABLE_WHISPER) != 0) {
                m_WhisperBtn.normalSprite = OnImageName[0];
                m_WhisperBtn.hoverSprite = OnImageName[1];
                m_WhisperBtn.pressedSprite = OnImageName[2];
                // Same gating for the whisper group's four dependents.
                m_StickerWhisperBtn.isEnabled = true;
                m_CustomStickerWhisperBtn.isEnabled = true;
                m_CustomSoundWhisperBtn.isEnabled = true;
                m_SoundAutoPlayWhisperBtn.isEnabled = true;
            } else {
                m_WhisperBtn.normalSprite = OffImageName[0];
                m_WhisperBtn.hoverSprite = OffImageName[1];
                m_WhisperBtn.pressedSprite = OffImageName[2];
                m_StickerWhisperBtn.isEnabled = false;
                m_CustomStickerWhisperBtn.isEnabled = false;
                m_CustomSoundWhisperBtn.isEnabled = false;
                m_SoundAutoPlayWhisperBtn.isEnabled = false;
            }

            //world
            if ((chatSymbol & ENABLE_SYS_BROADCAST_MSG) != 0)
            {
                m_WorldBtn.normalSprite = OnImageName[0];
                m_WorldBtn.hoverSprite = OnImageName[1];
                m_WorldBtn.pressedSprite = OnImageName[2];
                // Same gating for the world group's four dependents.
                m_StickerWorldBtn.isEnabled = true;
                m_CustomStickerWorldBtn.isEnabled = true;
                m_CustomSoundWorldBtn.isEnabled = true;
                m_SoundAutoPlayWorldBtn.isEnabled = true;
            }
            else
            {
                m_WorldBtn.normalSprite = OffImageName[0];
                m_WorldBtn.hoverSprite = OffImageName[1];
                m_WorldBtn.pressedSprite = OffImageName[2];
                m_StickerWorldBtn.isEnabled = false;
                m_CustomStickerWorldBtn.isEnabled = false;
                m_CustomSoundWorldBtn.isEnabled = false;
                m_SoundAutoPlayWorldBtn.isEnabled = false;
            }

            if ((chatSymbol & ENABLE_STICKER_SHOW) != 0) {
                // Sticker toggles show their own bit even while a cleared master bit disables
                // them, so the user sees the value that will apply once the master is set again.
                m_StickerBtn.normalSprite = OnImageName[0];
                m_StickerBtn.hoverSprite = OnImageName[1];
                m_StickerBtn.pressedSprite = OnImageName[2];
            } else {
                m_StickerBtn.normalSprite = OffImageName[0];
                m_StickerBtn.hoverSprite = OffImageName[1];
                m_StickerBtn.pressedSprite = OffImageName[2];
            }
            if ((chatSymbol & ENABLE_STICKER_WHISPER) != 0) {
                m_StickerWhisperBtn.normalSprite = OnImageName[0];
                m_StickerWhisperBtn.hoverSprite = OnImageName[1];
                m_StickerWhisperBtn.pressedSprite = OnImageName[2];
            } else {
                m_StickerWhisperBtn.normalSprite = OffImageName[0];
                m_StickerWhisperBtn.hoverSprite = OffImageName[1];
                m_StickerWhisperBtn.pressedSprite = OffImageName[2];
            }
            if ((chatSymbol & ENABLE_STICKER_WORLD) != 0)
            {
                m_StickerWorldBtn.normalSprite = OnImageName[0];
                m_StickerWorldBtn.hoverSprite = OnImageName[1];
                m_StickerWorldBtn.pressedSprite = OnImageName[2];
            }
            else
            {
                m_StickerWorldBtn.normalSprite = OffImageName[0];
                m_StickerWorldBtn.hoverSprite = OffImageName[1];
                m_StickerWorldBtn.pressedSprite = OffImageName[2];
            }

            if ((chatSymbol & ENABLE_MY_STICKER_SHOW) != 0) {
                m_CustomStickerBtn.normalSprite = OnImageName[0];
                m_CustomStickerBtn.hoverSprite = OnImageName[1];
                m_CustomStickerBtn.pressedSprite = OnImageName[2];
            } else {
                m_CustomStickerBtn.normalSprite = OffImageName[0];
                m_CustomStickerBtn.hoverSprite = OffImageName[1];
                m_CustomStickerBtn.pressedSprite = OffImageName[2];
            }
            if ((chatSymbol & ENABLE_MY_STICKER_WHISPER) != 0) {
                m_CustomStickerWhisperBtn.normalSprite = OnImageName[0];
                m_CustomStickerWhisperBtn.hoverSprite = OnImageName[1];
                m_CustomStickerWhisperBtn.pressedSprite = OnImageName[2];
            } else {
                m_CustomStickerWhisperBtn.normalSprite = OffImageName[0];
                m_CustomStickerWhisperBtn.hoverSprite = OffImageName[1];
                m_CustomStickerWhisperBtn.pressedSprite = OffImageName[2];
            }
            if ((chatSymbol & ENABLE_MY_STICKER_WORLD) != 0)
            {
                m_CustomStickerWorldBtn.normalSprite = OnImageName[0];
                m_CustomStickerWorldBtn.hoverSprite = OnImageName[1];
                m_CustomStickerWorldBtn.pressedSprite = OnImageName[2];
            }
            else
            {
                m_CustomStickerWorldBtn.normalSprite = OffImageName[0];
                m_CustomStickerWorldBtn.hoverSprite = OffImageName[1];
                m_CustomStickerWorldBtn.pressedSprite = OffImageName[2];
            }
            // channel sound
            if ((chatSymbol & ENABLE_MY_STICKER_SOUND) != 0) {
                m_CustomSoundChannelBtn.normalSprite = OnImageName[0];
                m_CustomSoundChannelBtn.hoverSprite = OnImageName[1];
                m_CustomSoundChannelBtn.pressedSprite = OnImageName[2];                
            } else {
                m_CustomSoundChannelBtn.normalSprite = OffImageName[0];
                m_CustomSoundChannelBtn.hoverSprite = OffImageName[1];
                m_CustomSoundChannelBtn.pressedSprite = OffImageName[2];
                // A clear sound bit disables autoplay after the channel block may have enabled it,
                // and the set branch never enables it, so autoplay is usable only with both bits
                // set. E.g. mask 256 enables autoplay in the channel block and disables it here,
                // while 256 | 2048 leaves it enabled.
                m_SoundAutoPlayChannelBtn.isEnabled = false;
            }
            // Autoplay's sprite follows its own bit even while the button is disabled.
            if ((chatSymbol & ENABLE_MY_STICKER_AUTOPLAY) != 0) {
                m_SoundAutoPlayChannelBtn.normalSprite = OnImageName[0];
                m_SoundAutoPlayChannelBtn.hoverSprite = OnImageName[1];
                m_SoundAutoPlayChannelBtn.pressedSprite = OnImageName[2];
            } else {
                m_SoundAutoPlayChannelBtn.normalSprite = OffImageName[0];
                m_SoundAutoPlayChannelBtn.hoverSprite = OffImageName[1];
                m_SoundAutoPlayChannelBtn.pressedSprite = OffImageName[2];
            }

            // whisper sound
            if ((chatSymbol & ENABLE_MY_STICKER_SOUND_WHISPER) != 0) {
                m_CustomSoundWhisperBtn.normalSprite = OnImageName[0];
                m_CustomSoundWhisperBtn.hoverSprite = OnImageName[1];
                m_CustomSoundWhisperBtn.pressedSprite = OnImageName[2];                
            } else {
                m_CustomSoundWhisperBtn.normalSprite = OffImageName[0];
                m_CustomSoundWhisperBtn.hoverSprite = OffImageName[1];
                m_CustomSoundWhisperBtn.pressedSprite = OffImageName[2];
                // Same override for whisper: with 65536 alone autoplay is disabled, with 65536 |
                // 524288 it stays enabled.
                m_SoundAutoPlayWhisperBtn.isEnabled = false;
            }
            if ((chatSymbol & ENABLE_MY_STICKER_AUTOPLAY_WHISPER) != 0) {
                m_SoundAutoPlayWhisperBtn.normalSprite = OnImageName[0];
                m_SoundAutoPlayWhisperBtn.hoverSprite = OnImageName[1];
                m_SoundAutoPlayWhisperBtn.pressedSprite = OnImageName[2];
            } else {
                m_SoundAutoPlayWhisperBtn.normalSprite = OffImageName[0];
                m_SoundAutoPlayWhisperBtn.hoverSprite = OffImageName[1];
                m_SoundAutoPlayWhisperBtn.pressedSprite = OffImageName[2];
            }

            // world sound

            if ((chatSymbol & ENABLE_MY_STICKER_SOUND_WORLD) != 0)
            {
                // The world sound toggle's sprite follows bit 27, which is 134217728.
                m_CustomSoundWorldBtn.normalSprite = OnImageName[0];
                m_CustomSoundWorldBtn.hoverSprite = OnImageName[1];
                m_CustomSoundWorldBtn.pressedSprite = OnImageName[2];
            }
            else
            {
                m_CustomSoundWorldBtn.normalSprite = OffImageName[0];
                m_CustomSoundWorldBtn.hoverSprite = OffImageName[1];
                m_CustomSoundWorldBtn.pressedSprite = OffImageName[2];
                // Same override for world: autoplay stays enabled only with both 16777216 and
                // 134217728 set.
                m_SoundAutoPlayWorldBtn.isEnabled = false;
            }
            // The world autoplay sprite follows bit 28 even while the button is disabled.
            if ((chatSymbol & ENABLE_MY_STICKER_AUTOPLAY_WORLD) != 0)
            {
                m_SoundAutoPlayWorldBtn.normalSprite = OnImageName[0];
                m_SoundAutoPlayWorldBtn.hoverSprite = OnImageName[1];
                m_SoundAutoPlayWorldBtn.pressedSprite = OnImageName[2];
            }
            else
            {
                m_SoundAutoPlayWorldBtn.normalSprite = OffImageName[0];
                m_SoundAutoPlayWorldBtn.hoverSprite = OffImageName[1];
                m_SoundAutoPlayWorldBtn.pressedSprite = OffImageName[2];
            }
        }
    }
}
