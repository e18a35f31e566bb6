namespace Evrolia
{
    /// <summary>
    /// Sound indices shared by the score displays.
    /// </summary>
    public static class g_CommonSound
    {
        public const int SCORE = 9;
    }
}
