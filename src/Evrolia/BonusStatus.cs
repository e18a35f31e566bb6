namespace Evrolia
{
    /// <summary>
    /// States of the coin burst in ParticleMgr (-1 when idle): Start runs the burst and its ping
    /// music, Start2 flies the coins to the target.
    /// </summary>
    public enum BonusStatus
    {
        Start = 0,
        Start2 = 1,
    }
}
