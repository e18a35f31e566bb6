namespace Game64
{
    /// <summary>
    /// The bet areas as BetAreaMgr checks them: the even/odd pair (big and small), which may not
    /// both hold chips, and the number of areas.
    /// </summary>
    public enum BetAreaType
    {
        eBig = (int)GameData.BetAreaType.eEven,
        eSmall = (int)GameData.BetAreaType.eOdd,
        eMax = 6
    }
}
