/*
 * Sends mission accept and abort requests, and applies the server's mission and achievement
 * messages to a static mission list and the lobby UI. RcvMissionAchieveData reads the command at
 * byte 2 and its data from byte 3 on. Mission data adds new entries, and status commands go
 * through SetMissionStatus. Achievement messages update the player-info panel and show a message
 * box, and up-card data is handed to a lobby job. The list is updated even when no lobby exists.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Lobby;
using Utility;
using Public;

public static class MissionAchieveNetwork {

    /// <summary>
    /// A reused list that carries one mission ID to UpdateMissionStatus by ref.
    /// </summary>
    static List<int> TempList = new List<int>();
    public static List<MissionInfo> m_AllMission = new List<MissionInfo>();
    static int GetMissionIndexByID(int MissionID)
    {
        return m_AllMission.FindIndex(a => a.ID.Equals(MissionID));
    }

    static byte[] Combine(params byte[][] parts)
    {
        List<byte> result = new List<byte>();
        foreach (byte[] part in parts)
            result.AddRange(part);
        return result.ToArray();
    }

    /// <summary>
    /// Type 0 accepts and type 1 aborts; any other value sends nothing. The mission number follows
    /// the three header bytes as four bytes in the machine's byte order, from BitConverter.
    /// </summary>
    public static void OnSendeMission(int Type, int MissionNo)
    {
        if (XMain.isDestroy) return;
        // 一定要等 Response 才改式子. 
        if (Type == 0)
        {
            XMain.instance.send(Combine(new byte[] { 0x00, 0x0B, (byte)MissionCmdCode.RcvMission }, BitConverter.GetBytes(MissionNo)));
        }
        else if (Type == 1)
        {
            XMain.instance.send(Combine(new byte[] { 0x00, 0x0B, (byte)MissionCmdCode.AbortMission }, BitConverter.GetBytes(MissionNo)));
        }
    }

    public static bool RcvMissionAchieveData(ref byte[] Data)
    {
        int Index = 2;
        // Index moves past the command byte, so every case reads its data from byte 3.
        byte command = Data[Index++];
        switch (command)
        {
            // 任務資料
            case (byte)MissionCmdCode.UpdateMissionData:
            case (byte)MissionCmdCode.UpdateRcvMissionData:
                int Length = 0;
                MissionInfo Mission;
                // Layout: ID (2 bytes), caption length and caption, content length and content,
                // then game number (1 byte). Lengths count bytes. A caption length of 8 puts the
                // caption at bytes 7 to 14 and the content length at byte 15.
                Mission.ID = BitConverter.ToUInt16(Data, Index);
                Index += 2;
                Length = BitConverter.ToUInt16(Data, Index);
                Index += 2;
                Mission.Caption = TextTool.safeGetUTF16String(Data, Index, Length);
                Index += Length;
                Length = BitConverter.ToUInt16(Data, Index);
                Index += 2;
                Mission.Content = TextTool.safeGetUTF16String(Data, Index, Length);
                Index += Length;
                Mission.Status = (command == (byte)MissionCmdCode.UpdateMissionData) ? MissionStatus.Acceptable : MissionStatus.Running;
                Mission.GameNo = Data[Index++];

                // An ID already listed is left as it is, so repeated data changes no caption,
                // content or status. The UI is refreshed either way.
                if (GetMissionIndexByID(Mission.ID) == -1) m_AllMission.Add(Mission);
                if (XMain.instance != null)
                {
                    if (XMain.instance.lobby != null)
                    {
                        if( XMain.instance.lobby.launchBar != null )
                            XMain.instance.lobby.launchBar.UpdateMissionTip();
                        if(XMain.instance.lobby.m_UIMission!= null)
                            XMain.instance.lobby.m_UIMission.UpdateAllMission();
                    }
                }
                break;

            // 任務狀態改變
            case (byte)MissionCmdCode.RcvMission:
            case (byte)MissionCmdCode.AbortMission:
                // The mission ID sits at bytes 3 and 4. Accepting sets Running, and aborting sets
                // Acceptable again.
                SetMissionStatus(BitConverter.ToUInt16(Data, Index), ((command == (byte)MissionCmdCode.RcvMission) ? MissionStatus.Running : MissionStatus.Acceptable));
                break;
            // 達成 / 移除任務
            case (byte)MissionCmdCode.RemoveMission:
            case (byte)MissionCmdCode.FinishMission:
                int missionId = BitConverter.ToUInt16(Data, Index);
                MissionStatus status;
                if (command == (byte)MissionCmdCode.RemoveMission)
                {
                    status = MissionStatus.Remove;
                }
                else
                {
                    status = MissionStatus.Finished;
                }
                SetMissionStatus(missionId, status);
                break;

            #region 成就系統
            // Cases from the two command enums share one switch, so their byte values must differ
            // or the switch does not compile.
            case (byte)AchieveCmdCode.ACH_ACH:
                byte GameNo = Data[Index++];
                int achieveNo = Data[Index];

                // Joins "4", the game number to three digits and the achievement number to two
                // digits into one key: game 12 with achievement 5 gives 401205.
                int finalIndex = int.Parse(string.Format("4{0:D3}", GameNo) + string.Format("{0:D2}", achieveNo));
                string title = CAchievementFileMgr.instance.GetAchieveTitle(GameNo, finalIndex);
                // An empty title means no notice and no panel update.
                if (title != string.Empty)
                {
                    if(XMain.instance!= null)
                    {
                        if (XMain.instance.lobby != null)
                        {
                            if (XMain.instance.lobby.m_UIPlayerInfo!= null)
                            {
                                // The achievement panel is updated only when the player-info panel
                                // shows the local player's name.
                                if (XMain.instance.lobby.m_UIPlayerInfo.m_PlayerBaseInfo != null)
                                    if (XMain.instance.lobby.m_UIPlayerInfo.m_PlayerBaseInfo.m_PlayerName.text.Equals(BasicInfo.playerName))
                                        XMain.instance.lobby.m_UIPlayerInfo.m_Achievement.updateData(finalIndex);
                            }
                        }
                    }
                    string message = string.Format(RentetiaUtility.GetSystemMsg(21197), RentetiaUtility.GetGameName(GameNo), title);
                    // Like the checks above, this uses lobby only when it exists.
                    if (XMain.instance != null && XMain.instance.lobby != null)
                        XMain.instance.lobby.AddSystemMessage(message);
                    UIMsgBox.Show(message, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                }
                break;
            case (byte)AchieveCmdCode.ACH_ACTIVE: // 活躍度
                // The level is byte 3 and the score is bytes 4 and 5. As above, only the local
                // player's panel is updated.
                int level = Data[Index++];
                int score = BitConverter.ToUInt16(Data, Index);
                if (XMain.instance != null)
                {
                    if (XMain.instance.lobby != null)
                    {
                        if (XMain.instance.lobby.m_UIPlayerInfo != null)
                        {
                            if (XMain.instance.lobby.m_UIPlayerInfo.m_PlayerBaseInfo != null)
                                if (XMain.instance.lobby.m_UIPlayerInfo.m_PlayerBaseInfo.m_PlayerName.text.Equals(BasicInfo.playerName))
                                    XMain.instance.lobby.m_UIPlayerInfo.m_ActRatio.UpdateActiveRatio(level, score);
                        }
                    }
                }
                break;
            #endregion

            case (byte)MissionCmdCode.UpCardData: // 星際上卡資料
                return RcvUpCardData(ref Data);
                
        }

        return true;
    }

    private static bool RcvUpCardData(ref byte[] Data)
    {
        // Reads bytes 3 and 4 as one value and bytes 5 to 7 as a 24-bit value, and queues them as
        // a lobby job instead of handling them here.
        LobbyPreJobBase.addJob(new UpCardDataJob( ByteTool.ToInt(Data[3], Data[4]), ByteTool.ToInt24(Data[5], Data[6], Data[7]) ));
        return true;
    }

    private static void SetMissionStatus(int MissionID, MissionStatus Status)
    {
        int Index = GetMissionIndexByID(MissionID);
        // An unknown ID changes no entry, yet the UI below is still told of the status.
        if (Index != -1)
            switch (Status)
            {
                case MissionStatus.Acceptable:
                case MissionStatus.Running:
                    // MissionInfo is a struct, so the list indexer returns a copy. The copy is
                    // changed and stored back, since assigning a field through the indexer does
                    // not compile.
                    MissionInfo Info = m_AllMission[Index];
                    Info.Status = Status;
                    m_AllMission[Index] = Info;
                    break;
                case MissionStatus.Finished:
                    m_AllMission.RemoveAt(Index);
                    // Finishing also passes system message 21198 to UIMsgBox.RemoveMessage.
                    UIMsgBox.RemoveMessage(RentetiaUtility.GetSystemMsg(21198));
                    break;
                case MissionStatus.Remove:
                    m_AllMission.RemoveAt(Index);
                    break;
            }
        // Cleared and refilled on each call, so UpdateMissionStatus receives exactly this one ID.
        TempList.Clear();
        TempList.Add(MissionID);
        if (XMain.instance != null && XMain.instance.lobby != null)
        {
            // launchBar is checked for null here, as in RcvMissionAchieveData.
            if (XMain.instance.lobby.launchBar != null)
                XMain.instance.lobby.launchBar.UpdateMissionTip();
            if (XMain.instance.lobby.m_UIMission != null)
                XMain.instance.lobby.m_UIMission.UpdateMissionStatus(ref TempList, Status);
        }
    }

    public static void CheckEventStatus()
    {
        XMain.instance.CheckEventStatus4MissionAchieve();
    }

    /// <summary>
    /// Status comes from the command that created or last changed the entry. ID and game number are
    /// read from 2-byte and 1-byte fields.
    /// </summary>
    public struct MissionInfo
    {
        public int ID;
        public int GameNo;
        public string Caption;
        public string Content;
        public MissionStatus Status;
    }

    public enum MissionStatus
    {
        Acceptable,
        Running,
        Finished,
        Remove
    }
}
