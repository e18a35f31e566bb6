namespace Evrolia
{
    /// <summary>
    /// Music channels of SoundMgr (five in all). Channel 0 carries the game music and 1 the reel
    /// roll; the bonus coin burst rings on the two channels named here.
    /// </summary>
    public enum Musicid
    {
        e_BGM_Bonus_Ping = 2,
        e_BGM_Bonus_Ping3 = 3,
    }
}
