using Public;
using UnityEngine;

namespace Game21
{
    /// <summary>
    /// Root of the frame slot, reached through Game21Center.instance: plays its sounds by type,
    /// sends the spin on the Play button and rolls the nine frames onto its result, takes the
    /// centre bonus answer (packet 24) and pays a pending bonus once its lines have been shown.
    /// Result packet (command 20): [1] command, [8] balance, [8] win, [1] x9 final symbols in the
    /// frames' order (column by column, 4 the centre; above 9 a centre special, which leads into
    /// the bonus request 24), [1] won lines (bit i is line i of ASTheFrameMgr.fr). Once the frames
    /// have stopped the won lines play and the win is paid.
    /// </summary>
    public class Game21Center : GameInstance
    {
        /// <summary>A sound that loops from Start until Stop.</summary>
        public class CLoopAction
        {
            public SOUND_TYPE m_Sound;

            public void Start()
            {
                instance.PlaySound(m_Sound, true);
            }

            public void Stop()
            {
                if (instance)
                    instance.stopSound(m_Sound);
            }
        }

        /// <summary>
        /// A pending centre bonus: flag1 is its value, theBegin is set once its star collection
        /// has begun.
        /// </summary>
        public class CBonusAction
        {
            public long flag1;
            public bool theBegin;

            public void GettingStar()
            {
                theBegin = true;
                instance.PlaySound(SOUND_TYPE.BG_GET_POINT, false);
            }
        }

        public static Game21Center instance;
        public static bool m_bTestMod = false;

        public CGameControlMgr m_GameControl;
        public ASTheFrameMgr m_FrameMgr;
        public ASStarShine m_StarShine;
        public AudioClip[] m_Sounds = new AudioClip[(int)SOUND_TYPE.MAX];
        public int m_iBonusWaitTick = 60;

        public CLoopAction ActionToTn = new CLoopAction { m_Sound = SOUND_TYPE.SP_EFFECT };
        public CBonusAction ActionBouns = new CBonusAction();
        public int BounsState;
        public int iWaitToBonusTick;
        public long m_lServerMoney;
        public long m_lWinMoney;
        public int m_iWinLines;

        private AudioSource[] m_Loops = new AudioSource[(int)SOUND_TYPE.MAX];

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            m_GameControl.onBtnPlayEvent.Add(new EventDelegate(OnBtnPlayClick));
            m_FrameMgr.EventOver += OnFramesOver;
            m_FrameMgr.init();
            m_StarShine.EventEffectOver += m_FrameMgr.EventEffectOver;
        }

        void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        void Update()
        {
            if (BounsState != 100 || ++iWaitToBonusTick < m_iBonusWaitTick)
                return;
            m_GameControl.AddScore(ActionBouns.flag1);
            m_GameControl.RunScoreAfterFlash();
            ActionBouns.flag1 = 0;
            ActionBouns.theBegin = false;
            BounsState = 0;
            foreach (GameObject line in ASRef.instance.BingoLine)
                line.SetActive(false);
        }

        public void PlaySound(SOUND_TYPE type, bool loop)
        {
            AudioClip clip = m_Sounds[(int)type];
            if (!loop)
            {
                SoundPlayer.PlaySound(clip, false);
                return;
            }
            stopSound(type);
            m_Loops[(int)type] = SoundPlayer.PlaySound(clip, true);
        }

        public void stopSound(SOUND_TYPE type)
        {
            if (m_Loops[(int)type] == null)
                return;
            m_Loops[(int)type].Stop();
            m_Loops[(int)type] = null;
        }

        /// <summary>
        /// The centre bonus answer: [24, the symbol the centre turns into, the bonus value in 3
        /// bytes]. The star shine plays, then the centre's special animation respins it.
        /// </summary>
        public void EventRecivePacket(byte[] data)
        {
            if (data[0] != 24)
                return;
            m_FrameMgr.singleFields[4].sp = data[1];
            ActionBouns.flag1 = (data[2] << 16) | (data[3] << 8) | data[4];
            ActionBouns.theBegin = false;
            ActionToTn.Start();
            m_StarShine.Play();
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.machineNo = data[1] << 8 | data[2];
            BounsState = 0;
            ActionBouns.flag1 = 0;
        }

        /// <summary>
        /// The Play button: asks the server for a spin (packet 20) and takes the bet off the money.
        /// </summary>
        public void OnBtnPlayClick()
        {
            byte[] sendBuffer = new byte[] { 20 };
            Lobby.ItemPanel.UseDockCard(ref sendBuffer);
            GameNetworkMgr.Current.Send(sendBuffer);
            Lobby.BasicInfo.Money -= m_GameControl.totalBetValue;
        }

        public override void NetworkHandle(ref byte[] data)
        {
            if (data[0] == 20)
                RecvResult(data);
            else
                EventRecivePacket(data);
        }

        /// <summary>
        /// The spin result: the frames' final symbols are set and the frames rolled onto them,
        /// the stop count and lines of the last round cleared.
        /// </summary>
        public void RecvResult(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            m_lServerMoney = bt.readLong(8);
            m_lWinMoney = bt.readLong(8);
            m_FrameMgr.stopCount = 0;
            m_FrameMgr.theStop = true;
            System.Array.Clear(m_FrameMgr.lines, 0, m_FrameMgr.lines.Length);
            for (int i = 0; i < 9; i++)
                m_FrameMgr.SetFinalFrame(i, bt.readUnsignedByte());
            m_iWinLines = bt.readUnsignedByte();
            m_FrameMgr.Play(1);
        }

        /// <summary>
        /// The frames have stopped (after the centre's respin when it led into a bonus): the won
        /// lines play, which pays a pending bonus, and the spin's win is paid.
        /// </summary>
        private void OnFramesOver(bool over)
        {
            for (int i = 0; i < 8; i++)
            {
                if ((m_iWinLines & (1 << i)) != 0)
                    m_FrameMgr.PlayAnimation(i);
            }
            if (m_lWinMoney > 0)
                m_GameControl.AddScore(m_lWinMoney);
            m_GameControl.RunScoreAfterFlash();
        }

        public override void backToSelector()
        {
            ActionToTn.Stop();
            BounsState = 0;
        }
    }
}
