using UnityEngine;

namespace Dralano
{
    /// <summary>
    /// Root of the boss-raid rooms: holds the state the room list reads (it takes room lists only
    /// while welcoming), the player's name the hurt numbers compare with, and the score levels that
    /// pick the size of a hit; hands a chosen room to the RPG part and ends the fight when the boss
    /// dies.
    /// Attack result packet (command 20): [1] command, [2] player name byte count, the name in
    /// UTF-16, [4] the attack, [4] the boss's HP after it; handed to RPGMain.recvPlayerAttack, and
    /// an HP of 0 ends the fight. The boss list (40) goes to the notice board and the room list (41)
    /// to the room list; a room's join sends its entry `42 name(2 + UTF-16)`, whose answer 42 is
    /// [1] 1 entered (then the boss's name, [4] max HP, [4] HP) or 0 refused. History (184) and
    /// other commands are ignored.
    /// </summary>
    public class Game52Root : GameInstance
    {
        public enum enumGAMESTATE
        {
            WELCOME,
            ENTER_ROOM,
            BOSS_DEAD,
        }

        public const int SCORE_LEVEL_1 = 10000;
        public const int SCORE_LEVEL_2 = 100000;

        public static string m_sPlayerName = string.Empty;

        public Game52Room m_Room;
        public RPGMain m_RPGMain;
        public enumGAMESTATE m_GameState = enumGAMESTATE.WELCOME;

        public string m_sRoomName = string.Empty;
        public int m_nRoomGameID;
        public bool m_bBossIsDead;
        public string m_sAttackPlayer = string.Empty;
        public int m_nAttack;
        public int m_nBossCurrentHP;

        private void Start()
        {
            m_sPlayerName = Lobby.BasicInfo.playerName;
            m_RPGMain.onStartInit(this);
        }

        public void SetEnterRoom(int roomNameByteCount, string roomName, int gameID)
        {
            m_sRoomName = roomName;
            m_nRoomGameID = gameID;
            m_bBossIsDead = false;
            m_GameState = enumGAMESTATE.ENTER_ROOM;
            GameNetworkMgr.Current.Send(A.NetUtil.Concat(new byte[] { 42 }, A.NetUtil.ToShortBytes(roomNameByteCount), A.NetUtil.GetBytes(roomName)));
        }

        public void SetBossIsDead(bool dead)
        {
            m_bBossIsDead = dead;
            if (dead)
                m_GameState = enumGAMESTATE.BOSS_DEAD;
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameState = enumGAMESTATE.WELCOME;
            m_Room.reset();
            // The notice board's list is set up now, as reset sets up the room list: the boss list
            // follows while the game may still wait behind the machine selector, before its Start.
            m_Room.m_NoticeRoom.m_List.UpdateItem();
        }

        public override void NetworkHandle(ref byte[] data)
        {
            if (data[0] == 40)
                m_Room.m_NoticeRoom.recvNoticeRoomListData(ref data);
            else if (data[0] == 41)
                m_Room.recvRoomListData(ref data);
            else if (data[0] == 42)
                RecvEnterRoom(data);
            if (data[0] != 20)
                return;
            RecvAttack(data);
            m_RPGMain.recvPlayerAttack(m_sAttackPlayer, m_nAttack, m_nBossCurrentHP);
        }

        public void RecvEnterRoom(byte[] data)
        {
            if (data[1] != 1)
            {
                m_GameState = enumGAMESTATE.WELCOME;
                return;
            }
            int index = 2;
            int nameByteCount = A.NetUtil.ReadUShort(data, index); index += 2;
            string bossName = Public.TextTool.safeGetUTF16String(data, index, nameByteCount); index += nameByteCount;
            m_RPGMain.initGame(bossName, A.NetUtil.ToInt(data, index), A.NetUtil.ToInt(data, index + 4));
            m_RPGMain.m_Window.SetBoss(m_nRoomGameID);
            m_RPGMain.m_Window.m_BossIconMgr.setBossName(bossName);
        }

        public void RecvAttack(byte[] data)
        {
            int index = 1;
            int nameByteCount = A.NetUtil.ReadUShort(data, index); index += 2;
            m_sAttackPlayer = Public.TextTool.safeGetUTF16String(data, index, nameByteCount); index += nameByteCount;
            m_nAttack = A.NetUtil.ToInt(data, index); index += 4;
            m_nBossCurrentHP = A.NetUtil.ToInt(data, index);
            SetBossIsDead(m_nBossCurrentHP <= 0);
        }

        public override void backToSelector()
        {
            m_GameState = enumGAMESTATE.WELCOME;
            m_Room.reset();
        }
    }
}
