using System.Collections.Generic;
using UnityEngine;

namespace Game61
{
    /// <summary>
    /// The three boards' reels (20 cells each, cell = board * 20 + reel * 4 + row): spins them,
    /// stops them on a result, and when all have stopped lets the gods throw their wilds before
    /// telling Game61Main.
    /// </summary>
    public class CBarMachine : MonoBehaviour
    {
        public Game61Main m_Main;
        public CBarManager[] m_Bars = new CBarManager[3];
        public CSlotEffectMgr m_EffectMgr;
        public CReadyEffect m_Ready;
        public CSubIconMgr m_SubIcon;
        public int m_iStopTick = 10;

        [HideInInspector]
        public CGameData.enuGameType m_GameType = CGameData.enuGameType.Normal;

        private int m_iBarDone;
        private List<int> m_listWild = new List<int>();
        private bool m_bWildTo;
        private int m_iWildEnd;
        private FreeGameData m_FreeData;

        void Start()
        {
            for (int i = 0; i < m_Bars.Length; ++i)
            {
                m_Bars[i].m_Mother = this;
                m_Bars[i].m_funFinish += OnBarFinish;
            }
        }

        public void Play()
        {
            m_iBarDone = 0;
            for (int i = 0; i < m_Bars.Length; ++i)
                m_Bars[i].play(1, null);
        }

        /// <summary>
        /// Stops the boards on the data's icons; wilds are thrown afterwards onto the given cells.
        /// </summary>
        public void SetResult(NormalGameData data, List<int> listWild, bool bTurbo)
        {
            m_listWild = listWild;
            m_FreeData = data as FreeGameData;
            for (int i = 0; i < m_Bars.Length; ++i)
            {
                List<int> icons = new List<int>(data.GameSlotSets[i].ListIcons);
                foreach (int wild in listWild)
                {
                    if (wild / 20 == i)
                        icons[wild % 20] = data.GameSlotSets[i].ListIcons[wild % 20];
                }
                m_Bars[i].SetStop(m_iStopTick, bTurbo);
                m_Bars[i].SetTarget(icons);
            }
        }

        public CSlotUnit GetSlotUnit(int index)
        {
            return m_Bars[index / 20].GetSlotUnit(index % 20);
        }

        public void SetGameMode(CGameData.enuGameType eType)
        {
            m_GameType = eType;
            for (int i = 0; i < m_Bars.Length; ++i)
                m_Bars[i].SetGameMode();
        }

        private void OnBarFinish()
        {
            if (++m_iBarDone < m_Bars.Length)
                return;
            m_bWildTo = false;
            m_iWildEnd = 0;
            if (m_GameType == CGameData.enuGameType.Normal && m_listWild.Count > 0)
            {
                for (int god = 0; god < 3; ++god)
                {
                    foreach (int idx in m_Main.m_GameData.m_NormalGods[god])
                        m_EffectMgr.PlayEffect(idx + god * 20, CSlotEffect.enuEffect.NG_Wild_From);
                }
                return;
            }
            m_Main.OnSlotStop();
        }

        /// <summary>The first god's throw lands every wild of the spin.</summary>
        public void PlayNormalWildTo()
        {
            if (m_bWildTo)
                return;
            m_bWildTo = true;
            foreach (int idx in m_listWild)
                m_EffectMgr.PlayEffect(idx, CSlotEffect.enuEffect.NG_Wild_To);
        }

        public void OnNormalWildEnd()
        {
            if (++m_iWildEnd == m_listWild.Count)
                m_Main.OnSlotStop();
        }

        /// <summary>A free game's reel has stopped: its wild column (board * 5 + reel) drops in.</summary>
        public void OnPlayFreeWild(int index)
        {
            if (m_FreeData != null && m_FreeData.m_FreeIcons.ContainsKey(index))
                m_SubIcon.Play_FreeWild(index, m_FreeData.m_FreeIcons[index]);
        }

        /// <summary>The super-wild covers have moved off with the reels.</summary>
        public void OnSlotMove()
        {
            m_SubIcon.Idle_SuperWild();
        }
    }
}
