namespace Game01
{
    /// <summary>Service ids of the lobby-feature scenes, the first byte of their packets (A.Link.Game01Id for Game01).</summary>
    public enum eTea : byte
    {
        Game01 = 1
    }
}
