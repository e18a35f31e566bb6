/*
 * Drives the lobby settings panel: volume sliders, on/off toggles, marquee filters, quick-chat and
 * music pickers, account buttons and the delete-game panel. Start copies the saved values from
 * XMain.instance.localSetting into the widgets and wires the click handlers. Each handler writes
 * one setting and applies it right away to the player or lobby objects. Toggles keep their state
 * in the sprite name, so clicks read the sprite, flip it and redraw it. Within this file the
 * settings are saved only in close, which also hides the panel.
 */
using Public;
using Utility;
using UnityEngine;

namespace Lobby
{
    public class SoundPanel : MonoBehaviour
    {
        public UIPopupList                  musicList = null;

        public UISlider                     musicSlider = null;

        public UISlider                     soundSlider = null;

        public UISlider                     voiceSlider = null;
        
        public UISprite                     gameShake = null;

        public UISprite                     handShake = null;

        public UISprite                     marquee = null;
        
        public UISprite                     marqueeType1 = null;

        public UISprite                     marqueeType2 = null;

        public UISprite                     marqueeType3 = null;

        public GameObject                   nodeChatDuration = null;

        public GameObject                   nodeMarqueeTypes = null;

        public UIPopupList                  chatList = null;

        public GameObject                   btnLogout;

        public GameObject                   btnVerifyID;

        public UISprite                     giftEffect = null;
        
        public GameObject                   giftEffectNode = null;
        
        [SerializeField]
        private UIButton deleteInfoBtn;
        [SerializeField]
        private UIButton deleteGameBtn;
        [SerializeField]
        private GameObject deleteGamePanelPrefab;
        private GameObject mDeleteGamePanel;
        
        /// <summary>
        /// Set at the end of Start so that the next onMusicVolumeChanged call is ignored, leaving
        /// the saved music volume untouched.
        /// </summary>
        bool avoidFirstMusicVolumnChanged;

        /// <summary>
        /// Found on the first verify click and cached for later clicks.
        /// </summary>
        UIInput inputPersonalID;
        

        void Start()
        {
            // Sliders and toggles are filled before the listeners are wired. The Set* helpers also
            // play the switch sound when the lobby's sound player exists.
            musicSlider.value   = XMain.instance.localSetting.musicVolume;
            soundSlider.value   = XMain.instance.localSetting.soundVolume;
            voiceSlider.value   = XMain.instance.localSetting.voiceVolume;
            this.SetGameShake(XMain.instance.localSetting.gameShake);
            this.SetHandShake(XMain.instance.localSetting.handShake);
            this.SetMarquee(XMain.instance.localSetting.marquee);
            this.SetMarqueeType(XMain.instance.localSetting.marquee1, marqueeType1);
            this.SetMarqueeType(XMain.instance.localSetting.marquee2, marqueeType2);
            this.SetMarqueeType(XMain.instance.localSetting.marquee3, marqueeType3);
            this.SetGiftEffect(XMain.instance.localSetting.giftEffect);

            // Assigning onClick replaces any handler already on these objects rather than adding
            // another.
            UIEventListener.Get(gameShake.gameObject).onClick      = onClickGameShake;
            UIEventListener.Get(handShake.gameObject).onClick      = onClickHandShake;
            UIEventListener.Get(marquee.gameObject).onClick        = onClickMarquee;
            UIEventListener.Get(marqueeType1.gameObject).onClick   = onClickMarqueeType1;
            UIEventListener.Get(marqueeType2.gameObject).onClick   = onClickMarqueeType2;
            UIEventListener.Get(marqueeType3.gameObject).onClick   = onClickMarqueeType3;
            UIEventListener.Get(btnLogout).onClick = XMain.instance.onClickLogout;
            UIEventListener.Get(btnVerifyID).onClick = this.onClickVerifyID;
            UIEventListener.Get(giftEffect.gameObject).onClick     = this.onClickGiftEffect;
            EventDelegate.Add(deleteInfoBtn.onClick, OnClickDeleteInfoBtn);
            EventDelegate.Add(deleteGameBtn.onClick, OnClickDeleteGameBtn);
            
            int index = XMain.instance.localSetting.chatIndex;
			// A saved index outside the list leaves the chat picker's label and value as they are.
			if(index >= 0 && index < chatList.items.Count)
			{
                // The popup's first child label is set by hand as well as the value, so the shown
                // text matches the saved choice.
                chatList.transform.GetChild(0).GetComponent<UILabel>().text = chatList.items[index];
                chatList.value = chatList.items[index];
			}

            //设置选项
            musicList.items.Clear();
            // The music choices are rebuilt from a comma-separated system message, so their count
            // and order come from that text. The saved musicIndex refers to positions in this
            // list.
            string[] styles = Utility.RentetiaUtility.GetSystemMsg(12182).Split(',');
            for (int i = 0; i < styles.Length; ++i) {
                musicList.items.Add(styles[i]);
            }

            index = XMain.instance.localSetting.musicIndex;
            // Falls back to the first entry when the saved index is out of range. For example,
            // musicIndex 5 with three entries shows entry 0 but does not change the saved index.
            if (index >= 0 && index < musicList.items.Count) {
                musicList.transform.GetChild(0).GetComponent<UILabel>().text = musicList.items[index];
                musicList.value = musicList.items[index];
            }
            else if (musicList.items.Count > 0) {
                musicList.transform.GetChild(0).GetComponent<UILabel>().text = musicList.items[0];
                musicList.value = musicList.items[0];
            }

            avoidFirstMusicVolumnChanged = true;
            
            nodeChatDuration.SetActive(true);
            nodeMarqueeTypes.SetActive(false);
        }


        /// <summary>
        /// Runs each time the panel is enabled, so the verify-ID button starts hidden on every
        /// open.
        /// </summary>
        void OnEnable() {
            btnVerifyID.SetActive(false);
        }

        //打开设置面板
        public void open()
        {
            gameObject.SetActive(true);
        }

        public void close()
        {
            // Popups are closed first so no dropdown stays open over the lobby. Settings are saved
            // before the panel is deactivated.
            chatList.CloseSelf();
            musicList.CloseSelf();
            if (null != mDeleteGamePanel)
            {
                NGUITools.SetActive(mDeleteGamePanel.gameObject, false);
            }
            XMain.instance.localSetting.Save();
            gameObject.SetActive(false);
        }

        public void onClickBack()
        {
            if (XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null) {
                // The back action goes through the launch bar's option handler rather than calling
                // close directly.
                XMain.instance.lobby.launchBar.onClickOption(null);
            }
        }

        //选择快捷聊天
        public void onSelectChat()
        {
            if (null == chatList)
                return;

            // Linear search for the selected item's position. If the value is not in the list,
            // index ends equal to items.Count and is saved as it is.
            int index = 0;
            foreach (var it in chatList.items)
            {
                if (it == chatList.value)
                {
                    break;
                }
                ++index;
            }

            if (chatList == null)
                return;

            XMain.instance.localSetting.chatIndex = index;
            JSNewsShowFast.instance.SetOpen(XMain.instance.localSetting.chatValue);
        }

        //选择音乐
        public void onSelectMusic() {
            if (null == musicList)
                return;

            // Same search as onSelectChat. An unmatched value gives index equal to items.Count.
            int index = 0;
            foreach (var it in musicList.items) {
                if (it == musicList.value) {
                    break;
                }
                ++index;
            }

            // Selections that arrive while the panel object is inactive are neither saved nor
            // played.
            if (!gameObject.activeSelf)
                return;

            if (musicList == null)
                return;
            XMain.instance.localSetting.musicIndex = index;
            MusicPlayer.Play(index);
            // Track 0 plays once and every other track loops.
            if (index == 0) {
                MusicPlayer.loop = false;
            }
            else {
                MusicPlayer.loop = true;
            }
        }

        //启用背景音乐
        public void enableMusicSetting(){
            // Greys out and disables both the music slider and the music picker, or re-enables
            // them in white. Every child widget of the picker is recoloured too.
            ExtraNGUITool.SetSliderEnabled(musicSlider.GetComponent<UISlider>(), true, Color.white);
            ExtraNGUITool.SetColliderEnabled(musicList.gameObject, true);
            var widgets = musicList.GetComponentsInChildren<UIWidget>();
            foreach(var wid in widgets){
                wid.color = Color.white;
            }
        }

        //禁用背景音乐
        public void disableMusicSetting(){
            ExtraNGUITool.SetSliderEnabled(musicSlider.GetComponent<UISlider>(), false, Color.gray);
            ExtraNGUITool.SetColliderEnabled(musicList.gameObject, false);
            var widgets = musicList.GetComponentsInChildren<UIWidget>();
            foreach(var wid in widgets){
                wid.color = Color.gray;
            }
        }

        public void onMusicVolumeChanged()
        {
            // Swallows one call after Start. That call writes nothing and sets no volume, and the
            // flag then clears for good.
            if (avoidFirstMusicVolumnChanged) {
                avoidFirstMusicVolumnChanged = false;
                return;
            }

            if (null == musicSlider)
                return;

            float value = musicSlider.value;
            XMain.instance.localSetting.musicVolume = value;
            SoundPlayer.SetVolume(SoundPlayer.SoundType.Music, value);
        }

        public void onSoundVolumeChanged()
        {
            if (null == soundSlider)
                return;

            float value = soundSlider.value;
            XMain.instance.localSetting.soundVolume = value;
            SoundPlayer.SetVolume(SoundPlayer.SoundType.Sound, value);
        }
        public void OnVoiceVolmeChanged()
        {
            float value = voiceSlider.value;
            XMain.instance.localSetting.voiceVolume = value;
            SoundPlayer.SetVolume(SoundPlayer.SoundType.Voice, value);
        }
        public void onClickGameShake(GameObject go)
        {
            // The sprite is the source of state. If it currently shows "bt_off", the setting
            // becomes true and the sprite flips to "bt_on", and the reverse.
            XMain.instance.localSetting.gameShake = gameShake.spriteName.Equals("bt_off");
            this.SetGameShake(XMain.instance.localSetting.gameShake);
        }
        public void onClickHandShake(GameObject go)
        {
            XMain.instance.localSetting.handShake = handShake.spriteName.Equals("bt_off");
            this.SetHandShake(XMain.instance.localSetting.handShake);
        }
        public void onClickMarquee(GameObject go)
        {
            XMain.instance.localSetting.marquee = marquee.spriteName.Equals("bt_off");
            this.SetMarquee(XMain.instance.localSetting.marquee);
            // The lottery marquee is first hidden, then shown again only when marquees are on and
            // the lobby reports a running lottery.
            XMain.instance.lobby.marquees.gameObject.SetActive(XMain.instance.localSetting.marquee);
            XMain.instance.lobby.marqueesLottery.gameObject.SetActive(false);
            if (XMain.instance.localSetting.marquee && XMain.instance.lobby.isUnderLottery)
                XMain.instance.lobby.marqueesLottery.gameObject.SetActive(true);
        }
        public void SetMarqueeActive(bool _bEnable)
        {
            // Hides both marquees by scaling them to zero instead of deactivating them, so their
            // active state is left unchanged.
            Vector3 v3ActiveScale = _bEnable ? new Vector3(1,1,1) : new Vector3(0,0,1);
            XMain.instance.lobby.marquees.gameObject.transform.localScale = v3ActiveScale;
            XMain.instance.lobby.marqueesLottery.gameObject.transform.localScale = v3ActiveScale;
        }
        #region 删除个资、游戏相关按键功能
        private void OnClickDeleteInfoBtn()
        {
            // Deleting personal info only shows a system message box here.
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(50040));
        }

        private void OnClickDeleteGameBtn()
        {
            // The delete-game panel is created from the prefab on the first click as a child of
            // this panel. Later clicks reuse it, and close hides it.
            if (null == mDeleteGamePanel)
            {
                mDeleteGamePanel = NGUITools.AddChild(gameObject, deleteGamePanelPrefab);
                mDeleteGamePanel.transform.localPosition = new Vector3(640, -360);
            }

            NGUITools.SetActive(mDeleteGamePanel, true);
        }
        #endregion
        
        public void onClickGiftEffect(GameObject go)
        {
            XMain.instance.localSetting.giftEffect = giftEffect.spriteName.Equals("bt_off");
            this.SetGiftEffect(XMain.instance.localSetting.giftEffect);
        }

        public void onClickMarqueeType1(GameObject go)
        {
            // Marquee type toggles use "btn_show"/"btn_unshow" sprites rather than
            // "bt_on"/"bt_off". Turning type 1 off removes normal entries from the lottery
            // marquee.
            XMain.instance.localSetting.marquee1 = marqueeType1.spriteName.Equals("btn_unshow");
            this.SetMarqueeType(XMain.instance.localSetting.marquee1, marqueeType1);
            if (!XMain.instance.localSetting.marquee1 )
                XMain.instance.lobby.marqueesLottery.removeNormalMarquee();
        }

        public void onClickMarqueeType2(GameObject go)
        {
            XMain.instance.localSetting.marquee2 = marqueeType2.spriteName.Equals("btn_unshow");
            this.SetMarqueeType(XMain.instance.localSetting.marquee2, marqueeType2);
            // Turning type 2 off removes normal entries from the regular marquee.
            if (!XMain.instance.localSetting.marquee2)
                XMain.instance.lobby.marquees.removeNormalMarquee();
        }
        
        public void onClickMarqueeType3(GameObject go)
        {
            XMain.instance.localSetting.marquee3 = marqueeType3.spriteName.Equals("btn_unshow");
            this.SetMarqueeType(XMain.instance.localSetting.marquee3, marqueeType3);
            // Turning type 3 off removes chat entries from the regular marquee.
            if (!XMain.instance.localSetting.marquee3 )
                XMain.instance.lobby.marquees.removeChatMarquee();
        }

        public void SetGameShake(bool a_enabled)
        {
            this.gameShake.spriteName = a_enabled ? "bt_on" : "bt_off";
        }
        public void SetHandShake(bool a_enabled)
        {
            this.handShake.spriteName = a_enabled ? "bt_on" : "bt_off";
        }

        public void SetMarquee(bool a_enabled)
        {
            // The sprite is updated first. The switch sound is skipped when XMain is being
            // destroyed or when the lobby or its sound player is missing.
            this.marquee.spriteName = a_enabled ? "bt_on" : "bt_off";
            if (XMain.isDestroy)
                return;
            
            if (XMain.instance.lobby == null)
                return;
            if (XMain.instance.lobby.sounds == null)
                return;
            XMain.instance.lobby.sounds.Play("10.onOff");
        }
        
        public void SetGiftEffect(bool a_enabled)
        {
            this.giftEffect.spriteName = a_enabled ? "bt_on" : "bt_off";
            if (XMain.isDestroy)
                return;
            
            if (XMain.instance.lobby == null)
                return;
            if (XMain.instance.lobby.sounds == null)
                return;
            XMain.instance.lobby.sounds.Play("10.onOff");
        }

        public void SetMarqueeType(bool a_enabled, UISprite marqueeType)
        {
            // The sprite is swapped on the sprite passed in, so one helper serves all three
            // marquee-type toggles.
            marqueeType.spriteName = a_enabled ? "btn_show" : "btn_unshow";
            if (XMain.isDestroy)
                return;
            
            if (XMain.instance.lobby == null)
                return;
            if (XMain.instance.lobby.sounds == null)
                return;
            XMain.instance.lobby.sounds.Play("10.onOff");

        }

        private void onClickVerifyID(GameObject go)
        {
            // The ID input is taken from the verify button's second child, so this depends on that
            // child order.
            if (inputPersonalID == null)
                inputPersonalID = this.btnVerifyID.transform.GetChild(1).gameObject.GetComponent<UIInput>();

            if (inputPersonalID == null)
                return;

            string strID = inputPersonalID.value;

            // An empty ID shows a system message and sends nothing.
            if (string.IsNullOrEmpty(strID)) {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(2000));
                    return;
            }

            string strDeviceID = Utility.RentetiaUtility.GetDeviceID();
            // The request is a fixed two-byte prefix and the UTF-16 bytes of
            // "deviceID<tab>enteredID". These are passed through A.NetUtil.Concat and then to
            // XMain.instance.send.
            byte[] data = A.NetUtil.Concat(
                new byte[2][]{
                    new byte[]{ 0x00, 0xeb },
                    System.Text.Encoding.Unicode.GetBytes(strDeviceID + "\t"+ strID),
                }
            );
            bool rtn = XMain.instance.send(data);
        }

        public void hideBackground(bool isHide)
        {
            if (XMain.isDestroy)
                return;
            // Does nothing while XMain reports being in the lobby. The background panel is toggled
            // only outside it.
            if (XMain.instance.isInLobby())
                return;
            if (XMain.instance.lobby != null)
            {
                if (XMain.instance.lobby.backgroundPanel != null)
                    XMain.instance.lobby.backgroundPanel.SetActive(!isHide);
            }
        }
    }
}
