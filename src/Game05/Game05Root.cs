/*
 * Acts as the scene-wide singleton for this slot game. At Awake it wires the main controller, and
 * afterwards it switches among the main, bonus, wall and horse pages while swapping the background
 * sound. It also routes server packets to Game05Main by the reply code held in their first byte.
 * Most methods read and write fields through the static instance rather than this, so they act on
 * whichever Game05Root last ran Awake. Initial data arrives through gameInitialData, which calls
 * Game05Main.Initial and then Init.
 */
using UnityEngine;

namespace Game05
{
    public class Game05Root : GameInstance
    {
        public AudioSource nowPlaySound;
        /// <summary>
        /// Pages 0 and 1 are GameObjects in the page array, which has two slots by default. Pages 2
        /// and 3 are not in that array; Game05Main shows them, see ChangePage.
        /// </summary>
        public enum PageState { PAGE_MAIN = 0, PAGE_BONUS = 1, PAGE_WALL = 2, PAGE_HORSE = 3 }
        public GameObject[] page = new GameObject[2];
        public Game05Main game05Main;
        public Game05BonusPage game05BonusPage;
        /// <summary>
        /// Index of the visible page as a PageState value; it starts at 0, the main page.
        /// </summary>
        [HideInInspector]
        public int currentPage;
        public bool isReceiveResult;
        public bool OfflineMode;
        /// <summary>
        /// Sound IDs indexed by ChangeBackSound's argument: 0 for the main page and 1 for every
        /// other page. The third slot holds -1, and no call in this file selects it.
        /// </summary>
        private int[] pageBackSountID = new int[] { (int)SoundManager.SoundDefine.desktop_bg, (int)SoundManager.SoundDefine.game_bg2, -1};
        public string DebugStr = string.Empty;
        static int MAX_PAGE_NUM;
        private static Game05Root instance = null;
        /// <summary>
        /// Returns the instance stored by Awake. If Awake has not run, each call searches the scene
        /// until a Game05Root is found, so the result can still be null.
        /// </summary>
        static public Game05Root GetInstance
        {
            get
            {
                if (null == instance)
                {
                    Game05Root tmpInstance= (Game05Root)FindObjectOfType(typeof(Game05Root));
                    if (null != tmpInstance)
                        instance = tmpInstance;
                }

                return instance;
            }
        }

        /// <summary>
        /// Registers this object as the singleton and passes the offline flag to the control
        /// manager. It also adds Game05Main.onRunScoreEnd to that manager's onRunScoreEnd event
        /// list. In offline mode music is muted as well.
        /// </summary>
        void Awake()
        {
            instance = this;
            game05Main.cGameControlMgr.offlineMode =OfflineMode;
            game05Main.cGameControlMgr.onRunScoreEnd.Add(new EventDelegate(game05Main.onRunScoreEnd));

            if (OfflineMode)
                MusicPlayer.Mute();

            game05BonusPage.Init();
        }

        /// <summary>
        /// Does nothing when the target is already the current page. Targets 2 and 3 are switched
        /// on through Game05Main and play sound 1, without hiding the page object that was showing.
        /// Any other target must lie in 0..page.Length-1 or it is ignored. Leaving 2 or 3 turns
        /// that view off through Game05Main; otherwise the old page object is deactivated. Then the
        /// new page is shown, with sound 0 for the main page and 1 for the others. Example: moving
        /// from 3 to 0 calls ChangeHorsePage(false), activates page[0] and restarts desktop_bg.
        /// </summary>
        public void ChangePage(int nPage)
        {
            if (null == instance) return;
            if (instance.currentPage != nPage)
            {
                if (nPage == 2)
                {
                    ChangeBackSound(1);
                    instance.currentPage = nPage;
                    game05Main.ChangeWallPage(true);
                }
                else if (nPage == 3)
                {
                    ChangeBackSound(1);
                    instance.currentPage = nPage;
                    game05Main.ChangeHorsePage(true);
                }
                else
                {
                    // Runs for every target other than 2 or 3 before the range check, so even an
                    // out-of-range index hides the mark.
                    game05Main.bonusFrameMark.gameObject.SetActive(false);
                  
                    if (nPage >= 0 && nPage < instance.page.Length)
                    {
                        if (instance.currentPage == 2)
                        {
                            game05Main.ChangeWallPage(false);
                        }
                        else if (instance.currentPage == 3)
                        {
                            game05Main.ChangeHorsePage(false);
                        }
                        else
                        {
                            instance.page[instance.currentPage].SetActive(false);
                        }                        
                        instance.currentPage = nPage;
                        
                        instance.page[instance.currentPage].SetActive(true);
                      
                        if (instance.currentPage == (int)PageState.PAGE_MAIN)
                        {
                            ChangeBackSound(0);
                        }
                        else
                        {
                            ChangeBackSound(1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plays the main-page sound without stopping any sound already playing. The returned
        /// AudioSource is kept so BackSoundStop can stop it later.
        /// </summary>
        public void StartMusic()
        {
            nowPlaySound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound((int)SoundManager.SoundDefine.desktop_bg), true);
        }

        /// <summary>
        /// Stops the current background sound first so that only one plays. The argument must be a
        /// valid index into pageBackSountID.
        /// </summary>
        public void ChangeBackSound(int sound)
        {
            BackSoundStop();
            instance.nowPlaySound = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(instance.pageBackSountID[sound]), true);
        }

        /// <summary>
        /// Clearing the reference after stopping makes a second call do nothing.
        /// </summary>
        public void BackSoundStop()
        {
            if (instance.nowPlaySound != null)
            {
                instance.nowPlaySound.Stop();
                instance.nowPlaySound = null;
            }
        }

        #region NetWork Send/Receive

        public override void gameInitialData(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            // Skips byte 0, which in NetworkHandle's packets holds the reply code.
            bt.position = 1;
            initGame(bt);
            game05Main.Init();
        }

        // 遊戲初始化
        void initGame(ByteArray bt)
        {
            // C# evaluates arguments left to right, so these reads consume the buffer in exactly
            // this order. Reordering or removing an argument shifts every later field.
            game05Main.Initial(ByteArray.readInt(bt, 2),
                                     ByteArray.readInt(bt, 4),
                                     ByteArray.readInt(bt, 4),
                                     ByteArray.readInt(bt, 4),
                                     ByteArray.readInt(bt, 3),
                                     bt.readUnsignedByte(),
                                     ByteArray.readInt(bt, 3),
                                     bt.readUnsignedByte(),
                                     ByteArray.readInt(bt, 3),
                                     bt.readUnsignedByte(),
                                     bt.readUnsignedByte(),
                                     bt.readUnsignedByte(),
                                     bt.readUnsignedByte(),
                                     bt.readUnsignedByte(),
                                     bt.readUnsignedByte(),
                                     bt.readUnsignedByte(),
                                     bt.readUnsignedByte(),
                                     bt.readUnsignedByte(),
                                     bt.readUnsignedByte(),
                                     bt.readUnsignedByte(),
                                     bt.readUnsignedByte(),
                                     bt.readUnsignedByte(),
                                     bt.readUnsignedByte(),
                                     bt.readUnsignedByte()
                                     );
        }

        /// <summary>
        /// Stops every coroutine on CoroutineMgr, which includes HorseFrameMachine's end sequence
        /// and each horse's stop animation started there. It then puts the slot state back to uppic
        /// and stops the background sound.
        /// </summary>
        public override void backToSelector()
        {
            CoroutineMgr.GetInstance.StopAllCoroutines();
            game05Main.currentSlotState = Game05Main.SlotState.uppic;
            BackSoundStop();
        }

        public override void NetworkHandle(ref byte[] Data)
        {
            int Ptr = 0;
            // Byte 0 is the reply code and selects the handler; any other code is ignored. Data
            // must hold at least one byte.
            short Op = Data[Ptr];

            switch (Op)
            {
                case (short)GlobalSocket.GameReplyDefineValue.on_game_run:
                    handleOnGameRun(ref Data);
                    break;
                case (short)GlobalSocket.GameReplyDefineValue.on_game_InitSaveData:
                    handleOnInitHistoryData(ref Data);
                    break;
                case (short)GlobalSocket.GameReplyDefineValue.on_game_updateSaveData:
                    handleOnUpdateHistoryData(ref Data);
                    break;
                default:
                    break;
            }
        }

        // 收到遊戲封包
        bool handleOnGameRun(ref byte[] Data)
        {
            ByteArray bt = new ByteArray(Data);

            // Position 1 skips the reply code before Game05Main reads the result.
            bt.position = 1;

            // Rebuilt for each result packet as a comma-separated list of the buffer's bytes.
            DebugStr = string.Empty;
            for (int i = 0; i < bt.Count; i++)
            {
                DebugStr = DebugStr + bt[i] + ",";
            }

            // The true returned below is not read by NetworkHandle.
            game05Main.ClientStart(bt);
            //开始游戏

            return true;
        }

        //初始化所有历史数据
        private void handleOnInitHistoryData(ref byte[] Data)
        {
            // Passes the whole packet, reply code included; Game05Main reads it itself.
            game05Main.SetInitHistoryData(ref Data);
        }

        private void handleOnUpdateHistoryData(ref byte[] Data)
        {
            game05Main.SetNextDayHistoryData(ref Data);
        }
        #endregion
        /// <summary>
        /// Clearing instance lets GetInstance search for a new Game05Root after this one is
        /// destroyed.
        /// </summary>
        void OnDestroy()
        {
            BackSoundStop();
            instance = null;
        }
    }
}
