namespace Evrolia
{
    /// <summary>
    /// Indices into SoundMgr.m_Sounds that are played by name; the rest are played by number.
    /// </summary>
    public enum Soundid
    {
        e_ScatterBonus_TotalPayout = 16,
    }
}
