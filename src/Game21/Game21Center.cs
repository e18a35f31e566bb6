using Public;
using UnityEngine;

namespace Game21
{
    /// <summary>
    /// Root of the frame slot, reached through Game21Center.instance: plays its sounds by type,
    /// takes the centre bonus answer (packet 24) and pays a pending bonus once its lines have been
    /// shown.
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

        private AudioSource[] m_Loops = new AudioSource[(int)SOUND_TYPE.MAX];

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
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
            BounsState = 0;
            ActionBouns.flag1 = 0;
        }

        public override void NetworkHandle(ref byte[] data)
        {
            EventRecivePacket(data);
        }

        public override void backToSelector()
        {
            ActionToTn.Stop();
            BounsState = 0;
        }
    }
}
