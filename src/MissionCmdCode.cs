/// <summary>
/// Sub-commands (the third byte) of the mission packets, service 0x0B. Accepting and aborting a
/// mission are sent as 4 and 5 (MissionAchieveNetwork.OnSendeMission) and answered with the same
/// codes; the others follow on in the order the receiver handles them.
/// </summary>
public enum MissionCmdCode
{
    UpdateMissionData = 2,
    UpdateRcvMissionData = 3,
    RcvMission = 4,
    AbortMission = 5,
    RemoveMission = 6,
    FinishMission = 7,
    UpCardData = 10,
}

/// <summary>
/// Sub-commands of the achievement packets, on the same service as the missions.
/// </summary>
public enum AchieveCmdCode
{
    ACH_ACH = 8,
    ACH_ACTIVE = 9,
}
