namespace Game02
{
    /// <summary>
    /// Trade commands sent on the bank channel (kind 2). No reply handler of the bank names
    /// them, so they take numbers that no other bank command uses.
    /// </summary>
    public enum eCrossUINo
    {
        eValidatePasswordPacket = 71,
        eTradingAskGetInPacket = 112,
        eSafeTradingAskGetInPacket = 113
    }

    public enum eGameUINo
    {
        eSafeTradingCheckPwModePacket = 72
    }

    /// <summary>
    /// Kinds of friend-list change passed to TransactionPlayerListPage.UpdateFriendStatus.
    /// </summary>
    public enum eUpdateFriendStatus
    {
        eYourInviteUpdate,
        eYourBeInviteUpdate,
        eYourDeleteUpdate,
        eYourDeleteByOtherUpdate
    }
}
