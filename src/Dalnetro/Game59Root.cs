/*
 * Bridges the lobby's game-instance interface to Game59Main and owns the looping background music.
 * In offline mode Start builds the game itself; online, NewGameInitialData parses the server's
 * init packet, sets the machine number, builds the game, places the starting icons and hands the
 * rest of the stream to the history setup. NetworkHandle then routes spin results and history
 * updates by their first byte. All music calls share bgMusic, the currently playing AudioSource.
 * Leaving the game stops coroutines, resets the spin and stops that track, except in offline mode.
 */
using Lobby;
using UnityEngine;

namespace Dalnetro
{
    public class Game59Root : GameInstance
    {
        public bool m_bTestMoney;
        public Game59Main m_game59Main;
        public AudioSource bgMusic;
        /// <summary>
        /// Maps music slot 0, 1 or 2 to a SoundManager sound id; any other slot throws
        /// IndexOutOfRangeException.
        /// </summary>
        int[] m_iBGMusicIndex = new int[] { 43, 30, 56 };
        /// <summary>
        /// Starting reel icons from the init packet; it has 15 slots, so a packet announcing more
        /// than 15 icons throws while filling it.
        /// </summary>
        int[] initIcons = new int[15];

        private void Awake()
        {
            // Test Code
            this.m_game59Main.m_gameControlMgr.offlineMode = false;

            // 單機
            if (this.m_game59Main.m_gameControlMgr.offlineMode)
            {
                // Offline only: keep the screen awake, keep running when unfocused, sync to every
                // second vblank and cap the frame rate at 30.
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                Application.runInBackground = true;
                QualitySettings.vSyncCount = 2;
                Application.targetFrameRate = 30;
                BasicInfo.Level = 100;
            }
        }

        private void Start()
        {
            // 單機
            if (m_game59Main.m_gameControlMgr.offlineMode)
            { 
                if (XMain.instance.lobby != null)
                    XMain.instance.lobby.backgroundPanel.SetActive(false);

                // Init 從這裡開始
                m_game59Main.Init();
                // Offline start: mute the lobby music player before starting this game's track 0.
                MusicPlayer.Mute();
                ChangeBackMusic(0);
            }
        }

        /// <summary>
        /// 再來無限的遊戲音效
        /// </summary>
        /// <param name="sound"></param>
        public void ChangeBackMusic(int sound)
        {
            // Starts a new loop without stopping the previous one; BackMusicChange is the variant
            // that stops bgMusic first.
            bgMusic = SoundManager.GetInstance.BGLoop(m_iBGMusicIndex[sound]);
        }

        public void BackMusicChange(int sound)
        {
            if (bgMusic != null)
                bgMusic.Stop();
            bgMusic = null;
            bgMusic = SoundManager.GetInstance.BGLoop(m_iBGMusicIndex[sound]);
        }

        public void SetMusicVolume(float volume)
        {
            if (bgMusic == null)
                return;
            // Scales by the player's local volume setting, e.g. 0.5 with a setting of 0.8 gives
            // 0.4.
            bgMusic.volume = volume * SoundManager.GetInstance.GetLocalSettingVolume();
        }

        public void BackMusicFadeIn(int sound)
        {
            var loopSound = SoundPlayer.PlaySoundFadeOut(bgMusic, 1f);
            // Passes the current track to PlaySoundFadeOut with 1f, then starts the chosen sound
            // as a new loop with no fade and keeps it in bgMusic.
            bgMusic = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(m_iBGMusicIndex[sound]), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        public void BackMusicStop()
        {
            // 單機不動無限的遊戲音效
            if (m_game59Main.m_gameControlMgr.offlineMode)
                return;

            // Online only, so an offline session keeps its music when the lobby asks to stop.
            if (bgMusic != null)
                bgMusic.Stop();
            bgMusic = null;
        }

        //-----------------------------新接口-------------------------------
        public override void gameInitialData(byte[] data)
        {
        }

        public override void NewGameInitialData(byte[] data)
        {
            // 處理初始化的夾心數值
            MusicPlayer.Mute();
            ChangeBackMusic(0);
            ByteArray itData = new ByteArray(data);
            // Skips the first byte; the fields then follow as state, machine number, icon count
            // and one unsigned byte per icon.
            itData.position = 1;

            int state = itData.readUnsignedByte();

            int gameInstance = ByteArray.readInt(itData, 3);
            int n = ByteArray.readInt(itData, 2);

            m_game59Main.m_gameControlMgr.machineNo = gameInstance;

            for (int i = 0; i < n; i++)
            {
                int index = itData.readUnsignedByte();

                initIcons[i] = index;
            }

            // Order matters: icons are remapped, the game is built with Init, then the remapped
            // icons are placed.
            initIcons = m_game59Main.ChangeIconIndex(initIcons);
            m_game59Main.Init();

            m_game59Main.SetInitIcon(initIcons);
            // itData goes by ref with its position just past the icon bytes, so the history reader
            // continues from there.
            handleSetNewHistoricalInfo(gameInstance, state, ref itData);
        }

        public override void backToSelector()
        {
            // Stops coroutines before resetting the spin, then stops the music.
            CoroutineMgr.GetInstance.StopAllCoroutines();
            m_game59Main.OnSpinReset();
            BackMusicStop();
        }

        public override void NetworkHandle(ref byte[] Data)
        {
            // The first byte selects the message; any other action is ignored.
            byte action = Data[0];

            switch (action)
            {
                case (byte)NetAction.Optional:
                    bool b = handleOnGameRun(ref Data);
                    break;
                case (byte)NetAction.GC_Global_HistoryList:
                    handleOnUpdateHistoryData(ref Data);
                    break;
                default:
                    break;
            }
        }

        // Message Handle
        private bool handleOnGameRun(ref byte[] data)
        {
            ByteArray byteArray = new ByteArray(data);

            // Position 1 skips the action byte so ClientStart reads only the payload.
            byteArray.position = 1;

            m_game59Main.ClientStart(byteArray);

            return true;
        }

        private void handleOnInitHistoryData(ref byte[] Data)
        {
            m_game59Main.SetInitHistoryData(ref Data);
        }

        private void handleSetNewHistoricalInfo(int no, int type, ref ByteArray Data)
        {
            m_game59Main.SetNewHistoricalInfo(no, type, ref Data);
        }

        private void handleOnUpdateHistoryData(ref byte[] Data)
        {
            m_game59Main.SetNextDayHistoryData(ref Data);
        }

        private void OnDestroy()
        {
            // 單機
            if (m_game59Main.m_gameControlMgr.offlineMode)
            {
                // Offline only: restore the lobby background that Start hid.
                if (XMain.instance.lobby != null)
                    XMain.instance.lobby.backgroundPanel.SetActive(true);
            }
            BackMusicStop();
        }
    }
}
