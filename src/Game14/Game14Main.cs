using System.Collections.Generic;
using Public;
using UnityEngine;

namespace Game14
{
    /// <summary>
    /// The result of one round: every cell's point, the cells on won lines, the lines, and the
    /// jackpot type (0 none).
    /// </summary>
    public class CRoundData
    {
        public List<CPointData> m_listPoint = new List<CPointData>();
        public List<int> m_listAllLineIndex = new List<int>();
        public List<SLineData> m_listLineData = new List<SLineData>();
        public int m_iJPType;
    }

    /// <summary>
    /// Root of the 7x7 explode slot: holds the round the grid reads (_CurrentData), plays the
    /// sounds, and goes on when the grid reports its explosions, a jackpot or a bonus.
    /// </summary>
    public class Game14Main : GameInstance
    {
        public enum SoundFx
        {
            Run,
            Stop,
            Boom,
        }

        public CGameControlMgr m_GameControl;
        public CSlotMgr m_SlotMgr;
        public AudioClip[] m_arySound;

        private CRoundData m_CurrentData = new CRoundData();

        public CRoundData _CurrentData
        {
            get { return m_CurrentData; }
        }

        public bool m_bTurnJP;
        public bool m_bTurnBonus;

        void Start()
        {
            m_SlotMgr.m_Main = this;
        }

        public void PlaySound(SoundFx fx)
        {
            SoundPlayer.PlaySound(m_arySound[(int)fx], false);
        }

        /// <summary>
        /// The explosions are over: the emptied cells fade out and new points fade in.
        /// </summary>
        public void OnBoomEnd()
        {
            m_CurrentData.m_listAllLineIndex.Clear();
            m_SlotMgr.FadeOut();
        }

        public void OnTurnJP()
        {
            m_bTurnJP = true;
        }

        public void OnTurnBonus()
        {
            m_bTurnBonus = true;
            m_SlotMgr._bBonus = true;
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_bTurnJP = m_bTurnBonus = false;
            m_SlotMgr._bBonus = false;
            m_SlotMgr.ResetAllSlot();
        }

        public override void NetworkHandle(ref byte[] data)
        {
        }

        public override void backToSelector()
        {
            m_SlotMgr.ResetAllSlot();
            m_SlotMgr.ResetBonus();
        }
    }
}
