using Public;
using UnityEngine;

namespace Game22
{
    /// <summary>
    /// Root of the cube slot, reached through GetInstance: holds the control manager its parts read
    /// and starts the scene's opening when it enters the game.
    /// </summary>
    public class Game22Center : GameInstance
    {
        private static Game22Center m_Instance;

        public static Game22Center GetInstance
        {
            get { return m_Instance; }
        }

        public CGameControlMgr m_GameControl;
        public SceneMgr m_SceneMgr;
        public CubesMgr m_CubesMgr;

        void Awake()
        {
            m_Instance = this;
        }

        void OnDestroy()
        {
            if (m_Instance == this)
                m_Instance = null;
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.machineNo = (data[1] << 8) | data[2];
            m_SceneMgr.ResetValue();
            m_SceneMgr.StartGameInit();
        }

        /// <summary>
        /// The opening animation has ended: the player may spin.
        /// </summary>
        public void InitAnimOver()
        {
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnBetEnabled(true);
        }

        public override void NetworkHandle(ref byte[] data)
        {
        }

        public override void backToSelector()
        {
            m_SceneMgr.ResetValue();
        }
    }
}
