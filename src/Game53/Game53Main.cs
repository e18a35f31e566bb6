using Public;
using UnityEngine;

namespace Game53
{
    /// <summary>
    /// Root of the cat card game: holds the card table, the background and the bonus wilds, and
    /// puts them back to their start when a seat is entered or left. Its spin protocol is not
    /// named by any of its parts, so no result packet is read here.
    /// </summary>
    public class Game53Main : GameInstance
    {
        public CGameControlMgr m_GameControl;
        public CardMgr m_CardMgr;
        public BGMgr m_BGMgr;
        public BonusWildMgr m_BonusWildMgr;

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            ResetTable();
        }

        public override void NetworkHandle(ref byte[] data)
        {
        }

        public override void backToSelector()
        {
            ResetTable();
        }

        private void ResetTable()
        {
            m_CardMgr.Reset();
            m_BonusWildMgr.Stop();
            m_BGMgr.SetBG(false);
        }
    }
}
