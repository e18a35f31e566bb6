namespace Game50
{
    /// <summary>
    /// Special reel icons. Icons 0 to 7 pay on lines; 8 is the free-game scatter (IconAniPlayer
    /// animates it with prefix 8), 9 the wild that stacks and spreads (SlotBar, WildMove) and 10
    /// the bonus scatter (prefix 10), which free spins never draw.
    /// </summary>
    public enum SlotIcon
    {
        Icon_Free = 8,
        Icon_Wild = 9,
        Icon_Bonus = 10,
    }
}
