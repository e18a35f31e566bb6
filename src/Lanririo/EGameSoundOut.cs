namespace Lanririo
{
    /// <summary>Indexes of SoundMgr's effect clips that are named in code.</summary>
    public enum EGameSoundOut
    {
        eGSO_103_Rainbow = 3
    }
}
