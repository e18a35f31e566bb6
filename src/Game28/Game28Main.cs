using Public;
using UnityEngine;

namespace Game28
{
    /// <summary>
    /// Root of the LED/disc game: sets up the LEDs, disc, win lines and bonus animation once and
    /// ticks them every frame.
    /// </summary>
    public class Game28Main : GameInstance
    {
        public CGameControlMgr m_GameControl;
        public Led m_Led;
        public Disc m_Disc;
        public LineShower m_LineShower;
        public BonusGame m_BonusGame;

        private void Start()
        {
            m_LineShower.m_root = this;
            m_Led.initLed();
            m_Disc.initDisc();
            m_LineShower.initLineShower();
            m_BonusGame.initBonusGame();
        }

        private void Update()
        {
            m_Led.tick();
            m_Disc.tick();
            m_BonusGame.tick();
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_LineShower.Hide();
        }

        public override void NetworkHandle(ref byte[] data)
        {
        }

        public override void backToSelector()
        {
            m_LineShower.Hide();
            m_BonusGame.Hide();
        }
    }
}
