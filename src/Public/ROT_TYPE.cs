namespace Public
{
    /// <summary>How Z_ROUND_MENU turns to its target: the shorter way, clockwise or anticlockwise.</summary>
    public enum ROT_TYPE
    {
        WALK,
        LEFT,
        RIGHT,
        MAX
    }
}
