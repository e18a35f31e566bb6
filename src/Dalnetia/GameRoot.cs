using System.Collections.Generic;
using UnityEngine;
using Public;

namespace Dalnetia
{
    /// <summary>
    /// Root of the game: holds the bet, sends it, turns the spin result into the list of rounds
    /// MainGame plays (the paid spin, then free spins) and creates the bonus game of a round.
    /// </summary>
    public class GameRoot : GameInstance
    {
        /// <summary>
        /// True for a run without server and lobby: no money is taken or checked.
        /// </summary>
        public static bool TestMode = false;

        public static int WildIconIndex = 2;
        public static int FreeIconIndex = 9;
        public static int BonusIconIndex = 10;
        public static int BonusGameOverIndex = 0;

        public CGameControlMgr m_GameControl;
        public CWinShowMgr m_WinShow;
        public MainGame m_MainGame;
        public GameObject m_prefabBonusGame;

        [HideInInspector]
        public CBonusGame m_BonusGame;

        public GameMapData m_GameMapData = new GameMapData();

        public List<MainGameData> m_MainGameDataList = new List<MainGameData>();

        public int BaseBet;
        public int MaxBet;

        public long TotalGameMoney;

        [HideInInspector]
        public bool m_bDone = true;
        [HideInInspector]
        public bool m_bIsBackClick = false;
        [HideInInspector]
        public bool m_bServerResult = false;
        [HideInInspector]
        public int m_iServerPlayerMoney;
        [HideInInspector]
        public int m_iServerReturnGetMoney;

        /// <summary>
        /// Layout after the type byte: a 2-byte machine number, then the
        /// no-bonus rounds and the history tables.
        /// </summary>
        public override void gameInitialData(byte[] data)
        {
            m_GameControl.reset();
            m_GameControl.m_HistoricalInfo.init();
            BaseBet = 0;
            m_bDone = true;
            m_bIsBackClick = false;

            ByteArray baData = new ByteArray(data);
            baData.position = 1;
            m_GameControl.machineNo = ByteArray.readInt(baData, 2);
            m_GameControl.m_HistoricalInfo.SetNoBonusRounds_New(baData);
            m_GameControl.m_HistoricalInfo.SetHistoricalData_New(baData);
        }

        /// <summary>
        /// 20 is the spin result, 21 a refused bet, 184 the history answer.
        /// </summary>
        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 20:
                    RecvBetReturn(data);
                    m_MainGame.setSlotAutoStop();
                    break;
                case 21:
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(390));
                    if (!TestMode)
                        Lobby.BasicInfo.Money += BaseBet * 100;
                    m_GameControl.setBtnPlayEnabled(false);
                    m_GameControl.setBtnBetEnabled(false);
                    m_GameControl.setBtnExitEnabled(true);
                    break;
                case 184:
                    m_GameControl.m_HistoricalInfo.recvHistoricalData(ref data);
                    break;
            }
        }

        /// <summary>
        /// Layout: the player's money and the round's total win (4 bytes each), the icon count
        /// of a round, then per round its icons, its win (4 bytes), the free games it awards,
        /// and its winning lines as (line, cells matched, icon). The first round is the paid spin
        /// and every later one a free spin.
        /// </summary>
        public void RecvBetReturn(byte[] data)
        {
            int index = 1;
            m_iServerPlayerMoney = A.NetUtil.ReadInt(data, index);
            index += 4;
            m_iServerReturnGetMoney = A.NetUtil.ReadInt(data, index);
            index += 4;
            int iIconCount = data[index++];

            m_MainGameDataList.Clear();
            while (index + iIconCount + 6 <= data.Length)
            {
                MainGameData round = new MainGameData();
                round.IconsData = new int[iIconCount];
                for (int i = 0; i < iIconCount; i++)
                    round.IconsData[i] = data[index++];
                round.GameMoney = A.NetUtil.ReadInt(data, index);
                index += 4;
                round.FreeGameNum = data[index++];
                round.IsFreeGame = m_MainGameDataList.Count > 0;

                int iLines = data[index++];
                for (int i = 0; i < iLines && index + 3 <= data.Length; i++)
                {
                    LineData line = new LineData();
                    line.LineIndex = data[index++];
                    line.iLineCount = data[index++];
                    line.iLineIcon = data[index++];
                    line.LineIconsIndexArray = new int[line.iLineCount];
                    line.LineIconsArray = new int[line.iLineCount];
                    for (int j = 0; j < line.iLineCount; j++)
                    {
                        line.LineIconsIndexArray[j] = m_GameMapData.LineMapData[line.LineIndex][j];
                        line.LineIconsArray[j] = round.IconsData[line.LineIconsIndexArray[j]];
                    }
                    round.m_LineData.Add(line);
                }
                m_MainGameDataList.Add(round);
            }
            m_bServerResult = true;
        }

        public void AddTotalGameMoney(long Money)
        {
            TotalGameMoney += Money;
            m_GameControl.scoreValue = TotalGameMoney;
        }

        /// <summary>
        /// Starts a paid spin with the current base bet; the result comes back as packet 20.
        /// </summary>
        public void NormalStartGame()
        {
            if (BaseBet <= 0)
                return;

            if (!TestMode)
            {
                if (Lobby.BasicInfo.Money < BaseBet * 100)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32));
                    return;
                }
                byte[] sendBuffer = new byte[] { 20, (byte)BaseBet };
                Lobby.ItemPanel.UseDockCard(ref sendBuffer);
                GameNetworkMgr.Current.Send(sendBuffer);
            }

            m_bDone = false;
            m_bServerResult = false;
            m_MainGameDataList.Clear();
            TotalGameMoney = 0;
            m_GameControl.scoreValue = 0;
            m_MainGame.setBtnEnable(false);
            m_MainGame.StartGame();
        }

        /// <summary>
        /// In auto play the next spin starts at once; false when it does not.
        /// </summary>
        public bool AutoStartGame()
        {
            if (!m_GameControl.IsAutoBet(true))
                return false;
            NormalStartGame();
            return !m_bDone;
        }

        public void updateHistoricalData(bool bIsBonus)
        {
            m_GameControl.m_HistoricalInfo.updateHistoricalData(bIsBonus, BaseBet * 100, TotalGameMoney, 1);
        }

        public void PostCloudLog(string title, string msg)
        {
            ErrorReport.SendDebugLog("MachineNO: " + m_GameControl.machineNo, title, msg);
        }

        public void CreateBonusGame(int index)
        {
            m_BonusGame = NGUITools.AddChild(gameObject, m_prefabBonusGame).GetComponent<CBonusGame>();
            m_BonusGame.p_GameRoot = this;
            m_BonusGame.init(m_MainGameDataList[index]);
        }

        public void DestroyBonusGame()
        {
            if (m_BonusGame != null)
                Destroy(m_BonusGame.gameObject);
            m_BonusGame = null;
        }

        public override void backToSelector()
        {
            m_bIsBackClick = false;
            DestroyBonusGame();
        }

        /// <summary>
        /// Cells of each line of the main reels and of the bonus reels.
        /// </summary>
        public class GameMapData
        {
            public int[][] LineMapData = new int[0][];
            public int[][] BonusLineMapData = new int[0][];
        }

        public class LineData
        {
            public int LineIndex;
            public int iLineCount;
            public int iLineIcon;
            public int[] LineIconsIndexArray;
            public int[] LineIconsArray;
        }

        public class BonusGameData
        {
            public int[] IconsData = new int[16];
            public int[] m_aryLevelNum = new int[4];
            public List<LineData> m_LineDataList = new List<LineData>();
        }

        public class MainGameData
        {
            public int[] IconsData;
            public int m_iFullType;
            public bool IsFreeGame;
            public int GameMoney;
            public int FreeGameNum;
            public int BonusOverWinMoney;
            public List<LineData> m_LineData = new List<LineData>();
            public List<BonusGameData> m_BonusGameList = new List<BonusGameData>();
        }
    }
}
