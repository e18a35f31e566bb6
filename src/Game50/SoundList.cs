namespace Game50
{
    /// <summary>
    /// Indices into SoundMgr.m_Clips for the free-game counter: the count running up and each
    /// count step. The other clips are played by their number.
    /// </summary>
    public enum SoundList
    {
        S_Tk_Length = 9,
        S_Tk_Count = 10,
    }
}
